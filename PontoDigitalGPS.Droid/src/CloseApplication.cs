/*
 * Ends the app: finishes the current activity and those beneath it in its task, then kills the
 * app's own process.
 */
using Android.App;
using Android.OS;

[assembly: Xamarin.Forms.Dependency(typeof(Ponto_Digital_GPS.Droid.CloseApplication))]
namespace Ponto_Digital_GPS.Droid
{
    public class CloseApplication : ICloseApplication
    {
        public void CloseApp()
        {
            Activity activity = Xamarin.Essentials.Platform.CurrentActivity;
            activity?.FinishAffinity();
            Process.KillProcess(Process.MyPid());
        }

    }
}
