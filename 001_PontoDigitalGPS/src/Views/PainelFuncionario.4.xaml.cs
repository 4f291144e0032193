using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Net.Mobile.Forms;
using System.Threading.Tasks;


using Ponto_Digital_GPS.Servicos;
using Ponto_Digital_GPS.Models;
using Plugin.Media.Abstractions;
using Ponto_Digital_GPS.ViewModels;
using Plugin.Fingerprint;
using System.Net;
using System.Diagnostics.CodeAnalysis;
using Dna;
using Ponto_Digital_GPS.Controls;
using QRCoder;
using RestSharp;
using Newtonsoft.Json;
using System.Device.Location;
using SQLite;
using static Ponto_Digital_GPS.Servicos.Funcoes.CntextMenu;
using static System.Net.WebRequestMethods;


namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PainelFuncionario : ContentPage
    {


        internal static async Task VerificarPontosOffline()
        {
            
            await FuncoesXm.VerificaMarcacoesOffline(false);

        }
    }
}
