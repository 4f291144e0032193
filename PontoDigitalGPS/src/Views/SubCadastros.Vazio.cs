using Ponto_Digital_GPS.Conexoes;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubCadastros : ContentPage
    {        
    }
}
