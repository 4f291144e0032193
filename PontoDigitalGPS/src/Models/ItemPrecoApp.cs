/*
 * Price pair of currency and value, both strings, so any arithmetic needs parsing first.
 */
namespace Ponto_Digital_GPS.Models
{
    public class ItemPrecoApp
    {
        public string moeda { get; set; }
        public string valor { get; set; }
    }
}
