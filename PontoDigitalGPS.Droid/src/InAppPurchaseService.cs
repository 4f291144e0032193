/*
 * Handles Google Play subscription purchase, status and price lookups through Plugin.InAppBilling,
 * registered as the Xamarin.Forms dependency for IInAppPurchaseService. Each method creates its
 * own InAppBillingImplementation, connects, makes one store request and disconnects in finally, so
 * no connection outlives a call. After a purchase, PurchaseSubscriptionAsync hands its details to
 * DadosAssinaturas. When that record is accepted, it picks a base code from
 * RetornaCodigoBasevia_Email_Clientesuso or else from Clientesuso.Retorna_Menor_Base_Dados_Vazia,
 * applies the purchase to it, activates the subscription on the device and sends a notification
 * e-mail for each outcome.
 */
using Android.Widget;
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Droid;
using Ponto_Digital_GPS.Models;
using Plugin.InAppBilling;
using System;
using System.Linq;
using System.Net.Mail;
using System.Threading.Tasks;
using Xamarin.Forms;
using static Android.Content.ClipData;


[assembly: Xamarin.Forms.Dependency(typeof(InAppPurchaseService))]
namespace Ponto_Digital_GPS.Droid
{
    public partial class InAppPurchaseService : IInAppPurchaseService
    {
        /// <summary>
        /// Returns false only when the connection fails, the store returns no purchase, or
        /// InAppBillingPurchaseException is thrown; every other completed purchase returns true,
        /// whatever happened while recording it. Other exception types are not caught and reach the
        /// caller after the disconnect.
        /// </summary>
        public async Task<bool> PurchaseSubscriptionAsync(string productId)
        {
            var billing = new InAppBillingImplementation();

            try
            {
                var connected = await billing.ConnectAsync(true);
                if (!connected)
                {
                    return false;
                }

                var purchase = await billing.PurchaseAsync(productId, ItemType.Subscription);

                if (purchase == null)
                {
                    return false;
                }

                // The purchase payload is used as the user's e-mail for every later lookup,
                // activation and message.
                string userEmail = purchase.Payload;

                var retorno = new ItemRetornoPagamentoEfetuado()
                {
                    Success = true,
                    UserEmail = userEmail,
                    IdPagamento = purchase.Id,
                    DataPagamentoUTC = purchase.TransactionDateUtc,
                    TokenPagamento = purchase.PurchaseToken,
                    IdProduto = purchase.ProductId
                };

                DadosAssinaturas dadosAssinaturas = new DadosAssinaturas();
                // The result is a string: numeric text takes the provisioning branch below,
                // anything else is shown to the user as a toast.
                var ret = dadosAssinaturas.GravarNovoPagamentoAssinatura(retorno, App.Globais.tipobase);

                if (IsNumeric(ret))
                {
                    // First choice is a base code matched by the purchase e-mail and product id; a
                    // value of 0 or less falls through to the Clientesuso lookup.
                    int codigobase = dadosAssinaturas.RetornaCodigoBasevia_Email_Clientesuso(retorno.UserEmail, retorno.IdProduto, App.Globais.tipobase);
                    if (codigobase > 0)
                    {
                        // When Alterar_Informacoes_Base_Vazia reports success the subscription is
                        // activated on the device for this e-mail. Either way, a notification
                        // e-mail records the payment id, the e-mail and the UTC payment time
                        // formatted as dd/MM/yyyy HH:mm:ss.
                        var rett = dadosAssinaturas.Alterar_Informacoes_Base_Vazia(codigobase, App.Globais.tipobase, retorno);
                        if (rett)
                        {
                            dadosAssinaturas.ATIVAR_ASSINATURA_NO_DISPOSITIVO(userEmail);
                            Utilitarios.EnviarEmailSMTPNAORESPONDA("BASE DE DADOS REATIVADA", "PROCEDIMENTO CONCLUIDO PARA A ASSINATURA NA  GOOGLE PLAY: IDPAGAMENTO:" + retorno.IdPagamento + Environment.NewLine + "EMAIL: " + retorno.UserEmail + Environment.NewLine + "Data e Hora:  " + retorno.DataPagamentoUTC.ToString("dd/MM/yyyy HH:mm:ss"), "suporte@empresa.example", false, null);
                        }
                        else
                        {
                            Utilitarios.EnviarEmailSMTPNAORESPONDA("PROBLEMA AO ALTERAR INFORMACOES", "FAVOR VERIFICAR A ASSINATURA NA  GOOGLE PLAY: IDPAGAMENTO:" + retorno.IdPagamento + Environment.NewLine + "EMAIL: " + retorno.UserEmail + Environment.NewLine + "Data e Hora:  " + retorno.DataPagamentoUTC.ToString("dd/MM/yyyy HH:mm:ss"), "suporte@empresa.example", false, null);
                        }
                    }
                    else
                    {
                        // Fallback: the connection string from FuncoesXm is passed to Clientesuso
                        // to obtain a base code for this tipobase.
                        string conexao = FuncoesXm.RetornaConexaoClienteUso();

                        Ponto_Digital_GPS.ClassesBD.Clientesuso clientesuso = new ClassesBD.Clientesuso();
                        codigobase = clientesuso.Retorna_Menor_Base_Dados_Vazia(App.Globais.tipobase, conexao);
                        if (codigobase > 0)
                        {
                            var rett = dadosAssinaturas.Alterar_Informacoes_Base_Vazia(codigobase, App.Globais.tipobase, retorno);
                            if (rett)
                            {
                                var codservico = 3;
                                // Awaited before activation, so the scripts have finished before
                                // ATIVAR_ASSINATURA_NO_DISPOSITIVO runs; their result does not
                                // change the path taken.
                                var ret1 = await dadosAssinaturas.ExecutarScriptsBaseDeDados(9, retorno.UserEmail, Convert.ToInt32(codservico), retorno.UserEmail, App.Globais.tipobase);
                                dadosAssinaturas.ATIVAR_ASSINATURA_NO_DISPOSITIVO(userEmail);
                                Utilitarios.EnviarEmailSMTPNAORESPONDA("NOVA BASE DE DADOS ABERTA", "PROCEDIMENTO CONCLUIDO PARA A ASSINATURA NA  GOOGLE PLAY: IDPAGAMENTO:" + retorno.IdPagamento + Environment.NewLine + "EMAIL: " + retorno.UserEmail + Environment.NewLine + "Data e Hora:  " + retorno.DataPagamentoUTC.ToString("dd/MM/yyyy HH:mm:ss"), "suporte@empresa.example", false, null);
                            }
                            else
                            {
                                Utilitarios.EnviarEmailSMTPNAORESPONDA("PROBLEMA AO ALTERAR INFORMACOES", "FAVOR VERIFICAR A ASSINATURA NA  GOOGLE PLAY: IDPAGAMENTO:" + retorno.IdPagamento + Environment.NewLine + "EMAIL: " + retorno.UserEmail + Environment.NewLine + "Data e Hora:  " + retorno.DataPagamentoUTC.ToString("dd/MM/yyyy HH:mm:ss"), "suporte@empresa.example", false, null);
                            }
                        }
                        else
                        {
                            // No base code above 0 was returned, so nothing is activated, and the
                            // e-mail asks for a base to be opened and configured for the customer.
                            Utilitarios.EnviarEmailSMTPNAORESPONDA("PROBLEMA AO ABRIR NOVA BASE", "ABRIR E CONFIGURAR BASE DE DADOS PARA O CLIENTE!" + Environment.NewLine + "FAVOR VERIFICAR A ASSINATURA NA  GOOGLE PLAY: IDPAGAMENTO:" + retorno.IdPagamento + Environment.NewLine + "EMAIL: " + retorno.UserEmail + Environment.NewLine + "Data e Hora:  " + retorno.DataPagamentoUTC.ToString("dd/MM/yyyy HH:mm:ss"), "suporte@empresa.example", false, null);
                        }
                    }
                    return true;
                }
                else
                {
                    // Non-numeric text from GravarNovoPagamentoAssinatura is displayed as a long
                    // toast; the purchase itself still counts as made.
                    Toast.MakeText(Android.App.Application.Context, ret, ToastLength.Long).Show();
                    return true;
                }

            }
            catch (InAppBillingPurchaseException ex)
            {
                Console.WriteLine($"Erro ao efetuar a compra: {ex}");
                return false;
            }
            finally
            {
                // Runs on every exit, including when an uncaught exception propagates.
                await billing.DisconnectAsync();
            }
        }

