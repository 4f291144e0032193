/*
 * Backs a page that lists time-zone entries and deletes one on request. The delete command asks
 * for confirmation, calls DadosQuadrantes.ExcluirQuadrante with the global connection data, and on
 * success removes the entry from the bound collection, shows a message and returns to the previous
 * page. Errors from the delete are caught and shown in an alert.
 */
using System;
using Ponto_Digital_GPS.ClassesBD;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Ponto_Digital_GPS.Models;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using System.Threading.Tasks;
namespace Ponto_Digital_GPS.ViewModels
{
    public class QuadrantesViewModel : INotifyPropertyChanged
    {
        // Lista de quadrantes para o Collection View
        public ObservableCollection<ItemQuadrantes> Quadrantes { get; set; } = new ObservableCollection<ItemQuadrantes>();

        // Comando para excluir
        public ICommand RemoverQuadranteCommand { get; }

        public QuadrantesViewModel()
        {
            // Inicializa o comando e associa ao método RemoverQuadrante
            RemoverQuadranteCommand = new Command<ItemQuadrantes>(async (item) => await RemoverQuadrante(item));
        }

        /// <summary>
        /// Null items and a declined dialog both stop before any database call.
        /// </summary>
        private async Task RemoverQuadrante(ItemQuadrantes item)
        {
            if (item == null) return;

            // Confirmação antes de excluir
            bool confirm = await Application.Current.MainPage.DisplayAlert("Confirmação",
                "Deseja excluir este quadrante?", "Sim", "Não");

            if (!confirm) return;

            try
            {
                // Chama a classe de banco de dados para deletar
                var conexao = new DadosQuadrantes();
                var login = App.Globais.ConexaoClienteCrypt;
                // The whole item is passed to the data class along with the global base type and
                // the encrypted client connection.
                var retorno = conexao.ExcluirQuadrante(item, App.Globais.tipobase, login);

                // A false result leaves the list unchanged and shows no message, so the page stays
                // open.
                if (retorno)
                {
                    // Remove da tela
                    Quadrantes.Remove(item);

                    // Feedback e Volta para a tela anterior
                    await Application.Current.MainPage.DisplayAlert("Ponto Digital", "Quadrante Excluído com Sucesso!", "OK");
                    // The removal from Quadrantes happens before the alert and the pop, so the
                    // previous page's shared collection, if bound to this one, already lacks the
                    // entry.
                    await Application.Current.MainPage.Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the delete or the steps after it is turned into an alert
                // showing its message, so the command never rethrows.
                await Application.Current.MainPage.DisplayAlert("Erro", "Erro ao excluir: " + ex.Message, "OK");
            }
        }

        // Implementação padrão do INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The property name defaults to the caller through CallerMemberName; no property in this
        /// class raises it yet, since Quadrantes is changed in place.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string name = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
