/*
 * Holds the page's itemSelecionado field, an ItemFerias reference that starts as null.
 */
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ViewModels;
using Ponto_Digital_GPS.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    public partial class Ferias : ContentPage
    {
        ItemFerias itemSelecionado = null;
    }
}
