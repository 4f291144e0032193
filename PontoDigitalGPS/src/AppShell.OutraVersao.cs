/*
 * Builds the app's Shell from its XAML and binds it to ShellViewModel.Current.
 */
using Ponto_Digital_GPS.ViewModels;
using Ponto_Digital_GPS.Views;
using Ponto_Digital_GPS.Repositorio;
using Ponto_Digital_GPS.Services;
using Ponto_Digital_GPS.Models;
using Xamarin.Forms;
using Ponto_Digital_GPS.Servicos.Services;

namespace Ponto_Digital_GPS
{
    public partial class AppShell : Xamarin.Forms.Shell
    {
        public AppShell()
        {
            InitializeComponent();
            // Shell XAML bindings resolve against this object unless an element sets its own
            // BindingContext.
            BindingContext = ShellViewModel.Current;
        }
    }
}
