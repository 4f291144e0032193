/*
 * Handles the clock-in panel's input paths. A typed or scanned barcode, a Face ID check, a QR code
 * or a device biometric prompt each turn into an employee code in _viewModel.CodigoFuncionario,
 * and each then calls RealizaMarcacao(true). Barcode lookups use the local database for
 * non-premium installs or when there is no internet, and the remote source otherwise. After a
 * mark, Picfoto_ClickedAsync can capture a photo, rotate it, halve its size and recompress it into
 * caminhofoto. Tempolimpatela then runs a one-second countdown that ends in ResetaItensdaTela,
 * which restores the frames and the prompt to match the biometric and barcode settings.
 */
using Newtonsoft.Json;
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.Services;
using Ponto_Digital_GPS.ViewModels;
using QRCoder;
using SkiaSharp;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using System.IO;
using Plugin.Fingerprint.Abstractions;
using Plugin.Fingerprint;
using ZXing.Mobile;

namespace Ponto_Digital_GPS.Views
{
    public partial class PainelFuncionario : ContentPage
    {
        /// <summary>
        /// Captures a photo and writes a processed JPEG to the cache directory, storing its path in
        /// caminhofoto for RealizaMarcacao to upload, copy and preview. Returns true only when a
        /// photo was taken and saved. A cancelled capture or any exception clears caminhofoto and
        /// returns false. The codigobusca argument is not read here.
        /// </summary>
        private async Task<bool> Picfoto_ClickedAsync(int codigobusca)
        {
            try
            {
                // The platform name is upper-cased below to decide whether the captured image is
                // rotated.
                var plataforma = DeviceInfo.Platform.ToString();
                var photo = await MediaPicker.CapturePhotoAsync(new MediaPickerOptions
                {
                    Title = "Capture sua foto"
                });

                if (photo != null)
                {
                    var fullPath = photo.FullPath; // Caminho absoluto da foto original
                    // Ler os dados da imagem original
                    using (var photoStream = await photo.OpenReadAsync())
                    {
                        using (var image = SKBitmap.Decode(photoStream))
                        {
                            // Starts as the decoded bitmap itself and is replaced by a rotated
                            // copy on mobile, which is why only that copy is disposed further
                            // down.
                            var bmpViewImagem = image;

                            // Corrige a rotação p/ em Android e IOS
                            if (plataforma.ToUpper() == "IOS" || plataforma.ToUpper() == "ANDROID")
                            {
                                // Width and height are swapped so that the rotated image fits: a
                                // 4000x3000 capture gets a 3000x4000 canvas.
                                bmpViewImagem = new SKBitmap(image.Height, image.Width);
                                using (var surface = new SKCanvas(bmpViewImagem))
                                {
                                    // Translating by the new width before the 90-degree clockwise
                                    // rotation puts the drawn image inside the canvas rather than
                                    // at negative x coordinates.
                                    surface.Translate(bmpViewImagem.Width, 0);
                                    surface.RotateDegrees(90);
                                    surface.DrawBitmap(image, 0, 0);
                                }
                            }

                            // Redimensionar e reduzir a qualidade
                            using (var resizedBitmap = bmpViewImagem.Resize(new SKImageInfo(bmpViewImagem.Width / 2, bmpViewImagem.Height / 2), SKFilterQuality.Medium))
                            using (var resizedImage = SKImage.FromBitmap(resizedBitmap))
                            {
                                // The bitmap encoded here was resized to half of each dimension,
                                // so a rotated 3000x4000 bitmap becomes 1500x2000 before the JPEG
                                // is written at quality 75.
                                var encodedData = resizedImage.Encode(SKEncodedImageFormat.Jpeg, 75); // 75% qualidade
                                // The time-and-date stamp gives each capture its own file name,
                                // down to the second, inside FileSystem.CacheDirectory.
                                var path = Path.Combine(FileSystem.CacheDirectory, "processed_photo" + DateTime.Now.ToString("HHmmssddMMyyyy") + ".jpg");

                                // encodedData is disposed once SaveTo has written it to the file
                                // stream.
                                using (encodedData)
                                using (var stream = File.OpenWrite(path))
                                {
                                    encodedData.SaveTo(stream);
                                }

                                // Shared field that RealizaMarcacao reads for the server upload,
                                // the local copy and the Picfoto preview.
                                caminhofoto = path;

                                Console.WriteLine("Foto tirada e processada: " + path);
                            }

                            // Only the rotated copy is disposed here; the original bitmap is
                            // disposed by its own using block.
                            if (bmpViewImagem != image)
                            {
                                bmpViewImagem.Dispose();
                            }
                        }
                    }


                    // Starts the on-screen countdown that brings the page back to its initial
                    // state.
                    Tempolimpatela();

                    return true;
                }
                else
                {
                    // Cancelling the camera leaves no photo path, so the caller gets false and
                    // skips upload and preview.
                    caminhofoto = "";
                    DependencyService.Get<IMessage>().ShortAlert("Foto Cancelada!");
                }
                return false;

            }
            catch (Exception ex)
            {
                // A failure in capture, decoding or writing ends here and is reported as false, so
                // RealizaMarcacao skips everything that depends on the photo.
                Console.WriteLine("Erro ao capturar foto: " + ex.Message);
                caminhofoto = "";
                DependencyService.Get<IMessage>().ShortAlert("Erro ao capturar foto! " + ex.Message);
                return false;
            }

        }


