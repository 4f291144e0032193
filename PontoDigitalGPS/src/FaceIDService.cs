/*
 * Face authentication for the punch screens: forwards to the platform's IFaceIDAuthenticator.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Ponto_Digital_GPS
{
    /// <summary>
    /// Wraps the platform's IFaceIDAuthenticator and returns a success flag with an error text.
    /// </summary>
    public class FaceIDService
    {
        public async Task<(bool, string)> AuthenticateUserAsync()
        {
            IFaceIDAuthenticator autenticador = DependencyService.Get<IFaceIDAuthenticator>();
            // With no implementation registered on this platform, it answers false with a message
            // instead of throwing.
            if (autenticador == null)
            {
                return (false, "Reconhecimento facial não disponível neste aparelho.");
            }
            var (sucesso, erro) = await autenticador.AuthenticateAsync();
            return (sucesso, erro);
        }
    }
}
