/*
 * Drives the punch adjustment screen: the user picks an employee by code or name, chooses a date,
 * then either inserts a new punch or discards an existing one. The chosen employee's code lives in
 * App.Globais.codigofuncionario, which the code field's TextChanged handler sets and the confirm
 * and check actions read; the on-screen text is only tested for being blank. Saves go through
 * ClassesBD repositories with the global database type and connection, and each successful change
 * reloads the day through the view model's VerificarData.
 */
using System;
using System.Collections.Generic;
using Ponto_Digital_GPS.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AjustedePonto : ContentPage
    {
        /// <summary>
        /// Replaced in the constructor by the instance that becomes the BindingContext, so the
        /// handlers and the bindings share one view model.
        /// </summary>
        private readonly FuncionariosViewModel _viewModel = new FuncionariosViewModel();
        /// <summary>
        /// Source of the translated alert texts used by the handlers.
        /// </summary>
        readonly TradutorViewModel TradutorViewModel = new TradutorViewModel();

        public AjustedePonto()
        {
            InitializeComponent();

            BindingContext = _viewModel = new FuncionariosViewModel();
            _viewModel.FrameDadosFuncionarioVisible = true;
            _viewModel.CodigoFuncionario = "";
            // Also called on every size change; before the first layout Width and Height are both
            // -1, so the portrait image is chosen first.
            SetBackgroundImage();
        }

        /// <summary>
        /// The landscape image is used only when width strictly exceeds height; a square page gets
        /// the portrait one.
        /// </summary>
        void SetBackgroundImage()
        {
            if (Width > Height)
            {
                AjustaPage.BackgroundImageSource = "fundopontodigital_horizontal.png";

            }
            else
            {
                AjustaPage.BackgroundImageSource = "fundopontodigital.png";
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            SetBackgroundImage();

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The date is reset to today each time the page appears.
            TxtData.Date = DateTime.Now;

            // A code left by another screen is taken only when the destination is 6. Both globals
            // are then cleared so the code is applied once. Setting the text fires
            // TxtCodFuncionario_TextChanged, which looks the employee up.
            if (App.Globais.codigobusca != 0)
            {

                if (App.Globais.janeladestino == 6)
                {
                    TxtCodFuncionario.Text = Convert.ToString(App.Globais.codigobusca);
                    App.Globais.codigobusca = 0;
                    App.Globais.janeladestino = 0;
                }

            }
        }

        private void CmdBuscaFuncionario_Clicked(object sender, EventArgs e)
        {
            {
                _viewModel.FrameDadosFuncionarioVisible = false;
                _viewModel.FrameBuscaFuncionariosVisible = true;

                TxtBuscaFuncionarios.Focus();
            }
        }

        private void TxtBuscaFuncionarios_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Searching starts at four characters; three or fewer clear the result list.
            if (TxtBuscaFuncionarios.Text.Length > 3)
            {
                _viewModel.ListaItemsFuncionarios = FuncoesXm.CarregaListaFuncionarioscomBusca(TxtBuscaFuncionarios.Text,false);
            }
            else
            {
                _viewModel.ListaItemsFuncionarios = null;
            }

        }

        /// <summary>
        /// Resolves the typed value to an employee and stores its code globally. A numeric value is
        /// looked up as a code and anything else as a name, and the first match wins. Example:
        /// "123" searches code 123, while "Ana" searches by name and takes the first row returned.
        /// </summary>
        private void TxtCodFuncionario_TextChanged(object sender, TextChangedEventArgs e)
        {
            var Valor = e.NewTextValue;
            // Empty or "0" means no employee: the global code is reset and the name cleared
            // without a lookup.
            if (Valor == "" || Valor == "0")
            {
                App.Globais.codigofuncionario = 0;
                Lblnomefuncionario.Text = "";
                return;
            }
            Picfoto.IsVisible = false;
            var Repositorio = new ClassesBD.DadosFuncionarios();
            var ListaFuncionario = new List<Models.ItemFuncionarios>();
            try
            {
                if (FuncoesXm.IsNumeric(Valor))
                {
                    ListaFuncionario = Repositorio.RetornaDadosFuncionarios(Convert.ToInt32(Valor), "", "", "", true, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                }
                else
                {
                    ListaFuncionario = Repositorio.RetornaDadosFuncionarios(0, Valor, "", "", true, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                }
            }
            catch (Exception erro)
            {
                // On a lookup error the global code keeps its previous value.
                DependencyService.Get<IMessage>().ShortAlert(erro.Message);
                return;
            }

            if (ListaFuncionario != null)
            {
                if (ListaFuncionario.Count > 0)
                {
                    Lblnomefuncionario.Text = ListaFuncionario[0].nome;
                    Lblnomefuncionario.TextColor = Color.White;
                    // An inactive employee is still selected; the name just gets a notice appended
                    // and turns red.
                    if (ListaFuncionario[0].ativo == false)
                    {
                        DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.CADASTROINATIVO);
                        Lblnomefuncionario.Text = Lblnomefuncionario.Text + Environment.NewLine + TradutorViewModel.CADASTROINATIVO;
                        Lblnomefuncionario.TextColor = Color.Red;
                    }
                    App.Globais.codigofuncionario = ListaFuncionario[0].codigo;

                    return;
                }
            }

            // No match resets the selection to 0.
            App.Globais.codigofuncionario = 0;
            Lblnomefuncionario.Text = "";
        }
        
        /// <summary>
        /// Inserts a punch at the chosen date and time for the selected employee. The guard only
        /// checks that the code field has text, so the code used is whatever the last lookup
        /// stored, which is 0 when it found nobody.
        /// </summary>
        void CmdConfirmaInserir_Clicked(System.Object sender, System.EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(TxtCodFuncionario.Text))
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.SELECIONEOFUNCIONARIO);
                TxtCodFuncionario.Focus();
                return;
            }

            var CodFuncionario = App.Globais.codigofuncionario;
            // Premium bases also require the logged-in user to hold permission 15.
            if (App.Globais.Premium == true)
            {
                var existeusuariopermissao = FuncoesXm.Verificaseusuariotempermissao(15, App.Globais.CodigoUsuarioLogado, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                if (!existeusuariopermissao)
                {
                    DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.USUARIONAOPOSSUIPERMISSAO);
                    return;
                }
            }

            var Repositorio = new ClassesBD.DadosInseridos();

            int codigolocal;

            // The new local code is the highest existing one plus one, e.g. 41 becomes 42.
            codigolocal = Repositorio.RetornaMaiorcodigoCadastradoinseridos(App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            codigolocal++;

            string Motivo;
            // The reason is prefixed with the logged-in user's code and a colon, e.g. user 7
            // typing "atraso" gives "7:atraso".
            Motivo = App.Globais.CodigoUsuarioLogado + ":" + TxtMotivoInclluir.Text;

            string DataSelecionada;
            DataSelecionada = TxtData.Date.ToString("dd/MM/yyyy");

            string Hora;
            // TimeSpan's default text is hh:mm:ss, e.g. 8:30 gives "08:30:00", which matches the
            // HH:mm:ss part of the format below.
            Hora = TxtHora.Time.ToString();

            DateTime novadatarec;

            novadatarec = DateTime.ParseExact(DataSelecionada + " " + Hora, "dd/MM/yyyy HH:mm:ss", null);

            // A result above 0 means a punch already exists at that exact date and time, so
            // nothing is saved.
            var Verificamarcacaoondataehora = Repositorio.Verificasemarcacaoinseridosexiste(CodFuncionario, novadatarec, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            if (Verificamarcacaoondataehora > 0)
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.JAEXISTEMARCACAONADATA);
                return;
            }

            string dataaux;
            dataaux = TxtData.Date.ToString("dd/MM/yyyy");

            string DataFormatada;
            DataFormatada = novadatarec.ToString("HH:mm");

            int resultado;
            // Only hours and minutes are stored; the seconds from the picker are dropped.
            resultado = Repositorio.GravarPontoInserido(dataaux, DataFormatada, codigolocal, CodFuncionario, Motivo, "22", App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            if (resultado > 0)
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.INSERIDACOMSUCESSO);
                // Reloads the day's marcações so the list shows the new punch.
                _viewModel.VerificarData(CodFuncionario, TxtData.Date);
                return;
            }
            else
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.NAOFOIPOSSIVELINCLUIR);

            }
        }
        
        /// <summary>
        /// Marks one of the day's existing punches as discarded for the selected employee, with the
        /// same guard, permission check and reason format as inserting.
        /// </summary>
        void CmdConfirmaDesconsiderar_Clicked(System.Object sender, System.EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(TxtCodFuncionario.Text))
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.SELECIONEOFUNCIONARIO);
                TxtCodFuncionario.Focus();
                return;
            }

            var CodFuncionario = App.Globais.codigofuncionario;
            if (App.Globais.Premium == true)
            {
                var existeusuariopermissao = FuncoesXm.Verificaseusuariotempermissao(15, App.Globais.CodigoUsuarioLogado, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                if (!existeusuariopermissao)
                {
                    DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.USUARIONAOPOSSUIPERMISSAO);
                    return;
                }
            }

            var Repositorio = new ClassesBD.DadosDesconsiderados();

            int codigolocal;

            codigolocal = Repositorio.RetornaMaiorcodigoCadastradodesconsiderados(App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            codigolocal++;
            
            string Motivo;
            Motivo = App.Globais.CodigoUsuarioLogado + ":" + TxtMotivoDesconsiderar.Text;

            string DataSelecionada;
            DataSelecionada = TxtData.Date.ToString("dd/MM/yyyy");

            string Hora;
            // Without a selected time nothing happens and no message is shown.
            if (ListaMarcacoesDesconsiderar.SelectedItem == null)
            {
                return;
            }
            Hora = ListaMarcacoesDesconsiderar.SelectedItem.ToString();

            DateTime novadatarec;

            // The picker text is expected in HH:mm form, and ":00" completes it, e.g. "08:30"
            // becomes "08:30:00"; any other shape makes ParseExact throw.
            novadatarec = DateTime.ParseExact(DataSelecionada + " " + Hora + ":00", "dd/MM/yyyy HH:mm:ss", null);

            // A time already discarded for this employee is not saved twice.
            if (Repositorio.Verificasedataehoraforamdesconsiderados(CodFuncionario, novadatarec, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt) == true)
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.JAEXISTEDESCONSIDERADA);
                return;
            }

            var resultado = Repositorio.GravarPontodesconsiderado(1, TxtData.Date.ToString("dd/MM/yyyy"), novadatarec.ToString("HH:mm"), codigolocal, CodFuncionario, Motivo, 22, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            if (resultado == true)
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.DESCONSIDERADACOMSUCESSO);
                _viewModel.VerificarData(CodFuncionario, TxtData.Date);
                return;
            }
            else
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.NAOFOIPOSSIVELDESCONSIDERAR);

            }

        }
        
        /// <summary>
        /// The insert and discard frames are mutually exclusive: showing one hides the other.
        /// </summary>
        void CmdDesconsiderar_Clicked(System.Object sender, System.EventArgs e)
        {
            FrameInserir.IsVisible = false;
            FrameDesconsiderar.IsVisible = true;
        }
        
        void CmdInserir_Clicked(System.Object sender, System.EventArgs e)
        {
            FrameDesconsiderar.IsVisible = false;
            FrameInserir.IsVisible = true;
        }

        /// <summary>
        /// Loads the selected employee's punches for the date. The discard controls show only when
        /// the view model produced a day list; a null list shows the info label instead, while an
        /// empty non-null list still shows the controls.
        /// </summary>
        private void CmdVerificarData_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(TxtCodFuncionario.Text))
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.SELECIONEOFUNCIONARIO);
                TxtCodFuncionario.Focus();
                return;
            }
            _viewModel.VerificarData(App.Globais.codigofuncionario, TxtData.Date);
            if (_viewModel.ListaMarcacoesDia != null)
            {
                ListaMarcacoesDesconsiderar.IsVisible = true;
                Lblinfomarcacoes.IsVisible = false;
                TxtMotivoDesconsiderar.IsVisible = true;
                CmdConfirmaDesconsiderar.IsVisible = true;
            }
            else
            {
                ListaMarcacoesDesconsiderar.IsVisible = false;
                Lblinfomarcacoes.IsVisible = true;
                TxtMotivoDesconsiderar.IsVisible = false;
                CmdConfirmaDesconsiderar.IsVisible = false;

            }

        }
        
        /// <summary>
        /// Returns from the search frame to the employee data frame.
        /// </summary>
        void CmdFecharLocaliza_Clicked(System.Object sender, System.EventArgs e)
        {
            _viewModel.FrameBuscaFuncionariosVisible = false;
            _viewModel.FrameDadosFuncionarioVisible = true;
        }
    }
}