        /// <summary>
        /// Shows the countdown frame starting at "07" and spins the waiting image once for two
        /// seconds. It then ticks every second, lowering the label by one, and when the value
        /// reaches 1 or less it runs ResetaItensdaTela and stops. Starting from 07 that takes six
        /// ticks. Because the method is async void, callers continue without waiting for it.
        /// </summary>
        public async void Tempolimpatela() // Deixa o Aguarde na tela e depois retorna ao inicio
        {
            FrameContador.IsVisible = true;
            LblContador.Text = "07";

            // Awaited, so the one-second timer only starts after this two-second spin ends.
            await Imgaguardando2.RotateTo(360, 2000);
            // Setting rotation back to 0 lets the next RotateTo(360) animate a full turn again,
            // because the image would otherwise already be at 360.
            Imgaguardando2.Rotation = 0;

            Device.StartTimer(new TimeSpan(0, 0, 1), () =>
            {
                // Not awaited: the one-second spin runs alongside the tick.
                Imgaguardando2.RotateTo(360, 1000);
                // The label text itself is the counter: it is parsed, decreased by one and written
                // back.
                LblContador.Text = Convert.ToString(Convert.ToInt32(LblContador.Text) - 1);

                // Testing for 1 or less, rather than equality, also ends the countdown when the
                // cancel button has set the label to 0.
                if (Convert.ToInt32(LblContador.Text) <= 1)
                {

                    ResetaItensdaTela();
                    // Clears the IsBusy flag that RealizaMarcacao sets just before it starts this
                    // countdown.
                    IsBusy = false;
                    // Returning false stops Device.StartTimer; true keeps it ticking.
                    return false;
                }
                else
                {
                    return true;
                }


            });


        }
        /// <summary>
        /// Restores the idle state: prompt text, hidden countdown and result frames, an empty
        /// barcode field, and the mark button and barcode frame set from Habilitabiometria,
        /// Habilitacodigobarras and exibebarras. The if blocks at the end override the prompt text
        /// set first; with both settings off, the first text stays.
        /// </summary>
        private void ResetaItensdaTela()
        {
            LBLINFORMACOES.Text = "PONTO DIGITAL - COLETA DE PONTO";
            LblContador.Text = "07";
            FrameContador.IsVisible = false;
            Txtcodigobarras.Text = "";
            Txtcodigobarras.IsPassword = false;
            _viewModel.ImgPontoOFFLINE = false;


            if (Habilitabiometria)
            {
                _viewModel.FrameBotaoMarcaPontoVisible = true;
            }

            // With biometrics off, or with a default employee code of 1, the mark button is shown
            // as well, the same rule OnAppearing applies.
            if (!Habilitabiometria || App.Globais.CodigoFuncionarioColeta == 1) // SE NÃO TIVER FUNCIONARIO PADRÃO É EXIBIDO O BOTAÕ PRO USUARIO LER COM A ID
            {
                _viewModel.FrameBotaoMarcaPontoVisible = true;
            }


            // The barcode frame is shown only when exibebarras and the barcode setting are both
            // on, and it is hidden when exibebarras is off.
            if (exibebarras == true)
            {
                if (Habilitacodigobarras == true)
                {
                    _viewModel.FrameCodigoBarrasVisible = true;
                    // Focus places the cursor in the barcode field so the next code entered goes
                    // straight into it.
                    Txtcodigobarras.Focus();
                }
            }
            else
            {
                _viewModel.FrameCodigoBarrasVisible = false;
            }




            Framelocalizado.IsVisible = false;
            Imgaguardando.IsVisible = false;



            if (Habilitabiometria == true && Habilitacodigobarras == true)
            {
                LBLINFORMACOES.Text = "CLIQUE NO BOTÃO OU DIGITE O CÓDIGO DE BARRAS";
                _viewModel.FrameCodigoBarrasVisible = true;
                CmdMarcarPonto.IsEnabled = true;
            }
            if (Habilitabiometria == false && Habilitacodigobarras == true)
            {
                LBLINFORMACOES.Text = "DIGITE O CÓDIGO DE BARRAS";
                _viewModel.FrameCodigoBarrasVisible = true;
                CmdMarcarPonto.IsEnabled = true;
            }
            if (Habilitabiometria == true && Habilitacodigobarras == false)
            {
                LBLINFORMACOES.Text = "CLIQUE NO BOTÃO ABAIXO PARA MARCAR O PONTO";
                CmdMarcarPonto.IsEnabled = true;
            }




        }

