/*
 * Code-behind for a page that shows work-hour schedules in one of two modes, chosen by
 * App.Globais.JanelaCargaHoraria: stepping through stored monthly schedule records, or stepping
 * through employees and loading the schedule linked to each. The constructor takes the caller's
 * view model as BindingContext and builds the toolbar, and OnAppearing resets the dates and picks
 * the mode and the starting record. The back and forward handlers get the list of codes from the
 * online store when Premium is set, or from the offline store otherwise. They set a starting code
 * and pass it to helpers that step through the list with FuncoesXm and reload the view model.
 * Iniciar_Gerar_Escala_Semanal resets the weekly assistant, and each weekday handler copies the
 * shift selected in the view model into that day, with App.Globais.CodigoCargaHoraria and the view
 * model holding the state shared between handlers.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Models;
using Xamarin.Essentials;
using Ponto_Digital_GPS.ViewModels;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CargaHoraria : ContentPage
    {
        /// <summary>
        /// Set to true each time OnAppearing runs, after the pickers have their default dates.
        /// </summary>
        bool janelainiciada = false;

        /// <summary>
        /// The instance created here is replaced in the constructor by the one passed in, so the
        /// bindings and every handler below work on the caller's view model.
        /// </summary>
        ViewModels.CargaHorariaViewModel _viewModel = new CargaHorariaViewModel();

        public CargaHoraria(CargaHorariaViewModel _viewModelLoad)
        {

            InitializeComponent();

            _viewModel = _viewModelLoad;
            // The handlers change properties such as FrameAssistenteSemanalVisible on this same
            // instance, and that is how those changes reach the page through its bindings.
            BindingContext = _viewModel = _viewModelLoad;

            DevicePlatform device = DeviceInfo.Platform;
            // The platform is matched on its string form; only the "UWP" branch gives the toolbar
            // items icons, and the other branch builds text-only items with "Localizar" in place
            // of "Buscar" as the search label.
            if (device.ToString() == "UWP")
            {

                

                // Back button; CmdVoltar_Clicked decides from App.Globais.JanelaCargaHoraria
                // whether it steps through schedule codes or employee codes.
                ToolbarItem btnbuscar = new ToolbarItem
                {
                    Text = "Voltar",
                    IconImageSource = "back_white.png",
                    Order = ToolbarItemOrder.Primary,
                    
                };
                btnbuscar.Clicked += CmdVoltar_Clicked;


                // Forward button, handled by CmdAvancar_Clicked in the same two modes as the back
                // button.
                var btnNovo = new ToolbarItem
                {
                    Text = "Avançar",
                    IconImageSource = "NextWhite.png",
                    Order = ToolbarItemOrder.Primary,
                };

                btnNovo.Clicked += CmdAvancar_Clicked;


                var btlocalizar = new ToolbarItem
                {
                    Text = "Buscar",
                    IconImageSource = "BuscaWhite.png",
                    Order = ToolbarItemOrder.Primary,
                };

                btlocalizar.Clicked += Localizar_Clicked;

                // Opens the weekly assistant through NovoCadastro_Clicked.
                var btnGeraEscala = new ToolbarItem
                {
                    Text = "Gerar Escala",
                    IconImageSource = "maisredondo.png",
                    Order = ToolbarItemOrder.Primary,
                };

                btnGeraEscala.Clicked += NovoCadastro_Clicked;

                // Items are added in this order: back, forward, generate schedule.
                this.ToolbarItems.Add(btnbuscar);
                this.ToolbarItems.Add(btnNovo);
                this.ToolbarItems.Add(btnGeraEscala);


            }
            else
            {

                // Same handlers as the UWP branch, so the behaviour on each platform differs only
                // in labels and icons.
                var btnbuscar = new ToolbarItem
                {
                    Text = "Voltar",

                    Order = ToolbarItemOrder.Primary,
                };
                btnbuscar.Clicked += CmdVoltar_Clicked;


                var btnNovo = new ToolbarItem
                {
                    Text = "Avançar",
                    Order = ToolbarItemOrder.Primary,
                };

                btnNovo.Clicked += CmdAvancar_Clicked;


                var btlocalizar = new ToolbarItem
                {
                    Text = "Localizar",
                    Order = ToolbarItemOrder.Primary,
                };

                btlocalizar.Clicked += Localizar_Clicked;

                var btnGeraEscala = new ToolbarItem
                {
                    Text = "Gerar Escala",
                    Order = ToolbarItemOrder.Primary,
                };

                btnGeraEscala.Clicked += NovoCadastro_Clicked;


                this.ToolbarItems.Add(btnbuscar);
                this.ToolbarItems.Add(btnNovo);
                this.ToolbarItems.Add(btnGeraEscala);

            }

            // Called here so the page has a background before its first layout; Width and Height
            // both start at -1, and since -1 > -1 is false the portrait image is chosen, until
            // OnSizeAllocated runs again with real sizes.
            SetBackgroundImage();
        }
        /// <summary>
        /// Chooses the landscape image only when the page is strictly wider than tall; a square
        /// size such as 500 x 500 gets the portrait image.
        /// </summary>
        void SetBackgroundImage()
        {

            if (this.Width > this.Height)
            {

                CargaPage.BackgroundImageSource = "fundopontodigital_horizontal.png";

            }
            else
            {

                CargaPage.BackgroundImageSource = "fundopontodigital.png";

            }

        }
        /// <summary>
        /// Runs on each size allocation, so rotating the device swaps the background; the base call
        /// comes first so normal layout still happens.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            SetBackgroundImage();
        }

        /// <summary>
        /// Runs each time the page is shown, so the search panel, the dates and the loaded schedule
        /// are reset on every return to this page, not only the first time.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            _viewModel.FrameBuscaFuncionariosVisible = false;

            // Default period is one month back to now; AddMonths clamps the day to the length of
            // the target month, so from the 31st it lands on the last day of the month before.
            _viewModel.DataInicialSelecionada = DateTime.Now.AddMonths(-1);

            _viewModel.DataFinalSelecionada = DateTime.Now;

            // The pickers are set separately from the view model dates, and both pairs must be
            // given the same values to stay in step.
            PickerDataInicial.Date = DateTime.Now.AddMonths(-1);
            PickerDataFinal.Date = DateTime.Now;

            janelainiciada = true;

            // A null list sends the view model to SelecionaFolga; any non-null list, even an empty
            // one, shows the prompt to pick a shift instead.
            _viewModel.ListaItemsHorarios = FuncoesXm.CarregaListaHorarioscomBusca(0);

            if (_viewModel.ListaItemsHorarios != null)
            {
                _viewModel.InfoCH = "SELECIONE UM TURNO";

            }
            else
            {
                _viewModel.SelecionaFolga();
            }

            bool dadosfuncionaraloaded = false;
            // True means the page steps through monthly schedule records; false means it is tied
            // to the employee in App.Globais.codigofuncionario.
            if (App.Globais.JanelaCargaHoraria == true)
            {

                DadosCargaporMes dados_CargaMensal = new DadosCargaporMes();
                // Replaces any current schedule code with the value
                // RetornaMaiorcodigoCadastradocargapormes returns, so this mode always opens on
                // that record.
                App.Globais.CodigoCargaHoraria = dados_CargaMensal.RetornaMaiorcodigoCadastradocargapormes(App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

                FrameDadosFuncionario.IsVisible = false;
                FramePeriodo.IsVisible = true;

                ViewHorarios.IsVisible = false;

                FrameCargaMensal.IsVisible = true;

                _viewModel.FrameAssistenteSemanalVisible = false;

                _viewModel.ListaItemsdadosCargaHoraria = _viewModel.CarregaEscalaMensal(DateTime.Now.AddMonths(-1),DateTime.Now,App.Globais.CodigoCargaHoraria);

                _viewModel.FrameEscalaPeriodo = true;

                // With no schedule data for that code, the weekly assistant opens so the user can
                // build a schedule.
                if (_viewModel.ListaItemsdadosCargaHoraria is null)
                {
                    Iniciar_Gerar_Escala_Semanal();
                    
                }

            }
            else
            {


                // Without a positive employee code, the main frame is hidden and the method
                // returns here, so no schedule is loaded.
                if (App.Globais.codigofuncionario > 0)
                {
                    dadosfuncionaraloaded = _viewModel.CarregaDadosFuncionario(App.Globais.codigofuncionario);

                }
                else
                {

                    _viewModel.FrameAssistenteSemanalVisible = false;

                    FramePrincipal.IsVisible = false;

                    return;

                }

                // The employee data frame is shown only when CarregaDadosFuncionario reports
                // success.
                FrameDadosFuncionario.IsVisible = dadosfuncionaraloaded;

                // Both codes positive loads the linked schedule; a schedule code of 0 opens the
                // assistant; a negative schedule code matches neither branch, so nothing more is
                // loaded.
                if (App.Globais.CodigoCargaHoraria > 0 && App.Globais.codigofuncionario > 0)
                {
                    _viewModel.FrameAssistenteSemanalVisible = false;

                    _viewModel.ListaItemsdadosCargaHoraria = _viewModel.CarregaEscalaMensal(DateTime.Now.AddMonths(-1), DateTime.Now, App.Globais.CodigoCargaHoraria);
                    _viewModel.FrameEscalaPeriodo = true;

                    if (_viewModel.ListaItemsdadosCargaHoraria is null)
                    {
                        Iniciar_Gerar_Escala_Semanal();

                    }

                }
                else if (App.Globais.CodigoCargaHoraria == 0 && App.Globais.codigofuncionario > 0)
                {
                    Iniciar_Gerar_Escala_Semanal();
                }

            }
        }

        /// <summary>
        /// Puts the page into weekly-assistant mode: shows the assistant, hides the period schedule
        /// and widens the picker range from one month ago to two years ahead of today.
        /// </summary>
        public void Iniciar_Gerar_Escala_Semanal()
        {
            _viewModel.FrameAssistenteSemanalVisible = true;

            _viewModel.ListaItemsHorariosSemanal = FuncoesXm.CarregaListaHorariosDiasSemanacomBusca("");
            _viewModel.FrameEscalaPeriodo = false;
            // The hint text and the CmdGerarEscala button are only changed here, so they stay in
            // this state after the assistant has been opened.
            Lblinformacaoselecionadata.Text = "SELECIONE O PERÍODO QUE DESEJA GERAR A ESCALA";

            CmdGerarEscala.IsVisible = true;
            PickerDataInicial.Date = DateTime.Now.AddMonths(-1);
            PickerDataFinal.Date = DateTime.Now.AddYears(2);

            // Monday to Saturday start white with the prompt text and code "0000", meaning no
            // shift chosen yet.
            _viewModel.CorSegunda = "White";
            _viewModel.TextoBotaoSegunda = "CLIQUE PARA DEFINIR O HORÁRIO";
            _viewModel.Codigo_CH_Segunda = "0000";

            _viewModel.CorTerca = "White";
            _viewModel.TextoBotaoTerca = "CLIQUE PARA DEFINIR O HORÁRIO";
            _viewModel.Codigo_CH_Terca = "0000";

            _viewModel.CorQuarta = "White";
            _viewModel.TextoBotaoQuarta = "CLIQUE PARA DEFINIR O HORÁRIO";
            _viewModel.Codigo_CH_Quarta = "0000";

            _viewModel.CorQuinta = "White";
            _viewModel.TextoBotaoQuinta = "CLIQUE PARA DEFINIR O HORÁRIO";
            _viewModel.Codigo_CH_Quinta = "0000";

            _viewModel.CorSexta = "White";
            _viewModel.TextoBotaoSexta = "CLIQUE PARA DEFINIR O HORÁRIO";
            _viewModel.Codigo_CH_Sexta = "0000";

            _viewModel.CorSabado = "White";
            _viewModel.TextoBotaoSabado = "CLIQUE PARA DEFINIR O HORÁRIO";
            _viewModel.Codigo_CH_Sabado = "0000";

            // Sunday starts red with a preset day-off text but the same "0000" code as the unset
            // weekdays, so the code alone does not tell an unset day from Sunday's day off.
            _viewModel.CorDomingo = "Red";
            _viewModel.TextoBotaoDomingo = "0000 - FOLGA - FOLGA - FOLGA - FOLGA";
            _viewModel.Codigo_CH_Domingo = "0000";

        }

        /// <summary>
        /// Only opens the assistant; nothing is saved by this handler.
        /// </summary>
        private void NovoCadastro_Clicked(object sender, EventArgs e)
        {

            Iniciar_Gerar_Escala_Semanal();

        }

        /// <summary>
        /// Toggles the search panel. The employee list is reloaded, with empty search text, only
        /// when the panel becomes visible, so closing the panel keeps the last list.
        /// </summary>
        private void Localizar_Clicked(object sender, EventArgs e)
        {

            _viewModel.FrameBuscaFuncionariosVisible = !_viewModel.FrameBuscaFuncionariosVisible;

            if (_viewModel.FrameBuscaFuncionariosVisible == true)
            {
                string vlabelBusca = "";
                _viewModel.ListaItemsFuncionarios = FuncoesXm.CarregaListaFuncionarioscomBusca(vlabelBusca, false);

            }


        }

        /// <summary>
        /// Steps through monthly schedule codes. A null list or a non-numeric result from
        /// FuncoesXm.VoltarRegistro leaves everything as it was and reloads nothing.
        /// </summary>
        private void VoltarRegistroCargaMensal(int codigoCargaHoraria, List<string> listacodigoscadastros)
        {

            if (listacodigoscadastros is null)
            {
                return;
            }

            string vcodigoretornado = FuncoesXm.VoltarRegistro(listacodigoscadastros, Convert.ToString(codigoCargaHoraria));

            if (FuncoesXm.IsNumeric(vcodigoretornado)== true)
            {
                codigoCargaHoraria = Convert.ToInt32(vcodigoretornado);
                // Stored globally before reloading, so the next back or forward click starts from
                // this code.
                App.Globais.CodigoCargaHoraria = codigoCargaHoraria;
            }
            else
            {
                return;
            }


            // Reloads using the dates currently in the pickers, not the fixed one-month range
            // OnAppearing uses.
            _viewModel.ListaItemsdadosCargaHoraria = _viewModel.CarregaEscalaMensal(PickerDataInicial.Date, PickerDataFinal.Date, codigoCargaHoraria);

            // A returned code of 0, for example "0" from VoltarRegistro, still loads the schedule
            // for code 0 and then shows the alert.
            if (codigoCargaHoraria == 0)
            {
                DependencyService.Get<IMessage>().ShortAlert("Primeiro Registro!");
            }
        }

        /// <summary>
        /// In schedule mode the codes come from the online store, using tipobase and the encrypted
        /// connection, when Premium is set, and from the offline store keyed by the CNPJ connection
        /// otherwise.
        /// </summary>
        private void CmdVoltar_Clicked(object sender, EventArgs e)
        {

            List<string> listacodigos = new List<string>();

            if (App.Globais.JanelaCargaHoraria == true)
            {
                DadosCargaporMes dados_CargaMensal = new DadosCargaporMes();

                if (App.Globais.Premium == true)
                {

                    listacodigos = dados_CargaMensal.RetornalistadecodigoscadastradosCargaHoraria(App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                }
                else
                {

                    listacodigos = FuncoesDataBaseOffline.RetornalistadecodigoscadastradosCargaHoraria(App.Globais.ConexaoClienteCNPJ);
                }

                // A null or empty list stops with an alert, which also keeps listacodigos[0] below
                // from being read on an empty list.
                if (listacodigos is null || listacodigos.Count == 0)
                {
                    DependencyService.Get<IMessage>().ShortAlert("Carga Horária Mensal Vazia!");
                    return;
                }
                // With no current schedule, the first code in the list is used as the starting
                // point before stepping.
                if(App.Globais.CodigoCargaHoraria == 0)
                {
                    App.Globais.CodigoCargaHoraria = Convert.ToInt32(listacodigos[0]);
                }

                VoltarRegistroCargaMensal(App.Globais.CodigoCargaHoraria, listacodigos);
            }
            else
            {
                DadosFuncionarios dados_Funcionario = new DadosFuncionarios();

                if (App.Globais.Premium == true)
                {

                    listacodigos = dados_Funcionario.RetornalistadecodigoscadastradosFuncionarios(App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                }
                else
                {

                    listacodigos = FuncoesDataBaseOffline.RetornalistadecodigoscadastradosFuncionarios(App.Globais.ConexaoClienteCNPJ);
                }

                // Premium users are told the list may be empty because of the connection, since
                // their list comes from the online store.
                if (listacodigos is null || listacodigos.Count == 0)
                {
                    if (App.Globais.Premium == true)
                    {
                        DependencyService.Get<IMessage>().ShortAlert("Cadastro de Funcionarios Vazio ou sem Conexão!");
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().ShortAlert("Cadastro de Funcionarios Vazio!");
                    }
                    return;
                }

                int vcodigoaverificar = _viewModel.CodigoFuncionario;

                // With no employee loaded, stepping back starts from the last code in the list;
                // the forward handler starts from the first instead.
                if (vcodigoaverificar == 0)
                {
                    vcodigoaverificar = Convert.ToInt32(listacodigos[listacodigos.Count - 1]);

                }

                VoltarRegistroFuncionarios(vcodigoaverificar, listacodigos);
            }

        }

        /// <summary>
        /// Steps through employee codes, then loads that employee's record and the schedule it
        /// links to. A null list or a non-numeric step result returns with nothing changed.
        /// </summary>
        private async void VoltarRegistroFuncionarios(int codigoaverificar, List<string> listacodigoscadastros)
        {
            if (listacodigoscadastros is null)
            {
                return;
            }

            string vcodigoretornado = FuncoesXm.VoltarRegistro(listacodigoscadastros, Convert.ToString(codigoaverificar));

            if (FuncoesXm.IsNumeric(vcodigoretornado) == true)
            {
                codigoaverificar = Convert.ToInt32(vcodigoretornado);
            }
            else
            {
                return;
            }

            DadosFuncionarios dados_Funcionario = new DadosFuncionarios();

            // The employee record is fetched with the encrypted connection whatever the Premium
            // setting, unlike the code list in CmdVoltar_Clicked.
            List<ItemFuncionarios> Lista_aux = dados_Funcionario.RetornaDadosFuncionarios(codigoaverificar, "", "","",false,0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

           // The view model is refreshed even when Lista_aux comes back empty; in that case the
           // schedule list keeps whatever it held before.
           _viewModel.CarregaDadosFuncionario(codigoaverificar);

            if (Lista_aux != null && Lista_aux.Count > 0)
            {

                // Trim makes a cargahoraria of only spaces count as no schedule; the list is
                // cleared and a three-second snackbar names the employee.
                if (Lista_aux[0].cargahoraria.Trim() == "")
                {
                  _viewModel.ListaItemsdadosCargaHoraria = null;

                    await SnackbarHelper.ShowAsync("Carga Horária não selecionada para " + Lista_aux[0].nome, 3000);

                }
                else
                {
                    // The parsed schedule code is stored globally so OnAppearing and later
                    // schedule-mode steps reuse it.
                    App.Globais.CodigoCargaHoraria = Convert.ToInt32(Lista_aux[0].cargahoraria);

                    _viewModel.ListaItemsdadosCargaHoraria = _viewModel.CarregaEscalaMensal(PickerDataInicial.Date, PickerDataFinal.Date, App.Globais.CodigoCargaHoraria);

                }
            }

            // The alert is driven by the stepped code being 0, after the data for code 0 has
            // already been loaded.
            if (codigoaverificar == 0)
            {
               DependencyService.Get<IMessage>().ShortAlert("Primeiro Registro!");
            }
        }

        /// <summary>
        /// Mirrors CmdVoltar_Clicked, with the same list sources and empty-list alerts, but hands
        /// off to the forward-stepping helpers.
        /// </summary>
        private void CmdAvancar_Clicked(object sender, EventArgs e)
        {
            List<string> listacodigos = new List<string>();
            int vcodigoaverificar;

            

            if (App.Globais.JanelaCargaHoraria == true)
            {
                DadosCargaporMes dados_CargaMensal = new DadosCargaporMes();

                if (App.Globais.Premium == true)
                {

                    listacodigos = dados_CargaMensal.RetornalistadecodigoscadastradosCargaHoraria(App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                }
                else
                {

                    listacodigos = FuncoesDataBaseOffline.RetornalistadecodigoscadastradosCargaHoraria(App.Globais.ConexaoClienteCNPJ);
                }

                if (listacodigos is null || listacodigos.Count == 0)
                {
                    DependencyService.Get<IMessage>().ShortAlert("Carga Horária Mensal Vazia!");
                    return;
                }

                // In schedule mode an unset code is seeded with the first list entry, as in the
                // back handler.
                if (App.Globais.CodigoCargaHoraria == 0)
                {
                    App.Globais.CodigoCargaHoraria = Convert.ToInt32(listacodigos[0]);
                }

                AvancarRegistroCargaMensal(App.Globais.CodigoCargaHoraria, listacodigos);

            }
            else
            {
                vcodigoaverificar = _viewModel.CodigoFuncionario;

                DadosFuncionarios dados_Funcionario = new DadosFuncionarios();

                if (App.Globais.Premium == true)
                {

                    listacodigos = dados_Funcionario.RetornalistadecodigoscadastradosFuncionarios(App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                }
                else
                {

                    listacodigos = FuncoesDataBaseOffline.RetornalistadecodigoscadastradosFuncionarios(App.Globais.ConexaoClienteCNPJ);
                }

                if (listacodigos is null || listacodigos.Count == 0)
                {
                    if (App.Globais.Premium == true)
                    {
                        DependencyService.Get<IMessage>().ShortAlert("Cadastro de Funcionarios Vazio ou sem conexão!");
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().ShortAlert("Cadastro de Funcionarios Vazio!");
                    }
                    return;
                }

                // With no employee loaded, stepping forward starts from the first code in the
                // list.
                if (vcodigoaverificar == 0)
                {
                    vcodigoaverificar = Convert.ToInt32(listacodigos[0]);

                }

                AvancarRegistroFuncionarios(vcodigoaverificar, listacodigos);

            }
        }

        /// <summary>
        /// Same flow as VoltarRegistroFuncionarios, stepping with FuncoesXm.AvancarRegistro, and
        /// the alert at code 0 reads "Último Registro!".
        /// </summary>
        private async void AvancarRegistroFuncionarios(int codigoaverificar, List<string> listacodigoscadastros)
        {
            if (listacodigoscadastros is null)
            {
                return;
            }

            string vcodigoretornado = FuncoesXm.AvancarRegistro(listacodigoscadastros, Convert.ToString(codigoaverificar));

            if (FuncoesXm.IsNumeric(vcodigoretornado) == true)
            {
                codigoaverificar = Convert.ToInt32(vcodigoretornado);
            }
            else
            {
                return;
            }

            DadosFuncionarios dados_Funcionario = new DadosFuncionarios();

            List<ItemFuncionarios> Lista_aux = dados_Funcionario.RetornaDadosFuncionarios(codigoaverificar, "", "", "", false, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

           _viewModel.CarregaDadosFuncionario(codigoaverificar);

            if (Lista_aux != null && Lista_aux.Count > 0)
            {

                // A blank schedule field clears the list and waits for the snackbar before
                // checking the code for the alert.
                if (Lista_aux[0].cargahoraria.Trim() == "")
                {
                   _viewModel.ListaItemsdadosCargaHoraria = null;
                    await SnackbarHelper.ShowAsync("Carga Horária não selecionada para " + Lista_aux[0].nome, 3000);
                }
                else
                {
                    App.Globais.CodigoCargaHoraria = Convert.ToInt32(Lista_aux[0].cargahoraria);

                   _viewModel.ListaItemsdadosCargaHoraria = _viewModel.CarregaEscalaMensal(PickerDataInicial.Date, PickerDataFinal.Date, App.Globais.CodigoCargaHoraria);

                }
            }

            if (codigoaverificar == 0)
            {
                DependencyService.Get<IMessage>().ShortAlert("Último Registro!");
            }

        }

        /// <summary>
        /// Steps forward through codes; the flag is checked again here, and in schedule mode the
        /// stepped code is stored globally and its schedule loaded for the picker dates.
        /// </summary>
        private async void AvancarRegistroCargaMensal(int codigoaverificar, List<string> listacodigoscadastros)
        {
            if (listacodigoscadastros is null)
            {
                return;
            }

            string vcodigoretornado = FuncoesXm.AvancarRegistro(listacodigoscadastros, Convert.ToString(codigoaverificar));

            if (FuncoesXm.IsNumeric(vcodigoretornado) == true)
            {
                codigoaverificar = Convert.ToInt32(vcodigoretornado);
            }
            else
            {
               
                return;
            }

            if (App.Globais.JanelaCargaHoraria)
            {

                App.Globais.CodigoCargaHoraria = codigoaverificar;
                _viewModel.ListaItemsdadosCargaHoraria = _viewModel.CarregaEscalaMensal(PickerDataInicial.Date, PickerDataFinal.Date, codigoaverificar);

                // In this branch a code of 0 gives "Primeiro Registro!", while the employee branch
                // below gives "Último Registro!".
                if (codigoaverificar == 0)
                {
                    DependencyService.Get<IMessage>().ShortAlert("Primeiro Registro!");
                }
            }
            else
            {

                // Employee branch, the same as AvancarRegistroFuncionarios: load the record,
                // refresh the view model, then clear or load the linked schedule.
                DadosFuncionarios dados_Funcionario = new DadosFuncionarios();

                List<ItemFuncionarios> Lista_aux = dados_Funcionario.RetornaDadosFuncionarios(codigoaverificar, "", "", "", false, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

                _viewModel.CarregaDadosFuncionario(codigoaverificar);

                if (Lista_aux != null && Lista_aux.Count > 0)
                {

                    if (Lista_aux[0].cargahoraria.Trim() == "")
                    {
                        _viewModel.ListaItemsdadosCargaHoraria = null;

                        await SnackbarHelper.ShowAsync("Carga Horária não selecionada para " + Lista_aux[0].nome, 3000);

                    }
                    else
                    {
                        App.Globais.CodigoCargaHoraria = Convert.ToInt32(Lista_aux[0].cargahoraria);

                        _viewModel.ListaItemsdadosCargaHoraria = _viewModel.CarregaEscalaMensal(PickerDataInicial.Date, PickerDataFinal.Date, App.Globais.CodigoCargaHoraria);

                    }
                }

                if (codigoaverificar == 0)
                {
                    DependencyService.Get<IMessage>().ShortAlert("Último Registro!");
                }

            }
        }

        /// <summary>
        /// Steps with FuncoesXm.VoltarRegistro, but the reload uses App.Globais.CodigoCargaHoraria,
        /// not the stepped code, and the stepped code is not stored; it only decides whether the
        /// alert is shown.
        /// </summary>
        private void VoltarRegistroCargaHoraria(int codigoaverificar, List<string> listacodigoscadastros)
        {
            if (listacodigoscadastros is null)
            {
                return;
            }

            string vcodigoretornado = FuncoesXm.VoltarRegistro(listacodigoscadastros, Convert.ToString(codigoaverificar));

            if (FuncoesXm.IsNumeric(vcodigoretornado) == true)
            {
                codigoaverificar = Convert.ToInt32(vcodigoretornado);
            }
            else
            {
                return;
            }

            _viewModel.ListaItemsdadosCargaHoraria = _viewModel.CarregaEscalaMensal(PickerDataInicial.Date, PickerDataFinal.Date, App.Globais.CodigoCargaHoraria);           

            if (codigoaverificar == 0)
            {
                DependencyService.Get<IMessage>().ShortAlert("Primeiro Registro!");
            }
        }

        /// <summary>
        /// Copies the shift selected in the view model into Monday: its color, its code, and a
        /// label of code and four times; for example CH "0003" with 08:00, 12:00, 13:00 and 17:00
        /// gives "0003 - 08:00 - 12:00 - 13:00 - 17:00".
        /// </summary>
        private void CmdBotaoSegunda_Clicked(object sender, EventArgs e)
        {
            _viewModel.CorSegunda = _viewModel.CorCargaHoraria;
            _viewModel.TextoBotaoSegunda = _viewModel.CH + " - " + _viewModel.Entrada01 + " - " + _viewModel.Saida01 + " - " + _viewModel.Entrada02 + " - " + _viewModel.Saida02;
            _viewModel.Codigo_CH_Segunda = _viewModel.CH;
        }

        /// <summary>
        /// Same copy for Tuesday; clicking a day again overwrites it with whatever shift is
        /// currently selected.
        /// </summary>
        private void CmdBotaoTerca_Clicked(object sender, EventArgs e)
        {
            _viewModel.CorTerca = _viewModel.CorCargaHoraria;
            _viewModel.TextoBotaoTerca = _viewModel.CH + " - " + _viewModel.Entrada01 + " - " + _viewModel.Saida01 + " - " + _viewModel.Entrada02 + " - " + _viewModel.Saida02;
            _viewModel.Codigo_CH_Terca = _viewModel.CH;
        }

        /// <summary>
        /// Same copy for Wednesday, taken from CorCargaHoraria, CH and the four time fields.
        /// </summary>
        private void CmdBotaoQuarta_Clicked(object sender, EventArgs e)
        {
            _viewModel.CorQuarta = _viewModel.CorCargaHoraria;
            _viewModel.TextoBotaoQuarta = _viewModel.CH + " - " + _viewModel.Entrada01 + " - " + _viewModel.Saida01 + " - " + _viewModel.Entrada02 + " - " + _viewModel.Saida02;
            _viewModel.Codigo_CH_Quarta = _viewModel.CH;
        }

        /// <summary>
        /// Same copy for Thursday.
        /// </summary>
        private void CmdBotaoQuinta_Clicked(object sender, EventArgs e)
        {
            _viewModel.CorQuinta = _viewModel.CorCargaHoraria;
            _viewModel.TextoBotaoQuinta = _viewModel.CH + " - " + _viewModel.Entrada01 + " - " + _viewModel.Saida01 + " - " + _viewModel.Entrada02 + " - " + _viewModel.Saida02;
            _viewModel.Codigo_CH_Quinta = _viewModel.CH;
        }

        /// <summary>
        /// Same copy for Friday.
        /// </summary>
        private void CmdBotaoSexta_Clicked(object sender, EventArgs e)
        {
            _viewModel.CorSexta = _viewModel.CorCargaHoraria;
            _viewModel.TextoBotaoSexta = _viewModel.CH + " - " + _viewModel.Entrada01 + " - " + _viewModel.Saida01 + " - " + _viewModel.Entrada02 + " - " + _viewModel.Saida02;
            _viewModel.Codigo_CH_Sexta = _viewModel.CH;
        }

        /// <summary>
        /// Same copy for Saturday.
        /// </summary>
        private void CmdBotaoSabado_Clicked(object sender, EventArgs e)
        {
            _viewModel.CorSabado = _viewModel.CorCargaHoraria;
            _viewModel.TextoBotaoSabado = _viewModel.CH + " - " + _viewModel.Entrada01 + " - " + _viewModel.Saida01 + " - " + _viewModel.Entrada02 + " - " + _viewModel.Saida02;
            _viewModel.Codigo_CH_Sabado = _viewModel.CH;
        }

        /// <summary>
        /// Replaces Sunday's preset day off with the selected shift; the red color is restored only
        /// by running Iniciar_Gerar_Escala_Semanal again.
        /// </summary>
        private void CmdBotaoDomingo_Clicked(object sender, EventArgs e)
        {
            _viewModel.CorDomingo = _viewModel.CorCargaHoraria;
            _viewModel.TextoBotaoDomingo = _viewModel.CH + " - " + _viewModel.Entrada01 + " - " + _viewModel.Saida01 + " - " + _viewModel.Entrada02 + " - " + _viewModel.Saida02;
            _viewModel.Codigo_CH_Domingo = _viewModel.CH;
        }

    }

}
