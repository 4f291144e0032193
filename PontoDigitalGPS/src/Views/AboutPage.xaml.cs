/*
 * Acts as the app's start page and decides, from saved preferences and the shared App.Globais
 * state, which screen the user should land on. The constructor announces a logged-out menu, starts
 * VerificaModoFuncionamento without awaiting it, and in offline mode may push the employee panel
 * or ColetaX directly. VerificaModoFuncionamento maps the stored CNPJ, employee flag and numeric
 * mode options to a destination: employee panel, login, premium activation or access, the
 * free-mode main page, or the mode-selection frame on this page. OnAppearing re-evaluates the
 * visible frames each time the page shows, and the button handlers push follow-up pages or toggle
 * help labels.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Ponto_Digital_GPS.ViewModels;
using System.Net.NetworkInformation;
using QRCoder;
using FluentFTP;
using System.Threading.Tasks;

namespace Ponto_Digital_GPS.Views
{
    public partial class AboutPage : ContentPage
    {
        /// <summary>
        /// Supplies the localized text for several of the alerts this page shows.
        /// </summary>
        private readonly TradutorViewModel TradutorViewModel = new TradutorViewModel();

        public AboutPage()
        {
            InitializeComponent();

            // Sent first, so the menu starts in the logged-out state; the branches below may send
            // a different menu message afterwards.
            MessagingCenter.Send((Xamarin.Forms.Application.Current as App), "MENUUSUARIO_NAOLOGADO", "");
            // Not awaited: everything up to its first await runs now, including setting
            // ConexaoClienteCNPJ, while any navigation after an await can happen after the
            // constructor returns, so both this call and the offline block below may push pages.
            VerificaModoFuncionamento();

            if (App.Globais.ModoOFFLINE)
            {
                // A saved company name (CNPJTexto02) is the condition for jumping straight to a
                // collection screen while offline.
                string razaoSocial = Preferences.Get("CNPJTexto02", "");
                if (razaoSocial != null && razaoSocial != "")
                {
                    string modoFuncionario = Preferences.Get("OPCOESValorboolean", "False");
                    string cnpjSalvo = Preferences.Get("CNPJTexto01", "");
                    // An 18-character stored value gains a leading "0", so "12.345.678/0001-90"
                    // becomes "012.345.678/0001-90" before it is stored in ConexaoClienteCNPJ.
                    if (cnpjSalvo.Length == 18)
                    { cnpjSalvo = "0" + cnpjSalvo; }
                    if (cnpjSalvo != null && cnpjSalvo.Trim() != "")
                    {
                        App.Globais.ConexaoClienteCNPJ = cnpjSalvo;
                        // Preferences hold the employee flag as text, so it is compared with
                        // "True", the form produced by bool.ToString.
                        if (modoFuncionario != null && modoFuncionario == "True")
                        {
                            PainelFuncionario painel = new PainelFuncionario();
                            Navigation.PushAsync(painel);
                        }
                        else
                        {
                            ColetaX coleta = new ColetaX();
                            Navigation.PushAsync(coleta);
                        }
                    }
                }
            }

            LblVersaoGeralApp.Text = "Nuvora© Tecnologias - " + App.Globais.VersaoGeralApp;
        }
        private void SetBackgroundImage()
        {
            // Compares the current page size, so a square size (Width equal to Height) gets the
            // portrait image.
            if (Width > Height)
            {
                // Landscape Mode
                mainPage.BackgroundImageSource = "fundopontodigital_horizontal.png";
            }
            else
            {
                // Portrait Mode
                mainPage.BackgroundImageSource = "fundopontodigital.png";
            }
        }
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Runs on every size allocation, so the background is re-chosen after rotation as well
            // as on first layout.
            SetBackgroundImage();
        }
        async Task CheckAndRequestArmazenamentoPermission()
        {
            // Checks first and requests only when not granted; a refusal after the request just
            // shows a short alert and does not throw.
            var status = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();

            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.StorageWrite>();

            } //if (status != PermissionStatus.Granted)

            if (status != PermissionStatus.Granted)
            {
                DependencyService.Get<Ponto_Digital_GPS.IMessage>().ShortAlert("Permissão de Arquivos Negada!" + System.Environment.NewLine + "ALGUMAS FUNÇÕES PODEM NÃO FUNCIONAR CORRETAMENTE!");
            }

        }  //async Task CheckAndRequestArmazenamentoPermission()
        private async void VerificaModoFuncionamento()
        {
            // Mode resolution runs only while no user is logged in (code 0); otherwise the page
            // simply shows its logged-in frame.
            if (App.Globais.CodigoUsuarioLogado == 0)
            {
                int modofuncionamentoapp = 0;

                // The default "00.000.000/0000-00" is the placeholder that the checks below
                // compare against to tell that no CNPJ was saved.
                string CNPJ = Preferences.Get("CNPJTexto01", "00.000.000/0000-00");
                App.Globais.ConexaoClienteCNPJ = CNPJ;
                string stemp = Preferences.Get("OPCOESValorboolean", "False");
                if (stemp == "True")
                {
                    App.Globais.ModoFuncionamento = 1;
                }
                else
                {
                    App.Globais.ModoFuncionamento = 0;
                }

                stemp = Preferences.Get("OPCOESTexto01", string.Empty);
                // An empty value or one rejected by FuncoesXm.IsNumeric falls back to "0" before
                // Convert.ToInt32, so mode 0 (show the mode choice) is the default.
                if (stemp == "" || !FuncoesXm.IsNumeric(stemp))
                {
                    stemp = "0";
                }
                App.Globais.ModoRelatorio = Convert.ToInt32(stemp);

                stemp = Preferences.Get("OPCOESTexto02", string.Empty);
                if (stemp == "" || !FuncoesXm.IsNumeric(stemp))
                {
                    stemp = "0";
                }
                // Drives the switch below: 0 shows the mode choice, 1 enters free mode, 2 is the
                // premium case that the check at the next branch treats as a machine already in
                // use.
                modofuncionamentoapp = Convert.ToInt32(stemp);

                // With nothing stored the employee code defaults to 1, which counts as an employee
                // already chosen in the checks below.
                App.Globais.CodigoFuncionarioColeta = Convert.ToInt32(Preferences.Get("OPCOESValornumerico", "1"));

                // Employee mode with no saved CNPJ: a positive employee code fakes a logged-in
                // user (9999) so later checks on CodigoUsuarioLogado see someone logged in;
                // otherwise LoginPage is pushed and execution continues into the switch below.
                if (App.Globais.ModoFuncionamento == 1 && CNPJ == "00.000.000/0000-00")
                {
                    if (App.Globais.CodigoFuncionarioColeta > 0)
                    {
                        DependencyService.Get<Ponto_Digital_GPS.IMessage>().ShortAlert("Carregando Modo Funcionário...");
                        App.Globais.CodigoUsuarioLogado = 9999;
                        await this.Navigation.PushAsync(new PainelFuncionario());
                        return;
                    }
                    else
                    { await this.Navigation.PushAsync(new LoginPage()); }

                }
                // Reached for a real saved CNPJ in mode 2; every path inside either returns or
                // falls out only when the quote-stripped CNPJ is empty.
                if (CNPJ != null && CNPJ.Trim() != "" && CNPJ != "00.000.000/0000-00" && modofuncionamentoapp == 2)//Máquina já foi utilizada.
                {
                    if (App.Globais.ModoFuncionamento == 1)
                    {
                        if (App.Globais.CodigoFuncionarioColeta > 0)
                        {
                            DependencyService.Get<Ponto_Digital_GPS.IMessage>().ShortAlert(TradutorViewModel.CARREGANDOMODOFUNCIONARIO);
                            MessagingCenter.Send((Xamarin.Forms.Application.Current as App), "MENUFUNCIONARIOUNICO", "");
                            await this.Navigation.PushAsync(new PainelFuncionario());
                            return;
                        }
                        else
                        {
                            DependencyService.Get<Ponto_Digital_GPS.IMessage>().ShortAlert(TradutorViewModel.SELECIONEFUNCIONARIOPADRAO);
                            await this.Navigation.PushAsync(new SelecionaFuncionarioPadrao());
                            return;
                        }
                    }
                    else
                    {
                        // Removes double quotes before testing for emptiness, so a value made only
                        // of quotes counts as empty.
                        if (CNPJ.Replace("\"","").Trim() != "")
                        {
                            
                            App.Globais.RazaoSocialEmpresa = Preferences.Get("CNPJTexto02", string.Empty);
                            App.Globais.AutoLogin = Convert.ToBoolean(Preferences.Get("CNPJValorboolean", "False"));
                            // Awaits the CNPJ login; the AutoLogin flag read just above decides
                            // which page follows a valid result.
                            bool eValido = await FuncoesXm.Iniciar_Login_Com_CNPJ(CNPJ, App.Globais.AutoLogin);

                            // On failure only the menu is switched, premium or free according to
                            // App.Globais.Premium, and the user stays on this page.
                            if (!eValido)
                            {
                                if (App.Globais.Premium)
                                { 
                                    MessagingCenter.Send((Xamarin.Forms.Application.Current as App), "MENUUSUARIOPREMIUM", "");
                                }
                                else
                                { 
                                    MessagingCenter.Send((Xamarin.Forms.Application.Current as App), "MENUUSUARIOGRATIS", "");
                                }
                                return;
                            }
                            if (eValido && App.Globais.AutoLogin == true)
                            {
                                await this.Navigation.PushAsync(new LoginPage());
                            }
                            else if (eValido && App.Globais.AutoLogin == false)
                            {
                                // An empty connection CNPJ stops here instead of opening the
                                // premium access page.
                                if (App.Globais.ConexaoClienteCNPJ == "")
                                { return; }
                                await this.Navigation.PushAsync(new AcessoUsuarioModoPremium());
                            }
                            return;
                        }   //if (CNPJ.Replace("\"","").Trim() != "")
                    }   //if (App.Globais.ModoFuncionamento == 1)
                }

                // Reached only when no earlier branch returned; values other than 0, 1 or 2 leave
                // the page unchanged.
                switch (modofuncionamentoapp)
                {
                    case 0:                        
                        FrameEscolheModoAppVisible.IsVisible = true;
                        break;
                    case 1:
                        App.Globais.EmailUsuarioLogado = Preferences.Get("EmailUsuarioLogado", "");
                        // Code 1 marks the free-mode user as logged in before the main page is
                        // opened through FuncoesAi.
                        App.Globais.CodigoUsuarioLogado = 1;
                        MessagingCenter.Send((Xamarin.Forms.Application.Current as App), "MENUUSUARIOGRATIS", "");

                        LoginViewModel login = new LoginViewModel();
                        FuncoesAi Faux = new FuncoesAi();
                        await Faux.NavegarParaPaginaPrincipal(login, true);  //login, true
                        break;
                    case 2:
                        // ConexaoClienteCNPJ was copied from the stored CNPJ above, so the
                        // activation page opens only when that stored value is empty; the
                        // placeholder default returns here.
                        if (App.Globais.ConexaoClienteCNPJ != "")
                        { return; }
                        CarregarTelaAtivaModoPremium();
                        break;
                }
            }   //if (App.Globais.CodigoUsuarioLogado == 0)
            else
            {
                TelaUsuarioLogado();
            }
        }   //private async void VerificaModoFuncionamento()
        private void OnSizeChanged(object sender, EventArgs e)
        {
            SetBackgroundImage();
        }   //private void OnSizeChanged(object sender, EventArgs e)
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Subscribes here so the background follows later size changes of mainPage while the
            // page is shown.
            mainPage.SizeChanged += OnSizeChanged;
            // Premium users see the logged-in frame when a user code is set, are sent to premium
            // access outside employee mode, and otherwise see the employee-mode frame.
            if (App.Globais.Premium)
            {
                if (App.Globais.CodigoUsuarioLogado > 0)
                {
                    FrameUsuarioLogado.IsVisible = true;
                    FrameEscolheModoAppVisible.IsVisible = false;
                }
                else if (App.Globais.ModoFuncionamento != 1)
                {
                    await this.Navigation.PushAsync(new AcessoUsuarioModoPremium());
                }
                else
                {
                    FrameEscolheModoAppVisible.IsVisible = false;
                    FrameModoFuncionario.IsVisible = true;
                }

            }
            else if (App.Globais.CodigoUsuarioLogado == 0 || App.Globais.ConexaoClienteCNPJ == "00.000.000/0000-00")
            {
                FrameEscolheModoAppVisible.IsVisible = true;
            }


            // The QR activation flag is cleared after the push, so each activation opens the
            // employee panel once.
            if (App.Globais.AtivacaoQRCODE == true)
            {
                await this.Navigation.PushAsync(new PainelFuncionario());
                App.Globais.AtivacaoQRCODE = false;
            }
        }   //protected override async void OnAppearing()

        private async void CarregarTelaPrincipalFuncionario()
        {
            PainelFuncionario apt = new PainelFuncionario();
            NavigationPage NavegacaoTela = new NavigationPage(apt);
            // Pops to the root first, then replaces the whole main page with a new navigation
            // stack rooted at the employee panel, so back navigation cannot return here.
            await Navigation.PopToRootAsync();
            Application.Current.MainPage = NavegacaoTela;
        }
        private async void CarregarTelaAtivaModoPremium()
        {
            // The premium menu is announced before the activation page is pushed.
            MessagingCenter.Send((Xamarin.Forms.Application.Current as App), "MENUUSUARIOPREMIUM", "");
            AtivarPremium ativarpremium = new AtivarPremium();
            await Navigation.PushAsync(ativarpremium);
        }
        private async void CarregarTelaAcessoUsuarioPremium()
        {
            if (App.Globais.ConexaoClienteCNPJ == "")
            { return; }

            AcessoUsuarioModoPremium ativarpremium = new AcessoUsuarioModoPremium();
            await Navigation.PushAsync(ativarpremium);
        }

        private async void CmdModogratis_Clicked(object sender, EventArgs e)
        {
            //Parar a troca de cnpj do funcionário no meio da rua durante a coleta.

            if (App.Globais.ModoFuncionamento == 1 && App.Globais.CodigoUsuarioLogado > 0 && App.Globais.ConexaoClienteCNPJ == "00.000.000/0000-00")
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.MODOFUNCIONARIOHABILITADO);
                await this.Navigation.PushAsync(new PainelFuncionario());

                
                return;
            }
            if (App.Globais.CodigoUsuarioLogado > 0 && App.Globais.ConexaoClienteCNPJ == "00.000.000/0000-00")
            {
                await this.Navigation.PushAsync(new LoginPage());
                return;
            }

            CadastroModoGratuito cadastrogratuito = new CadastroModoGratuito();
            // An exception from the push propagates, in which case the mode-selection frame below
            // stays visible.
            try
            {
                await this.Navigation.PushAsync(cadastrogratuito);
            }
            catch (Exception)
            {
                throw;
            }
            FrameEscolheModoAppVisible.IsVisible = false;
        }

        private void CmdModoPremium_Clicked(object sender, EventArgs e)
        {
            FrameEscolheModoAppVisible.IsVisible = false;
            CarregarTelaAtivaModoPremium();
        }
        private async void CmdLogoff_Clicked(object sender, EventArgs e)
        {
            // Clears the search code and logged user; only premium users are then sent back to the
            // premium access page, without animation.
            App.Globais.codigobusca = 0;
            App.Globais.CodigoUsuarioLogado = 0;
            FrameUsuarioLogado.IsVisible = false;

            if (App.Globais.Premium)
            {
                await Navigation.PopToRootAsync();
                await Navigation.PushAsync(new AcessoUsuarioModoPremium(), false);
            }
        }

        private void TelaUsuarioLogado()
        {
            FrameUsuarioLogado.IsVisible = true;
            FrameEscolheModoAppVisible.IsVisible = false;
        }


        private async void CmdTelaPrincipal_Clicked(object sender, EventArgs e)
        {

            if (App.Globais.ModoFuncionamento == 1)
            {
                await this.Navigation.PushAsync(new PainelFuncionario());
            }
            else
            {
                LoginViewModel login = new LoginViewModel();
                FuncoesAi Faux = new FuncoesAi();
                await Faux.NavegarParaPaginaPrincipal(login, true);  //login, true
            }
        }

        private void CmdAjudaModoGratuito_Clicked(object sender, EventArgs e)
        {
            // Each tap flips the free-mode help label between shown and hidden.
            if (!LblModoGratuitoInfo.IsVisible)
            { LblModoGratuitoInfo.IsVisible = true; }
            else
            { LblModoGratuitoInfo.IsVisible = false; }
        }

        private void CmdAjudaModoPremium_Clicked(object sender, EventArgs e)
        {
            // Each tap flips the premium help label between shown and hidden.
            if (!LblModoPremium.IsVisible)
            { LblModoPremium.IsVisible = true; }
            else
            { LblModoPremium.IsVisible = false; }
        }

        private async void CmdAssinarModoPremium_Clicked(object sender, EventArgs e)
        {
            // The offline database for the placeholder CNPJ must be created first; a false result
            // abandons the flow with the mode choice still visible.
            if (!FuncoesDataBaseOffline.CriarBancoDeDados("00.000.000/0000-00", true))
            {
                return;
            }

            FrameEscolheModoAppVisible.IsVisible = false;
            // "NONAME" as the logged user name marks that this flow already ran, so the free
            // registration below happens only once.
            if (App.Globais.NomeUsuarioLogado == "NONAME")//Usuário já acessou ? Teve id gerado ?
            { return; }

            // Registers the free start, then opens free mode; a false result stops before the user
            // name is marked.
            FuncoesXm.Cadastrar_Inicio_Free("NONAME", "", "");
            if(!FuncoesXm.Inicia_Modo_Gratuito("teste@teste.com", ""))//Tentativa de abrir o app em modo free
            { return; }

            App.Globais.NomeUsuarioLogado = "NONAME";

            // Waits one second before showing the premium advantages page.
            await Task.Delay(1000);
            await this.Navigation.PushAsync(new VentagensPremium());
            return;
        }


        private void CmdColetadePonto_Clicked(object sender, EventArgs e)
        {
            // The push is not awaited; employee mode opens the employee panel, any other mode
            // opens ColetaX.
            if (App.Globais.ModoFuncionamento == 1)
            {
                Navigation.PushAsync(new PainelFuncionario());
            }
            else
            {
                Navigation.PushAsync(new ColetaX());
            }

        }

        private async void CmdQrCode_Clicked(object sender, EventArgs e)
        {
            // Checks the camera permission and requests it only when missing; the scanner page
            // opens only if it ends up granted.
            var status = await Permissions.CheckStatusAsync<Permissions.Camera>();

            if (status != PermissionStatus.Granted)
            {
                // Solicita a permissão
                status = await Permissions.RequestAsync<Permissions.Camera>();
            }
            if (status == PermissionStatus.Granted)
            {
                await Navigation.PushAsync(new QRCODE(), true);
            }
            else
            {
                await DisplayAlert("Permissão necessária", "É necessário permitir acesso à câmera para escanear o QRCode.", "OK");


            }
        }

        private async void CmdColetadePontoFuncionario_Clicked(object sender, EventArgs e)
        {
            await this.Navigation.PushAsync(new PainelFuncionario(), true);
        }

        private async void CmdLoginUsuario_Clicked(object sender, EventArgs e)
        {
            // Premium users have the logged user, auto-login and working mode reset to 0/false
            // before the premium access page opens; free users only get a snackbar.
            if (App.Globais.Premium)
            {
                App.Globais.CodigoUsuarioLogado = 0;
                App.Globais.AutoLogin= false;
                App.Globais.ModoFuncionamento = 0;
                await Navigation.PushAsync(new AcessoUsuarioModoPremium(), false);
            }
            else
            {
                await SnackbarHelper.ShowAsync("Acesso a usuários só disponível no modo Premium."); 
            }
        }
    } // public partial class AboutPage : ContentPage
} // namespace Ponto_Digital_GPS.Views
