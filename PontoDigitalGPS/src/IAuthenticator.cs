/*
 * Declares an asynchronous authentication request that takes a reason text and yields true or
 * false.
 */
using System.Threading.Tasks;

namespace Ponto_Digital_GPS
{
    public interface IAuthenticator
    {
        Task<bool> AuthenticateAsync(string reason);
    }
}
