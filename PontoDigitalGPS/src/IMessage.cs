/*
 * Declares long and short text alerts; DadosUsuariosMono resolves an implementation through
 * DependencyService and calls ShortAlert.
 */
namespace Ponto_Digital_GPS
{
    public interface IMessage
    {
        void LongAlert(string message);
        void ShortAlert(string message);
    }
}
