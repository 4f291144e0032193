/*
 * Seeds one month of offline data and then checks the app's reports, hour bank, report viewer and
 * real-time monitor by driving the app through HostSession text commands such as tap, type, date,
 * toggle, wait and back. Every test calls IniciaComDados for a fresh app and data set, opens a
 * screen, waits for the viewer page and reads its HTML from the page's view model. Texto then
 * flattens that HTML so text assertions can match it. Tests change App.Globais, which is static
 * state, and xUnit does not run tests in the same collection in parallel.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Ponto_Digital_GPS;
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Host;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ViewModels;
using Ponto_Digital_GPS.Views;
using Xunit;

namespace PontoDigitalGPS.Tests
{
    /// <summary>
    /// Reports, report viewer, hour bank and real-time monitor, from the start in free mode, on March 2026:
    /// shift 0001 = 08:00-12:00 13:00-17:00 (8 h) on weekdays, weekends off; holiday 19/03.
    /// Employee 1: four punches every weekday but the holiday, 10/03 leaves at 18:30 (+1:30), 11/03 has
    /// an extra 12:05 punch that was discarded -> 21 days, 169:30 worked, 168:00 due.
    /// Employee 2: vacation 16-20/03, absent 25/03 -> 16 days, 128:00 worked.
    /// </summary>
    [Collection("App.Globais")]
    public class RelatoriosTests
    {
        /// <summary>
        /// Both seeding loops use these bounds. March 2026 starts on a Sunday, so it has 22
        /// weekdays. Removing the 19/03 holiday leaves 21 working days, and 21 × 8 h gives the
        /// 168:00:00 due.
        /// </summary>
        static readonly DateTime Inicio = new DateTime(2026, 3, 1), Fim = new DateTime(2026, 3, 31);

        /// <summary>
        /// PONTO_HOME is pointed at a new temp directory before StartApp, and Premium and the
        /// logged-in user are reset, because App.Globais keeps values from earlier tests.
        /// </summary>
        static (HostSession host, StringWriter saida) IniciaComDados()
        {
            Environment.SetEnvironmentVariable("PONTO_HOME", Directory.CreateTempSubdirectory("ponto-rel").FullName);
            App.Globais.Premium = false;
            App.Globais.CodigoUsuarioLogado = 0;
            var saida = new StringWriter();
            var host = HostSession.StartApp(saida);
            host.Run("tap CmdModogratis");
            host.Run("type Txtnomeusuario Maria");
            host.Run("tap CmdIniciarUsoGratis");
            // The CNPJ is read only after the free-mode start, and every offline write below is
            // filed under it.
            string cnpj = App.Globais.ConexaoClienteCNPJ;

            // Shift "0001" is two 4-hour blocks, 08:00-12:00 and 13:00-17:00, which gives the 8 h
            // used in all the totals.
            FuncoesDataBaseOffline.GravarHorarioOFFLINE(new ItemHorarios { codigo = 1, CH = "0001", entrada01 = "08:00", saida01 = "12:00", entrada02 = "13:00", saida02 = "17:00", cor = "#FFFFFF" }, cnpj);
            var escala = new ItemCargaporMes { cargahoraria = 1, mes = "03", ano = "2026", codigogerado = "0320261" };
            for (DateTime d = Inicio; d <= Fim; d = d.AddDays(1))
            {
                bool util = d.DayOfWeek != DayOfWeek.Saturday && d.DayOfWeek != DayOfWeek.Sunday;
                // Reflection fills the day properties, so day 9 sets "d09". Weekdays get "0001"
                // and weekends "0000". GetProperty returns null for a missing name, so SetValue
                // would throw.
                typeof(ItemCargaporMes).GetProperty("d" + d.Day.ToString("00")).SetValue(escala, util ? "0001" : "0000");
            }
            FuncoesDataBaseOffline.GravarCargaporMes_OFFLINE(escala, cnpj);
            for (int f = 1; f <= 2; f++)
            {
                FuncoesDataBaseOffline.GravarFuncionarioOFFLINE(new ItemFuncionarios { codigo = f, nome = f == 1 ? "ANA" : "BRUNO", ativo = true, codempresa = "1", cargahoraria = "1", datacadastro = "01/01/2026" }, cnpj);
            }
            // Dates here are ddMMyyyy with no separators, as are the vacation bounds below.
            FuncoesDataBaseOffline.GravarFeriadoOFFLINE(new ItemFeriados { codigo = 1, data = "19032026", motivo = "FERIADO", repetir = false }, cnpj);
            FuncoesDataBaseOffline.GravarFerias_OFFLINE(new ItemFerias { codigo = 1, codfuncionario = 2, inicio = "16032026", fim = "20032026", tipo = "0", obs = "", datacadastro = "01/03/2026", codusuario = "0" }, cnpj);

            for (DateTime d = Inicio; d <= Fim; d = d.AddDays(1))
            {
                // Weekends and the holiday get no punches for either employee.
                if (d.DayOfWeek == DayOfWeek.Saturday || d.DayOfWeek == DayOfWeek.Sunday || d.Day == 19) continue;
                for (int f = 1; f <= 2; f++)
                {
                    // BRUNO skips his vacation 16-20/03 and the absence on 25/03, which leaves 22
                    // − 5 − 1 = 16 days.
                    if (f == 2 && ((d.Day >= 16 && d.Day <= 20) || d.Day == 25)) continue;
                    // ANA's day on 10/03 is 4:00 + 5:30 = 9:30. Her month is then 20 × 8:00 + 9:30
                    // = 169:30.
                    string saida2 = f == 1 && d.Day == 10 ? "18:30" : "17:00";
                    foreach (string h in new[] { "08:00", "12:00", "13:00", saida2 })
                    {
                        // Punches are written day by day, ANA then BRUNO, four each. On 02/03,
                        // punches 1-4 are therefore ANA's and 5-8 are BRUNO's.
                        FuncoesDataBaseOffline.GravarPontoInserido_OFFLINE(d.Add(TimeSpan.Parse(h)), f, "", "0", cnpj);
                    }
                }
            }
            DateTime extra = new DateTime(2026, 3, 11, 12, 5, 0);
            FuncoesDataBaseOffline.GravarPontoInserido_OFFLINE(extra, 1, "", "0", cnpj);
            // The discard record repeats the extra punch's employee, date and time, so reports
            // should leave out that 12:05 punch.
            FuncoesDataBaseOffline.GravarPontoDesconsiderado_OFFLINE(new ItemDesconsiderado { codigo = 1, codigofuncionario = 1, data = "11/03/2026", hora = "12:05", datahora = extra, motivo = "DUPLICADA" }, cnpj);
            return (host, saida);
        }

        static string RelatorioNoVisualizador(HostSession host)
        {
            host.Run("wait 30");   // the builders await their spinner's 2 s turns
            // After the wait the top page must be the viewer, and IsType fails the test if it is
            // not.
            var pagina = Assert.IsType<VisualizaemNavegador>(HostSession.Top());
            return ((VisualizaemNavegadorModel)pagina.BindingContext).StringHtmlSource;
        }

        // the report as text: tags dropped, entities decoded, spaces collapsed
        static string Texto(string html) =>
            Regex.Replace(System.Net.WebUtility.HtmlDecode(Regex.Replace(html ?? "", "<[^>]+>", " ")), @"\s+", " ");

        static string AbreRelatorio(HostSession host, string botao, string funcionario)
        {
            host.Run("tap CmdRelatorios");
            host.Run("tap " + botao);
            // A null employee selects all employees through ChkTodos instead of typing a code.
            if (funcionario == null) host.Run("toggle ChkTodos"); else host.Run("type TxtCodFuncionario " + funcionario);
            host.Run("date TxtDataInicio 01/03/2026");
            host.Run("date TxtDataFim 31/03/2026");
            host.Run("tap CmdGerarRelatorio");
            return RelatorioNoVisualizador(host);
        }

        [Fact]
        public void EspelhoDePontoSomaHorasDoMes()
        {
            var (host, _) = IniciaComDados();
            string texto = Texto(AbreRelatorio(host, "espelho_ponto.png", "1"));

            Assert.Contains("10/03/2026 Ter 08:00 12:00 13:00 18:30", texto);
            // The trailing 0001 is the day's shift code, and no 12:05 appears between the times.
            Assert.Contains("11/03/2026 Qua 08:00 12:00 13:00 17:00 0001", texto);   // 12:05 was discarded
            Assert.Contains("19/03/2026 Qui FERIADO", texto);
            // The total of 169:30:00 exceeds the due hours by the 1:30 overtime from 10/03.
            Assert.Contains("SOMA DAS HORAS TRABALHADAS ( 169:30:00 )", texto);
            Assert.Contains("HORAS QUE DEVERIAM SER TRABALHADAS (168:00:00)", texto);
            Assert.Contains("TOTAL DE DIAS TRABALHADOS: 21", texto);
        }

        [Fact]
        public void ResumoDeJornadasDeTodosOsFuncionarios()
        {
            var (host, _) = IniciaComDados();
            string texto = Texto(AbreRelatorio(host, "resumo.png", null));

            // code, name, days worked, absences, hours due, worked, overtime, owed
            Assert.Contains("1 ANA 21 0 168:00:00 169:30:00 01:30:00 00:00:00", texto);
            // vacation 16-20/03 (with the holiday) is not due; the absence on 25/03 is
            Assert.Contains("2 BRUNO 16 1 136:00:00 128:00:00 00:00:00", texto);
        }

        [Fact]
        public void HorasExtrasDetalhadasDoFuncionario()
        {
            var (host, _) = IniciaComDados();
            string texto = Texto(AbreRelatorio(host, "CmdRelatorioHoraDetalhada", "1"));

            // 01:30 is the overtime on top of the 8 h shift, and 09:30:00 is that day's total.
            Assert.Contains("10/03/2026 Ter 01:30 HORAS EXTRAS CONVENCIONAIS 09:30:00", texto);
            Assert.Contains("Horas Extras = 01:30:00", texto);
            Assert.Contains("Horas Devedoras = 00:00:00", texto);
        }

        [Fact]
        public void MapaEFotoMostraFotoDaMarcacao()
        {
            var (host, _) = IniciaComDados();
            // the photo of punch 5 (BRUNO, 02/03 08:00), where a free-mode punch keeps it
            string cnpj = App.Globais.ConexaoClienteCNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            // The punctuation-free CNPJ appears twice, followed by punch number 5. That is BRUNO's
            // first punch on 02/03, by the insertion order above.
            string foto = Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, cnpj + "_" + cnpj + "_5_marcacao.jpg");
            void Jpeg(string caminho)
            {
                // A blank 40×30 bitmap saved as JPEG at quality 80 is enough to make a photo file
                // exist.
                using var bitmap = new SkiaSharp.SKBitmap(40, 30);
                using var arquivo = File.Create(caminho);
                bitmap.Encode(arquivo, SkiaSharp.SKEncodedImageFormat.Jpeg, 80);
            }
            Jpeg(foto);
            host.Run("tap CmdRelatorios");
            host.Run("tap CmdFuncioarios");
            host.Run("type TxtCodFuncionario 2");
            host.Run("date TxtDataInicio 02/03/2026");
            host.Run("date TxtDataFim 02/03/2026");
            host.Run("tap CmdGerarRelatorio");
            string html = RelatorioNoVisualizador(host);

            // The image source is the file URI of the photo written above.
            Assert.Contains("<img src='" + new Uri(foto).AbsoluteUri + "' alt='Foto' width='400' height='300'/>", html);
            Assert.Equal(4, Regex.Matches(html, "Data e Hora:</b> 02/03/2026").Count);
            // BRUNO has four punches on 02/03, and only punch 5 has a photo, so the other three
            // show the placeholder.
            Assert.Equal(3, Regex.Matches(html, "Foto não disponível").Count);

            // Premium, behind the check: punch 1 on the server base, its photo where the terminal uploads it
            using var b = new BaseMariaDb();
            // The finally block puts Premium and the client connection back, so later tests in the
            // collection run in free mode.
            try
            {
                App.Globais.Premium = true;
                App.Globais.tipobase = 2;
                App.Globais.ConexaoClienteCrypt = b.Conexao;
                Utilitarios.CriarUsuariosIniciaisMySql(b.Conexao, "ADMIN", "EMPRESA INICIAL", App.Globais.ConexaoClienteCNPJ);   // user 1 may issue reports
                new DadosFuncionarios().Gravarfuncionarios(new ItemFuncionarios { nome = "BRUNO", ativo = true, codempresa = "1", datacadastro = "01/01/2026" }, 2, b.Conexao);
                // The coordinate string "-22.9:-47.06" reappears as the query "-22.9=-47.06" of
                // the map iframe asserted below.
                new DadosInseridos().GravarPontoInserido("02/03/2026", "08:00", 0, 1, "-22.9:-47.06", "79", 2, b.Conexao);
                Directory.CreateDirectory(Path.Combine(Environment.GetEnvironmentVariable("PONTO_WEB_DIR"), "fotos"));
                // The photo is named CNPJ_1_marcacao.jpg and placed under PONTO_WEB_DIR/fotos. The
                // report must link to the same name under CaminhoWebFotos.
                Jpeg(Path.Combine(Environment.GetEnvironmentVariable("PONTO_WEB_DIR"), "fotos", cnpj + "_1_marcacao.jpg"));
                // Back returns from the viewer to the form, and only the employee code is retyped.
                // The test relies on the 02/03 dates still being set.
                host.Run("back");
                host.Run("type TxtCodFuncionario 1");
                host.Run("tap CmdGerarRelatorio");
                html = RelatorioNoVisualizador(host);

                Assert.Contains("<a href='" + App.Globais.CaminhoWebFotos + cnpj + "_1_marcacao.jpg'", html);
                Assert.Matches("<img src='[^']+' alt='Foto' width='400' height='300'/>", html);
                Assert.DoesNotContain("Foto não disponível", html);
                Assert.Contains("<iframe src='" + App.Globais.CaminhoWeb + "plataformaX/geolocalor.htm?-22.9=-47.06'", html);
            }
            finally { App.Globais.Premium = false; App.Globais.ConexaoClienteCrypt = ""; }
        }

        [Fact]
        public void VisualizadorCompartilhaPdfEAbreHtml()
        {
            var (host, _) = IniciaComDados();
            string html = AbreRelatorio(host, "resumo.png", null);
            // Console output is captured because share and open actions are checked from their
            // printed [share] and [open] lines. The original writer is restored in finally.
            var console = Console.Out;
            var impresso = new StringWriter();
            Console.SetOut(impresso);
            try
            {
                App.Globais.ModoRelatorio = 1;   // Opções: share as PDF
                host.Run("tap Compartilhar");
                // This gives PDF generation time to finish before the open-in-browser tap.
                host.Run("wait 20");
                host.Run("tap Abrir no Navegador");
            }
            finally { Console.SetOut(console); }

            string pdf = Path.Combine(Environment.GetEnvironmentVariable("PONTO_HOME"), "shared", "PontoGPS.pdf");
            Assert.Contains("[share] file=" + pdf + " mime=application/pdf", impresso.ToString());
            // A PDF file starts with the "%PDF" signature.
            Assert.StartsWith("%PDF", File.ReadAllText(pdf).Substring(0, 4));
            // The path is taken from the [open] line, and \S+ assumes the path contains no spaces.
            string aberto = Regex.Match(impresso.ToString(), @"\[open\] file=(\S+\.html)").Groups[1].Value;
            // The file opened in the browser must hold exactly the HTML shown in the viewer.
            Assert.Equal(html, File.ReadAllText(aberto));
        }

        [Fact]
        public void BancodeHorasSaldoDoFuncionario()
        {
            var (host, _) = IniciaComDados();
            host.Run("tap CmdBancodeHoras");
            host.Run("type TxtCodFuncionario 1");
            host.Run("date TxtDataInicio 01/03/2026");
            host.Run("date TxtDataFim 31/03/2026");
            host.Run("tap CmdGerarRelatorio");
            string texto = Texto(RelatorioNoVisualizador(host));

            Assert.Contains("TOTAL TRABALHADO : 169:30:00", texto);
            Assert.Contains("TEMPO A SER TRABALHADO : 168:00:00", texto);
            // The balance is 169:30 − 168:00 = 1:30, and because it is above zero it is labelled
            // POSITIVO.
            Assert.Contains("SALDO DO BANCO DE HORAS: 01:30:00 POSITIVO", texto);
        }

        [Fact]
        public void PontoEmTempoRealMostraMarcacoesDoDia()
        {
            var (host, saida) = IniciaComDados();
            host.Run("tap CmdPontoTemporeal");
            host.Run("date TxtDataInicio 10/03/2026");
            host.Run("tap CmdAnalisarData");
            host.Run("wait 3");

            // The monitor's rows come from the top page's view model after the 3 s wait.
            var linhas = ((AjustedePontoViewModel)HostSession.Top().BindingContext).ListaMarcacoesdoDia;
            // Each row joins the name and four times. ANA's row shows her 18:30 exit on 10/03.
            Assert.Equal(new[] { "ANA 08:00 12:00 13:00 18:30", "BRUNO 08:00 12:00 13:00 17:00" },
                linhas.Select(l => string.Join(" ", l.NomeFuncionario, l.Entrada01, l.Saida01, l.Entrada02, l.Saida02)));

            // no company chosen: the failure is told and the spinner stops
            ((Xamarin.Forms.Picker)HostSession.Top().FindByName("ComboEmpresas")).SelectedIndex = -1;
            host.Run("tap CmdAnalisarData");
            host.Run("wait 3");
            // The expected toast text is the start of the runtime's null-reference message.
            Assert.Contains("[toast] Object reference", saida.ToString());
            // The waiting image is hidden again after the failure.
            Assert.False(((Xamarin.Forms.Image)HostSession.Top().FindByName("Imgaguardando")).IsVisible);
        }
    }
}
