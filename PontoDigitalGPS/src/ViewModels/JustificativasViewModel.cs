/*
 * Drives the justifications screen. Tap commands open one justification, show it, save it, delete
 * it or open the employee's record, and each handler sets the Frame* flags that choose which panel
 * is visible. Reads go through CarregaJustificativasUnico, which uses the ClassesBD store when
 * App.Globais.Premium is set and the FuncoesDataBaseOffline store otherwise. Before binding, it
 * fills display fields on each item: type text, employee name, sector, CPF, abono text and the
 * user who entered it. Every bindable property is written through SetProperty, and label text
 * comes from AppResources in the current culture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Ponto_Digital_GPS.ViewModels
{
    /// <summary>
    /// Several Frame* flags are held here at once and nothing forces only one to be true; each
    /// handler sets just the flags it cares about, so a new handler must set all the panels it
    /// expects to show or hide.
    /// </summary>
    public class JustificativasViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Resources are read from the assembly that contains TradutorViewModel, under the
        /// AppResources base name; a key absent from that set makes GetString return null, so the
        /// bound label shows nothing.
        /// </summary>
        private readonly ResourceManager _resourceManager = new ResourceManager("Ponto_Digital_GPS.Resources.AppResources", typeof(TradutorViewModel).GetTypeInfo().Assembly);
        string title = string.Empty;
        /// <summary>
        /// Each command is bound to its handler in the constructor and receives the tapped item as
        /// its parameter.
        /// </summary>
        public Xamarin.Forms.Command<Models.ItemJustificativas> DadosJustificativasItemTapped { get; }
        public Xamarin.Forms.Command<Models.ItemJustificativas> JustificativaSelecionadaItemTapped { get; }
        public Xamarin.Forms.Command<Models.ItemJustificativas> SalvarJustificativasTapped { get; }
        public Xamarin.Forms.Command<Models.ItemJustificativas> ExcluirJustificativasTapped { get; }
        public Xamarin.Forms.Command<Models.ItemJustificativas> AbrirCadastroFuncionarioTapped { get; }
        public Xamarin.Forms.Command<Models.ItemFuncionarios> SelecionaFuncionarioItemTapped { get; }

        private IEnumerable listamarcacoesdesconsiderar;
        public IEnumerable ListaMarcacoesDesconsiderar
        {
            get { return listamarcacoesdesconsiderar; }
            set { SetProperty(ref listamarcacoesdesconsiderar, value); }
        }
        private IEnumerable items;
        public IEnumerable Items
        {
            get { return items; }
            set { SetProperty(ref items, value); }
        }
        private IEnumerable listaitemsJustificativas;
        public IEnumerable ListaItemsJustificativas
        {
            get { return listaitemsJustificativas; }
            set { SetProperty(ref listaitemsJustificativas, value); }
        }
        private IEnumerable listaitemsdadosJustificativas;
        public IEnumerable ListaItemsdadosJustificativas
        {
            get { return listaitemsdadosJustificativas; }
            set { SetProperty(ref listaitemsdadosJustificativas, value); }
        }
        private string codigofuncionario = "";   // o campo do código começa vazio, não nulo (a tela testa Text.Trim())
        public string CodigoFuncionario
        {
            get { return codigofuncionario; }
            set { SetProperty(ref codigofuncionario, value); }
        }
        private string nomefuncionario;
        public string NomeFuncionario
        {
            get { return nomefuncionario; }
            set { SetProperty(ref nomefuncionario, value); }
        }
        private bool frameselecionaJustificativas;
        public bool FrameSelecionaJustificativas
        {
            get { return frameselecionaJustificativas; }
            set { SetProperty(ref frameselecionaJustificativas, value); }
        }
        private bool framebuscaJustificativasvisible;
        public bool FrameBuscaJustificativasVisible
        {
            get { return framebuscaJustificativasvisible; }
            set { SetProperty(ref framebuscaJustificativasvisible, value); }
        }
        private bool framebuscafuncionariosvisible;
        public bool FrameBuscaFuncionariosVisible
        {
            get { return framebuscafuncionariosvisible; }
            set { SetProperty(ref framebuscafuncionariosvisible, value); }
        }
        private bool framedadosfuncionariovisible;
        public bool FrameDadosFuncionarioVisible
        {
            get { return framedadosfuncionariovisible; }
            set { SetProperty(ref framedadosfuncionariovisible, value); }
        }
        private IEnumerable listaitemsFuncionarios;
        public IEnumerable ListaItemsFuncionarios
        {
            get { return listaitemsFuncionarios; }
            set { SetProperty(ref listaitemsFuncionarios, value); }
        }
        private bool stackprincipal;
        public bool StackPrincipal
        {
            get { return stackprincipal; }
            set { SetProperty(ref stackprincipal, value); }
        }
        /// <summary>
        /// Kept as a string because it is filled from the tapped item's numeric codigo through
        /// ToString.
        /// </summary>
        private string codigoJustificativas;
        public string CodigoJustificativas
        {
            get { return codigoJustificativas; }
            set
            {
                SetProperty(ref codigoJustificativas, value);
            }
        }

        private string nomeJustificativas;
        public string NomeJustificativas
        {
            get { return nomeJustificativas; }
            set { SetProperty(ref nomeJustificativas, value); }
        }
        private Uri caminhoFoto;
        public Uri CaminhoFoto
        {
            get { return caminhoFoto; }
            set { SetProperty(ref caminhoFoto, value); }
        }

        private Models.ItemJustificativas dadositemJustificativas;
        public Models.ItemJustificativas DadosItemJustificativas
        {
            get { return dadositemJustificativas; }
            set { SetProperty(ref dadositemJustificativas, value); }
        }

        /// <summary>
        /// Set only after CarregaJustificativasUnico has loaded a record successfully, so it keeps
        /// the last code shown even after a failed load.
        /// </summary>
        public int CodigoJustificativasemTela { get; private set; }
        /// <summary>
        /// Looked up on every read with CultureInfo.CurrentCulture; the label properties raise no
        /// change event, so a culture switch shows up only when the view reads the binding again.
        /// </summary>
        private string GetResourceString(string key)
        {
            return _resourceManager.GetString(key, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Keys are passed exactly as written, including their mixed casing, so they must match the
        /// resource file entry for entry.
        /// </summary>
        public string JUSTIFICATIVAS { get { return GetResourceString("Justificativas"); } }
        public string DIGITESUABUSCA { get { return GetResourceString("DiGITESUABUSCA"); } }
        public string LOCALIZARFUNCIONARIOS { get { return GetResourceString("LoCALIZARFUNCIONARIOS"); } }
        public string LOCALIZARJUSTIFICATIVAS { get { return GetResourceString("LoCALIZARJUSTIFICATIVAS"); } }
        public string STRINGFUNCIONARIO { get { return GetResourceString("StRINGFUNCIONARIO"); } }
        public string STRINGDATAINICIO { get { return GetResourceString("StRINGDATAINICIO"); } }
        public string STRINGDATAFINAL { get { return GetResourceString("StRINGDATAFINAL"); } }
        public string DESCRICAOJUSTIFICATIVA { get { return GetResourceString("DeSCRICAOJUSTIFICATIVA"); } }
        public string SELECIONARJUSTIFICATIVA { get { return GetResourceString("SeLECIONARJUSTIFICATIVA"); } }
        public string SALVARALTERACOES { get { return GetResourceString("SaLVARALTERACOES"); } }
        public string STRINGCODIGO { get { return GetResourceString("StRINGCODIGO"); } }
        public string STRINGDATACADASTRO { get { return GetResourceString("StRINGDATACADASTRO"); } }
        public string STRINGCOD { get { return GetResourceString("StRINGCOD"); } }
        public string TIPODEJUSTIFICATIVA { get { return GetResourceString("TiPODEJUSTIFICATIVA"); } }
        public string INFOREALIZADO { get { return GetResourceString("InFOREALIZADO"); } }
        public string EXCLUIRJUSTIFICATIVA { get { return GetResourceString("ExCLUIRJUSTIFICATIVA"); } }
        public string LANCAMENTODEJUSTIFICATIVA { get { return GetResourceString("LaNCAMENTODEJUSTIFICATIVA"); } }
        public string INDIVIDUAL { get { return GetResourceString("InDIVIDUAL"); } }
        public string COLETIVA { get { return GetResourceString("CoLETIVA"); } }
        public string ABONARJORNADA { get { return GetResourceString("AbONARJORNADA"); } }
        public string TODOSOSFUNCIONARIOS { get { return GetResourceString("ToDOSOSFUNCIONARIOS"); } }
        public string FILTRADOSPORSETOR { get { return GetResourceString("FiLTRADOSPORSETOR"); } }
        public string SELECIONADOSNALISTA { get { return GetResourceString("SeLECIONADOSNALISTA"); } }
        public string MODODESELECAO { get { return GetResourceString("MoDODESELECAO"); } }
        public string SELECIONEOSETOR { get { return GetResourceString("SeLECIONEOSETOR"); } }
        public string FALTA { get { return GetResourceString("FaLTA"); } }
        public string ATRASO { get { return GetResourceString("AtRASO"); } }
        public string ATESTADO { get { return GetResourceString("AtESTADO"); } }
        public string OUTROSMOTIVOS { get { return GetResourceString("OuTROSMOTIVOS"); } }
        public string DIGITEOMOTIVO { get { return GetResourceString("DiGITEOMOTIVO"); } }
        public string PERIODODAJUSTIFICATIVA { get { return GetResourceString("PeRIODODAJUSTIFICATIVA"); } }
        public string DATAUNICA { get { return GetResourceString("DaTAUNICA"); } }
        public string PORPERIODO { get { return GetResourceString("PoRPERIODO"); } }
        public string SELECIONEADATA { get { return GetResourceString("SeLECIONEADATA"); } }
        public string SELECIONEOPERIODO { get { return GetResourceString("SeLECIONEOPERIODO"); } }
        public string DIGITEDESCRICAOOUMOTIVO { get { return GetResourceString("DiGITEDESCRICAOOUMOTIVO"); } }
        public string SALVARJUSTIFICATIVA { get { return GetResourceString("SaLVARJUSTIFICATIVA"); } }
        public string FUNCIONARIOCODIGO { get { return GetResourceString("FuNCIONARIOCODIGO"); } }
        public string STRINGSETOR { get { return GetResourceString("StRINGSETOR"); } }
        public string STRINGCODIGOBARRAS { get { return GetResourceString("StRINGCODIGOBARRAS"); } }
        public string STRINGCPF { get { return GetResourceString("StRINGCPF"); } }
        public string STRINGMUNICIPIO { get { return GetResourceString("StRINGMUNICIPIO"); } }
        public string STRINGBAIRRO { get { return GetResourceString("StRINGBAIRRO"); } }
        public string SELECIONARFUNCIONARIO { get { return GetResourceString("SeLECIONARFUNCIONARIO"); } }


        /// <summary>
        /// Commands must exist before the view binds, which is why they are get-only and assigned
        /// here; Items starts as an empty ObservableCollection rather than null.
        /// </summary>
        public JustificativasViewModel()
        {
            JustificativaSelecionadaItemTapped = new Command<Models.ItemJustificativas>(AbreJustificativaItemSelected);
            DadosJustificativasItemTapped = new Command<Models.ItemJustificativas>(OnDadosJustificativasItemSelected);
            SalvarJustificativasTapped = new Command<Models.ItemJustificativas>(SalvarJustificativasItemSelected);
            ExcluirJustificativasTapped = new Command<Models.ItemJustificativas>(ExcluirJustificativas);
            AbrirCadastroFuncionarioTapped = new Command<Models.ItemJustificativas>(AbrirCadastroFuncionario);
            SelecionaFuncionarioItemTapped = new Command<Models.ItemFuncionarios>(FuncionarioSelecionado);
            Items = new ObservableCollection<Models.Item>();
        }
        /// <summary>
        /// Picking an employee closes the employee search panel and returns to the new-entry panel,
        /// carrying the code as text in CodigoFuncionario.
        /// </summary>
        private void FuncionarioSelecionado(Models.ItemFuncionarios funcionarios)
        {
            FrameBuscaFuncionariosVisible = false;
            FrameCadastroNovoJustificativasVisible = true;
            CodigoFuncionario = funcionarios.codigo.ToString();
        }

        /// <summary>
        /// Switches panels first and then loads; if the load returns null the details list is
        /// cleared, while the details panel stays visible because it was set before the call.
        /// </summary>
        private void AbreJustificativaItemSelected(Models.ItemJustificativas justificativas)
        {
            FrameBuscaJustificativasVisible = false;
            FrameDadosJustificativasVisible = true;
            // Reloads by code from the store instead of reusing the tapped object, so the item
            // shown carries the filled-in type, employee and user text.
            ListaItemsdadosJustificativas = CarregaJustificativasUnico(justificativas.codigo);
        }
        /// <summary>
        /// A null parameter returns early, before any conversion, so no navigation happens.
        /// </summary>
        private async void AbrirCadastroFuncionario(Models.ItemJustificativas justificativa)
        {
            if (justificativa == null)
                return;
            string auxcod = justificativa.codfuncionario;
            FuncionariosViewModel funcionariosViewModel = new FuncionariosViewModel();
            // Convert.ToInt32 turns a null code into 0 and throws FormatException on non-numeric
            // text; the same code is stored globally and used for the employee lookup.
            App.Globais.codigobusca = Convert.ToInt32(auxcod);
            // The second argument is passed as false to CarregaFuncionarioUnico; the view model's
            // panel flags are then set to show the employee data rather than the search.
            funcionariosViewModel.ListaItemsdadosFuncionarios = funcionariosViewModel.CarregaFuncionarioUnico(Convert.ToInt32(auxcod), false);
            funcionariosViewModel.CarregandoJanela = false;
            funcionariosViewModel.FrameDadosFuncionarioVisible = true;
            funcionariosViewModel.FrameBuscaFuncionariosVisible = false;
            // Opens the employee page on top of the current one, so going back returns to the
            // justification.
            await Application.Current.MainPage.Navigation.PushAsync(new Views.Funcionarios());
        }
        /// <summary>
        /// Shows the tapped object as-is, wrapped in a one-item list, without going back to the
        /// database, so only the fields the item already holds are shown.
        /// </summary>
        void OnDadosJustificativasItemSelected(Models.ItemJustificativas obj)
        {
            ListaItemsdadosJustificativas = CarregaObjetoJustificativasEmtela(obj, false);
            FrameDadosJustificativasVisible = true;
            FrameBuscaJustificativasVisible = false;
            FrameCadastroNovoJustificativasVisible = false;
            CodigoJustificativas = obj.codigo.ToString();
            // Resetting the global search code to 0 keeps a code left by an earlier employee
            // navigation from being used again.
            App.Globais.codigobusca = 0;
            DependencyService.Get<IMessage>().ShortAlert("Selecionado " + obj.nomefuncionario + " ...");
        }


        #region Dados Justificativas

        /// <summary>
        /// Always returns a list of exactly one element, the item passed in, even when that item is
        /// null; somenteativos has no effect on the result.
        /// </summary>
        internal IEnumerable CarregaObjetoJustificativasEmtela(Models.ItemJustificativas itemJustificativas, bool somenteativos)
        {
            List<Models.ItemJustificativas> Auxitens = new List<Models.ItemJustificativas>
            {
                itemJustificativas
            };
            return Auxitens;
        }
        /// <summary>
        /// Deletion uses the offline store keyed by ConexaoClienteCNPJ when Premium is off, and the
        /// ClassesBD store with tipobase and ConexaoClienteCrypt when it is on.
        /// </summary>
        void ExcluirJustificativas(Models.ItemJustificativas obj)
        {
            bool resultado = false;
            if (!App.Globais.Premium)
                resultado = FuncoesDataBaseOffline.ExcluirJustificativasOFFLINE(obj.codigo, App.Globais.ConexaoClienteCNPJ);
            else
            {
                var conexao = new ClassesBD.DadosJustificativas();
                resultado = conexao.ExcluirJustificativa(obj.codigo, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }
            // Only on success is the details list set to null and the view moved to the new-entry
            // panel; on failure the current panels and data stay as they were.
            if (resultado)
            {
                ListaItemsdadosJustificativas = null;
                DependencyService.Get<IMessage>().ShortAlert("JUSTIFICATIVA Excluída com Sucesso!");
                FrameBuscaJustificativasVisible = false;
                FrameCadastroNovoJustificativasVisible = true;
                FrameDadosJustificativasVisible = false;
            }
            else
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível Excluir a Justificativa!");
        }
        /// <summary>
        /// Always sends the update to the ClassesBD store with tipobase and ConexaoClienteCrypt,
        /// whatever the Premium flag says.
        /// </summary>
        internal void SalvarJustificativasItemSelected(Models.ItemJustificativas obj)
        {
            var conexao = new ClassesBD.DadosJustificativas();
            string retorno = conexao.AtualizarJustificativas(obj, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            // A numeric reply counts as success; any other reply text is shown to the user as the
            // error message.
            if (FuncoesXm.IsNumeric(retorno))
                DependencyService.Get<IMessage>().ShortAlert("Cadastro de Justificativas Alterado com Sucesso!");
            else
                DependencyService.Get<IMessage>().ShortAlert(retorno);
        }
        /// <summary>
        /// Builds the display list for one justification code, enriching each returned item in
        /// place before adding it to the result.
        /// </summary>
        internal IEnumerable CarregaJustificativasUnico(int codigoemtela)
        {
            var cx = new ClassesBD.DadosFuncionarios();
            var auxitens = new List<Models.ItemJustificativas>();
            // Premium reads from ClassesBD with the code as text and an empty second filter;
            // otherwise the offline search is keyed by ConexaoClienteCNPJ.
            if (App.Globais.Premium)
            {
                var conexao = new ClassesBD.DadosJustificativas();
                auxitens = conexao.RetornadadosJustificativas(codigoemtela.ToString(), "", App.Globais.tipobase,
                    App.Globais.ConexaoClienteCrypt);
            }
            else
                auxitens = FuncoesDataBaseOffline.RetornaDadosBuscaJustificativas(codigoemtela.ToString(), App.Globais.ConexaoClienteCNPJ);
            var itensimprimir = new List<Models.ItemJustificativas>();
            // A null result is the only failure case handled: the user is alerted and null is
            // returned before any panel or CodigoJustificativasemTela is changed. An empty list
            // runs on with zero iterations and still switches to the details panel.
            if (auxitens == null)
            {
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível carregar a JUSTIFICATIVA código: " + codigoemtela);
                return null;
            }
            for (int i = 0; i < auxitens.Count; i++)
            {
                Models.ItemJustificativas x = auxitens[i];

                // Type codes map to fixed text: 7 gives ATESTADO, 8 gives OUTROS MOTIVOS followed
                // by motivoopcao, 9 gives FALTA and 10 gives ATRASO. Any other code leaves
                // StringJustificativa as it came from the store.
                switch (x.tipo)
                {
                    case 7:
                        x.StringJustificativa = "ATESTADO";
                        break;
                    case 8:
                        x.StringJustificativa = "OUTROS MOTIVOS: " + x.motivoopcao;
                        break;
                    case 9:
                        x.StringJustificativa = "FALTA";
                        break;
                    case 10:
                        x.StringJustificativa = "ATRASO";
                        break;
                }
                // One employee query runs per item, always through ClassesBD with tipobase and
                // ConexaoClienteCrypt. A null or empty result leaves the name, sector and CPF
                // fields untouched.
                var auxito = cx.RetornaDadosFuncionarios(Convert.ToInt32(x.codfuncionario), "", "", "", false, 0,
                        App.Globais.tipobase,
                        App.Globais.ConexaoClienteCrypt);
                if (auxito != null && auxito.Count > 0)
                {
                    // The matching employee is picked out of the returned list by code; its nome,
                    // setor and cpf fill the item's display fields.
                    var itemfunc = FuncoesXm.Retornadadosfuncionarionalista(Convert.ToInt32(x.codfuncionario), auxito);
                    x.nomefuncionario = itemfunc.nome;
                    x.SetorFuncionario = itemfunc.setor;
                    x.CPFFuncionario = itemfunc.cpf;
                }

                // marcacoesefetuadas decides the abono text: true gives the abonada message and
                // false gives the não abonada one.
                if (x.marcacoesefetuadas)
                    x.StringAbonada = "ESTA JORNADA FOI ABONADA!";
                else
                    x.StringAbonada = "JORNADA NÃO ABONADA!";

                // The user who entered the record is looked up by funcionariologado, and only the
                // first match's name is used; no match leaves NomeUsuario unset.
                var classeusuarios = new ClassesBD.DadosUsuarios();
                var itensusuario = classeusuarios.RetornaDadosUsuarios(Convert.ToInt32(x.funcionariologado), false,
                    App.Globais.tipobase,
                    App.Globais.ConexaoClienteCrypt);
                if (itensusuario != null && itensusuario.Count > 0)
                    x.NomeUsuario = itensusuario[0].nome;
                itensimprimir.Add(x);
            }
            // Reached only after a non-null load, so the stored code and the switch to the details
            // panel always go together.
            CodigoJustificativasemTela = codigoemtela;
            FrameBuscaJustificativasVisible = false;
            FrameCadastroNovoJustificativasVisible = false;
            FrameDadosJustificativasVisible = true;
            return itensimprimir;
        }
        /// <summary>
        /// Entry point that loads by a code given from outside rather than from a tap.
        /// </summary>
        public void CarregaDadosJustificativas(int codigobusca)
        {

            if (App.Globais.Premium)
            {
                // In Premium mode, a code of 0 or less means no record was requested, so the
                // new-entry panel is shown instead of loading.
                if (codigobusca > 0)
                {
                    ListaItemsdadosJustificativas = CarregaJustificativasUnico(codigobusca);
                }
                else
                {
                    FrameDadosJustificativasVisible = false;
                    FrameBuscaJustificativasVisible = false;
                    FrameCadastroNovoJustificativasVisible = true;
                }
            }
            else
            {
                var tabela = new ClassesBD.DadosOffline();
                var retorno = new List<Models.ItemJustificativas>();
                // The offline query takes the code, an empty filter and ConexaoClienteCNPJ; its
                // result, possibly null or empty, is bound as returned, and the details panel is
                // shown only when it holds items; otherwise the search panel is shown.
                retorno = FuncoesDataBaseOffline.RetornaDadosJustificativasOFFLINE(codigobusca, "", App.Globais.ConexaoClienteCNPJ);
                if (retorno == null || retorno.Count == 0)
                {
                    FrameBuscaJustificativasVisible = true;
                    FrameDadosJustificativasVisible = false;
                }
                else
                {
                    FrameBuscaJustificativasVisible = false;
                    FrameDadosJustificativasVisible = true;
                }
                ListaItemsdadosJustificativas = retorno;
            }
        }
        /// <summary>
        /// Visibility of the new-entry panel; set true after a delete, after picking an employee,
        /// and when Premium mode gets no code.
        /// </summary>
        private bool framecadastronovoJustificativasvisible;
        public bool FrameCadastroNovoJustificativasVisible
        {
            get { return framecadastronovoJustificativasvisible; }
            set { SetProperty(ref framecadastronovoJustificativasvisible, value); }
        }
        private bool framedadosJustificativasvisible;
        public bool FrameDadosJustificativasVisible
        {
            get { return framedadosJustificativasvisible; }
            set { SetProperty(ref framedadosJustificativasvisible, value); }
        }
        #endregion

        private bool isBusy;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        /// <summary>
        /// Returns false and raises nothing when the new value equals the old one by
        /// EqualityComparer default; for the IEnumerable properties this is reference equality, so
        /// assigning a new list always notifies.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName]string propertyName = "",
            Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            // onChanged runs after the field is stored but before listeners hear of it, so it sees
            // the new value first.
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// propertyName defaults to the calling member's name through CallerMemberName, so property
        /// setters need not pass it.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
