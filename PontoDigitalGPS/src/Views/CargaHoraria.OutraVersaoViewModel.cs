/*
 * Builds the page's XAML-defined layout, then binds it to a new CargaHorariaViewModel created for
 * each page instance.
 */
using Ponto_Digital_GPS.ViewModels;
using Xamarin.Forms;

namespace Ponto_Digital_GPS.Views
{
    public partial class CargaHoraria : ContentPage
    {
        public CargaHoraria()
        {
            InitializeComponent();
            BindingContext = new CargaHorariaViewModel();
        }


        
    }
}
