/*
 * Runs the login screen that picks a user from a list and checks the typed password against the
 * stored encrypted one. The constructor first validates the client CNPJ, then either fills the
 * user picker or, with auto-login on, signs in at once from credentials kept in device
 * Preferences. A successful sign-in records the user's code, name and company in App.Globais,
 * saves or blanks the auto-login data and pushes LoginPage. The numtenta counter is shared by
 * every attempt on this page instance; when it reaches zero on a wrong password, a notice may be
 * emailed to the company address and the process is killed. A toolbar item resets the company
 * setup and swaps the app's main page for AboutPage.
 */
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Models;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Diagnostics;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AcessoUsuarioModoPremium : ContentPage
    {
        /// <summary>
        /// Attempts left before the lockout branch; decremented once per attempt that reaches the
        /// database lookup, reset to 3 only just before the process is killed, and never reset on
        /// success.
        /// </summary>
        private int numtenta= 3;
        readonly ViewModels.TradutorViewModel TradutorViewModel = new ViewModels.TradutorViewModel();
        public AcessoUsuarioModoPremium()
        {
            InitializeComponent();

            // Define your toolbar items
            var item1 = new ToolbarItem
            {
                Text = TradutorViewModel.RESTAURAR,
                Order = ToolbarItemOrder.Primary
            };
            item1.Clicked += AbreConfiguracoes;

            // Add the toolbar items
            ToolbarItems.Add(item1);

            string cnpj = App.Globais.ConexaoClienteCNPJ;
            // Iniciar_Login_Com_CNPJ is async void and not awaited, so its work after the first
            // await finishes after the constructor has returned.
            Iniciar_Login_Com_CNPJ(cnpj, App.Globais.AutoLogin);

            // In employee collection mode with a collector code set, an employee panel is pushed
            // over this page immediately.
            if (App.Globais.ModoFuncionamento == 1 && App.Globais.CodigoFuncionarioColeta > 0)
            {
                Iniciar_Modo_Funcionario();
            }            
            SetBackgroundImage();
            
            if (App.Globais.PrimeiroUso)
            {
                Txtsenha.Text = "123";
            }
        }
        void SetBackgroundImage()
        {
            // Before the first layout Width and Height are equal, so the portrait image is chosen;
            // OnSizeAllocated re-runs this once real sizes exist.
            if (this.Width > this.Height) // Landscape mode
            {
                mainAcesso.BackgroundImageSource = "fundopontodigital_horizontal.png";
            }
            else // Portrait mode
            {
                mainAcesso.BackgroundImageSource = "fundopontodigital.png";
            }
        }
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Called on every size change, so rotating the device swaps the background.
            SetBackgroundImage();
        }
        private async void Iniciar_Modo_Funcionario()
        {
            await Navigation.PushAsync(new PainelFuncionario());
        }
        private void AbreConfiguracoes(object sender, System.EventArgs e)
        {
            // The reset is started without awaiting, so the main page is replaced while it may
            // still be running.
            FuncoesXm.ReiniciaEmpresaAsync();
            var contApp = new NavigationPage(new AboutPage());
            Application.Current.MainPage = contApp;
        }
        private async void CarregarTelaAbout()
        {
            var cont = new AboutPage();
            var contApp = new NavigationPage(cont);
            // Pops the stack first, then replaces the main page.
            await Navigation.PopToRootAsync();
            Application.Current.MainPage = contApp;
        }
        private void chkAutoLogin_Toggled(object sender, ToggledEventArgs e)
        {
            if (chkAutoLogin.IsToggled)
            {
                chkAutoLogin.ThumbColor = Color.DarkBlue;
            }else
            {
                chkAutoLogin.ThumbColor = Color.Gray;
            }
        }
        private async void Iniciar_Login_Com_CNPJ(string CNPJ,bool AutoLogin)
        {
            // A null or blank CNPJ skips everything, leaving the user picker empty.
            if ((CNPJ != null) && (CNPJ.Trim() != ""))
            {
                App.Globais.ConexaoClienteCNPJ = CNPJ;
                var statusEmpregador = await FuncoesXm.VerificarStatusEmpregadorAsync(CNPJ, false);

                // When the employer status check fails, the method returns before the user list is
                // loaded.
                if (statusEmpregador == false)
                {
                    return;
                }
                if (AutoLogin)
                {
                    this.chkAutoLogin.IsToggled = true;
                    // Stored credentials are only read when no user is already logged in this
                    // session.
                    if (App.Globais.CodigoUsuarioLogado == 0)
                    {
                        // With nothing saved, the default "0" gives code 0, which leads to the
                        // picker-only branch at 120.
                        App.Globais.CodigoUsuarioLogado = Convert.ToInt32(Preferences.Get("USUARIOValornumerico", "0"));
                        App.Globais.NomeUsuarioLogado = Preferences.Get("USUARIOTexto01", "SEJAPREMIUM");

                        try
                        {
                            var dadouser = Preferences.Get("USUARIOTexto02", string.Empty);

                            // The saved password is decrypted only when it holds something other
                            // than slashes and whitespace; blank data leaves the password box
                            // untouched.
                            if (dadouser.Replace("/", "").Trim() != "")
                            {
                                Txtsenha.Text = ClsTripleDES.Decrypt(dadouser);
                            }

                            // Rebuilds the "name - code" form used by the picker, because
                            // Entrarnosistema parses the code and name back out of it.
                            var usuarioinicia = App.Globais.NomeUsuarioLogado + " - " + App.Globais.CodigoUsuarioLogado.ToString();

                            if (App.Globais.CodigoUsuarioLogado > 0)
                            {
                                IniciaSelecaodeUsuario();
                                Entrarnosistema(usuarioinicia);
                            }
                            else
                            {
                                IniciaSelecaodeUsuario();
                            }
                        }
                        catch (Exception)
                        {
                            IniciaSelecaodeUsuario();
                        }
                    }
                    else
                    {
                        IniciaSelecaodeUsuario();
                    }
                }else
                {
                    IniciaSelecaodeUsuario();
                }              
            }
        }
        private void CmdEntrar_Clicked(object sender, EventArgs e)
        {
            
            if (string.IsNullOrWhiteSpace(Txtsenha.Text))
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.OBRIGATORIOSENHA);                
                return;

            }
            if (this.Combousuarios.SelectedIndex == -1)
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.SELECIONEUSUARIOLISTA);
                return;
            }

            var usuario = this.Combousuarios.Items[this.Combousuarios.SelectedIndex];
            
            // An empty entry in the list counts as no selection.
            if (usuario == "")
            {
                
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.SELECIONEUSUARIOLISTA);
                this.Combousuarios.Focus();
                return;
            }
            Entrarnosistema(usuario);
        }
        private void IniciaSelecaodeUsuario()
        {
            // The user list is only loaded once an encrypted connection string exists; the inverse
            // of the premium flag is passed to the loader.
            if (App.Globais.ConexaoClienteCrypt != null)
            {
                if (App.Globais.ConexaoClienteCrypt != "")
                {
                    FuncoesXm.Carregacombousuarios(Combousuarios, !App.Globais.Premium);
                }
            }
        }
        private async void Entrarnosistema(string usuario)
        {
            string passuser="";
            // This path checks only for a null password, not a blank one, since auto-login reaches
            // it without CmdEntrar_Clicked's checks.
            if (Combousuarios.Items.Count > 0)
            {
                if (Txtsenha.Text == null)
                {
                    DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.CAMPOSENHAVAZIO);
                    Txtsenha.Focus();
                    return;
                }

            }else
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.NAOHAUSUARIOS);
                return;
            }
                        
            // The attempt counts before the password is checked, including when the user is not
            // found.
            numtenta--;           
                       
            string idusuario;
            int psdel = usuario.IndexOf(" - ");
            // The user code follows the " - " separator: for "Admin - 15", psdel is 5,
            // Substring(7) gives " 15", trimmed to "15".
            idusuario = usuario.Substring(psdel + 2).Trim();
                        
            List<ItemUsuarios> dados;
            DadosUsuarios rotina = new DadosUsuarios();            
            dados = rotina.RetornaDadosUsuarios(Convert.ToInt32(idusuario), true, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            Clientesuso clientepesq = new Clientesuso();
            

            if (dados != null && dados.Count>0)
            {
                
                // Only the first matching row is used.
                passuser = dados[0].pass; 

                if (passuser == null)
                {
                    passuser = "";
                }

                if (passuser != "")
                {
                    passuser = ClsTripleDES.Decrypt(passuser);
                }

                // Login requires the typed text to equal the decrypted stored password and that
                // password to be non-blank, so a user with no password can never sign in.
                if (Txtsenha.Text == passuser & passuser.Trim() != "")
                {
                    var expiracaouser = dados[0].expiracao;
                    expiracaouser = expiracaouser.Trim();
                    // The expiracao field supplies the company number: "3" gives company 3, while
                    // "" or a non-numeric value gives 1.
                    if (expiracaouser == "")
                    {
                        expiracaouser = "1";
                    }

                    if (FuncoesXm.IsNumeric(expiracaouser))
                    {
                        App.Globais.EmpresaUsuarioLogado = Convert.ToInt32(expiracaouser);
                    }else
                    {
                        App.Globais.EmpresaUsuarioLogado = 1;
                    }

                    
                    int ulsp = usuario.IndexOf(" - ");
                    // The name is everything before the separator, so "Admin - 15" yields "Admin".
                    var nomeusuario = usuario.Substring(0,ulsp).Trim();

                    App.Globais.CodigoUsuarioLogado = Convert.ToInt32(idusuario);
                    App.Globais.NomeUsuarioLogado = nomeusuario;
                    
                    // The password is re-encrypted and saved only when auto-login is on; otherwise
                    // an empty value is stored, which the next start's check at 113 skips.
                    if (chkAutoLogin.IsToggled)
                    {
                        FuncoesXm.GravandoDadosAutoLoginUsuario(idusuario, nomeusuario, ClsTripleDES.Encrypt(passuser), chkAutoLogin.IsToggled);
                    }
                    else
                    {
                        FuncoesXm.GravandoDadosAutoLoginUsuario(idusuario, nomeusuario, "", chkAutoLogin.IsToggled);
                    }

                    // The password box is cleared before the next page is pushed.
                    Txtsenha.Text = "";

                    await Navigation.PushAsync(new LoginPage(), true);
                    return;


                }
                else
                {
                    // Lockout acts only when company 1 is found; if it is not, the code falls
                    // through to the ordinary wrong-password message.
                    if (numtenta <= 0)
                    {
                        DadosEmpresas empresas = new DadosEmpresas();                        
                        List<ItemEmpresas> dadosemp;

                        dadosemp = empresas.RetornaDadosEmpresas(1, false, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

                        if (dadosemp != null && dadosemp.Count > 0)
                        {
                            string eemail = dadosemp[0].email;

                            // The notice is sent only when the company has a non-empty email, but
                            // the process is killed either way.
                            if (eemail != "")
                            {
                                Utilitarios.EnviarEmailSMTPNAORESPONDA(TradutorViewModel.TENTATIVALOGIN, TradutorViewModel.MENSAGEMERROLOGIN + App.Globais.RazaoSocialEmpresa + Environment.NewLine + App.Globais.ConexaoClienteCNPJ + Environment.NewLine + "Usuário: " + usuario, eemail, false, null);
                            }
                            numtenta = 3;
                            DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.TENTATIVALOGIN);                        
                            // Ends the app right after the alert, so the reset counter matters
                            // only if this call returns.
                            Process.GetCurrentProcess().Kill();
                        }
                    }
                    // Also reached after a lockout that found no company row.
                    DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.SENHANAOCONFERE);
                    Txtsenha.Focus();
                }



            }
            else
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.USUARIONAOENCONTRADO + idusuario);
            }
        }
        private void ContentPage_Disappearing(object sender, EventArgs e)
        {
            // Removes the toolbar item added in the constructor when the page is hidden.
            ToolbarItems.Clear();
        }
    }
}
