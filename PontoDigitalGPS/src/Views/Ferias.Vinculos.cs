/*
 * Wires this page's named XAML controls to FeriasViewModel properties: panel visibility, the
 * employee and record lists, radio button captions, label texts and the save button text. The
 * parameterless constructor creates a new FeriasViewModel as the binding context and then applies
 * these bindings.
 */
using Ponto_Digital_GPS.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    public partial class Ferias : ContentPage
    {
        public Ferias()
        {
            // InitializeComponent must run first, because it assigns the named fields such as
            // FrameBuscaFerias, which are null before it.
            InitializeComponent();
            BindingContext = new FeriasViewModel();
            // Only this constructor calls AplicarBindings; the one taking a view model sets
            // BindingContext without it.
            AplicarBindings();
        }

        // Liga os controles nomeados da tela às propriedades do FeriasViewModel
        private void AplicarBindings()
        {
            // Paths use nameof, so renaming a view model property breaks the build instead of
            // silently breaking the binding. None of these bindings sets a source, so each reads
            // from the page's BindingContext.
            FrameBuscaFuncionarios.SetBinding(VisualElement.IsVisibleProperty, nameof(FeriasViewModel.FrameBuscaFuncionariosVisible));
            ListaItemsFuncionarios.SetBinding(ItemsView.ItemsSourceProperty, nameof(FeriasViewModel.ListaItemsFuncionarios));

            FrameBuscaFerias.SetBinding(VisualElement.IsVisibleProperty, nameof(FeriasViewModel.FrameBuscaFeriasVisible));
            TxtBuscaFerias.SetBinding(Entry.PlaceholderProperty, nameof(FeriasViewModel.DIGITESUABUSCA));

            FrameDadosFerias.SetBinding(VisualElement.IsVisibleProperty, nameof(FeriasViewModel.FrameDadosFeriasVisible));
            ListaItemsDadosFerias.SetBinding(ItemsView.ItemsSourceProperty, nameof(FeriasViewModel.ListaItemsdadosFerias));

            FrameCadastrarFerias.SetBinding(VisualElement.IsVisibleProperty, nameof(FeriasViewModel.FrameCadastroNovoFeriasVisible));
            OptIndividual.SetBinding(RadioButton.ContentProperty, nameof(FeriasViewModel.STRINGINDIVIDUAL));
            OptColetiva.SetBinding(RadioButton.ContentProperty, nameof(FeriasViewModel.STRINGCOLETIVA));

            // TwoWay, so typing a code writes CodigoFuncionario, and a view model change to
            // CodigoFuncionario rewrites the entry.
            TxtCodFuncionario.SetBinding(Entry.TextProperty, nameof(FeriasViewModel.CodigoFuncionario), BindingMode.TwoWay);
            Lblnomefuncionario.SetBinding(Label.TextProperty, nameof(FeriasViewModel.NomeFuncionario));

            OptTodos.SetBinding(RadioButton.ContentProperty, nameof(FeriasViewModel.TODOSOSFUNCIONARIOS));
            OptSetor.SetBinding(RadioButton.ContentProperty, nameof(FeriasViewModel.FILTRADOSPORSETOR));
            OptSelecionaFuncionario.SetBinding(RadioButton.ContentProperty, nameof(FeriasViewModel.SELECIONARNALISTA));

            OptFerias.SetBinding(RadioButton.ContentProperty, nameof(FeriasViewModel.STRINGFERIAS));
            OptLicenca.SetBinding(RadioButton.ContentProperty, nameof(FeriasViewModel.STRINGLICENCA));
            OptOutros.SetBinding(RadioButton.ContentProperty, nameof(FeriasViewModel.STRINGOUTROS));
            LblInformacoesAdicionais.SetBinding(Label.TextProperty, nameof(FeriasViewModel.INFOOUTROS));

            CMDSalvarFerias.SetBinding(Button.TextProperty, nameof(FeriasViewModel.SALVARFERIAS));
        }
    }
}
