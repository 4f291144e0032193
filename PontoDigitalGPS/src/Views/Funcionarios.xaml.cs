/*
 * Runs the employee screen: it searches for employees, steps back and forth through them, masks
 * CPF/CNPJ input, fills the address from a CEP, and links NFC cards to employee records. The
 * constructor builds the toolbar and loads the sector list. OnAppearing then reads App.Globais
 * codes to pick which of three frames (employee data, search, new registration) to show. Every
 * handler changes the screen by setting visibility flags and lists on the shared
 * FuncionariosViewModel. NFC reading starts only after ListarNFC subscribes the CrossNFC events,
 * and it is stopped when the page disappears or the back button is pressed.
 */
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ViewModels;
using Plugin.NFC;
using System;
using System.Collections.Generic;
using System.Security.Policy;
using System.Text.RegularExpressions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Funcionarios : ContentPage
    {

        /// <summary>
        /// Shared view model that is also the page's BindingContext; every handler below changes
        /// the screen through its frame flags and lists rather than touching controls directly.
        /// </summary>
        private Ponto_Digital_GPS.ViewModels.FuncionariosViewModel _viewModel;

        public const string ALERT_TITLE = "NFC";
        /// <summary>
        /// MIME type put on the records written in the WellKnown, Mime and fallback branches of
        /// Current_OnTagDiscovered.
        /// </summary>
        public const string MIME_TYPE = "application/tw.com.companyname.plugin_nfc";

        /// <summary>
        /// Record format chosen by the last Publish call that had a type, and read later by
        /// Current_OnTagDiscovered when a tag comes near; until then it holds the enum's default
        /// value.
        /// </summary>
        private Plugin.NFC.NFCNdefTypeFormat _type;

        public Funcionarios()
        {

            InitializeComponent();
            BindingContext = _viewModel = new FuncionariosViewModel();

            // Both branches add the same four toolbar items with the same handlers, in the same
            // order; only UWP gets icon images.
            if (DeviceInfo.Platform.ToString() == "UWP")
            {
                var Voltar = new ToolbarItem
                {
                    Text = "Voltar",
                    IconImageSource = "back_white.png",
                    Order = ToolbarItemOrder.Primary
                };
                Voltar.Clicked += CmdVoltar_Clicked;

                var Avancar = new ToolbarItem
                {
                    Text = "Avançar",
                    IconImageSource = "NextWhite.png",
                    Order = ToolbarItemOrder.Primary
                };
                Avancar.Clicked += CmdAvancar_Clicked;

                var Buscar = new ToolbarItem
                {
                    Text = "Buscar",
                    IconImageSource = "BuscaWhite.png",
                    Order = ToolbarItemOrder.Primary
                };
                Buscar.Clicked += ToolbarItem_Clicked;

                var Novo = new ToolbarItem
                {
                    Text = "Novo",
                    IconImageSource = "maisredondo.png",
                    Order = ToolbarItemOrder.Primary
                };
                Novo.Clicked += ToolbarItem_Clicked_1;

                this.ToolbarItems.Add(Voltar);
                this.ToolbarItems.Add(Avancar);
                this.ToolbarItems.Add(Buscar);
                this.ToolbarItems.Add(Novo);
            }
            else
            {
                var Voltar = new ToolbarItem
                {
                    Text = "Voltar",
                    Order = ToolbarItemOrder.Primary
                };
                Voltar.Clicked += CmdVoltar_Clicked;


                var Avancar = new ToolbarItem
                {
                    Text = "Avançar",
                    Order = ToolbarItemOrder.Primary
                };
                Avancar.Clicked += CmdAvancar_Clicked;

                var Buscar = new ToolbarItem
                {
                    Text = "Buscar",
                    Order = ToolbarItemOrder.Primary
                };
                Buscar.Clicked += ToolbarItem_Clicked;

                var Novo = new ToolbarItem
                {
                    Text = "Novo",
                    Order = ToolbarItemOrder.Primary
                };
                Novo.Clicked += ToolbarItem_Clicked_1;

                this.ToolbarItems.Add(Voltar);
                this.ToolbarItems.Add(Avancar);
                this.ToolbarItems.Add(Buscar);
                this.ToolbarItems.Add(Novo);
            }

            //LISTA SETORES
            //====================================
            if (App.Globais.Premium)
            {
                DadosSubCadastros cad = new DadosSubCadastros();
                // Premium installs read the sector list through the encrypted client connection,
                // and others read it from the offline store keyed by the client CNPJ.
                _viewModel.ListaSetores = cad.PreencheComboSubCadastros(5, false, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }
            else
            {
                _viewModel.ListaSetores = FuncoesDataBaseOffline.PreencheComboSubCadastros_OFFLINE(5, false, App.Globais.ConexaoClienteCNPJ);
            }
            // ================================================================

            SetBackgroundImage(); 
        }

        /// <summary>
        /// Picks the landscape background only when the page is strictly wider than tall; a square
        /// size gets the portrait image.
        /// </summary>
        private void SetBackgroundImage()
        {
            if (this.Width > this.Height)
            {
                FuncionariosPage.BackgroundImageSource = "fundopontodigital_horizontal.png";
            }
            else
            {
                FuncionariosPage.BackgroundImageSource = "fundopontodigital.png";
            }
        }

        /// <summary>
        /// Runs on every size change, including rotation, so the background follows the
        /// orientation.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            SetBackgroundImage();
        }


        /// <summary>
        /// Handler for the CEP entry inside an employee template: the entry's BindingContext must
        /// be an ItemFuncionarios, or nothing happens.
        /// </summary>
        private async void OnCEPTextChanged(object? sender, TextChangedEventArgs e)
        {
            if (sender is Entry cepEntry)
            {
                if (cepEntry.BindingContext is ItemFuncionarios funcionario)
                {
                    if (e.NewTextValue.Trim() == "") { return; }

                    // The lookup runs only when the text is exactly 8 characters long, e.g.
                    // "01001000"; 7 or 9 characters do nothing, and no digit check is made here.
                    if (funcionario != null && e.NewTextValue.Length == 8)
                    {
                        var endereco = await FuncoesXm.BuscarEnderecoPorCEP(e.NewTextValue);
                        if (endereco != null)
                        {
                            // The view model copies the found address into the same employee item
                            // the entry is bound to.
                            _viewModel.PreencherEnderecoTela(funcionario, endereco);
                        }
                        else
                        {
                            await DisplayAlert("Erro", "CEP não encontrado ou inválido.", "OK");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the screen by pushing a fresh Funcionarios page. It then removes the page just
        /// below it, the current instance, so Back does not return to the old copy.
        /// </summary>
        private async void ViewModel_RecarregarSolicitado(object? sender, EventArgs e)
        {
            await Navigation.PushAsync(new Funcionarios());
            Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
        }

        /// <summary>
        /// Re-runs the frame and data selection in OnAppearing without a navigation event.
        /// </summary>
        public void UpdatePageData()
        {
            OnAppearing();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The NFC frame is hidden on iOS and shown on every other platform.
            if (DeviceInfo.Platform.ToString().ToUpper() == "IOS")
            {
                _viewModel.FrameNFCVisible = false;
            }
            else
            {
                _viewModel.FrameNFCVisible = true;
            }

            // Priority order: an employee already on screen, then a one-shot search code, then a
            // collection code, and otherwise the new-registration frame.
            if (App.Globais.CodigoFuncionarioemTela > 0)
            {
                //carregando direto a tela do funcionario anterior
                _viewModel.ListaItemsdadosFuncionarios = _viewModel.CarregaFuncionarioUnico(App.Globais.CodigoFuncionarioemTela, false);
                _viewModel.FrameDadosFuncionarioVisible = true;
                _viewModel.FrameBuscaFuncionariosVisible = false;
                _viewModel.FrameCadastroNovoFuncionarioVisible = false;
            }
            else
            {
                if (App.Globais.codigobusca > 0)
                {
                    _viewModel.CarregaDadosFuncionario(App.Globais.codigobusca);
                    _viewModel.FrameDadosFuncionarioVisible = true;
                    _viewModel.FrameBuscaFuncionariosVisible = false;
                    _viewModel.FrameCadastroNovoFuncionarioVisible = false;
                    // Cleared after use so the search result opens only once; the next appearance
                    // falls through to the other cases.
                    App.Globais.codigobusca = 0;
                }
                else
                {
                    if (App.Globais.CodigoFuncionarioColeta > 0)
                    {

                        _viewModel.ListaItemsdadosFuncionarios = _viewModel.CarregaFuncionarioUnico(App.Globais.CodigoFuncionarioColeta, false);
                        // Assumes CarregaFuncionarioUnico returns a List<ItemFuncionarios>. An
                        // empty result means the collection code has no stored employee, so the
                        // registration frame is shown instead.
                        if (((List<ItemFuncionarios>)_viewModel.ListaItemsdadosFuncionarios).Count == 0)
                        {
                            _viewModel.FrameDadosFuncionarioVisible = false;
                            _viewModel.FrameBuscaFuncionariosVisible = false;
                            _viewModel.FrameCadastroNovoFuncionarioVisible = true;
                        }
                        else
                        {
                            _viewModel.FrameDadosFuncionarioVisible = true;
                            _viewModel.FrameBuscaFuncionariosVisible = false;
                            _viewModel.FrameCadastroNovoFuncionarioVisible = false;
                        }

                    }
                    else
                    {
                            _viewModel.FrameDadosFuncionarioVisible = false;
                            _viewModel.FrameBuscaFuncionariosVisible = false;
                            _viewModel.FrameCadastroNovoFuncionarioVisible = true;
                        //BOTÃO NOVO FUNCIONARIO
                    }
                }
            }
        }

        
        /// <summary>
        /// Search button: the first press opens the search frame. A second press while search is
        /// open goes to the new-registration frame, not back to the employee data.
        /// </summary>
        private void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            if (!_viewModel.FrameBuscaFuncionariosVisible)
            {
                _viewModel.FrameDadosFuncionarioVisible = false;
                _viewModel.FrameBuscaFuncionariosVisible = true;
                _viewModel.FrameCadastroNovoFuncionarioVisible = false;
            }
            else
            {
                _viewModel.FrameDadosFuncionarioVisible = false;
                _viewModel.FrameBuscaFuncionariosVisible = false;
                _viewModel.FrameCadastroNovoFuncionarioVisible = true;
            }
        }

        /// <summary>
        /// Live search: numeric text such as "12" searches at any length, while names need more
        /// than 3 characters ("Ana" clears the list, "Anas" searches). The checks use the trimmed
        /// text but the query gets the text as typed.
        /// </summary>
        private void TxtBuscaFuncionarios_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TxtBuscaFuncionarios.Text.Trim() == "")
            {
                _viewModel.ListaItemsFuncionarios = null;
            }
            else
            {
                if (FuncoesXm.IsNumeric(TxtBuscaFuncionarios.Text.Trim()))
                {
                    _viewModel.ListaItemsFuncionarios = FuncoesXm.CarregaListaFuncionarioscomBusca(TxtBuscaFuncionarios.Text);
                }
                else
                {
                    if (TxtBuscaFuncionarios.Text.Length > 3)
                    {
                        _viewModel.ListaItemsFuncionarios = FuncoesXm.CarregaListaFuncionarioscomBusca(TxtBuscaFuncionarios.Text);
                    }
                    else
                    {
                        _viewModel.ListaItemsFuncionarios = null;
                    }
                }
            }

        }

        /// <summary>
        /// The Novo button opens the separate NovoFuncionario page instead of using the in-page
        /// registration frame.
        /// </summary>
        private async void ToolbarItem_Clicked_1(object sender, EventArgs e)
        {
           await Navigation.PushAsync(new NovoFuncionario());
        }

        /// <summary>
        /// Masks the entry as CPF or CNPJ depending on how many digits the new text holds. Setting
        /// Text fires this handler again, but the second pass yields the same string, so the final
        /// comparison stops the loop.
        /// </summary>
        private void TxtCNPJ_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextChangedEventArgs m_Event = e;
            if (m_Event.NewTextValue == null)
            {
                return;
            }
            string number = m_Event.NewTextValue;
            if (m_Event.NewTextValue != m_Event.OldTextValue)
            {
                Entry m_Entry = (Entry)sender;
                // Keeps digits only, pads to 14 with spaces and cuts anything beyond 14. The
                // punctuation inserts below then always have enough characters, and the padding is
                // trimmed off afterwards.
                string entry = System.Text.RegularExpressions.Regex.Replace(m_Event.NewTextValue, "[^0-9]", "");
                entry = entry.PadRight(14);
                if (entry.Length > 14)
                    entry = entry.Remove(14);
                // Exactly 11 digits gives the CPF layout: "12345678901" becomes "123.456.789-01".
                // Once a 12th digit is typed, the text switches to the CNPJ layout.
                if (System.Text.RegularExpressions.Regex.Replace(number, "[^0-9]", "").Length == 11)
                {
                    entry = entry.Insert(3, ".").Insert(7, ".").Insert(11, "-").TrimEnd(' ', '.', '-', '/');
                }
                else
                {
                    // CNPJ layout: "12345678000199" becomes "12.345.678/0001-99". With fewer
                    // digits, TrimEnd drops the padding and dangling separators, so "1234" becomes
                    // "12.34".
                    entry = entry.Insert(2, ".").Insert(6, ".").Insert(10, "/").Insert(15, "-").TrimEnd(' ', '.', '-', '/');
                }

                if (m_Entry.Text != entry)
                    m_Entry.Text = entry;
            }
        }
        /// <summary>
        /// Back button: loads every registered employee code, from the remote base for Premium or
        /// the offline store otherwise, and moves to the record before the current one.
        /// </summary>
        private void CmdVoltar_Clicked(object sender, EventArgs e)
        {
            List<string> listacodigoscadastros = new List<string>();

            DadosFuncionarios dados = new DadosFuncionarios();
            if (App.Globais.Premium)
            {
                listacodigoscadastros = dados.RetornalistadecodigoscadastradosFuncionarios(App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }
            else
            {
                listacodigoscadastros = FuncoesDataBaseOffline.RetornalistadecodigoscadastradosFuncionarios(App.Globais.ConexaoClienteCNPJ);
            }

            // A null or empty list stops navigation. The Premium message also mentions the
            // connection, since the remote call may have failed rather than found nothing.
            if (listacodigoscadastros == null || listacodigoscadastros.Count == 0)
            {
                if (App.Globais.Premium)
                {
                    DependencyService.Get<IMessage>().ShortAlert("Cadastro de Funcionarios Vazio ou sem Conexão!");
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert("Cadastro de Funcionarios Vazio!");
                }
                return;
            }

            int codigoaverificar = App.Globais.CodigoFuncionarioemTela;
            if (codigoaverificar == 0)
            {
                // With no employee on screen (code 0), navigation starts from the last code in the
                // list; Avancar starts from the first instead. The codes must be numeric strings
                // for Convert.ToInt32.
                codigoaverificar = Convert.ToInt32(listacodigoscadastros[listacodigoscadastros.Count - 1]);
            }
            VoltarRegistroFuncionarios(codigoaverificar, listacodigoscadastros);
        }

        /// <summary>
        /// Asks FuncoesXm.VoltarRegistro for the code before codigoaverificar. A numeric answer is
        /// loaded into the data frame; any other answer stops with nothing changed on screen.
        /// </summary>
        private void VoltarRegistroFuncionarios(int codigoaverificar, List<string> listacodigoscadastros)
        {
            // Turns the loading indicator on; each path inside the null check turns it off again.
            _viewModel.CarregandoJanela = true;

            if (listacodigoscadastros != null)
            {
                string aviso = FuncoesXm.VoltarRegistro(listacodigoscadastros, Convert.ToString(codigoaverificar));
                if (FuncoesXm.IsNumeric(aviso))
                {
                    codigoaverificar = Convert.ToInt32(aviso);
                }
                else
                {
                    _viewModel.CarregandoJanela = false;
                    return;
                }
                _viewModel.ListaItemsdadosFuncionarios = null;

                _viewModel.ListaItemsdadosFuncionarios = _viewModel.CarregaFuncionarioUnico(codigoaverificar, false);
                _viewModel.CarregandoJanela = false;

                // A returned code of 0 is treated as having reached the start of the list, and
                // only the toast is shown for it.
                if (codigoaverificar == 0)
                {
                    DependencyService.Get<IMessage>().ShortAlert("Primeiro Registro!");
                }
            }
        }

        /// <summary>
        /// Forward button: mirrors CmdVoltar_Clicked, except that with no employee on screen it
        /// starts from the first code in the list.
        /// </summary>
        private void CmdAvancar_Clicked(object sender, EventArgs e)
        {
            int codigoaverificar = App.Globais.CodigoFuncionarioemTela;

            List<string> listacodigoscadastros = new List<string>();

            DadosFuncionarios dados = new DadosFuncionarios();
            if (App.Globais.Premium)
            {
                listacodigoscadastros = dados.RetornalistadecodigoscadastradosFuncionarios(App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }
            else
            {
                listacodigoscadastros = FuncoesDataBaseOffline.RetornalistadecodigoscadastradosFuncionarios(App.Globais.ConexaoClienteCNPJ);
            }

            if (listacodigoscadastros == null || listacodigoscadastros.Count == 0)
            {
                if (App.Globais.Premium)
                {
                    DependencyService.Get<IMessage>().ShortAlert("Cadastro de Funcionarios Vazio ou sem conexão!");
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert("Cadastro de Funcionarios Vazio!");
                }
                return;
            }

            if (codigoaverificar == 0)
            {
                codigoaverificar = Convert.ToInt32(listacodigoscadastros[0]);
            }

            AvancarRegistroFuncionarios(codigoaverificar, listacodigoscadastros);
        }

        /// <summary>
        /// Asks FuncoesXm.AvancarRegistro for the next code. A numeric answer is loaded, a
        /// non-numeric one aborts, and a returned 0 is reported as the last record.
        /// </summary>
        private void AvancarRegistroFuncionarios(int codigoaverificar, List<string> listacodigoscadastros)
        {
            _viewModel.CarregandoJanela = true;

            if (listacodigoscadastros != null)
            {
                string aviso = FuncoesXm.AvancarRegistro(listacodigoscadastros, Convert.ToString(codigoaverificar));
                if (FuncoesXm.IsNumeric(aviso))
                {
                    codigoaverificar = Convert.ToInt32(aviso);
                }
                else
                {
                    _viewModel.CarregandoJanela = false;
                    return;
                }

                _viewModel.ListaItemsdadosFuncionarios = _viewModel.CarregaFuncionarioUnico(codigoaverificar, false);
                _viewModel.CarregandoJanela = false;

                if (codigoaverificar == 0)
                {
                    DependencyService.Get<IMessage>().ShortAlert("Último Registro!");
                }
            }
        }

        internal void Button_Clicked_StartListening(object sender, EventArgs e)
        {
            ListarNFC(true);
        }

        /// <summary>
        /// Starts NFC card reading. The mensagem flag controls whether the unavailable, disabled
        /// and exception alerts are shown; the "bring the card close" prompt appears either way.
        /// </summary>
        private void ListarNFC(bool mensagem)
        {
            try
            {

                // Reading stays off until the "habilitanfc" preference holds the string "True",
                // which is set from the main screen's options tab.
                if (Preferences.Get("habilitanfc", string.Empty) != "True")
                {
                    
                    DependencyService.Get<IMessage>().ShortAlert("Habilite APROXIMAÇÃO (NFC) na guia OPÇÔES da tela principal.");
                    return;
                }

                if (CrossNFC.IsSupported)
                {

                    // On iOS, reading goes through the platform INFCReader service, whose handler
                    // here only writes the serial to the console. The method returns before the
                    // CrossNFC checks and subscriptions below.
                    if (DeviceInfo.Platform.ToString().ToUpper() == "IOS")
                    {
                        INFCReader nfcService = DependencyService.Get<INFCReader>();
                        if (nfcService != null)
                        {
                            nfcService.NFCSerialRead += (sender, serial) =>
                            {
                                // Lógica para processar o serial lido
                                Console.WriteLine($"Serial lido: {serial}");
                            };
                            nfcService.StartReading();
                        }
                        return;
                    }

                    // A missing or disabled reader hides the NFC search button and ends the call
                    // without listening.
                    if (!CrossNFC.Current.IsAvailable)
                    {
                        CMDNFCBUSCA.IsVisible = false;
                        if (mensagem)
                        {
                            DependencyService.Get<IMessage>().ShortAlert("Leitura NFC não disponível neste dispositivo");
                        }
                        return;
                    }

                    if (!CrossNFC.Current.IsEnabled)
                    {
                        CMDNFCBUSCA.IsVisible = false;

                        if (mensagem)
                        {
                            DependencyService.Get<IMessage>().ShortAlert("A Leitura NFC está DESABILITADA!");
                        }
                        return;
                    }

                    // Events must be attached before StartListening so the first card read reaches
                    // Current_OnMessageReceived.
                    SubscribeEvents();

                    CrossNFC.Current.StartListening();
                    // PossuiNFC tells ContentPage_Disappearing that listening was started and must
                    // be stopped.
                    App.Globais.PossuiNFC = true;
                    CMDNFCBUSCA.IsVisible = true;

                    DependencyService.Get<IMessage>().ShortAlert("Aproxime o Cartão com NFC (Aproximação)!");
                }
                else
                {
                    CMDNFCBUSCA.IsVisible = false;
                }


            }
            catch (Exception ex)
            {
                if (mensagem)
                {
                    DependencyService.Get<IMessage>().ShortAlert(ex.Message);
                }            }
        }

        /// <summary>
        /// The three write buttons each store a record format for the next tag; FormatTag passes no
        /// type, which means the next tag is formatted.
        /// </summary>
        private void Button_Clicked_StartWriting(object sender, EventArgs e)
            => Publish(Plugin.NFC.NFCNdefTypeFormat.WellKnown);

        private void Button_Clicked_StartWriting_Uri(object sender, EventArgs e)
            => Publish(Plugin.NFC.NFCNdefTypeFormat.Uri);

        private void Button_Clicked_StartWriting_Custom(object sender, EventArgs e)
            => Publish(Plugin.NFC.NFCNdefTypeFormat.Mime);

        private void Button_Clicked_FormatTag(object sender, EventArgs e)
            => Publish();

        /// <summary>
        /// Starts publishing mode. The actual write or format happens later in
        /// Current_OnTagDiscovered. A null type starts publishing with the format flag set and
        /// leaves _type as it was.
        /// </summary>
        private void Publish(Plugin.NFC.NFCNdefTypeFormat? type = null)
        {
            try
            {
                if (type.HasValue)
                {
                    _type = type.Value;
                }

                CrossNFC.Current.StartPublishing(!type.HasValue);
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(ex.Message);
            }
        }


        /// <summary>
        /// CPF-only mask: digits are cut to 11 and trailing separators trimmed. "12345678901"
        /// becomes "123.456.789-01", and a partial "1234" becomes "123.4".
        /// </summary>
        private void TxtCPF_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextChangedEventArgs m_Event = e;
            if (m_Event.NewTextValue == null)
            {
                return;
            }
            if (m_Event.NewTextValue != m_Event.OldTextValue)
            {
                Entry m_Entry = (Entry)sender;
                string entry = System.Text.RegularExpressions.Regex.Replace(m_Event.NewTextValue, "[^0-9]", "");
                entry = entry.PadRight(11);
                if (entry.Length > 11)
                    entry = entry.Remove(11);
                entry = entry.Insert(3, ".").Insert(7, ".").Insert(11, "-").TrimEnd(' ', '.', '-');
                if (m_Entry.Text != entry)
                    m_Entry.Text = entry;
            }
        }


        /// <summary>
        /// Removes each handler before adding it, so calling this on every ListarNFC run never
        /// attaches a handler twice. UWP is skipped.
        /// </summary>
        private void SubscribeEvents()
        {
            if (DeviceInfo.Platform.ToString() != "UWP")
            { 
                CrossNFC.Current.OnMessageReceived -= Current_OnMessageReceived;
                CrossNFC.Current.OnMessagePublished -= Current_OnMessagePublished;
                CrossNFC.Current.OnTagDiscovered -= Current_OnTagDiscovered;
                CrossNFC.Current.OnMessageReceived += Current_OnMessageReceived;
                CrossNFC.Current.OnMessagePublished += Current_OnMessagePublished;
                CrossNFC.Current.OnTagDiscovered += Current_OnTagDiscovered;
            }
        }

        /// <summary>
        /// Detaches the three CrossNFC handlers, plus the iOS session-cancel handler on iOS.
        /// Nothing is done on UWP, and any exception propagates to the caller.
        /// </summary>
        private void UnsubscribeEvents()
        {
            try
            {
                if (DeviceInfo.Platform.ToString() == "UWP")
                { 
                    return;
                }

                try
                {
                    CrossNFC.Current.OnMessageReceived -= Current_OnMessageReceived;
                    CrossNFC.Current.OnMessagePublished -= Current_OnMessagePublished;
                    CrossNFC.Current.OnTagDiscovered -= Current_OnTagDiscovered;

                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        CrossNFC.Current.OniOSReadingSessionCancelled -= Current_OniOSReadingSessionCancelled;
                    }
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
            catch (Exception ex2)
            {
                throw;
            }

        }

        /// <summary>
        /// Handles a card read: a serial already linked to an employee is either opened (while
        /// searching) or reported. An unlinked serial is attached to the employee currently on
        /// screen.
        /// </summary>
        private void Current_OnMessageReceived(Plugin.NFC.ITagInfo tagInfo)
        {
            
            if (tagInfo == null)
            {
                DependencyService.Get<IMessage>().ShortAlert("Cartão sem Etiqueta NFC");
                return;
            }
            string serialNumber = tagInfo.SerialNumber;
            // A positive code means the card's serial already belongs to an employee. The lookup
            // always uses the tipobase and encrypted connection, whatever the Premium flag says.
            int codnfc = FuncoesXm.RetornaCodFuncionarioViaNFC(serialNumber, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            if (codnfc > 0)
            {
                // While the search frame is open, the card acts as a search key: the matching
                // employee is loaded and the data frame replaces search.
                if (_viewModel.FrameBuscaFuncionariosVisible)
                    {
                        DependencyService.Get<IMessage>().ShortAlert("Funcionário localizado via NFC! (" + codnfc.ToString() + ")");
                        _viewModel.FrameCadastroNovoFuncionarioVisible = false;
                        _viewModel.FrameDadosFuncionarioVisible = true;

                        _viewModel.ListaItemsdadosFuncionarios = _viewModel.CarregaFuncionarioUnico(codnfc, false);
                        _viewModel.CarregandoJanela = false;
                        _viewModel.FrameBuscaFuncionariosVisible = false;
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().ShortAlert("NFC JÁ CADASTRADO! (" + codnfc.ToString() + ")");
                    }
                    return;

            }

            DadosFuncionarios dados = new DadosFuncionarios();
            List<ItemFuncionarios> PontEscolhido = new List<ItemFuncionarios>();
            int codigoemtela = App.Globais.CodigoFuncionarioemTela;
            // Takes the first record returned for the employee on screen, stores the card serial
            // in barras and marks the employee active before saving.
            var func = dados.RetornaDadosFuncionarios(codigoemtela, "", "", "", false, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt)[0];
            func.barras = serialNumber;
            func.ativo = true;

            _viewModel.SalvarFuncionarioItemSelected(func);

            App.Globais.PossuiNFC = true;
            DependencyService.Get<IMessage>().ShortAlert("Leitura NFC Realizada com Sucesso!" + Environment.NewLine + "Cadastro Atualizado!");

            // Reloads the same employee so the screen shows the saved serial.
            _viewModel.ListaItemsdadosFuncionarios = _viewModel.CarregaFuncionarioUnico(codigoemtela, false);
            _viewModel.CarregandoJanela = false;

        }

        /// <summary>
        /// Stops listening only when ListarNFC actually started it, as shown by PossuiNFC.
        /// </summary>
        private void ContentPage_Disappearing(object sender, EventArgs e)
        {
            _viewModel.CarregandoJanela = true;

            if (App.Globais.PossuiNFC)
            {
                UnsubscribeEvents();
                CrossNFC.Current.StopListening();
            }
        }

        /// <summary>
        /// Unlike the Disappearing handler, this stops NFC on every non-UWP platform without
        /// checking PossuiNFC, then returns the default back-button result.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            _viewModel.CarregandoJanela = true;
            try
            {

                if (DeviceInfo.Platform.ToString() != "UWP")
                {
                    UnsubscribeEvents();
                    CrossNFC.Current.StopListening();
                }

                return base.OnBackButtonPressed();

            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Shows a toast when the user cancels the iOS reading session.
        /// </summary>
        private void Current_OniOSReadingSessionCancelled(object sender, EventArgs e)
        {
            DependencyService.Get<IMessage>().ShortAlert("User has cancelled NFC reading session");
        }


        /// <summary>
        /// Stops publishing after the first write, so each write button acts on one tag only. An
        /// empty tag afterwards means it was formatted rather than written.
        /// </summary>
        private void Current_OnMessagePublished(Plugin.NFC.ITagInfo tagInfo)
        {
            try
            {
                CrossNFC.Current.StopPublishing();

                if (tagInfo.IsEmpty)
                {
                    DependencyService.Get<IMessage>().ShortAlert("Formatting tag successfully");
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert("Writing tag successfully");
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(ex.Message);
            }
        }

        /// <summary>
        /// Runs when a tag comes near during publishing mode: it builds one record from _type and
        /// either clears the tag or writes that record to it.
        /// </summary>
        private void Current_OnTagDiscovered(Plugin.NFC.ITagInfo tagInfo, bool format)
        {
            if (!CrossNFC.Current.IsWritingTagSupported)
            {
                DependencyService.Get<IMessage>().ShortAlert("Writing tag is not supported on this device");
                return;
            }

            try
            {
                Plugin.NFC.NFCNdefRecord record = null;

                // Any _type value other than WellKnown, Uri or Mime falls into the default branch,
                // which writes a Mime record with the "TESTE" text payload.
                switch (_type)
                {
                    case Plugin.NFC.NFCNdefTypeFormat.WellKnown:
                        record = new Plugin.NFC.NFCNdefRecord
                        {
                            TypeFormat = Plugin.NFC.NFCNdefTypeFormat.WellKnown,
                            MimeType = MIME_TYPE,
                            Payload = Plugin.NFC.NFCUtils.EncodeToByteArray("This is a text message!")
                        };
                        break;

                    case Plugin.NFC.NFCNdefTypeFormat.Uri:
                        record = new Plugin.NFC.NFCNdefRecord
                        {
                            TypeFormat = Plugin.NFC.NFCNdefTypeFormat.Uri,
                            Payload = Plugin.NFC.NFCUtils.EncodeToByteArray("https://google.fr")
                        };
                        break;

                    case Plugin.NFC.NFCNdefTypeFormat.Mime:
                        record = new Plugin.NFC.NFCNdefRecord
                        {
                            TypeFormat = Plugin.NFC.NFCNdefTypeFormat.Mime,
                            MimeType = MIME_TYPE,
                            Payload = Plugin.NFC.NFCUtils.EncodeToByteArray("This is a custom record!")
                        };
                        break;
                    default:
                        record = new Plugin.NFC.NFCNdefRecord
                        {
                            TypeFormat = Plugin.NFC.NFCNdefTypeFormat.Mime,
                            MimeType = MIME_TYPE,
                            Payload = Plugin.NFC.NFCUtils.EncodeToByteArray("TESTE")
                        };
                        break;
                }

                if (!format && record == null)
                {
                    throw new Exception("Record can't be null.");
                }

                // The record is set on the tag even when formatting; ClearMessage is then used
                // instead of PublishMessage.
                tagInfo.Records = new[] { record };

                if (format)
                {
                    CrossNFC.Current.ClearMessage(tagInfo);
                }
                else
                {
                    CrossNFC.Current.PublishMessage(tagInfo, false);
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the null-record check above, shows only this generic
                // retry message.
                DependencyService.Get<IMessage>().ShortAlert("Tente Novamente!");
            }
        }

  
    }
}
