/*
 * Declares asynchronous retrieval of an ItemPrecoApp for a product id, and an Apple sign-in that
 * yields a string.
 */
using System.Threading.Tasks;

using Ponto_Digital_GPS.Models;

namespace Ponto_Digital_GPS
{
    public interface IInAppSignInService
    {
        Task<ItemPrecoApp> GetAppPriceAsync(string productId);

        Task<string> SignInWithAppleAsync();
    }
}
