/*
 * Fills the settings page from Preferences and App.Globais when it is built, then hides or shows
 * parts of it based on premium status and platform. Button handlers write the SMTP entries back to
 * Preferences, sync employees and punches through FuncoesXm and FuncoesDataBaseOffline, or wipe
 * the local databases and return to AboutPage. Restoring from the server reads a CONFIGURACOES
 * list through DadosConfiguracoes and copies each value into the same controls, decrypting the
 * password. Shared state lives in App.Globais and the Preferences keys. LerConfiguracoesSMTP must
 * run before the SMTP switch is set, because that check reads ServerAddressEntry.Text.
 */
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Models;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Opcoes : ContentPage
    {
        /// <summary>
        /// Everything after InitializeComponent sits in one try whose catch is empty. If any step
        /// fails, the remaining controls keep their XAML defaults and the page still opens.
        /// </summary>
        public Opcoes()
        {
            // Must run first, since every later step assigns to named controls.
            InitializeComponent();

            try
            {
                //verificando se esta habilitado biometria
                bool _habilitado = FuncoesXm.Verificaseestahabilitadobiometria();
                chkhabilitabiometria.IsToggled = _habilitado;

                bool _habilitadofotopontp = FuncoesXm.VerificaseFotografaaoMarcarPonto();
                chkfotografaponto.IsToggled = _habilitadofotopontp;

                //verificando se esta habilitado codigo de barras
                bool _habilitadocodigobarras = FuncoesXm.Verificaseestahabilitadocodigobarras();
                chkhabilitabarras.IsToggled = _habilitadocodigobarras;

                //masterframe estava invisivel e depois de inicialziado tornou-se visivel
                FrameOpcoes.IsVisible = true;

                Lblcodusuario.Text = App.Globais.CodigoUsuarioLogado.ToString();
                Lblnomeusuario.Text = App.Globais.NomeUsuarioLogado;
                LblRAZAOSOCIALEMPRESA.Text = App.Globais.RazaoSocialEmpresa.ToString();
                LblCNPJEMPRESA.Text = App.Globais.ConexaoClienteCNPJ;
                LblVersaoGeralApp.Text = "Copyright Nuvem Softworks© - " + App.Globais.VersaoGeralApp;

                //le as configurações locais
                LerConfiguracoesSMTP();
                //mostra ou não as configurações do SMTP
                if (ServerAddressEntry.Text.Trim() != "")
                {
                    // The Trim here depends on LerConfiguracoesSMTP having filled the entry. With
                    // no stored address, Preferences returns an empty string rather than null, so
                    // the switch goes off.
                    Optservidorsmtp.IsToggled = true;
                }
                else
                {
                    Optservidorsmtp.IsToggled = false;
                }

                // On UWP only HTML is offered: HTML is forced and the PDF and PNG options are
                // hidden, whatever ModoRelatorio holds.
                if (DeviceInfo.Platform.ToString() == "UWP")
                {
                    OptHTML.IsChecked = true;
                    OptPDF.IsVisible = false;
                    OptPNG.IsVisible = false;
                }
                else
                {
                    // Values 0, 1 and 2 select HTML, PDF and PNG. Any other value leaves all three
                    // options as the XAML set them.
                    switch (App.Globais.ModoRelatorio)
                    {
                        case 0:
                            {
                                OptHTML.IsChecked = true;
                                break;
                            }
                        case 1:
                            {
                                OptPDF.IsChecked = true;
                                break;
                            }
                        case 2:
                            {
                                OptPNG.IsChecked = true;
                                break;
                            }
                    }
                }

                //verifica se tem premium
                if (App.Globais.Premium == false)
                {
                    // Non-premium users lose the licence frame, the sync frame and logoff, and the
                    // delete button is relabelled to say it also removes the account.
                    FrameLicenciado.IsVisible = false;
                    FrameSincronizar.IsVisible = false;
                    CmdApagarDados.Text = "EXCLUIR MINHA CONTA E APAGAR DADOS";
                    CmdLogoff.IsVisible = false;

                }

                //verifica se tem premium
                if (App.Globais.Premium == true)
                {
                    // Premium users get the sync frame, and both upgrade buttons are hidden.
                    FrameSincronizar.IsVisible = true;
                    CmdPremium.IsVisible = false;
                    CmdPremium1.IsVisible = false;
                }

                //desabilitado por default
                if (Preferences.Get("habilitaQRCODE", string.Empty) == "True")
                {
                    // The QR code, NFC, face ID, recognition and quadrant switches are on only
                    // when the stored text is exactly "True", the form bool.ToString produces. A
                    // missing key or any other text leaves them off.
                    chkhabilitaQRCODE.IsToggled = true;
                }
                else
                {
                    chkhabilitaQRCODE.IsToggled = false;
                }

                //desabilitado por default
                if (Preferences.Get("habilitanfc", string.Empty) == "True")
                {
                    chkhabilitaNFC.IsToggled = true;
                }
                else
                {
                    chkhabilitaNFC.IsToggled = false;

                }

                //habilitar faceId
                if (Preferences.Get("habilitafaceid", "false") == "True")
                {
                    chkhabilitafaceid.IsToggled = true;
                }
                else
                {
                    chkhabilitafaceid.IsToggled = false;
                }

                //habilitar reconhecimento
                if (Preferences.Get("habilitareconhecimento", "false") == "True")
                {
                    chkhabilitareconhecimento.IsToggled = true;
                }
                else
                {
                    chkhabilitareconhecimento.IsToggled = false;
                }

                //verifica quadrante
                if (Preferences.Get("VerificaQuadrante", "false") == "True")
                {
                    chkquadrante.IsToggled = true;
                }
                else
                {
                    chkquadrante.IsToggled = false;

                }
                //pega o tempo a ajustar no relogio do ponto
                string _TempoAjusta = Preferences.Get("tempoajustehora", string.Empty);
                if (_TempoAjusta.Trim() != "")
                {
                    minutosSlider.Value = Convert.ToDouble(_TempoAjusta);
                }

                //verifica se a sincronia automatica esta habilitada
                if (Preferences.Get("sincroniaautomatica", string.Empty).Trim() == "False")
                {
                    // Automatic sync works the other way round: it stays on unless the stored text
                    // is exactly "False", so a missing key means on.
                    chksincroniaautomatica.IsToggled = false;
                }
                else
                {
                    chksincroniaautomatica.IsToggled = true;
                }


            }
            catch (Exception)
            {
            }
            // Runs outside the try, so the background is set even when loading fails. At
            // construction Width and Height are still -1, and -1 > -1 is false, so the portrait
            // image is used until OnSizeAllocated runs.
            SetBackgroundImage();
        }




        /// <summary>
        /// Picks the landscape image only when the page is strictly wider than tall; a square size
        /// counts as portrait.
        /// </summary>
        void SetBackgroundImage()
        {
            // rotate background to match screen rotation
            if (Width > Height)
            {
                OpcoesPage.BackgroundImageSource = "fundopontodigital_horizontal.png";
            }
            else
            {
                OpcoesPage.BackgroundImageSource = "fundopontodigital.png";
            }
        }

        /// <summary>
        /// Layout calls this on every size change, including rotation, so the background follows
        /// the orientation.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);


            SetBackgroundImage();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The upper-case comparison matches Platform.ToString, which gives "iOS". On iOS the
            // face ID row appears and the NFC frame is hidden.
            if (DeviceInfo.Platform.ToString().ToUpper() == "IOS")
            {
                StackFaceIDIOS.IsVisible = true;
                FrameNFC.IsVisible = false;                
            }
        }


        /// <summary>
        /// Hands off to SalvarConfiguraCoesLocal; nothing is awaited here.
        /// </summary>
        private async void CmdSalvar_Clicked(object sender, EventArgs e)
        {
            SalvarConfiguraCoesLocal();
        }

        /// <summary>
        /// Port falls back to "587" when none is stored. The other keys fall back to empty strings,
        /// so the entries never receive null.
        /// </summary>
        private void LerConfiguracoesSMTP()
        {

            string _serverAddress = Preferences.Get("ServerAddress", string.Empty);
            string _port = Preferences.Get("Port", "587");
            string _username = Preferences.Get("Username", string.Empty);
            string _password = Preferences.Get("Password", string.Empty);
            string _remetente = Preferences.Get("Remetente", string.Empty);



            ServerAddressEntry.Text = _serverAddress;
            PortEntry.Text = _port.ToString();
            UsernameEntry.Text = _username;
            PasswordEntry.Text = _password;
            RemetenteEntry.Text = _remetente;


        }



        /// <summary>
        /// Writes the trimmed entry texts under the same keys LerConfiguracoesSMTP reads, so a save
        /// followed by a read returns the same values.
        /// </summary>
        private void SalvarConfiguracoesSMTP()
        {
            string _serverAddress = ServerAddressEntry.Text.Trim();
            string _port = PortEntry.Text.Trim();
            string _username = UsernameEntry.Text.Trim();
            string _password = PasswordEntry.Text.Trim();
            string _remetente = RemetenteEntry.Text.Trim();

            Preferences.Set("ServerAddress", _serverAddress);
            Preferences.Set("Port", _port);
            Preferences.Set("Username", _username);
            Preferences.Set("Password", _password);
            Preferences.Set("Remetente", _remetente);
        }

        /// <summary>
        /// Nothing happens unless the user confirms. Premium users first sync with resetar true,
        /// which suppresses only the premium warning; the result toast still appears. The company
        /// is then reset, and the page changes only if deleting the databases returns true.
        /// </summary>
        private async void CmdApagarDados_Clicked(object sender, EventArgs e)
        {
            if (await DisplayAlert(App.Globais.NomeAplicativo, "Deseja RESTAURAR os padrões do sistema?" + Environment.NewLine + "ATENÇÃO: SERÃO EXCLUÍDAS AS INFORMAÇÕES, DO PONTO DIGITAL GPS, CONTIDAS NO DISPOSITIVO!", "Sim", "Não") == true)
            {
                if (App.Globais.Premium)
                {
                    // Runs before the local databases are deleted.
                    SincronizarDados(true);
                }
                FuncoesXm.ReiniciaEmpresaAsync();
                if (FuncoesXm.ExcluirTodasasBasesdeDadosLocal() == true)
                {
                    // Inserting AboutPage beneath this page and then popping leaves AboutPage in
                    // this page's place, with any pages below it kept.
                    Navigation.InsertPageBefore(new AboutPage(), this);
                    await Navigation.PopAsync();
                }
            }

        }

        /// <summary>
        /// Asks for no confirmation. It resets the company and, when deletion succeeds, replaces
        /// the whole navigation stack with a new NavigationPage rooted at AboutPage.
        /// </summary>
        private void CmdRestaurarPadroes_Clicked(object sender, EventArgs e)
        {
            FuncoesXm.ReiniciaEmpresaAsync();
            if (FuncoesXm.ExcluirTodasasBasesdeDadosLocal() == true)
            {
                 Application.Current.MainPage = new NavigationPage(new AboutPage());
            }
        }

        /// <summary>
        /// Does the same as CmdRestaurarPadroes_Clicked.
        /// </summary>
        private void CmdReiniciaEmpresa_Clicked(object sender, EventArgs e)
        {
            FuncoesXm.ReiniciaEmpresaAsync();
            if (FuncoesXm.ExcluirTodasasBasesdeDadosLocal() == true)
            {
                Application.Current.MainPage = new NavigationPage(new AboutPage());
            }
        }

        /// <summary>
        /// Zeroes the employee, search and logged-user codes in App.Globais before popping to the
        /// root page.
        /// </summary>
        private async void CmdLogoff_Clicked(object sender, EventArgs e)
        {
            App.Globais.codigofuncionario = 0;
            App.Globais.codigobusca = 0;
            App.Globais.CodigoUsuarioLogado = 0;
            await Navigation.PopToRootAsync();
        }

        private void CmdSincronizar_Clicked(object sender, EventArgs e)
        {
            SincronizarDados(false);
        }

        /// <summary>
        /// The resetar true path comes from the delete button: non-premium users get a silent
        /// return, employees are not refreshed, and the flag is passed to Sincronizar_Marcacoes.
        /// The resetar false path comes from the sync button: non-premium users see a warning, and
        /// premium users also refresh all employees of the CNPJ first.
        /// </summary>
        internal static void SincronizarDados(bool resetar)
        {
            if (App.Globais.Premium == false)
            {
                if (resetar == false)
                {
                    DependencyService.Get<IMessage>().ShortAlert("SINCRONIA DE DADOS SOMENTE NO MODO PREMIUM!");
                }
                return;
            }

            //sincroniza todos os funcionários do cnpj            
            if (resetar == false)
            {
                FuncoesDataBaseOffline.Sincronizar_Funcionarios_OFFLINE(App.Globais.ConexaoClienteCNPJ);
            }

            int _registrossincronizados = FuncoesXm.Sincronizar_Marcacoes(resetar);
            if (_registrossincronizados > 0)
            {
                // The "0#" format pads to at least two digits: 5 gives "05" and 123 stays "123".
                DependencyService.Get<IMessage>().ShortAlert("SINCRONIA REALIZADA COM SUCESSO! FORAM INCLUÍDAS " + _registrossincronizados.ToString("0#") + " MARCAÇÕES");
            }
            else
            {
                DependencyService.Get<IMessage>().ShortAlert("SINCRONIA REALIZADA!");
            }

        }

        /// <summary>
        /// Makes the SMTP frame's visibility follow the switch.
        /// </summary>
        private void Optservidorsmtp_Toggled(object sender, ToggledEventArgs e)
        {
            if (Optservidorsmtp.IsToggled)
            {
                FrameServidorSMTP.IsVisible = true;
            }
            else
            {
                FrameServidorSMTP.IsVisible = false;
            }
        }

        /// <summary>
        /// Only reveals the export-type frame.
        /// </summary>
        private async void CMDLogoCarbon_Clicked(object sender, EventArgs e)
        {
            FrameTipoExporta.IsVisible = true;
        }

        private async void CmdPremium_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new VentagensPremium(), true);
        }

        /// <summary>
        /// Builds a fixed test message. When no destination is typed, the SMTP username is used as
        /// the destination address.
        /// </summary>
        private void CmdEnviaEmailTeste_Clicked(object sender, EventArgs e)
        {

            string _Subject = App.Globais.NomeAplicativo + " - www.nuvemsoftworks.example";
            string _Body = "TESTE DE ENVIO DE EMAIL";
            string _emaildestino = TxtEmailDestino.Text.Trim();
            if (_emaildestino == "")
            {
                _emaildestino = UsernameEntry.Text.Trim();
            }
            // An invalid address reveals the destination frame and focuses it, so the user can
            // type one and tap again.
            if (FuncoesXm.IsValidEmail(_emaildestino) == false)
            {
                FrameEmailDestino.IsVisible = true;
                TxtEmailDestino.Focus();
                return;
            }

            // Success is judged by whether EnviarEmailSMTPNAORESPONDA returns numeric text. Any
            // other return shows no message.
            if (FuncoesXm.IsNumeric(Utilitarios.EnviarEmailSMTPNAORESPONDA(_Subject, _Body, _emaildestino, false, null)) == true)
            {
                DependencyService.Get<IMessage>().ShortAlert("COMPROVANTE ENVIADO!");
            }
        }

        /// <summary>
        /// On iOS the switch is forced back off with a message; on other platforms the user's
        /// choice stands.
        /// </summary>
        private void chkhabilitaNFC_Toggled(object sender, ToggledEventArgs e)
        {
            if (DeviceInfo.Platform.ToString().ToUpper() == "IOS")
            {
                chkhabilitaNFC.IsToggled = false;
                DependencyService.Get<IMessage>().ShortAlert("FUNÇÃO NFC NÃO DISPONÍVEL EM DISPOSITIVOS IOS!");
            }
        }

        private void minutosSlider_ValueChanged(object sender, ValueChangedEventArgs e)
        {
        }

        /// <summary>
        /// Pushes the page for choosing the default employee.
        /// </summary>
        private async void CmdSelecionarFuncionarioPadrao_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SelecionaFuncionarioPadrao());
        }

        /// <summary>
        /// A null list means the server holds no settings: a snackbar shows for 3000 ms and the
        /// method returns. Values only fill the controls; nothing here writes to Preferences.
        /// </summary>
        private async void CmdRestaurarDadosServidor_Clicked(object sender, EventArgs e)
        {
            DadosConfiguracoes _dadosconfig = new DadosConfiguracoes();

            List<ItemConfiguracoes> _lista = _dadosconfig.RetornaListaConfiguracoes("CONFIGURACOES", "", App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

            if (_lista == null)
                {
                await SnackbarHelper.ShowAsync("Ainda não existem configurações gravadas no servidor!",3000);
                return;
                }
            // Text settings are read with 0 as the last argument, and switch settings with 2.
            string _serverAddress = _dadosconfig.Retorna_Configuracao_na_Lista(_lista, "CONFIGURACOES", "serverAddress", 0);
            ServerAddressEntry.Text = _serverAddress;
            string _port = _dadosconfig.Retorna_Configuracao_na_Lista(_lista, "CONFIGURACOES", "port", 0);
            PortEntry.Text = _port;
            string _username = _dadosconfig.Retorna_Configuracao_na_Lista(_lista, "CONFIGURACOES", "username", 0);
            UsernameEntry.Text = _username;
            string _password = _dadosconfig.Retorna_Configuracao_na_Lista(_lista, "CONFIGURACOES", "password", 0);
            // Decryption runs only on a non-empty value, so an empty stored password stays empty.
            if (string.IsNullOrEmpty(_password) == false)
            {
                _password = ClsTripleDES.Decrypt(_password);
            }
            PasswordEntry.Text = _password;
            string _remetente = _dadosconfig.Retorna_Configuracao_na_Lista(_lista, "CONFIGURACOES", "remetente", 0);
            RemetenteEntry.Text = _remetente;
            string _opcaomodofuncionamento = _dadosconfig.Retorna_Configuracao_na_Lista(_lista, "CONFIGURACOES", "opcaomodofuncionamento", 0);

            string _opcaomodorelatorio = _dadosconfig.Retorna_Configuracao_na_Lista(_lista, "CONFIGURACOES", "opcaomodorelatorio", 0);
            // "1" selects PDF and "2" selects PNG. Any other value, including a missing one,
            // clears PDF and PNG and checks HTML.
            if (_opcaomodorelatorio == "1")
            {
                OptPDF.IsChecked = true;
            }
            else if (_opcaomodorelatorio == "2")
            {
                OptPNG.IsChecked = true;
            }
            else
            {
                OptPDF.IsChecked = false;
                OptPNG.IsChecked = false;
                OptHTML.IsChecked = true;
            }

            // Convert.ToBoolean accepts "True" or "False" in any case and turns null into false.
            // Other text throws FormatException, which ends the restore with the controls set so
            // far already changed.
            bool _habilitabiometria = Convert.ToBoolean(_dadosconfig.Retorna_Configuracao_na_Lista(_lista, "CONFIGURACOES", "habilitabiometria",2));
            chkhabilitabiometria.IsToggled = _habilitabiometria;

            bool _habilitaQRCODE = Convert.ToBoolean(_dadosconfig.Retorna_Configuracao_na_Lista(_lista, "CONFIGURACOES", "habilitaQRCODE", 2));
            chkhabilitaQRCODE.IsToggled = _habilitaQRCODE;

            bool _habilitafaceid = Convert.ToBoolean(_dadosconfig.Retorna_Configuracao_na_Lista(_lista, "CONFIGURACOES", "habilitafaceid", 2));
            chkhabilitafaceid.IsToggled = _habilitafaceid;

            bool _habilitareconhecimento = Convert.ToBoolean(_dadosconfig.Retorna_Configuracao_na_Lista(_lista, "CONFIGURACOES", "habilitareconhecimento", 2));
            chkhabilitareconhecimento.IsToggled = _habilitareconhecimento;

            bool _fotografaponto = Convert.ToBoolean(_dadosconfig.Retorna_Configuracao_na_Lista(_lista, "CONFIGURACOES", "fotografaponto", 2));
            chkfotografaponto.IsToggled = _fotografaponto;

            bool _habilitabarras = Convert.ToBoolean(_dadosconfig.Retorna_Configuracao_na_Lista(_lista, "CONFIGURACOES", "habilitabarras", 2));
            chkhabilitabarras.IsToggled = _habilitabarras;

            bool _VerificaQuadrante = Convert.ToBoolean(_dadosconfig.Retorna_Configuracao_na_Lista(_lista, "CONFIGURACOES", "VerificaQuadrante", 2));
            chkquadrante.IsToggled = _VerificaQuadrante;

            // Shown only after every control has been filled.
            await SnackbarHelper.ShowAsync("Configurações RESTAURADAS com Sucesso!",3000);
        }

       
    }

}
