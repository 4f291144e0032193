using Ponto_Digital_GPS.Class;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ViewModels;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Funcionarios : ContentPage
    {
    }
}
