/*
 * Code-behind for the premium-advantages view: the back button closes the modal page, and the site
 * button opens a fixed web address in the browser.
 */
#nullable disable
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContentViewVantagens : ContentView
    {
        public ContentViewVantagens()
        {
            InitializeComponent();
        }

        async void CmdVoltar_Clicked(object sender, EventArgs e)
        {
            // Pops the topmost modal page, so this view must be shown on a modally pushed page.
            await Navigation.PopModalAsync();
        }

        async void CMDVisitaSite_Clicked(object sender, EventArgs e)
        {
            await Xamarin.Essentials.Launcher.OpenAsync("https://www.obnovex.com.br");
        }
    }
}
