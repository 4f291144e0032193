/*
 * Row of the central clientesuso table (customer -> its database); the same fields as
 * ClassesBD.Clientesuso.ClientesusoObj, which it extends.
 */
namespace Ponto_Digital_GPS.Models
{
    public class ItemClienteUso : ClassesBD.Clientesuso.ClientesusoObj
    {
    }
}
