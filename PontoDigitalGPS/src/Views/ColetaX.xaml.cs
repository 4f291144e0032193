/*
 * Runs a staff time-clock page. The constructor loads settings from Preferences (clock offset,
 * face check, zone check) and starts NFC listening when it is enabled. OnAppearing rebuilds the
 * view model and shows the punch button or the barcode entry according to the configuration. Every
 * way of identifying the employee (NFC tag, typed or scanned barcode, face, fingerprint, or the
 * configured default employee) ends by setting _viewModel.CodigoFuncionario and calling
 * RealizaMarcacao. That method reads GPS, optionally enforces a permitted zone, stores the punch
 * locally and, when Premium and online, on the server, then shows the employee card, map, receipt
 * and optional photo. Tempolimpatela then counts down and ResetaItensdaTela restores the idle
 * screen.
 */
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Plugin.NFC;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ColetaX : ContentPage
    {

        public const string ALERT_TITLE = "NFC";
        public const string MIME_TYPE = "application/tw.com.companyname.plugin_nfc"; 

        /// <summary>
        /// Holds the NDEF format from the last Publish call that passed a type; a null argument
        /// leaves the earlier value in place.
        /// </summary>
        private NFCNdefTypeFormat _type;
        /// <summary>
        /// Re-read in every OnAppearing. When true, a punch with a positive server or local id
        /// opens the camera inside RealizaMarcacao.
        /// </summary>
        private Boolean fotografaponto = false;
        /// <summary>
        /// Re-read in every OnAppearing. It shows the barcode frame, and together with
        /// Habilitabiometria it decides which path CmdMarcarPonto_Clicked takes and which prompt
        /// ResetaItensdaTela writes.
        /// </summary>
        private Boolean Habilitacodigobarras = false;
        /// <summary>
        /// Re-read in every OnAppearing. When true, the punch button goes to fingerprint
        /// authentication and the fingerprint image stays visible unless the default employee code
        /// is 1.
        /// </summary>
        private Boolean Habilitabiometria = false;

        /// <summary>
        /// Guards the one-second clock timer. OnAppearing starts a timer only while this is false,
        /// and UpdateClock returns it, so setting it false makes the running timer stop at its next
        /// tick.
        /// </summary>
        private bool isTimerRunning = false;
        /// <summary>
        /// Minutes added to the device clock, for both the displayed time and the stored punch
        /// time; 0 means no adjustment. For example, 1.5 turns a device time of 08:00:00 into
        /// 08:01:30.
        /// </summary>
        double TempoAjusteHora = 0;
        /// <summary>
        /// Path of the cached copy written by LoadPhotoAsync, or null when that capture was
        /// cancelled.
        /// </summary>
        private string PhotoPath;
        private bool exibebarras = true;
        /// <summary>
        /// Read from the "habilitafaceid" preference. When true and a default employee is
        /// configured, the button runs face authentication before any other check.
        /// </summary>
        private bool UsarFACEID;
        private bool UsarReconhecimento;
        /// <summary>
        /// Replaced in the constructor and again in every OnAppearing, each time also becoming the
        /// BindingContext, so all reads and writes here reach the instance that is currently bound.
        /// </summary>
        private ViewModels.ColetaViewModel _viewModel = new ViewModels.ColetaViewModel();
        /// <summary>
        /// Path of the last processed photo written by Picfoto_ClickedAsync, or empty after a
        /// cancelled or failed capture. RealizaMarcacao uploads or copies this file and uses it for
        /// the Picfoto preview.
        /// </summary>
        public string caminhofoto = "";

        private byte[] capturedImageBytes;
        private byte[] capturedImageBytes_gray;
        /// <summary>
        /// When true, a punch needs both a GPS fix and a position inside one of the stored zones.
        /// RealizaMarcacao abandons the punch, before any write, if either is missing.
        /// </summary>
        private Boolean VerificaQuadrante = false;

        public ICommand BackCommand { get; private set; }

        public ColetaX()
        {
            InitializeComponent();
            // InitializeComponent has already created a view model from the XAML BindingContext
            // element; this line swaps it for the instance held in _viewModel so that both refer
            // to the same object.
            BindingContext = _viewModel = new ViewModels.ColetaViewModel();
            // Must run after InitializeComponent because it writes to LBLINFORMACOES.
            IniciaNFC();
            // The returned task is not awaited, so the constructor goes on while the permission
            // prompt may still be open.
            CheckAndRequestLocationPermission();

            string tempoajustehora = Preferences.Get("tempoajustehora", string.Empty);
            if (tempoajustehora.Trim() != "")
            {
                TempoAjusteHora = Convert.ToDouble(tempoajustehora);
            }

            // These flags are stored as the strings "True" or "False"; any other value, including
            // a missing key, reads as false.
            if (Preferences.Get("habilitafaceid", "False") == "True")
            {
                UsarFACEID = true;
            }
            else
            {
                UsarFACEID = false;
            }

            if (Preferences.Get("habilitareconhecimento", "False") == "True")
            {
                UsarReconhecimento = true;
            }
            else
            {
                UsarReconhecimento = false;
            }


            if (Preferences.Get("VerificaQuadrante", "False") == "True")
            {
                VerificaQuadrante = true;
            }
            else
            {
                VerificaQuadrante = false;
            }
        }
                
        /// <summary>
        /// Uses the wide background when the page is wider than it is tall, otherwise the portrait
        /// one. Width and Height only hold real values once layout has sized the page.
        /// </summary>
        private void SetBackgroundImage()
        {
            if (Width > Height)
            {
                ColetaPage.BackgroundImageSource = "fundopontodigital_horizontal.png"; 
            }
            else
            {
                ColetaPage.BackgroundImageSource = "fundopontodigital.png"; 
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // NFC stopped by ContentPage_Disappearing listens again, subscribed once.
            if (App.Globais.PossuiNFC)
            {
                UnsubscribeEvents();
                SubscribeEvents();
                CrossNFC.Current.StartListening();
            }

            // For this one second the handlers still see the previous view model and flags,
            // because nothing has been re-read yet.
            await Task.Delay(1000);
            
            // A fresh view model on every appearance clears the name, time and visibility values
            // left by the last punch.
            BindingContext = _viewModel = new ViewModels.ColetaViewModel();

            // The flags are read from FuncoesXm on every appearance, so settings changed on
            // another page take effect when the user returns.
            fotografaponto = FuncoesXm.VerificaseFotografaaoMarcarPonto();
            Habilitacodigobarras = FuncoesXm.Verificaseestahabilitadocodigobarras();
             
            Habilitabiometria = FuncoesXm.Verificaseestahabilitadobiometria();


            // After these two checks the button frame is always visible. The fingerprint image
            // over it is hidden when biometrics are off or the default employee code is 1, which
            // leaves only the text buttons.
            if (Habilitabiometria)
            {
                _viewModel.FrameBotaoMarcaPontoVisible = true;
            }

            if (!Habilitabiometria || App.Globais.CodigoFuncionarioColeta == 1)
            {
                _viewModel.FrameBotaoMarcaPontoVisible = true;
                CMDImageImpressao.IsVisible = false;
            }

            // In Premium mode an empty encrypted connection string ends setup here with an alert,
            // so neither the barcode frame nor the clock timer is set up for this appearance.
            string conexao = App.Globais.ConexaoClienteCrypt;
            if (App.Globais.Premium && conexao == "")
            {
                conexao = App.Globais.ConexaoClienteCrypt;
                if (conexao == "")
                {
                    DependencyService.Get<IMessage>().ShortAlert("Habilite Empresa Utilizadora");
                    return;
                }
            }

            if (Habilitacodigobarras)
            {
                _viewModel.FrameCodigoBarrasVisible = true;
                // Focusing the entry lets typed input go into it without a tap.
                Txtcodigobarras.Focus();
            }
            else
            {
                _viewModel.FrameCodigoBarrasVisible = false;
            }


            // Because of the flag, returning to the page does not add a second clock timer while
            // the first one is still ticking.
            if (!isTimerRunning)
            {
                // Iniciar o Timer no nível de aplicativo
                Device.StartTimer(TimeSpan.FromSeconds(1), UpdateClock);
                isTimerRunning = true;
            }
        }

        /// <summary>
        /// Asks for when-in-use location only when it is not already granted. The resulting status
        /// is not stored or acted on here.
        /// </summary>
        private async Task CheckAndRequestLocationPermission()
        {
            var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();

            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
            }
        }

        /// <summary>
        /// Called every second by Device.StartTimer. Its return value tells the timer whether to
        /// keep firing, so it mirrors isTimerRunning. Example: with TempoAjusteHora = -2 and a
        /// device time of 14:00:10, the label shows 13:58:10.
        /// </summary>
        private bool UpdateClock()
        {
            // Atualizar o texto do Label com a hora atual
            if (TempoAjusteHora != 0)
            {
                clockLabel.Text = DateTime.Now.AddMinutes(TempoAjusteHora).ToString("HH:mm:ss");
            }
            else
            {
                clockLabel.Text = DateTime.Now.ToString("HH:mm:ss");
            }

            return isTimerRunning;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clearing the flag makes the next UpdateClock tick return false, which ends the clock
            // timer.
            isTimerRunning = false;
        }
        /// <summary>
        /// Stores the given NDEF format, then starts publishing: a null argument calls
        /// StartPublishing(true) and a given type calls it with false. Errors appear only as a
        /// short alert.
        /// </summary>
        private void Publish(NFCNdefTypeFormat? type = null)
        {
            try
            {
                if (type != null)
                    _type = (NFCNdefTypeFormat)type;

                CrossNFC.Current.StartPublishing(type == null);
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(ex.Message);
            }
        }

        /// <summary>
        /// The cancelled-session event is hooked only on iOS. UnsubscribeEvents repeats the same
        /// platform check so handlers are added and removed in pairs.
        /// </summary>
        private void SubscribeEvents()
        {
            CrossNFC.Current.OnMessageReceived += Current_OnMessageReceived;

            if (Device.RuntimePlatform == Device.iOS)
                CrossNFC.Current.OniOSReadingSessionCancelled += Current_OniOSReadingSessionCancelled;
        }

        private void Current_OniOSReadingSessionCancelled(object sender, EventArgs e)
        {
            DependencyService.Get<IMessage>().ShortAlert("User has cancelled NFC reading session");
        }

        private void UnsubscribeEvents()
        {
            CrossNFC.Current.OnMessageReceived -= Current_OnMessageReceived;

            if (Device.RuntimePlatform == Device.iOS)
                CrossNFC.Current.OniOSReadingSessionCancelled -= Current_OniOSReadingSessionCancelled;
        }

        /// <summary>
        /// Handles a read NFC tag. The tag's serial number is looked up through FuncoesXm, and a
        /// positive employee code starts a punch at once. Zero or a negative code leaves the serial
        /// number on screen and shows an alert worded for Premium or local mode.
        /// </summary>
        private void Current_OnMessageReceived(ITagInfo tagInfo)
        {

            if (tagInfo == null)
            {
                DependencyService.Get<IMessage>().ShortAlert("Cartão sem Etiqueta NFC");
                return;
            }


            var serialNumber = tagInfo.SerialNumber;


            int codfuncionario = FuncoesXm.RetornaCodFuncionarioViaNFC(serialNumber, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            if (codfuncionario > 0)
            {
                DependencyService.Get<IMessage>().ShortAlert("Leitura NFC Realizada!" + Environment.NewLine + "Marcando o Ponto...");
                // The code has to be on the view model before the call, because RealizaMarcacao
                // reads it from there rather than taking it as an argument.
                _viewModel.CodigoFuncionario = codfuncionario;

                RealizaMarcacao(true);
                return;
            }
            else
            {
                // Control falls through from here to the alert below; the successful branch has
                // already returned.
                LBLINFORMACOES.Text = "NFC NÃO ENCONTRADO: " + serialNumber;
            }

            if (App.Globais.Premium)
            {
                DependencyService.Get<IMessage>().ShortAlert("NFC não Cadastrado ou INATIVO!" + Environment.NewLine + "Ajuste no Cadastro de Funcionários!");
            }
            else
            {
                DependencyService.Get<IMessage>().ShortAlert("Dispositivo NFC não Cadastrado!" + Environment.NewLine + "Ajuste no Cadastro de Funcionários!");
            }
        }

        /// <summary>
        /// Subscribes and listens only when the device supports NFC and the "habilitanfc"
        /// preference is "True"; otherwise it returns without subscribing. Listening starts even if
        /// the adapter is switched off, but PossuiNFC is set true only when it is on.
        /// ContentPage_Disappearing uses PossuiNFC to decide whether to stop.
        /// </summary>
        private void IniciaNFC()
        {
            try
            {

                if (CrossNFC.IsSupported)
                {
                    if (Preferences.Get("habilitanfc", string.Empty) == "True")
                    {
                        if (CrossNFC.Current.IsEnabled)
                        {
                            App.Globais.PossuiNFC = true;
                            LBLINFORMACOES.Text = "LEITURA NFC DISPONÍVEL!";
                        }
                    }
                    else
                    {
                        return;
                    }

                    SubscribeEvents();
                    CrossNFC.Current.StartListening();
                }
            }
            catch (Exception ex)
            {
                // Any error from the plugin appears as a short alert and leaves NFC unsubscribed
                // from that point on.
                DependencyService.Get<IMessage>().ShortAlert(ex.Message);
            }
        }

        /// <summary>
        /// Forwards to FuncoesXm.VerificaMarcacoesOffline with false through a local function;
        /// awaiting this method passes any exception on to the caller.
        /// </summary>
        private async Task VerificaMarcacoesOffAsync()
        {
            await VerificaMarcacoesOffline();

            async Task VerificaMarcacoesOffline()
            {
                await FuncoesXm.VerificaMarcacoesOffline(false);
            }
        }

        /// <summary>
        /// Records a punch for _viewModel.CodigoFuncionario. The steps are: GPS fix, optional zone
        /// check, local write, server write when Premium and online, employee card and receipt,
        /// optional photo, then the countdown. Being async void, it cannot be awaited, so callers
        /// carry on before it finishes.
        /// </summary>
        private async void RealizaMarcacao(bool Limpatela)
        {

            var CodigoFuncionario = _viewModel.CodigoFuncionario;

            // A code of 0 means no employee was identified or configured. The method stops before
            // any GPS read or write, and no countdown is started.
            if (CodigoFuncionario == 0)
            {
                LBLINFORMACOES.Text = "FUNCIONÁRIO PADRÃO NÃO CONFIGURADO!";
                return;
            }

            // Without a fix both coordinates stay "0". That is accepted unless VerificaQuadrante
            // is on, in which case the punch is abandoned and the countdown still resets the
            // screen.
            Models.ItemLocalizacao localizacao = await FuncoesXm.RetornaLocalizacaoGPSAsync();
            string Longitude = "0";
            string Latitude = "0";

            if (localizacao != null)
            {
                Longitude = localizacao.longitude;
                Latitude = localizacao.latitude;
            }
            else
            {
                if (VerificaQuadrante)
                {
                    DependencyService.Get<IMessage>().ShortAlert("Marcação por Quadrante Habilitado!" + Environment.NewLine + "ATIVE SEU GPS!");
                    Tempolimpatela();
                    return;
                }
            }

            if (VerificaQuadrante)
            {
                // The coordinate strings are parsed with the current culture's decimal separator
                // before the zone lookup.
                bool dentroquadrante = await ClassesBD.DadosQuadrantes.EstaDentroDeAlgumQuadranteAsync(App.Globais.tipobase, App.Globais.ConexaoClienteCrypt, double.Parse(Latitude), double.Parse(Longitude));
                if (!dentroquadrante)
                {
                    DependencyService.Get<IMessage>().ShortAlert("Fora do Quadrante Permitido!" + Environment.NewLine + "PONTO NÃO MARCADO!");
                    Tempolimpatela();
                    return;
                }
            }

            string Motivo = "";
            DateTime DataHoraMarcacao = DateTime.Now;

            // The same offset as the displayed clock is applied, so the stored time matches what
            // staff saw on screen.
            if (TempoAjusteHora != 0)
            {
                DataHoraMarcacao = DataHoraMarcacao.AddMinutes(TempoAjusteHora);
            }

            // Motivo carries the position as "latitude:longitude", for example "-23.5:-46.6"; with
            // no fix it becomes "0:0".
            if (Latitude != "")
            {
                Motivo = Latitude;
                if (Longitude != "")
                {
                    Motivo = Motivo + ":" + Longitude;
                }
            }

            bool pontooffline = false;
            int pontoswebmarcados = -1;
            int idoffline = -1;


            // Every punch is written to local storage first, whatever the mode. A non-negative id
            // moves pontoswebmarcados from -1 to 0, so the display block below runs even when no
            // server write follows.
            idoffline = FuncoesDataBaseOffline.GravarPontoInserido_OFFLINE(DataHoraMarcacao, CodigoFuncionario, Motivo, "99", App.Globais.ConexaoClienteCNPJ);


            if (idoffline >= 0)
            {
                pontoswebmarcados = 0;
            }

            // The server result replaces pontoswebmarcados. A positive id means the punch is
            // stored remotely; anything else, or having no internet, marks it offline. A negative
            // server result also skips the display block below, while 0 still lets it run.
            if (App.Globais.Premium)
            {
                var current = Connectivity.NetworkAccess;
                if (current == NetworkAccess.Internet)
                {
                    ClassesBD.DadosInseridos ge = new ClassesBD.DadosInseridos();
                    pontoswebmarcados = ge.GravarPontoInserido(DataHoraMarcacao.ToString("dd/MM/yyyy"), DataHoraMarcacao.ToString("HH:mm"), 0, _viewModel.CodigoFuncionario, Motivo, "79", App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

                    if (pontoswebmarcados > 0)
                    {
                        pontooffline = false;
                    }
                    else
                    {
                        pontooffline = true;
                    }
                }
                else
                {
                    pontooffline = true;
                }
            }

            if (pontoswebmarcados >= 0)
            {
                ClassesBD.DadosFuncionarios hu = new ClassesBD.DadosFuncionarios();

                List<Models.ItemFuncionarios> listadadosfuncionario = new List<Models.ItemFuncionarios>();
                // Employee data comes from the server only when Premium and the server write
                // succeeded; in every other case it comes from the local copy for the CNPJ.
                if (App.Globais.Premium)
                {
                    if (pontooffline)
                    {
                        listadadosfuncionario = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(CodigoFuncionario, "", "", 0, false, App.Globais.ConexaoClienteCNPJ);
                    }
                    else
                    {
                        listadadosfuncionario = hu.RetornaDadosFuncionarios(CodigoFuncionario, "", "", "", false, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                    }

                    
                }
                else
                {
                    listadadosfuncionario = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(CodigoFuncionario, "", "", 0, false, App.Globais.ConexaoClienteCNPJ);
                }

                string emailtemp = "";
                bool enviaemail = true;
                // With no employee found the card stays hidden, but the success alert and the map
                // still appear. enviaemail stays true and emailtemp stays empty, so no receipt is
                // attempted.
                if (listadadosfuncionario != null && listadadosfuncionario.Count > 0)
                {
                    _viewModel.FrameBotaoMarcaPontoVisible = false;
                    _viewModel.FrameCodigoBarrasVisible = false;
                    _viewModel.DataHora = DataHoraMarcacao.ToString("HH:mm:ss");
                    _viewModel.NomeFuncionario = listadadosfuncionario[0].nome;
                    _viewModel.ImgPontoOFFLINE = pontooffline;
                    enviaemail = listadadosfuncionario[0].he04;
                    emailtemp = listadadosfuncionario[0].email;
                    // A blank primary address falls back to email2; a null email2 leaves emailtemp
                    // as it was.
                    if (emailtemp == null || emailtemp.Trim() == "")
                    {
                        if (listadadosfuncionario[0].email2 != null)
                        {
                            emailtemp = listadadosfuncionario[0].email2.Trim();
                        }
                        
                    }


                    Framelocalizado.IsVisible = true;
                }

                DependencyService.Get<IMessage>().ShortAlert("PONTO MARCADO!" + Environment.NewLine + _viewModel.NomeFuncionario);
                LBLINFORMACOES.Text = "PONTO MARCADO!";

                // The map is requested with the raw coordinate strings, so a punch with no fix
                // asks for position 0:0.
                CaRRegaMapaMarcacao(Latitude, Longitude);
                if (enviaemail && !string.IsNullOrEmpty(emailtemp))
                {
                    LBLINFORMACOES.Text = "PONTO MARCADO!" + Environment.NewLine + "Enviando Comprovante...";
                    LBLINFORMACOES.IsVisible = true;
                    // The receipt is sent synchronously on this thread, with the same date, time
                    // and coordinates that were stored.
                    bool enviou = Utilitarios.Enviaremailconfimacaodeponto(listadadosfuncionario[0], DataHoraMarcacao.ToString("dd/MM/yyyy"), DataHoraMarcacao.ToString("HH:mm"), Motivo, false);
                    if (enviou)
                    { 
                        DependencyService.Get<IMessage>().ShortAlert("COMPROVANTE ENVIADO!");
                    }
                }
            }

            // A photo is taken only when fotografaponto is set and some id is positive. When the
            // server id is not positive, the local id names the file instead. Example: server
            // write failed, local id 12, CNPJ "12.345.678/0001-90" gives
            // "12345678000190_12_marcacao.jpg".
            if ((fotografaponto && (pontoswebmarcados > 0)) || ((fotografaponto && (idoffline > 0))))
            {
                string pasta = FileSystem.AppDataDirectory;
                // Removes dots, dashes, slashes and spaces so the CNPJ is made of digits only and
                // can be used in a file name.
                string cnpjnovo = App.Globais.ConexaoClienteCNPJ.Replace(".", "").Replace("-","").Replace("/","").Replace(" ","").Trim();
                if (pontoswebmarcados <= 0)
                {
                    pontoswebmarcados = idoffline;
                }


                // Returns true only when a photo was captured and written to caminhofoto. A cancel
                // or an error keeps the punch already recorded and skips all the file handling
                // below.
                bool enviouheroku = await Picfoto_ClickedAsync(pontoswebmarcados);
                if (enviouheroku)
                {
                    // Outside Premium mode pontooffline is never set, so this branch handles every
                    // non-Premium punch as well as Premium punches that reached the server.
                    if (!pontooffline) 
                    {
                        if (App.Globais.Premium)
                        {
                            // Premium uploads the photo through FuncoesFTP. A numeric reply counts
                            // as success; any other reply is shown to the user as an error.
                            string stringretorno = FuncoesFTP.GravarArquivoServidor(new Models.ItemArmazenamento
                            {
                                Directory = "fotos",
                                SaveToAlbum = true,
                                Name = string.Format("{0}_{1}_marcacao.jpg", cnpjnovo, pontoswebmarcados)
                            }, caminhofoto);

                            if (FuncoesXm.IsNumeric(stringretorno))
                            {
                                string caminhodafoto = string.Format("{0}_{1}_marcacao.jpg", cnpjnovo, pontoswebmarcados);
                                string stringConnection = App.Globais.CaminhoWebFotos + caminhodafoto;
                                this._viewModel.CaminhoFoto = "icon_nofoto.png";

                                // The preview uses the local file when one exists and the server
                                // address built from CaminhoWebFotos otherwise.
                                if (caminhofoto == "")
                                {
                                    Picfoto.Source = stringConnection;
                                }
                                else
                                {
                                    Picfoto.Source = caminhofoto;
                                }

                            }
                            else
                            {
                                Picfoto.Source = "icon_nofoto.png";
                                DependencyService.Get<IMessage>().ShortAlert(stringretorno);
                            }
                        }
                        else
                        {
                            // The non-Premium copy goes into app data under a name holding the
                            // CNPJ twice and the id.
                            string destationPath = System.IO.Path.Combine(pasta, string.Format("{0}_{1}_{2}_marcacao.jpg", cnpjnovo, cnpjnovo, pontoswebmarcados));

                            // Copiar arquivo de origem para o caminho de destino
                            try
                            {
                                File.Copy(caminhofoto, destationPath, true);
                            }
                            catch (Exception)
                            {
                            }

                            // Verificar se o arquivo de destino foi criado com sucesso
                            if (System.IO.File.Exists(destationPath))
                            {
                                Picfoto.Source = destationPath;
                            }
                            else
                            {
                                Picfoto.Source = caminhofoto;
                            }
                        }
                    }
                    else
                    {
                        // An offline Premium punch keeps the photo through
                        // FuncoesXm.CopiarFotoLocal, under the same CNPJ_id_marcacao.jpg name that
                        // the upload uses.
                        string nomefoto = cnpjnovo + "_" + pontoswebmarcados + "_" + "marcacao.jpg";
                        FuncoesXm.CopiarFotoLocal(caminhofoto, nomefoto);
                        this._viewModel.CaminhoFoto = "icon_nofoto.png";
                        if (caminhofoto == "")
                        {
                            Picfoto.Source = nomefoto;
                        }
                        else
                        {
                            Picfoto.Source = caminhofoto;
                        }
                    }
                }

            }

            // IsBusy stays set until the countdown started here reaches its end, where
            // Tempolimpatela clears it.
            IsBusy = true;
            Tempolimpatela();
        }

        /// <summary>
        /// Captures a photo with MediaPicker and keeps a cached copy through LoadPhotoAsync. An
        /// unsupported device or a denied permission ends quietly; other errors are only written to
        /// the console.
        /// </summary>
        private async Task TakePhotoAsync()
        {
            try
            {
                FileResult photo = await MediaPicker.CapturePhotoAsync();
                await LoadPhotoAsync(photo);
                Console.WriteLine($"CapturePhotoAsync COMPLETED: {PhotoPath}");
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                // Feature is not supported on the device
            }
            catch (PermissionException pEx)
            {
                // Permissions not granted
            }
            catch (Exception ex)
            {
                Console.WriteLine($"CapturePhotoAsync THREW: {ex.Message}");
            }
        }

        /// <summary>
        /// Copies the picked file into the cache directory under its own file name and records the
        /// path in PhotoPath. A null result means the user cancelled and clears PhotoPath.
        /// </summary>
        async Task LoadPhotoAsync(FileResult photo)
        {
            // canceled
            if (photo == null)
            {
                PhotoPath = null;
                return;
            }
            // save the file into local storage
            var newFile = Path.Combine(FileSystem.CacheDirectory, photo.FileName);
            using (var stream = await photo.OpenReadAsync())
            using (var newStream = File.OpenWrite(newFile))
                await stream.CopyToAsync(newStream);

            PhotoPath = newFile;
        }

        /// <summary>
        /// Takes the punch photo, turns it a quarter turn on iOS and Android, halves both sides,
        /// encodes it as JPEG at quality 75, and writes it to the cache, leaving the path in
        /// caminhofoto.
        /// </summary>
        private async Task<bool> Picfoto_ClickedAsync(int codigobusca)
        {
          
            try
            {
                var platform = DeviceInfo.Platform;
                string plataforma = platform.ToString();

                // Capturar uma foto usando MediaPicker
                var photo = await MediaPicker.CapturePhotoAsync(new MediaPickerOptions { Title = "Capture sua foto" });

                if (photo != null)
                {

                    using (var originalStream = await photo.OpenReadAsync())
                    {
                        using (var originalBitmap = SKBitmap.Decode(originalStream))
                        { 
                            // Se o dispositivo for em formato de retrato, ajustar as dimensões da bitmap
                            SKBitmap rotatedBitmap = originalBitmap;
                            // DeviceInfo.Platform is compared through its upper-cased text, so
                            // only these two platforms get the rotation and the others keep the
                            // decoded orientation.
                            if (plataforma.ToUpper() == "IOS" || plataforma.ToUpper() == "ANDROID")
                            {
                                // The target swaps width and height. Moving the origin by the new
                                // width and then turning 90 degrees clockwise places the whole
                                // source inside it. Example: a 4000x3000 photo becomes 3000x4000.
                                rotatedBitmap = new SKBitmap(originalBitmap.Height, originalBitmap.Width);

                                using (var canvas = new SKCanvas(rotatedBitmap))
                                {
                                    canvas.Translate(rotatedBitmap.Width, 0);
                                    canvas.RotateDegrees(90);
                                    canvas.DrawBitmap(originalBitmap, 0, 0);
                                }
                            }

                            // Halving uses integer division, so 3000x4000 becomes 1500x2000 and an
                            // odd side loses half a pixel, for example 3001 becomes 1500.
                            using (var image = SKImage.FromBitmap(rotatedBitmap.Resize(new SKImageInfo(rotatedBitmap.Width / 2, rotatedBitmap.Height / 2), SKFilterQuality.Medium)))
                            using (var encodedData = image.Encode(SKEncodedImageFormat.Jpeg, 75))
                            {
                                // Salvar a imagem temporariamente

                                var processedImagePath = Path.Combine(FileSystem.CacheDirectory, "processed_photo" + DateTime.Now.ToString("HHmmssddMMyyyy") + ".jpg");
                                // The file name includes the capture time down to the second, so
                                // punches taken in different seconds get different files.
                                using (var stream = File.OpenWrite(processedImagePath))
                                {
                                    encodedData.SaveTo(stream);
                                }

                                caminhofoto = processedImagePath;
                                Console.WriteLine("Foto tirada e processada: " + processedImagePath);
                            }
                        }
                    }

                    // Starts a countdown of its own; RealizaMarcacao starts another one after this
                    // method returns.
                    Tempolimpatela();
                    return true;
                }
                else
                {
                    // Clearing the path makes RealizaMarcacao fall back to the server address or
                    // the stored name for the preview.
                    caminhofoto = "";
                    DependencyService.Get<IMessage>().ShortAlert("Foto Cancelada!");
                    return false;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Erro ao capturar foto: {ex.Message}");
                caminhofoto = "";
                DependencyService.Get<IMessage>().ShortAlert("Erro ao capturar foto! " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Shows the countdown badge and spins it once over two seconds, then ticks once a second.
        /// Each tick subtracts one from the label, and at 1 or below it resets the screen and
        /// clears IsBusy. From "07" the ticks show 6 down to 1, so the reset comes about eight
        /// seconds after the call. Each call starts its own timer on the same label.
        /// </summary>
        public async void Tempolimpatela()
        {
            FrameContador.IsVisible = true;
            LblContador.Text = "07";

            // Rotacionar a imagem Imgaguardando2 durante 2 segundos
            await Imgaguardando2.RotateTo(360, 2000);
            // Setting the rotation back to 0 lets the next RotateTo(360) spin again, because
            // rotating to the angle the view already has does not move it.
            Imgaguardando2.Rotation = 0;

            // Atualizar o valor do Label a cada 1 segundo até chegar a 1
            Device.StartTimer(new TimeSpan(0, 0, 1), () =>
            {
                
                // Not awaited, so the one-second spin runs alongside the tick instead of delaying
                // it.
                Imgaguardando2.RotateTo(360, 1000);

                // The label text doubles as the counter's state. CmdCancelaContador_Clicked writes
                // into it to end the count early.
                LblContador.Text = Convert.ToString(Convert.ToInt32(LblContador.Text) - 1);

                // Verificar se o valor do Label chegou a 1 e limpar a tela
                if (Convert.ToInt32(LblContador.Text) <= 1)
                {
                    ResetaItensdaTela();
                    IsBusy = false;
                    return false; // Parar o Timer
                }
                return true; // Continuar o Timer
            });
        }


        /// <summary>
        /// Puts the page back to idle. It clears the entry and the status, hides the employee card
        /// and the busy image, shows the button and barcode frame again according to the flags, and
        /// writes a prompt that matches the enabled inputs. With both flags off, the general title
        /// text set on the first line stays.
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

            if (!Habilitabiometria || App.Globais.CodigoFuncionarioColeta == 1)
            {
                _viewModel.FrameBotaoMarcaPontoVisible = true;
            }

            if (exibebarras)
            {
                if (Habilitacodigobarras)
                {
                    _viewModel.FrameCodigoBarrasVisible = true;
                    Txtcodigobarras.Focus();
                }
            }
            else
            {
                _viewModel.FrameCodigoBarrasVisible = false;
            }

            this.Framelocalizado.IsVisible = false;
            Imgaguardando.IsVisible = false;

            if (Habilitabiometria && Habilitacodigobarras)
            {
                LBLINFORMACOES.Text = "CLIQUE NO BOTÃO OU DIGITE O CÓDIGO DE BARRAS";
                _viewModel.FrameCodigoBarrasVisible = true;
                CmdMarcarPonto.IsEnabled = true;
            }

            if (!Habilitabiometria && Habilitacodigobarras)
            {
                LBLINFORMACOES.Text = "DIGITE O CÓDIGO DE BARRAS";
                _viewModel.FrameCodigoBarrasVisible = true;
                CmdMarcarPonto.IsEnabled = true;
            }

            if (Habilitabiometria && !Habilitacodigobarras)
            {
                LBLINFORMACOES.Text = "CLIQUE NO BOTÃO ABAIXO PARA MARCAR O PONTO";
                CmdMarcarPonto.IsEnabled = true;
            }
        }

        /// <summary>
        /// Punch routine that takes an employee record already found and writes to the server
        /// (Premium and online) or to the offline store through ClassesBD.DadosOffline. It returns
        /// the new server id on success and -1 on every other outcome, including a successful
        /// offline write. It starts the countdown before writing and again on each result path.
        /// </summary>
        private int FuncionarioLocalizado(int codigofuncionario, Models.ItemFuncionarios listadadosfuncionario, string latitude, string longitude, string strconexao, string CNPJ, string origem, string stringbase64, bool LimparTela)
        {
            var current = Connectivity.NetworkAccess;
            // Anything other than full internet access, including local-network-only access,
            // counts as offline here.
            bool SomenteOffline = current == NetworkAccess.Internet ? false : true;


            if ((codigofuncionario <= 0) || (listadadosfuncionario == null))
            {
                DependencyService.Get<IMessage>().ShortAlert("Funcionário não Localizado!");
                Imgaguardando.IsVisible = false;
                LBLINFORMACOES.IsVisible = false;
                return -1;
            }

            // Premium mode without a connection string cannot write even offline, so the routine
            // stops after hiding the status.
            if (SomenteOffline && App.Globais.Premium && (App.Globais.ConexaoClienteCrypt == ""))
            {
                DependencyService.Get<IMessage>().ShortAlert("Sem dados para Conexão! ");

                Imgaguardando.IsVisible = false;
                LBLINFORMACOES.IsVisible = false;

                return -1;
            }

            DependencyService.Get<IMessage>().ShortAlert("Registrando Ponto...");
            _viewModel.FrameCodigoBarrasVisible = false;
            _viewModel.DataHora = DateTime.Now.ToString("HH:mm:ss");
            _viewModel.NomeFuncionario = listadadosfuncionario.nome;

            if (current == NetworkAccess.Internet)
            {
                try
                {
                    App.Globais.codigofuncionario = codigofuncionario;

                    if (!fotografaponto)
                    {
                        string CNPJNOVO = App.Globais.ConexaoClienteCNPJ;
                        CNPJNOVO = CNPJNOVO.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\\", "").Trim();
                        // No separator is placed between the CNPJ digits and the employee code;
                        // for example "12345678000190" and 7 give "123456780001907_capa.jpg".
                        string foto = App.Globais.CaminhoWeb + CNPJNOVO + codigofuncionario.ToString() + "_capa.jpg";
                        _viewModel.CaminhoFoto = foto;
                    }
                    else
                    {
                        _viewModel.CaminhoFoto = "icon_nofoto.png";
                    }

                    // Errors while building the photo or the map are ignored, and the punch
                    // continues.
                    CaRRegaMapaMarcacao(latitude, longitude);
                }
                catch (Exception)
                {
                }
            }


            Framelocalizado.IsVisible = true;
            Tempolimpatela();

            string Motivo = "";
            if (latitude != "")
            {
                Motivo = latitude;
                if (longitude != "")
                {
                    Motivo = Motivo + ":" + longitude;
                }
            }

            DateTime DataHoraMarcacao = DateTime.Now;

            if (App.Globais.Premium)
            {
                if (current == NetworkAccess.Internet)
                {
                    int novoultimoregistroinserido = 0;
                    if (App.Globais.Premium)
                    {
                        Picnowifi.IsVisible = false;
                        ClassesBD.DadosInseridos gn = new ClassesBD.DadosInseridos();
                        // The next id is the largest stored id plus one. When there is none (below
                        // 1), it is the row count plus one, and a negative count leaves the value
                        // as returned. Example: a largest id of 41 gives 42; largest 0 and count 0
                        // give 1.
                        int maiorcodigoinserido = gn.RetornaMaiorcodigoCadastradoinseridos(App.Globais.tipobase, strconexao);
                        if (maiorcodigoinserido >= 1)
                        {
                            maiorcodigoinserido = maiorcodigoinserido + 1;
                        }
                        else
                        {
                            int totalderegistrosdatabelainseridos = gn.Retornatotalderegistrosdatabelainseridos(App.Globais.tipobase, strconexao);
                            if (totalderegistrosdatabelainseridos >= 0)
                            {
                                maiorcodigoinserido = totalderegistrosdatabelainseridos + 1;
                            }
                        }
                        
                        novoultimoregistroinserido = gn.GravarPontoInserido(DataHoraMarcacao.ToString("dd/MM/yyyy"), DataHoraMarcacao.ToString("HH:mm"), maiorcodigoinserido, codigofuncionario, Motivo, origem, App.Globais.tipobase, strconexao); 
                    }
                    

                    if (novoultimoregistroinserido > 0 || !App.Globais.Premium)
                    {
                        DependencyService.Get<IMessage>().ShortAlert(
                            "Marcação Realizada!"
                            + Environment.NewLine + listadadosfuncionario.nome
                            + Environment.NewLine + "Horário: " + DataHoraMarcacao.ToString("HH:mm")
                            );
                        Lblpontomarcado.Text = "PONTO MARCADO!";
                        LBLINFORMACOES.Text = "PONTO MARCADO!";
                        Lblpontomarcado.TextColor = Color.DarkGreen;

                        if (LimparTela)
                        {
                            Tempolimpatela();
                        }

                        bool enviaemail = listadadosfuncionario.he04;
                        string emailtemp = listadadosfuncionario.email?.Trim();
                        if (emailtemp == null || emailtemp.Trim() == "")
                        {
                            emailtemp = listadadosfuncionario.email2?.Trim() ?? "";
                        }

                        if (enviaemail && (emailtemp != ""))
                        {
                            LBLINFORMACOES.Text = "Enviando Comprovante...";
                            LBLINFORMACOES.IsVisible = true;
                            bool enviou = Utilitarios.Enviaremailconfimacaodeponto(listadadosfuncionario, DataHoraMarcacao.ToString("dd/MM/yyyy"), DataHoraMarcacao.ToString("HH:mm"), Motivo, false);
                            if (enviou)
                            {
                                DependencyService.Get<IMessage>().ShortAlert("Email de confirmação enviado!");
                            }
                        }

                        return novoultimoregistroinserido;
                    }
                    else
                    {
                        // A result of 0 gets a message asking for a database update, and a
                        // negative result gets the plain failure message.
                        if (novoultimoregistroinserido == 0)
                        {
                            DependencyService.Get<IMessage>().ShortAlert("Marcação NÃO Realizada! Atualizar base de dados!");
                        }
                        else
                        {
                            DependencyService.Get<IMessage>().ShortAlert("Marcação NÃO Realizada! ");
                        }

                        Lblpontomarcado.Text = "PONTO NÃO MARCADO!";
                        Lblpontomarcado.TextColor = Color.Red;
                        _viewModel.FrameBotaoMarcaPontoVisible = false;
                        if (LimparTela)
                        {
                            Tempolimpatela();
                        }

                        return -1;
                    }
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert("Conexão de Internet Indisponível");
                    Picnowifi.IsVisible = true;

                    // This offline write passes the CNPJ argument as given, while the non-Premium
                    // branch below removes its punctuation first.
                    ClassesBD.DadosOffline cn = new ClassesBD.DadosOffline();
                    ClassesBD.DadosOffline.InseridosObj itensgravados = new ClassesBD.DadosOffline.InseridosObj
                    {
                        Data = DataHoraMarcacao.ToString("dd/MM/yyyy"),
                        Hora = DataHoraMarcacao.ToString("HH:mm"),
                        Codigofuncionario = codigofuncionario,
                        Motivo = Motivo,
                        Origem = "37"
                    };


                    string stringracaoffline = cn.GravarinseridoOFFLINE(itensgravados, CNPJ);
                    // A numeric reply from the offline store means the punch was saved; the
                    // employee photo then comes from the base64 text passed in.
                    if (FuncoesXm.IsNumeric(stringracaoffline))
                    {
                        DependencyService.Get<IMessage>().ShortAlert("Marcação OFFLINE Realizada! Horário: " + DataHoraMarcacao.ToString("HH:mm"));
                        Lblpontomarcado.Text = "PONTO OFFLINE MARCADO!";
                        Lblpontomarcado.TextColor = Color.DarkGreen;

                        CarregaFotoFuncionarioOffline(stringbase64);
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().ShortAlert("Marcação NÃO Realizada! ");
                        Lblpontomarcado.Text = "PONTO NÃO MARCADO!";
                        Lblpontomarcado.TextColor = Color.Red;
                    }

                    _viewModel.FrameBotaoMarcaPontoVisible = false;
                    Tempolimpatela();

                    Imgaguardando.IsVisible = false;
                    LBLINFORMACOES.IsVisible = false;
                    return -1;
                }
            }
            else
            {
                // Non-Premium mode always takes this offline path, whatever the current
                // connection.
                string CNPJNOVO = App.Globais.ConexaoClienteCNPJ;
                CNPJNOVO = CNPJNOVO.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\\", "").Trim();

                DependencyService.Get<IMessage>().ShortAlert("Conexão de Internet Indisponível");
                Picnowifi.IsVisible = true;
                ClassesBD.DadosOffline cn = new ClassesBD.DadosOffline();
                ClassesBD.DadosOffline.InseridosObj itensgravados = new ClassesBD.DadosOffline.InseridosObj
                {
                    Data = DataHoraMarcacao.ToString("dd/MM/yyyy"),
                    Hora = DataHoraMarcacao.ToString("HH:mm"),
                    Codigofuncionario = codigofuncionario,
                    Motivo = Motivo,
                    Origem = "37"
                };
                string stringracaoffline = cn.GravarinseridoOFFLINE(itensgravados, CNPJNOVO);
                if (FuncoesXm.IsNumeric(stringracaoffline))
                {
                    DependencyService.Get<IMessage>().ShortAlert("Marcação OFFLINE Realizada! Horário: " + DataHoraMarcacao.ToString("HH:mm"));
                    Lblpontomarcado.Text = "PONTO OFFLINE MARCADO!";
                    Lblpontomarcado.TextColor = Color.DarkGreen;

                    CarregaFotoFuncionarioOffline(stringbase64);
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert("Marcação NÃO Realizada! ");
                    Lblpontomarcado.Text = "PONTO NÃO MARCADO!";
                    Lblpontomarcado.TextColor = Color.Red;
                }

                _viewModel.FrameBotaoMarcaPontoVisible = false;
                Tempolimpatela();

                Imgaguardando.IsVisible = false;
                LBLINFORMACOES.IsVisible = false;
                return -1;
            }
        }


        /// <summary>
        /// Builds the map page address on the app's web site (App.Globais.CaminhoWeb) with the
        /// coordinates in its query and replaces commas with
        /// dots, so locale-formatted values such as "-23,5" become "-23.5". Load failures are
        /// reported by webview1_Navigated.
        /// </summary>
        private void CaRRegaMapaMarcacao(string latitude, string longitude)
        {
            LBLINFORMACOES.Text = "GERANDO VISUALIZAÇÃO DA LOCALIZAÇÃO";
            string mapa = App.Globais.CaminhoWeb + "plataformaX/geolocalor.htm?" + latitude.Replace(",", ".") + "=" + longitude.Replace(",", ".");


            webview1.Source = mapa;
            Framemapa.IsVisible = true;
        }

        /// <summary>
        /// An empty string means there is no photo. A null argument passes that check and makes
        /// Convert.FromBase64String throw.
        /// </summary>
        private void CarregaFotoFuncionarioOffline(string stringbase64)
        {
            if (stringbase64 == "")
            {
                return;
            }

            byte[] imageBytes = Convert.FromBase64String(stringbase64);
            Stream stream = new MemoryStream(imageBytes);
            // The same MemoryStream is returned every time the image source asks for it.
            ImageSource imageSource = ImageSource.FromStream(() => stream);

            Picfoto.Source = imageSource;
        }

        /// <summary>
        /// Writing 0 makes the next countdown tick read -1, which meets the test for 1 or below and
        /// resets the screen straight away.
        /// </summary>
        private void CmdCancelaContador_Clicked(object sender, EventArgs e)
        {
            LblContador.Text = "0";
        }

        /// <summary>
        /// NFC is stopped only when PossuiNFC was set, which IniciaNFC does only for an NFC adapter
        /// that is switched on.
        /// </summary>
        private void ContentPage_Disappearing(object sender, EventArgs e)
        {
            if (App.Globais.PossuiNFC)
            {
                UnsubscribeEvents();
                CrossNFC.Current.StopListening();
            }
        }

        private void Txtcodigobarras_Completed(object sender, EventArgs e)
        {
            // Completed fires when input is confirmed in the entry, so typing a code and
            // confirming follows the same path as the scan and the button.
            DigitacaoBarrasConcluida();
        }

        /// <summary>
        /// Looks up the employee by the entry text and starts a punch for an active match. Outside
        /// Premium, or in Premium without internet, the local store is searched; Premium with
        /// internet searches the server. The not-found and inactive cases show a message, start the
        /// countdown, and clear and refocus the entry. Exceptions are shown in the status label.
        /// </summary>
        private void DigitacaoBarrasConcluida()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(Txtcodigobarras.Text))
                {
                    LBLINFORMACOES.Text = "DIGITE OU DIGITALIZE O CÓDIGO DE BARRAS" + Txtcodigobarras.Text.Trim();
                    return;
                }

                List<Models.ItemFuncionarios> itemfuncionario = new List<Models.ItemFuncionarios>();
               
                if (!App.Globais.Premium)
                {
                    // The code is the employee's badge (barras), as in the Premium offline lookup below.
                    itemfuncionario = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(0, "", Txtcodigobarras.Text.Trim(), 0, false, App.Globais.ConexaoClienteCNPJ);
                }
                else
                {
                    var current = Connectivity.NetworkAccess;
                    if (current == NetworkAccess.Internet)
                    {
                        ClassesBD.DadosFuncionarios listafuncionario = new ClassesBD.DadosFuncionarios();
                        itemfuncionario = listafuncionario.RetornaDadosFuncionarios(0, "", Txtcodigobarras.Text.Trim(), "", false, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                    }
                    else
                    {
                        itemfuncionario = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(0, "", Txtcodigobarras.Text.Trim(), 0, false, App.Globais.ConexaoClienteCNPJ);
                    }

                }



                if (itemfuncionario == null || itemfuncionario.Count == 0)
                {
                    if (!App.Globais.Premium)
                    {
                        // In local mode an empty employee store gets its own message, so a code
                        // that is not found can be told apart from a store that has no employees
                        // at all.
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

                if (itemfuncionario == null || itemfuncionario.Count == 0)
                {
                    LBLINFORMACOES.Text = "FUNCIONÁRIO NÃO ENCONTRADO COM O CÓDIGO INFORMADO: " + Txtcodigobarras.Text.Trim();
                    Tempolimpatela();
                    Txtcodigobarras.Text = "";
                    Txtcodigobarras.Focus();
                    return;
                }

                // Only the first match is checked and used, so duplicate codes resolve to
                // whichever record the lookup returns first.
                if (!itemfuncionario[0].ativo)
                {
                    LBLINFORMACOES.Text = "FUNCIONÁRIO INATIVO! " + Environment.NewLine + itemfuncionario[0].nome;
                    Tempolimpatela();
                    Txtcodigobarras.Text = "";
                    Txtcodigobarras.Focus();
                    return;
                }

                _viewModel.CodigoFuncionario = itemfuncionario[0].codigo;
                RealizaMarcacao(true);
            }
            catch (Exception ex)
            {
                LBLINFORMACOES.Text = ex.Message;
            }
        }

        /// <summary>
        /// Runs face authentication through FaceIDService. Success goes through
        /// BiometriaReconhecida, which punches for the configured default employee. An error text
        /// is shown as it is, and a plain failure hides the busy image.
        /// </summary>
        private async void Autenticar_com_FACEID()
        {
            var authService = new FaceIDService();
            var (smileResult, error) = await authService.AuthenticateUserAsync();

            if (smileResult)
            {
                BiometriaReconhecida();
            }
            else if (error != null)
            {
                LBLINFORMACOES.Text = "FALHA: " + error;
            }
            else
            {
                LBLINFORMACOES.Text = "FACE NÃO RECONHECIDA!";
                Imgaguardando.IsVisible = false;
            }

        }

        /// <summary>
        /// Picks the identification path in a fixed order: face check (enabled and a default
        /// employee set), barcode entry (barcodes on and biometrics off), direct punch for the
        /// default employee (biometrics off), then fingerprint. When no default employee is set
        /// (code 0 or below), every path except the barcode one ends at the "not configured"
        /// message.
        /// </summary>
        private async void CmdMarcarPonto_Clicked(object sender, EventArgs e)
        {


            if (UsarFACEID && (App.Globais.CodigoFuncionarioColeta > 0))
            {
                Autenticar_com_FACEID();
                return;
            }

            if (Habilitacodigobarras && !Habilitabiometria)
            {
                DigitacaoBarrasConcluida();
                return;
            }


            if (!Habilitabiometria && (App.Globais.CodigoFuncionarioColeta > 0))
            {
                LBLINFORMACOES.Text = "REALIZANDO MARCAÇÃO DE PONTO!";
                Imgaguardando.IsVisible = true;

                // Awaited, so the punch starts only after the two-second spin has finished.
                await Imgaguardando.RotateTo(360, 2000);
                Imgaguardando.Rotation = 0;

                _viewModel.CodigoFuncionario = App.Globais.CodigoFuncionarioColeta;

                RealizaMarcacao(true);
                return;
            }


            if (Habilitabiometria && (App.Globais.CodigoFuncionarioColeta > 0))
            {
                var platform = DeviceInfo.Platform;
                // UWP and Android use the IAuthenticator dependency service; the other platforms
                // fall through to CrossFingerprint below.
                if ((platform == DevicePlatform.UWP) || (platform.ToString().ToUpper() == "ANDROID"))
                {
                    var authService = DependencyService.Get<IAuthenticator>();

                    bool authenticated = await authService.AuthenticateAsync("Autenticando...");

                    if (authenticated)
                    {
                        BiometriaReconhecida();
                    }
                    else
                    {
                        LBLINFORMACOES.Text = "BIOMETRIA NÃO RECONHECIDA!";
                    }
                    return;
                }




                AuthenticationRequestConfiguration authRequestConfig = new AuthenticationRequestConfiguration("Authentication", "Authenticate access to your personal data");

                // When the fingerprint reader is missing, its image is hidden for the rest of the
                // page's life, until OnAppearing runs again.
                if (!(await CrossFingerprint.Current.IsAvailableAsync()))
                {
                    CMDImageImpressao.IsVisible = false;
                    DependencyService.Get<IMessage>().ShortAlert("Leitura Biométrica não disponível!");
                    return;
                }

                var authResponse = await CrossFingerprint.Current.AuthenticateAsync(authRequestConfig);

                if (authResponse.Authenticated)
                {

                    BiometriaReconhecida();
                }
                else
                {
                    LBLINFORMACOES.Text = "BIOMETRIA NÃO RECONHECIDA!";
                }
                return;
            }

            LBLINFORMACOES.Text = "FUNCIONÁRIO PADRÃO NÃO CONFIGURADO!";
        }

        /// <summary>
        /// Common end of face and fingerprint success. It shows the status, spins the busy image
        /// for two seconds, then punches for App.Globais.CodigoFuncionarioColeta, the configured
        /// employee, not one taken from the biometric result.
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

        private CameraResolution HandleCameraResolutionSelectorDelegate(
        List<CameraResolution> availableResolutions)
        {
            // Always picks the first resolution the camera offers; an empty list would throw here.
            return availableResolutions[0];
        }

        /// <summary>
        /// Opens a ZXing scanner page that prefers the front camera. A result stops scanning, pops
        /// the page on the main thread, and feeds the text through the same lookup as a typed code.
        /// </summary>
        private async void CmdLerBarras_Clicked(object sender, EventArgs e)
        {
            ZXingScannerPage scannerPage;

            var options = new MobileBarcodeScanningOptions
            {
                CameraResolutionSelector = HandleCameraResolutionSelectorDelegate,
                UseFrontCameraIfAvailable = true
            };

            try
            {
                scannerPage = new ZXingScannerPage(options);
                // Subscribe to the OnScanResult you can customize what you want to do after a successful read
                scannerPage.OnScanResult += result =>
                {

                    // Stop scanning
                    scannerPage.IsScanning = false;
                    // Pop the page and show the result
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Navigation.PopAsync();

                        // The text is set only after the scanner page is popped, so the lookup and
                        // its messages run on this page.
                        Txtcodigobarras.Text = result.Text;
                        DigitacaoBarrasConcluida();
                    });
                };

                // Navigate to our scanner page
                await Navigation.PushAsync(scannerPage);
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Only failures are handled. The message depends on App.Globais.ModoOFFLINE, and in
        /// offline mode the reconnect icon is shown so the user can try again.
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

        private async void CmdRestaurarConexao_Clicked(object sender, EventArgs e)
        {
            // Uses the CNPJ saved in preferences, falling back to a fixed default when none is
            // saved. On success it switches back to Premium online mode and hides the icon; on
            // failure nothing changes and no message is shown.
            bool consegueconectaragora = await FuncoesXm.VerificarStatusEmpregadorAsync(Preferences.Get("CNPJTexto01", "00.000.000/0000-00"));
            if (consegueconectaragora)
            {
                App.Globais.Premium = true;
                Picnowifi.IsVisible = false;
                App.Globais.ModoOFFLINE = false;
                LBLINFORMACOES.Text = "SERVIDOR CONECTADO!";
            }
        }
    }
}
