/*
 * Code-behind for the justifications page. The constructor adopts the caller's
 * JustificativasViewModel, adds four toolbar commands and picks which of the search, record-view
 * or new-entry frames to show. Most handlers only flip the view model's Frame…Visible flags and
 * leave the bindings to show or hide the frames. Previous and next fetch the list of registered
 * codes (remote for Premium, the offline database otherwise) and let FuncoesXm pick the
 * neighbouring code. Saving validates the employee, writes one justification per employee, then
 * loads the last saved one. App.Globais.codigobusca is shared state: the constructor reads it, and
 * saving and opening the employee page write it.
 */
using System;
using System.Collections.Generic;
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ViewModels;
using Ponto_Digital_GPS.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Justificativas : ContentPage
    {
        /// <summary>
        /// Start and end dates that the save handler writes into every justification as dd/MM/yyyy.
        /// The constructor sets both to the current moment.
        /// </summary>
        private DateTime datainicio;
        private DateTime datafim;
        private JustificativasViewModel _viewModel = new JustificativasViewModel();
        public Justificativas(JustificativasViewModel _viewModelLoad)
        {
            InitializeComponent();
            
            _viewModel = _viewModelLoad;

            // Bindings and every handler work on the caller's view model, so lists the caller
            // already filled, such as a search result, appear on this page.
            BindingContext = _viewModel = _viewModelLoad;

            // The two branches differ only in icons: on UWP each toolbar item also gets an image.
            // The handlers wired are the same in both.
            if (DeviceInfo.Platform.ToString() == "UWP")
            {
                var ToolbarItemvoltar = new ToolbarItem
                {
                    Text = "Voltar",
                    IconImageSource = "back_white.png",
                    Order = ToolbarItemOrder.Primary,

                };
                ToolbarItemvoltar.Clicked += CmdVoltar_Clicked;
                var ToolbarItemavancar = new ToolbarItem
                {
                    Text = "Avançar",
                    IconImageSource = "NextWhite.png",
                    Order = ToolbarItemOrder.Primary,

                };

                ToolbarItemavancar.Clicked += CmdAvancar_Clicked;
                var ToolbarItembuscar = new ToolbarItem
                {
                    Text = "Buscar",
                    IconImageSource = "BuscaWhite.png",
                    Order = ToolbarItemOrder.Primary,

                };
                ToolbarItembuscar.Clicked += ToolbarItem_Clicked;
                var ToolbarItemnovo = new ToolbarItem
                {
                    Text = "Novo",
                    IconImageSource = "maisredondo.png",
                    Order = ToolbarItemOrder.Primary,

                };
                ToolbarItemnovo.Clicked += ToolbarItem_Clicked_1;
                this.ToolbarItems.Add(ToolbarItemvoltar);
                this.ToolbarItems.Add(ToolbarItemavancar);
                this.ToolbarItems.Add(ToolbarItembuscar);
                this.ToolbarItems.Add(ToolbarItemnovo);
            }
            else
            {
                var ToolbarItemvoltar = new ToolbarItem
                {
                    Text = "Voltar",
                    Order = ToolbarItemOrder.Primary,

                };
                ToolbarItemvoltar.Clicked += CmdVoltar_Clicked;
                var ToolbarItemavancar = new ToolbarItem
                {
                    Text = "Avançar",
                    Order = ToolbarItemOrder.Primary,

                };
                ToolbarItemavancar.Clicked += CmdAvancar_Clicked;
                var ToolbarItembuscar = new ToolbarItem
                {
                    Text = "Buscar",
                    Order = ToolbarItemOrder.Primary,

                };
                ToolbarItembuscar.Clicked += ToolbarItem_Clicked;
                var ToolbarItemnovo = new ToolbarItem
                {
                    Text = "Novo",
                    Order = ToolbarItemOrder.Primary,

                };
                ToolbarItemnovo.Clicked += ToolbarItem_Clicked_1;

                this.ToolbarItems.Add(ToolbarItemvoltar);
                this.ToolbarItems.Add(ToolbarItemavancar);
                this.ToolbarItems.Add(ToolbarItembuscar);
                this.ToolbarItems.Add(ToolbarItemnovo);
            }

            CalendarioDataInicio.Date = DateTime.Now;
            datainicio = DateTime.Now;
            CalendarioDataFim.Date = DateTime.Now;
            datafim = DateTime.Now;
            CalendarioData.Date = DateTime.Now;

            // A non-null justification list is taken as a search in progress: the search frame
            // opens and nothing is loaded.
            if (_viewModel.ListaItemsJustificativas != null)
            {
                _viewModel.FrameBuscaJustificativasVisible = true;
                _viewModel.FrameDadosJustificativasVisible = false;
                _viewModel.FrameCadastroNovoJustificativasVisible = false;
            }
            else
            {
                // Otherwise a positive codigobusca, for example 57 left by an earlier save, opens
                // the record view with justification 57 loaded. Zero or a negative value opens a
                // blank new-entry form.
                if (App.Globais.codigobusca > 0)
                {
                    _viewModel.FrameDadosJustificativasVisible = true;
                    _viewModel.FrameBuscaJustificativasVisible = false;
                    _viewModel.CarregaDadosJustificativas(App.Globais.codigobusca);
                }
                else
                {
                    _viewModel.FrameDadosJustificativasVisible = false;
                    _viewModel.FrameBuscaJustificativasVisible = false;
                    _viewModel.FrameCadastroNovoJustificativasVisible = true;
                    // Pre-checks individual mode and a type, so a fresh form already has both
                    // choices the save handler reads.
                    OptIndividual.IsChecked = true;
                    OptJustificativas.IsChecked = true;
                }


            }
        }
        protected override void OnAppearing()
        {
          
            base.OnAppearing();


        }
        /// <summary>
        /// ABRE/FECHA BUSCA DE JUSTIFICATIVAS
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            // Pressed while another frame shows, this opens the search. Pressed again while the
            // search shows, it moves to the new-entry form, not back to whatever was shown before.
            // The record frame is hidden either way.
            if (_viewModel.FrameBuscaJustificativasVisible == false)
            {

                _viewModel.FrameDadosJustificativasVisible = false;
                _viewModel.FrameBuscaJustificativasVisible = true;
                _viewModel.FrameCadastroNovoJustificativasVisible = false;
            }
            else
            {
                _viewModel.FrameDadosJustificativasVisible = false;
                _viewModel.FrameBuscaJustificativasVisible = false;
                _viewModel.FrameCadastroNovoJustificativasVisible = true;


            }




        }

        private void TxtBuscaJustificativas_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each keystroke reruns the search with the whole text. Clearing the box sets the list
            // to null, the same state the constructor reads as no search in progress.
            if (TxtBuscaJustificativas.Text.Length > 0)
            {
                _viewModel.ListaItemsJustificativas = FuncoesXm.CarregaListaJustificativascomBusca(TxtBuscaJustificativas.Text);
            }
            else
            {
                _viewModel.ListaItemsJustificativas = null;
            }
        }
        /// <summary>
        /// NOVO CADASTRO JUSTIFICATIVAS
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolbarItem_Clicked_1(object sender, EventArgs e)
        {
            //Limpa dados do funcionario
            TxtCodFuncionario.Text = "";
            // Only the employee code and name are reset; notes, dates and option choices keep
            // whatever was last entered.
            _viewModel.NomeFuncionario = "SELECIONE O FUNCIONÁRIO";

            _viewModel.FrameDadosJustificativasVisible = false;
            _viewModel.FrameBuscaJustificativasVisible = false;
            _viewModel.FrameCadastroNovoJustificativasVisible = true;
        }

        private void CmdVoltar_Clicked(object sender, EventArgs e)
        {

            // Premium users get codes from the remote database through the encrypted connection;
            // others get them from the offline database keyed by company CNPJ.
            List<string> listacodigoscadastros = new List<string>();
            DadosJustificativas dadospesquisa = new DadosJustificativas();
            if (App.Globais.Premium)
            {
                listacodigoscadastros = dadospesquisa.RetornalistadecodigoscadastradosJustificativas(App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }
            else
            {
                listacodigoscadastros = FuncoesDataBaseOffline.RetornalistadecodigoscadastradosJustificativas(App.Globais.ConexaoClienteCNPJ);
            }
            // Null and empty lists are handled alike. The Premium message also names a lost
            // connection as a possible cause.
            if (listacodigoscadastros == null || listacodigoscadastros.Count == 0)
            {
                if (App.Globais.Premium == true)
                {
                    DependencyService.Get<IMessage>().ShortAlert("Cadastro de Justificativas Vazio ou sem Conexão!");
                }
                else
                {
                  DependencyService.Get<IMessage>().ShortAlert("Cadastro de Justificativas Vazio!");
                }
              
                return;
            }
            int codigoaverificar = _viewModel.CodigoJustificativasemTela;
            // With no record on screen (code 0), the walk starts from the last code in the list.
            // For example, {"3","7","12"} starts at 12, and FuncoesXm.VoltarRegistro picks the
            // step back from there.
            if (codigoaverificar == 0)
            {
                codigoaverificar = System.Convert.ToInt32(listacodigoscadastros[listacodigoscadastros.Count - 1]);
            }
            VoltarRegistroJustificativas(codigoaverificar, listacodigoscadastros);
        }
        private void VoltarRegistroJustificativas(int codigoaverificar, List<string> listacodigoscadastros)
        {

            if (listacodigoscadastros == null)
            {

                return;
            }
            var Codigoselecionado = "";
            // The helper takes and returns codes as strings. A non-numeric result leaves the
            // screen unchanged.
            Codigoselecionado = FuncoesXm.VoltarRegistro(listacodigoscadastros, System.Convert.ToString(codigoaverificar));
            if (FuncoesXm.IsNumeric(Codigoselecionado))
            {
                codigoaverificar = System.Convert.ToInt32(Codigoselecionado);
            }
            else
            {
                return;
            }
            // The chosen record is shown by replacing the view model's record list with the
            // single-record result.
            _viewModel.ListaItemsdadosJustificativas = _viewModel.CarregaJustificativasUnico(codigoaverificar);
            // The load runs before this check, so a code of 0 returned by the helper is loaded
            // too, and then the first-record alert appears.
            if (codigoaverificar == 0)
            {
                DependencyService.Get<IMessage>().ShortAlert("Primeiro Registro!");
            }
        }
        private void CmdAvancar_Clicked(object sender, EventArgs e)
        {
            int codigoaverificar = _viewModel.CodigoJustificativasemTela;
            List<string> listacodigoscadastros = new List<string>();
            DadosJustificativas dadospesquisa = new DadosJustificativas();
            if (App.Globais.Premium)
            {
                listacodigoscadastros = dadospesquisa.RetornalistadecodigoscadastradosJustificativas(App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }
            else
            {
                listacodigoscadastros = FuncoesDataBaseOffline.RetornalistadecodigoscadastradosJustificativas(App.Globais.ConexaoClienteCNPJ);
            }
            if (listacodigoscadastros == null || listacodigoscadastros.Count == 0)
            {
                if (App.Globais.Premium == true)
                {
                    DependencyService.Get<IMessage>().ShortAlert("Cadastro de Justificativas Vazio ou sem conexão!");
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert("Cadastro de Justificativas Vazio!");
                }
                
                return;
            }
            // Unlike CmdVoltar_Clicked, which starts from the last code, a missing on-screen code
            // here starts from the first. For example, {"3","7","12"} starts at 3.
            if (codigoaverificar == 0)
            {
                codigoaverificar = System.Convert.ToInt32(listacodigoscadastros[0]);
            }
            AvancarRegistroJustificativas(codigoaverificar, listacodigoscadastros);
        }
        private void AvancarRegistroJustificativas(int codigoaverificar, List<string> listacodigoscadastros)
        {

            if (listacodigoscadastros == null)
            {

                return;
            }
            var Codigoselecionado = "";
            Codigoselecionado = FuncoesXm.AvancarRegistro(listacodigoscadastros, System.Convert.ToString(codigoaverificar));
            if (FuncoesXm.IsNumeric(Codigoselecionado))
            {
                codigoaverificar = System.Convert.ToInt32(Codigoselecionado);
            }
            else
            {
                return;
            }
            // Same load-then-alert order as VoltarRegistroJustificativas, with the last-record
            // message.
            _viewModel.ListaItemsdadosJustificativas = _viewModel.CarregaJustificativasUnico(codigoaverificar);
            if (codigoaverificar == 0)
            {
                DependencyService.Get<IMessage>().ShortAlert("Último Registro!");
            }
        }
        /// <summary>
        /// SALVAR INCLUSÃO/ALTERAÇÃO JUSTIFICATIVA
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CMDSalvarJustificativas_Clicked(object sender, EventArgs e)
        {
            // Individual mode needs a code that is typed, parses as an integer and exists in the
            // employee table. Each failure shows a toast, refocuses the code box and returns
            // before anything is written.
            if (OptIndividual.IsChecked && TxtCodFuncionario.Text.Trim() == "")
            {
                DependencyService.Get<IMessage>().ShortAlert("SELECIONE O FUNCIONÁRIO");
                TxtCodFuncionario.Focus();

                return;
            }
            else if (OptIndividual.IsChecked && TxtCodFuncionario.Text.Trim() != "")
            {
                var dadosconsultafuncionario = new DadosFuncionarios();
                if (!int.TryParse(TxtCodFuncionario.Text.Trim(), out int codfuncionariodigitado))
                {
                    DependencyService.Get<IMessage>().ShortAlert("SELECIONE UM FUNCIONÁRIO CADASTRADO");
                    TxtCodFuncionario.Focus();

                    return;
                }

                // This lookup always goes through DadosFuncionarios with the encrypted connection,
                // whatever the Premium setting. TxtCodFuncionario_TextChanged, by contrast, uses
                // the offline database for non-Premium users.
                List<ItemFuncionarios> listafuncionariospesquisa = dadosconsultafuncionario.RetornaDadosFuncionarios(codfuncionariodigitado, "", "", "", false, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                if (listafuncionariospesquisa == null || listafuncionariospesquisa.Count == 0)
                {
                    DependencyService.Get<IMessage>().ShortAlert("SELECIONE UM FUNCIONÁRIO CADASTRADO");
                    TxtCodFuncionario.Focus();

                    return;
                }

            }
            try
            {
                List<ItemFuncionarios> listafuncionariospesquisa = new List<ItemFuncionarios>();
                var dadosconsultafuncionario = new DadosFuncionarios();
                // Collective mode saves one justification per employee returned for the selected
                // sector. With no sector selected, the sector filter is an empty string.
                if (OptColetiva.IsChecked)
                {
                    string setor = "";
                    if (ComboSetores.Items.Count > 0 && ComboSetores.SelectedIndex >= 0)
                    {
                        setor = ComboSetores.SelectedItem.ToString();

                    }
                    listafuncionariospesquisa = dadosconsultafuncionario.RetornaDadosFuncionarios(0, "", "", setor, true, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                }
                else
                {
                    // Individual mode saves exactly one justification, taking the name from the
                    // on-screen label. A code that does not parse throws, and the catch below
                    // handles it.
                    ItemFuncionarios itemfunc = new ItemFuncionarios { codigo = System.Convert.ToInt32(TxtCodFuncionario.Text.Trim()), nome = Lblnomefuncionario.Text };
                    listafuncionariospesquisa.Add(itemfunc);
                }

                // This starts non-numeric and only becomes numeric when GravarJustificativas
                // returns a numeric code. After the loop it holds the last saved code, or still
                // signals that nothing was saved.
                var resultado = "JUSTIFICATIVA";
                var multigravados = 0;

                for (int i = 0; i < listafuncionariospesquisa.Count; i++)
                {
                    var dadosfuncionario = listafuncionariospesquisa[i];
                    var dadosjustgravar = new ItemJustificativas();
                    var dadosJustificativas = new DadosJustificativas();
                    dadosjustgravar.datacadastro = System.DateTime.Now.ToString("dd/MM/yyyy");
                    dadosjustgravar.codfuncionario = dadosfuncionario.codigo.ToString();
                    dadosjustgravar.descricao = TxtOBS.Text;
                    // The type checks run in sequence, so if several options were checked the last
                    // matching one wins. With none checked, tipo keeps the value a new
                    // ItemJustificativas starts with; opcaotipo below works the same way.
                    if (OptJustificativas.IsChecked)
                    {
                        dadosjustgravar.tipo = 9;
                    }
                    if (OptLicenca.IsChecked)
                    {
                        dadosjustgravar.tipo = 10;
                    }
                    if (OptOutros.IsChecked)
                    {
                        dadosjustgravar.tipo = 8;
                    }
                    if (OptAtestado.IsChecked)
                    {
                        dadosjustgravar.tipo = 7;
                    }
                    // opcaotipo is 0 for a single date and 1 for a period; both dates are written
                    // in either case.
                    if (OptDataUnica.IsChecked)
                    {
                        dadosjustgravar.opcaotipo = 0;
                    }
                    if (OptPeriodo.IsChecked)
                    {
                        dadosjustgravar.opcaotipo = 1;
                    }

                    dadosjustgravar.motivoopcao = TxtMotivoOpcao.Text;
                    dadosjustgravar.datainicio = datainicio.ToString("dd/MM/yyyy");
                    dadosjustgravar.datafim = datafim.ToString("dd/MM/yyyy");
                    dadosjustgravar.marcacoesefetuadas = ChkInserirMarcações.IsChecked;
                    dadosjustgravar.funcionariologado = App.Globais.CodigoUsuarioLogado.ToString();
                    dadosjustgravar.nomefuncionario = dadosfuncionario.nome;
                    // A numeric return is the new record's code. Anything else counts as not saved
                    // and is skipped without a message, so a collective save may store only some
                    // of the employees.
                    string gravado = dadosJustificativas.GravarJustificativas(dadosjustgravar, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt, App.Globais.CodigoUsuarioLogado.ToString(), App.Globais.NomeUsuarioLogado);
                    if (FuncoesXm.IsNumeric(gravado))
                    {
                        multigravados++;
                        resultado = gravado;
                    }

                }

                // Example: three employees saved as 41, 42 and 43 leave resultado "43" and
                // multigravados 3. The toast reads "03 Justificativas…" because the "0#" format
                // pads to two digits, and record 43 is then loaded and shown.
                if (FuncoesXm.IsNumeric(resultado))
                {
                    // Storing the code in the shared codigobusca lets a Justificativas page built
                    // later open on this record through the constructor.
                    App.Globais.codigobusca = System.Convert.ToInt32(resultado);
                    if (OptColetiva.IsChecked)
                    {
                        DependencyService.Get<IMessage>().ShortAlert(multigravados.ToString("0#") + " Justificativas cadastradas com sucesso!");

                    }
                    else
                    {
                        DependencyService.Get<IMessage>().ShortAlert("Justificativa cadastrada com sucesso!");
                    }


                    _viewModel.ListaItemsdadosJustificativas = _viewModel.CarregaJustificativasUnico(System.Convert.ToInt32(resultado));
                    _viewModel.FrameCadastroNovoJustificativasVisible = false;
                    _viewModel.FrameDadosJustificativasVisible = true;
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert("Não foi possível cadastrar nova JUSTIFICATIVA...");

                }

            }
            catch (Exception)
            {

                // An exception partway through the loop comes after the earlier
                // GravarJustificativas calls have already run. Only this generic retry toast is
                // shown.
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível SALVAR nova JUSTIFICATIVA..." + Environment.NewLine + "Tente Novamente!");
            }
        }

        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            var dataselecionada = e.NewDate;
        }

        private void OptPeriodo_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // Switches the date input to the start/end pair; OptDataUnica_CheckedChanged does the
            // reverse.
            FrameDataUnica.IsVisible = false;
            FramePeriodo.IsVisible = true;
        }

        private void OptDataUnica_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            FrameDataUnica.IsVisible = true;
            FramePeriodo.IsVisible = false;
        }

        private void OptAtestado_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {

        }

        private void TxtCodFuncionario_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The photo path is cleared on every change, before any lookup, so an earlier
            // employee's photo does not remain even when the new code finds nobody.
            _viewModel.CaminhoFoto = null;

            var code = e.NewTextValue;
            // An empty box returns here without clearing NomeFuncionario or CodigoFuncionario.
            if (code == "")
            {
                return;
            }

            var dadosFuncionario = new DadosFuncionarios();

            List<ItemFuncionarios> listafuncionariospesquisa = new List<ItemFuncionarios>();


            // Non-numeric text makes Convert.ToInt32 throw. The catch shows the exception message
            // as a toast, the list stays empty, and the displayed name stays as it was.
            try
            {
                if (App.Globais.Premium)
                {
                    listafuncionariospesquisa = dadosFuncionario.RetornaDadosFuncionarios(Convert.ToInt32(code), "", "", "", true, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

                }
                else
                {
                    listafuncionariospesquisa = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(Convert.ToInt32(code), "", "", 0, false, App.Globais.ConexaoClienteCNPJ);

                }


            }
            catch (Exception exc)
            {

                DependencyService.Get<IMessage>().ShortAlert(exc.Message);
            }

            // Only the first match is used. With no match, the previous name and code stay on
            // screen.
            if (listafuncionariospesquisa != null && listafuncionariospesquisa.Count > 0)
            {
                _viewModel.NomeFuncionario = listafuncionariospesquisa[0].nome;
                _viewModel.CodigoFuncionario = listafuncionariospesquisa[0].codigo.ToString();

            }
        }

        private async void CmdAbreCadastroFuncionarios_Clicked(object sender, EventArgs e)
        {

            string code = TxtCodFuncionario.Text;
            // The jump to the employee page is blocked unless the code box holds an integer.
            if (!int.TryParse(code, out _))
            {
                DependencyService.Get<IMessage>().ShortAlert("Selecione ou Digite o código do Funcionário!");
                TxtCodFuncionario.Focus();
                return;
            }

            FuncionariosViewModel _funcviewModel = new FuncionariosViewModel();
            // Overwrites the shared codigobusca with the employee code. A Justificativas page
            // constructed later with a null list would then try to load the justification with
            // that number.
            App.Globais.codigobusca = Convert.ToInt32(code);

            // Prepares a FuncionariosViewModel with the employee record loaded, its data frame
            // shown and its search frame hidden.
            _funcviewModel.ListaItemsdadosFuncionarios = _funcviewModel.CarregaFuncionarioUnico(Convert.ToInt32(code), false);
            _funcviewModel.CarregandoJanela = false;
            _funcviewModel.FrameDadosFuncionarioVisible = true;
            _funcviewModel.FrameBuscaFuncionariosVisible = false;

            // The page is pushed onto the navigation stack, so this page and its view model stay
            // alive underneath it.
            await this.Navigation.PushAsync(new Funcionarios());

        }

        private void CmdLocalizaFuncionarios_Clicked(object sender, EventArgs e)
        {
            // Opening the employee search hides the new-entry form. Closing it below shows the
            // employee data frame but does not re-show the new-entry form.
            _viewModel.FrameCadastroNovoJustificativasVisible = false;
            _viewModel.FrameDadosFuncionarioVisible = false;
            _viewModel.FrameBuscaFuncionariosVisible = true;

        }

        private void CmdFecharLocaliza_Clicked(object sender, EventArgs e)
        {
            _viewModel.FrameBuscaFuncionariosVisible = false;
            _viewModel.FrameDadosFuncionarioVisible = true;
        }

        private void TxtBuscaFuncionarios_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same pattern as the justification search: each change reruns the search with the
            // whole text, and an empty box sets the list to null.
            if (TxtBuscaFuncionarios.Text.Length > 0)
            {
                _viewModel.ListaItemsFuncionarios = FuncoesXm.CarregaListaFuncionarioscomBusca(TxtBuscaFuncionarios.Text, false);
            }
            else
            {
                _viewModel.ListaItemsFuncionarios = null;
            }
        }

        private void OptOutros_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // The free-text motive box is shown only while Outros is checked. Its text still goes
            // into motivoopcao on save, whichever type is chosen.
            if (OptOutros.IsChecked)
            {
                TxtMotivoOpcao.IsVisible = true;
            }
            else
            {
                TxtMotivoOpcao.IsVisible = false;
            }
        }
    }
}
