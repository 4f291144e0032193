/*
 * View model of the page header (Views/Cabecalho_Principal.xaml binds Title): the app name.
 */
namespace Ponto_Digital_GPS.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        public AboutViewModel()
        {
            Title = App.Globais.NomeAplicativo;
        }
    }
}
