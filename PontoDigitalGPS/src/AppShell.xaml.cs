/*
 * Switches which of four flyout items the shell displays in response to messages from App. The
 * constructor registers one subscription per message name, and each sets a fixed visibility
 * combination for FlyPrincipal, FlyColeta, FlyLogin and FlyColetaAlternativa on the main thread.
 */
using System;
using Ponto_Digital_GPS.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Ponto_Digital_GPS
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            // Must run before the subscriptions, since the handlers reference the flyout items it
            // creates.
            InitializeComponent();

            // Only messages sent with Application.Current as source are received, and the string
            // argument is ignored. This one hides all four items.
            MessagingCenter.Subscribe<App, string>(Xamarin.Forms.Application.Current, "MENUUSUARIO_NAOLOGADO", (snd, arg) =>
            {
                // Posted to the main thread because the message may be published from a background
                // thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    FlyPrincipal.IsVisible = false;
                    FlyColeta.IsVisible = false;
                    FlyLogin.IsVisible = false;
                    FlyColetaAlternativa.IsVisible = false;

                });
            });

            // Shows only FlyPrincipal and FlyColeta.
            MessagingCenter.Subscribe<App, string>(Xamarin.Forms.Application.Current, "MENUUSUARIOGRATIS", (snd, arg) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    FlyPrincipal.IsVisible = true;
                    FlyColeta.IsVisible = true;
                    FlyLogin.IsVisible = false;
                    FlyColetaAlternativa.IsVisible = false;
                });

                
            });

            // Shows only FlyColeta and FlyLogin.
            MessagingCenter.Subscribe<App, string>(Xamarin.Forms.Application.Current, "MENUUSUARIOPREMIUM", (snd, arg) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    FlyPrincipal.IsVisible = false;
                    FlyColeta.IsVisible = true;
                    FlyLogin.IsVisible = true;
                    FlyColetaAlternativa.IsVisible = false;

                });

            });

            // Shows only FlyLogin and FlyColetaAlternativa.
            MessagingCenter.Subscribe<App, string>(Xamarin.Forms.Application.Current, "MENUFUNCIONARIOUNICO", (snd, arg) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    FlyPrincipal.IsVisible = false;
                    FlyColeta.IsVisible = false;
                    FlyLogin.IsVisible = true;
                    FlyColetaAlternativa.IsVisible = true;

                });

            });
        }

 
        private void OnMenuItemClicked(object sender, EventArgs e)
        {
        }

    }
}
