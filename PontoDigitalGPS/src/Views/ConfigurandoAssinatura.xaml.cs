/*
 * Collects an e-mail, checks that it is present and valid, stores it in App.Globais and asks
 * FuncoesXm to enable the premium subscription. On success it sets the user code to 1 and swaps
 * this page for AcessoUsuarioModoPremium. The background switches between landscape and portrait
 * images as the page is resized.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfigurandoAssinatura : ContentPage
    {
        public ConfigurandoAssinatura()
        {
            InitializeComponent();
            // Before layout, Width and Height are both -1, so the portrait image is used until
            // OnSizeAllocated runs.
            SetBackgroundImage();
        }

        private void SetBackgroundImage()
        {
            // A square size, with equal sides, also gets the portrait image.
            if (Width > Height)
            {
                //Mudando a buscar fundo para Horizontal
                ConfiguraPage.BackgroundImageSource = "fundopontodigital_horizontal.png";
            }
            else
            {
                //Mudando a buscar fundo para Vertical - Normal
                ConfiguraPage.BackgroundImageSource = "fundopontodigital.png";
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Runs on every resize or rotation, so the background follows the orientation.
            SetBackgroundImage();
        }

        private async void CmdContinuarConfiguracao_Clicked(object sender, EventArgs e)
        {
            //Validando se preenchido o campo e-mail
            if (Txtemail.Text == null || Txtemail.Text.Trim() == "")
            {
                DependencyService.Get<IMessage>().ShortAlert("Campo E-MAIL é obrigatório para configurar sua assinatura!");
                Txtemail.Focus();
            }
            else
            {
                if (FuncoesXm.IsValidEmail(Txtemail.Text.Trim()) == false)
                {
                    DependencyService.Get<IMessage>().ShortAlert("Obrigatório informar um E-MAIL Válido!");
                    return;
                }

                // Stored before the subscription call, so it stays set even when that call fails.
                App.Globais.EmailUsuarioLogado = Txtemail.Text.Trim();

                //Verificado se a assinatura falhou em algum lugar do dispositivo
                bool AssinaturaRealizadaComSucesso = await FuncoesXm.LiberarModoPremium_AssinaturaAsync(App.Globais.EmailUsuarioLogado);

                // On failure nothing more happens here and the page stays open.
                if (AssinaturaRealizadaComSucesso == true)
                {
                    App.Globais.CodigoUsuarioLogado = 1;

                    AcessoUsuarioModoPremium NovaPagina = new AcessoUsuarioModoPremium();
                    // Popping first replaces this page, so Back does not return to it.
                    await Navigation.PopAsync();
                    await Navigation.PushAsync(NovaPagina);
                }
            }
        }

    }
}
