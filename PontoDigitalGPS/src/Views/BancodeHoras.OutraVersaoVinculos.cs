/*
 * Sets up the bank-of-hours page against a new FuncionariosViewModel. The constructor loads the
 * XAML controls, assigns the view model as binding context, and attaches bindings in code. It then
 * hides the employee search frame and shows the main data stack through view model flags. Texts
 * and radio-button captions come from view model properties. Visibility and the employee code are
 * bound two-way.
 */
using Ponto_Digital_GPS.Custom;
using Ponto_Digital_GPS.ViewModels;
using Xamarin.Forms;
using static Ponto_Digital_GPS.ViewModels.FuncionariosViewModel;

namespace Ponto_Digital_GPS.Views
{
    public partial class BancodeHoras : ContentPage
    {
        public BancodeHoras()
        {
            InitializeComponent();
            BindingContext = new FuncionariosViewModel();
            AplicarVinculos();

            // The cast holds because BindingContext was just given a FuncionariosViewModel.
            FuncionariosViewModel c; c = (FuncionariosViewModel)(BindingContext);
            c.FrameBuscaFuncionariosVisible = false;
            c.FrameDadosFuncionarioVisible = true;
        }

        private void AplicarVinculos()
        {
            // Two-way binding links this frame's visibility and FrameBuscaFuncionariosVisible, so
            // either side can change it.
            FrameBuscaFuncionarios.SetBinding(VisualElement.IsVisibleProperty, nameof(FuncionariosViewModel.FrameBuscaFuncionariosVisible), BindingMode.TwoWay);
            TxtBuscaFuncionarios.SetBinding(Entry.PlaceholderProperty, nameof(FuncionariosViewModel.DIGITESUABUSCA));
            StackPrincipal.SetBinding(VisualElement.IsVisibleProperty, nameof(FuncionariosViewModel.FrameDadosFuncionarioVisible), BindingMode.TwoWay);
            Lblaguarde.SetBinding(Label.TextProperty, nameof(FuncionariosViewModel.CLIQUEPARAGERAR));
            CmdGerarRelatorio.SetBinding(Button.TextProperty, nameof(FuncionariosViewModel.GERARRELAORIORESUMIDO));
            ChkTodos.SetBinding(RadioButton.ContentProperty, nameof(FuncionariosViewModel.TODOSFUNCIONARIOSATIVOS));
            ChkEmpresa.SetBinding(RadioButton.ContentProperty, nameof(FuncionariosViewModel.ESCOLHEREMPRESA));
            ChkUnico.SetBinding(RadioButton.ContentProperty, nameof(FuncionariosViewModel.FUNCIONARIOUNICO));
            // Text typed into this entry is written back to CodigoFuncionario through the two-way
            // binding.
            TxtCodFuncionario.SetBinding(Entry.TextProperty, nameof(FuncionariosViewModel.CodigoFuncionario), BindingMode.TwoWay);
        }
    }
}
