/*
 * Builds the logo-and-title header from its XAML, whose own TradutorViewModel supplies the title
 * through PONTODIGITAL.
 */
using Ponto_Digital_GPS.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class ContentViewLogoPonto : ContentView
    {
        public ContentViewLogoPonto()
        {
            // Loads the XAML, which sets the binding context and binds the title label.
            InitializeComponent();
            
        }
    }
}
