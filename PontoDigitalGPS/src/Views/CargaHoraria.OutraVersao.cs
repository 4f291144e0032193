/*
 * Part of a Xamarin.Forms content page compiled from XAML; this part's constructor only builds the
 * page's controls.
 */
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ViewModels;
using Ponto_Digital_GPS.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CargaHoraria : ContentPage
    {
        public CargaHoraria()
        {
            // Creates the XAML-declared controls, which stay null until this runs.
            InitializeComponent();
        }
    }
}
