/*
 * Code-behind for the companies page. It switches which of three frames the view model shows:
 * search, company data or the new-company form. It also steps through saved companies by code and
 * saves a new company from the form. The view model passed in serves as both the field and the
 * BindingContext, and visibility is changed only through its Frame…Visible flags. Each back or
 * forward press reloads the full list of saved codes from the database and asks FuncoesXm for the
 * neighbouring code. The CNPJ entry reformats its own text on every change and, at 18 characters,
 * fills the form from an online lookup.
 */
using System;
using System.Collections.Generic;
using Ponto_Digital_GPS.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Empresas : ContentPage
    {
        /// <summary>
        /// The constructor replaces this inline instance with the one passed in.
        /// </summary>
        private EmpresasViewModel _viewModel = new EmpresasViewModel();
        public Empresas(EmpresasViewModel _viewModelLoad)
        {
            InitializeComponent();
            this._viewModel = _viewModelLoad;
            // The page binds to the caller's view model, so the frames and lists it shows follow
            // that object's state.
            BindingContext = _viewModel = _viewModelLoad;

            // On UWP the toolbar items get icons; elsewhere the same four items are text only,
            // with the same handlers in the same order.
            if (Xamarin.Essentials.DeviceInfo.Platform.ToString() == "UWP")
            {
                ToolbarItem _cmdVoltar = new ToolbarItem { Text = "Voltar", IconImageSource = "back_white.png", Order = ToolbarItemOrder.Primary };
                _cmdVoltar.Clicked += CmdVoltar_Clicked;
                ToolbarItem _cmdavancar = new ToolbarItem { Text = "Avançar", IconImageSource = "NextWhite.png", Order = ToolbarItemOrder.Primary };
                _cmdavancar.Clicked += CmdAvancar_Clicked;
                ToolbarItem _cmdlocalizar = new ToolbarItem { Text = "Buscar", IconImageSource = "BuscaWhite.png", Order = ToolbarItemOrder.Primary };
                _cmdlocalizar.Clicked += CmdLocalizar_Clicked;
                ToolbarItem _cmdnormal = new ToolbarItem { Text = "Novo", IconImageSource = "maisredondo.png", Order = ToolbarItemOrder.Primary };
                _cmdnormal.Clicked += CmdNovocadastro_Clicked;
                ToolbarItems.Add(_cmdVoltar);
                ToolbarItems.Add(_cmdavancar);
                ToolbarItems.Add(_cmdlocalizar);
                ToolbarItems.Add(_cmdnormal);
            }
            else
            {
                ToolbarItem _cmdVoltar = new ToolbarItem { Text = "Voltar", Order = ToolbarItemOrder.Primary };
                _cmdVoltar.Clicked += CmdVoltar_Clicked;
                ToolbarItem _cmdavancar = new ToolbarItem { Text = "Avançar", Order = ToolbarItemOrder.Primary };
                _cmdavancar.Clicked += CmdAvancar_Clicked;
                ToolbarItem _cmdlocalizar = new ToolbarItem { Text = "Buscar", Order = ToolbarItemOrder.Primary };
                _cmdlocalizar.Clicked += CmdLocalizar_Clicked;
                ToolbarItem _cmdnormal = new ToolbarItem { Text = "Novo", Order = ToolbarItemOrder.Primary };
                _cmdnormal.Clicked += CmdNovocadastro_Clicked;
                ToolbarItems.Add(_cmdVoltar);
                ToolbarItems.Add(_cmdavancar);
                ToolbarItems.Add(_cmdlocalizar);
                ToolbarItems.Add(_cmdnormal);
            }
        }

        #region Botões de Navegação

        /// <summary>
        /// With search hidden, any state opens search. With search already open, it switches to the
        /// new-company form, not back to the data frame.
        /// </summary>
        private void CmdLocalizar_Clicked(object sender, EventArgs e)
        {
            if (!_viewModel.FrameBuscaEmpresasVisible)
            {
                _viewModel.FrameDadosEmpresaVisible = false;
                _viewModel.FrameBuscaEmpresasVisible = true;
                _viewModel.FrameCadastroNovoEmpresaVisible = false;
            }
            else
            {
                _viewModel.FrameDadosEmpresaVisible = false;
                _viewModel.FrameBuscaEmpresasVisible = false;
                _viewModel.FrameCadastroNovoEmpresaVisible = true;
            }
        }
        /// <summary>
        /// Clears only four form fields; number, CNPJ, phone, address, neighbourhood, city and
        /// state keep what they held.
        /// </summary>
        private void CmdNovocadastro_Clicked(object sender, EventArgs e)
        {
            TxtRazaoSocial.Text = "";
            TxtResponsavel.Text = "";
            TxtFantasia.Text = "";
            TxtCEP.Text = "";
            _viewModel.FrameDadosEmpresaVisible = false;
            _viewModel.FrameBuscaEmpresasVisible = false;
            _viewModel.FrameCadastroNovoEmpresaVisible = true;

        }
        protected override void OnAppearing()
        {
            base.OnAppearing();


            // A non-null search result list takes priority. Otherwise codigobusca chooses between
            // loading that company and showing the new-company form.
            if (_viewModel.ListaItemsEmpresas != null)
            {
                _viewModel.FrameBuscaEmpresasVisible = true;
                _viewModel.FrameDadosEmpresaVisible = false;
                _viewModel.FrameCadastroNovoEmpresaVisible = false;
            }
            else
            {
                if (App.Globais.codigobusca > 0)
                {
                    _viewModel.FrameDadosEmpresaVisible = true;
                    _viewModel.FrameBuscaEmpresasVisible = false;
                    _viewModel.FrameCadastroNovoEmpresaVisible = false;
                    _viewModel.CarregaDadosEmpresa(App.Globais.codigobusca);   // last: with no such company it shows the new-company frame
                }
                else
                {
                    // Loads with 0 and only then forces the form visible, so the form is shown
                    // whatever the load set.
                    _viewModel.CarregaDadosEmpresa(0);
                    _viewModel.FrameDadosEmpresaVisible = false;
                    _viewModel.FrameBuscaEmpresasVisible = false;
                    _viewModel.FrameCadastroNovoEmpresaVisible = true;
                }
            }

        }
        private void TxtBuscaEmpresas_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Searches only from the fourth character on: "Ana" clears the list and "Ana " loads
            // it.
            if (TxtBuscaEmpresas.Text.Length > 3)
            {
                _viewModel.ListaItemsEmpresas = FuncoesXm.CarregaListaEmpresascomBusca(TxtBuscaEmpresas.Text, false);
            }
            else
                _viewModel.ListaItemsEmpresas = null;
        }
        private void CmdVoltar_Clicked(object sender, EventArgs e)
        {
            List<string> _listacodigoscadastros = new List<string>();
            var _backlocation = new ClassesBD.DadosEmpresas();
            _listacodigoscadastros = _backlocation.RetornalistadecodigoscadastradosEmpresas(App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            // A null list means the server read failed, and an alert is shown. An empty list means
            // no company is saved, and the later checks return silently.
            if (_listacodigoscadastros == null)
            {
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível ler dados do servidor...");
                return;
            }
            int _codigoaverificar = _viewModel.CodigoEmpresaemTela;
            // With no company on screen, going back starts from the last code in the list.
            if (_codigoaverificar == 0)
            {
                if (_listacodigoscadastros.Count == 0)
                    return;
                _codigoaverificar = Convert.ToInt32(_listacodigoscadastros[_listacodigoscadastros.Count - 1]);
            }
            VoltarRegistroEmpresas(_codigoaverificar, _listacodigoscadastros);
        }
        private void VoltarRegistroEmpresas(int _codigoaverificar, List<string> listacodigoscadastros)
        {
            if (listacodigoscadastros == null)
            {
                return;
            }
            // FuncoesXm.VoltarRegistro picks the previous code. A non-numeric result returns
            // without changing the screen.
            var codigo = FuncoesXm.VoltarRegistro(listacodigoscadastros, Convert.ToString(_codigoaverificar));
            if (FuncoesXm.IsNumeric(codigo))
                _codigoaverificar = Convert.ToInt32(codigo);
            else
                return;
            //Lista Origem
            _viewModel.ListaItemsdadosEmpresas = _viewModel.CarregaEmpresaUnico(_codigoaverificar, false);
            // The company for code 0 is loaded first, and then the first-record alert is shown.
            if (_codigoaverificar == 0)
                DependencyService.Get<IMessage>().ShortAlert("Primeiro Registro!");
        }
        private void CmdAvancar_Clicked(object sender, EventArgs e)
        {
            // Read before the database call, so the step starts from the company shown when the
            // button was pressed.
            int _codigoaverificar = _viewModel.CodigoEmpresaemTela;
            List<string> _listacodigoscadastros = new List<string>();
            var _backlocation = new ClassesBD.DadosEmpresas();
            _listacodigoscadastros = _backlocation.RetornalistadecodigoscadastradosEmpresas(App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            if(_listacodigoscadastros == null)
            {
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível ler dados do servidor...");
                return;
            }
            if (_codigoaverificar == 0)
            {
                if (_listacodigoscadastros.Count == 0)
                    return;
                // With no company on screen, going forward starts from the first code in the list.
                _codigoaverificar = Convert.ToInt32(_listacodigoscadastros[0]);
            }
            AvancarRegistroEmpresas(_codigoaverificar, _listacodigoscadastros);
        }
        private void AvancarRegistroEmpresas(int _codigoaverificar, List<string> listacodigoscadastros)
        {
            if(listacodigoscadastros == null)
            {
                return;
            }
            // FuncoesXm.AvancarRegistro picks the next code. A non-numeric result leaves the
            // current company in place.
            var codigo = FuncoesXm.AvancarRegistro(listacodigoscadastros, Convert.ToString(_codigoaverificar));
            if (FuncoesXm.IsNumeric(codigo))
                _codigoaverificar = Convert.ToInt32(codigo);
            else
                return;
            //Lista Origem
            _viewModel.ListaItemsdadosEmpresas = _viewModel.CarregaEmpresaUnico(_codigoaverificar, false);
            // A code of 0 after the step is reported as the last record.
            if (_codigoaverificar == 0)
                DependencyService.Get<IMessage>().ShortAlert("Último Registro!");
        }
        private void CmdExcluir_Clicked(object sender, EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Requires a razão social, then applies the free-version limit before reading the form
        /// into a new item.
        /// </summary>
        private void CMDSalvarEmpresa_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(TxtRazaoSocial.Text))
            {
                DependencyService.Get<IMessage>().ShortAlert("Identifique a empresa!");
                TxtRazaoSocial.Focus();
                return;
            }
            //Cria a classe para encviar dados
            var _itemdados = new Models.ItemEmpresas();

            //Carrega a classe de dados
            ClassesBD.DadosEmpresas _dados = new ClassesBD.DadosEmpresas();


            //Verifica se não ultrapassou do limite de cadastros
            if (!App.Globais.Premium && _dados.RetornalistadecodigoscadastradosEmpresas(App.Globais.tipobase, App.Globais.ConexaoClienteCrypt).Count >= 1)
            {
                // Without Premium, saving is refused once the code list has one or more entries,
                // so the free version holds a single company.
                DependencyService.Get<IMessage>().ShortAlert("SEJA PREMIUM! " + Environment.NewLine + "LIMITE MÁXIMO DE EMPRESAS ATINGIDO NESTA VERSÃO!");
                return; 
            }


            //--     Carrega os dados
            _itemdados.datacadastro = DateTime.Now.ToString("dd/MM/yyyy");
            _itemdados.ativo = true;
            _itemdados.codexterno = "";

            _itemdados.razaosocial = TxtRazaoSocial.Text;
            _itemdados.numero = TxtNumero.Text;
            _itemdados.cep = TxtCEP.Text;

            _itemdados.fantasia = TxtFantasia.Text;
            _itemdados.cnpj = TxtCNPJ.Text;
            // Toggle on stores tipo pessoa 1, off stores 0.
            _itemdados.tipopessoa = OptTipoPessoa.IsToggled ? 1 : 0;
            _itemdados.responsavel = TxtResponsavel.Text;
            _itemdados.tel = TxtTelefone.Text;
            _itemdados.logradouro = TxtLogradouro.Text;
            _itemdados.bairro = TxtBairro.Text;
            _itemdados.municipio = TxtMunicipio.Text;
            // Convert.ToString of a null selection gives an empty string, so saving with no state
            // picked stores "".
            _itemdados.estado = Convert.ToString(ComboEstado.SelectedItem);


            //Grava e atualiza lista de empresas - Retorn o código gerado
            string retornogravar = _dados.GravarEmpresas(_itemdados, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

            // GravarEmpresas returns the new code as text. Any non-numeric reply counts as a
            // failed save, and the form stays open.
            if (FuncoesXm.IsNumeric(retornogravar))
            {
                // Storing the new code makes a later OnAppearing with no search list open this
                // company's data.
                App.Globais.codigobusca = Convert.ToInt32(retornogravar);
                DependencyService.Get<IMessage>().ShortAlert("Empresa cadastrado com sucesso!");
                _viewModel.FrameCadastroNovoEmpresaVisible = false;
                _viewModel.ListaItemsdadosEmpresas = _viewModel.CarregaEmpresaUnico(Convert.ToInt32(retornogravar), false);
                _viewModel.FrameDadosEmpresaVisible = true;
            }
            else
            {
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível cadastrar novo Empresa...");
            }
        }

        private void TXTCNPJ_TextChanged(object sender, TextChangedEventArgs e)
        {
            // 18 is the length of a fully masked CNPJ such as 12.345.678/0001-90. The lookup runs
            // before the text is reformatted below.
            if (TxtCNPJ.Text.Length == 18)
            {
                if (!VerificaDadosCNPJ_ONLINE(TxtCNPJ.Text))
                {
                    DependencyService.Get<IMessage>().ShortAlert("Dados não disponíveis!");
                }
            }

            var entry = e as TextChangedEventArgs;
            if (entry.NewTextValue == null)
                return;
            //Controle de quantidade do campo texto.
            var texto = entry.NewTextValue;
            if (entry.NewTextValue != entry.OldTextValue)
            {
                Entry objTextBox = (Entry)sender;
                // Keeps only the digits, pads with spaces to 14 characters and cuts anything
                // beyond that, so the mask inserts below always have positions to land on.
                var strTemp = System.Text.RegularExpressions.Regex.Replace(entry.NewTextValue, "[^0-9]", "");
                strTemp = strTemp.PadRight(14);
                if (strTemp.Length > 14)
                    strTemp = strTemp.Remove(14);

                // The mask depends on the digit count of the raw text. Exactly 11 digits get
                // 000.000.000-00, and any other count gets the CNPJ mask. Trailing padding and
                // separators are trimmed, so partial input "1234" becomes "12.34".
                if (System.Text.RegularExpressions.Regex.Replace(texto, "[^0-9]", "").Length == 11)
                {
                    strTemp = strTemp.Insert(3, ".").Insert(7, ".").Insert(11, "-")
                           .TrimEnd(new char[] { ' ', '.', '-', '/' });
                }
                else
                {
                    strTemp = strTemp.Insert(2, ".").Insert(6, ".")
                           .Insert(10, "/").Insert(15, "-")
                           .TrimEnd(new char[] { ' ', '.', '-', '/' });
                }
                // Writes back only when the text differs. The assignment raises TextChanged again,
                // and that pass produces the same string, so it stops there.
                if (objTextBox.Text != strTemp)
                    objTextBox.Text = strTemp;
            }
        }

        /// <summary>
        /// Fills the form from an online CNPJ lookup and returns false if nothing comes back,
        /// leaving the fields untouched.
        /// </summary>
        bool VerificaDadosCNPJ_ONLINE(string CNPJ)
        {
            DependencyService.Get<IMessage>().ShortAlert("Consultando dados...");
            List<string> _resultado = new List<string>();
            // The lookup fills the passed list in place, and its items are read back by key below.
            FuncoesXm.ConsultaeretornadadosCNPJ(CNPJ, _resultado);
            if (_resultado == null || _resultado.Count == 0)
                return false;

            //Carrega nas telas

            TxtRazaoSocial.Text = FuncoesXm.Retornaitemnalistajson(_resultado, "nome");
            TxtFantasia.Text = FuncoesXm.Retornaitemnalistajson(_resultado, "fantasia");
            var _estado = FuncoesXm.Retornaitemnalistajson(_resultado, "uf");
            // A two-letter UF is converted with Utilitarios.Retornaestadopelasigla before
            // selecting it in the picker. An empty UF leaves the picker as it was.
            if (_estado != "")
            {
                _estado = Utilitarios.Retornaestadopelasigla(_estado);
                this.ComboEstado.SelectedItem = _estado;
            }
            TxtCEP.Text = FuncoesXm.Retornaitemnalistajson(_resultado, "cep");
            TxtTelefone.Text = FuncoesXm.Retornaitemnalistajson(_resultado, "telefone");
            TxtLogradouro.Text = FuncoesXm.Retornaitemnalistajson(_resultado, "logradouro");
            TxtNumero.Text = FuncoesXm.Retornaitemnalistajson(_resultado, "numero");
            TxtMunicipio.Text = FuncoesXm.Retornaitemnalistajson(_resultado, "municipio");
            TxtBairro.Text = FuncoesXm.Retornaitemnalistajson(_resultado, "bairro");
            return true;
        }

        
    }
}
