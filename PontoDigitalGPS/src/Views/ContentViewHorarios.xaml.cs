/*
 * A Xamarin.Forms view whose new-registration button sets the shared global search code to zero
 * and then pushes a Horarios page.
 */
using System;

using Xamarin.Forms;

namespace Ponto_Digital_GPS.Views
{
    public partial class ContentViewHorarios : ContentView
    {

        private ViewModels.CargaHorariaViewModel _viewModel = new ViewModels.CargaHorariaViewModel();

        public ContentViewHorarios() => InitializeComponent();


        async void CmdNovoCadastro_Clicked(object sender, EventArgs e)
        {
            // Set to zero before the push, so the shared global holds zero when Horarios is
            // created.
            App.Globais.codigobusca = 0;
            await Navigation.PushAsync(new Horarios());
        }
    }        
}
