/*
 * Reads a subscription's price from Google Play through Plugin.InAppBilling and is registered as
 * the Xamarin.Forms dependency for IInAppSignInService. GetAppPriceAsync connects and requests
 * product info of type Subscription for the single id. It returns an ItemPrecoApp carrying the
 * currency code and the store's localized price text. A failed connection, an empty result or any
 * exception gives null.
 */
using Plugin.InAppBilling;
using Ponto_Digital_GPS.Droid;
using Ponto_Digital_GPS.Models;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;


[assembly: Xamarin.Forms.Dependency(typeof(IInAppSignInServiceAndroid))]
namespace Ponto_Digital_GPS.Droid
{
    public class IInAppSignInServiceAndroid : IInAppSignInService
    {
        /// <summary>
        /// Explicit interface implementation, so callers must hold an IInAppSignInService reference
        /// to call it.
        /// </summary>
        async Task<ItemPrecoApp> IInAppSignInService.GetAppPriceAsync(string productId)
        {
            var tcs = new TaskCompletionSource<ItemPrecoApp>();

            var billing = CrossInAppBilling.Current;

            try
            {
                var connected = await billing.ConnectAsync(true);
                if (!connected)
                {
                    System.Console.WriteLine("Não foi possível conectar ao serviço de faturamento.");
                    return null;
                }

                var items = await billing.GetProductInfoAsync(ItemType.Subscription, new[] { productId });
                if (items == null || !items.Any())
                {
                    System.Console.WriteLine("Nenhum item retornado para o ID do produto.");
                    return null;
                }

                var product = items.FirstOrDefault();

                if (product == null)
                {
                    System.Console.WriteLine("Produto não encontrado.");
                    return null;
                }

                string price = product.CurrencyCode + " " + product.LocalizedPrice;

                var itemPreco = new ItemPrecoApp();
                itemPreco.moeda = product.CurrencyCode.ToString();
                itemPreco.valor = product.LocalizedPrice.ToString();

                // The source is completed before it is awaited, so the await returns immediately
                // with itemPreco.
                tcs.SetResult(itemPreco);
                return await tcs.Task;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Erro ao obter preço: " + ex.Message);
                return null;
            }
            finally
            {
                // Runs on each exit path, including the early null returns and the exception path,
                // so the billing connection is closed after every connect attempt.
                await billing.DisconnectAsync();

            }
            return null;
        }

        public Task<string> SignInWithAppleAsync()
        {

            return null;

        }

      
    }
}
