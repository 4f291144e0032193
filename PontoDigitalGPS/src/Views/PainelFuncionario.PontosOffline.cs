/*
 * Provides a static entry point that awaits FuncoesXm.VerificaMarcacoesOffline(false) to check
 * clock marks stored offline; the page's VerificaMarcacoesOffAsync simply wraps it.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Net.Mobile.Forms;
using System.Threading.Tasks;


using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ViewModels;
using Plugin.Fingerprint;
using System.Net;
using System.Diagnostics.CodeAnalysis;
using Ponto_Digital_GPS.Controls;
using QRCoder;
using Newtonsoft.Json;
using SQLite;
using static System.Net.WebRequestMethods;


namespace Ponto_Digital_GPS.Views
{
    public partial class PainelFuncionario : ContentPage
    {


        internal static async Task VerificarPontosOffline()
        {
            
            await FuncoesXm.VerificaMarcacoesOffline(false);

        }
    }
}