        /// <summary>
        /// Loads a page under App.Globais.CaminhoWeb into webview1, passing latitude and longitude
        /// in the query string, and then shows the map frame. Failed loads are reported in
        /// webview1_Navigated.
        /// </summary>
        private void CaRRegaMapaMarcacao(string latitude, string longitude)
        {
            try
            {
                LBLINFORMACOES.Text = "GERANDO VISUALIZAÇÃO DA LOCALIZAÇÃO";

                // Culture-formatted coordinates can use a comma as the decimal separator; "-23,55"
                // becomes "-23.55" so that the query always carries point decimals.
                String url01 = App.Globais.CaminhoWeb + "plataformaX/geolocalor.htm?" + latitude.Replace(",", ".") + "=" + longitude.Replace(",", ".");

                webview1.Source = url01;

                // Exibe o Frame o com o Mapa
                Framemapa.IsVisible = true;

            }
            catch (Exception)
            {

                throw;
            }
        }
        /// <summary>
        /// Setting the label to 0 makes the running Tempolimpatela tick see a value of 1 or less
        /// and reset the screen on its next second.
        /// </summary>
        private void CmdCancelaContador_Clicked(object sender, EventArgs e)
        {
            LblContador.Text = "0";
        }

        /// <summary>
        /// NFC listening is stopped only when IniciaNFC has set App.Globais.PossuiNFC.
        /// </summary>
        private void ContentPage_Disappearing(object sender, System.EventArgs e)
        {

            if (App.Globais.PossuiNFC == true)
            {
                UnsubscribeEvents();
                Plugin.NFC.CrossNFC.Current.StopListening();
            }
        }


        /// <summary>
        /// Raised when the user confirms the entry in the barcode field.
        /// </summary>
        private void Txtcodigobarras_Completed(object sender, EventArgs e)
        {
            DigitacaoBarrasConcluida();
        }

