// Stand-in for Xamarin.Essentials.Preferences: key/value settings kept in PONTO_HOME/preferences.json,
// rewritten on every Set so a restart keeps them.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly object trava = new object();
        static Dictionary<string, string> valores;
        static string arquivo;

        static Dictionary<string, string> Valores()
        {
            var caminho = Path.Combine(Casa.Home, "preferences.json");
            if (valores == null || arquivo != caminho)
            {
                arquivo = caminho;
                valores = File.Exists(caminho)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(caminho)) ?? new Dictionary<string, string>()
                    : new Dictionary<string, string>();
            }
            return valores;
        }

        static void Gravar(string key, string value)
        {
            lock (trava)
            {
                var v = Valores();
                if (value == null)
                    v.Remove(key);
                else
                    v[key] = value;
                var temp = arquivo + ".tmp";
                File.WriteAllText(temp, JsonSerializer.Serialize(v, new JsonSerializerOptions { WriteIndented = true }));
                File.Move(temp, arquivo, true);
            }
        }

        static string Ler(string key)
        {
            lock (trava)
                return Valores().TryGetValue(key, out var s) ? s : null;
        }

        public static bool ContainsKey(string key) => Ler(key) != null;

        public static string Get(string key, string defaultValue) => Ler(key) ?? defaultValue;

        public static int Get(string key, int defaultValue)
            => int.TryParse(Ler(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue;

        public static void Set(string key, string value) => Gravar(key, value);

        public static void Set(string key, int value) => Gravar(key, value.ToString(CultureInfo.InvariantCulture));
    }
}
