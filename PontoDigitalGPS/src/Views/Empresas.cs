using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Empresas : ContentPage {
    }
}
