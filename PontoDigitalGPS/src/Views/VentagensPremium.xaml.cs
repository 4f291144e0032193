/*
 * Shows the premium-plan page. It loads the store price for the current platform, starts the
 * subscription purchase and then collects an e-mail to activate premium mode. When the page
 * appears, CarregarValorAplicativo reads the platform, asks the in-app service for that product's
 * price and writes it into LblValorMensal, falling back to a translated default price. A
 * successful purchase hides the advantages frame and shows the setup frame, where
 * CmdContinuarConfiguracao_Clicked checks the e-mail, stores it in App.Globais and replaces this
 * page with AcessoUsuarioModoPremium once activation succeeds.
 */
using Ponto_Digital_GPS.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;
using DeviceInfo = Xamarin.Essentials.DeviceInfo;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VentagensPremium : ContentPage
    {
        /// <summary>
        /// Gives the fallback price text, PRECOAPLICATIVO, used when no store price could be
        /// loaded.
        /// </summary>
        readonly TradutorViewModel TradutorViewModel = new TradutorViewModel();

        public VentagensPremium()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Any exception while loading the price is swallowed, so the label keeps whatever text it
        /// already had.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Waits one second after base.OnAppearing before the price request starts.
            await Task.Delay(1000);
            try
            {
                // Chama o método para carregar o valor do aplicativo
                bool PrecoCarregado = await CarregarValorAplicativo();
                // False covers a null store result, an exception inside CarregarValorAplicativo
                // and unrecognised platforms. In each of these cases the translated default price
                // is shown.
                if (!PrecoCarregado)
                {
                    // Se o preço não foi carregado, exibe o valor padrão do arquivo de idioma
                    LblValorMensal.Text = TradutorViewModel.PRECOAPLICATIVO;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Returns true only when the label already holds a price that should stay, either a store
        /// price on Android or iOS, or the XAML default on UWP.
        /// </summary>
        private async Task<bool> CarregarValorAplicativo()
        {
            try
            {
                DevicePlatform plataformaDispositivo = DeviceInfo.Platform;
                // Xamarin.Essentials platform names become upper case here, for example "iOS"
                // becomes "IOS", so they match the case labels.
                string strplataforma = plataformaDispositivo.ToString().ToUpper();
                switch (strplataforma)
                {
                    case "ANDROID":
                        string ProductID = App.Globais.IdProdutoANDROID;
                        Task<Models.ItemPrecoApp> TaskRetornoItemPrecoApp = DependencyService.Get<IInAppSignInService>().GetAppPriceAsync(ProductID);
                        // The task is awaited once for the null check. Reading .Result afterwards
                        // therefore uses the completed value without blocking.
                        if (await TaskRetornoItemPrecoApp != null)
                        {
                            // Joins currency and value with a space. For example, currency BRL and
                            // a value printing as 9.90 give "BRL 9.90".
                            LblValorMensal.Text = TaskRetornoItemPrecoApp.Result.moeda.ToString() + " " + TaskRetornoItemPrecoApp.Result.valor.ToString();
                            return true;
                        }
                        break;
                    case "IOS":
                        string ProductIDIOS = App.Globais.IdProdutoIOS;
                        Task<Models.ItemPrecoApp> TaskRetornoItemPrecoApp_IOS = DependencyService.Get<IInAppSignInService>().GetAppPriceAsync(ProductIDIOS);
                        if (await TaskRetornoItemPrecoApp_IOS != null)
                        {
                            LblValorMensal.Text = TaskRetornoItemPrecoApp_IOS.Result.moeda.ToString() + " " + TaskRetornoItemPrecoApp_IOS.Result.valor.ToString();
                            return true;
                        }
                        break;
                    // Returning true on UWP skips the fallback, so the label keeps its XAML text.
                    case "UWP":
                        return true;
                    // Any other platform returns false, so OnAppearing shows the translated
                    // default price.
                    default:
                        return false;
                }
                // Reached when Android or iOS returned a null price item, so the fallback price is
                // used.
                return false;
            }
            catch (Exception)
            {
                // Any failure, such as a missing service registration, counts as "price not
                // loaded".
                return false;
            }
        }


        /// <summary>
        /// INICIA O PROCESSO DE LOGIN COM APPLE ID
        /// SOMENTE IOS
        /// </summary>
        /// <returns></returns>
        public async Task SignInWithApple()
        {
            // Obtém a instância do serviço de Sign In.
            var signInService = DependencyService.Get<IInAppSignInService>();

            // The outcome is only written to the console; nothing on this page changes.
            if (signInService != null)
            {
                // Chama o método SignInWithAppleAsync e aguarda o resultado.
                string email = await signInService.SignInWithAppleAsync();

                if (!string.IsNullOrEmpty(email))
                {
                    // O usuário foi autenticado com sucesso e temos o e-mail.
                    Console.WriteLine($"Usuário autenticado com sucesso. E-mail: {email}");
                }
                else
                {
                    // A autenticação falhou ou o usuário cancelou.
                    Console.WriteLine("Autenticação falhou ou e-mail não disponível.");
                }
            }
            else
            {
                Console.WriteLine("Serviço de Sign In com Apple não encontrado.");
            }
        }

        /// <summary>
        /// Returns to the previous page on the navigation stack.
        /// </summary>
        private async void CmdVoltar_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private void CMDVisitaSite_Clicked(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Purchasing is handed to ContinuarAssinatura and not awaited, so this handler returns
        /// right away.
        /// </summary>
        private void CmdAssinar_Clicked(object sender, EventArgs e)
        {
            DevicePlatform plataformaDispositivo = DeviceInfo.Platform;
            string strplataforma = plataformaDispositivo.ToString();
            ContinuarAssinatura();
        }

        /// <summary>
        /// Runs the purchase flow and switches the visible frames based on its result, showing a
        /// short alert when it fails.
        /// </summary>
        private async void ContinuarAssinatura()
        {
            try
            {
                DevicePlatform plataformaDispositivo = DeviceInfo.Platform;
                string strplataforma = plataformaDispositivo.ToString().ToUpper();
                // The Android product ID is the default; only UWP and iOS replace it in the
                // switch. Any other platform therefore buys the Android product.
                string ProductID = App.Globais.IdProdutoANDROID;
                /// Inicio do Processo de Ativacao Premium
                CmdAssinar.IsVisible = false;
                switch (strplataforma)
                {
                    case "UWP":
                        ProductID = App.Globais.IdProdutoUWP;
                        break;
                    case "IOS":
                        ProductID = App.Globais.IdProdutoIOS;
                        break;
                }
                // Iniciar assinatura de forma assíncrona
                bool compraModoPremium = await DependencyService.Get<IInAppPurchaseService>().PurchaseSubscriptionAsync(ProductID);
                // Verificar se a compra foi bem-sucedida
                if (compraModoPremium == true)
                {

                    // After a successful purchase, CmdAtivar lets the user reopen the setup frame,
                    // and the setup frame is shown at once.
                    CmdAtivar.IsVisible = true;
                    FrameVantagensPremium.IsVisible = false;
                    FrameConfiguraAssinatura.IsVisible = true;
                }
                else
                {
                    // O pagamento foi cancelado, notificar o usuário
                    DependencyService.Get<IMessage>().ShortAlert("Pagamento Cancelado!");
                    // After a cancelled payment, the subscribe button comes back and the activate
                    // button is hidden again.
                    CmdAssinar.IsVisible = true;
                    CmdAtivar.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                // Tratar exceções e notificar o usuário
                DependencyService.Get<IMessage>().ShortAlert("Erro ao processar a assinatura: " + ex.Message);
            }
        }

        /// <summary>
        /// Opens the terms-of-use page in the system browser through Launcher.
        /// </summary>
        private async void CmdTermosdeuso_Clicked(object sender, EventArgs e)
        {
            Uri uri = new Uri("https://www.timeclock-legal.example/legal/termosdeusopontodigitalgps.html");
            await Launcher.OpenAsync(uri);
        }

        /// <summary>
        /// Validates the e-mail, stores it and activates premium mode. The button stays disabled
        /// with "CONFIGURANDO..." until validation fails.
        /// </summary>
        private async void CmdContinuarConfiguracao_Clicked(object sender, EventArgs e)
        {
            CmdContinuarConfiguracao.Text = "CONFIGURANDO...";
            CmdContinuarConfiguracao.IsEnabled = false;
            await Task.Delay(1000);
            // A null or whitespace-only entry is rejected first, and the button is restored to
            // "CONTINUAR".
            if (Txtemail.Text == null || Txtemail.Text.Trim() == "")
            {
                DependencyService.Get<IMessage>().ShortAlert("Campo E-MAIL é obrigatório para configurar sua assinatura!");
                CmdContinuarConfiguracao.Text = "CONTINUAR";
                CmdContinuarConfiguracao.IsEnabled = true;
                Txtemail.Focus();
                return;
            }
            else
            {
                // Only a trimmed address that FuncoesXm.IsValidEmail accepts gets past this point.
                if (FuncoesXm.IsValidEmail(Txtemail.Text.Trim()) == false)
                {
                    DependencyService.Get<IMessage>().ShortAlert("Obrigatório informar um E-MAIL Válido!");
                    CmdContinuarConfiguracao.Text = "CONTINUAR";
                    CmdContinuarConfiguracao.IsEnabled = true;
                    Txtemail.Focus();
                    return;
                }
            }


            // The trimmed e-mail is stored globally before activation, so it is kept even if
            // activation returns false.
            App.Globais.EmailUsuarioLogado = Txtemail.Text.Trim();

            if (await FuncoesXm.LiberarModoPremium_AssinaturaAsync(App.Globais.EmailUsuarioLogado))
            {
                AcessoUsuarioModoPremium NewPagina = new AcessoUsuarioModoPremium();
                // Pops this page before pushing the premium page, so going back does not return to
                // the purchase screen.
                await Navigation.PopAsync();
                await Navigation.PushAsync(NewPagina);
            }
        }


        /// <summary>
        /// Opens the privacy-policy page in the system browser.
        /// </summary>
        private async void CmdPolitica_Clicked(object sender, EventArgs e)
        {
            Uri uri = new Uri("https://www.timeclock-legal.example/legal/politicaprivacidadepontodigital.html");
            await Launcher.OpenAsync(uri);
        }

        /// <summary>
        /// Shows the subscription setup frame again without making another purchase.
        /// </summary>
        private void CmdAtivar_Clicked(object sender, EventArgs e)
        {
            FrameVantagensPremium.IsVisible = false;
            FrameConfiguraAssinatura.IsVisible = true;
        }
    }
}
