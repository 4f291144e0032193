/*
 * Binds the page's search and employee-data controls to view model properties by name and builds
 * title labels bound the same way; every binding resolves against the element's BindingContext.
 */
using Xamarin.Forms;
using Ponto_Digital_GPS.ViewModels;

namespace Ponto_Digital_GPS.Views
{
    public partial class Funcionarios : ContentPage
    {
        private void AplicarLigacoes()
        {
            FrameBuscaFuncionarios.SetBinding(VisualElement.IsVisibleProperty, nameof(FuncionariosViewModel.FrameBuscaFuncionariosVisible));
            TxtBuscaFuncionarios.SetBinding(Entry.PlaceholderProperty, nameof(FuncionariosViewModel.DIGITESUABUSCA));
            FrameDadosFuncionarios.SetBinding(VisualElement.IsVisibleProperty, nameof(FuncionariosViewModel.FrameDadosFuncionarioVisible));
            ListaItemsDadosFuncionarios.SetBinding(ItemsView.ItemsSourceProperty, nameof(FuncionariosViewModel.ListaItemsdadosFuncionarios));
        }

        /// <summary>
        /// Only the path is set, so the label shows nothing until it has a BindingContext.
        /// </summary>
        private static Label CriarTitulo(string propriedade)
        {
            var titulo = new Label();
            titulo.SetBinding(Label.TextProperty, propriedade);
            return titulo;
        }

        /// <summary>
        /// Expression-bodied, so each read builds a new Label with its own binding rather than
        /// returning one shared instance.
        /// </summary>
        private Label TituloBuscaFuncionarios => CriarTitulo(nameof(FuncionariosViewModel.LOCALIZARFUNCIONARIOS));

        private Label TituloDadosFuncionario => CriarTitulo(nameof(FuncionariosViewModel.DADOSDOFUNCIONARIO));
    }
}
