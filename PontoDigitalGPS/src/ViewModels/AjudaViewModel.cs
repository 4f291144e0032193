/*
 * View model handed to FuncoesAi.NavegarParaPaginaAjuda when the help page is opened.
 */
namespace Ponto_Digital_GPS.ViewModels
{
    public class AjudaViewModel : BaseViewModel
    {
        public AjudaViewModel()
        {
            Title = "Ajuda";
        }
    }
}
