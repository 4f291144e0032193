/*
 * A list row of the item pages; its codigo is what a tap selects.
 */
namespace Ponto_Digital_GPS.Models
{
    public class Item
    {
        public int codigo { get; set; }
    }
}
