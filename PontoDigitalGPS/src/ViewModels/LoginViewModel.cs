/*
 * View model handed to FuncoesAi.NavegarParaPaginaPrincipal when the main menu (LoginPage) is opened.
 */
namespace Ponto_Digital_GPS.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        public LoginViewModel()
        {
            Title = App.Globais.NomeAplicativo;
        }
    }
}
