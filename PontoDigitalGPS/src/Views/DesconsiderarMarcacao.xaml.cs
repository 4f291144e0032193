/*
 * Code-behind for a page that saves one of an employee's listed times on a chosen date as a
 * disregarded entry. Typing a code or name in TxtCodFuncionario looks the employee up and stores
 * the resolved code in App.Globais.codigofuncionario. The verify and confirm handlers read that
 * shared value, not the entry text. CmdVerificarData loads the day's times through the bound view
 * model. The confirm handler checks permission, rejects duplicates and writes a new record under
 * the next free code.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.ViewModels;


namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DesconsiderarMarcacao : ContentPage
    {
        FuncionariosViewModel _viewModel = new FuncionariosViewModel();
        private readonly TradutorViewModel TradutorViewModel = new TradutorViewModel();

        public DesconsiderarMarcacao()
        {
            InitializeComponent();
            // The same instance is the binding context and the object the handlers change, so the
            // visibility flags set on _viewModel reach the XAML bindings.
            BindingContext = _viewModel = new FuncionariosViewModel();
            _viewModel.FrameDadosFuncionarioVisible = true;
            _viewModel.CodigoFuncionario = "";

            SetBackgroundImage();
        }
        void SetBackgroundImage()
        {
            // Before layout, Xamarin reports Width and Height as -1, so the constructor call picks
            // the portrait image until OnSizeAllocated runs this again.
            if (Width > Height)
            {
                AjustaPage.BackgroundImageSource = "fundopontodigital_horizontal.png";
            }
            else
            {
                AjustaPage.BackgroundImageSource = "fundopontodigital.png";
            }
        }

        /// <summary>
        /// Runs on every size change, such as a rotation, so the background follows the
        /// orientation.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            SetBackgroundImage();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The date goes back to today each time the page appears, including on return from
            // another page.
            TxtData.Date = DateTime.Now;

            // A nonzero codigobusca with janeladestino 6 is a code handed over by another screen.
            // Both are cleared so a later appearance does not refill the entry. Setting Text fires
            // TxtCodFuncionario_TextChanged, which resolves the employee.
            if (App.Globais.codigobusca != 0 && App.Globais.janeladestino == 6) // marcacoes
            {
                TxtCodFuncionario.Text = Convert.ToString(App.Globais.codigobusca);
                App.Globais.codigobusca = 0;
                App.Globais.janeladestino = 0;
            }
        }
        private void CmdBuscaFuncionario_Clicked(object sender, EventArgs e) // seleciona funcionario
        {
            _viewModel.FrameDadosFuncionarioVisible = false;
            _viewModel.FrameBuscaFuncionariosVisible = true;
            TxtBuscaFuncionarios.Focus();
        }
        private void TxtBuscaFuncionarios_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Searches only past three characters: "abc" clears the list, while "abcd" runs the
            // search.
            if (TxtBuscaFuncionarios.Text.Length > 3)
            {
                _viewModel.ListaItemsFuncionarios = FuncoesXm.CarregaListaFuncionarioscomBusca(TxtBuscaFuncionarios.Text, false);
            }
            else
                _viewModel.ListaItemsFuncionarios = null;
        }
        private void TxtCodFuncionario_TextChanged(object sender, TextChangedEventArgs e)
        {
            string textoalterado = e.NewTextValue;
            // Empty text or "0" clears the selection without querying the database.
            if (textoalterado == "" || textoalterado == "0")
            {
                App.Globais.codigofuncionario = 0;
                Lblnomefuncionario.Text = "";
                return;
            }

            Picfoto.IsVisible = false;
            List<ItemFuncionarios> itemfuncionario = new List<ItemFuncionarios>();
            try
            {
                DadosFuncionarios DadosFuncionarios = new DadosFuncionarios();
                // Numeric text is looked up as a code and anything else as a name: "123" searches
                // code 123, while "abc" searches by name.
                if (FuncoesXm.IsNumeric(textoalterado))
                {
                    itemfuncionario = DadosFuncionarios.RetornaDadosFuncionarios(Convert.ToInt32(textoalterado), "", "", "", true, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                }
                else
                {
                    itemfuncionario = DadosFuncionarios.RetornaDadosFuncionarios(0, textoalterado, "", "", true, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                }
            }
            catch (Exception ex)
            {
                // On a lookup error the alert shows the message and App.Globais.codigofuncionario
                // keeps its previous value.
                DependencyService.Get<IMessage>().ShortAlert(ex.Message);
                return;
            }


            // Only the first match is used. An inactive employee is still selected but gets a red
            // warning line under the name.
            if (itemfuncionario != null && itemfuncionario.Count > 0)
            {
                Lblnomefuncionario.Text = itemfuncionario[0].nome;
                Lblnomefuncionario.TextColor = Color.White;
                if (itemfuncionario[0].ativo == false)
                {
                    DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.CADASTROINATIVO);
                    Lblnomefuncionario.Text = Lblnomefuncionario.Text + System.Environment.NewLine + TradutorViewModel.CADASTROINATIVO;
                    Lblnomefuncionario.TextColor = Color.Red;
                }
                // The verify and confirm handlers work on this stored code.
                App.Globais.codigofuncionario = itemfuncionario[0].codigo;
            }
            else
            {
                App.Globais.codigofuncionario = 0;
                Lblnomefuncionario.Text = "";
            }
        }
        private void CmdConfirmaDesconsiderar_Clicked(object sender, EventArgs e)
        {
            // A time must be selected in the list before anything is saved.
            if (ListaMarcacoesDesconsiderar == null || ListaMarcacoesDesconsiderar.SelectedIndex < 0)
            {
                DependencyService.Get<IMessage>().ShortAlert("Lista de Marcações realizadas vazia!");
                return;
            }
            // Only the entry text is checked here. The code used below is whatever the last lookup
            // stored, which is 0 when nothing matched.
            if (string.IsNullOrWhiteSpace(TxtCodFuncionario.Text))
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.SELECIONEOFUNCIONARIO);
                TxtCodFuncionario.Focus();
                return;
            }
            int Codfuncionario = App.Globais.codigofuncionario;
            // The check for permission 15 runs only in Premium mode; otherwise the save proceeds
            // directly.
            if (App.Globais.Premium == true)
            {
                if (!FuncoesXm.Verificaseusuariotempermissao(15, App.Globais.CodigoUsuarioLogado, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt))
                {
                    DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.USUARIONAOPOSSUIPERMISSAO);
                    return;
                }
            }
            //  salva desconsiderada no bd
            DadosDesconsiderados DadosDesconsiderados = new DadosDesconsiderados();
            // The new record code is the current highest plus one, so 41 becomes 42.
            int maiorcodigo = DadosDesconsiderados.RetornaMaiorcodigoCadastradodesconsiderados(App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            maiorcodigo++;
            // The reason is prefixed with the logged-in user's code and a colon: user 7 with
            // "erro" gives "7:erro".
            string motivo = App.Globais.CodigoUsuarioLogado.ToString() + ":" + TxtMotivoDesconsiderar.Text;
            string dataselecionada = TxtData.Date.ToString("dd/MM/yyyy");
            DateTime Data = DateTime.Now;
            string Hora = ListaMarcacoesDesconsiderar.SelectedItem.ToString();
            // The selected item must be an "HH:mm" string. For example, 01/02/2022 with "08:05"
            // parses to 08:05:00 that day, and any other shape makes ParseExact throw.
            Data = DateTime.ParseExact(dataselecionada + " " + Hora + ":00", "dd/MM/yyyy HH:mm:ss", null); // 26/03/2021 23:17:00"

            // A second entry for the same employee and the same date and time is refused.
            if (DadosDesconsiderados.Verificasedataehoraforamdesconsiderados(Codfuncionario, Data, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt) == true)
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.JAEXISTEDESCONSIDERADA);
                return;
            }
            if (DadosDesconsiderados.GravarPontodesconsiderado(1, TxtData.Date.ToString("dd/MM/yyyy"), Data.ToString("HH:mm"),
                                                                    maiorcodigo, Codfuncionario, motivo, 22, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt))
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.DESCONSIDERADACOMSUCESSO);
                // Reloads the day's times so the list reflects the new entry.
                _viewModel.VerificarData(Codfuncionario, TxtData.Date);
            }
            else
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.NAOFOIPOSSIVELDESCONSIDERAR);
            }
        }

        private void CmdVerificarData_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(TxtCodFuncionario.Text))
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.SELECIONEOFUNCIONARIO);
                TxtCodFuncionario.Focus();
                return;
            }
            _viewModel.VerificarData(App.Globais.codigofuncionario, TxtData.Date);
            // Only null hides the list. An empty but non-null list still shows the list, the
            // reason box and the confirm button.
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
        /// Restores the employee frame. Any search results stay in the view model until the search
        /// text changes.
        /// </summary>
        private void CmdFecharLocaliza_Clicked(object sender, EventArgs e)
        {
            _viewModel.FrameBuscaFuncionariosVisible = false;
            _viewModel.FrameDadosFuncionarioVisible = true;
        }
    }
}
