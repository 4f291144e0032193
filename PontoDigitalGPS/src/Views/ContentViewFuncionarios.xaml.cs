/*
 * Code-behind that only loads the compiled XAML, whose employee cards and select button bind to a
 * FuncionariosViewModel context.
 */

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContentViewFuncionarios : ContentView
    {
        public ContentViewFuncionarios()
        {
            // Builds the layout and sets the x:Name fields, so those names are null until this
            // runs.
            InitializeComponent();
        }

    }
}
