/*
 * Row of the assinaturas table (a store payment): the fields of ItemRetornoPagamentoEfetuado plus
 * the user name.
 */
namespace Ponto_Digital_GPS.Models
{
    public class ItemAssinaturas : ItemRetornoPagamentoEfetuado
    {
        public string nomeusuario { get; set; }
    }
}
