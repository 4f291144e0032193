/*
 * Lets a user add a manual time mark for one employee. An employee is looked up by code or by
 * text, and the code found is kept in App.Globais.codigofuncionario, which later steps read
 * instead of the Entry text. Inserting takes several steps: a permission check when Premium is
 * set, a new code one above the largest stored, a duplicate check on that date and time, then the
 * write. Another page can hand over a chosen code through App.Globais when it returns here.
 */
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncluirMarcacao : ContentPage
    {
        /// <summary>
        /// Bound view model that drives which frame shows and holds the search and day lists. The
        /// constructor replaces this instance.
        /// </summary>
        FuncionariosViewModel _viewModel = new FuncionariosViewModel();
        /// <summary>
        /// Supplies the localized texts shown in every alert on this page.
        /// </summary>
        readonly TradutorViewModel TradutorViewModel = new TradutorViewModel();
        public IncluirMarcacao()
        {
            InitializeComponent();
            // Assigning the binding context and the field in one statement makes the XAML bindings
            // and this code share one view model, so the flags set below reach the UI.
            BindingContext = _viewModel = new FuncionariosViewModel();
            _viewModel.FrameDadosFuncionarioVisible = true;
            _viewModel.CodigoFuncionario = "";
            // Before layout, Width and Height are both -1, so the portrait image is chosen first.
            // OnSizeAllocated corrects it once real sizes are known.
            SetBackgroundImage();
        }

        private void SetBackgroundImage()
        {

            // Landscape only when the width is strictly larger, so a square size gets the portrait
            // image.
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
            // Runs on every size change, such as a rotation, so the background follows the
            // orientation.
            SetBackgroundImage();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The date is reset to today on every appearance, including a return from another
            // page.
            TxtData.Date = DateTime.Now;
            // A code handed over by another page is applied only when janeladestino equals 6.
            // Setting Text raises TxtCodFuncionario_TextChanged, which does the lookup. Both
            // globals are then cleared so the same code is not applied again on the next
            // appearance.
            if (App.Globais.codigobusca != 0 && App.Globais.janeladestino == 6)
            {
                TxtCodFuncionario.Text = Convert.ToString(App.Globais.codigobusca);
                App.Globais.codigobusca = 0;
                App.Globais.janeladestino = 0;
            }
        }

        private void CmdBuscaFuncionario_Clicked(object sender, EventArgs e)
        {
            _viewModel.FrameDadosFuncionarioVisible = false;
            _viewModel.FrameBuscaFuncionariosVisible = true;
            TxtBuscaFuncionarios.Focus();
        }

        private void TxtBuscaFuncionarios_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Queries only after more than three characters. For example, four letters run a
            // search, while three clear the list.
            if (TxtBuscaFuncionarios.Text.Length > 3)
            {
               

								_viewModel.ListaItemsFuncionarios = FuncoesXm.CarregaListaFuncionarioscomBusca(TxtBuscaFuncionarios.Text, false);
               
            }
            else
            {
                _viewModel.ListaItemsFuncionarios = null;
            }
        }

        private void TxtCodFuncionario_TextChanged(object sender, TextChangedEventArgs e)
        {
            var texto = e.NewTextValue;

            // Empty text or "0" clears the selection without querying.
            if (texto == "" || texto =="0")
            {
                App.Globais.codigofuncionario = 0;
                Lblnomefuncionario.Text = "";
                return;
            }

            Picfoto.IsVisible = false;
            List<ItemFuncionarios> registrolocalizafunc = new List<ItemFuncionarios>();
            {
                DadosFuncionarios funcionarios = new DadosFuncionarios();

                try
                {
                    // Numeric text is sent as the code. Any other text goes in the second argument
                    // with the code set to 0.
                    if (FuncoesXm.IsNumeric(texto))
                    {
                        registrolocalizafunc = funcionarios.RetornaDadosFuncionarios(Convert.ToInt32(texto), "", "", "", true, 0,App.Globais.tipobase,App.Globais.ConexaoClienteCrypt);
                    }
                    else
                    {
                        registrolocalizafunc = funcionarios.RetornaDadosFuncionarios(0, texto, "", "", true,0, App.Globais.tipobase,App.Globais.ConexaoClienteCrypt);
                    }

                }
				catch (Exception ex)
				{
                    // On a lookup error, the previous stored code and label stay as they were.
                    DependencyService.Get<IMessage>().ShortAlert(ex.Message);
                    return;
				}

                if (registrolocalizafunc != null)
                {

                    // When several records match, only the first is used.
                    if (registrolocalizafunc.Count > 0)
                    {
                        Lblnomefuncionario.Text = registrolocalizafunc[0].nome;
                        Lblnomefuncionario.TextColor = Color.White;
                        // An inactive employee is still selected, but the label turns red and gets
                        // the notice appended.
                        if (registrolocalizafunc[0].ativo == false)
                        {
                            DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.CADASTROINATIVO);
                            Lblnomefuncionario.Text = Lblnomefuncionario.Text +
                                        Environment.NewLine + TradutorViewModel.CADASTROINATIVO;
                            Lblnomefuncionario.TextColor = Color.Red;
                        }
                        App.Globais.codigofuncionario = registrolocalizafunc[0].codigo;
                        ((Entry)sender).Text = registrolocalizafunc[0].codigo.ToString();
                        return;
                    }
                }
                // When nothing matches, the stored code and the name label are cleared.
                App.Globais.codigofuncionario = 0;
                Lblnomefuncionario.Text = "";
            }
        }

        private void CmdConfirmaInserir_Clicked(object sender, EventArgs e)
        {
            if (TxtCodFuncionario.Text.Trim() == "")
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.SELECIONEOFUNCIONARIO);
                TxtCodFuncionario.Focus();
                return;
            }

            // The mark is written for the code stored by the lookup, which is 0 when the last
            // lookup found nothing.
            var codigofunc = App.Globais.codigofuncionario;
            
            if (App.Globais.Premium == true)
            {
                // Runs only for Premium. The value 15 is passed as given.
                if (FuncoesXm.Verificaseusuariotempermissao(15, App.Globais.CodigoUsuarioLogado,App.Globais.tipobase,App.Globais.ConexaoClienteCrypt) == false)
                {
                    DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.USUARIONAOPOSSUIPERMISSAO);
                    return;
                }
            }
            
            DadosInseridos gravainseridos = new DadosInseridos();
            var codigoinserido = gravainseridos.RetornaMaiorcodigoCadastradoinseridos(App.Globais.tipobase, 
                App.Globais.ConexaoClienteCrypt);
            // The new code is one above the largest stored. For example, a largest code of 41
            // gives 42.
            codigoinserido++;
            // Prefixes the logged user's code. For example, user 7 with reason "x" gives "7:x".
            var observacoes = App.Globais.CodigoUsuarioLogado.ToString() + ":" + TxtMotivoInclluir.Text;

            var data = TxtData.Date.ToString("dd/MM/yyyy");
            // TimeSpan.ToString gives hh:mm:ss, such as "08:30:00", which matches the HH:mm:ss
            // part of the pattern parsed below.
            var hora = TxtHora.Time.ToString();

            DateTime dataservidor = DateTime.ParseExact(data + " " + hora, "dd/MM/yyyy HH:mm:ss", null);

            // Any existing mark at this employee, date and time stops the insert.
            if (gravainseridos.Verificasemarcacaoinseridosexiste(codigofunc, dataservidor, App.Globais.tipobase,
                        App.Globais.ConexaoClienteCrypt) > 0)
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.JAEXISTEMARCACAONADATA);
            }
            else
            {
                // The time is stored to the minute only. The "22" argument is passed as given.
                if (gravainseridos.GravarPontoInserido(TxtData.Date.ToString("dd/MM/yyyy"), dataservidor.ToString("HH:mm"),
                     codigoinserido, codigofunc, observacoes,"22", App.Globais.tipobase,
                        App.Globais.ConexaoClienteCrypt) > 0)
                {
                    DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.INSERIDACOMSUCESSO);
                    // Reloads the day's marks so the new entry shows.
                    _viewModel.VerificarData(codigofunc, TxtData.Date);
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.NAOFOIPOSSIVELINCLUIR);
                }
            }
        }

        private void CmdVerificarData_Clicked(object sender, EventArgs e)
        {
            if (TxtCodFuncionario.Text.Trim() == "")
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.SELECIONEOFUNCIONARIO);
                TxtCodFuncionario.Focus();
                return;
            }

            // Loads the marks for the stored employee on the chosen date into the view model.
            _viewModel.VerificarData(App.Globais.codigofuncionario, TxtData.Date);

            var marcacoes = _viewModel.ListaMarcacoesDia;
        }

        private void CmdFecharLocaliza_Clicked(object sender, EventArgs e)
        {
            // Returns from the search frame to the employee data frame.
            _viewModel.FrameBuscaFuncionariosVisible = false;
            _viewModel.FrameDadosFuncionarioVisible = true;
        }
    }
}
