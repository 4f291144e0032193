/*
 * Backs a list of Item rows and the actions on clock entries. A selected Item's codigo is stored
 * in App.Globais, and App.Globais.janeladestino decides where navigation goes next. A share tap
 * opens the entry's map address. A delete tap removes a manually inserted or discarded entry, but
 * only when the logged-in user holds permission 15.
 */
using System;
using System.Collections.ObjectModel;

using Xamarin.Forms;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.Views;
using Xamarin.Essentials;
using Ponto_Digital_GPS.ClassesBD;

namespace Ponto_Digital_GPS.ViewModels
{
    public class ItemsViewModel : BaseViewModel
    {
        private Item _selectedItem;

        public ObservableCollection<Item> Items { get; }
        public Command<Item> ItemTapped { get; }
        public Command<ItemMarcacao> ItemCompartilhaTapped { get; }

        public Command<ItemMarcacao> ItemExcluiInseridoTapped { get; }

        readonly TradutorViewModel TradutorViewModel = new TradutorViewModel();
        public ItemsViewModel()
        {
            Items = new ObservableCollection<Item>();

            ItemTapped = new Command<Item>(OnItemSelected);
            ItemCompartilhaTapped = new Command<ItemMarcacao>(OnItemCompartilhaSelected);
            ItemExcluiInseridoTapped = new Command<ItemMarcacao>(OnItemExcluiSelected);
        }

        /// <summary>
        /// Without permission 15, only an alert appears. Otherwise desconsiderado picks the store:
        /// false deletes from the inserted entries and true from the discarded ones. On success the
        /// method shows an alert and navigates to the absolute AjustedePontoViewModel route without
        /// awaiting it. A false result does nothing.
        /// </summary>
        private void OnItemExcluiSelected(ItemMarcacao obj)
        {
            bool temPermissaoExcluiInserido = FuncoesXm.Verificaseusuariotempermissao(15, App.Globais.CodigoUsuarioLogado, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            if (!temPermissaoExcluiInserido)
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.USUARIONAOPOSSUIPERMISSAO);
            }
            else if (obj.desconsiderado == false)
            {
                DadosInseridos dadosInseridos = new DadosInseridos();
                var retorno = dadosInseridos.Excluirinserido(obj.codigo, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                if (retorno == true)
                {
                    DependencyService.Get<IMessage>().ShortAlert("Registro Manual Excluído com Sucesso!");
                    Shell.Current.GoToAsync("//AjustedePontoViewModel");
                }
            }
            else
            {
                DadosDesconsiderados dadosDesconsiderados = new DadosDesconsiderados();
                bool retorno = dadosDesconsiderados.Excluirdesconsiderado(obj.codigo,
              App.Globais.tipobase,
              App.Globais.ConexaoClienteCrypt);
                if (retorno)
                {
                    DependencyService.Get<IMessage>().ShortAlert("Registro DESCONSIDERADO Manualmente Excluído com Sucesso!");
                    Shell.Current.GoToAsync("//AjustedePontoViewModel");
                }
            }
        }
        /// <summary>
        /// A null or empty urlmapa shows an alert and stops. Otherwise the Uri constructor throws
        /// on malformed text, and the result of TryOpenAsync is ignored.
        /// </summary>
        private async void OnItemCompartilhaSelected(ItemMarcacao obj)
        {
            if (string.IsNullOrEmpty(obj.urlmapa))
            {
                DependencyService.Get<IMessage>().ShortAlert("Mapa não disponível!");
                return;
            }
            var uri = new System.Uri(obj.urlmapa);
            await Launcher.TryOpenAsync(uri);
        }
        /// <summary>
        /// Setting SelectedItem to null still calls OnItemSelected, which returns at once for null.
        /// </summary>
        public void OnAppearing()
        {
            IsBusy = false;
            SelectedItem = null;
        }

        /// <summary>
        /// The setter calls OnItemSelected on every assignment, even when SetProperty finds the
        /// value unchanged.
        /// </summary>
        public Item SelectedItem
        {
            get => _selectedItem;
            set
            {
                SetProperty(ref _selectedItem, value);
                OnItemSelected(value);
            }
        }

        internal async void OnItemSelected(Item item)
        {
            if (item == null)
                return;

            App.Globais.codigobusca = item.codigo;
            // Case 2 stores the employee code and returns without navigating. Case 4 sets
            // tipobusca to 4, opens RelatoriosPonto, and returns without the ".." navigation
            // below. Case 5 stores codigobusca again as an int. Any other value goes straight to
            // the ".." navigation.
            switch (App.Globais.janeladestino)
            {
                case 2:

                    App.Globais.codigofuncionario = item.codigo;
                    var di = new FuncionariosViewModel();
                    return;
                case 4:
                    App.Globais.codigofuncionario = item.codigo;
                    App.Globais.tipobusca = 4;
                    await Shell.Current.GoToAsync($"RelatoriosPonto");
                    return;
                case 5:
                    App.Globais.janeladestino = 5;
                     App.Globais.codigobusca = item.codigo;
                    break;
            }

            await Shell.Current.GoToAsync("..");
        }
    }
}
