// Stand-in for Xamarin.Essentials.FileSystem: the app's data and cache folders, under PONTO_HOME.
namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string AppDataDirectory => Casa.Pasta("appdata");

        public static string CacheDirectory => Casa.Pasta("cache");
    }
}
