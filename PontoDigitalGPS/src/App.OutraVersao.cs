/*
 * Sets up the main page and its colors, then on start runs Pontointerno on its own thread, pushes
 * AbasFuncionario and starts GPS updates on a thread-pool task tied to a shared cancellation
 * source. Static helpers check whether a coordinate lies within a radius of a place, and show an
 * alert when the version API reports false.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ponto_Digital_GPS.Views;
using Ponto_Digital_GPS.Servicos;
using System.Windows;
using ZXing.Net.Mobile.Forms;
using Plugin.Media;
using ZXing;
using Ponto_Digital_GPS.Models;
using Plugin.Media.Abstractions;
using System.Threading.Tasks;
using Ponto_Digital_GPS.ViewModels;
using System.Threading;
using Plugin.Fingerprint;
using Ponto_Digital_GPS.Controls;
using System.Device.Location;
using Plugin.LocalNotification;

namespace Ponto_Digital_GPS
{
    public partial class App : Application
    {
        /// <summary>
        /// Computed once, when the class is first used.
        /// </summary>
        public static string PATHLOCAL = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        /// <summary>
        /// Its token goes both to Task.Run and to LocalizacaoGps, so cancelling it can stop the GPS
        /// task before it starts.
        /// </summary>
        public CancellationTokenSource AtualizarGPStokenSource = new CancellationTokenSource();


        public void TokenCancela(string token)
        {

        }


        public static void FormatarEntry(Entry entrada, EntryFormatter entradaformatada)
        {


        }

        public App()
        {
            InitializeComponent();

            // OnStart pushes onto MainPage.Navigation, so MainPage must be set here first.
            MainPage = new MainPage();
            Cores.FormatarCores(this);

        }

        protected override void OnStart()
        {
            Thread thread = new Thread(() => Pontointerno());
            thread.Start();


            // Not awaited, so OnStart moves on to AtualizarGPS without waiting for navigation.
            MainPage.Navigation.PushAsync(new AbasFuncionario());  


            AtualizarGPS();
        }

        

        public static void Pontointerno()
        {
            
        }



        public void AtualizarGPS()
        {

            TokenCancela("ATUALIZARGPS");


            Task.Run(() => FuncoesXm.LocalizacaoGps(AtualizarGPStokenSource.Token), AtualizarGPStokenSource.Token);
           
        }


        public static bool IntoPontoPlace(double lat1, double lon1, Place place, int meters)
        {
            var sCoord = new GeoCoordinate(lat1, lon1);
            var eCoord = new GeoCoordinate(place.Geolocation.Latitude, place.Geolocation.Longitude);

            // GetDistanceTo gives meters as a double, and the cast truncates: 100.9 m becomes 100,
            // which passes a 100 m limit.
            int Metros = (int)sCoord.GetDistanceTo(eCoord);

            // The limit is inclusive.
            if ((Metros <= meters))
                return true;

            return false;
        }

        public static Action<double, double> changed;

        protected override void OnSleep()
        {

        }

        protected override void OnResume()
        {

        }


        public static void DispCamera()
        {
            VerificaCameradefrente();
        }


        public static async Task VerificarAtualizacaoApp()
        {

            // False means an update is available.
            bool versao = await APIVersao.AppVersao().ConfigureAwait(true);

            if (!versao)
            {
                // DisplayAlert touches the UI, so it is sent to the main thread.
                Device.BeginInvokeOnMainThread(async () =>
                {

                    await Current.MainPage.DisplayAlert("Possui uma atualização - Ponto Digital GPS",
                                                        "Através do link:" + Environment.NewLine + "www.appdownload.example/download/app",
                                                        "Ok");
                });

            }

        }

    }
}