        /// <summary>
        /// Resolves the barcode text to an employee and marks the point. Empty input only updates
        /// the prompt. If there is no match, or the employee is inactive, the method shows a
        /// message, starts the reset countdown, and clears and refocuses the field. Only the first
        /// match is used. Exceptions put their message in the info label.
        /// </summary>
        private void DigitacaoBarrasConcluida()
        {

            try
            {
                if (Txtcodigobarras.Text.Trim() == "")
                {
                    LBLINFORMACOES.Text = "DIGITE OU DIGITALIZE O CÓDIGO DE BARRAS" + Txtcodigobarras.Text.Trim();
                    return;
                }



                List<ItemFuncionarios> listaemp = new List<ItemFuncionarios>();

                // Non-premium installs always look in the local database; premium installs use the
                // remote source when connected and the local database otherwise.
                if (App.Globais.Premium == false)
                {
                    listaemp = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(0, "", Txtcodigobarras.Text.Trim(), 0, false, App.Globais.ConexaoClienteCNPJ);
                }
                else
                {

                    if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        DadosFuncionarios funcionarios = new DadosFuncionarios();
                        listaemp = funcionarios.RetornaDadosFuncionarios(0, "", Txtcodigobarras.Text.Trim(), "", false, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                    }
                    else
                    {
                        listaemp = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(0, "", Txtcodigobarras.Text.Trim(), 0, false, App.Globais.ConexaoClienteCNPJ);

                    }
                }

                if (listaemp == null || listaemp.Count == 0)
                {
                    if (App.Globais.Premium == false)
                    {
                        // For non-premium installs, an empty local employee table is told apart
                        // from a code that simply matched no one.
                        if (FuncoesDataBaseOffline.RetornaTotalFuncionarios_OFFLINE(App.Globais.ConexaoClienteCNPJ) == 0)
                        {
                            LBLINFORMACOES.Text = "CADASTRO DE FUNCIONÁRIOS VAZIO!";
                        }
                        else
                        {
                            LBLINFORMACOES.Text = "FUNCIONÁRIO NÃO LOCALIZADO!";
                        }
                    }
                    else
                    {
                        LBLINFORMACOES.Text = "FUNCIONÁRIO NÃO LOCALIZADO!";
                    }
                    Tempolimpatela();
                    Txtcodigobarras.Text = "";
                    Txtcodigobarras.Focus();
                    return;
                }

                // Only the first returned record is checked and used.
                if (listaemp[0].ativo == false)
                {
                    LBLINFORMACOES.Text = "FUNCIONÁRIO INATIVO! " + Environment.NewLine + listaemp[0].nome;

                    Tempolimpatela();
                    Txtcodigobarras.Text = "";
                    Txtcodigobarras.Focus();
                    return;
                }

                // The employee code travels through the view model, which is where RealizaMarcacao
                // reads it.
                _viewModel.CodigoFuncionario = listaemp[0].codigo;
                RealizaMarcacao(true);

            }
            catch (Exception ex)
            {
                LBLINFORMACOES.Text = ex.Message;
            }
        }

