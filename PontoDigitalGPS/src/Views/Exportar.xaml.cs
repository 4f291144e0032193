/*
 * A Xamarin.Forms page with two buttons that open other pages. The fiscal-files button first
 * checks permission 36 for the logged-in user and shows a short alert when it is refused, while
 * the export button opens its page without any check.
 */
using System;
using Ponto_Digital_GPS.ViewModels;
using Ponto_Digital_GPS.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Exportar : ContentPage
    {
        private readonly TradutorViewModel TradutorViewModel = new TradutorViewModel();
        
        public Exportar()
        {
            InitializeComponent();
        }
        
        private async void CMDArquivosFiscais_Clicked(object sender, EventArgs e)
        {
            // The check uses the logged-in user's code and the connection values stored in
            // App.Globais.
            if (!FuncoesXm.Verificaseusuariotempermissao(36, App.Globais.CodigoUsuarioLogado, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt))
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.USUARIONAOPOSSUIPERMISSAO);
                // Returning here keeps the page from opening when the user lacks the permission.
                return;
            }

            await Navigation.PushAsync(new ArquivosFiscais());
        }

        private async void CmdMarcacoesExporta_Clicked(object sender, EventArgs e)
        {
            // This button does no permission check.
            await Navigation.PushAsync(new ExportaMarcacoes());
        }
    }
}
