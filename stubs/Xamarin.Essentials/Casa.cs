// Stand-in for Xamarin.Essentials (internal helper): where the app's data lives. PONTO_HOME, default
// ~/.pontodigitalgps, plays the phone's app storage.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    static class Casa
    {
        internal static string Home
        {
            get
            {
                var home = Environment.GetEnvironmentVariable("PONTO_HOME");
                if (string.IsNullOrWhiteSpace(home))
                    home = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".pontodigitalgps");
                Directory.CreateDirectory(home);
                return home;
            }
        }

        internal static string Pasta(string nome)
        {
            var pasta = Path.Combine(Home, nome);
            Directory.CreateDirectory(pasta);
            return pasta;
        }

        /// <summary>A text on one output line: line breaks become " | ".</summary>
        internal static string Linha(string s) => (s ?? string.Empty).Replace("\r", "").Replace("\n", " | ");
    }
}
