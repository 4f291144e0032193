/*
 * Builds a QR code for the employee chosen in the picker, or for all employees, and lets the user
 * share it as a PNG. OnAppearing fills the picker while a flag stops selection events from
 * generating. After that, a new selection or the button runs IniciaGeraQRCODE, which reads the
 * employee code from the item text and calls GerarQRCODE. GerarQRCODE encrypts a payload of the
 * client CNPJ, today's date, a mode digit and the code, then renders it as a PNG into qrcodeImage.
 * The share handler reads those bytes back from the image source, writes them to the cache folder
 * and opens the share sheet.
 */
using Ponto_Digital_GPS.ViewModels;
using QRCoder;
using System;
using System.IO;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarbonFace : ContentPage
    {
        private FuncionariosViewModel _viewModel = new FuncionariosViewModel();
        /// <summary>
        /// True while the picker is being filled, so that PickerFuncionarios_SelectedIndexChanged
        /// does not generate a code during loading.
        /// </summary>
        private bool CarregandoPagina = true;

        public CarbonFace()
        {
            InitializeComponent();
            BindingContext = _viewModel;

            if (!App.Globais.Premium)
            {
                Lblinfodisponivel.IsVisible = true;
            }

            SetBackgroundImage();
        }

        void SetBackgroundImage()
        {
            // Width and Height are -1 before layout, so the constructor call always picks the
            // portrait image; OnSizeAllocated corrects it once the real size is known.
            if (Width > Height)
            {
                CarbonFacePage.BackgroundImageSource = "fundopontodigital_horizontal.png";
            }
            else
            {
                CarbonFacePage.BackgroundImageSource = "fundopontodigital.png";
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            CarregandoPagina = true;
            // The second argument is true when the user is not premium.
            FuncoesXm.CarregaComboFuncionarios(PickerFuncionarios, App.Globais.Premium == false);
            CarregandoPagina = false;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Atualiza a imagem de fundo quando o tamanho da tela é alocado
            SetBackgroundImage();
        }

        private void CmdGerarQRCODE_Clicked(object sender, EventArgs e)
        {
            IniciaGeraQRCODE();
        }

        void IniciaGeraQRCODE()
        {
            if (PickerFuncionarios.SelectedItem != null)
            {
                // The code is taken from after the last '-', so "X - 15" splits into "X " and "
                // 15" and gives 15. An item with no '-' yields one part and nothing happens.
                string[] PickerItems = PickerFuncionarios.SelectedItem.ToString().Split('-');
                if (PickerItems.Length >= 2)
                {
                    if (int.TryParse(PickerItems[PickerItems.Length - 1].Trim(), out int CODFUNCIONARIO))
                    {
                        GerarQRCODE(CODFUNCIONARIO);
                        CmdCompartilharQRCODE.IsVisible = true;
                        Lblinfogerarqrcode.IsVisible = true;
                    }
                    else
                    {
                        // An item whose last part is not a number, such as an all-employees entry,
                        // generates with code 0; the share button is not made visible on this
                        // path.
                        GerarQRCODE(0);
                        Lblinfogerarqrcode.IsVisible = true;
                    }
                }
            }
            else
            {
                DisplayAlert("Atenção", "Selecione um funcionário ou todos.", "OK");
            }
        }

        void GerarQRCODE(int codfuncionario)
        {
            try
            {
                string ConexaoClienteCNPJ = App.Globais.ConexaoClienteCNPJ;
                // Mode "1" is used for code 0 and "2" for a specific employee.
                string gerar_qrcode = "1";
                if (codfuncionario > 0)
                {
                    gerar_qrcode = "2";
                }

                // For code 15 the plain payload is CNPJ + "[" + date + "|215", and for code 0 it
                // ends "|10". The '/' in the format is the current culture's date separator.
                string livecodigo = ConexaoClienteCNPJ + "[" + DateTime.Now.ToString("dd/MM/yyyy") + "|" + gerar_qrcode + codfuncionario.ToString();
                livecodigo = ClsTripleDES.Encrypt(livecodigo);

                using (var qrGenerator = new QRCodeGenerator())
                {
                    using (var qrCode = new PngByteQRCode(qrGenerator.CreateQrCode(livecodigo, QRCodeGenerator.ECCLevel.Q)))
                    {
                        // The 20 is the pixel size of each QR module.
                        byte[] qrCodeBytes = qrCode.GetGraphic(20);

                        // Atualiza a imagem no thread principal
                        Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                        {
                            // The factory opens a new MemoryStream over the same bytes on every
                            // load, which lets the share handler read the image again later.
                            qrcodeImage.Source = ImageSource.FromStream(() => new MemoryStream(qrCodeBytes));
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Erro", "Falha ao gerar QRCode: " + ex.Message, "OK");
            }
        }

        private async void OnShareQRCodeClicked(object sender, EventArgs e)
        {
            try
            {
                // Only the stream source set by GerarQRCODE can be shared; if no code has been
                // generated yet, this branch is skipped.
                if (qrcodeImage.Source is StreamImageSource streamImageSource)
                {
                    var streamTask = streamImageSource.Stream(System.Threading.CancellationToken.None);

                    if (streamTask == null)
                    {
                        await DisplayAlert("Erro", "Não foi possível obter a imagem do QRCode.", "OK");
                        return;
                    }

                    using (var stream = await streamTask)
                    {
                        using (var memoryStream = new MemoryStream())
                        {
                            await stream.CopyToAsync(memoryStream);
                            byte[] imageBytes = memoryStream.ToArray();

                            string fileName = "qrcode.png";
                            string filePath = Path.Combine(FileSystem.CacheDirectory, fileName);

                            // Each share overwrites the same qrcode.png in the cache directory.
                            File.WriteAllBytes(filePath, imageBytes);

                            var shareFile = new ShareFileRequest
                            {
                                Title = "Compartilhar QR Code",
                                File = new ShareFile(filePath)
                            };

                            await Share.RequestAsync(shareFile);
                        }
                    }
                }
                else
                {
                    await DisplayAlert("Erro", "Tipo de imagem não suportado para compartilhamento.", "OK");
                }
            }
            catch (Exception ex)
            {
                // Exibe o erro se algo falhar
                await DisplayAlert("Erro ao compartilhar", ex.Message, "OK");
            }
        }

        private void PickerFuncionarios_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores selection changes raised while OnAppearing is filling the picker.
            if (!CarregandoPagina)
            {
                IniciaGeraQRCODE();
            }
        }
    }

}
