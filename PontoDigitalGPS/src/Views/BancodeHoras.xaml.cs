/*
 * Builds the time-bank report page: it picks employees, reads report settings, starts report
 * generation and then opens the resulting HTML in a browser-view page. The constructor restores
 * the last date range from a text file in app data, and the generate button saves the current
 * range back to that file before anything else. Generation chooses the employee list from the
 * checkboxes, loads parameter groups 103, 104 and 102 with fixed defaults, fills an
 * OpcoesRelatorioObj, and passes it to GerarRelatorioBancodeHorasAsync. The pieces that come back
 * are joined into App.Globais.PaginaemHTML, which the viewer page shows.
 */
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ViewModels;
using static Ponto_Digital_GPS.Views.RelatoriosPonto;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BancodeHoras : ContentPage
    {
        /// <summary>
        /// Set while a report is being generated so that a second button press is refused instead
        /// of starting a parallel run.
        /// </summary>
        bool relatorioiniciado;
        public List<TimeSpan> ListaSomasdosDias = new List<TimeSpan>();
        List<DateTime> ListaDataeHorariosValidos_Banco_de_Hora = new List<DateTime>();
        /// <summary>
        /// Static, so it is shared by every instance of this page; it is reset to false before each
        /// run, and the success message is shown only if it is still false at the end.
        /// </summary>
        public static bool cancelaemissaorelatorio;
        public string linhahtml = "<hr>";
        readonly DadosFeriados classebuscaFeriados = new DadosFeriados();
        readonly DadosFerias classebuscaFerias = new DadosFerias();
        readonly DadosAssinalados classebuscaassinalados = new DadosAssinalados();
        readonly DadosCargaporMes classebuscaCargapormes = new DadosCargaporMes();
        readonly DadosApresentacoes classebuscaapresentacoes = new DadosApresentacoes();
        readonly DadosHorarios classebuscahorarios = new DadosHorarios();
        readonly DadosBancodeHoras classebuscabancodehoras = new DadosBancodeHoras();

        FuncionariosViewModel _viewModel = new FuncionariosViewModel();

        int diasfalta;
        int totaldiasmarcado;
        bool marcacaoimpar;
        string somatotalasertrabalhada = "00:00:00";
        string somaperiodo = "00:00:00";
        string somadodia = "00:00:00";
        /// <summary>
        /// Only used when tiporelatorio is 1: the footer is appended to whatever this already
        /// holds, and the result becomes the displayed page.
        /// </summary>
        public string relatorioresumido = "";
        readonly string[] totalizadorfinal = new string[25];
        bool carregando;

        public BancodeHoras(FuncionariosViewModel _viewModelLoad)
        {
            InitializeComponent();
            _viewModel = _viewModelLoad;
            BindingContext = _viewModel = _viewModelLoad;
            _viewModel.FrameDadosFuncionarioVisible = true;

            CarregarDatasSalvas();

            if (!App.Globais.Premium)
            {
                FrameSelecionaEmpresa.IsVisible = false;
            }

            SetBackgroundImage();
        }

        /// <summary>
        /// Xamarin.Forms reports Width and Height as -1 before layout, so the call from the
        /// constructor picks the portrait image; OnSizeAllocated corrects it once real sizes are
        /// known.
        /// </summary>
        private void SetBackgroundImage()
        {
            if (Width > Height)
            {
                // Landscape mode
                BancoPage.BackgroundImageSource = "fundopontodigital_horizontal.png";
            }
            else
            {
                // Portrait mode
                BancoPage.BackgroundImageSource = "fundopontodigital.png";
            }
        }
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Runs on every size change, including rotation, so the background follows the
            // orientation.
            SetBackgroundImage();
        }

        /// <summary>
        /// datas.txt holds the start date on its first line and the end date on its second. A line
        /// that fails to parse leaves that picker unchanged. A file with fewer than two lines
        /// leaves both pickers unchanged.
        /// </summary>
        private void CarregarDatasSalvas()
        {
            try
            {
                // DateTime.ToString and TryParse both use the current culture, so the round trip
                // with SalavarDatasSelecionadas only works while that culture stays the same.
                string arquivo = Path.Combine(FileSystem.AppDataDirectory, "datas.txt");
                if (File.Exists(arquivo))
                {
                    var linhas = File.ReadAllLines(arquivo);
                    if (linhas.Length >= 2)
                    {
                        if (DateTime.TryParse(linhas[0], out var dataInicio))
                        {
                            TxtDataInicio.Date = dataInicio;
                        }
                        if (DateTime.TryParse(linhas[1], out var dataFim))
                        {
                            TxtDataFim.Date = dataFim;
                        }
                    }
                }
                else
                {
                    // With no saved file, the default range is the last month up to now, for
                    // example today minus one month through today.
                    TxtDataInicio.Date = DateTime.Now.AddMonths(-1);
                    TxtDataFim.Date = DateTime.Now;
                }
            }
            catch (Exception ex)
            {
                // Read errors are only logged, so the page still opens with the pickers as they
                // were.
                Console.WriteLine("Erro ao carregar as datas: " + ex.Message);
            }
        }

        private async void CmdGerarRelatorio_Clicked(object sender, EventArgs e)
        {
            // Saving happens before the busy check, so the dates are stored even when this press
            // is refused.
            SalavarDatasSelecionadas();
            if (relatorioiniciado)
            {
                DependencyService.Get<IMessage>().ShortAlert("Aguarde término da emissão atual!");
                return;
            }

            relatorioiniciado = true;
            cancelaemissaorelatorio = false;
            ImgStop.IsVisible = true;
            // Always asks for the full report (tiporelatorio 0); the flag is cleared only after
            // the awaited generation returns.
            await GerarrelatorioBancodeHorasempaginaweb(TxtDataInicio.Date, TxtDataFim.Date, 0);
            relatorioiniciado = false;
        }

        private void SalavarDatasSelecionadas()
        {
            try
            {
                // Writes the two dates in the same order that CarregarDatasSalvas reads them,
                // overwriting any earlier file.
                string arquivo = Path.Combine(FileSystem.AppDataDirectory, "datas.txt");
                string[] linhas = { TxtDataInicio.Date.ToString(), TxtDataFim.Date.ToString() };
                File.WriteAllLines(arquivo, linhas);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Erro ao salvar as datas: " + ex.Message);
            }
        }

        #region ROTINAS EMISSÃO RELATORIO BANCODEHORAS PLUS 
        private async Task GerarrelatorioBancodeHorasempaginaweb(DateTime datainicio, DateTime datafim, int tiporelatorio = 0)
        {
            string StrConexao = App.Globais.ConexaoClienteCrypt;
            // In Premium mode an empty encrypted connection string means the company is not
            // authenticated, so nothing is generated.
            if (App.Globais.Premium && StrConexao == "")
            {
                DependencyService.Get<IMessage>().ShortAlert("Requer Autenticação da Empresa");
                return;
            }

            DadosFuncionarios classebusca = new DadosFuncionarios();
            int totaldofuncionarios = 0;
            List<ItemFuncionarios> ListaFuncionariosSelecionados = new List<ItemFuncionarios>();
            // The three checkbox blocks run in order, and each block that matches replaces the
            // list, so a later checked option overrides an earlier one.
            if (ChkTodos.IsChecked)
            {
                ListaFuncionariosSelecionados = classebusca.RetornaDadosFuncionarios(0, "", "", "", true, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }
            if (ChkUnico.IsChecked)
            {
                // An empty code stops the run here; a non-numeric code makes Convert.ToInt32
                // throw.
                if (TxtCodFuncionario.Text == "")
                {
                    DependencyService.Get<IMessage>().ShortAlert("Selecione o Funcionário para emissão!");
                    return;
                }
                if (App.Globais.Premium)
                {
                    ListaFuncionariosSelecionados = classebusca.RetornaDadosFuncionarios(Convert.ToInt32(TxtCodFuncionario.Text), "", "", "", true, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                }
                else
                {
                    ListaFuncionariosSelecionados = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(Convert.ToInt32(TxtCodFuncionario.Text), "", "", 0, false, App.Globais.ConexaoClienteCNPJ);
                }
            }
            if (App.Globais.Premium && ChkEmpresa.IsChecked)
            {
                // The "all companies" entry is recognised by finding that text after the first
                // character of the item's string.
                if (ComboEmpresas.SelectedItem.ToString().IndexOf("TODAS AS EMPRESAS") > 0)
                {
                    ListaFuncionariosSelecionados = classebusca.RetornaDadosFuncionarios(0, "", "", "", true, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                }
                else
                {
                    // The company code is taken from two characters past the first hyphen. For
                    // example, "Matriz - 12" has its hyphen at index 7, so Substring(9) gives
                    // "12". Text that is not numeric falls back to company 1.
                    int posdepara = ComboEmpresas.SelectedItem.ToString().IndexOf("-");
                    string codigoempresa = ComboEmpresas.SelectedItem.ToString().Substring(posdepara + 2);
                    int empresa;
                    if (FuncoesXm.IsNumeric(codigoempresa))
                    {
                        empresa = Convert.ToInt32(codigoempresa);
                    }
                    else
                    {
                        empresa = 1;
                    }
                    if (App.Globais.Premium)
                    {
                        ListaFuncionariosSelecionados = classebusca.RetornaDadosFuncionarios(0, "", "", "", true, empresa, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                    }
                    else
                    {
                        ListaFuncionariosSelecionados = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(0, "", "", empresa, false, App.Globais.ConexaoClienteCNPJ);
                    }
                }
            }
            if (ListaFuncionariosSelecionados != null)
            {
                totaldofuncionarios = ListaFuncionariosSelecionados.Count;
            }
            // A null or empty list ends the run through StopEmissao and tells the user nothing
            // matched.
            if (totaldofuncionarios == 0)
            {
                StopEmissao();
                DependencyService.Get<IMessage>().ShortAlert("Não há funcionários com critério escolhido!");
                return;
            }
            string relatoriogeral = "";
            Lblaguarde.IsVisible = true;
            Imgaguardando.IsVisible = true;
            Lblaguarde.Text = "Lendo dados Iniciais...";
            // Each awaited RotateTo lasts two seconds, and the Rotation reset lets the next
            // RotateTo(360) spin again.
            await Imgaguardando.RotateTo(360, 2000);
            Imgaguardando.Rotation = 0;

            // The night period is fixed here. "22:00" becomes "22:00:00", and one second earlier
            // gives "21:59:59" for the start. "05:59" becomes "05:58:59" for the end. If
            // FuncoesXm.IsDate rejects a value, the hard-coded fallback is used instead.
            string horariosaida = "05:59";
            string horarioentrada = "22:00";
            string inicionoturno;
            horarioentrada = horarioentrada + ":00";
            if (!FuncoesXm.IsDate(horarioentrada))
            {
                horarioentrada = "21:59:59";
            }
            else
            {
                DateTime convhora = Convert.ToDateTime(horarioentrada);
                convhora = convhora.AddSeconds(-1);
                horarioentrada = convhora.ToString("HH:mm:ss");
            }
            inicionoturno = horarioentrada;
            horariosaida = horariosaida + ":00";
            if (!FuncoesXm.IsDate(horariosaida))
            {
                horariosaida = "04:59:59";
            }
            else
            {
                DateTime convhora = Convert.ToDateTime(horariosaida);
                convhora = convhora.AddSeconds(-1);
                horariosaida = convhora.ToString("HH:mm:ss");
            }
            List<string> parametros103 = new List<string>();
            DadosConfiguracoes classebuscaconfiguracoes = new DadosConfiguracoes();
            // If reading group 103 throws, the user is alerted and the empty list then receives
            // the defaults below.
            try
            {
                parametros103 = classebuscaconfiguracoes.RetornaParametrosLocal(103, App.Globais.tipobase, StrConexao);
            }
            catch (Exception)
            {
                DependencyService.Get<IMessage>().ShortAlert("Ajustar Tabela Parâmetros");
            }
            // Fewer than ten entries replaces the whole group with defaults. Index 0 is the group
            // code. The defaults give folga/feriado assignment true, tolerance 0, separation of
            // folga and feriado false, and both percentages 100.
            if (parametros103.Count < 10)
            {
                parametros103.Clear();
                parametros103.Add("103");
                parametros103.Add("true");
                parametros103.Add("true");
                parametros103.Add("0");
                parametros103.Add("false");
                parametros103.Add("true");
                parametros103.Add("false");
                parametros103.Add("false");
                parametros103.Add("100");
                parametros103.Add("100");
            }
            DadosConfiguracoes dadosconfig = new DadosConfiguracoes();
            List<string> parametros = dadosconfig.RetornaParametrosLocal(104, App.Globais.tipobase, StrConexao);
            // Group 104 is reset when it has fewer than nine entries, but index 9 is read later.
            // The defaults give daily sums shown, accumulation shown, night premium not separated,
            // no bank deduction for absences, bank tolerance "0" and a 50 percent overtime rate.
            if (parametros.Count < 9)
            {
                parametros.Clear();
                parametros.Add("104");
                parametros.Add("false");
                parametros.Add("true");
                parametros.Add("true");
                parametros.Add("false");
                parametros.Add("false");
                parametros.Add("false");
                parametros.Add("0");
                parametros.Add("false");
                parametros.Add("50");
            }
            // Convert.ToBoolean accepts only "true" or "false" in any letter case and throws on
            // any other text stored in these parameters.
            bool atribuifolgaferiado = Convert.ToBoolean(parametros103[2]); bool opcaoch = true;
            int tolerancia = Convert.ToInt32(parametros103[3]); bool modocruzamento = false;
            string percentualextra = parametros103[8]; bool apresentacao = true;
            bool incluisetor = true; bool incluicargo = true;
            bool exibesomadoximos = Convert.ToBoolean(parametros[2]);
            string acumulo = parametros[3];
            bool exibeacumulo = true;
            // Accumulation counts as off only for the exact strings "0" or "false"; any other
            // value, including "False", leaves the summary shown.
            if (acumulo == "0" || acumulo == "false")
            {
                exibeacumulo = false;
            }
            bool exibeHEseparaAdicionalnoturno = Convert.ToBoolean(parametros[4]);
            List<string> parametrosEmp = dadosconfig.RetornaParametrosLocal(102, App.Globais.tipobase, StrConexao);
            // This branch appends defaults to the existing entries rather than clearing them
            // first.
            if (parametrosEmp.Count < 3)
            {
                parametrosEmp.Add("102");
                parametrosEmp.Add("");
                parametrosEmp.Add("");
                parametrosEmp.Add("");
                parametrosEmp.Add("");
                parametrosEmp.Add("");
                parametrosEmp.Add("True");
            }
            string caminhocompletopastapdf = "";
            int tamanhofonteapp = 2;
            bool modobancoresumido = true;
            string toleranciabancodehoras = parametros[7];
            // A bank tolerance that is empty or not numeric becomes "0", so the Convert.ToInt32
            // below gets a number.
            if (toleranciabancodehoras == "" | !FuncoesXm.IsNumeric(toleranciabancodehoras))
            {
                toleranciabancodehoras = "0";
            }
            string tiposintetico = "0";
            string tempodiasintetico = "00:00";
            string percentualsintetico = "0";
            if (tamanhofonteapp < 0)
            {
                tamanhofonteapp = 0;
            }
            cancelaemissaorelatorio = false;
            // Gathers the fixed choices and the parameter values into one object: from 103, index
            // 3 is the tolerance, 7 the folga/feriado separation, 8 the folga percentage and 9 the
            // 100 percent rate; from 104, index 4 is the night premium, 6 the absence deduction
            // and 9 the 50 percent rate.
            OpcoesRelatorioObj opcoesrelatorio = new OpcoesRelatorioObj();
            opcoesrelatorio.tipobasedados = App.Globais.tipobase;
            opcoesrelatorio.ConexaoClienteCrypt = App.Globais.ConexaoClienteCrypt;
            opcoesrelatorio.datainicio = datainicio;
            opcoesrelatorio.datafim = datafim;
            opcoesrelatorio.inicionoturno = inicionoturno;
            opcoesrelatorio.fimnoturno = horariosaida;
            opcoesrelatorio.caminhopastapdf = caminhocompletopastapdf;
            opcoesrelatorio.caminhohtml = "";
            opcoesrelatorio.listafuncionarios = ListaFuncionariosSelecionados;
            opcoesrelatorio.imprimelogo = false;
            opcoesrelatorio.bancodehoras = false;
            opcoesrelatorio.apresentacao = apresentacao;
            opcoesrelatorio.incluisetor = incluisetor;
            opcoesrelatorio.incluicargo = incluicargo;
            opcoesrelatorio.opcaoch = true;
            opcoesrelatorio.exibesomadiaria = exibesomadoximos;
            opcoesrelatorio.atribuifolgaferiado = atribuifolgaferiado;
            opcoesrelatorio.verificatolerancia = modocruzamento;
            opcoesrelatorio.tempotolerancia = tolerancia;
            opcoesrelatorio.exiberesumo = exibeacumulo;
            opcoesrelatorio.controleHEeDevedora = false;
            opcoesrelatorio.descontadiasfalta = opcaoch;
            opcoesrelatorio.diferenciahe = true;
            opcoesrelatorio.separafolgaeferiado = Convert.ToBoolean(parametros103[7]);
            opcoesrelatorio.percentualextra50 = parametros[9];
            opcoesrelatorio.percentualextra100 = parametros103[9];
            opcoesrelatorio.percentualfolga = percentualextra;
            opcoesrelatorio.adicionalnoturno = exibeHEseparaAdicionalnoturno;
            opcoesrelatorio.contadorpagina = false;
            opcoesrelatorio.nomeaplicativo = App.Globais.NomeAplicativo;
            opcoesrelatorio.versaoplataforma = "Ponto Digital GPS";
            opcoesrelatorio.descontadiafaltabanco = Convert.ToBoolean(parametros[6]);
            opcoesrelatorio.tamanhofonte = tamanhofonteapp;
            opcoesrelatorio.modobancoresumido = modobancoresumido;
            opcoesrelatorio.toleranciabancodehoras = Convert.ToInt32(toleranciabancodehoras);
            opcoesrelatorio.tiposintetico = tiposintetico;
            opcoesrelatorio.temposintetico = tempodiasintetico;
            opcoesrelatorio.percentualsintetico = percentualsintetico;
            await Imgaguardando.RotateTo(360, 2000);
            Imgaguardando.Rotation = 0;

            // The loop reads the result three items at a time and takes the third of each group as
            // HTML. A single-item result is used directly instead.
            List<string> retpdf = await GerarRelatorioBancodeHorasAsync(opcoesrelatorio);
            for (int i = 0; i <= retpdf.Count - 1; i = i + 3)
            {
                if (retpdf.Count > 1)
                {
                    relatoriogeral = relatoriogeral + "<br>" + retpdf[i + 2];
                }
                else
                {
                    relatoriogeral = relatoriogeral + "<br>" + retpdf[i];
                }
            }
            string textohtmlcab = "";
            textohtmlcab = "<!DOCTYPE html><HEAD></HEAD>";
            // Every "<!DOCTYPE html>" in the joined pieces gets an empty HEAD after it.
            relatoriogeral = relatoriogeral.Replace("<!DOCTYPE html>", textohtmlcab);
            // Type 1 shows the summary text with an application footer and a page-break div; any
            // other type shows the joined full report.
            if (tiporelatorio == 1)
            {
                relatorioresumido = relatorioresumido + "</font><br><font face=\" Arial\"><font size=\"" + 2 + "\" color=\" blue\">Aplicativo: "
                    + App.Globais.NomeAplicativo + "v." + App.Globais.VersaoGeralApp + " - www.pontoapp.example";
                relatorioresumido = relatorioresumido + "<br><br><div class=\"pagebreak\"> </div><hr>";
                App.Globais.PaginaemHTML = relatorioresumido;

            }
            else
            {
                App.Globais.PaginaemHTML = relatoriogeral;

            }
            App.Globais.TipoPagina = 0;
            FuncoesAi visualizaaqui = new FuncoesAi();
            VisualizaemNavegadorModel _viewModel = new VisualizaemNavegadorModel();
            // The viewer reads its content from App.Globais.PaginaemHTML and TipoPagina, so both
            // are set before navigating.
            await visualizaaqui.NavegarParaPaginaVisualizaemNavegador(_viewModel, false);

            this.Imgaguardando.IsVisible = false;
            if (cancelaemissaorelatorio == false)
            {
                DependencyService.Get<IMessage>().ShortAlert("Relatório emitido com sucesso!");
            }
            this.ImgStop.IsVisible = false;
            Lblaguarde.Text = "";
        }

        #endregion varios 
    }
}