        /// <summary>
        /// Runs FaceIDService and, on success, continues through BiometriaReconhecida with the
        /// default collection employee. A failure that comes with a message shows that message. A
        /// failure without one shows a generic text and hides the waiting image.
        /// </summary>
        private async void Autenticar_com_FACEID()
        {
            var faceIDService = new FaceIDService();
            (bool isSuccess, string errorMessage) = await faceIDService.AuthenticateUserAsync();

            if (isSuccess)
            {
                // Autenticação bem-sucedida
                BiometriaReconhecida();
            }
            else
            {
                // Exibe a mensagem de erro
                if (errorMessage != null)
                {
                    LBLINFORMACOES.Text = "FALHA: " + errorMessage;
                }
                else
                {
                    LBLINFORMACOES.Text = "FACE NÃO RECONHECIDA!";
                    Imgaguardando.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Chooses the authentication path in a fixed order: Face ID, QR code, barcode only, the
        /// default employee without biometrics, and finally device biometrics. Face ID and QR code
        /// require App.Globais.CodigoFuncionarioColeta above 0, so with both enabled only Face ID
        /// runs. If no branch applies, the default employee is reported as not configured.
        /// </summary>
        private async void CmdMarcarPonto_Clicked(object sender, EventArgs e)
        {
            if (UsarFACEID == true && App.Globais.CodigoFuncionarioColeta > 0)
            {
                Autenticar_com_FACEID();
                return;
            }
            if (LERQRCODE == true && App.Globais.CodigoFuncionarioColeta > 0)
            {
                Autenticar_com_LEITURA_QRCODE();
                return;
            }

            // In barcode-only mode the button confirms the typed code, the same as pressing Enter
            // in the field.
            if (Habilitacodigobarras == true && Habilitabiometria == false)
            {
                DigitacaoBarrasConcluida();
                return;
            }

            // With no biometric check, the point is marked directly for the configured default
            // employee after a two-second spin.
            if (Habilitabiometria == false && App.Globais.CodigoFuncionarioColeta > 0) // FUNCIONARIO PADRÃO
            {
                LBLINFORMACOES.Text = "REALIZANDO MARCAÇÃO DE PONTO!";
                Imgaguardando.IsVisible = true;
                await Imgaguardando.RotateTo(360, 2000);
                Imgaguardando.Rotation = 0;
                _viewModel.CodigoFuncionario = App.Globais.CodigoFuncionarioColeta;
                RealizaMarcacao(true);
                return;
            }

            if (Habilitabiometria == true && App.Globais.CodigoFuncionarioColeta > 0) // FUNCIONARIO PADRÃO
            {


                var plataformaff = DeviceInfo.Platform.ToString();

                // UWP and Android use the platform IAuthenticator from DependencyService; every
                // other platform goes through the fingerprint plugin.
                if (plataformaff.ToUpper() == "UWP" || plataformaff.ToUpper() == "ANDROID")
                {
                    var authenticator = DependencyService.Get<IAuthenticator>();
                    bool authenticated = await authenticator.AuthenticateAsync("Autenticando...");

                    if (authenticated)
                    {
                        BiometriaReconhecida();
                    }
                    else
                    {
                        LBLINFORMACOES.Text = "BIOMETRIA NÃO RECONHECIDA!";
                    }
                }
                else
                {
                    var isAvailable = await CrossFingerprint.Current.IsAvailableAsync();

                    // When the plugin reports no sensor, the fingerprint image is hidden and
                    // nothing is marked.
                    if (!isAvailable)
                    {
                        CMDImageImpressao.IsVisible = false;
                        DependencyService.Get<IMessage>().ShortAlert("Leitura Biométrica não disponível!");
                        return;
                    }

                    var request = new AuthenticationRequestConfiguration("Authentication", "Authenticate access to your personal data");
                    var authResult = await CrossFingerprint.Current.AuthenticateAsync(request);

                    if (authResult.Authenticated == true)
                    {
                        BiometriaReconhecida();
                    }
                    else
                    {
                        LBLINFORMACOES.Text = "BIOMETRIA NÃO RECONHECIDA!";
                    }
                }



                return;
            }

            LBLINFORMACOES.Text = "FUNCIONÁRIO PADRÃO NÃO CONFIGURADO!";

        }

        /// <summary>
        /// Pushes a ZXing scanner page. On a result it pauses scanning, pops back on the main
        /// thread and passes any non-empty text to AutenticarUsuario. The result handler is
        /// attached after PushAsync has completed. Exceptions during setup or navigation are shown
        /// in an alert.
        /// </summary>
        private async void Autenticar_com_LEITURA_QRCODE()
        {
            // Configuração do Scanner
            ZXing.Net.Mobile.Forms.ZXingScannerPage scanner;

            try
            {
                // Configuração do Scanner
                scanner = new ZXing.Net.Mobile.Forms.ZXingScannerPage
                {
                    DefaultOverlayTopText = "Posicione o QR Code dentro da área",
                    DefaultOverlayBottomText = "A leitura será automática",
                    DefaultOverlayShowFlashButton = true
                };

                await Application.Current.MainPage.Navigation.PushAsync(scanner);

                // Evento ao detectar QR Code
                scanner.OnScanResult += (result) =>
                {
                    // Pausing stops the scanner from delivering further results while this one is
                    // being handled.
                    scanner.IsScanning = false; // Pausa o scanner

                    // Navigation and label updates are moved to the main thread, because the scan
                    // callback is not guaranteed to run there.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Voltar para a tela anterior
                        await Application.Current.MainPage.Navigation.PopAsync();

                        // Processar o QR Code
                        if (!string.IsNullOrEmpty(result.Text))
                        {
                            LBLINFORMACOES.Text = "Validando QRCODE...";
                            AutenticarUsuario(result.Text);
                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert("Erro", "Não foi possível ler o QR Code.", "OK");
                        }
                    });
                };
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert("Erro", "Ocorreu um erro: " + ex.Message, "OK");
                });
            }
        }

