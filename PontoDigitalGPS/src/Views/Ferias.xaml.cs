/*
 * Drives the vacation and leave screen. The constructor takes a shared FeriasViewModel, installs
 * the record card template, adds the Voltar, Avançar, Buscar and Novo toolbar items, and chooses a
 * panel from the view model's search list and App.Globais.codigobusca. Panels are switched only by
 * setting the view model's Frame...Visible flags, which the XAML reads. Voltar and Avançar fetch
 * the registered codes, from the server in Premium mode or from the offline store otherwise, and
 * load one neighbouring record. Saving validates the employee, writes one record per employee,
 * then replaces this page with a new one over the same view model.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Ferias : ContentPage
    {
        /// <summary>
        /// The view-model constructor replaces this with the passed instance, which is also the
        /// BindingContext, so the handlers here change the same object the XAML bindings read.
        /// </summary>
        readonly Ponto_Digital_GPS.ViewModels.FeriasViewModel _viewModel = new Ponto_Digital_GPS.ViewModels.FeriasViewModel();
        /// <summary>
        /// Both dates are set to today in the constructor; the save handler writes them as ddMMyyyy
        /// text into each record's inicio and fim.
        /// </summary>
        private DateTime datainicio;
        private DateTime datafim;

        public Ferias(Ponto_Digital_GPS.ViewModels.FeriasViewModel _viewModelLoad)
        {
            InitializeComponent();
            ListaItemsDadosFerias.ItemTemplate = new DataTemplate(() => CreateFeriasItemView());   // o cartão do registro (Ferias.ModeloItemDados); o DataTemplate do XAML está vazio

            _viewModel = _viewModelLoad;
            // The page shares state with whoever created it; the save handler reopens the page
            // with this same instance.
            BindingContext = _viewModel = _viewModelLoad;

            var device = DeviceInfo.Platform;
            // On UWP the toolbar items get icons; elsewhere they are text-only. Both branches add
            // the same four handlers in the same order.
            if (device.ToString() == "UWP")
            {
                var voltar = new ToolbarItem
                {
                    Text = "Voltar",
                    IconImageSource = "back_white.png",
                    Order = ToolbarItemOrder.Primary,
                };
                voltar.Clicked += CmdVoltar_Clicked;

                var avancar = new ToolbarItem
                {
                    Text = "Avançar",
                    IconImageSource = "NextWhite.png",
                    Order = ToolbarItemOrder.Primary
                };
                avancar.Clicked += CmdAvancar_Clicked;

                var buscar = new ToolbarItem
                {
                    Text = "Buscar",
                    IconImageSource = "BuscaWhite.png",
                    Order = ToolbarItemOrder.Primary
                };
                buscar.Clicked += ToolbarItem_Clicked;

                var novo = new ToolbarItem
                {
                    Text = "Novo",
                    IconImageSource = "maisredondo.png",
                    Order = ToolbarItemOrder.Primary
                };
                novo.Clicked += ToolbarItem_Clicked_1;

                ToolbarItems.Add(voltar);
                ToolbarItems.Add(avancar);
                ToolbarItems.Add(buscar);
                ToolbarItems.Add(novo);
            }
            else
            {
                var voltar = new ToolbarItem
                {
                    Text = "Voltar",
                    Order = ToolbarItemOrder.Primary,
                };
                voltar.Clicked += CmdVoltar_Clicked;

                var avancar = new ToolbarItem
                {
                    Text = "Avançar",
                    Order = ToolbarItemOrder.Primary
                };
                avancar.Clicked += CmdAvancar_Clicked;

                var buscar = new ToolbarItem
                {
                    Text = "Buscar",
                    Order = ToolbarItemOrder.Primary
                };
                buscar.Clicked += ToolbarItem_Clicked;

                var novo = new ToolbarItem
                {
                    Text = "Novo",
                    Order = ToolbarItemOrder.Primary
                };
                novo.Clicked += ToolbarItem_Clicked_1;

                ToolbarItems.Add(voltar);
                ToolbarItems.Add(avancar);
                ToolbarItems.Add(buscar);
                ToolbarItems.Add(novo);
            }

            datainicio = DateTime.Now.Date;
            datafim = DateTime.Now.Date;

            // A non-null ListaItemsFerias means search results exist, so the search panel wins.
            // Otherwise a positive codigobusca loads that record into the data panel and leaves
            // FrameCadastroNovoFeriasVisible as the view model holds it. With no code, the
            // new-record form opens in Individual mode.
            if (_viewModel.ListaItemsFerias != null)
            {
                _viewModel.FrameBuscaFeriasVisible = true;
                _viewModel.FrameDadosFeriasVisible = false;
                _viewModel.FrameCadastroNovoFeriasVisible = false;
            }
            else
            {
                if (App.Globais.codigobusca > 0)
                {
                    _viewModel.CarregaDadosFerias(App.Globais.codigobusca);
                    _viewModel.FrameDadosFeriasVisible = true;
                    _viewModel.FrameBuscaFeriasVisible = false;
                }
                else
                {
                    _viewModel.FrameDadosFeriasVisible = false;
                    _viewModel.FrameBuscaFeriasVisible = false;
                    _viewModel.FrameCadastroNovoFeriasVisible = true;
                    OptIndividual.IsChecked = true;
                    // During construction Width and Height are still -1, so this picks the
                    // portrait image; OnSizeAllocated corrects it once the page has a size.
                    SetBackgroundImage();
                }
            }
        }

        /// <summary>
        /// A Width strictly greater than Height selects the horizontal image; a square page gets
        /// the portrait one.
        /// </summary>
        private void SetBackgroundImage()
        {
            if (Width > Height)
            {
                FeriasPage.BackgroundImageSource = "fundopontodigital_horizontal.png";
                return;
            }
            FeriasPage.BackgroundImageSource = "fundopontodigital.png";
        }

        /// <summary>
        /// Runs on every layout size change, such as a rotation, so the background follows the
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
        }

        /// <summary>
        /// Buscar toggles. From any other panel it shows the search panel, and pressed again while
        /// search is showing it switches to the new-record form.
        /// </summary>
        private void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            if (!_viewModel.FrameBuscaFeriasVisible)
            {
                _viewModel.FrameDadosFeriasVisible = false;
                _viewModel.FrameBuscaFeriasVisible = true;
                _viewModel.FrameCadastroNovoFeriasVisible = false;
            }
            else
            {
                _viewModel.FrameDadosFeriasVisible = false;
                _viewModel.FrameBuscaFeriasVisible = false;
                _viewModel.FrameCadastroNovoFeriasVisible = true;
            }
        }

        private void TxtBuscaFerias_TextChanged(object sender, TextChangedEventArgs e)
        {
            string codigobusca = TxtBuscaFerias.Text;
            // Every non-empty keystroke runs a new search. Clearing the box sets the list to null,
            // the state the constructor treats as having no search results.
            if (codigobusca.Length > 0)
            {
                _viewModel.ListaItemsFerias = FuncoesXm.CarregaListaFeriascomBusca(TxtBuscaFerias.Text, false);
            }
            else
            {
                _viewModel.ListaItemsFerias = null;
            }
        }

        /// <summary>
        /// Novo resets the employee code and the name prompt and forces Individual mode before
        /// showing the form; this handler leaves the other fields as they are.
        /// </summary>
        private void ToolbarItem_Clicked_1(object sender, EventArgs e)
        {
            TxtCodFuncionario.Text = "";
            _viewModel.NomeFuncionario = "SELECIONE O FUNCIONÁRIO";
            OptIndividual.IsChecked = true;

            _viewModel.FrameDadosFeriasVisible = false;
            _viewModel.FrameBuscaFeriasVisible = false;
            _viewModel.FrameCadastroNovoFeriasVisible = true;
        }

        /// <summary>
        /// Masks a document number as it is typed. It strips everything but digits and keeps at
        /// most 14, then applies a CPF mask when exactly 11 digits remain and a CNPJ mask
        /// otherwise.
        /// </summary>
        private void TxtCNPJ_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextChangedEventArgs textChangedEventArgs = e;
            if (textChangedEventArgs.NewTextValue == null)
            {
                return;
            }
            string oldvalue = textChangedEventArgs.NewTextValue;
            if (textChangedEventArgs.NewTextValue != textChangedEventArgs.OldTextValue)
            {
                Entry entry = (Entry)sender;
                string str = Regex.Replace(textChangedEventArgs.NewTextValue, "[^0-9]", "");
                // Padding to 14 lets the fixed Insert positions work on short input, and TrimEnd
                // then removes the padding and any dangling separators. For "123", the CNPJ
                // inserts give "12.3" followed by spaces and separators, trimmed to "12.3".
                str = str.PadRight(14);
                if (str.Length > 14)
                {
                    str = str.Remove(14);
                }
                if (Regex.Replace(oldvalue, "[^0-9]", "").Length == 11)
                {
                    // CPF: "12345678901" becomes "123.456.789-01". A CNPJ being typed shows this
                    // mask while it has exactly 11 digits and switches at the twelfth.
                    str = str.Insert(3, ".").Insert(7, ".").Insert(11, "-").TrimEnd(' ', '.', '-', '/');
                }
                else
                {
                    // CNPJ: "12345678000199" becomes "12.345.678/0001-99"; each Insert index
                    // counts the separators already added.
                    str = str.Insert(2, ".").Insert(6, ".").Insert(10, "/").Insert(15, "-").TrimEnd(' ', '.', '-', '/');
                }
                // Writing entry.Text fires TextChanged again, but the second pass produces the
                // same string, so this check ends the recursion.
                if (entry.Text != str)
                {
                    entry.Text = str;
                }
            }
        }

        /// <summary>
        /// With nothing on screen (CodigoFeriasemTela 0), the walk starts from the last registered
        /// code. An empty or null list only shows an alert, and in Premium mode its text also
        /// mentions the connection.
        /// </summary>
        private void CmdVoltar_Clicked(object sender, EventArgs e)
        {
            List<string> listracodigoscadastros = new List<string>();
            Ponto_Digital_GPS.ClassesBD.DadosFerias cadaferias = new Ponto_Digital_GPS.ClassesBD.DadosFerias();

            if (App.Globais.Premium)
            {
                listracodigoscadastros = cadaferias.RetornalistadecodigoscadastradosFerias(App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }
            else
            {
                listracodigoscadastros = FuncoesDataBaseOffline.RetornalistadecodigoscadastradosFerias(App.Globais.ConexaoClienteCNPJ);
            }

            if (listracodigoscadastros == null || listracodigoscadastros.Count == 0)
            {
                if (App.Globais.Premium)
                {
                    DependencyService.Get<IMessage>().ShortAlert("Cadastro de Ferias Vazio ou sem Conexão!");
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert("Cadastro de Ferias Vazio!");
                }
                return;
            }
            int codigoferiasembusca = _viewModel.CodigoFeriasemTela;
            if (codigoferiasembusca == 0)
            {
                codigoferiasembusca = Convert.ToInt32(listracodigoscadastros[listracodigoscadastros.Count - 1]);
            }
            VoltarRegistroFerias(codigoferiasembusca, listracodigoscadastros);
        }

        /// <summary>
        /// A non-numeric result from FuncoesXm.VoltarRegistro means no move. Otherwise that single
        /// record replaces ListaItemsdadosFerias, which the card template renders. A returned 0 is
        /// still loaded before the "Primeiro Registro!" alert.
        /// </summary>
        private void VoltarRegistroFerias(int codigoaverificar, List<string> listacodigoscadastros)
        {
            if (listacodigoscadastros == null)
            {
                return;
            }
            //Verificamos se o codigo está na lista, voltamos 1, demais não fazemos nada.
            String codigovoltar = FuncoesXm.VoltarRegistro(listacodigoscadastros, codigoaverificar.ToString());
            if (FuncoesXm.IsNumeric(codigovoltar))
            {
                codigoaverificar = Convert.ToInt32(codigovoltar);
            }
            else
            {
                return;
            }
            _viewModel.ListaItemsdadosFerias = _viewModel.CarregaFeriasUnico(codigoaverificar);
            if (codigoaverificar == 0)
            {
                DependencyService.Get<IMessage>().ShortAlert("Primeiro Registro!");
            }
        }

        /// <summary>
        /// Mirrors CmdVoltar_Clicked, except that with nothing on screen the walk starts from the
        /// first registered code.
        /// </summary>
        private void CmdAvancar_Clicked(object sender, EventArgs e)
        {
            int codigofeg = _viewModel.CodigoFeriasemTela;
            List<string> listracodigoscadastros = new List<string>();
            Ponto_Digital_GPS.ClassesBD.DadosFerias cadaferias = new Ponto_Digital_GPS.ClassesBD.DadosFerias();

            if (App.Globais.Premium)
            {
                listracodigoscadastros = cadaferias.RetornalistadecodigoscadastradosFerias(App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }
            else
            {
                listracodigoscadastros = FuncoesDataBaseOffline.RetornalistadecodigoscadastradosFerias(App.Globais.ConexaoClienteCNPJ);
            }

            if (listracodigoscadastros == null || listracodigoscadastros.Count == 0)
            {
                if (App.Globais.Premium)
                {
                    DependencyService.Get<IMessage>().ShortAlert("Cadastro de Ferias Vazio ou sem conexão!");
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert("Cadastro de Ferias Vazio!");
                }
                return;
            }
            if (codigofeg == 0)
            {
                codigofeg = Convert.ToInt32(listracodigoscadastros[0].ToString());
            }
            AvancarRegistroFerias(codigofeg, listracodigoscadastros);
        }

        /// <summary>
        /// Same steps as VoltarRegistroFerias, using FuncoesXm.AvancarRegistro; a returned 0
        /// triggers "Último Registro!" after loading.
        /// </summary>
        private void AvancarRegistroFerias(int codigoaverificar, List<string> listacodigoscadastros)
        {
            if (listacodigoscadastros == null)
            {
                return;
            }
            //Verificamos se o codigo está na lista, avançamos 1, demais não fazemos nada.
            String codigovoltar = FuncoesXm.AvancarRegistro(listacodigoscadastros, codigoaverificar.ToString());
            if (FuncoesXm.IsNumeric(codigovoltar))
            {
                codigoaverificar = Convert.ToInt32(codigovoltar);
            }
            else
            {
                return;
            }
            _viewModel.ListaItemsdadosFerias = _viewModel.CarregaFeriasUnico(codigoaverificar);
            if (codigoaverificar == 0)
            {
                DependencyService.Get<IMessage>().ShortAlert("Último Registro!");
            }
        }

        /// <summary>
        /// Validation comes first, then Gravarferias writes one ItemFerias per target employee. Any
        /// exception inside the try, such as Convert.ToInt32 rejecting the code text, ends in the
        /// failure alert with its message.
        /// </summary>
        private async void CMDSalvarFerias_Clicked(object sender, EventArgs e)
        {
            if (OptIndividual.IsChecked && ((TxtCodFuncionario.Text ?? "").Trim() == ""))
            {
                DependencyService.Get<IMessage>().ShortAlert("SELECIONE O FUNCIONÁRIO");
                TxtCodFuncionario.Focus();
                return;
            }

            // This existence check always queries through DadosFuncionarios with the encrypted
            // connection, even when App.Globais.Premium is off.
            if (OptIndividual.IsChecked && (TxtCodFuncionario.Text.Trim() != ""))
            {
                Ponto_Digital_GPS.ClassesBD.DadosFuncionarios funci = new Ponto_Digital_GPS.ClassesBD.DadosFuncionarios();
                int codfuncionario;
                if (!int.TryParse(TxtCodFuncionario.Text.Trim(), out codfuncionario))
                {
                    DependencyService.Get<IMessage>().ShortAlert("SELECIONE UM FUNCIONÁRIO CADASTRADO");
                    TxtCodFuncionario.Focus();
                    return;
                }
                List<Ponto_Digital_GPS.Models.ItemFuncionarios> dadosfuncionario = funci.RetornaDadosFuncionarios(codfuncionario, "", "", "", false, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                if (dadosfuncionario == null || dadosfuncionario.Count == 0)
                {
                    DependencyService.Get<IMessage>().ShortAlert("SELECIONE UM FUNCIONÁRIO CADASTRADO");
                    TxtCodFuncionario.Focus();
                    return;
                }
            }

            try
            {
                List<Ponto_Digital_GPS.Models.ItemFuncionarios> ListaFuncionarios = new List<Ponto_Digital_GPS.Models.ItemFuncionarios>();
                Ponto_Digital_GPS.ClassesBD.DadosFuncionarios funci = new Ponto_Digital_GPS.ClassesBD.DadosFuncionarios();

                // Coletiva loads the employees filtered by the chosen sector, or with "" when
                // ComboSetores has no selection. Any other mode saves just the employee in
                // TxtCodFuncionario.
                if (OptColetiva.IsChecked)
                {
                    string setor = "";
                    if (ComboSetores.Items.Count > 0 && ComboSetores.SelectedIndex >= 0)
                        setor = ComboSetores.SelectedItem.ToString();

                    ListaFuncionarios = funci.RetornaDadosFuncionarios(0, "", "", setor, true, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                }
                else
                {
                    Ponto_Digital_GPS.Models.ItemFuncionarios itemSelecionado = new Ponto_Digital_GPS.Models.ItemFuncionarios();
                    itemSelecionado.codigo = Convert.ToInt32(TxtCodFuncionario.Text.Trim());
                    itemSelecionado.nome = Lblnomefuncionario.Text;
                    ListaFuncionarios.Add(itemSelecionado);
                }

                // retorno starts non-numeric, so the failure alert is shown when no Gravarferias
                // call returns a number; after the loop it holds the last numeric result.
                string retorno = "Ferias";
                int contasalvo = 0;
                for (int i = 0; i < ListaFuncionarios.Count; i++)
                {
                    Ponto_Digital_GPS.Models.ItemFuncionarios itemfunc = ListaFuncionarios[i];
                    Ponto_Digital_GPS.Models.ItemFerias itemFerias = new Ponto_Digital_GPS.Models.ItemFerias();
                    Ponto_Digital_GPS.ClassesBD.DadosFerias feria = new Ponto_Digital_GPS.ClassesBD.DadosFerias();
                    // datacadastro keeps its slashes (dd/MM/yyyy), while inicio and fim are
                    // written without them.
                    itemFerias.datacadastro = System.DateTime.Now.ToString("dd/MM/yyyy");
                    itemFerias.codfuncionario = itemfunc.codigo;
                    itemFerias.obs = TxtOBS.Text;
                    // Tipo is "0" for Férias, "1" for Licença and "2" for Outros; with none
                    // checked it keeps the ItemFerias default.
                    if (OptFerias.IsChecked) itemFerias.tipo = "0";
                    if (OptLicenca.IsChecked) itemFerias.tipo = "1";
                    if (OptOutros.IsChecked) itemFerias.tipo = "2";
                    itemFerias.inicio = datainicio.ToString("ddMMyyyy");
                    itemFerias.fim = datafim.ToString("ddMMyyyy");
                    itemFerias.codusuario = App.Globais.CodigoUsuarioLogado.ToString();
                    itemFerias.NomeFuncionario = itemfunc.nome;


                    string resultado = feria.Gravarferias(itemFerias, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt, App.Globais.CodigoUsuarioLogado.ToString(), App.Globais.NomeUsuarioLogado);

                    if (FuncoesXm.IsNumeric(resultado))
                    {
                        contasalvo++;
                        retorno = resultado;
                    }
                }

                // The "0#" format pads the count to two digits, so 5 saves show "05" and 12 show
                // "12".
                if (FuncoesXm.IsNumeric(retorno))
                {
                    App.Globais.codigobusca = Convert.ToInt32(retorno);
                    if (OptColetiva.IsChecked)
                        DependencyService.Get<IMessage>().ShortAlert(contasalvo.ToString("0#") + " Registros realizados com sucesso!");
                    else
                        DependencyService.Get<IMessage>().ShortAlert("Férias cadastrada com sucesso!");

                    _viewModel.ListaItemsdadosFerias = _viewModel.CarregaFeriasUnico(Convert.ToInt32(retorno));
                    _viewModel.FrameCadastroNovoFeriasVisible = false;
                    _viewModel.FrameDadosFeriasVisible = true;
                    // The page is popped and a new Ferias pushed over the same view model. That
                    // constructor finds codigobusca set and, unless ListaItemsFerias is non-null,
                    // opens the data panel on the saved record.
                    await Navigation.PopAsync();
                    await Navigation.PushAsync(new Ponto_Digital_GPS.Views.Ferias(_viewModel));
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert("Não foi possível cadastrar Férias...");
                }
            }
            catch (Exception ie)
            {
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível cadastrar Férias..." + ie.Message);
            }
        }

        /// <summary>
        /// Checking Outros shows the extra-info label and renames the save button. Unchecking only
        /// hides the label, and the button text changes again only when Licença or Outros is
        /// checked.
        /// </summary>
        private void OptOutros_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (OptOutros.IsChecked)
            {
                LblInformacoesAdicionais.IsVisible = true;
                CMDSalvarFerias.Text = "SALVAR AFASTAMENTO (OUTROS)";
            }
            else
            {
                LblInformacoesAdicionais.IsVisible = false;
            }
        }


        /// <summary>
        /// The code must parse as an int before anything is loaded. It is stored in
        /// App.Globais.codigobusca, the same global the Ferias constructor reads to open a record.
        /// </summary>
        private async void CmdAbreCadastroFuncionarios_Clicked(object sender, EventArgs e)
        {
            string code = TxtCodFuncionario.Text;
            if (!int.TryParse(code, out _))
            {
                DependencyService.Get<IMessage>().ShortAlert("Selecione ou Digite o código do Funcionário!");
                TxtCodFuncionario.Focus();
                return;
            }

            Ponto_Digital_GPS.ViewModels.FuncionariosViewModel _viewModelFuncionarios = new Ponto_Digital_GPS.ViewModels.FuncionariosViewModel();
            App.Globais.codigobusca = Convert.ToInt32(code);
            //CARREGA LISTA
            _viewModelFuncionarios.ListaItemsdadosFuncionarios = _viewModelFuncionarios.CarregaFuncionarioUnico(Convert.ToInt32(code), false);

            _viewModelFuncionarios.CarregandoJanela = false;
            _viewModelFuncionarios.FrameDadosFuncionarioVisible = true;
            _viewModelFuncionarios.FrameBuscaFuncionariosVisible = false;
            await Navigation.PushAsync(new Ponto_Digital_GPS.Views.Funcionarios());
        }

        /// <summary>
        /// Swaps the new-record form for the employee search panel and focuses its box;
        /// CmdFecharLocaliza_Clicked reverses this.
        /// </summary>
        private void CmdLocalizaFuncionarios_Clicked(object sender, EventArgs e)
        {
            _viewModel.FrameCadastroNovoFeriasVisible = false;
            _viewModel.FrameDadosFuncionarioVisible = false;
            _viewModel.FrameBuscaFuncionariosVisible = true;

            TxtBuscaFuncionarios.Focus();
        }

        private void CmdFecharLocaliza_Clicked(object sender, EventArgs e)
        {
            _viewModel.FrameBuscaFuncionariosVisible = false;
            _viewModel.FrameDadosFuncionarioVisible = false;
            _viewModel.FrameCadastroNovoFeriasVisible = true;
        }

        /// <summary>
        /// Every record card built by CreateFeriasItemView subscribes to this handler, so it runs
        /// when a card's bound code arrives as well as on typing. CaminhoFoto is cleared first. An
        /// empty string stops early, while a null passes the check and Convert.ToInt32 turns it
        /// into 0.
        /// </summary>
        private void TxtCodFuncionario_TextChanged(object sender, TextChangedEventArgs e)
        {
            _viewModel.CaminhoFoto = null;
            string CodigoFuncionario = e.NewTextValue;
            if (CodigoFuncionario == "")
                return;

            List<Ponto_Digital_GPS.Models.ItemFuncionarios> Lista = new List<Ponto_Digital_GPS.Models.ItemFuncionarios>();
            // Premium mode looks the employee up on the server; otherwise the offline store keyed
            // by ConexaoClienteCNPJ is used. Non-numeric text throws inside the try, the message
            // is shown, and Lista stays empty.
            try
            {
                if (App.Globais.Premium)
                {
                    Ponto_Digital_GPS.ClassesBD.DadosFuncionarios funci = new Ponto_Digital_GPS.ClassesBD.DadosFuncionarios();
                    Lista = funci.RetornaDadosFuncionarios(Convert.ToInt32(CodigoFuncionario), "", "", "", true, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                }
                else
                {
                    Lista = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(Convert.ToInt32(CodigoFuncionario), "", "", 0, false, App.Globais.ConexaoClienteCNPJ);
                }
            }
            catch (Exception exe)
            {
                DependencyService.Get<IMessage>().ShortAlert(exe.Message);
            }

            // Only a found employee updates the name and code; otherwise the previous
            // NomeFuncionario stays.
            if (Lista.Count > 0)
            {
                _viewModel.NomeFuncionario = Lista[0].nome;
                _viewModel.CodigoFuncionario = Lista[0].codigo.ToString();
            }
        }

        private void TxtBuscaFuncionarios_TextChanged(object sender, TextChangedEventArgs e)
        {
            string codigobusca = TxtBuscaFuncionarios.Text;
            // Searching starts at four characters; shorter text sets the list to null.
            if (codigobusca.Length > 3)
            {
                _viewModel.ListaItemsFuncionarios = FuncoesXm.CarregaListaFuncionarioscomBusca(TxtBuscaFuncionarios.Text, false);
            }
            else
            {
                _viewModel.ListaItemsFuncionarios = null;
            }
        }

        /// <summary>
        /// Individual shows the employee frame and focuses its code. Otherwise the sector frame is
        /// shown, and ComboSetores is filled only while it is empty, so the sectors load once per
        /// page.
        /// </summary>
        private void OptIndividual_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (OptIndividual.IsChecked)
            {
                FrameFeriasIndividual.IsVisible = true;
                FrameEscolheGrupo.IsVisible = false;
                TxtCodFuncionario.Focus();
            }
            else
            {
                FrameFeriasIndividual.IsVisible = false;
                if (ComboSetores.Items.Count == 0)
                    ComboSetores.ItemsSource = new Ponto_Digital_GPS.ClassesBD.DadosSubCadastros().PreencheComboSubCadastros(5, false, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                FrameEscolheGrupo.IsVisible = true;
            }
        }

        /// <summary>
        /// Sets the button text only when the option is checked; unchecking leaves it as it is.
        /// </summary>
        private void OptLicenca_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (OptLicenca.IsChecked)
            {
                CMDSalvarFerias.Text = "SALVAR LICENÇA";
            }
        }
    }
}
