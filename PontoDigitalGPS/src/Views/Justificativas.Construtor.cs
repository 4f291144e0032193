/*
 * Constructs the justifications page: builds its controls in code, then hides the navigation bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SkiaSharp;
using ZXing;
using Newtonsoft.Json;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ViewModels;
using FluentFTP;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Newtonsoft.Json.Linq;
using MySqlConnector;
using SQLite;

namespace Ponto_Digital_GPS.Views
{
    public partial class Justificativas : ContentPage
    {
        public Justificativas()
        {
            // Builds every control and sets the JustificativasViewModel binding context, so it
            // must run before any control field is used.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);                        
        }
    }
}
