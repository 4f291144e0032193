/*
 * Single permission entry: a permission Codigo, whether it is allowed, and the owning user's code.
 */
namespace Ponto_Digital_GPS.Models
{
    public class ItemPermissoes
    {
        public int Codigo { get; set; }
        public bool Permite { get; set; }
        public int Codigousuario { get; set; }
    }
}
