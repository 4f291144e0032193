/*
 * Code-behind for a content view whose XAML builds one labelled stack layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CameraPreview : ContentView
    {
        public CameraPreview()
        {
            // Loads the paired XAML content; without this call the view renders empty.
            InitializeComponent();
        }
    }
}
