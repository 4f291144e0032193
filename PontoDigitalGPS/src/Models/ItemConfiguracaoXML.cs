/*
 * One entry of the local XML settings file (Texto01 = value, Texto02 = "1" when switched on).
 */
namespace Ponto_Digital_GPS.Models
{
    public class ItemConfiguracaoXML
    {
        public string Texto01 { get; set; }
        public string Texto02 { get; set; }
    }
}