        /// <summary>
        /// True only if the connection succeeds and some returned purchase has exactly this
        /// ProductId. A null list makes activeSubscription null, which fails the == true test, and
        /// any exception yields false.
        /// </summary>
        public async Task<bool> CheckSubscriptionStatusAsync(string productId, string IdPagamento)
        {
            var billing = new InAppBillingImplementation();

            try
            {
                var connected = await billing.ConnectAsync(true);
                if (!connected)
                {
                    return false;
                }

                var purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);
                var activeSubscription = purchases?.Any(p => p.ProductId == productId);

                if (activeSubscription == true)
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Erro ao verificar o status da assinatura: " + ex.Message);
                return false;
            }
            finally
            {
                await billing.DisconnectAsync();

            }
        }


        /// <summary>
        /// Unlike the ItemPrecoApp version, this queries the product as ItemType.InAppPurchase and
        /// returns the localized price parsed as a decimal.
        /// </summary>
        public async Task<decimal?> GetAppPriceAsync(string productId) 
        {
            var billing = new InAppBillingImplementation();

            try
            {
                var connected = await billing.ConnectAsync(true);
                if (!connected)
                {
                    // Mostrar mensagem de erro
                    Console.WriteLine("Não foi possível conectar ao serviço de faturamento.");
                    return null;
                }

                var items = await billing.GetProductInfoAsync(ItemType.InAppPurchase, new[] { productId });
                if (items == null || !items.Any())
                {
                    Console.WriteLine("Nenhum item retornado para o ID do produto.");
                    return null;
                }

                // Pegar o primeiro item da lista retornada
                var product = items.FirstOrDefault();

                if (product == null)
                {
                    Console.WriteLine("Produto não encontrado.");
                    return null;
                }

                // Usar LocalizedPrice para exibir o preço formatado
                string priceString = product.LocalizedPrice;

                // Converter o preço formatado para decimal
                if (decimal.TryParse(priceString, System.Globalization.NumberStyles.Currency, System.Globalization.CultureInfo.CurrentCulture, out var price))
                {
                    return price;
                }
                else
                {
                    Console.WriteLine("Não foi possível analisar o preço.");
                    return null;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Erro ao obter preço: " + ex.Message);
                return null;
            }
            finally
            {
                await billing.DisconnectAsync();

            }
        }
    }
}
