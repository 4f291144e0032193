/*
 * Drives a screen for auxiliary registry entries of one type. Commands bound from the view load,
 * save or delete a tapped entry, and public loaders fill the entry list for a given code or type.
 * Every data call picks its source from App.Globais.Premium: either DadosSubCadastros with the
 * base type and encrypted connection, or FuncoesDataBaseOffline keyed by the customer CNPJ.
 * Results land in bindable properties, mainly ListaItemsdadosSubCadastros, and each path then sets
 * the search, new-entry and data frame flags to choose the visible panel. All setters go through
 * SetProperty, which raises PropertyChanged only when a value actually changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Xamarin.Forms;

using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ClassesBD;

namespace Ponto_Digital_GPS.ViewModels
{

    public class SubCadastrosViewModel : INotifyPropertyChanged
    {
        #region Variavéis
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

        private IEnumerable listaitemsSubCadastros;
        public IEnumerable ListaItemsSubCadastros
        {
            get { return listaitemsSubCadastros; }
            set { SetProperty(ref listaitemsSubCadastros, value); }
        }

        /// <summary>
        /// Main list bound to the view. The loaders set it, a successful delete clears it to null,
        /// and it becomes null when a server load fails.
        /// </summary>
        private IEnumerable listaitemsdadosSubCadastros;
        public IEnumerable ListaItemsdadosSubCadastros
        {
            get { return listaitemsdadosSubCadastros; }
            set { SetProperty(ref listaitemsdadosSubCadastros, value); }
        }

        private string stringcampodescricao;
        public string StringCampoDescricao
        {
            get { return stringcampodescricao; }
            set { SetProperty(ref stringcampodescricao, value); }
        }

        private string stringcampovalor01;
        public string StringCampoValor01
        {
            get { return stringcampovalor01; }
            set { SetProperty(ref stringcampovalor01, value); }
        }

        private string stringcampovalor02;
        public string StringCampoValor02
        {
            get { return stringcampovalor02; }
            set { SetProperty(ref stringcampovalor02, value); }
        }

        private string codigofuncionario;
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


        private bool frameselecionaSubCadastros;
        public bool FrameSelecionaSubCadastros
        {
            get { return frameselecionaSubCadastros; }
            set { SetProperty(ref frameselecionaSubCadastros, value); }
        }

        /// <summary>
        /// Search panel flag. The methods below set it together with
        /// FrameCadastroNovoSubCadastrosVisible and FrameDadosSubCadastrosVisible to pick which
        /// panel the view shows.
        /// </summary>
        private bool framebuscaSubCadastrosvisible;
        public bool FrameBuscaSubCadastrosVisible
        {
            get { return framebuscaSubCadastrosvisible; }
            set { SetProperty(ref framebuscaSubCadastrosvisible, value); }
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
        /// Text form of the code of the entry last tapped, copied from obj.codigo in the tap
        /// handler.
        /// </summary>
        private string codigoSubCadastros;
        public string CodigoSubCadastros
        {
            get { return codigoSubCadastros; }
            set { SetProperty(ref codigoSubCadastros, value); }
        }

        private string nomeSubCadastros;
        public string NomeSubCadastros
        {
            get { return nomeSubCadastros; }
            set { SetProperty(ref nomeSubCadastros, value); }
        }



        private Uri caminhoFoto;
        public Uri CaminhoFoto
        {
            get { return caminhoFoto; }
            set { SetProperty(ref caminhoFoto, value); }
        }

        private ItemSubCadastros dadositemSubCadastros;
        public ItemSubCadastros DadosItemSubCadastros
        {
            get { return dadositemSubCadastros; }
            set { SetProperty(ref dadositemSubCadastros, value); }
        }

        /// <summary>
        /// Code last loaded by CarregaSubCadastrosUnico. It is written only after a non-null
        /// result, so a failed load keeps the previous value.
        /// </summary>
        public int CodigoSubCadastrosemTela { get; private set; }

        private bool framecadastronovoSubCadastrosvisible;
        public bool FrameCadastroNovoSubCadastrosVisible
        {
            get { return framecadastronovoSubCadastrosvisible; }
            set { SetProperty(ref framecadastronovoSubCadastrosvisible, value); }
        }

        private bool framedadosSubCadastrosvisible;
        public bool FrameDadosSubCadastrosVisible
        {
            get { return framedadosSubCadastrosvisible; }
            set { SetProperty(ref framedadosSubCadastrosvisible, value); }
        }

        /// <summary>
        /// Type as text. It is used in failure messages and, in the offline branch of
        /// CarregaDadosSubCadastros, parsed with Convert.ToInt32, where null becomes 0 and
        /// non-numeric text throws FormatException.
        /// </summary>
        private string tiposubcadastro;
        public string TipoSubCadastro
        {
            get { return tiposubcadastro; }
            set { SetProperty(ref tiposubcadastro, value); }
        }

        /// <summary>
        /// Numeric type read by CarregaSubCadastrosUnico when it looks up one entry. That method
        /// never sets it, so callers must assign it before loading by code.
        /// </summary>
        private int inttiposubcadastro;
        public int INTTipoSubCadastro
        {
            get { return inttiposubcadastro; }
            set { SetProperty(ref inttiposubcadastro, value); }
        }

        #endregion

        #region Objetos

        bool isBusy = false;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        string title = string.Empty;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        /// <summary>
        /// Each command receives the tapped ItemSubCadastros as its parameter. The constructor
        /// assigns the data, save and delete commands.
        /// </summary>
        public Command<ItemSubCadastros> DadosSubCadastrosItemTapped { get; }
        public Command<ItemSubCadastros> SelecionaSubCadastrosItemTapped { get; }
        public Command<ItemSubCadastros> SalvarSubCadastrosTapped { get; }
        public Command<ItemSubCadastros> ExcluirSubCadastrosTapped { get; }
        public Command<ItemSubCadastros> AbrirCadastroFuncionarioTapped { get; }

        #endregion

        #region Eventos

        public SubCadastrosViewModel()
        {
            DadosSubCadastrosItemTapped = new Command<ItemSubCadastros>(OnDadosSubCadastrosItemSelected);
            SalvarSubCadastrosTapped = new Command<ItemSubCadastros>(SalvarSubCadastrosItemSelected);
            ExcluirSubCadastrosTapped = new Command<ItemSubCadastros>(ExcluirSubCadastros);

            // Starts as an empty collection, so a binding to Items has a non-null source before
            // anything is loaded.
            Items = new ObservableCollection<Item>();
        }



        /// <summary>
        /// Ignores a null parameter. Otherwise it reloads the entry by code through
        /// CarregaSubCadastrosUnico, records the code as text, resets the shared search code and
        /// shows a toast naming the entry.
        /// </summary>
        void OnDadosSubCadastrosItemSelected(ItemSubCadastros obj)
        {
            if (obj == null)
                return;

            ListaItemsdadosSubCadastros = CarregaSubCadastrosUnico(obj.codigo, false);

            // Set here as well as inside CarregaSubCadastrosUnico, so the data panel is shown even
            // when that load returns null.
            FrameDadosSubCadastrosVisible = true;
            FrameBuscaSubCadastrosVisible = false;
            FrameCadastroNovoSubCadastrosVisible = false;

            CodigoSubCadastros = obj.codigo.ToString();

            App.Globais.codigobusca = 0;
            DependencyService.Get<IMessage>().ShortAlert("Selecionado " + obj.descricao + " ...");
        }


        /// <summary>
        /// Wraps the given item in a one-element list for binding. The somenteativos flag is not
        /// read, and a null item gives a list holding one null.
        /// </summary>
        internal IEnumerable CarregaObjetoSubCadastrosEmtela(ItemSubCadastros itemSubCadastros, bool somenteativos)
        {
            return new List<ItemSubCadastros>() { itemSubCadastros };
        }


        /// <summary>
        /// Deletes by obj.codigo, so obj must not be null. Offline deletes use the CNPJ connection;
        /// server deletes use the base type and encrypted connection. On success it empties the
        /// shown list and switches to the new-entry panel. On failure it shows a toast and leaves
        /// the panels unchanged.
        /// </summary>
        void ExcluirSubCadastros(ItemSubCadastros obj)
        {
            bool retorno = false;

            if (!App.Globais.Premium)
            {
                retorno = FuncoesDataBaseOffline.ExcluirSubCadastrosOFFLINE(obj.codigo, App.Globais.ConexaoClienteCNPJ);
            }
            else
            {
                DadosSubCadastros metodo_SubCadastros = new DadosSubCadastros();
                retorno = metodo_SubCadastros.ExcluirSubCadastro(obj.codigo, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }


            if (retorno)
            {
                ListaItemsdadosSubCadastros = null;
                DependencyService.Get<IMessage>().ShortAlert("Registro excluído com Sucesso!");
                FrameBuscaSubCadastrosVisible = false;
                FrameCadastroNovoSubCadastrosVisible = true;
                FrameDadosSubCadastrosVisible = false;

            }
            else
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível Excluir Registro!");
        }


        /// <summary>
        /// Always saves through DadosSubCadastros, whatever the Premium flag. AtualizarSubCadastros
        /// returns a string: numeric text counts as success, and any other text is shown as the
        /// message. For example, "15" gives the success toast, while "Erro" is displayed as is. No
        /// list or panel is refreshed here.
        /// </summary>
        internal void SalvarSubCadastrosItemSelected(ItemSubCadastros obj)
        {
            DadosSubCadastros metodo_SubCadastros = new DadosSubCadastros();

            string descricao = metodo_SubCadastros.AtualizarSubCadastros(obj, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

            if (FuncoesXm.IsNumeric(descricao))
                DependencyService.Get<IMessage>().ShortAlert("Cadastro de Alterado com Sucesso!");
            else
                DependencyService.Get<IMessage>().ShortAlert(descricao);
        }



        /// <summary>
        /// Fetches entries matching codigoemtela and INTTipoSubCadastro. The server call passes an
        /// empty string as the text filter; the offline search passes the code as text. The
        /// somenteativos flag is not read.
        /// </summary>
        internal IEnumerable CarregaSubCadastrosUnico(int codigoemtela, bool somenteativos)
        {
            new DadosFuncionarios();
            List<ItemSubCadastros> retorno = new List<ItemSubCadastros>();

            if (App.Globais.Premium)
            {
                DadosSubCadastros metodo_SubCadastros = new DadosSubCadastros();
                retorno = metodo_SubCadastros.RetornadadosSubCadastros(codigoemtela, "", INTTipoSubCadastro, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }
            else
                retorno = FuncoesDataBaseOffline.RetornaDadosBuscaSubCadastros(codigoemtela.ToString(), INTTipoSubCadastro, App.Globais.ConexaoClienteCNPJ);

            List<ItemSubCadastros> sub_cadastrosretorno = new List<ItemSubCadastros>();

            // On a null result it returns null before touching the panels or
            // CodigoSubCadastrosemTela. The toast joins type and code with no space, so type
            // "Setor" and code 7 show "...carregar Setor7".
            if (retorno == null)
            {
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível carregar " + TipoSubCadastro + codigoemtela.ToString());
                return null;
            }

            // Copies every element in order into a fresh list, so the bound list is a different
            // instance from the data layer's. An empty result gives an empty list and still shows
            // the data panel.
            for (int i = 0; (i <= (retorno.Count - 1)); i++)
            {

                ItemSubCadastros itemSubCadastros = retorno[i];
                sub_cadastrosretorno.Add(itemSubCadastros);

            }

            CodigoSubCadastrosemTela = codigoemtela;

            FrameBuscaSubCadastrosVisible = false;
            FrameCadastroNovoSubCadastrosVisible = false;
            FrameDadosSubCadastrosVisible = true;

            return sub_cadastrosretorno;
        }

        /// <summary>
        /// Premium: a positive code loads that single entry; zero or a negative code shows the
        /// new-entry panel and leaves the list as it was. Offline: the code is passed unchanged,
        /// including 0, and the type is parsed from the TipoSubCadastro text rather than taken from
        /// INTTipoSubCadastro.
        /// </summary>
        public void CarregaDadosSubCadastros(int codigobusca)
        {

            if (App.Globais.Premium)
            {
                if (codigobusca > 0)
                    ListaItemsdadosSubCadastros = CarregaSubCadastrosUnico(codigobusca, false);
                else
                {
                    FrameDadosSubCadastrosVisible = false;
                    FrameBuscaSubCadastrosVisible = false;
                    FrameCadastroNovoSubCadastrosVisible = true;
                }
            }
            else
            {
                DadosOffline retornabuscaoffline = new DadosOffline();
                List<ItemSubCadastros> retornaoffline = new List<ItemSubCadastros>();

                retornaoffline = FuncoesDataBaseOffline.RetornaDadosSubCadastrosOFFLINE(codigobusca, "", Convert.ToInt32(tiposubcadastro), App.Globais.ConexaoClienteCNPJ);

                if (retornaoffline == null || retornaoffline.Count == 0)
                {
                    FrameBuscaSubCadastrosVisible = true;
                    FrameDadosSubCadastrosVisible = false;
                }
                else
                {
                    FrameBuscaSubCadastrosVisible = false;
                    FrameDadosSubCadastrosVisible = true;
                }

                ListaItemsdadosSubCadastros = retornaoffline;


            }
        }

        /// <summary>
        /// Same branching as CarregaDadosSubCadastros, but for a whole type. Premium loads the list
        /// for a positive type through CarregaListaSubCadastros; offline queries with code 0. The
        /// parameter hides the tiposubcadastro field, so the text type is not read here.
        /// </summary>
        public void CarregaJanelaTipoSubCadastros(int tiposubcadastro)
        {

            if (App.Globais.Premium)
            {
                if (tiposubcadastro > 0)
                    ListaItemsdadosSubCadastros = CarregaListaSubCadastros(tiposubcadastro);
                else
                {
                    FrameDadosSubCadastrosVisible = false;
                    FrameBuscaSubCadastrosVisible = false;
                    FrameCadastroNovoSubCadastrosVisible = true;
                }
            }
            else
            {
                DadosOffline retornabuscaoffline = new DadosOffline();
                List<ItemSubCadastros> retornaoffline = new List<ItemSubCadastros>();

                retornaoffline = FuncoesDataBaseOffline.RetornaDadosSubCadastrosOFFLINE(0, "", tiposubcadastro, App.Globais.ConexaoClienteCNPJ);

                if (retornaoffline == null || retornaoffline.Count == 0)
                {
                    FrameBuscaSubCadastrosVisible = true;
                    FrameDadosSubCadastrosVisible = false;
                }
                else
                {
                    FrameBuscaSubCadastrosVisible = false;
                    FrameDadosSubCadastrosVisible = true;
                }

                ListaItemsdadosSubCadastros = retornaoffline;


            }
        }


        /// <summary>
        /// Lists every entry of a type: the server call uses code 0 and empty text, and the offline
        /// search uses empty text. A null result gives a toast with the type text and returns null.
        /// Unlike CarregaSubCadastrosUnico, it changes no panel flag or stored code.
        /// </summary>
        IEnumerable CarregaListaSubCadastros(int tiposubcadastro)
        {

            List<ItemSubCadastros> retorno = new List<ItemSubCadastros>();



            if (App.Globais.Premium)
            {
                DadosSubCadastros metodo_SubCadastros = new DadosSubCadastros();
                retorno = metodo_SubCadastros.RetornadadosSubCadastros(0, "", tiposubcadastro, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }
            else
                retorno = FuncoesDataBaseOffline.RetornaDadosBuscaSubCadastros("", tiposubcadastro, App.Globais.ConexaoClienteCNPJ);


            List<ItemSubCadastros> sub_cadastrosretorno = new List<ItemSubCadastros>();

            if (retorno == null)
            {
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível carregar " + TipoSubCadastro);
                return null;
            }

            for (int i = 0; (i <= (retorno.Count - 1)); i++)
            {

                ItemSubCadastros sub_cadastro = retorno[i];
                sub_cadastrosretorno.Add(sub_cadastro);
            }

            return sub_cadastrosretorno;
        }

        #endregion


        #region INotifyPropertyChanged

        /// <summary>
        /// Compares the old and new values with EqualityComparer&lt;T&gt;.Default; if they are
        /// equal it returns false and raises nothing. Otherwise it stores the value, runs onChanged
        /// before notifying, and returns true. CallerMemberName supplies the property name, so
        /// setting StackPrincipal raises PropertyChanged("StackPrincipal"). For IEnumerable
        /// properties equality is by reference, so assigning a new list with the same items still
        /// notifies.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName]string propertyName = "",
            Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;

            onChanged?.Invoke();

            OnPropertyChanged(propertyName);

            return true;
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the delegate to a local first, so a handler removed between the null check and
        /// the call cannot cause a NullReferenceException.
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
