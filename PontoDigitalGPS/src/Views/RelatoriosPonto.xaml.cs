/*
 * Lets a user choose employees and a date range, then builds a time-attendance report as HTML and
 * opens it in a browser-style page. The constructor and OnAppearing set up the screen for the
 * report type in App.Globais.TipoRelatorio and check the user's permission.
 * CmdGerarRelatorio_Clicked blocks a second run and sends the request to
 * Gerarrelatorioempaginaweb, GerarrelatorioEnderecoempaginaweb or
 * Gerarrelatorio_HORAS_EXTRAS_empaginaweb. The builders resolve the employee list, load parameter
 * sets 102, 103 and 104 with fallbacks, pack them into an OpcoesRelatorioObj, join the returned
 * HTML and pass it on through App.Globais.PaginaemHTML before navigating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ViewModels;


using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ponto_Digital_GPS.ClassesBD;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RelatoriosPonto : ContentPage
    {
        /// <summary>
        /// Static, so every instance of the page shares one cancel flag. It is reset at the start
        /// of each run and checked at the end to decide whether the success alert is shown.
        /// </summary>
        public static bool cancelaemissaorelatorio = false;
        TradutorViewModel TradutorViewModel = new TradutorViewModel();
        /// <summary>
        /// Guard against starting a second report while one is still awaiting. It is set and
        /// cleared only around the dispatch in CmdGerarRelatorio_Clicked.
        /// </summary>
        bool relatorioiniciado = false;
        int diasfalta = 0;
        int totaldiasmarcado = 0;
        bool marcacaoimpar = false;
        bool carregando = false;
        /// <summary>
        /// Bound as the page's BindingContext. It also supplies the checked-employee list read by
        /// CarregaFuncionariosSelecionados and the translated alert texts.
        /// </summary>
        FuncionariosViewModel _viewModel = new FuncionariosViewModel();
        string totalizadorHEConvencional = "00:00:00";
        string totalizadorHoras_Devedoras = "00:00:00";
        public string linhahtml = "<hr>";
        /// <summary>
        /// Fixed at 25 slots; the array reference is readonly, but its elements can still be
        /// written.
        /// </summary>
        readonly string[] totalizadorfinal = new string[25];
        string somatotalasertrabalhada = "00:00:00";
        string somaperiodo = "00:00:00";
        string somadodia= "00:00:00";
        /// <summary>
        /// Data-access helpers created once per page instance and kept for the page's lifetime.
        /// </summary>
        readonly DadosFuncionarios classebuscafuncionarios = new DadosFuncionarios();
        readonly DadosEmpresas classebuscaempresas = new DadosEmpresas();
        readonly DadosInseridos classebuscainseridos = new DadosInseridos();
        readonly DadosDesconsiderados classebuscadesconsiderados = new DadosDesconsiderados();
        readonly DadosFeriados classebuscaFeriados = new DadosFeriados();
        readonly DadosFerias classebuscaFerias = new DadosFerias();
        readonly DadosAssinalados classebuscaassinalados = new DadosAssinalados();
        readonly DadosCargaporMes classebuscaCargapormes = new DadosCargaporMes();
        readonly DadosApresentacoes classebuscaapresentacoes = new DadosApresentacoes();
        readonly DadosHorarios classebuscahorarios = new DadosHorarios();
        readonly DadosBancodeHoras classebuscabancodehoras = new DadosBancodeHoras();

        public RelatoriosPonto()
        {
            InitializeComponent();

            // Binding must be set before the view model's properties are changed, so the XAML
            // bindings pick up those changes.
            BindingContext = _viewModel;
            _viewModel.FrameDadosFuncionarioVisible = true;
            // Free (non-Premium) users cannot choose a company, so the company frame is hidden.
            // Only Premium users get the company combo filled.
            if (!App.Globais.Premium)
            {
                FrameSelecionaEmpresa.IsVisible = false;
            }
            else
            {
                FuncoesXm.CarregaComboEmpresas(ComboEmpresas, true, true);
            }
            // Runs after InitializeComponent because it writes to the date pickers and frames
            // declared in XAML.
            SelecionaTipoRelatorio(App.Globais.TipoRelatorio);
            ComboTamanhoFonte.SelectedItem = "Média/Normal";
            // Before the first layout, Xamarin.Forms reports Width and Height as -1, so this first
            // call always picks the portrait image. OnSizeAllocated corrects it once real sizes
            // exist.
            SetBackgroundImage();
        }

        void SetBackgroundImage()
        {
            // Landscape only when width is strictly greater than height. A square size gets the
            // portrait image.
            if (Width > Height)
            {
                RelatorioPontoPage.BackgroundImageSource = "fundopontodigital_horizontal.png";
            }
            else
            {
                RelatorioPontoPage.BackgroundImageSource = "fundopontodigital.png";
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // The base call must stay, because Xamarin.Forms relies on it for layout. The
            // background is re-chosen on every resize or rotation.
            base.OnSizeAllocated(width, height); //must be called
            SetBackgroundImage();
        }
        void SelecionaTipoRelatorio(int value)
        {


            // Sets the title and default period for each report type. Types 0 and 1 start one
            // month back plus one day (on the 15th the range starts on the 16th of the previous
            // month). Types 2 and 3 start exactly one month back. Any other value leaves the XAML
            // defaults in place.
            switch (value)
            {
                case 0:
                    Title = TradutorViewModel.ESPELHODEPONTO;
                    TxtDataInicio.Date = DateTime.Now.AddMonths(-1).AddDays(1);
                    TxtDataFim.Date = DateTime.Now;
                    FrameOpcoesRelatorio.IsVisible = true;
                    break;
                case 1:
                    Title = TradutorViewModel.MAPAEFOTO;
                    TxtDataInicio.Date = DateTime.Now.AddMonths(-1).AddDays(1);
                    TxtDataFim.Date = DateTime.Now;
                    FrameRelatorioMapaFoto.IsVisible = true;
                    break;
                case 2:
                    Title = TradutorViewModel.RESUMODEJORNADAS;
                    TxtDataInicio.Date = DateTime.Now.AddMonths(-1);
                    TxtDataFim.Date = DateTime.Now;
                    break;
                case 3:
                    Title = TradutorViewModel.HORASDETALHADAS;
                    TxtDataInicio.Date = DateTime.Now.AddMonths(-1);
                    TxtDataFim.Date = DateTime.Now;
                    break;
            }

        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            int codigousuario = App.Globais.CodigoUsuarioLogado;

            // The platform name is compared in upper case, so the address-return option is hidden
            // whatever the casing of the name.
            if (DeviceInfo.Platform.ToString().ToUpper() == "ANDROID")
            {
                StackRetornaEndereco.IsVisible = false; // nao funciona no android
            }

            // Only Premium users go through the permission check. Free users reach the employee
            // prefill directly.
            if (App.Globais.Premium)
            {
                // With no logged-in user, the method returns early, so the permission check and
                // the single-employee prefill below are both skipped.
                if (codigousuario == 0) { return; } // não informado o usuario

                // Permission 40 guards this report screen. Without it, the generate button is
                // disabled and relabelled, and the method returns before the prefill.
                if (!FuncoesXm.Verificaseusuariotempermissao(40, codigousuario, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt)) // Verifica se usuario tem permissao para essa função
                {
                    CmdGerarRelatorio.IsEnabled = false;
                    CmdGerarRelatorio.Text = "NÃO AUTORIZADO";
                    return;
                }
            }


            // When an employee code is already held globally, the screen switches to
            // single-employee mode and fills the code into both the text box and the view model.
            if (App.Globais.codigofuncionario > 0)
            {
                ChkUnico.IsChecked = true;
                TxtCodFuncionario.Text = Convert.ToString(App.Globais.codigofuncionario);
                _viewModel.CodigoFuncionario = App.Globais.codigofuncionario.ToString();
            }

        }

        private async void CmdGerarRelatorio_Clicked(object sender, EventArgs e)
        {

            // Refuses a second click while a report is still being generated, because the builders
            // await animations and data loading.
            if (relatorioiniciado)
            {
                DependencyService.Get<IMessage>().ShortAlert(_viewModel.AGUARDEOTERMINO);
                return;
            }

            relatorioiniciado = true;
            // Cleared again inside the builders; setting it here makes sure the stop image is
            // shown over a clean flag.
            cancelaemissaorelatorio = false;
            ImgStop.IsVisible = true;

            // Uses the global report type, not a parameter. Type 2 goes to
            // Gerarrelatorioempaginaweb with tiporelatorio 2, type 3 to the overtime builder, type
            // 1 to the address report, and every other value to the standard report.
            switch (App.Globais.TipoRelatorio)
            {
                case 1:
                    await GerarrelatorioEnderecoempaginaweb(false, false); // Relatorio de endereço, resumido por dia
                    break;
                case 2:
                    //Relatorio de jornadas
                    await Gerarrelatorioempaginaweb(TxtDataInicio.Date, TxtDataFim.Date, false, false, 2);
                    break;
                case 3:
                    await Gerarrelatorio_HORAS_EXTRAS_empaginaweb(TxtDataInicio.Date, TxtDataFim.Date, false, false, 0);
                    break;
                default: // Padrão 0 espelho de ponto
                         //relatorio convencional de ponto
                    await Gerarrelatorioempaginaweb(TxtDataInicio.Date, TxtDataFim.Date, false, false, 0);
                    break;
            }

// Cleared only after the awaited builder returns, so the guard covers the whole run, including the
// navigation to the viewer page.
relatorioiniciado = false;

        }

        /// <summary>
        /// Same selection and parameter flow as Gerarrelatorioempaginaweb, except that the report
        /// generator is chosen from App.Globais.TipoRelatorio instead of tiporelatorio, and type 3
        /// also receives the company code and the employee list.
        /// </summary>
        public async Task Gerarrelatorio_HORAS_EXTRAS_empaginaweb(DateTime datainicio, DateTime datafim, bool compartilhar, bool salvaservidorftp, int tiporelatorio)
        {
            string StrConexao = App.Globais.ConexaoClienteCrypt;
            // In Premium mode every query needs the encrypted company connection string, so the
            // method stops when that string is empty.
            if (App.Globais.Premium && StrConexao == "")
            {
                DependencyService.Get<IMessage>().ShortAlert("Requer Autenticação da Empresa");
                return;
            }


            // A fresh local instance that hides the class field of the same name inside this
            // method.
            DadosFuncionarios classebuscafuncionarios = new DadosFuncionarios();

            int qt_funcionarios = 0;
            List<ItemFuncionarios> ListaFuncionariosSelecionados = new List<ItemFuncionarios>();

            // The checkboxes are checked in order, and each later match overwrites the list: list,
            // then all, then single, then company.
            if (ChkSelecionarLista.IsChecked)
            {
                ListaFuncionariosSelecionados = CarregaFuncionariosSelecionados(); // carrega da lista funcionarios
            }

            if (ChkTodos.IsChecked)
            {
                ListaFuncionariosSelecionados = classebuscafuncionarios.RetornaDadosFuncionarios(0, "", "", "", true, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }

            if (ChkUnico.IsChecked)
            {
                if (TxtCodFuncionario.Text == "")
                {
                    DependencyService.Get<IMessage>().ShortAlert(_viewModel.SELECIONEOFUNCIONARIOUNICO);
                    return;
                }
                // inserido primeiro a situacao, se e premium ou se e free
                if (App.Globais.Premium)
                {
                    // Premium reads through the connection string; free mode reads the offline
                    // store by the CNPJ connection. Convert.ToInt32 throws if the code text is not
                    // numeric.
                    ListaFuncionariosSelecionados = classebuscafuncionarios.RetornaDadosFuncionarios(Convert.ToInt32(TxtCodFuncionario.Text), "", "", "",
                                                    true, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                }
                else
                {
                    ListaFuncionariosSelecionados = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(Convert.ToInt32(TxtCodFuncionario.Text), "", "",
                                                    0, false, App.Globais.ConexaoClienteCNPJ);
                }

            }

            if (ChkEmpresa.IsChecked)
            {
                // Seleciona funcionarios da empresa escolhida

                if (ComboEmpresas.SelectedItem.ToString().IndexOf("-") < 0) // não foi selecionada empresa
                {
                    ListaFuncionariosSelecionados = classebuscafuncionarios.RetornaDadosFuncionarios(0, "", "", "", true, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                }
                else
                {
                    int indice = ComboEmpresas.SelectedItem.ToString().IndexOf("-");
                    // The code is taken from two characters after the hyphen, skipping the hyphen
                    // and a space. For example, "LOJA - 12" gives "12". Non-numeric text falls
                    // back to company 1.
                    var codemp0 = ComboEmpresas.SelectedItem.ToString().Substring(indice + 2);
                    int codigoempresa;
                    if (FuncoesXm.IsNumeric(codemp0))
                    {
                        codigoempresa = Convert.ToInt32(codemp0);
                    }
                    else
                        codigoempresa = 1;
                    // inserido primeiro a situacao, se e premium ou se e free
                    if (App.Globais.Premium)
                    {
                        ListaFuncionariosSelecionados = classebuscafuncionarios.RetornaDadosFuncionarios(0, "", "", "",
                                                    true, codigoempresa, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                    }
                    else
                    {
                        ListaFuncionariosSelecionados = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(0, "", "",
                                                        codigoempresa, false, App.Globais.ConexaoClienteCNPJ);
                    }
                }
            }

            // A null result counts as zero employees, which triggers the alert below instead of an
            // empty report.
            if (ListaFuncionariosSelecionados != null)
            {
                qt_funcionarios = ListaFuncionariosSelecionados.Count;
            }

            if (qt_funcionarios == 0)
            {
                DependencyService.Get<IMessage>().ShortAlert("Não há funcionários com critério escolhido!");
                return;
            }
            string relatoriogeral = "";
            Imgaguardando.IsVisible = true; // Habilitar gif de aguarde

            Lblaguarde.IsVisible = true;
            Lblaguarde.Text = "Lendo dados Iniciais...";

            // One full two-second turn of the waiting image before work starts. Rotation is then
            // set back to 0 so the next RotateTo(360) turns again.
            await Imgaguardando.RotateTo(360, 2000);
            Imgaguardando.Rotation = 0;

            // Night-shift bounds. Each time gets ":00" appended and then has one second
            // subtracted: "22:00:00" becomes "21:59:59" and "05:59:00" becomes "05:58:59". If the
            // parse fails, the fixed fallbacks are used instead.
            string horatermino = "05:59";
            string horainicio = "22:00";
            horainicio = horainicio + ":00";
            if (!FuncoesXm.IsDate(horainicio))
            {
                horainicio = "21:59:59";
            }
            else
            {
                DateTime dataconvvertida = Convert.ToDateTime(horainicio);
                dataconvvertida = dataconvvertida.AddSeconds(-1);
                horainicio = dataconvvertida.ToString("HH:mm:ss");
            }


            horatermino = horatermino + ":00";
            if (!FuncoesXm.IsDate(horatermino))
            {
                horatermino = "04:59:59";
            }
            else
                {
                DateTime dataconvvertida = Convert.ToDateTime(horatermino);
                dataconvvertida = dataconvvertida.AddSeconds(-1);
                horatermino = dataconvvertida.ToString("HH:mm:ss");
            }


            List<string> listaconfiguracoes = new List<string>();

            DadosConfiguracoes classebuscaconfiguracoes = new DadosConfiguracoes();
            // A failure while reading parameter set 103 only shows an alert; the empty list is
            // then replaced by the defaults below.
            try
            {
                listaconfiguracoes = classebuscaconfiguracoes.RetornaParametrosLocal(103, App.Globais.tipobase,StrConexao);
            }
            catch (Exception)
            {
                DependencyService.Get<IMessage>().ShortAlert("Ajustar Tabela Parâmetros");
            }


            // Fewer than 10 entries would make the index reads below go out of range, so the whole
            // list is rebuilt with defaults.
            if (listaconfiguracoes == null || listaconfiguracoes.Count < 10)
            {
                listaconfiguracoes = new List<string>();
                listaconfiguracoes.Add("103"); // Código
                listaconfiguracoes.Add("true"); // daruminutoalema
                listaconfiguracoes.Add("true"); // debitaalocalizacao
                listaconfiguracoes.Add("0"); // tempotolerancia
                listaconfiguracoes.Add("false"); // dispensaprimeiromarcacao
                listaconfiguracoes.Add("true"); // nomarcasenocrachaignora
                listaconfiguracoes.Add("false"); // enviatodasmarcacoesservidor
                listaconfiguracoes.Add("false"); // geraservidorftpnarede
                listaconfiguracoes.Add("100"); // percentual extra 50 titulo
                listaconfiguracoes.Add("100"); // percentual extra 100 titulo
            }
            List<string> ListaConfiguracoes = new List<string>();
            DadosConfiguracoes Classebuscaconfiguracao = new DadosConfiguracoes();
            ListaConfiguracoes = Classebuscaconfiguracao.RetornaParametrosLocal(104, App.Globais.tipobase, StrConexao);
            // Set 104 needs at least 9 entries. It is cleared and refilled with 10, because index
            // 9 is read for percentualextra50.
            if (ListaConfiguracoes.Count < 9)
            {
                ListaConfiguracoes.Clear();
                ListaConfiguracoes.Add("104"); // Código
                ListaConfiguracoes.Add("false"); // banco de horas
                ListaConfiguracoes.Add("true"); // Exibe dete/hetConvencional
                ListaConfiguracoes.Add("true");// exibesetor
                ListaConfiguracoes.Add("false"); // exibecargo
                ListaConfiguracoes.Add("false"); // exibirdescricaocracha
                ListaConfiguracoes.Add("false"); // exibirira
                ListaConfiguracoes.Add("0"); // exibir segundos
                ListaConfiguracoes.Add("false"); // imprime logo
                ListaConfiguracoes.Add("50"); // percentual perda banco titulo
            }

            // Indices 2, 3, 6, 7 and 8 of set 103 feed the options object. Indices 1, 4 and 5 are
            // not read here.
            bool atribuifolgaferiado = Convert.ToBoolean(listaconfiguracoes[2]); //true;   //atribuirhorascomofolga
            int tempotolerancia = Convert.ToInt32(listaconfiguracoes[3]); //0;
            bool descontadiasfalta = Convert.ToBoolean(listaconfiguracoes[6]); //  DESCONTAR DIA - HORAS DEVEDORAS
            bool separafolgaeferiado = Convert.ToBoolean(listaconfiguracoes[7]); //  SEPARAR FOLGA E FERIADO
            string percentualfolga = listaconfiguracoes[8];
            // id and ie are fixed to true and passed as incluicargo and incluisetor.
            bool id = true;
            bool ie = true;
            bool ip = false;
            var modoresumido = true;
            bool im = ChkExibeSomaDiaria.IsChecked;
            // Index 3 of set 104 decides ip, which becomes exiberesumo. The value "0" or "false"
            // turns it off; any other text turns it on.
            string exibesomadiariaCHK = ListaConfiguracoes[3];

            if (exibesomadiariaCHK == "0" || exibesomadiariaCHK == "false")
                        {
                ip = false;
                        }
            else
            {
                ip = true;
                        }
            // Index 4 of set 104 goes to adicionalnoturno. Convert.ToBoolean throws unless the
            // text is "true" or "false" (any casing).
            bool adicionalnoturnoruralinativa = Convert.ToBoolean(ListaConfiguracoes[4]);

            // Busca parametros guardados na tabela sqlite CONFIGURAÇÕES 102 Parametros do banco de horas e tolerancias

            List<string> listaparametrobancohoras = new List<string>();
            listaparametrobancohoras = classebuscaconfiguracoes.RetornaParametrosLocal(102, App.Globais.tipobase, StrConexao);
            // When fewer than 3 entries exist, seven defaults are appended after whatever came
            // back, without clearing first.
            if (listaparametrobancohoras.Count < 3)
            {
                listaparametrobancohoras.Add("102"); // Código
                listaparametrobancohoras.Add(""); // total hextra banco 
                listaparametrobancohoras.Add("");// percentual acrescimo banco //
                listaparametrobancohoras.Add(""); // Total horas devedoras banco
                listaparametrobancohoras.Add(""); // Tipo debito
                listaparametrobancohoras.Add(""); // percentualdebitobanco
                listaparametrobancohoras.Add("True"); // dianaodescontabancoaoinves
            }
            bool dianaodescontabancoaoinves = false;

            bool descontadiafaltabanco = Convert.ToBoolean(ListaConfiguracoes[6]);

            // The picker index is zero-based, so the first size gives 1 and no selection (-1)
            // gives 0.
            int tamanhofonte = ComboTamanhoFonte.SelectedIndex + 1;

            // Index 7 of set 104 becomes toleranciabancodehoras. Empty or non-numeric text is
            // forced to "0" so the Convert.ToInt32 in the initializer below does not throw.
            string modobancoresumido = ListaConfiguracoes[7];
            if (modobancoresumido == "" | !FuncoesXm.IsNumeric(modobancoresumido))
            {
                modobancoresumido = "0";
            }

            string tiposintetico = "0";
            string temposintetico = "00:00";
            string percentualsintetico = "0";
            if (tamanhofonte < 0)
            {
                tamanhofonte = 0;
            }


            cancelaemissaorelatorio = false;

            // Percent values come from two lists: percentualextra50 from set 104 index 9, and
            // percentualextra100 from set 103 index 9.
            OpcoesRelatorioObj opcoesrelatorio = new OpcoesRelatorioObj
            {
                tipobasedados = App.Globais.tipobase,
                ConexaoClienteCrypt= App.Globais.ConexaoClienteCrypt,
                datainicio = datainicio,
                datafim = datafim,
                inicionoturno = horainicio,
                fimnoturno = horatermino,
                caminhopastapdf = "",
                caminhohtml = "",
                listafuncionarios = ListaFuncionariosSelecionados,
                imprimelogo = false,
                bancodehoras = false,
                apresentacao = true,
                incluisetor = ie,
                incluicargo = id,
                opcaoch = true,
                exibesomadiaria = im,
                atribuifolgaferiado = atribuifolgaferiado,
                verificatolerancia = false,
                tempotolerancia = tempotolerancia,
                exiberesumo = ip,
                controleHEeDevedora = false,
                descontadiasfalta = descontadiasfalta,
                diferenciahe = true,
                separafolgaeferiado = separafolgaeferiado,
                percentualextra50 =ListaConfiguracoes[9],
                percentualextra100 = listaconfiguracoes[9],
                percentualfolga = percentualfolga,
                adicionalnoturno = adicionalnoturnoruralinativa,
                contadorpagina = dianaodescontabancoaoinves,
                nomeaplicativo = App.Globais.NomeAplicativo,
                versaoplataforma = "Ponto Digital GPS",
                descontadiafaltabanco = descontadiafaltabanco,
                tamanhofonte = tamanhofonte,
                modobancoresumido= modoresumido,
                toleranciabancodehoras = Convert.ToInt32(modobancoresumido),
                tiposintetico = tiposintetico,
                temposintetico = temposintetico,
                percentualsintetico = percentualsintetico
            };


            await Imgaguardando.RotateTo(360, 2000);
            Imgaguardando.Rotation = 0;

            int codigoempresanesterelatorio = 0;
            // Code 0 means all companies. It stays 0 when no company filter is checked, when
            // "TODAS AS EMPRESAS" is chosen, or when the parsed code is not numeric.
            if (ChkEmpresa.IsChecked)
            {
                if (ComboEmpresas.SelectedItem.ToString().IndexOf("TODAS AS EMPRESAS") > 0)
                {
                    //nao faz nada pois codigoempresanesterelatorio = 0 significa todas as empresas
                }
                else
                {
                    int indice = ComboEmpresas.SelectedItem.ToString().IndexOf("-");
                    string codemp0 = ComboEmpresas.SelectedItem.ToString().Substring(indice + 2);
                    if (FuncoesXm.IsNumeric(codemp0))
                    {
                        codigoempresanesterelatorio = Convert.ToInt32(codemp0);
                    }
                }

            }


            List<string> ListaRetorno = new List<string>();
            // Case 2 forces compartilhar to true before building the summary report.
            switch ((App.Globais.TipoRelatorio))
            {
                case 2: //relatorio resumido de jornadas
                    compartilhar = true;
                    ListaRetorno = await GerarRelatorioResumidodeJornadas(opcoesrelatorio, codigoempresanesterelatorio);
                    break;

                case 3: // relatorio de horas extra detalhadas de ponto
                    ListaRetorno = await GerarRelatorioHoras_EXTRAS_DETALHADAS_dePontoAsync(opcoesrelatorio, codigoempresanesterelatorio, ListaFuncionariosSelecionados);
                    break;



                default: //relatorio convencional de ponto
                    ListaRetorno = await GerarRelatorioConvencionaldePontoAsync(opcoesrelatorio);
                    break;
            }


            // Steps through the result three entries at a time. With more than one entry, it
            // appends the third of each group (index i+2). A single entry is appended as is. Each
            // piece is preceded by "<br>".
            for (int i = 0; i <= ListaRetorno.Count - 1; i += 2, i++)
            {
                if (ListaRetorno.Count > 1)
                {
                    relatoriogeral = relatoriogeral + "<br>" + ListaRetorno[i + 2];

                }
                else
                {
                    relatoriogeral = relatoriogeral + "<br>" + ListaRetorno[i];
                }
            }
            // The viewer page reads the HTML from this global, so it must be set before
            // navigation.
            App.Globais.PaginaemHTML = relatoriogeral;
            App.Globais.TipoPagina = 0;

            FuncoesAi F = new FuncoesAi();
            var visualizanav = new ViewModels.VisualizaemNavegadorModel();
            await F.NavegarParaPaginaVisualizaemNavegador(visualizanav, false);


            // Cleanup runs after navigation returns. The success alert is skipped if the shared
            // cancel flag was set during the run.
            Imgaguardando.IsVisible = false;
            if (!cancelaemissaorelatorio)
                DependencyService.Get<IMessage>().ShortAlert("Relatório emitido com sucesso!");
            ImgStop.IsVisible = false;
            Lblaguarde.Text = "";
        }



        private List<ItemFuncionarios> CarregaFuncionariosSelecionados()
        {
            List<ItemFuncionarios> ListaFuncionariosSelecionados = new List<ItemFuncionarios>();

            // Keeps only the view-model items marked SELECIONADO. Cast<ItemFuncionarios> throws if
            // any element is of another type.
            ListaFuncionariosSelecionados = _viewModel.ListaFuncionariosSelecionados.Cast<ItemFuncionarios>().Where(f => f.SELECIONADO == true).ToList();

            return ListaFuncionariosSelecionados;
        }
    }
}
