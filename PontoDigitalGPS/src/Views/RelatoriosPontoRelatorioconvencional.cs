/*
 * Builds a printable HTML timesheet for each selected employee and returns them together in one
 * list of strings. Reference data is loaded once before the employee loop: employees, companies,
 * inserted punches, discarded marks, holidays, vacations, schedules, justifications and, when
 * asked, the bank of hours. Each employee then gets a header, one row per day from datainicio to
 * datafim, and summary sections. Day rows come from Retornalinhadodiarelatorioconvencionalnalista,
 * and their sums are added into the page fields totalizadorfinal, somadodia, somaperiodo,
 * diasfalta and somatotalasertrabalhada, so those fields must be reset before each employee and
 * each day. Progress shows on Lblaguarde while the Imgaguardando spin is awaited.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ClassesBD;

namespace Ponto_Digital_GPS.Views
{
    public partial class RelatoriosPonto : ContentPage
    {
        /// <summary>
        /// Returns three entries per finished employee: the code as text, the name, then that
        /// employee's HTML. It stops early with a single marker entry: "NAOSELECIONADO" when the
        /// list is empty, "DADOS_FUNCIONARIO_NAO_DISPONIVEIS:&lt;code&gt;" when an employee is not
        /// found, or "CANCELADA!" on cancel. In the last two cases, any triples already added for
        /// earlier employees stay in front of the marker, so callers must check the last entry.
        /// </summary>
        public async Task<List<string>> GerarRelatorioConvencionaldePontoAsync(RelatoriosPonto.OpcoesRelatorioObj relatorio)
        {
            // Copies every option out of the options object into locals so the long body below
            // reads plain variables; the values do not change after this point except the
            // normalizations just below.
            int tipobasedados = relatorio.tipobasedados;
            string ConexaoClienteCrypt = relatorio.ConexaoClienteCrypt;
            DateTime datainicio = relatorio.datainicio;
            DateTime datafim = relatorio.datafim;
            string inicionoturno = relatorio.inicionoturno;
            string fimnoturno = relatorio.fimnoturno;
            List<ItemFuncionarios> listadadosfuncionariosselecionados = relatorio.listafuncionarios;

            bool imprimelogo = relatorio.imprimelogo;
            bool bancodehoras = relatorio.bancodehoras; //PREENCHE COM OS LANÇAMENTOS
            bool apresentacao = relatorio.apresentacao;
            bool incluisetor = relatorio.incluisetor;
            bool incluicargo = relatorio.incluicargo;
            bool opcaoch = relatorio.opcaoch;
            // This flag alone is read straight from the page's checkbox rather than from the
            // options object, so the daily sum column follows the control's state at call time.
            bool exibesomadiaria = ChkExibeSomaDiaria.IsChecked;
            bool atribuifolgaferiado = relatorio.atribuifolgaferiado;
            bool verificatolerancia = relatorio.verificatolerancia;
            int tempotolerancia = relatorio.tempotolerancia;
            bool exiberesumo = relatorio.exiberesumo;
            bool controleHEeDevedora = relatorio.controleHEeDevedora;
            bool descontadiasfalta = relatorio.descontadiasfalta;
            bool diferenciahe = relatorio.diferenciahe;
            bool separafolgaeferiado = relatorio.separafolgaeferiado;
            string percentualextra50 = relatorio.percentualextra50;
            string percentualextra100 = relatorio.percentualextra100;
            string percentualfolga = relatorio.percentualfolga;
            bool adicionalnoturno = relatorio.adicionalnoturno;
            bool contadorpagina = relatorio.contadorpagina;
            string nomeaplicativo = relatorio.nomeaplicativo;
            bool descontadiafaltabanco = relatorio.descontadiafaltabanco;
            int tamanhofonte = relatorio.tamanhofonte;
            bool modobancoresumido = relatorio.modobancoresumido;
            double toleranciabancodehoras = relatorio.toleranciabancodehoras;
            string tiposintetico = relatorio.tiposintetico;
            string temposintetico = relatorio.temposintetico;
            string percentualsintetico = relatorio.percentualsintetico;

            // An empty or blank percentage becomes "100", so the synthetic-overtime summary line
            // always prints a number.
            if (percentualsintetico.Trim() == "")
            {
                percentualsintetico = "100";
            }

            // Substring(2, 2) needs at least four characters and the rebuild needs six; shorter
            // strings throw ArgumentOutOfRangeException. Worked trace: "02::30" becomes "02" +
            // ":00:" + "30" = "02:00:30".
            if (temposintetico.Substring(2, 2) == "::")
            {
                temposintetico = temposintetico.Substring(0, 2) + ":00:" + temposintetico.Substring(4, 2);
            }

            
            // The HTML font sizes below are written as offsets from this base, so "+2" gives back
            // the chosen size. For example, tamanhofonte 3 gives base 1, body rows at size 3 and
            // headings at +3 or +4.
            double tamanhofontepadrao = tamanhofonte - 2;
            string paginahtml;
            string tabelaPoint;

            // Collects the result triples, or the marker strings, that the method returns.
            List<string> listarelatorios = new List<string>();

            // The document head and the print style are written once, before the loop. Because
            // paginahtml is cleared after each employee, only the first employee's string carries
            // this head and the pagebreak class.
            paginahtml = "<!DOCTYPE html><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">" + Environment.NewLine + "<html>" + Environment.NewLine + "<body>";
            paginahtml = paginahtml + Environment.NewLine + "<style>" + Environment.NewLine;
            paginahtml = paginahtml + "@media print {" + Environment.NewLine;
            paginahtml = paginahtml + "    .pagebreak {" + Environment.NewLine;
            paginahtml = paginahtml + "        clear: both;" + Environment.NewLine;
            // The pagebreak class is added between employees near the end of the loop, so each
            // employee starts a new printed page.
            paginahtml = paginahtml + "        page-break-after: always;" + Environment.NewLine;
            paginahtml = paginahtml + "    }" + Environment.NewLine;
            paginahtml = paginahtml + "}" + Environment.NewLine;
            paginahtml = paginahtml + "</style>" + Environment.NewLine;
            // Collapsed 1px borders for any table in the page.
            paginahtml += " <style>\r\n        table {\r\n            border-collapse: collapse;\r\n            width: 100%;\r\n        }\r\n        th, td {\r\n            text-align: left;\r\n            padding: 8px;\r\n            border: 1px solid black;\r\n        }\r\n    </style>";

            // The full employee list is loaded here so each selected code can be looked up by
            // Retornadadosfuncionarionalista inside the loop without another query per employee.
            List<ItemFuncionarios> listadadosfuncionariostmp = classebuscafuncionarios.RetornaDadosFuncionarios(0, "", "", "", true, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

            //PEGA OS DADOS DA EMPRESA DEPENDENDO DE SUA FILIAL E LOCALIZACAO
            if (listadadosfuncionariosselecionados.Count == 0)
            {
                // An empty selection returns before any further data is loaded or any animation
                // runs.
                listarelatorios.Add("NAOSELECIONADO");
                return (listarelatorios);
            }

                DadosEmpresas DadosEmpresasCrud = new DadosEmpresas();
            // All companies are loaded once; each employee's header is chosen from this list by
            // company code.
            List<ItemEmpresas> listadadosempresas = DadosEmpresasCrud.RetornaDadosEmpresas(0, false, App.Globais.tipobase, ConexaoClienteCrypt);
            List<string> listadadosinseridos = new List<string>();



            // Awaiting the spin gives the UI about two seconds to draw the progress state.
            // RotateTo animates to an absolute angle, so Rotation is put back to 0 to make the
            // next RotateTo(360) turn the image again.
            await Imgaguardando.RotateTo(360, 2000);
            Imgaguardando.Rotation = 0;
            // The first selected employee's code, used for the per-employee queries when only one
            // employee is involved.
            int codfuncunico = listadadosfuncionariosselecionados[0].codigo;
            if (listadadosfuncionariosselecionados.Count > 0)
            {
                // The selection is known to be non-empty here, so punches inserted in the period
                // are loaded for every employee at once.
                listadadosinseridos = classebuscainseridos.Retornalistainseridosnoperiodo(datainicio, datafim, tipobasedados, ConexaoClienteCrypt);
            }

            else
            {
                listadadosinseridos = classebuscainseridos.Retornalistainseridosporfuncionario(codfuncunico, tipobasedados, ConexaoClienteCrypt);
            }

            List<ItemDesconsiderado> listamarcacoesdesconsideradasperiodo;

            if (listadadosfuncionariosselecionados.Count > 0)
            {
                // Discarded marks for the whole period, all employees (code 0).
                listamarcacoesdesconsideradasperiodo = classebuscadesconsiderados.Retornalistadesconsideradosnoperiodo(0, datainicio, datafim, tipobasedados, ConexaoClienteCrypt);
            }

            else
            {
                listamarcacoesdesconsideradasperiodo = classebuscadesconsiderados.Retornalistadesconsideradosnoperiodo(codfuncunico, datainicio, datafim, tipobasedados, ConexaoClienteCrypt);
            }



            Lblaguarde.Text = _viewModel.HORARIOSEESCALAS;

            await Imgaguardando.RotateTo(360, 2000);
            Imgaguardando.Rotation = 0;

            // Holidays are loaded without a period filter; each day is matched against this list
            // by date.
            List<ItemFeriados> listaferiadosdoperido = classebuscaFeriados.RetornaDadosFeriados(0, tipobasedados, ConexaoClienteCrypt);
            List<ItemFerias> listaferiascompleta;

            // With more than one employee, all vacation records are loaded; with just one, only
            // that employee's, which keeps the lookup per day small.
            if (listadadosfuncionariosselecionados.Count > 1)
            {
                listaferiascompleta = classebuscaFerias.Retornadadosferias(0, "", tipobasedados, ConexaoClienteCrypt);
            }

            else
            {
                listaferiascompleta = classebuscaFerias.Retornadadosferiasporfuncionario(codfuncunico, tipobasedados, ConexaoClienteCrypt);
            }
            // Pre-marked records are loaded once and handed to each day's row builder together
            // with the employee's preassinalado value.
            List<ItemPreAssinalados> listapreassinalados = classebuscaassinalados.RetornaDadoPreassinalados(0, tipobasedados, ConexaoClienteCrypt);
            List<ItemCargaporMes> listachcompletacargashorarias = new List<ItemCargaporMes>();

            // When ChkUnico is off, the full monthly schedule table is loaded here and shared by
            // every employee. When it is on, the list is reloaded per employee further down, but
            // only when that employee's schedule code is above zero; otherwise the list from the
            // previous loop pass is kept.
            if (ChkUnico.IsChecked == false)
            {
                listachcompletacargashorarias = classebuscaCargapormes.RetornaDadosCargaporMes(0, "", "", tipobasedados, ConexaoClienteCrypt); //USO DO RELATORIO
            }

            // Every schedule (CH) is loaded; day rows, the expected-hours sum and the contract
            // table all resolve schedule codes against this list.
            List<ItemHorarios> listahorarioscompleta = classebuscahorarios.RetornaDadosHorarios(0, "", tipobasedados, ConexaoClienteCrypt);
            List<ItemJustificativas> listaapresentacoescompleta = new List<ItemJustificativas>();

            listaapresentacoescompleta = classebuscaapresentacoes.Retornadadosapresentacoes(0, tipobasedados, ConexaoClienteCrypt);
            List<ItemBancodeHoras> listabancodehorascompleta = new List<ItemBancodeHoras>();

            // Bank-of-hours records for all employees are loaded only when the option is on,
            // because only the bank-of-hours section uses listabancodehorascompleta.
            if (bancodehoras == true)
            {
                DependencyService.Get<IMessage>().ShortAlert(_viewModel.BANCODEHORAS + "...");
                Lblaguarde.Text = _viewModel.BANCODEHORAS + "...";
                await Imgaguardando.RotateTo(360, 2000);
                Imgaguardando.Rotation = 0;

                listabancodehorascompleta = classebuscabancodehoras.RetornaDadosBancodeHoras(0, tipobasedados, ConexaoClienteCrypt);
            }

            DependencyService.Get<IMessage>().ShortAlert(_viewModel.GERANDORELATORIO + "...");
            Lblaguarde.Text = _viewModel.GERANDORELATORIO;
            await Imgaguardando.RotateTo(360, 2000);
            Imgaguardando.Rotation = 0;
            // The loop reads this field once per employee, right after the awaited spin. Anything
            // that sets it to true during an await stops the report before the next employee's
            // HTML is built.
            cancelaemissaorelatorio = false;
            int x = 0;

            // Each pass builds one employee's complete HTML and appends its triple to
            // listarelatorios.
            while (x <= listadadosfuncionariosselecionados.Count - 1)
            {
                int codigofuncionario = listadadosfuncionariosselecionados[x].codigo;

                ItemFuncionarios listadadosdofuncionario = FuncoesXm.Retornadadosfuncionarionalista(codigofuncionario, listadadosfuncionariostmp);

                // An employee code that is missing from the loaded list aborts the whole report
                // rather than skipping that employee.
                if (listadadosdofuncionario == null)
                {
                    listarelatorios.Add("DADOS_FUNCIONARIO_NAO_DISPONIVEIS:" + codigofuncionario.ToString());
                    return (listarelatorios);
                }
                string cargahorariatmp = listadadosdofuncionario.cargahoraria;

                // A blank or non-numeric schedule code becomes 0, so Convert.ToInt32 cannot throw.
                // With 0, the CH warning line below prints when the CH column is on.
                if (cargahorariatmp == "" || FuncoesXm.IsNumeric(cargahorariatmp) == false)
                {
                    cargahorariatmp = "0";
                }
                int cargahoraria = Convert.ToInt32(cargahorariatmp);
                // The company code falls back to "1" when it is null, empty or "0".
                // Convert.ToInt32 on it further down still throws if it is some other non-numeric
                // text.
                string codigoempresa = "1";
                if (listadadosdofuncionario.codempresa != null)
                {
                    codigoempresa = listadadosdofuncionario.codempresa;
                }
                if (codigoempresa == "" || codigoempresa == "0")
                {
                    codigoempresa = "1";
                }
                string nomefuncionario = listadadosdofuncionario.nome;
                Lblaguarde.Text = "Funcionário: " + codigofuncionario.ToString() + " - " + nomefuncionario;
                await Imgaguardando.RotateTo(360, 2000);
                Imgaguardando.Rotation = 0;
                int preassinalado = listadadosdofuncionario.preassinalado;
                string preassinalada = preassinalado.ToString();
                string datademissao = listadadosdofuncionario.datademitido;
                string PIS = listadadosdofuncionario.PIS;
                string setordofuncionario = listadadosdofuncionario.setor;
                string cargodofuncionario = listadadosdofuncionario.cargo;
                int tiposalariofuncinario = listadadosdofuncionario.tiposalario;
                string tiposalaridorfuncinariostr = tiposalariofuncinario.ToString();
                if (tiposalaridorfuncinariostr.Length == 0) { tiposalaridorfuncinariostr = "3"; }

                int tiposalarioporfuncionario = Convert.ToInt32(tiposalaridorfuncinariostr);

                string salariodofuncionario = listadadosdofuncionario.salario;
                if (salariodofuncionario == null || salariodofuncionario.Length == 0) { salariodofuncionario = "0"; }


                double salariodofuncionarionum = Convert.ToDouble(salariodofuncionario);
                string cpf = listadadosdofuncionario.cpf;

                // Cancellation is checked here, before any of this employee's totals are reset or
                // HTML is written, so the page holds only whole employees.
                if (cancelaemissaorelatorio == true)
                {
                    listarelatorios.Add("CANCELADA!");
                    return (listarelatorios);
                }


                // Per-employee accumulators, each an "HH:MM:SS" string. In this method: 13 is
                // extra time above the synthetic threshold, 15 is shortfall past tolerance, 16 is
                // excess past tolerance, 17 is time worked over the expected amount, 18 is holiday
                // work, 19 is day-off work, 21 is time owed, and 22 is the bank-of-hours balance
                // of compensation days. Slots 0, 14 and 23 are only reset and printed here.
                totalizadorfinal[0] = "00:00:00";
                totalizadorfinal[14] = "00:00:00";
                totalizadorfinal[13] = "00:00:00";
                totalizadorfinal[15] = "00:00:00";
                totalizadorfinal[16] = "00:00:00";
                totalizadorfinal[17] = "00:00:00";
                totalizadorfinal[18] = "00:00:00";
                totalizadorfinal[19] = "00:00:00";
                totalizadorfinal[21] = "00:00:00";
                totalizadorfinal[22] = "00:00:00";
                totalizadorfinal[23] = "00:00:00";
                // Expected hours for the current day. It is recomputed per day below, but in one
                // case (a vacation or day off that falls on a holiday while atribuifolgaferiado is
                // off) it keeps its previous value.
                somatotalasertrabalhada = "00:00:00";

                bool apresentacaoexiste = false;
                List<ItemJustificativas> listaapresentacoesperiodo = new List<ItemJustificativas>();
                string linhahtmlapresentacoes = "";
                // Builds the justification rows shown at the end of the page, and the list of
                // justifications with marks that later replaces whole day rows.
                if (apresentacao == true)
                {
                    List<ItemJustificativas> listaapresentacoesdofuncionario = FuncoesXm.Retornaapresentacoesdofuncionarionalistaapresentacoes(codigofuncionario, listaapresentacoescompleta);
                    if (listaapresentacoesdofuncionario.Count > 0)
                    {
                        // Slots 2 and 3 hold the report range; slots 0 and 1 are refilled for each
                        // justification.
                        DateTime[] comparadata = new DateTime[4];
                        comparadata[2] = Convert.ToDateTime(datainicio);
                        comparadata[3] = Convert.ToDateTime(datafim);
                        for (int s = 0; s <= listaapresentacoesdofuncionario.Count - 1; s++)
                        {


                            string datainiciotmp = listaapresentacoesdofuncionario[s].datainicio;
                            string datafimtmp = listaapresentacoesdofuncionario[s].datafim;

                            // Justification dates must be exactly "dd/MM/yyyy"; any other form
                            // makes ParseExact throw and ends the report.
                            comparadata[0] = DateTime.ParseExact(datainiciotmp, "dd/MM/yyyy", null);
                            comparadata[1] = DateTime.ParseExact(datafimtmp, "dd/MM/yyyy", null);

                            // Standard range overlap: a justification counts when it starts on or
                            // before the report end and ends on or after the report start.
                            // Example: a report for 01/03–31/03 includes a justification for
                            // 25/02–02/03.
                            if (comparadata[0] <= comparadata[3] && comparadata[1] >= comparadata[2])
                            {
                                apresentacaoexiste = true;
                                int tipojustificativa = listaapresentacoesdofuncionario[s].tipo;
                                string tipojustificativanome = "0";
                                bool marcacoesefetuadas = listaapresentacoesdofuncionario[s].marcacoesefetuadas;
                                string marcacoesefetuadasnome = _viewModel.NAO;

                                // Only justifications with marcacoesefetuadas set go into
                                // listaapresentacoesperiodo, so only those blank out day rows. The
                                // rest are only listed, with a "no" label.
                                if (marcacoesefetuadas == true)
                                {
                                    marcacoesefetuadasnome = _viewModel.SIM;
                                    listaapresentacoesperiodo.Add(listaapresentacoesdofuncionario[s]);
                                }
                                else
                                {
                                    marcacoesefetuadasnome = _viewModel.NAO;
                                }
                                // Types 6 to 10 get a label from the view model, and type 8 uses
                                // its own motive text, falling back to the "others" label when
                                // that text is empty. Any other type keeps the placeholder "0" as
                                // its label.
                                switch (tipojustificativa)
                                {
                                    case 6:
                                        tipojustificativanome = _viewModel.BANCODEHORAS;
                                        break;
                                    case 7:
                                        tipojustificativanome = _viewModel.ATESTADO;
                                        break;
                                    case 8:
                                        tipojustificativanome = listaapresentacoesdofuncionario[s].motivoopcao;
                                        if (tipojustificativanome == "") { tipojustificativanome = _viewModel.OUTROS; }
                                        break;
                                    case 9:
                                        tipojustificativanome = _viewModel.FALTA;
                                        break;
                                    case 10:
                                        tipojustificativanome = _viewModel.ATRASO;
                                        break;
                                }

                                // Espacoaesquerda pads each field to a fixed width, and spaces
                                // then become &nbsp; in Courier New, because HTML would otherwise
                                // collapse the runs of spaces that keep the columns lined up.
                                string linhatmptmp = datainiciotmp + "  " + FuncoesXm.Espacoaesquerda(datafimtmp, 15, " ") + "  " + FuncoesXm.Espacoaesquerda(tipojustificativanome, 20, " ") + " " + FuncoesXm.Espacoaesquerda(listaapresentacoesdofuncionario[s].descricao, 24, " ") + "    ";
                                linhahtmlapresentacoes = linhahtmlapresentacoes + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"black\">" + linhatmptmp.Replace(" ", "&nbsp;") + "</font><font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"darkgreen\">" + marcacoesefetuadasnome + "</font><br>";

                            }
                        }
                    }
                }
                // linhahtml is a separator string held in a field. It is placed between every
                // section of the page.
                paginahtml = paginahtml + linhahtml; //SEPARA OS RELATORIOS

                if (codigoempresa.Length == 0) { codigoempresa = "1"; }
                // The company header is chosen by the employee's company code. It is written only
                // when imprimelogo is off; with the logo option on, nothing is added in its place.
                string listaempresastring = FuncoesXm.Retornacabecalhoempresanalistaempresas(Convert.ToInt32(codigoempresa), @listadadosempresas, true);
                if (imprimelogo == false)
                {
                    paginahtml = paginahtml + "<div><p style=\"line-height: 10px\">";
                    paginahtml = paginahtml + listaempresastring;
                    paginahtml = paginahtml + "</p></div>";
                }
                else
                {
                    paginahtml = paginahtml + "";
                }

                paginahtml = paginahtml + linhahtml;



                paginahtml = paginahtml + "<center><b><font size=\"" + (tamanhofontepadrao + 4).ToString() + "\" color=\"blue\">" + _viewModel.RELATORIOESPELHODEPONTO + "</font></b><br></center>";
                paginahtml = paginahtml + linhahtml;



                paginahtml = paginahtml + "<font face=\"Verdana\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"blue\">" + _viewModel.FUNCIONARIO + ": " + codigofuncionario.ToString() + " - " + nomefuncionario + "</font><br>";
                paginahtml = paginahtml + "<font face=\"Verdana\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"blue\">" + _viewModel.STRINGPIS + ": " + PIS + "</font><br>";

                if (setordofuncionario != null)
                {
                    if (incluisetor == true && setordofuncionario.Trim() != "")
                    {
                        paginahtml = paginahtml + "<font face=\"Verdana\"><font size=\"" + (tamanhofontepadrao + 1).ToString() + "\" color=\"green\">" + _viewModel.STRINGSETOR + " " + setordofuncionario + "</font><br>";
                    }
                }

                if (cargodofuncionario != null)
                {
                    if (incluicargo == true && cargodofuncionario.Trim() != "")
                    {
                        paginahtml = paginahtml + "<font face=\"Verdana\"><font size=\"" + (tamanhofontepadrao + 1).ToString() + "\" color=\"green\">" + _viewModel.STRINGCARGO + ": " + cargodofuncionario + "</font><br>";
                    }
                }

                    // Warns when the CH column is requested but the employee has no schedule code,
                    // since every day would then show "XXXX".
                    if (opcaoch == true == true && cargahoraria == 0)
                    {
                        paginahtml = paginahtml + "<font size=\"1\" color=\"red\">" + _viewModel.ESCALAMENSALNAOSELECIONADA + "</font><br>";
                    }
            
                paginahtml = paginahtml + "<font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"black\">" + _viewModel.PERIODO + ": " + datainicio.ToString("dd/MM/yyyy") + " -> " + datafim.ToString("dd/MM/yyyy") + "</font>";
                // The dismissal date is shown in red only when IsDate accepts it, so an empty or
                // malformed value adds nothing.
                if (FuncoesXm.IsDate(datademissao) == true)
                {
                    paginahtml = paginahtml + "<font size=\"" + (tamanhofontepadrao + 1).ToString() + "\" color=\"red\">" + _viewModel.CONSTADEMISSAO + " :" + datademissao + "</font>";
                }

                paginahtml = paginahtml + linhahtml;

                // The column header is made of fixed &nbsp; runs so it lines up over the Courier
                // New day rows. The CH and sum headers are added only when those columns are
                // printed.
                string linhatitulodatabatidas = "&nbsp;&nbsp;Data&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;Entrada&nbsp;&nbsp;Saída&nbsp;&nbsp;&nbsp;&nbsp;Entrada&nbsp;&nbsp;Saída&nbsp;&nbsp;";
                if (opcaoch == true)
                {
                    linhatitulodatabatidas = linhatitulodatabatidas + "&nbsp;CH&nbsp;&nbsp;";
                }
                if (exibesomadiaria == true)
                {
                    linhatitulodatabatidas = linhatitulodatabatidas + "&nbsp;" + _viewModel.SOMA + "&nbsp;";
                }
                linhatitulodatabatidas = linhatitulodatabatidas.Replace(" ", "&nbsp;");
                linhatitulodatabatidas = "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"red\">" + linhatitulodatabatidas + "</font>";
                paginahtml = paginahtml + linhatitulodatabatidas;
                List<ItemHorarios> listadehorariosutilizados = new List<ItemHorarios>();
                paginahtml = paginahtml + linhahtml;

                // The line height follows the font size option: 1 gives 12px, 2 gives 14px, 3
                // gives 16px, and anything else gives 8px. The paragraph opened here is closed
                // after the day loop.
                switch (tamanhofonte)
                {
                    case 1:
                        paginahtml = paginahtml + "<div><p style=\"line-height: 12px; margin:5px 10px 5px 25px;\">";
                        break;
                    case 2:
                        paginahtml = paginahtml + "<div><p style=\"line-height: 14px; margin:5px 10px 5px 25px;\">";
                        break;
                    case 3:
                        paginahtml = paginahtml + "<div><p style=\"line-height: 16px; margin:5px 10px 5px 25px;\">";
                        break;
                    default:
                        paginahtml = paginahtml + "<div><p style=\"line-height: 8px; margin:5px 10px 5px 25px;\">";
                        break;
                }

                // TimeSpan.Days counts whole days between the two dates, so 1 is added to include
                // both ends. Example: 01/03 to 31/03 gives 30 + 1 = 31 rows.
                TimeSpan diferencadatas = datafim - datainicio;
                int qtdedias = diferencadatas.Days;
                qtdedias = qtdedias + 1;
                // Inserted punches of this employee, taken from the period list loaded before the
                // loop.
                List<string> batidasinseridosespeciais = FuncoesXm.Retornadadosinseridosdofuncionarionalista(listadadosinseridos, codigofuncionario);

                // The period sum and absence count are page fields, so they are cleared here
                // before this employee's days are added.
                somaperiodo = "00:00:00";
                diasfalta = 0;

                // With ChkUnico on, the monthly schedule table is reloaded for just this
                // employee's schedule code.
                if (ChkUnico.IsChecked == true && cargahoraria > 0)
                {
                    listachcompletacargashorarias = classebuscaCargapormes.RetornaDadosCargaporMes(cargahoraria, "", "", App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                }



                // One pass per calendar day. The date is kept as a "dd/MM/yyyy" string and parsed
                // back wherever a DateTime is needed.
                for (int i = 0; i <= qtdedias - 1; i++)
                {
                    string prdatanalista = datainicio.AddDays(i).ToString("dd/MM/yyyy");

                    // The day's schedule code decides how the day is treated below: "0000" marks a
                    // day off, an empty code turns into "XXXX", and "0" or "0000" are not added to
                    // the contract-hours table.
                    string cronogramafuncionario = FuncoesXm.Retornachdodianalista(DateTime.ParseExact(prdatanalista, "dd/MM/yyyy", null), cargahoraria, listachcompletacargashorarias);
                    if (cronogramafuncionario != "" && cronogramafuncionario != "0" && cronogramafuncionario != "0000")
                    {
                        // Every schedule code used in the period is collected here and listed at
                        // the end in the contract-hours table when the CH option is on.
                        FuncoesXm.IncluirCHnalistaCHutilizados(listadehorariosutilizados, cronogramafuncionario, listahorarioscompleta);
                    }

                    bool feriadodia = FuncoesXm.Verificasedataeferiadonalista(DateTime.ParseExact(prdatanalista, "dd/MM/yyyy", null), listaferiadosdoperido);

                    bool ferias = FuncoesXm.VerificasedataeFERIASnalista(prdatanalista, listaferiascompleta, codigofuncionario);

                    bool folga = false;
                    if (cronogramafuncionario == "0000")
                    {
                        folga = true;
                    }



                    bool falta = false;
                    // Clearing somadodia first means a justified day, whose row is not built by
                    // the row builder, carries "00:00:00" into the totals below.
                    somadodia = "00:00:00";

                    string imprimetotalizador;
                    // The employee's bank-of-hours records are fetched again on every day. They
                    // feed both the row builder and the daily balance shown on compensation days.
                    List<ItemBancodeHoras> bancodehorasporfuncionario2 = classebuscabancodehoras.RetornaDadosBancodeHorasporFuncionario(codigofuncionario, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

                    // Days covered by a justification with marks skip the punch row entirely; all
                    // other days get the row built from punches, schedule, holidays, vacations and
                    // discarded marks.
                    if (FuncoesXm.Verificasedatapossuiapresentacaoabonada(DateTime.ParseExact(prdatanalista, "dd/MM/yyyy", null), @listaapresentacoesperiodo)==false)
                    {
                        imprimetotalizador = Retornalinhadodiarelatorioconvencionalnalista(DateTime.ParseExact(prdatanalista, "dd/MM/yyyy", null), codigofuncionario, cronogramafuncionario, batidasinseridosespeciais, feriadodia, listahorarioscompleta, listamarcacoesdesconsideradasperiodo, Convert.ToInt32(preassinalada), listapreassinalados, ferias, adicionalnoturno, inicionoturno, fimnoturno, bancodehoras, bancodehorasporfuncionario2, listaferiascompleta);

                        imprimetotalizador = imprimetotalizador.Trim();
                        // IndexOf(...) > 0 ignores a match at position 0, which is safe because
                        // the trimmed row starts with the date. A fully empty punch set is removed
                        // from the row.
                        if (imprimetotalizador.IndexOf("--:--    --:--    --:--    --:--") > 0)
                        {
                            imprimetotalizador = imprimetotalizador.Replace("--:--    --:--    --:--    --:--", "");
                            imprimetotalizador = imprimetotalizador.Trim();
                        }
                        // Four FALTA slots mark a day with no punches. On vacation the FALTA text
                        // is replaced by "--:--" and the row is shown in blue; otherwise the row
                        // is red.
                        if (imprimetotalizador.IndexOf(" FALTA    FALTA    FALTA    FALTA   ") > 0)
                        {
                            falta = true;
                            if (ferias == true)
                            {
                                imprimetotalizador = imprimetotalizador.Replace("FALTA", "--:--");
                                paginahtml = paginahtml + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"blue\">" + imprimetotalizador.Replace(" ", "&nbsp;") + "&nbsp;</font>";
                            }
                            else
                            {
                                paginahtml = paginahtml + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"red\">" + imprimetotalizador.Replace(" ", "&nbsp;") + "&nbsp;</font>";
                            }
                        }
                        else
                        {
                            paginahtml = paginahtml + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"darkgreen\">" + imprimetotalizador.Replace(" ", "&nbsp;") + "&nbsp;</font>";
                            falta = false;
                        }
                    }
                    else
                    {
                        // A justification of the atestado kind shows ATESTADO in the punch
                        // columns. Any other kind shows a generic justification text. Substring(0,
                        // 3) keeps the first three letters of the weekday name.
                        if (FuncoesXm.Verificaseapresentacaoeatestado(codigofuncionario, DateTime.ParseExact(prdatanalista, "dd/MM/yyyy", null), listaapresentacoescompleta))
                        {
                            imprimetotalizador = DateTime.ParseExact(prdatanalista, "dd/MM/yyyy", null).ToString("dd/MM/yyyy") + " " + FuncoesXm.Diasemana(Convert.ToInt32(DateTime.ParseExact(prdatanalista, "dd/MM/yyyy", null).DayOfWeek)).Substring(0, 3) + "         ATESTADO        ATESTADO     ATESTADO        ";
                        }
                        else
                        {
                            imprimetotalizador = DateTime.ParseExact(prdatanalista, "dd/MM/yyyy", null).ToString("dd/MM/yyyy") + " " + FuncoesXm.Diasemana(Convert.ToInt32(DateTime.ParseExact(prdatanalista, "dd/MM/yyyy", null).DayOfWeek)).Substring(0, 3) + "              APRESENTAÇÃO DE JUSTIFICATIVA           ";
                        }

                        paginahtml = paginahtml + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"darkgreen\">" + imprimetotalizador.Replace(" ", "&nbsp;") + "&nbsp;</font>";

                    }

                    // "XXXX" stands in for a missing schedule from here on; the CH column prints
                    // it in red so the gap is visible.
                    if (cronogramafuncionario == "") { cronogramafuncionario = "XXXX"; }
                    if (opcaoch == true)
                    {
                        if (cronogramafuncionario != "XXXX")
                        {
                            paginahtml = paginahtml + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"green\">&nbsp;&nbsp;" + cronogramafuncionario + "&nbsp;</font>" + Environment.NewLine;
                        }
                        else
                        {
                            paginahtml = paginahtml + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"red\">&nbsp;&nbsp;" + cronogramafuncionario + "&nbsp;</font>" + Environment.NewLine;

                        }
                    }
                    // Expected hours: zero on vacations and days off, unless the day is a holiday
                    // and atribuifolgaferiado is off. On any other day with a real schedule code,
                    // the value is the schedule's working time. Without a real code it is zero.
                    if (cronogramafuncionario != "" & cronogramafuncionario != "XXXX" & cronogramafuncionario != "0000")
                    {
                        ItemHorarios listadadoshorarioa = FuncoesXm.Retornadadoshorariosnalista(cronogramafuncionario, listahorarioscompleta);
                        if (ferias == true || folga == true)
                        {
                            if (feriadodia == false)
                            {
                                somatotalasertrabalhada = "00:00:00";
                            }
                            else
                            {
                                if (atribuifolgaferiado == true)
                                {
                                    somatotalasertrabalhada = "00:00:00";
                                }
                            }
                        }
                        else
                        {
                            somatotalasertrabalhada = FuncoesXm.Retornasomasertrabalhadach(listadadoshorarioa);
                        }
                    }
                    else
                    {
                        somatotalasertrabalhada = "00:00:00";
                    }
                    bool faltanocalculo = false;
                    // Normalizes the day's worked time before adding it to the period. A minus
                    // sign is dropped, "HH:MM" gets ":00", and a decimal form is converted. The
                    // value is added to somaperiodo, then the last three characters are cut off
                    // for display. Example: "07:45" becomes "07:45:00", the period grows by
                    // 07:45:00, and the row shows "07:45".
                    if (somadodia != null)
                    {
                        somadodia = somadodia.Replace("-", "");

                        if (somadodia.Length <= 5)
                        {
                            somadodia = somadodia + ":00";
                        }
                        if (somadodia.IndexOf(".") > 0)
                        {
                            somadodia = FuncoesXm.Convertetempototalemhoras(somadodia);
                        }
                        somaperiodo = FuncoesXm.Somahoras(somaperiodo, somadodia);
                        if (somaperiodo.IndexOf(".") > 0)
                        {
                            somaperiodo = FuncoesXm.Convertetempototalemhoras(somaperiodo);
                        }
                        somadodia = somadodia.Substring(0, somadodia.Length - 3);

                    }

                    // Seconds are added back so the value can be compared as a time of day and
                    // added to the holiday total. Holiday work is collected whatever the schedule
                    // says.
                    string somadodia2 = somadodia + ":00";
                    if (feriadodia == true)
                    {
                        if (somadodia2 != "00:00:00")
                        {
                            totalizadorfinal[18] = FuncoesXm.Somahoras(totalizadorfinal[18], somadodia2);
                        }
                        if (totalizadorfinal[18].IndexOf(".") > 0)
                        {
                            totalizadorfinal[18] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[18]);
                        }

                    }

                    // A day with a real schedule code and no worked time counts as an absence,
                    // even when the punch row did not show FALTA.
                    if (somadodia == "00:00" && cronogramafuncionario != "0" & cronogramafuncionario != "" & cronogramafuncionario != "XXXX" & cronogramafuncionario != "0000")
                    {
                        falta = true;
                    }
                    if (falta == false)
                    {

                        // Both values are parsed as times of day, so this works only for amounts
                        // under 24 hours. When worked time is less than expected, the day is
                        // flagged for the red sum and, on a normal day, the shortfall is added to
                        // the owed total.
                        if (FuncoesXm.IsDate(somatotalasertrabalhada) & FuncoesXm.IsDate(somadodia2))
                        {
                            if (Convert.ToDateTime(somatotalasertrabalhada) > Convert.ToDateTime(somadodia2))
                            {
                                faltanocalculo = true;
                                if (folga == false && ferias == false && feriadodia == false)
                                {
                                    string difenrecadehoras = FuncoesXm.Diferencadehoras(somatotalasertrabalhada, somadodia2);
                                    totalizadorfinal[21] = FuncoesXm.Somahoras(totalizadorfinal[21], difenrecadehoras + ":00");

                                    if (totalizadorfinal[21].IndexOf(".") > 0)
                                    {
                                        totalizadorfinal[21] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[21]);
                                    }

                                    // This if has no braces and controls only the tolerance check
                                    // that follows it.
                                    if (cronogramafuncionario != "0000" & cronogramafuncionario != "XXXX" & cronogramafuncionario != "")

                                        if (verificatolerancia == true && somatotalasertrabalhada != "00:00:00")
                                        {
                                            // The shortfall goes into the tolerance total only
                                            // when it is more than the tolerance. Example:
                                            // expected 08:00:00, worked 07:50 and 15 minutes of
                                            // tolerance gives 07:50 < 07:45, which is false, so
                                            // nothing is added here, while slot 21 still gets
                                            // 00:10.
                                            if (Convert.ToDateTime(somadodia + ":00") < Convert.ToDateTime(somatotalasertrabalhada).AddMinutes(-tempotolerancia))
                                            {
                                                string diferencahorasgeral = FuncoesXm.Difhoras(somadodia + ":00", somatotalasertrabalhada);
                                                totalizadorfinal[15] = FuncoesXm.Somahoras(totalizadorfinal[15], diferencahorasgeral);
                                                if (totalizadorfinal[15].IndexOf(".") > 0)
                                                {
                                                    totalizadorfinal[15] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[15]);
                                                }
                                            }
                                        }
                                }
                            }
                            else
                            {
                                // Time worked at or above the expected amount goes into the extras
                                // total, except on holidays, which slot 18 already counts. On a
                                // vacation day with a real schedule the expected value is zero, so
                                // all worked time lands here.
                                if (feriadodia == false && cronogramafuncionario != "XXXX" && cronogramafuncionario != "0000")
                                {
                                    string difenrecadehoras = FuncoesXm.Diferencadehoras(somadodia2, somatotalasertrabalhada);
                                    totalizadorfinal[17] = FuncoesXm.Somahoras(difenrecadehoras, totalizadorfinal[17]);

                                    if (totalizadorfinal[17].IndexOf(".") > 0)
                                    {
                                        totalizadorfinal[17] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[17]);
                                    }
                                    // Convert.ToInt32 throws if tiposintetico is not numeric.
                                    // Extras past temposintetico also go into slot 13. Example:
                                    // 02:30 of extras with "02:00" set gives 00:30 added to slot
                                    // 13.
                                    if (Convert.ToInt32(tiposintetico) == 1)
                                    {
                                        string difenrecadehoras2 = difenrecadehoras + ":00";


                                        string tempoecfg = temposintetico + ":00";
                                        if (Convert.ToDateTime(difenrecadehoras2) > Convert.ToDateTime(tempoecfg))
                                        {
                                            tempoecfg = FuncoesXm.Difhoras(tempoecfg, difenrecadehoras2);
                                            totalizadorfinal[13] = FuncoesXm.Somahoras(totalizadorfinal[13], tempoecfg);
                                            if (totalizadorfinal[13].IndexOf(".") > 0)
                                            {
                                                totalizadorfinal[13] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[13]);
                                            }
                                        }
                                    }
                                }

                                // This mirrors the tolerance check for shortfall: excess is
                                // counted only when worked time is more than expected plus
                                // tolerance, and never on holidays or vacations.
                                if (cronogramafuncionario != "0000" & cronogramafuncionario != "XXXX" & cronogramafuncionario != "" & feriadodia == false & ferias == false)
                                {
                                    if (verificatolerancia == true && somatotalasertrabalhada != "00:00:00")
                                    {
                                        if (Convert.ToDateTime(somatotalasertrabalhada) < Convert.ToDateTime(somadodia + ":00").AddMinutes(-tempotolerancia))
                                        {
                                            string difenrecadehoras = FuncoesXm.Difhoras(somatotalasertrabalhada, somadodia + ":00");
                                            totalizadorfinal[16] = FuncoesXm.Somahoras(totalizadorfinal[16], difenrecadehoras);

                                            if (totalizadorfinal[16].IndexOf(".") > 0)
                                            {
                                                totalizadorfinal[16] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[16]);
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }

                    // "24:00:00" is not a valid time of day for IsDate or Convert.ToDateTime, so a
                    // full-day value is cut to one second short of midnight before it is printed
                    // or used again.
                    if (somatotalasertrabalhada == "24:00:00")
                    {
                        somatotalasertrabalhada = "23:59:59";
                    }
                    if (somadodia == "24:00")
                    {
                        somadodia = "23:59";
                    }

                    bool compensacaoembh = false;

                    // Compensation days are found by their label inside the row text. An absence
                    // on such a day is taken off the absence count, and the day gets no *FALTA
                    // marker below.
                    if (imprimetotalizador.IndexOf(_viewModel.COMPENSACAOEMBANCODEHORAS) > 0)
                    {
                        compensacaoembh = true;
                        if (falta == true)
                        {
                            diasfalta = diasfalta - 1;
                        }
                    }

                    if (exibesomadiaria == true)
                    {
                        // With marcacaoimpar set, the day's sum is printed in orange and none of
                        // the compensation or shortfall colouring applies.
                        if (marcacaoimpar == false)
                        {
                            if (compensacaoembh == true)
                            {
                                string apurasaldodadatanalistabh = FuncoesXm.RetornaSaldodadatanalistabancodehoras(DateTime.ParseExact(prdatanalista, "dd/MM/yyyy", null), bancodehorasporfuncionario2);
                                if (apurasaldodadatanalistabh != "00:00:00")
                                {
                                    // A balance whose text contains "-" past its first character
                                    // has the sign removed and is subtracted from slot 22; any
                                    // other balance is added. The value is printed in blue with a
                                    // leading "-" either way.
                                    if (apurasaldodadatanalistabh.IndexOf("-") > 0)
                                    {
                                        totalizadorfinal[22] = FuncoesXm.Diferencadehoras(totalizadorfinal[22], apurasaldodadatanalistabh.Replace("-", ""));
                                    }
                                    else
                                    {
                                        totalizadorfinal[22] = FuncoesXm.Somahoras(totalizadorfinal[22], apurasaldodadatanalistabh);
                                    }
                                    paginahtml = paginahtml + "<font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"blue\">-" + apurasaldodadatanalistabh + "</font>";
                                    if (totalizadorfinal[22].IndexOf(".") > 0)
                                    {
                                        totalizadorfinal[22] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[22]);
                                    }

                                }
                                else

                                {
                                    // A compensation day with a zero bank balance shows the
                                    // expected hours instead, also prefixed with "-".
                                    paginahtml = paginahtml + "<font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"blue\">-" + somatotalasertrabalhada + "</font>";
                                }
                            }
                            else
                            if (faltanocalculo == false)
                            {
                                paginahtml = paginahtml + "<font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"green\">" + somadodia + "</font>";
                            }
                            else if (folga == false)
                            {
                                paginahtml = paginahtml + "<font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"red\">" + somadodia + "</font>";
                            }
                            else
                            {
                                paginahtml = paginahtml + "<font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"green\">" + somadodia + "</font>";
                            }
                        }
                        else
                        {
                            paginahtml = paginahtml + "<font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"orange\" >" + somadodia + "</font>";
                        }
                    }

                    // Any time worked on a day off goes into the day-off extras total (slot 19),
                    // which is printed with its own percentage when folgas and holidays are kept
                    // apart.
                    if (folga == true && somadodia != "00:00")
                    {
                        totalizadorfinal[19] = FuncoesXm.Somahoras(somadodia + ":00", totalizadorfinal[19]);
                        if (totalizadorfinal[19].IndexOf(".") > 0)
                        {
                            totalizadorfinal[19] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[19]);
                        }
                    }

                    // The *FALTA marker is left out on holidays, on vacations, on marcacaoimpar
                    // days and on compensation days, even when falta is set.
                    if (falta == true && feriadodia == false && ferias == false && marcacaoimpar == false && compensacaoembh == false)
                    {
                        paginahtml = paginahtml + "<font size=\"1\" color=\"red\">&nbsp;*FALTA</font>";
                    }

                    if (somadodia.IndexOf(".") > 0)
                    {
                        somadodia = FuncoesXm.Convertetempototalemhoras(somadodia);
                    }

                    // Holiday markers end without a line break; the vacation marker or the plain
                    // <br> that follows ends the row.
                    if (feriadodia == true)
                    {
                        if (folga == true)
                        {
                            paginahtml = paginahtml + "<font size=\"1\" color=\"darkgreen\"> *" + _viewModel.FERIADOFOLGA + "</font> ";
                        }
                        else
                        {
                            paginahtml = paginahtml + "<font size=\"1\" color=\"darkgreen\"> *" + _viewModel.FERIADO + "</font> ";
                        }

                    }
                    if (ferias == true)
                    {
                        List<ItemFerias> listadadosferias = FuncoesXm.Retornadadosferiasnalista(DateTime.ParseExact(prdatanalista, "dd/MM/yyyy", null), listaferiascompleta, codigofuncionario);
                        if (listadadosferias.Count > 0)
                        {
                            // Vacation type 1 shows the license label, type 2 shows the first
                            // seven characters of the record's note, and any other type shows the
                            // vacation label. Each branch ends the row with <br>.
                            switch (Convert.ToInt32(listadadosferias[0].tipo))
                            {
                                case 1:
                                    paginahtml = paginahtml + "  <font size=\"1\" color=\"blue\"> *" + _viewModel.LICENCA + "</font><br> ";
                                    break;
                                case 2:
                                    string listadadosferiasobs = listadadosferias[0].obs;
                                    string listadadosferiasobsminimo = listadadosferiasobs.Length > 7 ? listadadosferiasobs.Substring(0, 7) : listadadosferiasobs;
                                    paginahtml = paginahtml + "  <font size=\"1\" color=\"blue\"> *" + listadadosferiasobsminimo + "</font><br> ";
                                    break;
                                default:
                                    paginahtml = paginahtml + "  <font size=\"1\" color=\"blue\"> *" + _viewModel.FERIAS + "</font><br> ";
                                    break;
                            }

                        }
                    }
                    else
                    {
                        paginahtml = paginahtml + "<br>";
                    }

                    // Cleared so the next day starts from zero, and so the final value cannot leak
                    // into the next employee.
                    somadodia = "00:00:00";
                }
                paginahtml = paginahtml + "</p></div>";

                paginahtml = paginahtml + linhahtml;


                // Prints the period total, after converting it out of decimal form, and, when the
                // CH option is on, the expected total from slot 0. Pay lines follow, based on the
                // salary type.
                if (exiberesumo == true && somaperiodo != null)
                {
                    somaperiodo = FuncoesXm.Convertetempototalemhoras(somaperiodo);

                    paginahtml = paginahtml + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"black\">" + _viewModel.STRINGSOMAHORASTRABALHADAS + " ( " + somaperiodo + " ) </font><br>";

                    if (totalizadorfinal[0] != null)
                    {
                        if (opcaoch == true)
                        {
                            paginahtml = paginahtml + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"black\">" + _viewModel.STRINGHORASQUEDEVERIAM + " (" + totalizadorfinal[0] + ")<br>";

                            if (atribuifolgaferiado == false)
                            {
                                paginahtml = paginahtml + "*Feriados não definidos como dia de folga";
                            }

                        }

                    }

                    if (tiposalarioporfuncionario != 0)
                    {
                        if (tiposalarioporfuncionario == 4)
                        {
                            int valorsalariomensal;
                            valorsalariomensal = 60;

                            if (valorsalariomensal > 0)
                            {
                                double valorporhoradiaria = Convert.ToInt32(salariodofuncionarionum) / Convert.ToDouble(valorsalariomensal.ToString("0.0000"));
                                string valordaselcaomensal = FuncoesXm.Retornavalortempotrabalhado(somaperiodo, valorporhoradiaria, "NO");
                                paginahtml = paginahtml + _viewModel.VALORPORHORA + " " + salariodofuncionarionum.ToString("0.00") + "<br>";
                                paginahtml = paginahtml + _viewModel.VALORASERPAGO + " " + valordaselcaomensal + "<br>";
                            }
                        }
                    }
                    else //SE NAO FOI INFORMADO O SALARIO DO FUNCIONARIO ASSUME QUE SEU SERVIÇO É DIARIO
                    {
                        double valordasomadiaria = totaldiasmarcado * salariodofuncionarionum;
                        paginahtml = paginahtml + _viewModel.VALORDIARIO + " " + salariodofuncionarionum.ToString("0.00") + "<br>";
                        paginahtml = paginahtml + _viewModel.STRINGTOTALDIASTRABALHADOS + ": " + totaldiasmarcado.ToString("0#") + "<br>";
                        paginahtml = paginahtml + _viewModel.VALORASERPAGO + valordasomadiaria.ToString("0.00") + "<br>";
                        totaldiasmarcado = 0;
                    }
                }

              

                string somaperiodo2 = somaperiodo;
                string cargahorariaporconfig = totalizadorfinal[0];
                somaperiodo2.Replace(":", "");
                cargahorariaporconfig.Replace(":", "");
                string linhahorakdevedoraetc = "";

                // Extras and owed-hours summary. Time discounted for absences is added to owed
                // hours first. With the bank of hours on, slot 22 is moved into extras when its
                // text has an inner "-", and into owed hours otherwise.
                if (controleHEeDevedora == true)
                {
                    paginahtml = paginahtml + linhahtml;
                    paginahtml = paginahtml + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 3).ToString() + "\" color=\"blue\">" + _viewModel.RESUMOEXTRASEDEVERODAS + "</font>";
                    paginahtml = paginahtml + linhahtml;

                    // This default net line stays when extras and owed hours are equal.
                    linhahorakdevedoraetc = "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"blue\">" + _viewModel.SALDONETRO + " = 00:00:00 </font><br>";
                    if (descontadiasfalta == true && totalizadorfinal[14] != "00:00:00")
                    {
                        totalizadorfinal[21] = FuncoesXm.Somahoras(totalizadorfinal[21], totalizadorfinal[14]);
                        totalizadorfinal[21] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[21]);
                    }

                    if (bancodehoras == true)
                    {
                        if (totalizadorfinal[22].IndexOf("-") > 0)
                        {
                            totalizadorfinal[17] = FuncoesXm.Somahoras(totalizadorfinal[17], totalizadorfinal[22]);
                            if (totalizadorfinal[17].IndexOf(".") > 0)
                            {
                                totalizadorfinal[17] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[17]);
                            }
                        }
                        else
                        {
                            if (totalizadorfinal[22].IndexOf(".") > 0)
                            {
                                totalizadorfinal[22] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[22]);
                            }

                            totalizadorfinal[21] = FuncoesXm.Somahoras(totalizadorfinal[21], totalizadorfinal[22]);
                            if (totalizadorfinal[21].IndexOf(".") > 0)
                            {
                                totalizadorfinal[21] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[21]);
                            }
                        }
                    }
                    // The totals are compared as numbers once their colons are removed. Example:
                    // "10:15:00" gives 101500 and "03:40:00" gives 34000, so extras win and the
                    // net line shows the difference with ":00" added. This holds while minutes and
                    // seconds keep two digits.
                    if (Convert.ToInt32(totalizadorfinal[17].Replace(":", "")) > Convert.ToInt32(totalizadorfinal[21].Replace(":", "")))
                    {
                        if (totalizadorfinal[21].IndexOf(".") > 0)
                        {
                            totalizadorfinal[21] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[21]);
                        }

                        if (totalizadorfinal[17].IndexOf(".") > 0)
                        {
                            totalizadorfinal[17] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[17]);
                        }
                        linhahorakdevedoraetc = "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"green\">" + _viewModel.POSSUIHORASEXTRAS + " = " + FuncoesXm.Diferencadehoras(totalizadorfinal[17], totalizadorfinal[21]) + ":00</font><br>";
                    }
                    else if (totalizadorfinal[17] != totalizadorfinal[21])
                    {
                        string diferencahorasgeralextras = FuncoesXm.Diferencadehoras(totalizadorfinal[21], totalizadorfinal[17]);
                        linhahorakdevedoraetc = "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"red\">" + _viewModel.HORASEXTRASDESCONTAR + " = " + diferencahorasgeralextras + ":00</font><br>";
                    }
                    // With diferenciahe on, regular extras are listed apart from holiday and
                    // day-off work. Those two are then shown separately, each with its own
                    // percentage, or summed at the 100% rate. With diferenciahe off, all three are
                    // added together and shown at the 50% rate.
                    if (diferenciahe == true)
                    {
                        if (separafolgaeferiado == true)
                        {


                            paginahtml = paginahtml + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"green\">" + _viewModel.HORAEXTRACONVENCIONAL + " " + percentualextra50 + "% = " + totalizadorfinal[17] + "</font><br>";
                            paginahtml = paginahtml + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"red\">" + _viewModel.STRINGHORASDEVEDORAS + " = " + totalizadorfinal[21] + "</font><br>";
                            paginahtml = paginahtml + linhahorakdevedoraetc;
                            paginahtml = paginahtml + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"black\">" + _viewModel.STRINGHORASEXTRAS + " " + percentualextra100 + "% (Feriados] = " + totalizadorfinal[18] + "</font><br>";
                            paginahtml = paginahtml + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"black\">" + _viewModel.STRINGHORASEXTRAS + " " + percentualfolga + "% (Folgas DSR] = " + totalizadorfinal[19] + "</font><br>";

                        }
                        else
                        {
                            paginahtml = paginahtml + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"green\">" + _viewModel.HORAEXTRACONVENCIONAL + " " + percentualextra50 + " % = " + totalizadorfinal[17] + "</font><br>";
                            paginahtml = paginahtml + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"red\">" + _viewModel.STRINGHORASDEVEDORAS + " = " + totalizadorfinal[21] + "<br>";
                            paginahtml = paginahtml + linhahorakdevedoraetc;
                            string totalhie = FuncoesXm.Somahoras(totalizadorfinal[18], totalizadorfinal[19]);
                            if (totalhie.IndexOf(".") > 0)
                            {
                                totalhie = FuncoesXm.Convertetempototalemhoras(totalhie);
                            }
                            paginahtml = paginahtml + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"black\">" + _viewModel.STRINGHORASEXTRAS + " " + percentualextra100 + "% (" + _viewModel.FOLGASEFERIADOS + ") = " + totalhie + "</font><br>";
                        }
                    }
                    else
                    {
                        string totalhie = FuncoesXm.Somahoras(totalizadorfinal[18], totalizadorfinal[19]);
                        totalhie = FuncoesXm.Somahoras(totalhie, totalizadorfinal[17]);
                        if (totalhie.IndexOf(".") > 0)
                        {
                            totalhie = FuncoesXm.Convertetempototalemhoras(totalhie);
                        }
                        paginahtml = paginahtml + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"black\">" + _viewModel.STRINGHORASEXTRAS + " " + percentualextra50 + "% = " + totalhie + "</font><br>";
                        paginahtml = paginahtml + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"black\">" + _viewModel.STRINGHORASDEVEDORAS + " = " + totalizadorfinal[21] + "</font><br>";
                        paginahtml = paginahtml + linhahorakdevedoraetc;
                    }
                }

                // Either the count of absence days is printed, or, when absences are discounted as
                // time, the total of discounted time instead.
                if (descontadiasfalta == false)
                {
                    paginahtml = paginahtml + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"red\">" + _viewModel.STRINGQUANTIDADEFALTAS + " = " + diasfalta.ToString("0#") + "</font><br>";
                }
                else
                {
                    paginahtml = paginahtml + "   *" + _viewModel.STRINGTEMPODESCONTADO + " (" + totalizadorfinal[14] + ")<br>";
                }

                if (adicionalnoturno == true)
                {
                    paginahtml = paginahtml + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\"black\">" + _viewModel.STRINGTEMPONOTURNO + " = " + totalizadorfinal[23] + "</font><br>";
                }
                // Cleared here so the next employee's day loop starts from zero.
                somadodia = "00:00:00"; //ZERAR O TOTAL DERE CHAMAR PROXIMO FUNCIONÁRIO
                somaperiodo = "00:00:00"; //ZERAR O TOTAL DERE CHAMAR PROXIMO FUNCIONÁRIO



                // The tolerance summary compares shortfall past tolerance (plus absence time when
                // that is discounted) with excess past tolerance, using the same colon-stripped
                // number comparison as above. It prints the net as time to discount, as time
                // worked, or as no extras when the two are equal.
                if (verificatolerancia == true)
                {
                    if (descontadiasfalta == true)
                    {
                        totalizadorfinal[15] = FuncoesXm.Somahoras(totalizadorfinal[14], totalizadorfinal[15]);
                        if (totalizadorfinal[15].IndexOf(".") > 0)
                        {
                            totalizadorfinal[15] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[15]);
                        }
                    }
                    string linhatolerancia;
                    if (Convert.ToInt32(totalizadorfinal[15].Replace(":", "")) > Convert.ToInt32(totalizadorfinal[16].Replace(":", "")))
                    {
                        linhatolerancia = _viewModel.STRINGTEMPOASERDESCONTADO + " (" + FuncoesXm.Diferencadehoras(totalizadorfinal[15], totalizadorfinal[16]) + ":00)<br>";
                    }
                    else if (totalizadorfinal[15] == totalizadorfinal[16])
                    {
                        linhatolerancia = _viewModel.STRINGNAOPOSSUIHE;
                    }
                    else
                    {
                        linhatolerancia = "<font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\" green\">" + _viewModel.STRINGTEMPOTRABALHADO + " (" + FuncoesXm.Diferencadehoras(totalizadorfinal[16], totalizadorfinal[15]) + ":00)</font><br>";
                    }
                    totalizadorfinal[15] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[15]);
                    totalizadorfinal[16] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[16]);
                    paginahtml = paginahtml + "<font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 3).ToString() + "\" color=\" purple\">" + _viewModel.STRINGTOTALIZADORESTOLERANCIA + " " + tempotolerancia.ToString() + " )" + _viewModel.STRINGMINUTOS + "<br></font>";
                    paginahtml = paginahtml + "<font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 3).ToString() + "\" color=\" purple\">" + _viewModel.STRINGHORASEXTRAS + " " + percentualextra50 + "% (" + totalizadorfinal[16] + ")<br>";
                    paginahtml = paginahtml + _viewModel.STRINGHORASDEVEDORAS + "(" + totalizadorfinal[15] + ")<br></font>";
                    if (diferenciahe == false)
                    {
                        string totalhie = FuncoesXm.Somahoras(totalizadorfinal[18], totalizadorfinal[19]);
                        if (totalhie.IndexOf(".") > 0)
                        {
                            totalhie = FuncoesXm.Convertetempototalemhoras(totalhie);
                        }
                        paginahtml = paginahtml + "<font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 3).ToString() + "\" color=\" purple\">" + _viewModel.STRINGHORASEXTRAS + " " + percentualextra100 + "% (" + _viewModel.FOLGASEFERIADOS + ") = " + totalhie + "<br></font>";
                    }

                    if (descontadiasfalta == true)
                    {
                        paginahtml = paginahtml + "<font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 1).ToString() + "\" color=\" red\">*" + _viewModel.STRINGTEMPODESCONTADOFALTA + " (" + totalizadorfinal[14] + ")<br>";
                    }
                    paginahtml = paginahtml + linhatolerancia;
                }

                // Splits extras into the part above the synthetic threshold (slot 13) and the
                // rest. Slot 13 is overwritten with slot 17 minus slot 13. Example: 05:00:00 of
                // extras with 01:30:00 above the threshold prints 03:30:00 as ordinary extras.
                if (tiposintetico == "1")
                {
                    paginahtml = paginahtml + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\" blue\">" + _viewModel.STRINGHORASEXTRAS + " " + percentualextra100 + "% (Folgas e Feriados] = " + totalizadorfinal[19] + "</font><br>";
                    paginahtml = paginahtml + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\" blue\">" + _viewModel.STRINGHORASEXTRAS + _viewModel.STRINGACIMA + temposintetico + ", ( " + FuncoesXm.Espacoaesquerda(percentualsintetico, 3, " ") + " %) =  " + totalizadorfinal[13] + "</font><br>";
                    totalizadorfinal[13] = FuncoesXm.Diferencadehoras(totalizadorfinal[17], totalizadorfinal[13]);
                    paginahtml = paginahtml + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\" blue\">" + _viewModel.HORASEXTRASNAOEXTRA + " ( " + FuncoesXm.Espacoaesquerda(percentualextra50, 3, " ") + " %) =  " + totalizadorfinal[13] + ":00</font><br>";
                }
            

                // The justification rows built at the top of this employee's pass are printed
                // here, or a line saying there are none when none overlapped the period.
                if (apresentacao == true)
                {
                    if (apresentacaoexiste == true)
                    {
                        paginahtml = paginahtml + linhahtml;
                        paginahtml = paginahtml + "<font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 3).ToString() + "\" color=\" blue\">" + _viewModel.STRINGINFOAPRESENTACOES + "</font>";
                        paginahtml = paginahtml + linhahtml;
                        string linhatitulodata = _viewModel.STRINGDATAINICIO + "  " + _viewModel.STRINGDATAFINAL + "   " + _viewModel.STRINGTIPO + "     " + _viewModel.MOTIVODESCRICAO + "                     ";
                        paginahtml = paginahtml + "<font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\" black\">" + linhatitulodata.Replace(" ", "&nbsp;") + "</font><font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\" darkgreen\">Jornada Abonada</font> ";
                        paginahtml = paginahtml + linhahtml;
                        paginahtml = paginahtml + linhahtmlapresentacoes;
                    }
                    else
                    {
                        paginahtml = paginahtml + linhahtml;
                        paginahtml = paginahtml + "<font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\" blue\">" + _viewModel.STRINGNAOHAJUSTIFICATIVAS + "</font>";
                    }
                }

                if (opcaoch == true)
                {
                    paginahtml = paginahtml + linhahtml;
                    paginahtml = paginahtml + "<font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 3).ToString() + "\" color=\" blue\">" + _viewModel.HORARIOSCONTRATUAIS + "</font><br>";
                    paginahtml = paginahtml + linhahtml;
                    linhatitulodatabatidas = "  (CH)    " + _viewModel.STRINGENTRADA + "  " + _viewModel.STRINGSAIDA + "   " + _viewModel.STRINGENTRADA + "  " + _viewModel.STRINGSAIDA + "    ";
                    linhatitulodatabatidas = "<font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\" black\">" + linhatitulodatabatidas.Replace(" ", "&nbsp;") + "</font><font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\" green\">" + _viewModel.JORNADA + "</font><br>";
                    paginahtml = paginahtml + linhatitulodatabatidas;

                    // One row per schedule used in the period, with its entry and exit times and
                    // its working time from Retornasomasertrabalhadach. Null entries are skipped.
                    for (int w = 0; w <= listadehorariosutilizados.Count - 1; w++)
                    {
                        if (listadehorariosutilizados[w] != null)
                        {
                            string entradacomparador = listadehorariosutilizados[w].entrada01;
                            string saidacomparador = listadehorariosutilizados[w].saida01;

                            if (saidacomparador.Replace(":", "").Trim() == "")
                            {
                                saidacomparador = "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;";
                            }

                            ItemHorarios listadadoshorario2 = FuncoesXm.Retornadadoshorariosnalista(listadehorariosutilizados[w].CH, listahorarioscompleta);

                            paginahtml = paginahtml + "<font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\" green\">&nbsp;&nbsp" + listadehorariosutilizados[w].CH + "&nbsp;&nbsp;&nbsp;&nbsp;" + listadehorariosutilizados[w].entrada01 + "&nbsp;&nbsp;&nbsp;&nbsp;" + listadehorariosutilizados[w].saida01 + "&nbsp;&nbsp;&nbsp;&nbsp;" + listadehorariosutilizados[w].entrada02 + "&nbsp;&nbsp;&nbsp;&nbsp;" + listadehorariosutilizados[w].saida02 + "&nbsp;&nbsp;&nbsp;&nbsp;</font><font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\" green\">" + FuncoesXm.Retornasomasertrabalhadach(listadadoshorario2) + "</font><br>";
                        }
                    }
                }
                // Bank-of-hours section. The counting start date is the first record's datainicio
                // when IsDate accepts it, otherwise the report's start date. Modo resumido hides
                // the date lines.
                if (bancodehoras == true)
                {
                    paginahtml = paginahtml + linhahtml;
                    paginahtml = paginahtml + "<font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 3).ToString() + "\" color=\" blue\">" + _viewModel.BANCODEHORAS + "</font><br>";
                    paginahtml = paginahtml + linhahtml;
                    switch (tamanhofonte)
                    {
                        case 1:
                            paginahtml = paginahtml + "<div><p style=\" line-height:12px\">";
                            break;
                        case 2:
                            paginahtml = paginahtml + "<div><p style=\" line-height:14px\">";
                            break;
                        case 3:
                            paginahtml = paginahtml + "<div><p style=\" line-height:16px\">";
                            break;
                        default:
                            paginahtml = paginahtml + "<div><p style=\" line-height:10px\">";
                            break;
                    }

                    string datainiciocontagembanco = datainicio.ToString("dd/MM/yyyy");
                    List<ItemBancodeHoras> listabancodehorasdofuncionariofiltrada = FuncoesXm.Retornalistadadosbancodehorasnalistacompleta(codigofuncionario, listabancodehorascompleta);

                    if (listabancodehorasdofuncionariofiltrada.Count > 0)
                    {

                        string datainiciotmp = listabancodehorasdofuncionariofiltrada[0].datainicio;
                        if (FuncoesXm.IsDate(datainiciotmp) == true)
                        {
                            datainiciocontagembanco = datainiciotmp;

                            if (modobancoresumido == false)
                            {
                                paginahtml = paginahtml + "<font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\" black\">" + _viewModel.STRINGDATAINICIOCONTAGEM + ": " + datainiciocontagembanco + "</font><br>";
                            }
                        }
                        else
                        {
                            if (modobancoresumido == false)
                            {
                                paginahtml = paginahtml + "<font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\" black\">" + _viewModel.STRINGDATAINICIOCONTAGEM + ": " + datainiciocontagembanco + " *Utilizando data do relatório </font><br>";
                            }

                        }

                    }
                    else
                    {
                        if (modobancoresumido == false)
                        {
                            paginahtml = paginahtml + "<font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\" black\">" + _viewModel.STRINGDATAINICIOCONTAGEM + ": " + datainiciocontagembanco + " *Utilizando data do relatório </font><br>";
                        }
                    }

                    if (modobancoresumido == false)
                    {
                        paginahtml = paginahtml + "<font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\" black\">" + _viewModel.STRINGDATAFINALCONTAGEM + ": " + datafim.Date.ToString("dd/MM/yyyy") + " *Utilizando data do relatório </font><br>";
                    }

                    if (datainicio.Date != Convert.ToDateTime(datainiciocontagembanco).Date)
                    {

                        List<string> ittestedebug = classebuscainseridos.Retornalistainseridosporfuncionario(codigofuncionario, tipobasedados, ConexaoClienteCrypt);
                        List<string> batidasinseridosespeciais2 = FuncoesXm.Retornadadosinseridosdofuncionarionalista(ittestedebug, codigofuncionario);
                        List<ItemDesconsiderado> listamarcacoesdesconsideradasoperiodo = classebuscadesconsiderados.Retornalistadesconsideradosporfuncionario(codigofuncionario, tipobasedados, ConexaoClienteCrypt);
                    }
                    paginahtml = paginahtml + "</p></div> ";
                    paginahtml = paginahtml + linhahtml;
                }

                // Signature line with the employee's name and CPF, placed after all summaries.
                paginahtml = paginahtml + "<br><font face=\" Arial\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\" blue\">" + _viewModel.ASSINATURAFUNCIONARIO + ":  ___________________________________   <br>" + nomefuncionario + " CPF: " + cpf + "</font><br>";
                

                // These page fields are cleared so the next employee starts from zero.
                totaldiasmarcado = 0;
                diasfalta = 0;

                paginahtml = paginahtml + linhahtml;

                // With contadorpagina on, the footer starts with the current date and time;
                // otherwise it shows only the app name.
                if (contadorpagina == true)
                {
                    paginahtml = paginahtml + "<font face=\" Arial\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\" green\">" + DateTime.Now.ToString() + " - Aplicativo: " + nomeaplicativo + " - www.pontoapp.example";
                }
                else
                {
                    paginahtml = paginahtml + "<font face=\" Arial\"><font size=\"" + (tamanhofontepadrao + 2).ToString() + "\" color=\" blue\">Aplicativo: " + nomeaplicativo + " - www.pontoapp.example";
                }

                paginahtml = paginahtml + "</font>";

                tabelaPoint = paginahtml + "<br><br>" + Environment.NewLine;
                paginahtml = tabelaPoint;

                // A page break and a rule are added after every employee except the last, so
                // printing the strings joined together puts each employee on its own page.
                if ((x + 1) != listadadosfuncionariosselecionados.Count)
                {
                    paginahtml = paginahtml + "<div class=\"pagebreak\"> </div>";
                    paginahtml = paginahtml + "<hr>";
                }
                // The triple order is fixed: code, name, HTML.
                listarelatorios.Add(Convert.ToString(codigofuncionario));
                listarelatorios.Add(nomefuncionario);
                listarelatorios.Add(paginahtml);

                // Cleared so the next employee's string holds only that employee's page.
                paginahtml = "";
                x++;
            }

            // Reached only when every selected employee was built; the list then holds exactly
            // three entries per employee.
            return (listarelatorios);
        }

    }
}
