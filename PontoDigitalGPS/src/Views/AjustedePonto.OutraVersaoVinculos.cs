/*
 * Connects named XAML controls to FuncionariosViewModel properties in code: frame visibility,
 * captions, placeholders, the marcações list source and empty view, and the picker of the day's
 * times.
 */
using Ponto_Digital_GPS.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AjustedePonto : ContentPage
    {
        /// <summary>
        /// InitializeComponent must run before LocalizeStrings, because it creates the named
        /// controls the bindings are set on.
        /// </summary>
        public AjustedePonto()
        {
            InitializeComponent();
            LocalizeStrings();
        }

        /// <summary>
        /// Each binding uses a nameof path, so renaming a view model property breaks the build
        /// rather than the binding. Paths are resolved against the page's BindingContext at run
        /// time; if that context lacks the property, the control simply gets no value.
        /// </summary>
        private void LocalizeStrings()
        {
            // The two frames' visibility follows the view model flags, so switching between search
            // and employee data is done by setting those flags, not by touching the frames.
            FrameBuscaFuncionarios.SetBinding(VisualElement.IsVisibleProperty, nameof(FuncionariosViewModel.FrameBuscaFuncionariosVisible));
            TxtBuscaFuncionarios.SetBinding(Entry.PlaceholderProperty, nameof(FuncionariosViewModel.LOCALIZARFUNCIONARIOS));
            FramePrincipal.SetBinding(VisualElement.IsVisibleProperty, nameof(FuncionariosViewModel.FrameDadosFuncionarioVisible));
            LblSelecionafunc.SetBinding(Label.TextProperty, nameof(FuncionariosViewModel.SELECIONARFUNCIONARIO));
            TxtCodFuncionario.SetBinding(Entry.TextProperty, nameof(FuncionariosViewModel.CodigoFuncionario));
            Lblnomefuncionario.SetBinding(Label.TextProperty, nameof(FuncionariosViewModel.DATAASERAJUSTADA));
            CmdVerificarData.SetBinding(Button.TextProperty, nameof(FuncionariosViewModel.VERIFICAMARCACOESDATA));
            MarcacoesListView.SetBinding(StructuredItemsView.HeaderProperty, nameof(FuncionariosViewModel.LISTAMARCACOES));
            MarcacoesListView.SetBinding(ItemsView.ItemsSourceProperty, nameof(FuncionariosViewModel.Items));
            Lblinfomarcacoes.SetBinding(Label.TextProperty, nameof(FuncionariosViewModel.OPCOESDEAJUSTE));
            CmdInserir.SetBinding(Button.TextProperty, nameof(FuncionariosViewModel.INSERIRMARCACAO));
            CmdDesconsiderar.SetBinding(Button.TextProperty, nameof(FuncionariosViewModel.DESCONSIDERARMARCACAO));
            TxtMotivoInclluir.SetBinding(Entry.PlaceholderProperty, nameof(FuncionariosViewModel.DIGITEOMOTIVO));
            CmdConfirmaInserir.SetBinding(Button.TextProperty, nameof(FuncionariosViewModel.CLIQUEPARACONFIRMAR));
            // The empty view text appears whenever the bound Items collection has no entries.
            MarcacoesListView.SetBinding(ItemsView.EmptyViewProperty, nameof(FuncionariosViewModel.SEMMARCACOESNADATA));
            ListaMarcacoesDesconsiderar.SetBinding(Picker.ItemsSourceProperty, nameof(FuncionariosViewModel.ListaMarcacoesDia));
            ListaMarcacoesDesconsiderar.SetBinding(Picker.TitleProperty, nameof(FuncionariosViewModel.SELECIONEOHORARIO));
            // Both reason entries share the same placeholder text.
            TxtMotivoDesconsiderar.SetBinding(Entry.PlaceholderProperty, nameof(FuncionariosViewModel.DIGITEOMOTIVO));
            CmdConfirmaDesconsiderar.SetBinding(Button.TextProperty, nameof(FuncionariosViewModel.CLIQUEPARACONFIRMAR));
        }
    }
}
