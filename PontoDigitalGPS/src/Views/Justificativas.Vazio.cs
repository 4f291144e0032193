using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ponto_Digital_GPS.ViewModels;
using Ponto_Digital_GPS.Views;
using Ponto_Digital_GPS.Classes;
using Xamarin.Essentials;
using Ponto_Digital_GPS.Models;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using MySqlConnector;
using FluentFTP;



using ZXing.Net.Mobile.Forms;
using Ponto_Digital_GPS.Services.Database;
using Ponto_Digital_GPS.Services;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Justificativas : ContentPage
    {
    }
}
