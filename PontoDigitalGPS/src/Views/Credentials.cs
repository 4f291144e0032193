/*
 * Plain holder for three settable string properties, with no validation or behaviour.
 */
namespace Ponto_Digital_GPS.Views
{
    class Credentials
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string ApplicationKey { get; set; }
    }
}
