/*
 * Help page whose buttons open the device's mail composer with a prefilled subject, body and
 * recipient, or push the about page. The constructor loads the XAML, then binds it to a view model
 * made with the page. Both mail handlers show a compose failure as an alert instead of letting it
 * escape.
 */
using System;
using System.Collections.Generic;
using Ponto_Digital_GPS.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Ajuda : ContentPage
    {
        /// <summary>
        /// Created once per page instance and kept as the binding context for the page's lifetime.
        /// </summary>
        private TradutorViewModel _viewModel = new TradutorViewModel();

        public Ajuda()
        {
            InitializeComponent();
            // Bindings declared in the XAML resolve against this view model.
            BindingContext = _viewModel;

        }

        /// <summary>
        /// As an async void handler, these catches are the only place a compose failure is handled.
        /// </summary>
        private async void EnviarEmail_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Email.ComposeAsync(new EmailMessage
                {
                    Subject = "SAC - Exemplo Software",
                    Body = "Serviço de Atendimento ao Cliente",
                    To = new List<string>() { "atendimento@empresa.example" }
                });
            }
            catch (FeatureNotSupportedException)
            {
                // Email is not supported on this device
                await DisplayAlert("Erro", "Não foi possível abrir o e-mail neste dispositivo.", "OK");
            }
            catch (Exception)
            {
                // Some other exception occurred
                await DisplayAlert("Erro", "Não foi possível abrir o e-mail.", "OK");
            }
        }

        private async void EnviarEmail2_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The user's name is read from App.Globais at click time; a null name leaves just
                // the prefix.
                await Email.ComposeAsync(new EmailMessage
                {
                    Subject = "Suporte Técnico",
                    Body = "Solicitação de Suporte Técnico - " + App.Globais.NomeUsuarioLogado,
                    To = new List<string>() { "contato@suporte.example" }
                });
            }
            catch (FeatureNotSupportedException)
            {
                // Email is not supported on this device
                await DisplayAlert("Erro", "Não foi possível abrir o e-mail neste dispositivo.", "OK");
            }
            catch (Exception)
            {
                // Some other exception occurred
                await DisplayAlert("Erro", "Não foi possível abrir o e-mail.", "OK");
            }
        }

        private async void CmdABOUTPAGE_Clicked(object sender, EventArgs e)
        {
            // PushAsync needs this page to be hosted in a NavigationPage.
            await Navigation.PushAsync(new AboutPage());
        }
    }
}
