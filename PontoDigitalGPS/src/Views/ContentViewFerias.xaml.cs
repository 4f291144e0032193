/*
 * Code-behind whose constructor only builds the compiled XAML card layout; data and selection
 * arrive through bindings.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContentViewFerias : ContentView
    {
        public ContentViewFerias()
        {
            // Named elements such as ListaItemsFerias are assigned here, so they are null before
            // this call.
            InitializeComponent();
        }
    }
}
