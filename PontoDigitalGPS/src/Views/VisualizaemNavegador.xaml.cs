/*
 * A page that shows an HTML report and lets the user open it outside the app or share it as PDF,
 * PNG or HTML. The constructor builds toolbar items by platform and loads any pending HTML left in
 * App.Globais.PaginaemHTML into the shared view model, whose StringHtmlSource is what every export
 * reads. Sharing branches on App.Globais.ModoRelatorio, and the HTML route writes a local file
 * first. For Premium users that file is uploaded through FuncoesFTP and the returned web address
 * is opened or shared. Other users get the local file opened or shared directly.
 */
using Ponto_Digital_GPS.ViewModels;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Forms9Patch;
using System.IO;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisualizaemNavegador : ContentPage
    {
        /// <summary>
        /// Share-destination chooser passed to Forms9Patch Sharing; it is created and titled inside
        /// the PDF branch of CmdCompartilhar_Clicked.
        /// </summary>
        Segment _destinationSelector;
        /// <summary>
        /// Replaced in the constructor by the view model passed in, which also becomes the binding
        /// context, so all methods read and write that one instance.
        /// </summary>
        VisualizaemNavegadorModel _viewModel = new VisualizaemNavegadorModel();

        public VisualizaemNavegador(VisualizaemNavegadorModel _viewModelLoad)
        {
            InitializeComponent();
            _viewModel = _viewModelLoad;
            BindingContext = _viewModel = _viewModelLoad;

            // The platform is compared by its string name. On UWP the items carry icons and only
            // the browser item is added to the toolbar, while other platforms get text-only
            // browser and share items.
            if (DeviceInfo.Platform.ToString() == "UWP")
            {
                ToolbarItem? AbreNavegador = new ToolbarItem
                {
                    Text = "Abrir no Navegador",
                    IconImageSource = "navegador.png"
                };
                AbreNavegador.Clicked += AbreRelatorioEmNavegador;

                ToolbarItem? Compartilhar = new ToolbarItem
                {
                    Text = "Compartilhar",
                    IconImageSource = "compartilhar.png"
                };
                Compartilhar.Clicked += CmdCompartilhar_Clicked;

                this.ToolbarItems.Add(AbreNavegador);
            }
            else
            {
                ToolbarItem? AbreNavegador = new ToolbarItem
                {
                    Text = "Abrir no Navegador"
                };
                AbreNavegador.Clicked += AbreRelatorioEmNavegador;

                ToolbarItem? Compartilhar = new ToolbarItem
                {
                    Text = "Compartilhar"
                };
                Compartilhar.Clicked += CmdCompartilhar_Clicked;

                this.ToolbarItems.Add(AbreNavegador);
                this.ToolbarItems.Add(Compartilhar);
            }

            // The pending HTML is consumed once: it is loaded and then cleared, so a later page
            // built without new HTML does not pick up the old report. A whitespace-only value
            // counts as empty because of Trim.
            if (App.Globais.PaginaemHTML.Trim() != "")
            {
                CarregaPaginaEmHtml(App.Globais.PaginaemHTML);
                App.Globais.PaginaemHTML = "";
                return;
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // A non-Premium user on page type 77 has the report opened, without sharing, every
            // time the page appears, not only on first display.
            if (App.Globais.Premium == false && App.Globais.TipoPagina == 77)
            {
                await Abre_Relatorio_FORMATO_HTML(false);
            }
        }

        private void CarregaPaginaEmHtml(string value)
        {
            DependencyService.Get<IMessage>().ShortAlert("Carregando Visualizador...");

            // Both the web view source and the raw string are stored. The raw string is what the
            // PDF, PNG and HTML exports read later, so the two must be kept in step.
            var htmlWebViewSource = new HtmlWebViewSource
            {
                Html = value
            };

            _viewModel.HtmlSource = htmlWebViewSource;
            _viewModel.StringHtmlSource = value;
        }

        private async void CmdCompartilhar_Clicked(object sender, EventArgs e)
        {
            // ModoRelatorio selects the share format: 1 for PDF, 2 for PNG, any other value for
            // HTML through Abre_Relatorio_FORMATO_HTML with sharing turned on.
            switch (App.Globais.ModoRelatorio)
            {
                case 1:
                    // The conversion result carries a flag and a text. On error the text is the
                    // message shown in the toast; otherwise it is the path of the generated file
                    // read below.
                    var Relatorio_PDF = await ToPdfService.ToPdfAsync(_viewModel.StringHtmlSource, "PontoGPS");

                    if (Relatorio_PDF is not null)
                    {
                        if (Relatorio_PDF.IsError)
                        {
                            // The toast reports the failure with the service's message, and the
                            // handler returns without sharing anything.
                            using (var alert = Forms9Patch.Toast.Create("Erro ao Gerar PDF! Tente outro formato!", Relatorio_PDF.Result))
                            {
                            }
                            return;
                        }
                        else
                        {
                            var mimeItems = new MimeItemCollection();
                            // The PDF bytes are read from the file at the returned path and handed
                            // to the share sheet with the chooser titled with the app name.
                            mimeItems.AddBytesFromFile("application/pdf", Relatorio_PDF.Result);

                            _destinationSelector = new Segment();

                            _destinationSelector.Text = "Ponto Digital GPS";

                            Sharing.Share(mimeItems, _destinationSelector);
                        }
                    }

                    break;
                case 2:
                    // Same flow as the PDF case, but the stored HTML is rendered to a PNG image
                    // and shared as image/png.
                    var Relatorio_PNG = await ToPngService.ToPngAsync(_viewModel.StringHtmlSource, "PontoGPS");

                    if (Relatorio_PNG is not null)
                    {
                        if (Relatorio_PNG.IsError)
                        {
                            using (var alert = Forms9Patch.Toast.Create("Não foi possível gerar Imagem PNG! Tente outro formato!", Relatorio_PNG.Result))
                            {
                            }
                            return;
                        }
                        else
                        {
                            var mimeItems = new MimeItemCollection();
                            mimeItems.AddBytesFromFile("image/png", Relatorio_PNG.Result);
                            Sharing.Share(mimeItems, _destinationSelector);
                        }
                    }
                    break;
                default:
                    await Abre_Relatorio_FORMATO_HTML(true);
                    break;
            }
        }

        /// <summary>
        /// Browser button: runs the HTML path with sharing off, so the report is only opened.
        /// </summary>
        private async void AbreRelatorioEmNavegador(object sender, EventArgs e)
        {
            await Abre_Relatorio_FORMATO_HTML(false);
        }

        /// <summary>
        /// Opens or shares the report as HTML. Premium users go through a web upload, and the
        /// Compartilhar argument chooses between opening and sharing.
        /// </summary>
        private async Task Abre_Relatorio_FORMATO_HTML(bool Compartilhar)
        {
            bool Permitido = false;

            if (App.Globais.Premium == true)
            {
                Permitido = true;
            }

            // The HTML is written to a local file in both branches. The upload is skipped when the
            // returned path is empty.
            string LocalAberturaServidorFTP = FuncoesXm.GravarRelatorioLocal(_viewModel.StringHtmlSource);
            string caminhoweb = "";

            if (Permitido == true)
            {
                if (LocalAberturaServidorFTP != "")
                {
                    // The upload returns a web address. A null or empty address stops both the
                    // browser launch and the text share below.
                    caminhoweb = FuncoesFTP.GravarRelatorionaWEB(LocalAberturaServidorFTP);
                }

                if (!string.IsNullOrEmpty(caminhoweb))
                {
                    // The browser opens first. When Compartilhar is true, the same address is then
                    // offered as a text share with a two-line title.
                    await Launcher.OpenAsync(new Uri(caminhoweb));
                }

                if (Compartilhar == true && !string.IsNullOrEmpty(caminhoweb))
                {
                    var request = new ShareTextRequest
                    {
                        Uri = caminhoweb,
                        Title = "PONTO DIGITAL ORBITEK" + Environment.NewLine + "RELATÓRIO"
                    };

                    await Share.RequestAsync(request);
                }
            }
            else
            {
                try
                {
                    if (Compartilhar == true)
                    {
                        //COMPARTILHAR HTML
                        ShareFileRequest request = new ShareFileRequest();
                        // Shares the local HTML file itself rather than a link.
                        request.Title = "PONTO DIGITAL ORBITEK" + Environment.NewLine + "RELATÓRIO";
                        request.File = new ShareFile(LocalAberturaServidorFTP);
                        await Share.RequestAsync(request);
                    }
                    else
                    {
                        //ABRIR HTML
                        if (File.Exists(LocalAberturaServidorFTP))
                        {
                            // The local file is opened with the system's default handler for its
                            // type. A missing file produces an alert naming the path instead.
                            var options = new OpenFileRequest()
                            {
                                File = new ReadOnlyFile(LocalAberturaServidorFTP)
                            };
                            await Launcher.OpenAsync(options);
                        }
                        else
                        {
                            DependencyService.Get<IMessage>().ShortAlert("Arquivo não encontrado: " + LocalAberturaServidorFTP);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from sharing or launching becomes a short alert plus a console
                    // line, so it does not escape the async void handlers that call this method.
                    DependencyService.Get<IMessage>().ShortAlert("Não foi possível abrir a URI: " + ex.Message);
                    Console.WriteLine("Erro ao abrir a URI: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Public export entry point, branching on ModoRelatorio and platform. It returns the web
        /// address only on the HTML routes (the default case, or PNG on UWP) and returns null in
        /// every other case.
        /// </summary>
        public async Task<string> CompartilharRelatorioAsync(string relatoriogeral, bool salvaservidorftp)
        {
            var devicePlataform = DeviceInfo.Platform;
            string EstePlatform = devicePlataform.ToString();

            switch (App.Globais.ModoRelatorio)
            {
                case 1:
                    if (EstePlatform == "UWP")
                    {
                        // PDF is not produced on UWP. The report is sent through the HTML upload
                        // path instead and opened in the browser when an address comes back.
                        DependencyService.Get<IMessage>().ShortAlert("Exportação de PDF indisponível para Windows!" + Environment.NewLine + "Abrindo no Navegador...");
                        string retw = await GerarRelatorioemHTML(salvaservidorftp);
                        if (!string.IsNullOrEmpty(retw))
                        {
                            await Launcher.OpenAsync(new Uri(retw));
                        }

                        // relatoriogeral is stored as the view model's HTML only after the HTML
                        // route above has already read StringHtmlSource.
                        _viewModel.StringHtmlSource = relatoriogeral;
                    }
                    else
                    {
                        try
                        {
                            // On other platforms the report is placed in webview1 and made
                            // visible. An exception here becomes an alert suggesting another
                            // format.
                            this.webview1.IsVisible = true;
                            this.webview1.Source = new HtmlWebViewSource
                            {
                                Html = relatoriogeral
                            };
                        }
                        catch (Exception)
                        {
                            DependencyService.Get<IMessage>().ShortAlert("Exportação de PDF indiponível neste dispositivo!" + Environment.NewLine + "Utilize outro formato");
                        }
                    }
                    break;

                case 2:
                    if (EstePlatform == "UWP")
                    {
                        DependencyService.Get<IMessage>().ShortAlert("Exportação de PNG indisponível para Windows!" + Environment.NewLine + "Abrindo no Navegador...");
                        var ret = await GerarRelatorioemHTML(salvaservidorftp);
                        if (!string.IsNullOrEmpty(ret))
                        {
                            await Launcher.OpenAsync(new Uri(ret));
                        }

                        // PNG on UWP returns the address, or an empty string, instead of falling
                        // through to the final null.
                        return ret;
                    }
                    else
                    {
                        try
                        {
                            this.webview1.IsVisible = true;
                            this.webview1.Source = new HtmlWebViewSource
                            {
                                Html = relatoriogeral
                            };
                        }
                        catch (Exception)
                        {
                            DependencyService.Get<IMessage>().ShortAlert("Exportação em PNG indiponível neste dispositivo!" + Environment.NewLine + "Utilize outro formato");
                        }
                    }
                    break;

                default:
                    //Abre em HTML
                    return await GerarRelatorioemHTML(salvaservidorftp);
            }

            return null;
        }

        /// <summary>
        /// Writes the current HTML locally. Only when salvaservidorftp is true does it upload the
        /// file, offer the address as a text share and return it. Example: salvaservidorftp false
        /// returns "" after writing the local file; true with a failed upload also returns "".
        /// </summary>
        private async Task<string> GerarRelatorioemHTML(bool salvaservidorftp)
        {
            string LocalAberturaServidorFTP = FuncoesXm.GravarRelatorioLocal(_viewModel.StringHtmlSource);
            string caminhoweb = "";

            if (salvaservidorftp == true)
            {
                if (LocalAberturaServidorFTP != "")
                {
                    caminhoweb = FuncoesFTP.GravarRelatorionaWEB(LocalAberturaServidorFTP);
                }
                if (string.IsNullOrEmpty(caminhoweb))
                    return "";

                var request = new ShareTextRequest
                {
                    Uri = caminhoweb,
                    Title = "PONTO DIGITAL ORBITEK" + Environment.NewLine + "RELATÓRIO"
                };

                await Share.RequestAsync(request);
                return caminhoweb;
            }

            return "";
        }

        /// <summary>
        /// Converts the given HTML to PDF bytes through the platform IPdfService and writes them to
        /// the path from FuncoesXm. WriteAllBytes replaces any earlier file there, and the share
        /// sheet opens only when the file exists afterwards.
        /// </summary>
        private async void GerareCompartilharPDFemUWP(string relatoriogeral)
        {
            string LocalArquivoPDF_AberturaForaDoProjeto = FuncoesXm.RetornaCaminhoLocalCompleto_PDF();

            IPdfService PDFGeneratorUWP = DependencyService.Get<IPdfService>();
            byte[] result2 = PDFGeneratorUWP.GeneratePdfFromHtml(relatoriogeral);

            System.IO.File.WriteAllBytes(LocalArquivoPDF_AberturaForaDoProjeto, result2);

            //Compartilhar Arquivo!
            if (File.Exists(LocalArquivoPDF_AberturaForaDoProjeto))
            {
                var request = new ShareFileRequest();

                request.Title = "Orbitek - Ponto Digital GPS";
                request.File = new ShareFile(LocalArquivoPDF_AberturaForaDoProjeto);

                await Share.RequestAsync(request);
            }
        }
    }
}
