// Stand-in for Xamarin.Essentials.Connectivity: the app's servers are local stand-ins on this machine,
// so the network is there (Internet) unless PONTO_OFFLINE=1 plays a phone without a connection.
using System;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess
            => Environment.GetEnvironmentVariable("PONTO_OFFLINE") == "1" ? NetworkAccess.None : NetworkAccess.Internet;
    }
}