        /// <summary>
        /// Decrypts the QR text with ClsTripleDES and expects a registration number, then '['
        /// followed by a 19-character "dd/MM/yyyy HH:mm:ss" timestamp, and a '|' followed by at
        /// least one character. The mark is refused if the timestamp is more than five minutes old
        /// or if the number differs from App.Globais.ConexaoClienteCNPJ after separators are
        /// stripped. A missing '[' or a bad date makes Substring or ParseExact throw, which shows
        /// "QRCODE INVÁLIDO!". The mark always goes to the default employee.
        /// </summary>
        private void AutenticarUsuario(String qrCodeConteudo)
        {
            try
            {
                var descriptogra = ClsTripleDES.Decrypt(qrCodeConteudo);

                // Localizar índice dos delimitadores
                int indicePipe = descriptogra.IndexOf("[");
                int indiceHash = descriptogra.IndexOf("|");

                // Extrair partes do texto
                string cnpj = descriptogra.Substring(0, indicePipe); // Texto antes do "["
                // "dd/MM/yyyy HH:mm:ss" is exactly 19 characters long, which is why a fixed length
                // is taken after '['. With a null provider, ParseExact takes the date and time
                // separators from the current culture.
                string dataString = descriptogra.Substring(indicePipe + 1, 19); // Texto após o "["
                string ACESSO = descriptogra.Substring(indiceHash + 1, 1); // Texto após o "|"

                // Converter string para DateTime
                DateTime dataf = DateTime.ParseExact(dataString, "dd/MM/yyyy HH:mm:ss", null);

                // Adiciona 5 minutos 
                if (dataf.AddMinutes(5) < DateTime.Now)
                {
                    // Verifica se a data do QRCode + 5 Minutos é menor que a data atual. Invalida leitura
                    LBLINFORMACOES.Text = "QRCODE EXPIRADO!";
                    return;
                }

                // Both values have '.', '-', '/' and '\' removed, so a formatted number and a
                // digits-only number compare as equal.
                var CNPJATUAL = App.Globais.ConexaoClienteCNPJ;

                // Remove pontos, hífens e barras
                CNPJATUAL = CNPJATUAL.Replace(".", "").Replace("-", "").Replace("/", "").Replace(@"\", "").Trim();
                cnpj = cnpj.Replace(".", "").Replace("-", "").Replace("/", "").Replace(@"\", "").Trim();


                // Verifica se o cnpj é igual ao atual
                if (cnpj != CNPJATUAL)
                {
                    LBLINFORMACOES.Text = "QRCODE COM EMPRESA INCOMPATÍVEL!";
                    return;
                }

                // Realiza o registro de ponto aqui
                _viewModel.CodigoFuncionario = App.Globais.CodigoFuncionarioColeta;
                RealizaMarcacao(true);


            }
            catch (Exception erro)
            {
                LBLINFORMACOES.Text = "QRCODE INVÁLIDO!" + erro.Message;
            }

            // Logged after a successful mark or a caught exception; the two early returns for an
            // expired code or another company skip this line.
            Console.WriteLine("Autenticando com o conteúdo: " + qrCodeConteudo);
        }

        /// <summary>
        /// Shared success path for Face ID, the platform authenticator and the fingerprint plugin:
        /// shows the recognised message, spins for two seconds, then marks the point for
        /// App.Globais.CodigoFuncionarioColeta.
        /// </summary>
        private async void BiometriaReconhecida()
        {
            LBLINFORMACOES.Text = "BIOMETRIA RECONHECIDA!";
            Imgaguardando.IsVisible = true;
            await Imgaguardando.RotateTo(360, 2000);
            Imgaguardando.Rotation = 0;
            _viewModel.CodigoFuncionario = App.Globais.CodigoFuncionarioColeta;
            RealizaMarcacao(true);
        }

        /// <summary>
        /// Used by CmdLerBarras_Clicked as the scanner's resolution selector. An empty list would
        /// make the indexer throw.
        /// </summary>
        private ZXing.Mobile.CameraResolution HandleCameraResolutionSelectorDelegate(List<ZXing.Mobile.CameraResolution> availableResolutions)
        {
            // The first is always the smallest
            return availableResolutions[0];
        }

        /// <summary>
        /// Opens a scanner that prefers the front camera. The scanned text is written into
        /// Txtcodigobarras and goes through the same lookup as a typed code. Here the handler is
        /// attached before the page is pushed.
        /// </summary>
        private async void CmdLerBarras_Clicked(object sender, EventArgs e)
        {

            var options = new MobileBarcodeScanningOptions
            {
                CameraResolutionSelector = HandleCameraResolutionSelectorDelegate,
                UseFrontCameraIfAvailable = true
            };



            try
            {

                var scannerPage = new ZXing.Net.Mobile.Forms.ZXingScannerPage(options);

                scannerPage.OnScanResult += (result) =>
                {
                    scannerPage.IsScanning = false;

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Navigation.PopAsync();

                        Txtcodigobarras.Text = result.Text;
                        DigitacaoBarrasConcluida();

                    });
                };

                await Navigation.PushAsync(scannerPage);

            }
            catch (Exception)
            {

                throw;
            }
        }



