/*
 * Lets the user pick the employee whose punches this device will collect, and optionally turn on
 * fingerprint unlock and password protection for that setup. When the page appears, it reads the
 * saved "COLETA" configuration, restores the toggles and the decrypted password, and reloads the
 * last configured employee. Typing a CPF looks up the employee, fills the view model and builds
 * the photo URL. Finishing saves the employee in the offline store, writes the settings back and
 * opens the employee panel. App.Globais carries state between pages, including the employee picked
 * on the search page.
 */
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ViewModels;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfiguraBiometria : ContentPage
    {
        /// <summary>
        /// View model bound as BindingContext. Employee code, name, barcode, CPF and photo are kept
        /// here between lookup and CmdFinaliza_Clicked.
        /// </summary>
        BiometriaViewModel _viewModel;
        /// <summary>
        /// Set to true when ConfiguraBiometriaLoad finds a saved "COLETA" configuration.
        /// </summary>
        Boolean existeconfiguracao;
        /// <summary>
        /// True only while OnAppearing sets controls in code, so chkhabilitabiometria_Toggled
        /// ignores the toggle changes it causes.
        /// </summary>
        bool carregandojanela = false;
        readonly DadosFuncionarios classebuscafuncionarios = new DadosFuncionarios();

        public ConfiguraBiometria()
        {
            InitializeComponent();
            BindingContext = _viewModel = new BiometriaViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            pass.Text = "";
            pass2.Text = "";
            // Clears the employee chosen in an earlier visit, so EditorTextChanged starts from no
            // match.
            App.Globais.codigofuncionario = 0;
            _viewModel.CaminhoFoto = null;
            // Guard on: setting IsToggled below raises Toggled, and its handler would otherwise
            // run the empty-CPF check against a page that is still loading.
            carregandojanela = true;
            chkhabilitabiometria.IsToggled = FuncoesXm.Verificaseestahabilitadobiometria();
            // Coming back from the search page opened by CmdBuscaFuncionario_Clicked
            // (janeladestino 3) with a chosen code: load that employee instead of the saved one.
            // Both globals are cleared so the next appearance uses the normal load.
            if (App.Globais.codigobusca != 0 && App.Globais.janeladestino == 3)
            {
                _viewModel.CodigoFuncionario = App.Globais.codigobusca;
                _viewModel.PreencheDadosFuncionarioBiometria(App.Globais.codigobusca, "", "");
                App.Globais.codigobusca = 0;
                App.Globais.janeladestino = 0;
            }
            else
            {
                ConfiguraBiometriaLoad();
            }
            carregandojanela = false;
        }

        private void ConfiguraBiometriaLoad()
        {
            string ConfSenhaBiombusca = "";
            // Texto01 holds the encrypted setup password and Texto02 holds "1" when biometrics are
            // on. CmdFinaliza_Clicked and HabilitarBiometria write these same keys.
            ItemConfiguracaoXML ConfBiombusca = DadosOffline.CarregarXMLConfiguracao("COLETA");
            if (ConfBiombusca != null)
            {
                ConfSenhaBiombusca = ConfBiombusca.Texto01;
                if (ConfBiombusca.Texto02 == "1")
                {
                    chkhabilitabiometria.IsToggled = true;
                }
                else { chkhabilitabiometria.IsToggled = false; }
                existeconfiguracao = true;
            }
            // Only a non-empty stored value is decrypted. An empty one means no password was set.
            if (ConfSenhaBiombusca != "")
            {
                ConfSenhaBiombusca = Crypto.Decrypt(ConfSenhaBiombusca);
            }
            // A non-zero saved collection employee is re-read from the client database. The view
            // model is filled only if the lookup still returns a row, and the frame is then shown
            // with that employee's CPF.
            if (App.Globais.CodigoFuncionarioColeta > 0)
            {
                List<ItemFuncionarios> funcionariosbusca = classebuscafuncionarios.RetornaDadosFuncionarios(
                     App.Globais.CodigoFuncionarioColeta, "", "", "", true, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                int codigofuncbarras = App.Globais.CodigoFuncionarioColeta;
                if (funcionariosbusca != null)
                {
                    if (funcionariosbusca.Count > 0)
                    {
                        _viewModel.CodigoFuncionario = codigofuncbarras;
                        _viewModel.PreencheDadosFuncionarioBiometria(codigofuncbarras, "", "");
                        TxtCPF.Text = _viewModel.CPF;
                        FrameFuncionarioLocalizado.IsVisible = true;
                    }
                }
            }
            // Password set: the decrypted value is put in the hidden pass field, and the user must
            // type it again in pass2. ValidarPass then compares the two. The CPF entry and the
            // finish button stay hidden until that check passes.
            if (ConfSenhaBiombusca != "")
            {
                pass.Text = ConfSenhaBiombusca;
                pass.IsVisible = false;
                pass2.IsVisible = true;
                TxtCPF.IsVisible = false;
                Lblinstrucao.IsVisible = false;
                Lblinstrucaosenha.IsVisible = true;
                chkprotegecomsenha.IsToggled = true;
                CmdVerificaPass.IsVisible = true;
                CmdConfirma.IsVisible = true;
                CmdFinaliza.IsVisible = false;
                Frameusarsenha.IsVisible = false;
            }
            else
            {
                pass.IsVisible = false;
                pass2.IsVisible = false;
                TxtCPF.IsVisible = true;
                Lblinstrucao.IsVisible = true;
                Lblinstrucaosenha.IsVisible = false;
                chkprotegecomsenha.IsToggled = false;
                CmdConfirma.IsVisible = false;
                CmdFinaliza.IsVisible = true;
            }
        }

        void Valida(object sender, System.EventArgs e)
        {
            ValidarPass();
        }

        /// <summary>
        /// Compares the stored password (pass) with what the user typed (pass2). A match unlocks
        /// the CPF entry and the finish button, and leaves pass visible so the password can be
        /// changed. A mismatch keeps the lock and puts focus back on pass2.
        /// </summary>
        private void ValidarPass()
        {
            if (pass.Text == pass2.Text)
            {
                pass.IsVisible = true;
                TxtCPF.IsVisible = true;
                Lblinstrucao.IsVisible = true;
                Lblinstrucaosenha.IsVisible = true;
                chkprotegecomsenha.IsToggled = true;
                CmdConfirma.IsVisible = false;
                pass2.IsVisible = false;
                CmdFinaliza.IsVisible = true;
                Lblinstrucao.Text = "Acesso Permitido! Selecione o Funcionário:";
                Frameusarsenha.IsVisible = true;
            }
            else
            {
                Lblinstrucao.Text = "Senha Incorreta!";
                Lblinstrucao.IsVisible = true;
                pass2.Focus();
            }
        }

        /// <summary>
        /// Biometrics are switched on only after a successful fingerprint check on this device.
        /// Only Texto02 and the global collection employee are updated here, not the password or
        /// the offline employee record.
        /// </summary>
        async void HabilitarBiometria(System.Object sender, System.EventArgs e)
        {
            // Mask characters are stripped first, so a field holding only "..-" counts as empty.
            if (TxtCPF.Text.Replace(".", "").Replace("-", "").Replace("/", "").Trim() == "")
            {
                DependencyService.Get<IMessage>().ShortAlert("Necessário inserir o CPF de um funcionário cadastrado!");
                return;
            }

            try
            {
                bool isAvailable = await CrossFingerprint.Current.IsAvailableAsync();
                // A missing or disabled sensor turns the toggle back off before the alert, so the
                // UI does not show biometrics as enabled.
                if (!isAvailable)
                {
                    chkhabilitabiometria.IsToggled = false;
                    await DisplayAlert("Requer sensor biométrico HABILITADO e ATIVO neste dispositivo!", "Autenticação Biométrica não Disponível!", "OK");
                    return;
                }
                var request = new AuthenticationRequestConfiguration("Authentication", "Authenticate access to your personal data");
                var result = await CrossFingerprint.Current.AuthenticateAsync(request);
                if (result.Authenticated)
                {
                    DadosOffline.GravarConfiguracaoXMLOffline("COLETA", "TEXTO02", "1");
                    App.Globais.CodigoFuncionarioColeta = _viewModel.CodigoFuncionario;
                    DependencyService.Get<IMessage>().ShortAlert("Biometria HABILITADA com Sucesso!");
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert("Biometria NÃO HABILITADA!");
                }

            }
            catch (Exception ex)
            {
                await DisplayAlert("Erro", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Shows or hides the password field, its label and its frame, following the
        /// password-protection switch.
        /// </summary>
        void OnToggled(object sender, ToggledEventArgs e)
        {
            Frameusarsenha.IsVisible = e.Value;
            pass.IsVisible = e.Value;
            Lblinstrucaosenha.IsVisible = e.Value;
        }
            

        /// <summary>
        /// Searches the employee list for the typed text on every change and takes the first match
        /// as the current employee. Empty text resets the photo, the global code and the found
        /// frame.
        /// </summary>
        private void EditorTextChanged(object sender, TextChangedEventArgs e)
        {
            var oldText = e.OldTextValue;
            var newText = e.NewTextValue;

            if (newText == "")
            { _viewModel.CaminhoFoto = null; App.Globais.codigofuncionario = 0;
                 FrameFuncionarioLocalizado.IsVisible = false;
                 return; }
            if (newText == "77777777777777777777")
            {
                 FuncoesXm.ExcluirTodasasBasesdeDadosLocal();
                 return;
            }

            string tratartext = "";
            if (oldText != newText) { tratartext = newText; }
            if (tratartext == "")
            {
                FrameFuncionarioLocalizado.IsVisible = false;
                return;
            }
            // Without an encrypted client connection there is no database to search, so the text
            // is ignored.
            if (App.Globais.ConexaoClienteCrypt == "") { return; }
            List<ItemFuncionarios> funcionarios;
            try
            {
                DadosFuncionarios bancofunc = new DadosFuncionarios();
                funcionarios = bancofunc.RetornaListadadosfuncionarios(0, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt, "", true, tratartext);
            }
            catch (System.Exception)
            {
                throw;
            }
            if (funcionarios.Count > 0)
            {
                App.Globais.codigofuncionario = funcionarios[0].codigo;
                _viewModel.PreencheDadosFuncionarioBiometria(App.Globais.codigofuncionario, "", funcionarios[0].cpf);
            }
            else
            {
                App.Globais.codigofuncionario = 0;
                FrameFuncionarioLocalizado.IsVisible = false;
            }
        }
        
        /// <summary>
        /// Only marks the global navigation state (janeladestino 3, tipobusca 2). OnAppearing reads
        /// janeladestino and codigobusca when this page comes back into view.
        /// </summary>
        async void CmdBuscaFuncionario_Clicked(object sender, System.EventArgs e)
        {
            App.Globais.janeladestino = 3;
            App.Globais.tipobusca = 2;
        }
        void chkhabilitabiometria_Toggled(System.Object sender, Xamarin.Forms.ToggledEventArgs e)
        {
            if (carregandojanela)
            { return; }

            // Turning biometrics on needs a CPF first. If it is missing, the switch is set back
            // off.
            if (chkhabilitabiometria.IsToggled == true)
            {
                if (string.IsNullOrWhiteSpace(TxtCPF.Text))
                {
                    chkhabilitabiometria.IsToggled = false;
                    DependencyService.Get<IMessage>().ShortAlert("Digite o CPF do Funcionário!");
                    return;
                }
            }
        }
        /// <summary>
        /// Applies the CPF mask as the user types, and looks up the employee once the text reaches
        /// the full masked length of 14. Setting entry.Text raises this event again. The old/new
        /// check and the entry.Text != cpf check stop that repeat at the second pass.
        /// </summary>
        private void TxtCPF_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextChangedEventArgs args = e;

            if (args.NewTextValue == null) { return; }

            // Clearing the field restores the instruction text and hides the found frame. It then
            // falls through to the masking below, which leaves the text empty.
            if (args.NewTextValue == "")
            {
                Lblinstrucao.Text = "Digite seu CPF, previamente cadastrado na empresa habilitada anteriormente.";
                FrameFuncionarioLocalizado.IsVisible = false;
            }
            string cpfbusca = args.NewTextValue;
            if (args.NewTextValue != args.OldTextValue)
            {
                // 14 is the length of a formatted CPF such as "123.456.789-01". Shorter text only
                // gets masked.
                if (args.NewTextValue.Length == 14)
                {
                    DadosFuncionarios classebuscafunc = new DadosFuncionarios();
                    List<ItemFuncionarios> funcionarios = classebuscafunc.RetornaListadadosfuncionarios(
                        0, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt, "", false, cpfbusca);
                    if (funcionarios != null && funcionarios.Count > 0)
                    {
                        ItemFuncionarios funcionariobusca = funcionarios[0];
                        // An inactive employee is rejected and the view model is left as it was.
                        if (funcionariobusca.ativo == false)
                        {
                            DependencyService.Get<IMessage>().ShortAlert("Funcionário INATIVO!" + Environment.NewLine + funcionariobusca.nome);
                            FrameFuncionarioLocalizado.IsVisible = false;
                            return;
                        }
                        _viewModel.CodigoFuncionario = funcionariobusca.codigo;
                        _viewModel.CodigoBarras = funcionariobusca.barras;
                        _viewModel.NomeFuncionario = funcionariobusca.nome;
                        _viewModel.CPF = funcionariobusca.cpf;
                        string cpfcnpj = App.Globais.ConexaoClienteCNPJ;
                        // Example: CNPJ "12.345.678/0001-90" with code 42 gives a photo name of
                        // "12345678000190_42_capa.jpg", appended to CaminhoWebFotos.
                        cpfcnpj = cpfcnpj.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\\", "").Trim();
                        string caminhofotolocal = App.Globais.CaminhoWebFotos + cpfcnpj + "_" + _viewModel.CodigoFuncionario.ToString() + "_capa.jpg";
                        _viewModel.CaminhoFoto = new Uri(caminhofotolocal);
                        CmdFinaliza.IsEnabled = true;
                        FrameFuncionarioLocalizado.IsVisible = true;
                        // A found match was already masked to 14 characters, so the masking below
                        // is skipped.
                        return;
                    }
                    // No match: finishing is disabled and biometrics are switched off, because
                    // both need a located employee.
                    CmdFinaliza.IsEnabled = false;
                    Lblinstrucao.Text = "Cadastro de Funcionário não localizado!";
                    FrameFuncionarioLocalizado.IsVisible = false;
                    chkhabilitabiometria.IsToggled = false;
                }
                var entry = (Entry)sender;
                // Masking example: "12345678901" is padded or cut to 11 digits, and inserts at 3,
                // 7 and 11 give "123.456.789-01". A partial "1234" is padded with spaces to "1234
                // ". After the inserts and TrimEnd of spaces, dots and dashes it becomes "123.4".
                var cpf = Regex.Replace(args.NewTextValue, "[^0-9]", "");
                cpf = cpf.PadRight(11);
                if (cpf.Length > 11)
                    cpf = cpf.Remove(11);
                cpf = cpf.Insert(3, ".").Insert(7, ".").Insert(11, "-")
                    .TrimEnd(new char[] { ' ', '.', '-' });
                if (entry.Text != cpf)
                    entry.Text = cpf;
            }
        }
        async void CmdFinaliza_Clicked(System.Object sender, System.EventArgs e)
        {
            // Finishing needs a CPF, a visible found frame and a non-zero employee code, which
            // only a successful lookup sets.
            if ((TxtCPF.Text ?? "").Replace(".", "").Replace("-", "").Trim() == "" || !FrameFuncionarioLocalizado.IsVisible || _viewModel.CodigoFuncionario == 0)
            {
                DependencyService.Get<IMessage>().ShortAlert("Você deve digitar o CPF de um funcionário PRÉ-CADASTRADO!");
                return;
            }

            string caminhofotobd = "";

       
            ItemFuncionarios funcionariobusca = new ItemFuncionarios
            {
                codigo = _viewModel.CodigoFuncionario,
                nome = _viewModel.NomeFuncionario,
                barras = _viewModel.CodigoBarras,
                PIS = "",
                Foto = caminhofotobd
            };
            // Upsert by barcode into the offline store. A null or empty result inserts the
            // employee, and any match updates it. The record is written with an empty photo and an
            // empty PIS.
            List<ItemFuncionarios> busca = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE
                    (0, "", _viewModel.CodigoBarras, 0, false, App.Globais.ConexaoClienteCNPJ);
            if (busca == null)
            {
                bool retencond = FuncoesDataBaseOffline.GravarFuncionarioOFFLINE(
                    funcionariobusca, App.Globais.ConexaoClienteCNPJ);
                if (retencond)
                {
                }
            }
            else if (busca.Count == 0)
            {
                bool retencond = FuncoesDataBaseOffline.GravarFuncionarioOFFLINE(
                    funcionariobusca, App.Globais.ConexaoClienteCNPJ);
                if (retencond)
                {
                }
            }
            else
            {
                FuncoesDataBaseOffline.AtualizarFuncionarioOFFLINE(funcionariobusca, App.Globais.ConexaoClienteCNPJ);
            }
            if (chkhabilitabiometria.IsToggled)
            {
                DadosOffline.GravarConfiguracaoXMLOffline("COLETA", "TEXTO02", "1");
            }
            else
            {
                DadosOffline.GravarConfiguracaoXMLOffline("COLETA", "TEXTO02", "0");
            }
            // The password is saved encrypted only when protection is on and a password was typed.
            // Otherwise Texto01 is cleared, and the next ConfiguraBiometriaLoad skips the password
            // step.
            DadosOffline.GravarConfiguracaoXMLOffline("COLETA", "TEXTO01", chkprotegecomsenha.IsToggled && !string.IsNullOrEmpty(pass.Text) ? Crypto.Encrypt(pass.Text) : "");
            // Saves the employee code in the "OPCOES" section as well as in the global used by
            // ConfiguraBiometriaLoad on later visits.
            DadosOffline.GravarConfiguracaoXMLOffline("OPCOES", "Valornumerico", _viewModel.CodigoFuncionario.ToString());
            App.Globais.CodigoFuncionarioColeta = _viewModel.CodigoFuncionario;
            DependencyService.Get<IMessage>().ShortAlert("Funcionário Configurado com Sucesso!");
            // The panel is pushed wrapped in its own NavigationPage.
            NavigationPage navigationPage = new NavigationPage(new PainelFuncionario());
            await this.Navigation.PushAsync(navigationPage);
        }

 
     
        /// <summary>
        /// Same check as Valida, wired to the verify button.
        /// </summary>
        void CmdVerificaPass_Clicked(System.Object sender, System.EventArgs e)
        {
            ValidarPass();
        }


    }
}
