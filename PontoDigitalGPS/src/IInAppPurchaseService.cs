/*
 * Declares an asynchronous subscription purchase by product id and a status check by product and
 * payment id, both yielding a bool.
 */
using System.Threading.Tasks;

namespace Ponto_Digital_GPS
{
    public interface IInAppPurchaseService
    {
        Task<bool> PurchaseSubscriptionAsync(string productId);

        Task<bool> CheckSubscriptionStatusAsync(string productId, string IdPagamento);
    }
}
