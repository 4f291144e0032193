/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time; it holds three public
 * string fields.
 */
namespace Ponto_Digital_GPS.Views {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    using System.Net.Http;
    using System.Net.Http.Json;
    using Newtonsoft.Json;
    using FluentFTP;
    using Ponto_Digital_GPS.Models;
    using Ponto_Digital_GPS.Data;
    using Ponto_Digital_GPS.ViewModels;
    using Xamarin.Essentials;
    using SkiaSharp;
    using Plugin.Fingerprint.Abstractions;
using Ponto_Digital_GPS.Resources;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BancodeHoras : ContentPage
    {
        /// <summary>
        /// Coordinates are kept as text and start empty rather than null.
        /// </summary>
        public string Latitude = "";
        public string Longitude = "";
        /// <summary>
        /// Unlike the coordinates, this field starts null.
        /// </summary>
        public string _caminho;
        public BancodeHoras()
        {
            // Builds the controls from the XAML, so named controls are null until this runs.
            InitializeComponent();
        }
    }
}
