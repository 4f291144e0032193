/*
 * Builds one day's text line for an overtime report and the HTML for a per-employee punch location
 * report on the report page. RetornaLinhaDoDiaRelatorioHorasExtrasDiario sorts the employee's
 * inserted punches and gets the day's punches through FuncoesXm. It then returns either an
 * absence, holiday or vacation label, or a line that pairs entries with exits and compares the
 * worked sum with the schedule's expected hours. It reads and updates class fields
 * (totalizadorfinal, somadodia, somaperiodo, diasfalta, totaldiasmarcado, the overtime and
 * owed-hours totals, marcacaoimpar), so calling it once per day accumulates period totals across
 * calls. The checkbox and button handlers fill the view model's employee list from the selected
 * company. GerarRelatorioEnderecoPorFuncionarioAsync loads the period's punches once and appends,
 * for each employee, a header with photo and one HTML block per punch.
 */
using Ponto_Digital_GPS.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using System.IO;
using ZXing.Net.Mobile.Forms;
using Ponto_Digital_GPS.ClassesBD;

namespace Ponto_Digital_GPS.Views
{
    public partial class RelatoriosPonto : ContentPage
    {
        /// <summary>
        /// Returns one formatted report line for dataMarcada. Punch lists are flat string lists
        /// with six entries per record, and ch is the day's schedule code, where "XXXX" and "" mean
        /// no schedule and "0000" means a day off. The method also updates the class totals: index
        /// 0 gets expected hours, 14 gets hours missed, 23 gets night hours, and diasfalta,
        /// totaldiasmarcado, somadodia, somaperiodo and the overtime and owed totals change too.
        /// When linhaconvencional is true, only the punch layout is returned, and the day's worked
        /// sum is left in somadodia.
        /// </summary>
        public string RetornaLinhaDoDiaRelatorioHorasExtrasDiario(DateTime dataMarcada, OpcoesRelatorioObj opcoesRelatorio, int codigofuncionario, string ch, List<string> listadadosinseridosdofuncionario, bool dataferiado, List<ItemHorarios> listahorarioscompleta, List<ItemDesconsiderado> listamarcacoesdesconsideradasnoperiodo, int codpreassinalado, List<ItemPreAssinalados> listapreassinaladototal, bool diaferias, bool adicionalNoturno, string inicionoturno, string fimnoturno, bool bancodehoras, List<ItemBancodeHoras> listabancodehorasfuncionario, List<ItemFerias> listadadosferiascompleta, double tamanhofontepadrao, bool linhaconvencional = false)
        {
            DateTime hoje = dataMarcada;
            ItemHorarios horarioencontradodia = new ItemHorarios();
            // The single & binds tighter than &&, so the test reads (ch != "" & ch != "XXXX") &&
            // ToInt16(ch) > 0. The number is only parsed for a real code, and "0000" parses to 0
            // and loads no schedule here.
            if (ch != "" & ch != "XXXX" && Convert.ToInt16(ch) > 0)
            {
                horarioencontradodia = FuncoesXm.Retornadadoshorariosnalista(ch, listahorarioscompleta);
            }
            var listavaloreslinhadia = new List<string>();
            // Fills 202 slots (indexes 0 to 201) with the "--:--" placeholder. The four-column
            // layout below prints groups of four slots and skips any group whose first slot still
            // holds the placeholder.
            for (var i = 0; i <= 201; i++)
            {
                listavaloreslinhadia.Add("--:--");
            }

            // mm counts the day's punches as they are placed in listavaloreslinhadia. Its parity
            // decides entry or exit, and a value of 0 selects the absence branch.
            int mm = 0;
            // The line prefix is the date as dd/MM/yyyy, the first three letters of the weekday
            // name returned by Diasemana, and three spaces. Every returned line starts with this
            // prefix.
            var dataimpressao = hoje.ToString("dd/MM/yyyy") + " " + FuncoesXm.Diasemana(Convert.ToInt32(hoje.DayOfWeek)).Substring(0, 3) + "   ";

            var listadesconsiderados = FuncoesXm.Retornalistadesconsideradosnadatafuncionarionalista(codigofuncionario, hoje, listamarcacoesdesconsideradasnoperiodo);

            // entradaextra and linhaextra hold the start and end of a pending night-time span.
            // They are reset only once both are set, so an unmatched start carries over into the
            // pairing loop further down.
            var linhaextra = "";
            var entradaextra = "";
            var datvalor = "";

            #region marcacoesinseridas
            // Inicio Retorna dados das Marcações Inseridas
            var listadadosmarcasinseridas = new List<ItemInserido>();

            // Each record takes six consecutive strings: code, date, time, employee code, reason
            // and origin. The loop steps by 6 and reads offsets 0, 1, 2, 4 and 5.
            var listatotal = listadadosinseridosdofuncionario;
            int tl = listatotal.Count;
            for (var p = 0; p <= tl - 1; p += 6)
            {
                var cod = Convert.ToInt32(listatotal[p]);
                var da = listatotal[p + 1];
                var ho = listatotal[p + 2];
                var motivo = listatotal[p + 4];
                var origem = listatotal[p + 5];
                // The stored time is expected as HH:mm, so ":00" is appended to match the
                // dd/MM/yyyy HH:mm:ss format used by ParseExact.
                var dado = da + " " + ho + ":00";

                // Verificar se a data está correta antes de converter (marcações antigas podem ter mudado de data)
                dado = dado.Replace(".", "/");
                // Records whose date and time do not pass IsDate are skipped. They therefore
                // disappear from the caller's list when it is rebuilt below.
                if (FuncoesXm.IsDate(dado))
                {
                    var datahoracorreta = DateTime.ParseExact(dado, "dd/MM/yyyy HH:mm:ss", null);
                    listadadosmarcasinseridas.Add(new ItemInserido()
                    {
                        codigo = cod,
                        data = da,
                        hora = ho,
                        codigofuncionario = codigofuncionario,
                        motivo = motivo,
                        origem = origem,
                        datahora = datahoracorreta
                    });
                }
            }
            // Ordenando as Listas de marcações por Data e Hora do Registro
            listadadosmarcasinseridas.Sort(delegate (ItemInserido s1, ItemInserido s2)
            { return s1.datahora.CompareTo(s2.datahora); });

            // The caller's list is cleared and refilled in place in chronological order, so the
            // caller sees the sorted records after the call. Every item was built with the
            // parameter's employee code, so the filter below keeps all parsed records.
            listadadosinseridosdofuncionario.Clear();
            var tl2 = listadadosmarcasinseridas.Count;
            for (var p = 0; p <= tl2 - 1; p++)
            {
                ItemInserido item = listadadosmarcasinseridas[p];

                if (item.codigofuncionario == codigofuncionario)
                {
                    listadadosinseridosdofuncionario.Add(Convert.ToString(item.codigo));
                    listadadosinseridosdofuncionario.Add(Convert.ToString(item.data));
                    listadadosinseridosdofuncionario.Add(Convert.ToString(item.hora));
                    listadadosinseridosdofuncionario.Add(Convert.ToString(item.codigofuncionario));
                    listadadosinseridosdofuncionario.Add(Convert.ToString(item.motivo));
                    listadadosinseridosdofuncionario.Add(Convert.ToString(item.origem));
                }
            }
            // fim Retorna dados das Marcações Inseridas
            #endregion

            var registros = FuncoesXm.RetornaListaMarcacoes(listadadosinseridosdofuncionario, codigofuncionario, hoje, listadesconsiderados, codpreassinalado, ch, listahorarioscompleta, listapreassinaladototal);

            #region marcacoeslinha
            // registros is also flat with six entries per punch: i += 5 plus the loop's i++
            // advances one record, and offset 1 holds the HH:mm time. The first, third and later
            // odd-numbered punches are treated as entries.
            for (var i = 0; i <= registros.Count - 1; i++)
            {
                datvalor = registros[i + 1];
                if ((mm + 1) % 2 != 0)
                {
                    marcacaoimpar = true;
                }
                else
                {
                    marcacaoimpar = false;
                }

                // Night-time check with both times placed on today's date and the limit on
                // tomorrow at 04:59:59. An entry after the night start opens a span. An exit after
                // the night start closes it, starting from one second after the night start if no
                // entry opened it. For example, with inicionoturno "22:00:00", an entry at 21:00
                // and an exit at 23:30, the span is 22:00:01 to 23:30:00.
                if (adicionalNoturno)
                {
                    // Verifica se existe tempo no horario noturno para adicionar
                    DateTime datainicionoturno = Convert.ToDateTime(DateTime.Now.Date.ToString("dd/MM/yyyy") + " " + inicionoturno);
                    DateTime datamarcacao = Convert.ToDateTime(DateTime.Now.Date.ToString("dd/MM/yyyy") + " " + datvalor + ":00");
                    DateTime datalimitenoturno = Convert.ToDateTime(DateTime.Now.Date.AddDays(1).ToString("dd/MM/yyyy") + " 04:59:59");

                    if (datamarcacao > datainicionoturno)
                    {
                        if (marcacaoimpar) // Se for date de Entrada
                        {
                            entradaextra = datvalor + ":00";
                        }
                        else
                        {
                            if (entradaextra == "")
                            {
                                entradaextra = datainicionoturno.AddSeconds(1).ToString("HH:mm:ss"); // Mostra Primeiro Minuto do Horario Noturno Normal como Data de Entrada
                            }
                            if (datamarcacao > datalimitenoturno)
                            {
                                linhaextra = datalimitenoturno.AddSeconds(1).ToString("HH:mm:ss"); // Se a saida for maior que limite noturno pega apenas 5 horas por seguranção
                            }
                            else
                            {
                                linhaextra = datvalor + ":00";
                            }
                        }
                    }
                }
                // Once both ends exist, the span's difference is added to totalizadorfinal[23] and
                // both ends are cleared, so each span is counted once.
                if (entradaextra != "" & linhaextra != "")
                {
                    var difextra = FuncoesXm.Diferencadehoras(entradaextra, linhaextra);
                    difextra += ":00";
                    totalizadorfinal[23] = FuncoesXm.Somahoras(totalizadorfinal[23], difextra);

                    entradaextra = "";
                    linhaextra = "";
                }

                // Punches fill slots in order, so after the loop slots 0 to mm-1 hold the day's
                // times.
                listavaloreslinhadia[mm] = datvalor;
                i += 5;
                mm++;
            }

            #endregion

            // Ausencias Justificadas
            if (mm == 0)
            {
                if (dataferiado)
                {
                    return dataimpressao + "FERIADO  FERIADO  FERIADO FERIADO";
                }
                else
                {
                    // Se a Linha for de Ferias não precisa continuar traz o tipo da situação
                    var dadosferias = new List<string>();
                    dadosferias = FuncoesXm.Retornadadosdasferiasnalista(listadadosferiascompleta, codigofuncionario, hoje);
                    // The vacation record is read only when it has more than one entry. Index 5 is
                    // the type (0 vacation, 1 leave, 2 other) and index 4 is the name printed for
                    // type 2.
                    if (dadosferias.Count > 1)
                    {
                        var tipodias = Convert.ToInt32(dadosferias[5]);
                        switch (tipodias)
                        {
                            case 0: // Ferias
                                return dataimpressao + " FERIAS   FERIAS   FERIAS   FERIAS   FERIAS   FERIAS ";
                            case 1: // Licenca
                                return dataimpressao + " LICENC   LICENC   LICENC   LICENC   LICENC   LICENC ";
                            case 2: // Outras Situações
                                // A type-2 name is cut to six characters, so it fits the
                                // six-character columns of the other labels. A blank name prints
                                // as "OUTROS".
                                var nomejust = dadosferias[4];
                                if (nomejust.Trim() != "")
                                {
                                    if (nomejust.Length > 6)
                                    {
                                        nomejust = nomejust.Substring(0, 6);
                                    }
                                }
                                else
                                {
                                    nomejust = "OUTROS";
                                }
                                return dataimpressao + " " + nomejust.ToUpper() + "   " + nomejust.ToUpper() + "   " + nomejust.ToUpper() + "  " + nomejust.ToUpper();
                        }
                    }
                }
                // Se estiver de Folga ou Ferias não Adiciona no Cálculo de Faltantes
                if (ch == "XXXX" | ch == "")
                {
                    return dataimpressao + " XX:XX    XX:XX    XX:XX    XX:XX   ";
                }
                // On a day-off schedule, a day inside a vacation period prints dashes instead of
                // "FOLGA".
                if (ch == "0000")
                {
                    if (!diaferias)
                    {
                        return dataimpressao + " FOLGA    FOLGA    FOLGA    FOLGA   ";
                    }
                    else
                    {
                        return dataimpressao + " --:--    --:--    --:--    --:--   ";
                    }
                }
                #region ausencias

                // Reached with no punches on a working schedule. If diaferias is true, nothing
                // here returns, so execution falls through and the line is built from the empty
                // slots as just the date prefix.
                string horaasertrab = "00:00:00";
                try
                {
                    // The missed day's expected hours go into totalizadorfinal[14]. They also go
                    // into totalizadorfinal[0] and count one absence day in diasfalta, because
                    // dataferiado is already known to be false on this path.
                    if (ch != "" & ch != "0000" & ch != "XXXX" & !diaferias)
                    {
                        horarioencontradodia = FuncoesXm.Retornadadoshorariosnalista(ch, listahorarioscompleta);
                        horaasertrab = FuncoesXm.Retornasomasertrabalhadach(horarioencontradodia);
                        if (horaasertrab != "00:00:00")
                        {
                            totalizadorfinal[14] = FuncoesXm.Somahoras(totalizadorfinal[14], horaasertrab);
                            // A "." in a total marks a day component (the D.HH:mm:ss form built
                            // further down). Convertetempototalemhoras is applied whenever it
                            // appears, so the totals stay in hours.
                            if (totalizadorfinal[14].IndexOf(".") > 0)
                            {
                                totalizadorfinal[14] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[14]);
                            }
                        }
                        if (!diaferias & !dataferiado)
                        {
                            totalizadorfinal[0] = FuncoesXm.Somahoras(totalizadorfinal[0], horaasertrab);
                            if (totalizadorfinal[0].IndexOf(".") > 0)
                            {
                                totalizadorfinal[0] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[0]);
                            }
                            diasfalta++;
                        }
                        // With a time bank, a nonzero balance on this date turns the absence into
                        // a compensation label. The absence has already been added to the totals
                        // above either way.
                        if (bancodehoras)
                        {
                            var creditoatual = FuncoesXm.RetornaSaldodadatanalistabancodehoras(hoje, listabancodehorasfuncionario);
                            if (creditoatual != "00:00:00")
                            {
                                return dataimpressao + "       COMPENSAÇÃO EM BANCO DE HORAS               ";
                            }
                            else
                            {
                                return dataimpressao + " FALTA    FALTA    FALTA    FALTA   ";
                            }
                        }
                        else
                        {
                            return dataimpressao + " FALTA    FALTA    FALTA    FALTA   ";
                        }
                    }
                }
                catch (Exception)
                {
                    return dataimpressao + " ERRO    CH   " + ch + " FAVOR VERIFICAR CARGA HORARIA NESTA DATA";
                }
                #endregion
            }
            else
            {
                // Marcações não são em dia de Folga  e não for Ferias conta o dia para o cálculo de presença.
                totaldiasmarcado++;
                if (ch != "" & ch != "0000" & ch != "XXXX" & !diaferias & !dataferiado)
                {
                    horarioencontradodia = FuncoesXm.Retornadadoshorariosnalista(ch, listahorarioscompleta);
                    string horaasertrab = FuncoesXm.Retornasomasertrabalhadach(horarioencontradodia);

                    totalizadorfinal[0] = FuncoesXm.Somahoras(totalizadorfinal[0], horaasertrab);
                    if (totalizadorfinal[0].IndexOf(".") > 0)
                    {
                        totalizadorfinal[0] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[0]);
                    }
                }
            }
            var resultado = "";
            var tot = 0;
            var saida = "00:00:00";

            // Convert.ToInt32 rounds half to even, so mm of 2 gives 0, 5 gives 1 and 6 gives 2.
            // The loop runs paginas + 1 times, one group of four slots each. With 6 punches,
            // groups 0 and 1 print and group 2 starts with a placeholder and is skipped.
            var paginas = Convert.ToInt32(mm / 4.0);
            for (var y = 0; y <= paginas; y++)
            {
                var l2 = listavaloreslinhadia[tot * 4];
                if (resultado.Trim() != "")
                {
                    // Each further group of four starts on a new HTML line, indented to sit under
                    // the first group's times.
                    if (l2 != "--:--")
                    { resultado += "<br>                  "; }
                }
                else
                {
                    resultado = dataimpressao + " ";
                }
                if (l2 != "--:--")
                {
                    resultado += l2 + "    " + listavaloreslinhadia[1 + (tot * 4)] + "    " + listavaloreslinhadia[2 + (tot * 4)] + "    " + listavaloreslinhadia[3 + (tot * 4)];
                }
                tot++;
            }
            // Pairs punches in order. Even indexes are entries and odd indexes are exits, and each
            // pair's span is added to somadodia. Night spans are added to totalizadorfinal[23] and
            // somaperiodo.
            for (var i = 0; i <= mm - 1; i++)
            {
                var l1 = listavaloreslinhadia[i];
                // A five-character HH:mm value becomes HH:mm:ss, so IsDate and Convert.ToDateTime
                // accept it and the ":00" sums line up.
                if (l1.Length == 5) { l1 = l1.Trim() + ":00"; }
                if (FuncoesXm.IsDate(l1))
                {
                    if ((i + 1) % 2 != 0)
                    {
                        saida = l1;
                        marcacaoimpar = true;
                        // Adiciona nos Adicionais Noturnos
                        if (FuncoesXm.Verificasechnoturno(horarioencontradodia) | entradaextra != "")
                        {
                            if (entradaextra == "") { entradaextra = l1; } else { linhaextra = l1; }
                            // somar noturnos
                            if (entradaextra != "" & linhaextra != "")
                            {
                                // The start is placed on today and the end and night limit on
                                // tomorrow. If the end falls before the night end, the span is
                                // start to end, otherwise the full night window is used. For
                                // example, with night 22:00 to 05:00 and an end of 03:00, the
                                // result is "05:00:00". Only Hours and Minutes are used.
                                DateTime hoje2 = DateTime.Now;
                                var inicionoturnomaisdata = hoje2.ToString("dd/MM/yyyy") + " " + inicionoturno;
                                hoje2 = DateTime.Now;
                                hoje2 = hoje2.AddDays(1);
                                var terminonoturnomaisdata = hoje2.ToString("dd/MM/yyyy") + " " + fimnoturno;
                                hoje2 = DateTime.Now;
                                hoje2 = hoje2.AddDays(1);
                                var terminosaidanoturnomaisdata = hoje2.ToString("dd/MM/yyyy") + " " + linhaextra;
                                string difhextra;
                                if (Convert.ToDateTime(terminosaidanoturnomaisdata) < Convert.ToDateTime(terminonoturnomaisdata))
                                {
                                    var dt2 = Convert.ToDateTime(terminosaidanoturnomaisdata) - Convert.ToDateTime(inicionoturnomaisdata);
                                    difhextra = dt2.Hours.ToString("0#") + ":" + dt2.Minutes.ToString("0#") + ":00";
                                }
                                else
                                {
                                    var dt3 = Convert.ToDateTime(terminonoturnomaisdata) - Convert.ToDateTime(inicionoturnomaisdata);
                                    difhextra = dt3.Hours.ToString("0#") + ":" + dt3.Minutes.ToString("0#") + ":00";
                                }
                                totalizadorfinal[23] = FuncoesXm.Somahoras(totalizadorfinal[23], difhextra);
                                if (totalizadorfinal[23].IndexOf(".") > 0)
                                {
                                    totalizadorfinal[23] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[23]);
                                }
                                // calcula horas noturnas por linha
                                hoje2 = DateTime.Now;
                                hoje2 = hoje2.Date;
                                var inicio = Convert.ToDateTime(hoje2.ToString("dd/MM/yyyy") + " " + entradaextra);
                                hoje2 = DateTime.Now;
                                hoje2 = hoje2.Date;
                                hoje2 = hoje2.AddDays(1);
                                var dif2 = Convert.ToDateTime(hoje2.ToString("dd/MM/yyyy") + " " + linhaextra) - inicio;
                                // The per-line span is formatted as Days.HH:mm:00, for example
                                // entry 22:30 and end 02:00 the next day give "0.03:30:00". The
                                // dot always triggers conversion to plain hours.
                                var etempopar = dif2.Days + "." + dif2.Hours.ToString("0#") + ":" + dif2.Minutes.ToString("0#") + ":00";
                                if (etempopar.IndexOf(".") > 0)
                                {
                                    etempopar = FuncoesXm.Convertetempototalemhoras(etempopar);
                                }
                                somaperiodo = FuncoesXm.Somahoras(somaperiodo, etempopar);
                                if (somaperiodo.IndexOf(".") > 0)
                                {
                                    somaperiodo = FuncoesXm.Convertetempototalemhoras(somaperiodo);
                                }
                                entradaextra = "";
                                linhaextra = "";
                            }
                        }
                    }
                    else
                    {
                        marcacaoimpar = false;
                        // Exit after entry on the same clock day: the pair's difference goes into
                        // somadodia. The non-night path also normalizes somadodia before adding.
                        if (Convert.ToDateTime(saida) < Convert.ToDateTime(l1))
                        {
                            if (!FuncoesXm.Verificasechnoturno(horarioencontradodia))
                            {
                                saida = FuncoesXm.Difhoras(saida, l1);
                                if (somadodia.IndexOf(".") > 0)
                                {
                                    somadodia = FuncoesXm.Convertetempototalemhoras(somadodia);
                                }
                                somadodia = FuncoesXm.Somahoras(somadodia, saida);
                                if (somadodia.IndexOf(".") > 0)
                                {
                                    somadodia = FuncoesXm.Convertetempototalemhoras(somadodia);
                                }
                            }
                            else
                            {
                                // Noturno esta presente na jornada idenpendente dos horários normais
                                // fazer a diferença de um para o outro
                                saida = FuncoesXm.Difhoras(saida, l1);
                                somadodia = FuncoesXm.Somahoras(somadodia, saida);
                                if (somadodia.IndexOf(".") > 0)
                                {
                                    somadodia = FuncoesXm.Convertetempototalemhoras(somadodia);
                                }
                            }
                        }
                        else
                        {
                            // Exit earlier than entry is treated as crossing midnight: entry to
                            // 23:59:59, plus one second, plus 00:00 to the exit. For example,
                            // 22:00 to 06:00 gives 02:00:00 + 06:00:00 = 08:00:00.
                            if (Convert.ToDateTime(l1) < Convert.ToDateTime(saida) & saida != "00:00:00")
                            {
                                saida = FuncoesXm.Difhoras(saida, "23:59:59");
                                saida = FuncoesXm.Somahoras(saida, "00:00:01");
                                somadodia = FuncoesXm.Somahoras(somadodia, saida);
                                saida = FuncoesXm.Difhoras("00:00:00", l1);
                                somadodia = FuncoesXm.Somahoras(somadodia, saida);
                            }
                            else
                            {
                                // Reached when the exit equals the entry, or the entry is
                                // 00:00:00. It adds the same three parts, so an exit equal to its
                                // entry counts as a full 24-hour span.
                                somadodia = FuncoesXm.Somahoras(somadodia, FuncoesXm.Difhoras(saida, "23:59:59"));
                                saida = FuncoesXm.Difhoras("00:00:00", l1);
                                somadodia = FuncoesXm.Somahoras(somadodia, saida);
                                somadodia = FuncoesXm.Somahoras(somadodia, "00:00:01");
                            }
                        }
                    }
                }
            }
            if (linhaconvencional) return resultado; // espelho de ponto: linha das marcações; a soma do dia fica em somadodia
            var total = somadodia;
            var difresultado = "00:00:00";
            // Verificar se a Configuração de Jornada é do Cadastro ou da Tabela de Horarios do Funcionário
            if (ch != "" & ch != "0000" & ch != "XXXX" & !diaferias)
            {
                horarioencontradodia = FuncoesXm.Retornadadoshorariosnalista(ch, listahorarioscompleta);
                somatotalasertrabalhada = FuncoesXm.Retornasomasertrabalhadach(horarioencontradodia);
            }
            // Both times are compared as integers after removing ":" and ".". For example,
            // "09:15:00" becomes 91500 and "08:00:00" becomes 80000, which is overtime. This
            // ordering holds while both strings have the same fields.
            if (Convert.ToInt64(total.Replace(":", "").Replace(".", "").Trim()) > Convert.ToInt64(somatotalasertrabalhada.Replace(":", "").Replace(".", "").Trim()))
            { // HORAS EXTRAS
                difresultado = FuncoesXm.Diferencadehoras(total, somatotalasertrabalhada);
                // Pads a one-digit hour, so "1:15:00" becomes "01:15:00" and the column stays
                // eight characters wide.
                if (difresultado.Length == 7) { difresultado = "0" + difresultado; }

                // Overtime goes into totalizadorHEConvencional through Somahoras_old, and the line
                // shows the excess followed by the worked total.
                totalizadorHEConvencional = FuncoesXm.Somahoras_old(totalizadorHEConvencional, difresultado);
                if (totalizadorHEConvencional.IndexOf(".") > 0)
                {
                    totalizadorHEConvencional = FuncoesXm.Convertetempototalemhoras(totalizadorHEConvencional);
                }
                return dataimpressao + " " + difresultado + "  HORAS EXTRAS CONVENCIONAIS&nbsp;&nbsp;" + total;
            }
            else if (Convert.ToInt64(total.Replace(":", "").Replace(".", "").Trim()) == Convert.ToInt64(somatotalasertrabalhada.Replace(":", "").Replace(".", "").Trim()))
            { // HORAS EXATAS CONCEDIDAS
                return dataimpressao + " 00:00:00  HORAS NEUTRAS&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;  " + total;
            }
            else
            { // HORAS DEVENDO
                // Hours owed are the expected minus the worked time. They go into
                // totalizadorHoras_Devedoras, and the &nbsp; runs keep the label columns aligned
                // in HTML.
                difresultado = FuncoesXm.Diferencadehoras(somatotalasertrabalhada, total);
                if (difresultado.Length == 7) { difresultado = "0" + difresultado; }

                totalizadorHoras_Devedoras = FuncoesXm.Somahoras_old(totalizadorHoras_Devedoras, difresultado);
                if (totalizadorHoras_Devedoras.IndexOf(".") > 0)
                {
                    totalizadorHoras_Devedoras = FuncoesXm.Convertetempototalemhoras(totalizadorHoras_Devedoras);
                }
                return dataimpressao + " " + difresultado + " &nbsp;HORAS DEVEDORAS&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;  " + total;
            }

        } 


        /// <summary>
        /// Loads active employees for the company chosen in ComboEmpresas and shows the list frame.
        /// The select-all checkbox is passed along as the load flag.
        /// </summary>
        void CmdListaFuncionarios_Clicked(object sender, EventArgs e)
        {
            var traco = 0;
            if (ComboEmpresas.SelectedItem != null)
            {
                var valoridemp = ((object)ComboEmpresas.SelectedItem).ToString();

                // The company code is read after the first "-" and its following space. For
                // example, "Loja - 12" gives 12, and a non-numeric remainder or no selection uses
                // company 0.
                traco = valoridemp.IndexOf("-");
                var tam = valoridemp.Substring(traco + 2);
                if (FuncoesXm.IsNumeric(tam))
                {
                    traco = Convert.ToInt32(tam);
                }
                else { traco = 0; }
            }

            FrameVisualizaListaFuncionarios.IsVisible = true;
            _viewModel.ListaFuncionariosSelecionados = _viewModel.CarregaListaFuncionariosAtivos("", traco, ChkSelecionaTodos.IsChecked);
        }

        /// <summary>
        /// Checked shows the company and multi-select frames, hides the single-employee search and
        /// loads all active employees with company 0. Unchecked reverses the frames and clears the
        /// selection list.
        /// </summary>
        private void ChkSelecionarLista_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (ChkSelecionarLista.IsChecked == true)
            {
                // The company combo is filled only once, the first time it is empty.
                if (ComboEmpresas.Items.Count == 0)
                {
                    FuncoesXm.CarregaComboEmpresas(ComboEmpresas, true, true);
                }

                FrameSelecionaEmpresa.IsVisible = true;
                FrameSelecionaFuncionario.IsVisible = false; // Filtro de pesquisa
                FrameSelecionarFuncionarios.IsVisible = true;
                _viewModel.ListaFuncionariosSelecionados = _viewModel.CarregaListaFuncionariosAtivos("", 0, true);
                FrameVisualizaListaFuncionarios.IsVisible = true;
            }
            else
            {
                FrameSelecionaFuncionario.IsVisible = true;
                FrameSelecionarFuncionarios.IsVisible = false;
                FrameSelecionaEmpresa.IsVisible = false;
                _viewModel.ListaFuncionariosSelecionados = null;
            }
        }

        /// <summary>
        /// Reloads the employee list when select-all changes, parsing the company code from the
        /// combo the same way as the list button.
        /// </summary>
        private void ChkSelecionaTodos_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            var traco = 0;

            if(ComboEmpresas.SelectedItem != null)
            {
                var valoridemp = ((object)ComboEmpresas.SelectedItem).ToString();

                traco = valoridemp.IndexOf("-");
                var tam = valoridemp.Substring(traco + 2);
                if (FuncoesXm.IsNumeric(tam))
                {
                    traco = Convert.ToInt32(tam);
                }
                else { traco = 0; }
            }            
            
            _viewModel.ListaFuncionariosSelecionados = _viewModel.CarregaListaFuncionariosAtivos("", traco, ChkSelecionaTodos.IsChecked);
        }

        #region Relatorio de Localizacao do Funcionário
        /// <summary>
        /// Gera relatório HTML de pontos por funcionário
        /// </summary>
        public async Task<List<string>> GerarRelatorioEnderecoPorFuncionarioAsync(List<ItemFuncionarios> Listadadosfuncionarios, DateTime datainicio, DateTime datafim)
        {
            // The punch data is later matched to the company by this CNPJ with dots, dashes,
            // slashes and spaces removed.
            var pasta = Xamarin.Essentials.FileSystem.AppDataDirectory;
            var CnpjNovo = App.Globais.ConexaoClienteCNPJ
                .Replace(".", "")
                .Replace("-", "")
                .Replace("/", "")
                .Replace(" ", "")
                .Trim();
            bool verificacaoFacial = ChkAutenticaFoto.IsChecked;

            // Obtém dados das empresas
            var listadadosempresas = new DadosEmpresas().RetornaDadosEmpresas(0, false, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

            // Configuração do tamanho da fonte
            var tamanhoFonte = ComboTamanhoFonte.SelectedIndex + 1;
            // Picker index 0 gives font offset -1, and each further index adds 1.
            double tamanhofontepadrao = -2 + tamanhoFonte;

            var listarelatorios = new List<string>();
            var paginahtml = new StringBuilder();
            paginahtml.Append("<!DOCTYPE html><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"><html><body>");
            paginahtml.Append("<style>@media print { .pagebreak { clear: both; page-break-after: always; } }</style>");

            // An empty selection returns only the sentinel "NAOSELECIONADO" instead of a report.
            // The HTML started above is discarded.
            if (Listadadosfuncionarios.Count == 0)
            {
                listarelatorios.Add("NAOSELECIONADO");
                return listarelatorios;
            }

            Lblaguarde.Text = "Analisando Marcações...";
            // Each status step awaits a two-second spin of the wait image, then resets its
            // rotation so the next spin turns again.
            await Imgaguardando.RotateTo(360, 2000);
            Imgaguardando.Rotation = 0;

            // Obtém marcações do período
            var dadosMarcas = new DadosInseridos();
            // All punches in the period are loaded once for every employee and filtered per
            // employee below. The last flag asks for address data when the address checkbox is
            // checked.
            var listadadadosmarcacoes = await dadosMarcas.RetornadadosmarcacoesPorPeriodo(0, true, datainicio, datafim, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt, ChkRetornaEndereco.IsChecked);

            Lblaguarde.Text = "Gerando Relatórios...";
            await Imgaguardando.RotateTo(360, 2000);
            Imgaguardando.Rotation = 0;

            foreach (var funcionario in Listadadosfuncionarios)
            {
                // Cabeçalho da empresa (Premium)
                var codigoEmpresa = "1";
                if (funcionario.codempresa != null)
                {
                    // A null or empty company code falls back to company "1" for the header
                    // lookup.
                    codigoEmpresa = funcionario.codempresa.Length == 0 ? "1" : funcionario.codempresa;
                }
                // The company header is only built for Premium.
                var cabecalhoEmpresa = App.Globais.Premium
                    ? FuncoesXm.Retornacabecalhoempresanalistaempresas(Convert.ToInt32(codigoEmpresa), listadadosempresas, true)
                    : "";
                if (!string.IsNullOrWhiteSpace(cabecalhoEmpresa))
                {
                    paginahtml.Append("<div><p style=\"line-height: 10px\">").Append(cabecalhoEmpresa).Append("</p></div>");
                }

                // Cabeçalho do funcionário
                paginahtml.Append(GerarCabecalhoFuncionario(funcionario, CnpjNovo, pasta));

                // Caminho da foto
                var caminhoFoto = GerarCaminhoFotoFuncionario(funcionario.codigo, CnpjNovo, pasta);
                if (App.Globais.Premium)
                {
                    // For Premium, an http(s) photo is downloaded to a local temp file, and that
                    // path is used in the punch blocks. The header above still uses the photo's
                    // original path.
                    caminhoFoto = await BaixarImagemParaLocalAsync(caminhoFoto);
                }

                // Marcações do funcionário
                var marcasFuncionario = Relatorios.RetornaMarcacoesFuncionarioNaLista_Completo(funcionario.codigo, listadadadosmarcacoes);
                // An employee with no punches still gets a header but no page break, so the next
                // employee continues on the same printed page.
                if (marcasFuncionario != null && marcasFuncionario.Count > 0)
                {
                    foreach (var marcacao in marcasFuncionario)
                    {
                        var htmlMarcacao = await GerarMarcacaoHtml(marcacao, tamanhofontepadrao, CnpjNovo, pasta, caminhoFoto, verificacaoFacial);
                        paginahtml.Append(htmlMarcacao);
                    }
                    paginahtml.Append("<div class='pagebreak'></div>");
                }
            }

            // Finaliza documento
            paginahtml.Append("</body></html>");

            // The returned list on success is "01", the application name and the full HTML page,
            // in that order.
            listarelatorios.Add("01");
            listarelatorios.Add(App.Globais.NomeAplicativo);
            listarelatorios.Add(paginahtml.ToString());

            // Hides the stop and wait images and clears the status label once the page is built.
            ImgStop.IsVisible = false;
            Imgaguardando.IsVisible = false;
            Lblaguarde.Text = "";

            return listarelatorios;
        }

        private string GerarCabecalhoFuncionario(ItemFuncionarios funcionario, string CnpjNovo, string pasta)
        {
            // Gera HTML do cabeçalho com a foto e nome do funcionário            
            var sb = new StringBuilder();
           
            // The flex row places the name block and the photo side by side, and the CPF line is
            // added only when it is not blank.
            sb.Append("<div style='display: flex; align-items: center; gap: 20px;'>") // Flexbox no Nome e Foto
              .Append($"<div><h2>Funcionário: {funcionario.codigo} - {funcionario.nome}</h2>");
              if (!string.IsNullOrWhiteSpace(funcionario.cpf))
              {
                    sb.Append($"<p>CPF: {funcionario.cpf}</p>");
              }
            
            // Builds the photo path again and passes it to GerarHtmlFoto, which reads the image
            // now to size the tag.
            sb.Append("</div>")                       
              .Append($"<div>{GerarHtmlFoto(GerarCaminhoFotoFuncionario(funcionario.codigo, CnpjNovo, pasta))}</div>") // Carregando a foto do funcionário
              .Append("</div><br/>");

            return sb.ToString();
        }

        private string GerarHtmlFoto(string caminhoFoto)
        {
            try
            {
                byte[] bytes;
                // http and https paths are downloaded. Anything else is read as a file, using the
                // local path of a file: URI, or the raw string when it is not an absolute URI.
                if (Uri.TryCreate(caminhoFoto, UriKind.Absolute, out Uri uriResult) && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps))
                {
                    using (var webClient = new System.Net.WebClient())
                    {
                        bytes = webClient.DownloadData(caminhoFoto);
                    }
                }
                else
                {
                    // Caminho local, ler o arquivo diretamente
                    bytes = System.IO.File.ReadAllBytes(uriResult != null && uriResult.IsFile ? uriResult.LocalPath : caminhoFoto);
                }

                // The image is decoded with SkiaSharp only to compare width and height. Landscape
                // gets a fixed 200x150 box, and portrait or square is limited to a height of 150.
                // The src stays the original path.
                using (var ms = new System.IO.MemoryStream(bytes))
                using (var bitmap = SkiaSharp.SKBitmap.Decode(ms))
                {
                    return bitmap.Width > bitmap.Height
                ? $"<img src='{caminhoFoto}' alt='Foto' width='200' height='150'/>"
                : $"<img src='{caminhoFoto}' alt='Foto' height='150'/>";
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Erro ao gerar HTML para foto: {ex.Message}");
                return "";
            }
        }        

        /// <summary>
        /// Downloads an http(s) image to a new GUID-named .jpg in the temp folder, with a 5-second
        /// timeout, and returns that path. Local paths return unchanged. On any error, the original
        /// path is returned after logging.
        /// </summary>
        public async Task<string> BaixarImagemParaLocalAsync(string caminhoImagem)
        {
            try
            {
                if (Uri.TryCreate(caminhoImagem, UriKind.Absolute, out Uri uriResult) &&
                    (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps))
                {
                    // Baixar o arquivo para um local temporário
                    var tempFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".jpg");

                    using (var httpClient = new System.Net.Http.HttpClient())
                    {
                        httpClient.Timeout = TimeSpan.FromSeconds(5); // Define um timeout de 5 segundos
                        var bytes = await httpClient.GetByteArrayAsync(caminhoImagem);
                        using (var fileStream = new FileStream(tempFilePath, FileMode.Create, FileAccess.Write))
                        {
                            await fileStream.WriteAsync(bytes, 0, bytes.Length);
                        }
                    }

                    return tempFilePath;
                }
                else
                {
                    // Caminho local, retornar o caminho original
                    return caminhoImagem;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Erro ao baixar a imagem: " + ex.Message);
                return caminhoImagem; // Fallback para o caminho original
            }
        }

        /// <summary>
        /// Synchronous counterpart of BaixarImagemParaLocalAsync using WebClient. It has the same
        /// temp-file and fallback behaviour, but no timeout setting and no logging.
        /// </summary>
        public string BaixarImagemParaLocal_Old(string caminhoImagem)
        {
            try
            {
                if (Uri.TryCreate(caminhoImagem, UriKind.Absolute, out Uri uriResult) &&
                    (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps))
                {
                    // Baixar o arquivo para um local temporário
                    var tempFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".jpg");

                    using (var webClient = new System.Net.WebClient())
                    {
                        webClient.DownloadFile(caminhoImagem, tempFilePath);
                    }

                    return tempFilePath;
                }
                else
                {
                    // Caminho local, retornar o caminho original
                    return caminhoImagem;
                }
            }
            catch (Exception)
            {
                return caminhoImagem;
            }
        }

        #endregion
    }
}
