using Ponto_Digital_GPS.ViewModels;
using Ponto_Digital_GPS.Repositorio;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ponto_Digital_GPS.Controls;
using Ponto_Digital_GPS.Models;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PainelFuncionario : ContentPage
    {
       
    }
}
