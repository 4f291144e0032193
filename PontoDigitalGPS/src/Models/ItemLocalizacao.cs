/*
 * A GPS position as the strings the punches store.
 */
namespace Ponto_Digital_GPS.Models
{
    public class ItemLocalizacao
    {
        public string latitude { get; set; }
        public string longitude { get; set; }
    }
}