        /// <summary>
        /// Only failed loads are reported. The message depends on ModoOFFLINE, and in offline mode
        /// the no-connection image is also shown.
        /// </summary>
        private void webview1_Navigated(object sender, WebNavigatedEventArgs e)
        {
            if (e.Result == WebNavigationResult.Failure)
            {
                if (App.Globais.ModoOFFLINE == false)
                {
                    LBLINFORMACOES.Text = "NÃO FOI POSSÍVEL CARREGAR O MAPA!";
                }
                else
                {
                    LBLINFORMACOES.Text = "VOCÊ ESTÁ OFFLINE! VERIFIQUE SUA CONEXÃO!";
                    Picnowifi.IsVisible = true;
                }
            }
        }

        /// <summary>
        /// Re-checks the employer's status using the CNPJ saved in preferences under CNPJTexto01.
        /// On success it switches to premium online mode and hides the no-connection image; a false
        /// result changes nothing.
        /// </summary>
        private async void CmdRestaurarConexao_Clicked(object sender, EventArgs e)
        {
            if (await FuncoesXm.VerificarStatusEmpregadorAsync(Preferences.Get("CNPJTexto01", "00.000.000/0000-00"), false))
            {
                App.Globais.Premium = true;
                Picnowifi.IsVisible = false;
                App.Globais.ModoOFFLINE = false;
                LBLINFORMACOES.Text = "SERVIDOR CONECTADO!";
            }
        }

        /// <summary>
        /// Starts a data sync through FuncoesXm.SincronizarDados, passing false.
        /// </summary>
        private void CmdSincronizar_Clicked(object sender, EventArgs e)
        {
            FuncoesXm.SincronizarDados(false);
        }
    }


}
