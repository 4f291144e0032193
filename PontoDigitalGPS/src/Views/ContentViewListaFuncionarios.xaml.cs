/*
 * Builds the employee list panel from its compiled XAML, and its binding context must be supplied
 * from outside.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ViewModels;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContentViewListaFuncionarios : ContentView
    {
        public ContentViewListaFuncionarios()
        {
            // Without this call, none of the controls or bindings declared in XAML exist.
            InitializeComponent();
        }
    }
}
