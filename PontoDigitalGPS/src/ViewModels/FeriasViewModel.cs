/*
 * Drives a leave-record screen: commands bound by the view call private handlers that switch the
 * data, search and new-record frames on and off, fill ListaItemsdadosFerias and show short alerts
 * through the IMessage dependency service. App.Globais.Premium chooses between the DadosFerias
 * classes with the encrypted connection and the FuncoesDataBaseOffline functions keyed by the CNPJ
 * connection, for both loading and deleting. CarregaFeriasUnico labels each record's type and adds
 * the employee's name, sector and CPF and the recording user's name before the list is bound.
 * Every bindable property goes through SetProperty, so the view is notified only when a value
 * really changes.
 */
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.Views;
using System;
using System.Resources;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using System.Reflection;
using System.Linq;
using System.ComponentModel.DataAnnotations;

namespace Ponto_Digital_GPS.ViewModels
{
    public class FeriasViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Looks the key up for CultureInfo.CurrentCulture; ResourceManager.GetString returns null
        /// when the key is absent, so a label bound to it shows empty.
        /// </summary>
        private string GetResourceString(string key)
        {
            return _resourceManager.GetString(key, System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Created once in the constructor and never replaced, so the view can bind to them without
        /// change notification.
        /// </summary>
        public Command<ItemFerias> DadosFeriasItemTapped { get; }
        public Command<ItemFerias> SelecionaFeriasItemTapped { get; }

        public Command<ItemFerias> SalvarFeriasTapped { get; }
        public Command<ItemFerias> ExcluirFeriasTapped { get; }
        public Command<ItemFerias> AbrirCadastroFuncionarioTapped { get; }
        public Command<ItemFuncionarios> SelecionaFuncionarioItemTapped { get; }

        /// <summary>
        /// These labels have no backing field and raise no PropertyChanged, so they follow the
        /// culture in force when the view reads them and are not re-read if it changes later.
        /// </summary>
        public string STRINGFERIAS { get { return GetResourceString("StRINGFERIAS"); } }
        public string CADASTROFERIASLICENCA { get { return GetResourceString("CaDASTROFERIASLICENCA"); } }
        public string STRINGINDIVIDUAL { get { return GetResourceString("StRINGINDIVIDUAL"); } }
        public string STRINGCOLETIVA { get { return GetResourceString("StRINGCOLETIVA"); } }
        public string STRINGFUNCIONARIO { get { return GetResourceString("StRINGFUNCIONARIO"); } }
        public string TODOSOSFUNCIONARIOS { get { return GetResourceString("ToDOSOSFUNCIONARIOS"); } }
        public string FILTRADOSPORSETOR { get { return GetResourceString("FiLTRADOSPORSETOR"); } }
        public string SELECIONARNALISTA { get { return GetResourceString("SeLECIONARNALISTA"); } }
        public string STRINGLICENCA { get { return GetResourceString("StRINGLICENCA"); } }
        public string STRINGOUTROS { get { return GetResourceString("StRINGOUTROS"); } }
        public string INFOOUTROS { get { return GetResourceString("InFOOUTROS"); } }
        public string STRINGOBSERVACOES { get { return GetResourceString("StRINGOBSERVACOES"); } }
        public string SELECIONEOPERIODO { get { return GetResourceString("SeLECIONEOPERIODO"); } }
        public string STRINGDATAINICIO { get { return GetResourceString("StRINGDATAINICIO"); } }
        public string STRINGDATAFINAL { get { return GetResourceString("StRINGDATAFINAL"); } }
        public string SALVARFERIAS { get { return GetResourceString("SaLVARFERIAS"); } }
        public string LOCALIZARFERIASLICENCA { get { return GetResourceString("LoCALIZARFERIASLICENCA"); } }
        public string DIGITESUABUSCA { get { return GetResourceString("DiGITESUABUSCA"); } }

        IEnumerable listamarcacoesdesconsiderar;
        public IEnumerable ListaMarcacoesDesconsiderar
        {
            get => listamarcacoesdesconsiderar;
            set => SetProperty(ref listamarcacoesdesconsiderar, value);
        }
        IEnumerable items;
        public IEnumerable Items { get => items; set => SetProperty(ref items, value); }

        IEnumerable listaitemsferias;
        public IEnumerable ListaItemsFerias { get => listaitemsferias; set => SetProperty(ref listaitemsferias, value); }
        IEnumerable listaitemsdadosferias;
        public IEnumerable ListaItemsdadosFerias { get => listaitemsdadosferias; set => SetProperty(ref listaitemsdadosferias, value); }

        /// <summary>
        /// The handlers below set these flags in fixed combinations so that one of the search, data
        /// or new-record frames is shown at a time.
        /// </summary>
        bool framedadosfuncionariovisible;
        public bool FrameDadosFuncionarioVisible { get => framedadosfuncionariovisible; set => SetProperty(ref framedadosfuncionariovisible, value); }
        bool framebuscafuncionariosvisible;
        public bool FrameBuscaFuncionariosVisible { get => framebuscafuncionariosvisible; set => SetProperty(ref framebuscafuncionariosvisible, value); }

        IEnumerable listaitemsFuncionarios;
        public IEnumerable ListaItemsFuncionarios { get => listaitemsFuncionarios; set => SetProperty(ref listaitemsFuncionarios, value); }

        string codigofuncionario = "";   // o campo do código começa vazio, não nulo (a tela testa Text.Trim())
        public string CodigoFuncionario { get => codigofuncionario; set => SetProperty(ref codigofuncionario, value); }
        string nomefuncionario;
        public string NomeFuncionario { get => nomefuncionario; set => SetProperty(ref nomefuncionario, value); }
        bool frameselecionaFerias = false;
        public bool FrameSelecionaFerias { get => frameselecionaFerias; set => SetProperty(ref frameselecionaFerias, value); }
        bool framebuscaferiasvisible = false;
        public bool FrameBuscaFeriasVisible { get => framebuscaferiasvisible; set => SetProperty(ref framebuscaferiasvisible, value); }
        bool stackprincipal = false;
        public bool StackPrincipal { get => stackprincipal; set => SetProperty(ref stackprincipal, value); }
        string codigoFerias;
        public string CodigoFerias { get => codigoFerias; set => SetProperty(ref codigoFerias, value); }
        string nomeferias;
        public string NomeFerias { get => nomeferias; set => SetProperty(ref nomeferias, value); }
        Uri caminhoFoto = null;
        public Uri CaminhoFoto { get => caminhoFoto; set => SetProperty(ref caminhoFoto, value); }
        ItemFerias dadositemferias;
        public ItemFerias DadosItemFerias
        {
            get => dadositemferias;
            set => SetProperty(ref dadositemferias, value);
        }
        /// <summary>
        /// Written only by CarregaFeriasUnico, after a load that returned a list, so it holds the
        /// code of the last record that loaded.
        /// </summary>
        public int CodigoFeriasemTela { get; private set; }
        bool framecadastronovoFeriasvisible;
        public bool FrameCadastroNovoFeriasVisible { get => framecadastronovoFeriasvisible; set => SetProperty(ref framecadastronovoFeriasvisible, value); }
        bool framedadosferiasvisible;
        public bool FrameDadosFeriasVisible { get => framedadosferiasvisible; set => SetProperty(ref framedadosferiasvisible, value); }

        /// <summary>
        /// Field initializers run before the constructor body, so the resource manager exists
        /// before any label getter can be read.
        /// </summary>
        private readonly ResourceManager _resourceManager = new ResourceManager("Ponto_Digital_GPS.Resources.AppResources", typeof(FuncionariosViewModel).GetTypeInfo().Assembly);
        string title = string.Empty;
        /// <summary>
        /// Wires each command to its handler and starts Items as an empty collection so a bound
        /// list has a non-null source.
        /// </summary>
        public FeriasViewModel()
        {
            AbrirCadastroFuncionarioTapped = new Command<ItemFerias>(AbrirCadastroFuncionario);
            DadosFeriasItemTapped = new Command<ItemFerias>(OnDadosFeriasItemSelected);
            SalvarFeriasTapped = new Command<ItemFerias>(SalvarFeriasItemSelected);
            ExcluirFeriasTapped = new Command<ItemFerias>(ExcluirFerias);
            SelecionaFuncionarioItemTapped = new Command<ItemFuncionarios>(FuncionarioSelecionado);

            SelecionaFeriasItemTapped = new Command<ItemFerias>(FeriasSelecionada);
            Items = new ObservableCollection<Item>();
        }
        /// <summary>
        /// Reloads the tapped record from the store by its code rather than showing the tapped
        /// instance; if the load returns null the data frame stays open with an empty list.
        /// </summary>
        private void FeriasSelecionada(ItemFerias ferias)
        {
            FrameBuscaFeriasVisible = false;
            FrameDadosFeriasVisible = true;
            ListaItemsdadosFerias = CarregaFeriasUnico(ferias.codigo);
        }
        /// <summary>
        /// Stores the chosen employee's numeric code as text and swaps the employee search for the
        /// new-record form.
        /// </summary>
        private void FuncionarioSelecionado(ItemFuncionarios funcionarios)
        {
            FrameBuscaFuncionariosVisible = false;
            FrameCadastroNovoFeriasVisible = true;
            CodigoFuncionario = funcionarios.codigo.ToString();
        }

        /// <summary>
        /// Both globals receive the same employee code before the Funcionarios page is created and
        /// pushed; Convert.ToInt32 throws if codfuncionario does not print as an integer.
        /// </summary>
        async void AbrirCadastroFuncionario(ItemFerias ferias)
        {
            if (ferias == null)
                return;

            string codigoemcaseira = ferias.codfuncionario.ToString();
            App.Globais.codigobusca = Convert.ToInt32(codigoemcaseira);
            App.Globais.codigofuncionario = Convert.ToInt32(codigoemcaseira);
            await Application.Current.MainPage.Navigation.PushAsync(new Funcionarios());
        }

        /// <summary>
        /// Shows the tapped instance as it is, with no reload, so any labels or names already on it
        /// are what appear; codigobusca is reset to 0 each time.
        /// </summary>
        private void OnDadosFeriasItemSelected(ItemFerias obj)
        {
            ListaItemsdadosFerias = CarregaObjetoFeriasEmtela(obj, false);
            FrameDadosFeriasVisible = true;
            FrameBuscaFeriasVisible = false;
            FrameCadastroNovoFeriasVisible = false;
            CodigoFerias = obj.codigo.ToString();
            App.Globais.codigobusca = 0;
            var message = DependencyService.Get<IMessage>();

            message.ShortAlert("Selecionado " + obj.NomeFuncionario + " ...");
        }
        /// <summary>
        /// Wraps the single item in a one-element list because the view binds ListaItemsdadosFerias
        /// as a collection.
        /// </summary>
        internal IEnumerable CarregaObjetoFeriasEmtela(ItemFerias itemFerias, bool somenteativos)
        {
            return new List<ItemFerias>() { itemFerias };
        }
        /// <summary>
        /// On success the bound list is cleared and the new-record form is shown; on failure only
        /// the alert is shown and the frames stay as they were.
        /// </summary>
        void ExcluirFerias(ItemFerias obj)
        {
            bool retorno = false;
            if (!App.Globais.Premium)
            {
                retorno = Ponto_Digital_GPS.FuncoesDataBaseOffline.ExcluirFeriasOFFLINE(obj.codigo, App.Globais.ConexaoClienteCNPJ);
            }
            else
            {
                DadosFerias dadosFerias = new DadosFerias();
                retorno = dadosFerias.Excluirferia(obj.codigo, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }
            if (retorno)
            {
                ListaItemsdadosFerias = null;
                var message = DependencyService.Get<IMessage>();
                message.ShortAlert("Período de Férias/Licença Excluído com Sucesso!");
                FrameBuscaFeriasVisible = false;
                FrameCadastroNovoFeriasVisible = true;
                FrameDadosFeriasVisible = false;
            }
            else
            {
                var message = DependencyService.Get<IMessage>();
                message.ShortAlert("Não foi possível Excluir Férias!");
            }
        }
        /// <summary>
        /// The audit line is appended to obj itself, so the bound item shows it at once and every
        /// save adds one more line, including saves that fail.
        /// </summary>
        internal void SalvarFeriasItemSelected(ItemFerias obj)
        {
            DadosFerias ferias = new DadosFerias();
            string retorno;
            obj.obs += System.Environment.NewLine + "REGISTRO ALTERADO EM " + System.DateTime.Now.ToString() + " USUARIO" + App.Globais.NomeUsuarioLogado;
            retorno = ferias.Atualizarferias(obj, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

            // A numeric reply counts as success, for example "42"; any other text is shown to the
            // user as the error message.
            if (FuncoesXm.IsNumeric(retorno))
            {
                var message = DependencyService.Get<IMessage>();
                message.ShortAlert("Cadastro de Ferias Alterado com Sucesso!");
            }
            else
            {
                var message = DependencyService.Get<IMessage>();
                message.ShortAlert(retorno);
            }

        }

        /// <summary>
        /// Returns null after an alert when the store gives back null, leaving the frames
        /// untouched; an empty list skips the loop but still sets the frames and
        /// CodigoFeriasemTela.
        /// </summary>
        internal IEnumerable CarregaFeriasUnico(int codigoemtela)
        {
            DadosFuncionarios dadosfuncionarios = new DadosFuncionarios();
            List<ItemFerias> todasferias = new List<ItemFerias>();
            if (App.Globais.Premium)
            {
                var _dadosferias = new DadosFerias();
                todasferias = _dadosferias.Retornadadosferias(codigoemtela, "", App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }
            else
            {
                todasferias = FuncoesDataBaseOffline.RetornaDadosBuscaFerias(codigoemtela.ToString(), App.Globais.ConexaoClienteCNPJ);
            }
            List<ItemFerias> listafechaocorrencia = new List<ItemFerias>();
            if (todasferias == null)
            {
                var message = DependencyService.Get<IMessage>();
                message.ShortAlert("Não foi possível carregar  Férias/Licença código: " + codigoemtela.ToString());
                return null;
            }
            for (int i = 0; i < todasferias.Count; i++)
            {
                ItemFerias itemFerias = todasferias[i];
                // Type codes other than those listed leave StringFerias as the store returned it.
                switch (itemFerias.tipo)
                {
                    case "0":
                        itemFerias.StringFerias = "FÉRIAS";
                        break;
                    case "2":
                        // For "2" a null obs becomes empty, and Math.Min keeps the cut inside
                        // short notes: "viagem longa" gives "OUTROS MOTIVOS: VIAGEM", "ok" gives
                        // "OUTROS MOTIVOS: OK", null gives "OUTROS MOTIVOS: ".
                        string obsferias = itemFerias.obs ?? string.Empty;
                        itemFerias.StringFerias = "OUTROS MOTIVOS: " + obsferias.Substring(0, Math.Min(6, obsferias.Length)).ToUpper();
                        break;
                    case "9":
                        itemFerias.StringFerias = "FALTA";
                        break;
                    case "10":
                        itemFerias.StringFerias = "ATRASO";
                        break;
                }
                // The employee query runs once per record with the record's own employee code, and
                // the matching entry is then taken from the returned list; a null or empty result
                // leaves the three employee fields unchanged.
                var todosfuncionarios = dadosfuncionarios.RetornaDadosFuncionarios(itemFerias.codfuncionario, "", "", "", false, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                if (todosfuncionarios != null && todosfuncionarios.Count > 0)
                {
                    var dados = Ponto_Digital_GPS.FuncoesXm.Retornadadosfuncionarionalista(itemFerias.codfuncionario, todosfuncionarios);
                    itemFerias.NomeFuncionario = dados.nome;
                    itemFerias.SetorFuncionario = dados.setor;
                    itemFerias.CPFFuncionario = dados.cpf;
                }
                // Only the first user returned for codusuario supplies the name; with no match
                // NomeUsuario keeps its loaded value.
                DadosUsuarios dadosUsuarios = new DadosUsuarios();
                var todosusuarios = dadosUsuarios.RetornaDadosUsuarios(Convert.ToInt32(itemFerias.codusuario), false, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                if(todosusuarios != null && todosusuarios.Count>0)
                {
                    itemFerias.NomeUsuario = todosusuarios[0].nome;
                }
                
                listafechaocorrencia.Add(itemFerias);
            }
            // The frames switch to the data view only after every record has been filled in, so
            // the view never shows a half-enriched list.
            CodigoFeriasemTela = codigoemtela;
            FrameBuscaFeriasVisible = false;
            FrameCadastroNovoFeriasVisible = false;
            FrameDadosFeriasVisible = true;
            return listafechaocorrencia;
        }

        /// <summary>
        /// Entry point for a given code. In premium mode a code above zero loads one record and
        /// zero or less opens the new-record form; offline, the results are bound as returned,
        /// without the type labels and name lookups that CarregaFeriasUnico adds, and an empty or
        /// null result opens the search frame instead.
        /// </summary>
        public void CarregaDadosFerias(int codigobusca)
        {
            if (App.Globais.Premium)
            {
                if (codigobusca > 0)
                {
                    ListaItemsdadosFerias = CarregaFeriasUnico(codigobusca);
                }
                else
                {
                    FrameDadosFeriasVisible = false;
                    FrameBuscaFeriasVisible = false;
                    FrameCadastroNovoFeriasVisible = true;
                }
            }
            else
            {
                Ponto_Digital_GPS.ClassesBD.DadosOffline dadosOffline = new DadosOffline();
                List<ItemFerias> licencas = new List<ItemFerias>();
                licencas = FuncoesDataBaseOffline.RetornaDadosFeriasOFFLINE(codigobusca, "", App.Globais.ConexaoClienteCNPJ);
                ListaItemsdadosFerias = licencas;
                if (licencas == null || licencas.Count == 0)
                {
                    FrameBuscaFeriasVisible = true;
                    FrameDadosFeriasVisible = false;
                }
                else
                {
                    FrameBuscaFeriasVisible = false;
                    FrameDadosFeriasVisible = true;
                }
            }
        }
        /// <summary>
        /// The backing field is declared below and starts false.
        /// </summary>
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        bool isBusy = false;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }
        /// <summary>
        /// Default equality decides whether anything changed: equal values return false and raise
        /// nothing; otherwise the store is written, onChanged runs, and then PropertyChanged fires
        /// with the caller's property name filled in by CallerMemberName.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName] string propertyName = "",
            Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The handler is copied to a local first so a subscriber leaving between the null check
        /// and the call cannot cause a null invocation.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
