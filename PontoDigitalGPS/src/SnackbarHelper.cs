/*
 * Shows a short message at the bottom of the current page through the page's CustomSnackbar
 * (x:Name "Snackbar", as in PainelFuncionario.xaml). Pages without one get the message through the
 * platform's IMessage toast instead.
 */
using System.Linq;
using System.Threading.Tasks;
using Ponto_Digital_GPS.Controls;
using Xamarin.Forms;

namespace Ponto_Digital_GPS
{
    public static class SnackbarHelper
    {
        public static async Task ShowAsync(string message, int duration = 3000)
        {
            Page pagina = PaginaAtual();
            CustomSnackbar snackbar = pagina?.FindByName<CustomSnackbar>("Snackbar");
            if (snackbar != null)
            {
                await snackbar.Show(message, duration);
                return;
            }
            IMessage mensagem = DependencyService.Get<IMessage>();
            if (duration > 2000)
                mensagem?.LongAlert(message);
            else
                mensagem?.ShortAlert(message);
        }

        static Page PaginaAtual()
        {
            Page pagina = Application.Current?.MainPage;
            if (pagina is Shell shell)
            {
                pagina = shell.CurrentPage ?? pagina;
            }
            if (pagina?.Navigation?.ModalStack?.Count > 0)
            {
                pagina = pagina.Navigation.ModalStack.Last();
            }
            else if (pagina?.Navigation?.NavigationStack?.Count > 0)
            {
                pagina = pagina.Navigation.NavigationStack.Last() ?? pagina;
            }
            if (pagina is NavigationPage navegacao)
            {
                pagina = navegacao.CurrentPage;
            }
            return pagina;
        }
    }
}
