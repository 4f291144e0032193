/*
 * Code-behind for the app's main menu page, which adapts its layout to the premium state and sends
 * the user to each feature screen. Almost all state it reads and writes lives in the static
 * App.Globais fields, such as premium flag, logged-in user, database type, encrypted connection
 * and the default employee code. OnAppearing sets the title and shows or hides sections from that
 * state every time the page comes back into view. Most button handlers first ask
 * FuncoesXm.Verificaseusuariotempermissao whether the logged-in user holds a numbered permission,
 * show a short alert and stop if not, then set search globals and push the target page. Globals
 * are always assigned before the page is constructed, so the new page sees them from the start.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Essentials;
using Ponto_Digital_GPS.Views;
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.ViewModels;
using System.Text.RegularExpressions;

namespace Ponto_Digital_GPS.Views
{
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Source of the translated UI strings used for titles and alerts; the field has the same
        /// name as its type, so member accesses below go through this instance.
        /// </summary>
        private readonly TradutorViewModel TradutorViewModel = new TradutorViewModel();
        public LoginPage()
        {
            InitializeComponent();
            // Called once here as well as on every resize; before the first layout Xamarin.Forms
            // reports Width and Height as -1, so this first call falls to the portrait image.
            SetBackgroundImage();
        }
        void SetBackgroundImage()
        {
            // Landscape only when width is strictly greater; a square size keeps the portrait
            // background.
            if (Width > Height)
            {
                PrincipalPage.BackgroundImageSource = "fundopontodigital_horizontal.png";
            }
            else
            {
                PrincipalPage.BackgroundImageSource = "fundopontodigital.png";
            }
        }
        /// <summary>
        /// Fires on rotation and window resizing, so the background follows the orientation without
        /// any other handler.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            SetBackgroundImage();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A positive code means a default employee is set; zero or negative shows the empty
            // icon and clears the label.
            if (App.Globais.CodigoFuncionarioColeta > 0)
            {
                CmdSelecionaFuncionarioPadrao.Source = "funcionariopadrao_00.png";
                // Format " #" adds a leading space before the digits, e.g. 42 becomes " 42".
                LblCodFuncionarioPadrao.Text = App.Globais.CodigoFuncionarioColeta.ToString(" #");
            }
            else
            {
                CmdSelecionaFuncionarioPadrao.Source = "funcionariopadrao_vazio.png";
                LblCodFuncionarioPadrao.Text = "";
            }

            // Full title with version, premium tag, CNPJ and company name; built on every
            // appearance but only assigned in the premium UWP branch below.
            string titulolocal = TradutorViewModel.PONTODIGITAL + " - " + App.Globais.VersaoGeralApp + TradutorViewModel.MODOPREMIUM + " - " + App.Globais.ConexaoClienteCNPJ + " - " + App.Globais.RazaoSocialEmpresa;

            // Premium shows the user and company sections and hides the upgrade prompts;
            // non-premium hides sync, users and companies. Each branch leaves untouched the stacks
            // it does not name, which keep their previous visibility.
            if (App.Globais.Premium == true)
            {
                LblCNPJRegistrado.Text = "PREMIUM: " + App.Globais.ConexaoClienteCNPJ;
                CmdIrSejaPremium.IsVisible = false;
                StackUsuarios.IsVisible = true;
                StackEmpresas.IsVisible = true;
                StackSejaPremium.IsVisible = false;

                // Only UWP gets the long title; other platforms get name and version followed by a
                // trailing space.
                if (DeviceInfo.Platform.ToString() == "UWP")
                { Title = titulolocal; }
                else { Title = TradutorViewModel.PONTODIGITAL + " - " + App.Globais.VersaoGeralApp + " "; }
                
            }
            else
            {
                StackSincronia.IsVisible = false;
                StackUsuarios.IsVisible = false;
                StackEmpresas.IsVisible = false;
                Title = TradutorViewModel.SEJAPREMIUM + " - v." + App.Globais.VersaoGeralApp;
            }
        }

        private async void CmdRelatorios_Clicked(object sender, EventArgs e)
        {
            if (App.Globais.Premium == true)
            {
                // Reports are checked against permission 40 only in premium mode; without premium
                // the page opens with no check.
                if (FuncoesXm.Verificaseusuariotempermissao(40, App.Globais.CodigoUsuarioLogado, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt) == false)
                {
                    DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.USUARIONAOPOSSUIPERMISSAO);
                    return;
                }
            }

            await Navigation.PushAsync(new Relatorios());
        }

        private async void CmdFuncionarios_Clicked(object sender, EventArgs e)
        {
            //Mostra Página de Cadastro ou Edição de Funcionarios
            if (FuncoesXm.Verificaseusuariotempermissao(2, App.Globais.CodigoUsuarioLogado, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt) == false)
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.USUARIONAOPOSSUIPERMISSAO);
                return;
            }

            // Picks which employee the register screen opens on. Example: default employee 7 and
            // no current code gives codigofuncionario = CodigoFuncionarioemTela = 7. With no
            // default and nothing on screen, the highest registered code is loaded instead;
            // otherwise the current screen code is kept.
            if (App.Globais.CodigoFuncionarioColeta > 0 && App.Globais.codigofuncionario == 0)
            {
                App.Globais.codigofuncionario = App.Globais.CodigoFuncionarioColeta;
                App.Globais.CodigoFuncionarioemTela = App.Globais.codigofuncionario;
            }
            else { 

            if (App.Globais.CodigoFuncionarioemTela == 0)
            {
                DadosFuncionarios MaiorCodigoFuncionarios = new DadosFuncionarios();
                App.Globais.codigofuncionario = MaiorCodigoFuncionarios.RetornaMaiorcodigoCadastradoFuncionarios(App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                App.Globais.CodigoFuncionarioemTela = App.Globais.codigofuncionario;
                }
}

            // The globals above are already set when Funcionarios is constructed.
            await Navigation.PushAsync(new Funcionarios());
        }

        private async void CmdConfiguracoes_Clicked(object sender, EventArgs e)
        {
            if (FuncoesXm.Verificaseusuariotempermissao(24, App.Globais.CodigoUsuarioLogado, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt) == false)
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.USUARIONAOPOSSUIPERMISSAO);
                return;
            }
            await Navigation.PushAsync(new Opcoes());
        }

        private async void CmdAjustedePonto_Clicked(object sender, EventArgs e)
        {
            if (FuncoesXm.Verificaseusuariotempermissao(15, App.Globais.CodigoUsuarioLogado, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt) == false)
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.USUARIONAOPOSSUIPERMISSAO);
                return;
            }
            await Navigation.PushAsync(new AjustarPonto());
        }

        private async void CmdColetaPonto_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ColetaX());
        }

        /// <summary>
        /// Keeps the CNPJ entry masked while typing: non-digits are stripped, the digits are padded
        /// to 14 with spaces, the mask is inserted and trailing padding and separators are trimmed.
        /// </summary>
        private void TxtCNPJ_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue != null)
            {
                //conteúdo digitado
                string CNPJ_Anterior = e.NewTextValue;

                // Assigning entry.Text below raises this event again; the comparison at the end
                // stops the loop once the text is stable.
                if (e.NewTextValue != e.OldTextValue) //mudança de texto
                {
                    var entry = (Entry)sender;

                    //elimina todos os caracteres não numéricos
                    string entryText = Regex.Replace(e.NewTextValue, "[^0-9]", "");
                    // Padding lets the Insert calls at fixed positions work even with few digits;
                    // the spaces are trimmed off afterwards.
                    entryText = entryText.PadRight(14);

                    // PadRight never shortens, so input with more than 14 digits is cut here.
                    if (entryText.Length > 14)
                    {
                        entryText = entryText.Remove(14);
                    }

                    // Branches on the length of the raw new text, mask included. Example with 11
                    // digits: the second branch yields "12.345.678/901", which is 14 characters,
                    // so the re-raised event takes this branch and produces "123.456.789-01",
                    // which then stays stable.
                    if (CNPJ_Anterior.Length == 14)
                    {
                        entryText = entryText.Insert(3, ".").Insert(7, ".").Insert(11, "-").TrimEnd(' ', '.', '-', '/');
                    }
                    else
                    {
                        //adiciona as informações padronizadas de CNPJ
                        entryText = entryText.Insert(2, ".").Insert(6, ".").Insert(10, "/").Insert(15, "-").TrimEnd(' ', '.', '-', '/');
                    }

                    // Only assigning when different prevents endless TextChanged recursion.
                    if (entry.Text != entryText)
                    {
                        entry.Text = entryText;
                    }
                }
            }
        }
        private void CmdCarregarDadosOffline_Clicked(object sender, EventArgs e)
        {

        }

        private async void CmdUsuarios_Clicked(object sender, EventArgs e)
        {
            // The users screen is gated by premium status rather than a numbered permission.
            if (App.Globais.Premium == false)
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.SEJAPREMIUM);
                return;
            }
            // Opens the users screen on the logged-in user's own record.
            App.Globais.codigobusca = App.Globais.CodigoUsuarioLogado;
            UsuariosViewModel models = new UsuariosViewModel();
            await Navigation.PushAsync(new Usuarios(models));
        }

        private async void CmdEmpresas_Clicked(object sender, EventArgs e)
        {
            if (FuncoesXm.Verificaseusuariotempermissao(1, App.Globais.CodigoUsuarioLogado, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt) == false)
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.USUARIONAOPOSSUIPERMISSAO);
                return;
            }
            // Opens the companies screen on code 1.
            App.Globais.codigobusca = 1;
            EmpresasViewModel models = new EmpresasViewModel();
            await Navigation.PushAsync(new Empresas(models));
        }

        private void IniciaTelacomCNPJ(string cnpjencontrado)
        {
            // Resolves the client connection into the globals; if the encrypted connection string
            // is still empty afterwards, an alert is shown and the method stops.
            FuncoesXm.RetornaConexaoClienteUso();
            if (App.Globais.ConexaoClienteCrypt == "")
            {
                DependencyService.Get<IMessage>().ShortAlert("Caminho de Conexão não encontrado para o CLIENTE:" + App.Globais.ConexaoClienteCrypt);
                return;
            }
        }

        private async void CmdAjuda_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Ajuda(), true);
        }

        private async void CmdFerias_Clicked(object sender, EventArgs e)
        {
            if (FuncoesXm.Verificaseusuariotempermissao(13, App.Globais.CodigoUsuarioLogado, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt) == false)
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.USUARIONAOPOSSUIPERMISSAO);
                return;
            }
            //Carrega Tela de Ferias
            App.Globais.codigobusca = 0;
            FeriasViewModel ModelsFerias = new FeriasViewModel();
            await Navigation.PushAsync(new Ferias(ModelsFerias));
        }

        private async void CmdJustificativas_Clicked(object sender, EventArgs e)
        {
            if (FuncoesXm.Verificaseusuariotempermissao(80, App.Globais.CodigoUsuarioLogado, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt) == false)
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.USUARIONAOPOSSUIPERMISSAO);
                return;
            }
            //Carrega Tela de Justificativas
            App.Globais.codigobusca = 0;
            JustificativasViewModel Models = new JustificativasViewModel();
            await Navigation.PushAsync(new Justificativas(Models));
        }

        /// <summary>
        /// Toggles the sub-registrations frame open or closed on each tap.
        /// </summary>
        private void CmdSubCadastros_Clicked(object sender, EventArgs e)
        {
            if (FrameSubCadastros.IsVisible == false)
            {
                FrameSubCadastros.IsVisible = true;
            }
            else
            {
                FrameSubCadastros.IsVisible = false;
            }
        }

        private async void CmdSetores_Clicked(object sender, EventArgs e)
        {
            if (FuncoesXm.Verificaseusuariotempermissao(7, App.Globais.CodigoUsuarioLogado, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt) == false)
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.USUARIONAOPOSSUIPERMISSAO);
                return;
            }
            //Carrega Tela de Cadastro de Setor
            App.Globais.tiposubcadastro = 5;
            App.Globais.codigobusca = 0;
            SubCadastrosViewModel ModelsSubcadastros = new SubCadastrosViewModel();
            await Navigation.PushAsync(new SubCadastros(ModelsSubcadastros));
        }

        /// <summary>
        /// No permission check; the JanelaCargaHoraria flag is set before the screen is built.
        /// </summary>
        private async void CmdCargaHoraria_Clicked(object sender, EventArgs e)
        {
            //Carrega Tela de Carga Horária
            App.Globais.codigobusca = 0;
            App.Globais.JanelaCargaHoraria = true ;
            CargaHorariaViewModel ModelsCargaHoraria = new CargaHorariaViewModel();
            await Navigation.PushAsync(new CargaHoraria(ModelsCargaHoraria));
        }
        private async void CmdTurnos_Clicked(object sender, EventArgs e)
        {
            // Permission 11 gates the schedule screen, which is constructed without a view model.
            if (FuncoesXm.Verificaseusuariotempermissao(11, App.Globais.CodigoUsuarioLogado, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt) == false)
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.USUARIONAOPOSSUIPERMISSAO);
                return;
            }
            //Carrega Tela de Cadastro de Horários
            App.Globais.codigobusca = 0;
            CargaHorariaViewModel ModelsCargaHoraria = new CargaHorariaViewModel();
            await Navigation.PushAsync(new Horarios());
        }

        private async void CmdFeriado_Clicked(object sender, EventArgs e)
        {
            // Holidays require permission 12; codigobusca is reset so the screen opens without a
            // preselected record.
            if (FuncoesXm.Verificaseusuariotempermissao(12, App.Globais.CodigoUsuarioLogado, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt) == false)
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.USUARIONAOPOSSUIPERMISSAO);
                return;
            }
            //Carrega Tela de Cadastro de Feriados
            App.Globais.codigobusca = 0;
            FeriadosViewModel ModelsFeriados = new FeriadosViewModel();
            await Navigation.PushAsync(new Feriados(ModelsFeriados));
        }

        private async void CmdBancodeHoras_Clicked(object sender, EventArgs e)
        {
            // The hours bank requires permission 136 and receives a new employees view model.
            if (FuncoesXm.Verificaseusuariotempermissao(136, App.Globais.CodigoUsuarioLogado, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt) == false)
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.USUARIONAOPOSSUIPERMISSAO);
                return;
            }
            FuncionariosViewModel models = new FuncionariosViewModel();
            await Navigation.PushAsync(new BancodeHoras(models));
        }

        private async void CmdArquivoFiscal_Clicked(object sender, EventArgs e)
        {
            // Export opens without any permission check.
            await Navigation.PushAsync(new Exportar());
        }

        private async void CmdImportar_Clicked(object sender, EventArgs e)
        {
            // Importing requires permission 17.
            if (FuncoesXm.Verificaseusuariotempermissao(17, App.Globais.CodigoUsuarioLogado, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt) == false)
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.USUARIONAOPOSSUIPERMISSAO);
                return;
            }
            await Navigation.PushAsync(new AFD());
        }

        private async void CmdIrSejaPremium_Clicked(object sender, EventArgs e)
        {
            // Both premium buttons open the same advantages page.
            await Navigation.PushAsync(new VentagensPremium(), true);
        }

        private async void CmdSelecionaFuncionarioPadrao_Clicked(object sender, EventArgs e)
        {
            // The default employee chosen there is read back by OnAppearing when this page shows
            // again.
            await Navigation.PushAsync(new SelecionaFuncionarioPadrao());
        }
        private async void CmdSejaPremium_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new VentagensPremium());
        }

        private async void CmdCarbonface_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new CarbonFace());
        }

        private void CmdSincronizarDados_Clicked(object sender, EventArgs e)
        {
            // Synchronizes the offline employee base for the current CNPJ first, then the punch
            // records; the true argument is passed on to Sincronizar_Marcacoes unchanged.
            FuncoesXm.VerificaeSincronizaBasedeDadosFuncionariosOFFLINE(App.Globais.ConexaoClienteCNPJ);
            int incluidas = FuncoesXm.Sincronizar_Marcacoes(true);
            // A count of zero or less shows no message. Format "0#" pads to two digits, e.g. 5
            // shows as "05" and 12 as "12".
            if (incluidas > 0)
            {
                DependencyService.Get<IMessage>().ShortAlert("SINCRONIA REALIZADA COM SUCESSO!" + Environment.NewLine +
                    "FORAM INCLUÍDAS " + incluidas.ToString("0#") + " MARCAÇÕES");
            }

        }

        private async void CmdPontoTemporeal_Clicked_1(object sender, EventArgs e)
        {
            // Opens the real-time punch screen without a permission check.
            await Navigation.PushAsync(new PontoemTempoReal());
        }

        private async void CmdQuadrantes_Clicked(object sender, EventArgs e)
        {
            // Opens the quadrants page without a permission check.
            await Navigation.PushAsync(new QuadrantesPage());
        }
    }
}
