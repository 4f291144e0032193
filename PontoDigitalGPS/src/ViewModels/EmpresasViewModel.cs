/*
 * Drives the company screens. The constructor binds tap commands from the view to handlers that
 * load, show, save or delete ItemEmpresas records. The data source depends on App.Globais.Premium:
 * Premium reads and writes go through DadosEmpresas with App.Globais.tipobase and
 * ConexaoClienteCrypt, while otherwise records come from FuncoesDataBaseOffline keyed by
 * ConexaoClienteCNPJ. Results are exposed as lists for binding. Each handler toggles three frame
 * flags (search, new registration, details) to choose the visible panel, and every change is
 * notified through SetProperty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ClassesBD;

namespace Ponto_Digital_GPS.ViewModels
{
    public class EmpresasViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Public backing field of CodigoEmpresaemTela; writing it directly skips SetProperty, so
        /// bound views are not notified.
        /// </summary>
        public int codigoEmpresaemtela;

        System.Collections.IEnumerable listaitemsEmpresas;
        System.Collections.IEnumerable listaitemsdadosEmpresas;
        ItemEmpresas dadositemEmpresas;
        public Command<ItemEmpresas> DadosEmpresaItemTapped { get; }
        public Command<ItemEmpresas> SelecionaEmpresaItemTapped { get; }
        public Command<ItemEmpresas> SalvarEmpresaTapped { get; }
        public Command<ItemEmpresas> ExcluirEmpresaTapped { get; }
        string title = string.Empty;

        bool framebuscaEmpresasvisible;
        bool framecadastronovoEmpresavisible;
        bool framedadosEmpresavisible;

        public EmpresasViewModel()
        {
            DadosEmpresaItemTapped = new Command<ItemEmpresas>(OnDadosEmpresaItemSelected);
            SelecionaEmpresaItemTapped = new Command<ItemEmpresas>(SelecionaEmpresaItemSelected);
            SalvarEmpresaTapped = new Command<ItemEmpresas>(SalvarEmpresaItemSelected);
            ExcluirEmpresaTapped = new Command<ItemEmpresas>(ExcluirEmpresa);
        }
        void AlterarSenhaItemSelected(ItemEmpresas obj)
        {
            CodigoEmpresaemTela = obj.codigo;
            FrameDadosEmpresaVisible = false;
            FrameBuscaEmpresasVisible = false;
            FrameCadastroNovoEmpresaVisible = false;
            return;
        }

        /// <summary>
        /// Deletes the record by its codigo in the current base. On success the detail list is
        /// cleared and the view switches to the new-registration frame; on failure only the alert
        /// is shown and the frames stay as they were.
        /// </summary>
        void ExcluirEmpresa(ItemEmpresas obj)
        {
            DadosEmpresas dadosemp = new DadosEmpresas();

            if (dadosemp.ExcluirEmpresas(obj.codigo, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt))
            {
                ListaItemsdadosEmpresas = null;
                DependencyService.Get<IMessage>().ShortAlert("Empresa Excluído com Sucesso!");
                FrameBuscaEmpresasVisible = false;
                FrameCadastroNovoEmpresaVisible = true;
                FrameDadosEmpresaVisible = false;
            }
            else
            {
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível Excluir o Empresa!");
            }
        }

        /// <summary>
        /// Sends the whole edited item to AtualizarEmpresas. A reply that FuncoesXm.IsNumeric
        /// accepts counts as success; any other reply is shown to the user as the alert text
        /// itself. The frames are left unchanged in both cases.
        /// </summary>
        void SalvarEmpresaItemSelected(ItemEmpresas obj)
        {
            DadosEmpresas dadosemp = new DadosEmpresas();

            string retorno = dadosemp.AtualizarEmpresas(obj, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            if (FuncoesXm.IsNumeric(retorno))
            {
                DependencyService.Get<IMessage>().ShortAlert("Cadastro de Empresa Alterado com Sucesso!");
                return;
            }
            else
            {
                DependencyService.Get<IMessage>().ShortAlert(retorno);
            }
        }

        /// <summary>
        /// Loads the chosen company through CarregaEmpresaUnico, which already sets the frames in
        /// both of its branches; the flags set here keep the detail frame shown and the search
        /// frame hidden.
        /// </summary>
        void SelecionaEmpresaItemSelected(ItemEmpresas obj)
        {
            ListaItemsdadosEmpresas = CarregaEmpresaUnico(obj.codigo, false);
            FrameDadosEmpresaVisible = true;
            FrameBuscaEmpresasVisible = false;

        }

        /// <summary>
        /// Loads a company by code for display. In Premium mode a code of 0 or below means there is
        /// no company yet, so the new-registration frame is shown instead of loading.
        /// </summary>
        public void CarregaDadosEmpresa(int codigobusca)
        {
            if (App.Globais.Premium)
            {
                if (codigobusca > 0)
                {
                    ListaItemsdadosEmpresas = CarregaEmpresaUnico(codigobusca, false);
                }
                else
                {
                    FrameDadosEmpresaVisible = false;
                    FrameBuscaEmpresasVisible = false;
                    FrameCadastroNovoEmpresaVisible = true;
                }
                return;
            }

            DadosOffline dadosoff = new DadosOffline();
            List<ItemEmpresas> temp_lista_empresa= new List<ItemEmpresas>();
            // Outside Premium the record is fetched from the offline store keyed by the client's
            // CNPJ connection rather than through DadosEmpresas.
            temp_lista_empresa = FuncoesDataBaseOffline.RetornaDadosEmpresasOFFLINE(codigobusca, App.Globais.ConexaoClienteCNPJ);

            if (temp_lista_empresa == null || temp_lista_empresa.Count == 0)
            {
                FrameBuscaEmpresasVisible = true;
                FrameDadosEmpresaVisible = false;
                return;
            }

            ListaItemsdadosEmpresas = temp_lista_empresa;
            FrameBuscaEmpresasVisible = false;
            FrameDadosEmpresaVisible = true;

        }

        /// <summary>
        /// Shows the tapped item as is, with no database read, and resets App.Globais.codigobusca
        /// to 0.
        /// </summary>
        void OnDadosEmpresaItemSelected(ItemEmpresas obj)
        {
            ListaItemsdadosEmpresas = CarregaObjetoEmpresaEmtela(obj, false);
            FrameDadosEmpresaVisible = true;
            FrameBuscaEmpresasVisible = false;
            FrameCadastroNovoEmpresaVisible = false;
            App.Globais.codigobusca = 0;
        }

        /// <summary>
        /// Returns the company list for the detail view and sets the frames to show details. The
        /// Premium branch reads by codigoemtela, optionally only active records, fills display
        /// labels on each returned item in place, and records the code in CodigoEmpresaemTela.
        /// </summary>
        internal System.Collections.IEnumerable CarregaEmpresaUnico(int codigoemtela, bool somenteativos)
        {
            List<ItemEmpresas> table = new List<ItemEmpresas>();


            if (App.Globais.Premium)
            {
                DadosEmpresas dados = new DadosEmpresas();

                table = dados.RetornaDadosEmpresas(codigoemtela, somenteativos, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                if (table == null)
                {
                    // No company with this code (or none at all): the new-company frame, as CarregaDadosEmpresa(0)
                    CarregaDadosEmpresa(0);
                    return null;
                }

                List<ItemEmpresas> temp = new List<ItemEmpresas>();

                for (int i = 0; i < (table.Count); i++)
                {
                    ItemEmpresas item = table[i];

                    // A tipopessoa of 1 selects the legal-entity labels (CNPJ, Razão Social); any
                    // other value, such as 0 or 2, gets the individual labels (CPF, Nome).
                    if (item.tipopessoa == 1)
                    {
                        item.StrTipoPessoa = "Pessoa Jurídica";
                        item.StringCNPJ = "CNPJ:";
                        item.StringRazaoSocial = "Razão Social:";
                    }
                    else
                    {
                        item.StrTipoPessoa = "Pessoa Física";
                        item.StringCNPJ = "CPF:";
                        item.StringRazaoSocial = "Nome:";
                    }
                    temp.Add(item);
                }

                CodigoEmpresaemTela = codigoemtela;
                FrameBuscaEmpresasVisible = false;
                FrameCadastroNovoEmpresaVisible = false;
                FrameDadosEmpresaVisible = true;
                return temp;
            }

            // The offline branch searches with an empty term and somenteativos, so codigoemtela
            // does not narrow the result here. The items are copied without label text, and
            // CodigoEmpresaemTela is left as it was.
            string busca = "";
            table = FuncoesDataBaseOffline.RetornaDadosBuscaEmpresas(busca, App.Globais.ConexaoClienteCNPJ, somenteativos);
            List<ItemEmpresas> temp2 = new List<ItemEmpresas>();
            for (int i = 0; i < (table.Count); i++)
            {
                ItemEmpresas item = table[i];
                temp2.Add(item);
            }

            FrameBuscaEmpresasVisible = false;
            FrameCadastroNovoEmpresaVisible = false;
            FrameDadosEmpresaVisible = true;
            return temp2;

        }

        /// <summary>
        /// Wraps the given item in a new one-element list so it can be bound where a list is
        /// expected.
        /// </summary>
        internal System.Collections.IEnumerable CarregaObjetoEmpresaEmtela(ItemEmpresas itemEmpresas, bool somenteativos)
        {

            List<ItemEmpresas> temp = new List<ItemEmpresas>();
            temp.Add(itemEmpresas);
            

            return temp;
        }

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
        /// Skips assignment and notification when EqualityComparer&lt;T&gt;.Default finds the
        /// values equal. For the list properties this means the same instance, so reassigning the
        /// same list object will not refresh the view.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
            [System.Runtime.CompilerServices.CallerMemberName]string propertyName = "",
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
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        bool isBusy;

        public int CodigoEmpresaemTela { get => codigoEmpresaemtela; set => SetProperty(ref codigoEmpresaemtela, value); }
        public System.Collections.IEnumerable ListaItemsEmpresas { get => listaitemsEmpresas; set => SetProperty(ref listaitemsEmpresas, value); }
        public System.Collections.IEnumerable ListaItemsdadosEmpresas { get => listaitemsdadosEmpresas; set => SetProperty(ref listaitemsdadosEmpresas, value); }
        public ItemEmpresas DadosItemEmpresas { get => dadositemEmpresas; set => SetProperty(ref dadositemEmpresas, value); }
        public bool FrameBuscaEmpresasVisible { get => framebuscaEmpresasvisible; set => SetProperty(ref framebuscaEmpresasvisible, value); }
        public bool FrameCadastroNovoEmpresaVisible { get => framecadastronovoEmpresavisible; set => SetProperty(ref framecadastronovoEmpresavisible, value); }
        public bool FrameDadosEmpresaVisible { get => framedadosEmpresavisible; set => SetProperty(ref framedadosEmpresavisible, value); }

    }
}
