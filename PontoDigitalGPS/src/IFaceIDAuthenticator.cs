/*
 * Declares a parameterless asynchronous authentication returning a success flag paired with error
 * text.
 */
using System.Threading.Tasks;

namespace Ponto_Digital_GPS
{
    public interface IFaceIDAuthenticator
    {
        Task<(bool Success, string Error)> AuthenticateAsync();
    }
}
