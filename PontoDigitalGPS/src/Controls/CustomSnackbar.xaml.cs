/*
 * Shows a message by setting the label, revealing the view, fading the grid in, waiting, fading it
 * out and then hiding the view again.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomSnackbar : ContentView
    {
        public CustomSnackbar()
        {
            InitializeComponent();
        }

        public async Task Show(string message, int duration = 3000)
        {
            MessageLabel.Text = message;
            IsVisible = true;
            await SnackbarContainer.FadeTo(1, 250, Easing.CubicOut);
            // Callers awaiting Show resume after about duration plus 500 ms, so 3500 ms by
            // default.
            await Task.Delay(duration);
            await SnackbarContainer.FadeTo(0, 250, Easing.CubicIn);
            IsVisible = false;
        }
    }
}
