/*
 * Reads an encoded QR code with the camera and uses its contents to set up the app's collection
 * mode for a company, and optionally for a single employee. OnAppearing asks for camera permission
 * and starts the scanner, and OnDisappearing stops it. Each scan result is handled on the main
 * thread. The handler decodes the text, splits it into company text, a date and a mode character,
 * rejects codes whose date is not today, and checks the company with FuncoesXm. On success it
 * writes Preferences and App.Globais and navigates. The paginaVisivel field decides whether the
 * scanner restarts after a result.
 */
using System;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.Services;
using Ponto_Digital_GPS.ViewModels;
using ZXing.Net.Mobile.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QRCODE : ContentPage
    {
        /// <summary>
        /// Set true in OnAppearing and false in OnDisappearing; the scan handler reads it so the
        /// scanner is not restarted after the page has been left, for example after the push to
        /// PainelFuncionario.
        /// </summary>
        private bool paginaVisivel;

        public QRCODE()
        {
            InitializeComponent();

            Lblinfoqrcode.IsVisible = true;
        }

       
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            paginaVisivel = true;

            // The current permission is checked first so the system prompt only appears when
            // access is not yet granted; if the user refuses, the scanner stays off until the page
            // appears again.
            var status = await Permissions.CheckStatusAsync<Permissions.Camera>();
            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.Camera>();
            }
            if (status == PermissionStatus.Granted)
            {
                scannerView.IsVisible = true;
                scannerView.IsAnalyzing = true;
                scannerView.IsScanning = true;
            }
            else
            {
                await DisplayAlert("Permissão necessária", "É necessário permitir acesso à câmera para escanear o QRCode.", "OK");
            }
            
        }
        protected override void OnDisappearing()
        {
            paginaVisivel = false;
            // Stopping analysis here means a result arriving after navigation does not keep the
            // camera running on a hidden page.
            scannerView.IsScanning = false;
            scannerView.IsAnalyzing = false;
            base.OnDisappearing();
        }

        private void Handle_OnScanResult(ZXing.Result result)
        {
            // Scanning and analysis stop first so that further frames do not fire the handler
            // again while this result is awaited.
            Device.BeginInvokeOnMainThread(async () =>
            {
                scannerView.IsAnalyzing = false;
                scannerView.IsScanning = false;

                try
                {
                    // A null result or a non-QR format skips all processing, and the finally block
                    // restarts the scanner.
                    if(result?.BarcodeFormat == ZXing.BarcodeFormat.QR_CODE)
                    {
                        string QRCodeLido = result.Text;

                        try
                        {
                            QRCodeLido = ClsTripleDES.Decrypt(QRCodeLido);

                            // The decoded text is taken as company text, then "[", a 10-character
                            // date, then "|", a mode character and an optional employee number.
                            // For example, "X[dd/MM/yyyy|2123" gives Nomeemp "X", tipomodo "2" and
                            // numerofuncionario "123". If "[" is missing, IndexOf returns -1 and
                            // Substring throws, which the inner catch reports as an invalid code.
                            int posicao = QRCodeLido.IndexOf("[");
                            int posicaotipomodo = QRCodeLido.IndexOf("|");
                            
                            string Nomeemp = QRCodeLido.Substring(0, posicao);
                            string cnpj = QRCodeLido.Substring(posicao + 1, 10);
                            string tipomodo = QRCodeLido.Substring(posicaotipomodo + 1, 1);

                            // The field named cnpj holds the date, not a company number. A
                            // mismatched format throws and lands in the inner catch.
                            DateTime DtCnpj = DateTime.ParseExact(cnpj, "dd/MM/yyyy", null);

                            // Only a code dated today is accepted. The early return still runs the
                            // finally block, so scanning resumes.
                            if (DtCnpj.Date != DateTime.Now.Date)
                            {
                                await SnackbarHelper.ShowAsync("QRCODE EXPIRADO!");
                                return;
                            }

                            string numerofuncionario = "";
                            int numerofuncionarioemint = 0;

                            if (tipomodo == "2")
                            {
                                //funcionario único
                                numerofuncionario = QRCodeLido.Substring(posicaotipomodo + 2);

                                // A non-numeric suffix leaves numerofuncionarioemint at 0, so the
                                // single-employee branch below is skipped and the code falls
                                // through to the plain PopToRootAsync.
                                if(FuncoesXm.IsNumeric(numerofuncionario))
                                {
                                    numerofuncionarioemint = Convert.ToInt32(numerofuncionario);

                                    //MODO PRA IDENTIFICAR UM FUNCIONÁRIO ÚNICO
                                    Preferences.Set("CODIGOFUNCIONARIO", numerofuncionarioemint.ToString());
                                    Preferences.Set("OPCOESValornumerico", numerofuncionarioemint.ToString());
                                    App.Globais.CodigoFuncionarioColeta = numerofuncionarioemint;
                                    App.Globais.CodigoFuncionarioemTela = numerofuncionarioemint;
                                }
                            }


                            if(Nomeemp == "00.000.000/0000-00")
                            {
                                await SnackbarHelper.ShowAsync("PERMITIDO APENAS NO MODO PREMIUM!\nSEJA PREMIUM!");
                            }
                            else
                            {
                                // Nothing company-related is saved until this server-side status
                                // check passes.
                                if(await FuncoesXm.VerificarStatusEmpregadorAsync(Nomeemp, true))
                                {
                                    Preferences.Set("CLIENTECNPJ", Nomeemp);
                                    App.Globais.ConexaoClienteCNPJ = Nomeemp;
                                    App.Globais.Premium = true;

                                    Preferences.Set("TIPOMODOCOLETA", tipomodo);

                                    // An 18-character value gets a leading zero, so "CNPJTexto01"
                                    // holds 19 characters in that case.
                                    if(Nomeemp.Length == 18)
                                    {
                                        Nomeemp = "0" + Nomeemp;
                                    }
                                    
                                    Preferences.Set("CNPJTexto01", Nomeemp);
                                    Preferences.Set("CNPJTexto02", App.Globais.RazaoSocialEmpresa);

                                    //MODO QRCODE
                                    App.Globais.AtivacaoQRCODE = true;

                                    // This branch runs only when mode "2" supplied a positive
                                    // numeric employee; it also needs mode "2" to have been read
                                    // above.
                                    if (numerofuncionarioemint > 0)
                                    {
                                        //MODO PRA IDENTIFICAR UM FUNCIONÁRIO ÚNICO
                                        Preferences.Set("OPCOESTexto02", "2");
                                        FuncoesXm.RestaurarConfiguracoesdoServidor();
                                        Preferences.Set("OPCOESValorboolean", "True");
                                        App.Globais.ModoFuncionamento = 1;
                                        //TIPO DE MODO USUÀRIO ÚNICO

                                        DependencyService.Get<IMessage>().ShortAlert("MODO FUNCIONÁRIO ÚNICO HABILITADO!");

                                        App.Globais.CodigoUsuarioLogado = 0;
                                        // The stack is popped to the root before the menu message
                                        // is sent and PainelFuncionario is pushed, so the panel
                                        // ends up directly on top of the root page.
                                        await Navigation.PopToRootAsync();

                                        MessagingCenter.Send(Application.Current as App, "MENUFUNCIONARIOUNICO", "");

                                        await Navigation.PushAsync(new PainelFuncionario());
                                    }
                                    else
                                    {
                                        //MODO INDEX
                                        await Navigation.PopToRootAsync();
                                    }
                                }
                                else
                                {
                                    await SnackbarHelper.ShowAsync("ATIVAÇÃO NÃO APROVADA!\nCNPJ: " + Nomeemp);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The label keeps this text after the snackbar closes, so the user
                            // still sees that the last code was rejected.
                            Lblinfoqrcode.Text = "QRCODE INVÁLIDO! TENTE NOVAMENTE!";
                            await SnackbarHelper.ShowAsync("QRCODE INVÁLIDO!\n" + ex.Message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    await SnackbarHelper.ShowAsync("ERRO NA LEITURA DO QRCODE!\n" + ex.Message);
                }
                finally
                {
                    // The scanner restarts only while the page is still shown, which covers both
                    // rejected codes and successful paths that did not navigate away.
                    if (paginaVisivel)
                    {
                        scannerView.IsAnalyzing = true;
                        scannerView.IsScanning = true;
                    }
                }
                
            });
        }
    }
}
