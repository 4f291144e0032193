/*
 * Builds the employee clock-in page. The constructor adds the options toolbar item, starts NFC
 * when enabled, asks for location permission and loads the Face ID, quadrant, QR-code and
 * clock-offset settings from Preferences. OnAppearing replaces the view model, reloads the photo,
 * barcode and biometric switches and starts a one-second clock. Every input path ends in
 * RealizaMarcacao, which reads GPS, can reject marks outside allowed quadrants and records the
 * mark locally first. Premium installs that are online also send the mark to the server, and the
 * page then shows the employee, the map, an optional photo and a receipt e-mail before the reset
 * countdown.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Input;

using Plugin.NFC;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

using Ponto_Digital_GPS.Controls;
using Ponto_Digital_GPS.ViewModels;
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Models;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SkiaSharp;
using QRCoder;
using static Ponto_Digital_GPS.Utilitarios;



namespace Ponto_Digital_GPS.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PainelFuncionario : ContentPage
	{
		public ICommand BackCommand { get; private set; }

		public const string ALERT_TITLE = "NFC";
		public const string MIME_TYPE = "application/tw.com.companyname.plugin_nfc";

		/// <summary>
		/// Set by Publish only when a format is passed in.
		/// </summary>
		private NFCNdefTypeFormat _type;

		/// <summary>
		/// Loaded from the habilitaQRCODE preference; when true, the mark button opens the QR
		/// scanner for the default employee.
		/// </summary>
		public bool LERQRCODE { get; private set; }
		private bool exibebarras = true;
		/// <summary>
		/// Replaced in the constructor and again on every OnAppearing, so values held by an earlier
		/// instance are dropped.
		/// </summary>
		private ColetaViewModel _viewModel = new ColetaViewModel();

		/// <summary>
		/// When true, RealizaMarcacao takes a photo after a mark that received a record id above 0.
		/// </summary>
		private bool fotografaponto;
		private bool Habilitacodigobarras;
		private bool Habilitabiometria;

		/// <summary>
		/// Guards against starting a second clock timer; OnDisappearing clears it so that
		/// UpdateClock returns false and the timer ends.
		/// </summary>
		private bool isTimerRunning;
		/// <summary>
		/// Clock offset in minutes from the tempoajustehora preference, added to both the displayed
		/// time and the recorded mark; with -3, a mark made at 10:00 is recorded as 09:57.
		/// </summary>
		private double TempoAjusteHora;


		private string PhotoPath;

	
		private bool UsarFACEID;
		/// <summary>
		/// When true, RealizaMarcacao refuses marks whose GPS position is outside every configured
		/// quadrant.
		/// </summary>
		private bool VerificaQuadrante;

		

		/// <summary>
		/// Path of the last processed photo, or empty after a cancelled or failed capture.
		/// </summary>
		public string caminhofoto = "";


		



		public PainelFuncionario()
		{
			InitializeComponent();



			// Defina o contexto de ligação para sua página
			this.BindingContext = _viewModel = new ColetaViewModel();


			var device = DeviceInfo.Platform;


			// Both branches add an "Opções" item with the same handler; only on UWP does it carry
			// an icon.
			if (device.ToString() == "UWP")
			{
				var ToolbarItemsAlterardados = new ToolbarItem
				{
					Text = "Opções",
					IconImageSource = "config_icon.png",
					Order = ToolbarItemOrder.Secondary // Define a prioridade baixa
				};
				ToolbarItemsAlterardados.Clicked += CmdOpcoesFuncionario_Clicked;
				ToolbarItems.Add(ToolbarItemsAlterardados);
			}
			else
			{
				var ToolbarItemsAlterardados = new ToolbarItem
				{
					Text = "Opções",
					Order = ToolbarItemOrder.Secondary // Define a prioridade baixa
				};
				ToolbarItemsAlterardados.Clicked += CmdOpcoesFuncionario_Clicked;
				ToolbarItems.Add(ToolbarItemsAlterardados);
			}



			// An exception in any step skips the steps after it, which leaves those settings at
			// their default values of false or 0.
			try
			{
				IniciaNFC();

				// Not awaited: the permission prompt runs while the constructor continues.
				CheckAndRequestLocationPermission();

				var hoje2 = Preferences.Get("tempoajustehora", string.Empty);
				if (hoje2.Trim() != "")
				{
					// Parsed with the current culture, so "5" gives a five-minute offset and "-3"
					// a three-minute lag.
					TempoAjusteHora = Convert.ToDouble(hoje2);
				}


				var check111 = Preferences.Get("habilitafaceid", "false");
				// Compared without case; any other value, including the default "false", disables
				// Face ID.
				if (check111.ToLower() == "true")
				{
					UsarFACEID = true;
				}
				else
				{
					UsarFACEID = false;
				}

				var check222 = Preferences.Get("VerificaQuadrante", "false");
				if (check222.ToLower() == "true")
				{
					VerificaQuadrante = true;
				}
				else
				{
					VerificaQuadrante = false;
				}

				var check333 = Preferences.Get("habilitaQRCODE", string.Empty);
				if (check333.ToLower() == "true")
				{
					// Camera and microphone permission are requested only when QR reading is on;
					// this call is not awaited.
					VerificaPermissaoCamera();

					LERQRCODE = true;
				}
				else
				{
					LERQRCODE = false;
				}


				// Runs as async void, so the constructor returns before the employer check
				// finishes.
				IniciaModoFuncionario();
			}
			catch (Exception)
			{
			}


		}

		/// <summary>
		/// Asks for camera permission if it has not been granted, then for microphone permission.
		/// Errors from the microphone step are swallowed, and neither result is checked.
		/// </summary>
		private async void VerificaPermissaoCamera()
		{
			
			// Verificar se a permissão já foi concedida
			var status = await Permissions.CheckStatusAsync<Permissions.Camera>();

			// Solicitar permissão, se necessário
			if (status != PermissionStatus.Granted)
			{
				await Permissions.RequestAsync<Permissions.Camera>();

			}

			//SOLICITA PERMISSAO DE MICROFONE PARA USUARIOS QUE JA FIZERAM A ATUALIZAÇÃO
			try
			{
				// Verificar se a permissão já foi concedida
				var status2 = await Permissions.CheckStatusAsync<Permissions.Microphone>();

				// Solicitar permissão, se necessário
				if (status2 != PermissionStatus.Granted)
				{
					await Permissions.RequestAsync<Permissions.Microphone>();
				}
			}
			catch (Exception)
			{
			    
			}

		}




		/// <summary>
		/// Swaps the collection frame for the options frame; CmdCloseOpcoes_Clicked reverses the
		/// swap.
		/// </summary>
		private void CmdOpcoesFuncionario_Clicked(object sender, EventArgs e)
		{

			FrameColetaPonto.IsVisible = false;
			FrameOpcoesFuncionario.IsVisible = true;
		}

		private void CmdCloseOpcoes_Clicked(object sender, EventArgs e)
		{

			FrameColetaPonto.IsVisible = true;
			FrameOpcoesFuncionario.IsVisible = false;
		}


		/// <summary>
		/// For a configured CNPJ, asks FuncoesXm whether the employer is active. An active employer
		/// puts the CNPJ into the page title and turns on premium mode; an inactive one shows a
		/// message asking the user to contact the employer.
		/// </summary>
		private async void IniciaModoFuncionario()
		{
			if (App.Globais.ConexaoClienteCNPJ != "00.000.000/0000-00")
			{
				bool empregadorativo = await FuncoesXm.VerificarStatusEmpregadorAsync(App.Globais.ConexaoClienteCNPJ, false);
				if (!empregadorativo)
				{
					if (App.Globais.ConexaoClienteCNPJ != "00.000.000/0000-00")
					{
						DependencyService.Get<IMessage>().ShortAlert("FAVOR ENTRAR EM CONTATO COM O EMPREGADOR!" + Environment.NewLine + "CNPJ: " + App.Globais.ConexaoClienteCNPJ);
						return;
					}

				}
				else
				{
					this.Title = "Ponto Digital (" + App.Globais.ConexaoClienteCNPJ + ")";
					App.Globais.Premium = true;
				}


			}

		}

		/// <summary>
		/// Offered only outside premium mode: sets ModoFuncionamento to 0, stores "False" under
		/// OPCOESValorboolean and opens LoginPage.
		/// </summary>
		private async void CmdModoCompleto_Clicked(object sender, EventArgs e)
		{

			if (App.Globais.Premium)
			{
				DependencyService.Get<IMessage>().ShortAlert("NO MODO PREMIUM VOCÊ DEVE RESTAURAR O SISTEMA!");
				return;
			}

			App.Globais.ModoFuncionamento = 0; //NORMAL
			string mostra = "False";
			Preferences.Set("OPCOESValorboolean", mostra);
			await Navigation.PushAsync(new LoginPage());

		}

        /// <summary>
        /// Chooses the horizontal or vertical background image by comparing the page's current
        /// width and height.
        /// </summary>
        void SetBackgroundImage()
        {
            if (this.Width > this.Height) // Se a largura for maior que a altura
            {
				PainelPage.BackgroundImageSource = "fundopontodigital_horizontal.png"; // Use imagem horizontal

			}
            else // Caso contrário
            {
				PainelPage.BackgroundImageSource = "fundopontodigital.png"; // Use imagem vertical

			}
        }


		/// <summary>
		/// Shows the full-mode button only outside premium mode, waits one second, then rebuilds
		/// the view model and reloads the photo, barcode and biometric switches. A premium install
		/// without a client connection string stops before the barcode frame and the clock are set
		/// up.
		/// </summary>
		protected override async void OnAppearing()
		{
			
			base.OnAppearing();


			if (!App.Globais.Premium)
			{
				CmdModoCompleto.IsVisible = true;
			}
			else
			{
				CmdModoCompleto.IsVisible = false;
			}




		 await Task.Delay(1000);


			// A fresh view model on each appearance clears the employee, time and photo shown by
			// the previous mark.
			this.BindingContext = _viewModel = new ColetaViewModel();

			fotografaponto = FuncoesXm.VerificaseFotografaaoMarcarPonto();
			Habilitacodigobarras = FuncoesXm.Verificaseestahabilitadocodigobarras();
			Habilitabiometria = FuncoesXm.Verificaseestahabilitadobiometria();

			if (Habilitabiometria)
			{
				_viewModel.FrameBotaoMarcaPontoVisible = true;

			}

			if (Habilitabiometria == false || App.Globais.CodigoFuncionarioColeta == 1)
			{
				_viewModel.FrameBotaoMarcaPontoVisible = true;
				// The fingerprint image is hidden whenever biometrics are off or the default
				// employee code is 1.
				CMDImageImpressao.IsVisible = false;

			}

			var getnovaempresaativa = App.Globais.ConexaoClienteCrypt;
			if (App.Globais.Premium)
			{
				getnovaempresaativa = App.Globais.ConexaoClienteCrypt;
				if (getnovaempresaativa == "")
				{
					DependencyService.Get<IMessage>().ShortAlert("Habilite Empresa Utilizadora");
					// Returning here leaves the clock timer unstarted for this appearance.
					return;
				}
			}


			if (Habilitacodigobarras)
			{
				_viewModel.FrameCodigoBarrasVisible = true;
				Txtcodigobarras.Focus();
			}
			else
			{
				_viewModel.FrameCodigoBarrasVisible = false;
			}

			// Keeps repeated appearances from stacking timers; UpdateClock keeps returning true
			// while the flag is set.
			if (!isTimerRunning)
			{
				Device.StartTimer(TimeSpan.FromSeconds(1), UpdateClock);
				isTimerRunning = true;
			}


		}
	
        /// <summary>
        /// After confirmation, resets the employer without awaiting it and deletes the local
        /// databases. The app swaps its main page and closes only when the deletion reports
        /// success.
        /// </summary>
        async void CmdApagarDados_Clicked(object sender, EventArgs e)
		{
			if (await DisplayAlert(App.Globais.NomeAplicativo, "Deseja RESTAURAR OS PADRÕES do aplicativo?" + Environment.NewLine + "ATENÇÃO: SERÃO EXCLUÍDAS AS INFORMAÇÕES, DO PONTO DIGITAL GPS, CONTIDAS NO DISPOSITIVO!", "Sim", "Não"))
			{
				FuncoesXm.ReiniciaEmpresaAsync();
				var confirma = FuncoesXm.ExcluirTodasasBasesdeDadosLocal();
				if (confirma)
				{
					Application.Current.MainPage = new NavigationPage(new AboutPage());
					DependencyService.Get<ICloseApplication>().CloseApp();
				}


			}
		}

		/// <summary>
		/// Asks for location-when-in-use only if it is not yet granted; the result is not used.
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
		/// Timer callback that shows the current time shifted by TempoAjusteHora minutes. Returning
		/// isTimerRunning keeps the timer alive until OnDisappearing clears the flag.
		/// </summary>
		bool UpdateClock()
		{
			
			if (TempoAjusteHora != 0)
			{
				this.clockLabel.Text = DateTime.Now.AddMinutes(TempoAjusteHora).ToString("HH:mm:ss");

			}
			else
			{
				this.clockLabel.Text = DateTime.Now.ToString("HH:mm:ss");

			}


			return isTimerRunning;
		}

		#region NFC


		/// <summary>
		/// Stores the format when one is given and starts publishing; the argument passed to
		/// StartPublishing is true exactly when no format is given.
		/// </summary>
		void Publish(NFCNdefTypeFormat? type = default(NFCNdefTypeFormat?))
		{
			try
			{
				if (type.HasValue)
					_type = type.Value;

				CrossNFC.Current.StartPublishing(!type.HasValue);
			}
			catch (Exception ex)
			{
				DependencyService.Get<IMessage>().ShortAlert(ex.Message);
			}

		}

		/// <summary>
		/// The iOS cancellation handler is attached only on iOS, and UnsubscribeEvents detaches
		/// under the same condition, so the two stay paired.
		/// </summary>
		private void SubscribeEvents()
		{
			CrossNFC.Current.OnMessageReceived += Current_OnMessageReceived;

			if (Device.RuntimePlatform == Device.iOS)
				CrossNFC.Current.OniOSReadingSessionCancelled += Current_OniOSReadingSessionCancelled;
		}
		void Current_OniOSReadingSessionCancelled(object sender, EventArgs e)
		{
			DependencyService.Get<IMessage>().ShortAlert("User has cancelled NFC reading session");
		}

		void UnsubscribeEvents()
		{
			CrossNFC.Current.OnMessageReceived -= Current_OnMessageReceived;

			if (Device.RuntimePlatform == Device.iOS)
				CrossNFC.Current.OniOSReadingSessionCancelled -= Current_OniOSReadingSessionCancelled;
		}

		/// <summary>
		/// Stops the clock at its next tick; NFC listening is stopped separately in
		/// ContentPage_Disappearing.
		/// </summary>
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			isTimerRunning = false;
		}



		/// <summary>
		/// Maps the tag's serial number to an employee code through FuncoesXm. A code above 0 marks
		/// the point. Otherwise the serial is shown as not found, with a different message for
		/// premium installs.
		/// </summary>
		void Current_OnMessageReceived(ITagInfo tagInfo)
		{
			if (tagInfo == null)
			{
				DependencyService.Get<IMessage>().ShortAlert("Cartão sem Etiqueta NFC");
				return;
			}

			string serial = tagInfo.SerialNumber;

			int codigofuncionarionfc = FuncoesXm.RetornaCodFuncionarioViaNFC(serial, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
			if (codigofuncionarionfc > 0)
			{
				DependencyService.Get<IMessage>().ShortAlert("Leitura NFC Realizada!" + Environment.NewLine + "Marcando o Ponto...");

				_viewModel.CodigoFuncionario = codigofuncionarionfc;
				RealizaMarcacao(true);
			}
			else
			{
				LBLINFORMACOES.Text = "NFC NÃO ENCONTRADO: " + serial;
				if (App.Globais.Premium)
				{
					DependencyService.Get<IMessage>().ShortAlert("NFC não Cadastrado ou INATIVO!" + Environment.NewLine + "Ajuste no Cadastro de Funcionários!");
				}
				else
				{
					DependencyService.Get<IMessage>().ShortAlert("Dispositivo NFC não Cadastrado!" + Environment.NewLine + "Ajuste no Cadastro de Funcionários!");
				}

			}



		}

#endregion

#region METODOS

		/// <summary>
		/// Continues only when NFC is supported and the habilitanfc preference is exactly "True".
		/// PossuiNFC is set only if the adapter is enabled, while events and listening start
		/// whenever the preference is on.
		/// </summary>
		private void IniciaNFC()
		{
			try
			{

				//verifica se existe nfc
				if (CrossNFC.IsSupported)
				{
					var nfctest = CrossNFC.Current.IsAvailable;

					var nfc = Preferences.Get("habilitanfc", string.Empty);
					if (nfc == "True")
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
			catch (Exception err)
			{
				DependencyService.Get<IMessage>().ShortAlert(err.Message);
			}
			
		}

		async Task VerificaMarcacoesOffAsync()
		{
			await VerificarPontosOffline();
		}

		/// <summary>
		/// Marks a point for the employee code in the view model. The steps run in a fixed order:
		/// read GPS, check the quadrant, apply the clock offset, write the mark locally, send it to
		/// the server for premium installs that are online, show the result and e-mail a receipt,
		/// then take the optional photo. The method ends by starting the reset countdown.
		/// </summary>
		private async void RealizaMarcacao(bool Limpatela)
		{
			// A code of 0 means no employee was chosen, so the default collection employee is used
			// instead.
			if (_viewModel.CodigoFuncionario == 0)
				_viewModel.CodigoFuncionario = App.Globais.CodigoFuncionarioColeta;

			int codigofuncionario = _viewModel.CodigoFuncionario;
			if (codigofuncionario == 0)
			{
				LBLINFORMACOES.Text = "FUNCIONÁRIO PADRÃO NÃO CONFIGURADO!";
				return;
			}

			// Chame o método para obter a localização.
			var ItemLocalizacao_ = await FuncoesXm.RetornaLocalizacaoGPSAsync();

			// Without a GPS fix both coordinates stay "0", which the map and the quadrant check
			// then receive.
			string Longitude = "0";
			string Latitude = "0";
			if (ItemLocalizacao_ != null)
			{
				Longitude = ItemLocalizacao_.longitude;
				Latitude = ItemLocalizacao_.latitude;
			}

			var datahoramarcacao = DateTime.Now;

			// The quadrant check runs before anything is written, so a rejected mark leaves no
			// local or server record.
			if (VerificaQuadrante)
				{
					var VerificaGeoClick = await DadosQuadrantes.EstaDentroDeAlgumQuadranteAsync(App.Globais.tipobase, App.Globais.ConexaoClienteCrypt, double.Parse(Latitude), double.Parse(Longitude));

					if (VerificaGeoClick == false)
					{
						DependencyService.Get<IMessage>().ShortAlert("Fora do Quadrante Permitido!" + Environment.NewLine + "PONTO NÃO MARCADO!");
						Tempolimpatela();
						return;
					}

				}

			// The offset is applied after the quadrant check: a mark made at 14:00 with
			// TempoAjusteHora set to 5 is recorded as 14:05.
			if (TempoAjusteHora != 0)
			{
				datahoramarcacao = datahoramarcacao.AddMinutes(TempoAjusteHora);

			}

			// Produces "latitude:longitude", for example "-23.5:-46.6", or "0:0" when there was no
			// GPS fix.
			string LatLong = "";
			if (Latitude != "")
			{
				LatLong = Latitude;
				if (Longitude != "")
				{
					LatLong = LatLong + ":" + Longitude;
				}
			}

			bool pontooffline = false;
			var ret = -1;

			// Every mark that reaches this point is first written to the local database; a
			// non-negative local id sets ret to 0, which means stored.
			var codigomarcacaolocal = FuncoesDataBaseOffline.GravarPontoInserido_OFFLINE(datahoramarcacao, codigofuncionario, LatLong, "99", App.Globais.ConexaoClienteCNPJ);
			if (codigomarcacaolocal >= 0)
			{

				ret = 0;

			}



			// For premium installs that are online, a server id above 0 means the mark was sent. A
			// result of 0 or less, or having no internet, sets pontooffline. A server result below
			// 0 replaces the local 0 and skips the confirmation block below.
			if (App.Globais.Premium)
			{
				 	var conecta = Connectivity.NetworkAccess;
					if (conecta == NetworkAccess.Internet)
						{
                            var dados_inseridos = new DadosInseridos();
							ret = dados_inseridos.GravarPontoInserido(datahoramarcacao.ToString("dd/MM/yyyy"),datahoramarcacao.ToString("HH:mm"), 0, _viewModel.CodigoFuncionario, LatLong, "79", App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
							if (ret > 0)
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

			if (ret >= 0)
			{
				var dados_funcionarios = new DadosFuncionarios();

				List<ItemFuncionarios> FuncionariosCollectionItens = new List<ItemFuncionarios>();
				// The employee record comes from the local database whenever the mark was not sent
				// to the server.
				if (App.Globais.Premium)
				{

					if (pontooffline)
					{
						FuncionariosCollectionItens = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(codigofuncionario, "", "", 0, false, App.Globais.ConexaoClienteCNPJ);
					}
					else
					{
						FuncionariosCollectionItens = dados_funcionarios.RetornaDadosFuncionarios(codigofuncionario, "", "", "", false, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
					}



				}
				else
				{
					FuncionariosCollectionItens = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(codigofuncionario, "", "", 0, false, App.Globais.ConexaoClienteCNPJ);
				}


				string email = "";
				bool enviaemail = true;
				if (FuncionariosCollectionItens != null && FuncionariosCollectionItens.Count > 0)
				{
					_viewModel.FrameBotaoMarcaPontoVisible = false;
					_viewModel.FrameCodigoBarrasVisible = false;
					_viewModel.DataHora = datahoramarcacao.ToString("HH:mm:ss");
					_viewModel.NomeFuncionario = FuncionariosCollectionItens[0].nome;
					_viewModel.ImgPontoOFFLINE = pontooffline;
					// The he04 flag on the employee record decides whether a receipt is e-mailed;
					// email2 is the fallback address when email is blank.
					enviaemail = FuncionariosCollectionItens[0].he04;
					email = FuncionariosCollectionItens[0].email;
					if (email == null || email.Trim() == "")
					{
						if (FuncionariosCollectionItens[0].email2 != null)
							email = FuncionariosCollectionItens[0].email2.Trim();
					}
					Framelocalizado.IsVisible = true;
				}

				DependencyService.Get<IMessage>().ShortAlert("PONTO MARCADO!" + Environment.NewLine + _viewModel.NomeFuncionario);
				LBLINFORMACOES.Text = "PONTO MARCADO!";
				// The map uses the unshifted coordinates, including "0" values when there was no
				// fix.
				CaRRegaMapaMarcacao(Latitude, Longitude);

				if (enviaemail && !string.IsNullOrEmpty(email))
				{
					LBLINFORMACOES.Text = "PONTO MARCADO!" + Environment.NewLine + "Enviando Comprovante...";
					LBLINFORMACOES.IsVisible = true;
					var emailenviado = Utilitarios.Enviaremailconfimacaodeponto(FuncionariosCollectionItens[0], datahoramarcacao.ToString("dd/MM/yyyy"), datahoramarcacao.ToString("HH:mm"), LatLong, false);
					if (emailenviado)
					{
						DependencyService.Get<IMessage>().ShortAlert("COMPROVANTE ENVIADO!");
					}

				}
			}

			// A photo is taken when either the server id or the local id is above 0. If the server
			// gave no id, the local id names the file: with local id 57 the name ends in
			// "_57_marcacao.jpg".
			if ((fotografaponto && ret > 0) || (fotografaponto && codigomarcacaolocal > 0))
			{

				string pasta = FileSystem.AppDataDirectory;
				// The CNPJ is reduced to digits only so it can be used in file names.
				var cnpjnovo = App.Globais.ConexaoClienteCNPJ.Replace(".", "").Replace("-", "").Replace("/", "").Replace(" ", "").Trim();

				if (ret <= 0)
				{
					ret = codigomarcacaolocal;
				}


				if (await Picfoto_ClickedAsync(ret))
				{
					if (!pontooffline)
					{


						if (App.Globais.Premium)
						{
							// A premium install that is online uploads the photo to the "fotos"
							// directory; a numeric return counts as success, and any other text is
							// shown as the error.
							var arquivoweb = FuncoesFTP.GravarArquivoServidor(new ItemArmazenamento()
							{

								Directory = "fotos",
								SaveToAlbum = true,
								Name = cnpjnovo + "_" + ret.ToString() + "_marcacao.jpg"

							}, caminhofoto);

							var fotoenviada = FuncoesXm.IsNumeric(arquivoweb);
							if (fotoenviada)
							{

								string foto_web = cnpjnovo.Trim() + "_" + ret.ToString() + "_marcacao.jpg";
								string fotoTmp = App.Globais.CaminhoWebFotos + foto_web;

								_viewModel.CaminhoFoto = "icon_nofoto.png";
								if (caminhofoto == "")
								{
									Picfoto.Source = fotoTmp;


								}
								else
								{
									Picfoto.Source = caminhofoto;


								}

							}
							else
							{
								Picfoto.Source = "icon_nofoto.png";
								DependencyService.Get<IMessage>().ShortAlert(arquivoweb);
							}

						}
						else
						{
							// Outside premium mode the photo is copied into AppDataDirectory with
							// the CNPJ appearing twice in the name. Copy errors are swallowed, and
							// the preview falls back to the cached photo.
							string NomeArquivo_Temp = Path.Combine(pasta, string.Format("{0}_{1}_{2}_marcacao.jpg", cnpjnovo, cnpjnovo, ret));
							try
							{
								File.Copy(caminhofoto, NomeArquivo_Temp, true);
							}
							catch (Exception)
							{
							}
							if (File.Exists(NomeArquivo_Temp))
							{
								Picfoto.Source = NomeArquivo_Temp;
							}
							else
							{
								Picfoto.Source = caminhofoto;
							}

						}
					}
					else
					{

						// Marks that were not sent hand the photo to FuncoesXm.CopiarFotoLocal
						// under the same name pattern the server upload uses.
						string NomeArquivo_Temp = cnpjnovo + "_" + ret.ToString() + "_marcacao.jpg";
						FuncoesXm.CopiarFotoLocal(caminhofoto, NomeArquivo_Temp);


						_viewModel.CaminhoFoto = "icon_nofoto.png";
						if (caminhofoto == "")
						{
							Picfoto.Source = NomeArquivo_Temp;


						}
						else
						{
							Picfoto.Source = caminhofoto;


						}

					}
				}



			}

			// Tempolimpatela clears this flag when its countdown ends.
			IsBusy = true;


			Tempolimpatela();





		}

		/// <summary>
		/// Copies a picked file into the cache directory under its own file name and stores the new
		/// path in PhotoPath; a null photo clears PhotoPath.
		/// </summary>
		private async Task LoadPhotoAsync(FileResult photo)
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
        #endregion
    }
}
