/*
 * Builds the hour-bank report as HTML, one page per selected employee, and adds a
 * one-line-per-employee summary to the relatorioresumido field. All reference data is loaded once:
 * employees, companies, clock entries, disregarded markings, holidays, vacations, pre-assinalados,
 * monthly schedules, horários and justifications. Each employee then gets fresh totalizadorfinal
 * slots and a day-by-day walk that calls RetornaMarcacoesdoDiadoFuncionario and collects its
 * stamps in ListaDataeHorariosValidos_Banco_de_Hora. After the walk, RetornaSaldoTotalBancodeHoras
 * turns those stamps into worked time, which is combined with manual bank events, abonada time and
 * absence time into a signed balance. The result holds code, name and HTML for each employee, or
 * ends with a status string.
 */
namespace Ponto_Digital_GPS.Views
{
    using FluentFTP;
    using Newtonsoft.Json;
    using Ponto_Digital_GPS.ClassesBD;
    using Ponto_Digital_GPS.Models;
    using Ponto_Digital_GPS.Services;
    using SkiaSharp;
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading.Tasks;
    using System.Xml.Serialization;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using static Ponto_Digital_GPS.Views.RelatoriosPonto;  
    public partial class BancodeHoras : ContentPage

    {

        /// <summary>
        /// Returns a flat list read in triples (code, name, page), unless its last element is
        /// "NAOSELECIONADO", "DADOS_FUNCIONARIO_NAO_DISPONIVEIS:" plus a code, or "CANCELADA!". The
        /// last two can follow triples already built for earlier employees. Between stages the
        /// method awaits animations on Imgaguardando and writes progress text to Lblaguarde.
        /// </summary>
        private async Task<List<string>> GerarRelatorioBancodeHorasAsync(OpcoesRelatorioObj relatorio)
        {

            // Most queries below use this base type and connection. The employee list, company
            // list, bank events and per-employee schedule reload use App.Globais.tipobase instead,
            // and some of them also use App.Globais.ConexaoClienteCrypt.
            int tipobasedados = relatorio.tipobasedados;
            string ConexaoClienteCrypt = relatorio.ConexaoClienteCrypt;

            DateTime datainicio = relatorio.datainicio;
            DateTime datafim = relatorio.datafim;

            List<ItemFuncionarios> listadadosfuncionariosselecionados = relatorio.listafuncionarios;


            bool imprimelogo = relatorio.imprimelogo;
            bool bancodehoras = relatorio.bancodehoras;
            bool apresentacao = relatorio.apresentacao;
            bool incluisetor = relatorio.incluisetor;
            bool incluicargo = relatorio.incluicargo;
            bool opcaoch = relatorio.opcaoch;
            bool exibesomadiaria = relatorio.exibesomadiaria;
            bool atribuifolgaferiado = relatorio.atribuifolgaferiado;
            bool verificatolerancia = relatorio.verificatolerancia;
            int tempotolerancia = relatorio.tempotolerancia;
            bool exiberesumo = relatorio.exiberesumo;
            bool descontadiasfalta = relatorio.descontadiasfalta;
            bool diferenciahe = relatorio.diferenciahe;
            string percentualextra50 = relatorio.percentualextra50;
            string percentualextra100 = relatorio.percentualextra100;
            bool adicionalnoturno = relatorio.adicionalnoturno;
            int tamanhofonte = relatorio.tamanhofonte;
            bool contadorpagina = relatorio.contadorpagina;
            string nomeaplicativo = relatorio.nomeaplicativo;
            String tiposintetico = relatorio.tiposintetico;

            String temposintetico = relatorio.temposintetico;
            String percentualsintetico = relatorio.percentualsintetico;

            // A blank percentage defaults to "100" for the synthetic extra-hours line.
            if (percentualsintetico.Trim() == "")
            {
                percentualsintetico = "100";
            }
            // Repairs a time typed with a doubled colon: "08::30" becomes "08" + ":00" + ":" +
            // "30" = "08:00:30". temposintetico needs at least four characters for the test, and
            // six when it matches.
            if (temposintetico.Substring(2, 2) == "::")
            {
                temposintetico = temposintetico.Substring(0, 2) + ":00" + ":" + temposintetico.Substring(4, 2);
            }
            // Every font size in the report is an offset from this base, which sits two below
            // tamanhofonte: tamanhofonte 3 gives base 1, so headings at base + 4 use size 5.
            double tamanhofontepadrao = tamanhofonte + (-2);
            List<String> listarelatorios = new List<String>();

            // The head has a print-only pagebreak rule and table borders. Only the first
            // employee's page string starts with it, because paginahtml is emptied after each
            // employee.
            String paginahtml = "<!DOCTYPE html><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">" + Environment.NewLine + "<html>" + Environment.NewLine + "<body>";
            paginahtml = paginahtml + Environment.NewLine + "<style>" + Environment.NewLine;
            paginahtml = paginahtml + "@media print {" + Environment.NewLine;
            paginahtml = paginahtml + "    .pagebreak {" + Environment.NewLine;
            paginahtml = paginahtml + "        clear: both;" + Environment.NewLine;
            paginahtml = paginahtml + "        page-break-after: always;" + Environment.NewLine;
            paginahtml = paginahtml + "    }" + Environment.NewLine;
            paginahtml = paginahtml + "}" + Environment.NewLine;
            paginahtml = paginahtml + "</style>" + Environment.NewLine;
            paginahtml = paginahtml + " <style>\r\n        table {\r\n            border-collapse: collapse;\r\n            width: 100%;\r\n        }\r\n        th, td {\r\n            text-align: left;\r\n            padding: 8px;\r\n            border: 1px solid black;\r\n        }\r\n    </style>";
            // The summary starts from the same head and then gets one name line and one balance
            // line per employee.
            relatorioresumido = paginahtml;

            relatorioresumido = relatorioresumido + "<center><b><font size=\"" + (tamanhofontepadrao + 4) + "\"" + " color=\"blue\">RELATÓRIO DE BANCO DE HORAS RESUMIDO</font></b><br></center>";
            // The summary title and period are written once, before any employee, so they head the
            // combined summary.
            relatorioresumido = relatorioresumido + "<br><font size=\"" + (tamanhofontepadrao + 2) + "\"" + " color=\"black\">Período de Apuração: " + datainicio.ToString("dd/MM/yyyy") + " até " + datafim.ToString("dd/MM/yyyy") + "</font><br><br>";


            //
            // CARREGAMENTO DAS INFORMAÇÕES INICIAIS
            //


            // -----------  CARREGA TODOS OS DADOS   -----------
            ClassesBD.DadosFuncionarios classebuscafuncionarios = new ClassesBD.DadosFuncionarios();
            // The full employee list is loaded once so each selected code can be looked up in
            // memory inside the loop instead of queried again.
            List<ItemFuncionarios> listadadosfuncionariostmp = classebuscafuncionarios.RetornaDadosFuncionarios(0, "", "", "", true, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            //

            if (listadadosfuncionariosselecionados.Count == 0)
            {
                listarelatorios.Add("NAOSELECIONADO");
                return listarelatorios;
            }

            ClassesBD.DadosEmpresas classebuscaempresa = new ClassesBD.DadosEmpresas();
            List<ItemEmpresas> listadadosempresas = classebuscaempresa.RetornaDadosEmpresas(0, false, App.Globais.tipobase, ConexaoClienteCrypt);
            List<string> listafotosempresas = new List<string>();

            // rotaciona imagem


            await Imgaguardando.RotateTo(360, 2000);
            Imgaguardando.Rotation = 0;


            // -----------  CARREGA DADOS DO FUNCIONARIO    -----------

            int codfuncunico = listadadosfuncionariosselecionados[0].codigo;
            DadosInseridos cls = new DadosInseridos();
            List<string> listadadosinseridos = new List<string>();
            // The empty selection has already returned above, so this test holds and clock entries
            // are loaded for the whole period for all employees, not for one.
            if (listadadosfuncionariosselecionados.Count > 0)
            {
                listadadosinseridos = cls.Retornalistainseridosnoperiodo(datainicio, datafim, tipobasedados, ConexaoClienteCrypt);
            }
            else
            {
                listadadosinseridos = cls.Retornalistainseridosporfuncionario(codfuncunico, tipobasedados, ConexaoClienteCrypt);
            }


            // marcações desconsideradas

            DadosDesconsiderados cls1 = new ClassesBD.DadosDesconsiderados();
            List<ItemDesconsiderado> listamarcacoesdesconsideradasperiodo = new List<ItemDesconsiderado>();
            // With more than one employee selected the query passes code 0; with a single one it
            // passes that employee's code. Vacations below follow the same split.
            if (listadadosfuncionariosselecionados.Count > 1)
            {
                listamarcacoesdesconsideradasperiodo = cls1.Retornalistadesconsideradosnoperiodo(0, datainicio, datafim, tipobasedados, ConexaoClienteCrypt);
            }
            else
            {
                listamarcacoesdesconsideradasperiodo = cls1.Retornalistadesconsideradosnoperiodo(codfuncunico, datainicio, datafim, tipobasedados, ConexaoClienteCrypt);
            }


            //

            Lblaguarde.Text = "Horários e Escalas...";


            await Imgaguardando.RotateTo(360, 2000);
            Imgaguardando.Rotation = 0;

            // feriados
            List<ItemFeriados> listaferiadosdoperido = classebuscaFeriados.RetornaDadosFeriados(0, tipobasedados, ConexaoClienteCrypt);

            // férias
            List<ItemFerias> listaferiascompleta = new List<ItemFerias>();

            if (listadadosfuncionariosselecionados.Count > 1)
            {
                listaferiascompleta = classebuscaFerias.Retornadadosferias(0, "", tipobasedados, ConexaoClienteCrypt);
            }
            else
            {
                listaferiascompleta = classebuscaFerias.Retornadadosferiasporfuncionario(codfuncunico, tipobasedados, ConexaoClienteCrypt);
            }
            //

            // preassinalados
            List<ItemPreAssinalados> listapreassinalados = classebuscaassinalados.RetornaDadoPreassinalados(0, tipobasedados, ConexaoClienteCrypt);
            //

            List<ItemCargaporMes> listachcompletacargashorarias = new List<ItemCargaporMes>();

            // When ChkTodos is checked the monthly schedules are loaded once here with code 0.
            // Otherwise they are loaded per employee inside the loop.
            if (ChkTodos.IsChecked == true)
            {
                listachcompletacargashorarias = classebuscaCargapormes.RetornaDadosCargaporMes(0, "", "", tipobasedados, ConexaoClienteCrypt);
            }

            // horarios
            List<ItemHorarios> listahorarioscompleta = classebuscahorarios.RetornaDadosHorarios(0, "", tipobasedados, ConexaoClienteCrypt);
            //

            // apresentações de atestados e atraso-saida antecipada


            List<ItemJustificativas> listaapresentacoescompleta = new List<ItemJustificativas>();
            // Justifications are loaded for all employees and filtered per employee later.
            listaapresentacoescompleta = classebuscaapresentacoes.Retornadadosapresentacoes(0, tipobasedados, ConexaoClienteCrypt);

            // -------------  fim de carregamento de informações iniciais-----------


            // --------------  inicio de banco de horas ---------------

            if (bancodehoras)
            {
                // This toast is the only place bancodehoras is read; the rest of the run is the
                // same either way.
                DependencyService.Get<IMessage>().ShortAlert("Carregando informações iniciais...Banco de Horas...");
            }

            Lblaguarde.Text = "Banco de Horas...";


            await Imgaguardando.RotateTo(360, 2000);
            Imgaguardando.Rotation = 0;

            DependencyService.Get<IMessage>().ShortAlert("Gerando Relatório(s) de Banco de Horas...");



            Lblaguarde.Text = "Gerando Relatórios...";


            await Imgaguardando.RotateTo(360, 2000);
            Imgaguardando.Rotation = 0;

            // The cancel flag is cleared again just before the loop, so a stop requested during
            // the loading stages does not end the run. Only a stop pressed during the loop reaches
            // the per-employee check.
            cancelaemissaorelatorio = false;

            Lblaguarde.Text = "Dados coletados! Emitindo relatórios...";


            await Imgaguardando.RotateTo(360, 2000);
            Imgaguardando.Rotation = 0;

            for (int v = 0; v <= listadadosfuncionariosselecionados.Count - 1; v++)
            {


                // Each pass handles one selected employee; the output is appended in selection
                // order.
                int codigofuncionario = listadadosfuncionariosselecionados[v].codigo; // funcionários selecionados



                // Both lists are fields that the day walk and RetornaSaldoTotalBancodeHoras fill,
                // so they are replaced before any day of this employee is processed.
                ListaSomasdosDias = new List<TimeSpan>(); // reset jornadas com soma dia a dia
                ListaDataeHorariosValidos_Banco_de_Hora = new List<DateTime>(); // reset jornadas com soma dia a dia

                // banco de horas

                List<ItemBancodeHoras> listabancodehorasfuncionario = new List<ItemBancodeHoras>();
                // Manual bank events for this employee feed the daily balance display and the
                // credit and debit totals after the walk.
                listabancodehorasfuncionario = classebuscabancodehoras.RetornaDadosBancodeHorasporFuncionario(codigofuncionario, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);



                // seleciona o funcionario da lista de todos os funcionários

                ItemFuncionarios listadadosdofuncionario = FuncoesXm.Retornadadosfuncionarionalista(codigofuncionario, listadadosfuncionariostmp);
                // A selected code missing from the loaded list ends the whole run. Pages built for
                // earlier employees stay in the list ahead of the status string.
                if (listadadosdofuncionario == null)
                {
                    listarelatorios.Add("DADOS_FUNCIONARIO_NAO_DISPONIVEIS:" + codigofuncionario.ToString());
                    return listarelatorios;
                }

                //


                string cargahoraria = listadadosdofuncionario.cargahoraria;
                // A null company code becomes "", which then falls back to company 1 when the
                // header is built.
                string codigoempresa = listadadosdofuncionario.codempresa ?? "";
                string nomefuncionario = listadadosdofuncionario.nome;
                Lblaguarde.Text = "Funcionário: " + codigofuncionario + " - " + nomefuncionario;


                await Imgaguardando.RotateTo(360, 2000);
                Imgaguardando.Rotation = 0;

                // by is the employee's preassinalado code, passed to every day's lookup. ch here
                // holds datademitido and is used only for the dismissal notice; the schedule code
                // for each day is chdopdiaworth.
                String by = listadadosdofuncionario.preassinalado.ToString();
                string ch = listadadosdofuncionario.datademitido;
                string pis = listadadosdofuncionario.PIS;
                string setor = listadadosdofuncionario.setor ?? "";
                string cargo = listadadosdofuncionario.cargo ?? "";

                // An empty salary type defaults to "3". Only types 0 and 4 print an amount in the
                // summary, so this default prints none.
                string tiposalario = listadadosdofuncionario.tiposalario.ToString();
                if (tiposalario.Length == 0)
                {
                    tiposalario = "3";
                }
                int tipopagamento = Convert.ToInt32(tiposalario);

                string salariostring = listadadosdofuncionario.salario;
                if (salariostring == null || salariostring.Length == 0)
                {
                    salariostring = "0";
                }
                double vlrsalario = Convert.ToDouble(salariostring);



                string cpf = listadadosdofuncionario.cpf;




                // Checked once per employee, before any of its output is built. The run then
                // returns the pages of earlier employees followed by "CANCELADA!".
                if (cancelaemissaorelatorio)
                {
                    listarelatorios.Add("CANCELADA!");
                    return listarelatorios;
                }

                // totalizadores - zera a cada impressão





                totalizadorfinal[0] = "00:00:00"; // total de horas a trabalhar para o funcionário selecionado
                totalizadorfinal[14] = "00:00:00";
                totalizadorfinal[13] = "00:00:00";
                totalizadorfinal[15] = "00:00:00"; // totalizador de tempo com tolerância 
                totalizadorfinal[16] = "00:00:00";
                totalizadorfinal[17] = "00:00:00"; // total de horas a 50%
                totalizadorfinal[18] = "00:00:00";
                totalizadorfinal[19] = "00:00:00";
                totalizadorfinal[20] = "00:00:00"; // total de horas de períodos com jornadas abonadas
                totalizadorfinal[21] = "00:00:00";
                totalizadorfinal[22] = "00:00:00";
                totalizadorfinal[23] = "00:00:00"; // tempo noturno




                // The expected time for the day is recomputed each day in the walk; it starts at
                // zero for each employee.
                somatotalasertrabalhada = "00:00:00";

                //






                Boolean apresentacoesnoperiodo = false;
                var listadeapresentacoes = new List<ItemJustificativas>();
                string strapresentacoes = "";
                // Justifications are listed only when apresentacao is set. A record enters the
                // list when its range overlaps the period, meaning it starts on or before datafim
                // and ends on or after datainicio; one running from the 28th of the previous month
                // to the 3rd overlaps a period that starts on the 1st.
                if (apresentacao == true)
                {
                    // verificar presença de apresentações
                    List<ItemJustificativas> apresentacoesdofuncionario = FuncoesXm.Retornaapresentacoesdofuncionarionalistaapresentacoes(codigofuncionario, listaapresentacoescompleta);
                    if (apresentacoesdofuncionario.Count > 0) // se encontrou alguma apresentação
                    {
                        DateTime[] dataextraido = new DateTime[4];
                        // Slots 2 and 3 hold the period bounds and slots 0 and 1 the
                        // justification's range, which is parsed as dd/MM/yyyy; ParseExact throws
                        // for any other format.
                        dataextraido[2] = Convert.ToDateTime(datainicio);
                        dataextraido[3] = Convert.ToDateTime(datafim);

                        for (int i = 0; i <= apresentacoesdofuncionario.Count - 1; i++)
                        {
                            string datasinicioETERMINO = apresentacoesdofuncionario[i].datainicio;
                            string datasdaapresentacao = apresentacoesdofuncionario[i].datafim;
                            dataextraido[0] = DateTime.ParseExact(datasinicioETERMINO, "dd/MM/yyyy", null);
                            dataextraido[1] = DateTime.ParseExact(datasdaapresentacao, "dd/MM/yyyy", null);

                            if (dataextraido[0] <= dataextraido[3] && dataextraido[1] >= dataextraido[2])
                            {
                                apresentacoesnoperiodo = true;
                                int tipo = apresentacoesdofuncionario[i].tipo;
                                string strTipo = "0";
                                // Only justifications with marcacoesefetuadas set go into
                                // listadeapresentacoes, and that list decides later whether a day
                                // is treated as covered.
                                Boolean temMarcacoesAbonadas = apresentacoesdofuncionario[i].marcacoesefetuadas;
                                string strMarcacoesAbonadas = "NÃO";
                                if (temMarcacoesAbonadas == true)
                                {
                                    strMarcacoesAbonadas = "SIM";
                                    listadeapresentacoes.Add(apresentacoesdofuncionario[i]);
                                }
                                else
                                {
                                    strMarcacoesAbonadas = "NÃO";
                                }

                                // Types 6 to 10 have fixed labels; type 8 uses its own reason, or
                                // "Outros" when that is blank. Any other type prints "0".
                                switch (tipo)
                                {
                                    case 6:
                                        {
                                            strTipo = "Banco de Horas";
                                            break;
                                        }
                                    case 7:
                                        {
                                            strTipo = "Atestado";
                                            break;
                                        }

                                    case 8:
                                        {
                                            strTipo = apresentacoesdofuncionario[i].motivoopcao;
                                            if (strTipo == "")
                                            {
                                                strTipo = "Outros";
                                            }

                                            break;
                                        }

                                    case 9:
                                        {
                                            strTipo = "Falta";
                                            break;
                                        }
                                    case 10:
                                        {
                                            strTipo = "Atraso";
                                            break;
                                        }

                                }
                                // Columns are padded with Espacoaesquerda and spaces become &nbsp;
                                // so the Courier New lines keep their alignment, because HTML
                                // collapses runs of spaces.
                                string linhapintada = apresentacoesdofuncionario[i].datainicio + "  " + FuncoesXm.Espacoaesquerda(apresentacoesdofuncionario[i].datafim, 15, " ") + "  " + FuncoesXm.Espacoaesquerda(strTipo, 20, " ") + " " + FuncoesXm.Espacoaesquerda(apresentacoesdofuncionario[i].descricao, 24, " ") + "    ";
                                strapresentacoes = strapresentacoes + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2) + "\"" + " color=\"black\">" + linhapintada.Replace(" ", "&nbsp;") + "</font><font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2) + "\"" + " color=\"darkgreen\">" + strMarcacoesAbonadas + "</font><br>";
                            }
                        }
                    }
                }


                // MONTA O CABECALHO






                string textorelatorio = "";
                // linhahtml is a separator field placed between the report's sections.
                textorelatorio = textorelatorio + linhahtml;



                // An employee without a company uses company 1 for the header.
                if (codigoempresa.Length == 0)
                {
                    codigoempresa = "1";
                }
                String cabecalhoempresano = FuncoesXm.Retornacabecalhoempresanalistaempresas(Convert.ToInt32(codigoempresa), listadadosempresas, true);
                // The text company header is written only when imprimelogo is false.
                if (imprimelogo == false)
                {
                    textorelatorio = textorelatorio + "<div><p style=\"line-height: 10px\">";
                    textorelatorio = textorelatorio + cabecalhoempresano;
                    textorelatorio = textorelatorio + "</p></div>";
                }
                else
                {
                    FuncoesXm.RetornaSTRHTMLimagemempresanalista(codigoempresa, listafotosempresas);
                }
                textorelatorio = textorelatorio + linhahtml;


                textorelatorio = textorelatorio + "<center><b><font size=\"" + (tamanhofontepadrao + 4) + "\"" + " color=\"blue\">BANCO DE HORAS</font></b><br></center>";
                textorelatorio = textorelatorio + linhahtml;
                textorelatorio = textorelatorio + "<font face=\"Verdana\"><font size=\"" + (tamanhofontepadrao + 2) + "\"" + " color=\"blue\">Funcionário: " + codigofuncionario + " - " + nomefuncionario + "</font><br>";
                // The summary gets the name and code padded to 50 characters; the balance is
                // appended to the same line after the walk.
                relatorioresumido = relatorioresumido + "<font face=\"Verdana\"><font size=\"" + (tamanhofontepadrao + 4) + "\"" + " color=\"blue\">" + FuncoesXm.Espacoaesquerda(nomefuncionario + "(" + codigofuncionario + ")", 50, " ") + "  </font>";
                textorelatorio = textorelatorio + "<font face=\"Verdana\"><font size=\"" + (tamanhofontepadrao + 2) + "\"" + " color=\"blue\">PIS: " + pis + "</font><br>";
                if (incluisetor == true && setor.Trim() != "")
                {
                    textorelatorio = textorelatorio + "<font face=\"Verdana\"><font size=\"" + (tamanhofontepadrao + 1) + "\"" + " color=\"green\">Setor: " + setor + "</font><br>";
                }

                if (incluicargo == true && cargo.Trim() != "")
                {
                    textorelatorio = textorelatorio + "<font face=\"Verdana\"><font size=\"" + (tamanhofontepadrao + 1) + "\"" + " color=\"green\">Cargo: " + cargo + "</font><br>";
                }

                // The missing-schedule notice appears only with opcaoch set and a carga horária of
                // "" or "0".
                if (opcaoch == true && (cargahoraria == "" | cargahoraria == "0"))
                {
                    textorelatorio = textorelatorio + "<font size=\"" + 1 + "\"" + " color=\"" + "red" + "\"" + ">" + "  *Escala Mensal não especificada " + "</font>";
                }
                textorelatorio = textorelatorio + "<font size=\"" + (tamanhofontepadrao + 2) + "\"" + " color=\"black\">Período: " + datainicio.ToString("dd/MM/yyyy") + " até " + datafim.ToString("dd/MM/yyyy") + "</font>";

                // A datademitido that parses as a date adds the dismissal notice to the header.
                if (FuncoesXm.IsDate(ch))
                {
                    textorelatorio = textorelatorio + "<font size=\"" + (tamanhofontepadrao + 1) + "\"" + " color=\"" + "red" + "\"" + ">" + "Consta Demissão em: " + ch + "</font>";
                }
                textorelatorio = textorelatorio + linhahtml;

                // Collects each schedule used during the walk so that the contractual-hours table
                // at the end lists only those.
                List<ItemHorarios> listahorarioscpmpleta = new List<ItemHorarios>();
                textorelatorio = textorelatorio + linhahtml;

                // Line height follows tamanhofonte: 12, 14 or 16 px for 1 to 3, and 8 px for any
                // other value.
                switch (tamanhofonte)
                {
                    case 1:
                        {
                            textorelatorio = textorelatorio + "<div><p style=\"line-height: 12px; margin:5px 10px 5px 25px;\">"; // linehigth tambem afeta o tamanho da linha
                            break;
                        }

                    case 2:
                        {
                            textorelatorio = textorelatorio + "<div><p style=\"line-height: 14px; margin:5px 10px 5px 25px;\">"; // linehigth tambem afeta o tamanho da linha
                            break;
                        }
                    case 3:
                        {
                            textorelatorio = textorelatorio + "<div><p style=\"line-height: 16px; margin:5px 10px 5px 25px;\">"; // linehigth tambem afeta o tamanho da linha
                            break;
                        }

                    default:
                        {
                            textorelatorio = textorelatorio + "<div><p style=\"line-height: 8px; margin:5px 10px 5px 25px;\">"; // linehigth tambem afeta o tamanho da linha
                            break;
                        }
                }

                // Counts days inclusively: from the 1st to the 31st, datafim - datainicio is 30
                // days, so there are 31 iterations. An end date before the start gives no
                // iterations.
                TimeSpan somadias;
                int numerodeiterações;
                somadias = datafim - datainicio;
                numerodeiterações = somadias.Days;
                numerodeiterações = numerodeiterações + 1;

                // Filters the period's entries to this employee. The day lookup rewrites this same
                // list, sorted, on every call.
                List<string> listadadosinseridosdofuncionario = FuncoesXm.Retornadadosinseridosdofuncionarionalista(listadadosinseridos, codigofuncionario);
                somaperiodo = "00:00:00";
                diasfalta = 0;


                // After this step cargahoraria is never empty, so only ChkTodos decides whether
                // schedules load per employee. They reload for every employee after the first (v >
                // 0), or when the list is missing or empty.
                if (cargahoraria == null || cargahoraria.Trim() == "")
                {
                    cargahoraria = "0";
                }

                if (cargahoraria != "" && ChkTodos.IsChecked == false)
                {
                    if (listachcompletacargashorarias == null || listachcompletacargashorarias.Count == 0 || v > 0) // se não existir a lista de horarios ou for outro funcionário
                    {
                        listachcompletacargashorarias = classebuscaCargapormes.RetornaDadosCargaporMes(Convert.ToInt32(cargahoraria), "", "", App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                    }
                }


                for (int y = 0; y <= numerodeiterações - 1; y++)
                {
                    //

                    // data referente ao loop de dias
                    string dataprocessamento = datainicio.AddDays(y).ToString("dd/MM/yyyy");

                    // verifica se existe alguma carga horária especial para o dia sendo processado
                    string chdopdiaworth = FuncoesXm.Retornachdodianalista(DateTime.ParseExact(dataprocessamento, "dd/MM/yyyy", null), Convert.ToInt32(cargahoraria), listachcompletacargashorarias);
                    if (chdopdiaworth != "" & chdopdiaworth != "0" & chdopdiaworth != "0000")
                    {
                        // A real code is added to the used-schedule list that is printed at the
                        // end.
                        FuncoesXm.IncluirCHnalistaCHutilizados(listahorarioscpmpleta, chdopdiaworth, listahorarioscompleta);
                    }

                    // The holiday and vacation flags decide, in the steps below, which totals the
                    // day may touch.
                    Boolean ehferiado = FuncoesXm.Verificasedataeferiadonalista(DateTime.ParseExact(dataprocessamento, "dd/MM/yyyy", null), listaferiadosdoperido);
                    Boolean feriasemandamento = FuncoesXm.VerificasedataeFERIASnalista(dataprocessamento, listaferiascompleta, codigofuncionario);
                    Boolean jornadaabonada = false;
                    if (chdopdiaworth == "0000")
                    {
                        jornadaabonada = true;
                    }

                    //   verifica se existem marcações no dia

                    bool semmarcacoes = false;


                    string marcacoesencontradasnodia = "";


                    // fim da verificação de marcações do dia

                    // somatório da jornada a trabalhar
                    somadodia = "00:00:00"; // soma dia a dia

                    // Expected time accumulates only on days with a real schedule that are neither
                    // a holiday nor a vacation day.
                    if (chdopdiaworth != "" & chdopdiaworth != "0000" & chdopdiaworth != "XXXX" & !feriasemandamento & !ehferiado)
                    {
                        // verifica somatório a trabalhar no dia
                        string somatotalnoperiodo = FuncoesXm.Retornasomasertrabalhadach(FuncoesXm.Retornadadoshorariosnalista(chdopdiaworth, listahorarioscompleta));
                        totalizadorfinal[0] = FuncoesXm.Somahoras_old(totalizadorfinal[0], somatotalnoperiodo);
                        // A '.' past the first character marks a day-prefixed sum, such as the
                        // days.hh:mm:ss string built for tempotoshow below.
                        // Convertetempototalemhoras rewrites it before more time is added, and the
                        // same check follows most sums in this method.
                        if ((totalizadorfinal[0].IndexOf(".") > 0))
                        {
                            totalizadorfinal[0] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[0]);
                        }


                    }

                    // ---------------------------------// -- CHAMADA MARCACOES ------

                    List<DateTime> listajornadavalidaabnc = new List<DateTime>();
                    // Besides returning the day's stamps or null, this call updates
                    // totalizadorfinal[14], diasfalta, totaldiasmarcado and marcacaoimpar, and
                    // rewrites listadadosinseridosdofuncionario.
                    listajornadavalidaabnc = RetornaMarcacoesdoDiadoFuncionario(DateTime.ParseExact(dataprocessamento, "dd/MM/yyyy", null), codigofuncionario, chdopdiaworth, listadadosinseridosdofuncionario, ehferiado, listahorarioscompleta, listamarcacoesdesconsideradasperiodo, Convert.ToInt32(by), listapreassinalados, feriasemandamento, listaferiascompleta);

                    if (listajornadavalidaabnc != null)
                    {
                        for (int vb = 0; vb < listajornadavalidaabnc.Count; vb++)
                        {
                            ListaDataeHorariosValidos_Banco_de_Hora.Add(listajornadavalidaabnc[vb]); // salva a data e os horarios para calculo de banco de horas, mesmo que fora de um periodo de 24h.
                        }
                    }


                    // -----------------------------------------------------------

                    // marcações de apresentações de atestado e atraso-saída antecipada

                    if (FuncoesXm.Verificasedatapossuiapresentacaoabonada(DateTime.ParseExact(dataprocessamento, "dd/MM/yyyy", null), listadeapresentacoes) == false)
                    {
                        marcacoesencontradasnodia = marcacoesencontradasnodia.Trim();
                        if (marcacoesencontradasnodia.IndexOf("--:--    --:--    --:--    --:--") > 0)
                        {
                            marcacoesencontradasnodia = marcacoesencontradasnodia.Replace("--:--    --:--    --:--    --:--", "");
                            marcacoesencontradasnodia = marcacoesencontradasnodia.Trim();
                        }

                        if (jornadaabonada == false)
                        {
                            // The test looks at the stamps collected for the whole period so far,
                            // not at this day alone, so it gives false after the first day with
                            // markings.
                            if (ListaDataeHorariosValidos_Banco_de_Hora == null || ListaDataeHorariosValidos_Banco_de_Hora.Count == 0)
                            {
                                semmarcacoes = true;
                                if (feriasemandamento == true)
                                {
                                    marcacoesencontradasnodia = marcacoesencontradasnodia.Replace("FALTA", "--:--"); // retira a informação de FALTA das marcações encontradas
                                }
                            }
                            else
                            {
                                semmarcacoes = false;
                            }
                        }
                        else
                        {
                            semmarcacoes = false;
                        }
                    }
                    else
                    {
                        // A covering justification labels the day as ATESTADO when it is one and
                        // as a justification otherwise. If the day has a real schedule outside
                        // vacation and holidays, its expected time goes into totalizadorfinal[20];
                        // "0000" days add nothing here.
                        if (FuncoesXm.Verificaseapresentacaoeatestado(codigofuncionario, DateTime.ParseExact(dataprocessamento, "dd/MM/yyyy", null), listaapresentacoescompleta) == true)
                        {
                            marcacoesencontradasnodia = DateTime.ParseExact(dataprocessamento, "dd/MM/yyyy", null).ToString("dd/MM/yyyy") + " " + FuncoesXm.Diasemana(Convert.ToInt32(DateTime.ParseExact(dataprocessamento, "dd/MM/yyyy", null).DayOfWeek)).Substring(0, 3) + "         ATESTADO        ATESTADO     ATESTADO        ";
                        }
                        else
                        {
                            marcacoesencontradasnodia = DateTime.ParseExact(dataprocessamento, "dd/MM/yyyy", null).ToString("dd/MM/yyyy") + " " + FuncoesXm.Diasemana(Convert.ToInt32(DateTime.ParseExact(dataprocessamento, "dd/MM/yyyy", null).DayOfWeek)).Substring(0, 3) + "              APRESENTAÇÃO DE JUSTIFICATIVA           ";
                        }

                        if (jornadaabonada == false)
                        {
                            if (feriasemandamento == false & ehferiado == false & chdopdiaworth != "" & chdopdiaworth != "XXXX")
                            {
                                totalizadorfinal[20] = FuncoesXm.Somahoras_old(totalizadorfinal[20], FuncoesXm.Retornasomasertrabalhadach(FuncoesXm.Retornadadoshorariosnalista(chdopdiaworth, listahorarioscompleta))); // soma as jornadas abonadas
                                if ((totalizadorfinal[20].IndexOf(".") > 0))
                                {
                                    totalizadorfinal[20] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[20]);
                                }
                            }
                        }
                    }

                    // From this point an empty code is handled the same as "XXXX".
                    if (chdopdiaworth == "")
                    {
                        chdopdiaworth = "XXXX";
                    }

                    // verifica as marcações e salva numa variável somada



                    if (chdopdiaworth != "" & chdopdiaworth != "XXXX" & chdopdiaworth != "0000")
                    {
                        ItemHorarios retornodehorarios = FuncoesXm.Retornadadoshorariosnalista(chdopdiaworth, listahorarioscompleta);
                        // Vacation or "0000" days expect no work, except a holiday with
                        // atribuifolgaferiado false, where somatotalasertrabalhada keeps the value
                        // it already held. Ordinary scheduled days expect the schedule's total.
                        if (feriasemandamento || jornadaabonada)
                        {
                            if (ehferiado == false)
                            {
                                somatotalasertrabalhada = "00:00:00";
                            }
                            else if (atribuifolgaferiado == true)
                            {
                                somatotalasertrabalhada = "00:00:00";
                            }
                        }
                        else
                        {
                            somatotalasertrabalhada = FuncoesXm.Retornasomasertrabalhadach(retornodehorarios);
                        }
                    }
                    else
                    {
                        somatotalasertrabalhada = "00:00:00";
                    }


                    // Normalizes the day's worked text. Minus signs are removed, a five-character
                    // "08:30" gains seconds as "08:30:00", and the value is added to somaperiodo.
                    // The seconds are then cut so somadodia reads "08:30" for the checks below.
                    if (somadodia != null)
                    {
                        somadodia = somadodia.Replace("-", "");

                        if (somadodia.Length <= 5)
                        {
                            somadodia = somadodia + ":" + "00";
                        }
                        if ((somadodia.IndexOf(".") > 0))
                        {
                            somadodia = FuncoesXm.Convertetempototalemhoras(somadodia);
                        }
                        somaperiodo = FuncoesXm.Somahoras(somaperiodo, somadodia);
                        if ((somaperiodo.IndexOf(".") > 0))
                        {
                            somaperiodo = FuncoesXm.Convertetempototalemhoras(somaperiodo);
                        }

                        somadodia = somadodia.Substring(0, somadodia.Length - 3);
                    }

                    // somadialor is the hh:mm:ss form of the same value, used for comparisons and
                    // sums.
                    string somadialor = somadodia + ":00";
                    // Time worked on a holiday goes to slot 18 whatever the schedule is.
                    if (ehferiado)
                    {
                        if (somadialor != "00:00:00")
                        {
                            totalizadorfinal[18] = FuncoesXm.Somahoras(totalizadorfinal[18], somadialor); // soma as horas a 100%
                        }
                        if ((totalizadorfinal[18].IndexOf(".") > 0))
                        {
                            totalizadorfinal[18] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[18]);
                        }
                    }
                    // A day with a real schedule and zero worked time counts as having no
                    // markings. That later adds to slot 14 and can print *FALTA.
                    if (somadodia == "00:00" && chdopdiaworth != "0" & chdopdiaworth != "" & chdopdiaworth != "XXXX" & chdopdiaworth != "0000")
                    {
                        semmarcacoes = true;
                    }

                    if (semmarcacoes == false)
                    {
                        // Convert.ToDateTime turns "hh:mm:ss" into a time on the current date, so
                        // these are time-of-day comparisons and hold only for values below 24
                        // hours.
                        if (FuncoesXm.IsDate(somatotalasertrabalhada) & FuncoesXm.IsDate(somadialor))
                        {
                            // Worked less than expected: on an ordinary day the gap goes to slot
                            // 21, and with tolerance on, a gap past tempotolerancia goes to slot
                            // 15. For example, expected 08:00:00, tolerance 10 and worked 07:45:
                            // 07:45 is before 07:50, so Difhoras of 07:45:00 and 08:00:00 is
                            // added.
                            if (Convert.ToDateTime(somatotalasertrabalhada) > Convert.ToDateTime(somadialor))
                            {
                                if (jornadaabonada == false & feriasemandamento == false & ehferiado == false)
                                {
                                    string stritens = FuncoesXm.Diferencadehoras(somatotalasertrabalhada, somadialor);
                                    // Here and elsewhere ":00" is appended to Diferencadehoras
                                    // results, which are used as hh:mm.
                                    totalizadorfinal[21] = FuncoesXm.Somahoras(totalizadorfinal[21], stritens + ":00");
                                    if ((totalizadorfinal[21].IndexOf(".") > 0))
                                    {
                                        totalizadorfinal[21] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[21]);
                                    }
                                    if (chdopdiaworth != "0000" & chdopdiaworth != "XXXX" & chdopdiaworth != "" && verificatolerancia == true && somatotalasertrabalhada != "00:00:00")
                                    {
                                        if (Convert.ToDateTime(somadodia + ":00") < Convert.ToDateTime(somatotalasertrabalhada).AddMinutes(-tempotolerancia))
                                        {
                                            string strrestado = FuncoesXm.Difhoras((somadodia + ":00"), somatotalasertrabalhada);
                                            totalizadorfinal[15] = FuncoesXm.Somahoras(totalizadorfinal[15], strrestado);

                                            if ((totalizadorfinal[15].IndexOf(".") > 0))
                                            {
                                                totalizadorfinal[15] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[15]);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Worked at least the expected time: outside holidays and
                                // no-schedule days the excess goes to slot 17. With tiposintetico
                                // 1, the part of that excess past temposintetico also goes to slot
                                // 13; an excess of 03:00 against a limit of 02:00 adds Difhoras of
                                // the two.
                                if (ehferiado == false & chdopdiaworth != "XXXX" & chdopdiaworth != "0000")
                                {
                                    string rester = FuncoesXm.Diferencadehoras(somadialor, somatotalasertrabalhada);
                                    totalizadorfinal[17] = FuncoesXm.Somahoras(rester, totalizadorfinal[17]);
                                    if ((totalizadorfinal[17].IndexOf(".") > 0))
                                    {
                                        totalizadorfinal[17] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[17]);
                                    }

                                    // Convert.ToInt32 throws when tiposintetico is not numeric.
                                    if (Convert.ToInt32(tiposintetico) == 1)
                                    {
                                        string valora = rester + ":00";
                                        string valorb = temposintetico + ":00";
                                        if (Convert.ToDateTime(valora) > Convert.ToDateTime(valorb))
                                        {
                                            valorb = FuncoesXm.Difhoras(valorb, valora);
                                            totalizadorfinal[13] = FuncoesXm.Somahoras(totalizadorfinal[13], valorb);
                                            if ((totalizadorfinal[13].IndexOf(".") > 0))
                                            {
                                                totalizadorfinal[13] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[13]);
                                            }
                                        }
                                    }
                                }

                                // On an ordinary scheduled day, excess past the tolerance goes to
                                // slot 16. For example, expected 08:00:00, tolerance 10 and worked
                                // 08:20: 08:00 is before 08:10, so the difference is added.
                                if (chdopdiaworth != "0000" & chdopdiaworth != "XXXX" & chdopdiaworth != "" & ehferiado == false & feriasemandamento == false)
                                {
                                    if (verificatolerancia == true && somatotalasertrabalhada != "00:00:00")
                                    {
                                        if (Convert.ToDateTime(somatotalasertrabalhada) < (Convert.ToDateTime(somadodia + ":00").AddMinutes(-tempotolerancia)))
                                        {
                                            string strresteprefixado = FuncoesXm.Difhoras(somatotalasertrabalhada, (somadodia + ":00"));
                                            totalizadorfinal[16] = FuncoesXm.Somahoras(totalizadorfinal[16], strresteprefixado);

                                            if ((totalizadorfinal[16].IndexOf(".") > 0))
                                            {
                                                totalizadorfinal[16] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[16]);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Days without markings add their worked text to slot 14, the same slot
                    // RetornaMarcacoesdoDiadoFuncionario fills with the expected time of missing
                    // days.
                    if (semmarcacoes == true)
                    {
                        totalizadorfinal[14] = FuncoesXm.Somahoras_old((somadodia + ":00"), totalizadorfinal[14]);
                        if ((totalizadorfinal[14].IndexOf(".") > 0))
                        {
                            totalizadorfinal[14] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[14]);
                        }
                    }


                    // Values of exactly 24:00 are capped one second or one minute short for the
                    // day's remaining uses.
                    if (somatotalasertrabalhada == "24:00:00")
                    {
                        somatotalasertrabalhada = "23:59:59";
                    }

                    if (somadodia == "24:00")
                    {
                        somadodia = "23:59";
                    }

                    Boolean bancodehoraseimpar = false;
                    // A compensation day is not a missing day, so the count added for it is taken
                    // back when it had no markings. IndexOf > 0 only finds the text past the first
                    // character.
                    if (marcacoesencontradasnodia.IndexOf("COMPENSAÇÃO EM BANCO DE HORAS") > 0)
                    {
                        bancodehoraseimpar = true;
                        if (semmarcacoes == true)
                        {
                            diasfalta = diasfalta - 1;
                        }
                    }

                    // The day's bank balance is printed and added to slot 22 only when
                    // exibesomadiaria is on and marcacaoimpar is false. A '-' found after the
                    // first character makes it a subtraction of the unsigned value.
                    if (exibesomadiaria == true && marcacaoimpar == false)
                    {
                        if (bancodehoraseimpar == true)
                        {
                            string saldobdia = FuncoesXm.RetornaSaldodadatanalistabancodehoras(DateTime.ParseExact(dataprocessamento, "dd/MM/yyyy", null), listabancodehorasfuncionario);
                            if (saldobdia != "00:00:00")
                            {
                                if (saldobdia.IndexOf("-") > 0)
                                {
                                    totalizadorfinal[22] = FuncoesXm.Diferencadehoras(totalizadorfinal[22], saldobdia.Replace("-", ""));
                                }
                                else
                                {
                                    totalizadorfinal[22] = FuncoesXm.Somahoras(totalizadorfinal[22], saldobdia);
                                }
                                textorelatorio = textorelatorio + "<font size=\"" + (tamanhofontepadrao + 2) + "\"" + " color=\"blue\">-" + saldobdia + "</font>";
                                if ((totalizadorfinal[22].IndexOf(".") > 0))
                                {
                                    totalizadorfinal[22] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[22]);
                                }
                            }
                        }
                    }





                    // Time worked on a "0000" day goes to slot 19.
                    if (jornadaabonada == true)
                    {
                        if (somadodia != "00:00")
                        {
                            totalizadorfinal[19] = FuncoesXm.Somahoras((somadodia + ":00"), totalizadorfinal[19]); // soma as horas a 100%
                            if ((totalizadorfinal[19].IndexOf(".") > 0))
                            {
                                totalizadorfinal[19] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[19]);
                            }
                        }
                    }

                    // *FALTA prints only for a day without markings that is not a holiday, a
                    // vacation day or a compensation day, and only with marcacaoimpar false.
                    if (semmarcacoes == true & ehferiado == false & feriasemandamento == false & !marcacaoimpar && bancodehoraseimpar == false)
                    {
                        textorelatorio = textorelatorio + "<font size=\"" + 1 + "\"" + " color=\"" + "red" + "\"" + ">" + "&nbsp;*FALTA" + "</font>";
                    }
                    if ((somadodia.IndexOf(".") > 0))
                        somadodia = FuncoesXm.Convertetempototalemhoras(somadodia);

                    // somadodia is reset for the next day, except during vacation.
                    if (feriasemandamento == false)
                    {
                        somadodia = "00:00:00";
                    }
                }

                textorelatorio = textorelatorio + "</p></div>";


                textorelatorio = textorelatorio + linhahtml;

                // The summary block needs exiberesumo; the expected hours in it print only with
                // opcaoch.
                if (exiberesumo == true && somaperiodo != null)
                {

                    somaperiodo = FuncoesXm.Convertetempototalemhoras(somaperiodo);
                    if (totalizadorfinal[0] != null)
                    {
                        if (opcaoch == true)
                        {
                            textorelatorio = textorelatorio + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2) + "\"" + " color=\"black\">Horas que deveriam ser Trabalhadas no Período (" + totalizadorfinal[0] + ")<br>";
                            if (atribuifolgaferiado == false)
                            {
                                textorelatorio = textorelatorio + "*Feriados não definidos como dia de folga";
                            }
                        }
                    }

                    // Pay: type 0 multiplies totaldiasmarcado by the daily rate, so 12 days at
                    // 80.00 give 960.00, and then resets the count. Type 4 divides the salary by
                    // 60 (30.00 gives 0.5) and passes that with somaperiodo to
                    // Retornavalortempotrabalhado. Other types print nothing.
                    if (tipopagamento != 0)
                    {

                        switch (tipopagamento)
                        {
                            case 4:
                                {
                                    double valortrab;
                                    int divider = 60;
                                    if (divider > 0)
                                    {
                                        // The divider goes to text and back, which gives 60 again
                                        // as long as both steps use the same culture.
                                        valortrab = vlrsalario / Convert.ToDouble(divider.ToString("0.0000"));
                                        string strpgtntotrabalhado = FuncoesXm.Retornavalortempotrabalhado(somaperiodo, valortrab, "NO");
                                        textorelatorio = textorelatorio + "Contrato de Serviço por Tempo Trabalhado (Valor por Hora) R$ " + vlrsalario.ToString("0.00") + "<br>";
                                        textorelatorio = textorelatorio + "Valor a ser Recebido: R$ " + strpgtntotrabalhado + "<br>";
                                    }

                                    break;
                                }
                        }
                    }
                    else
                    {
                        double valorquestao = Convert.ToDouble(totaldiasmarcado) * vlrsalario;
                        textorelatorio = textorelatorio + "Contrato de Serviço por Dias Trabalhados (Valor por Dia) R$ " + vlrsalario.ToString("0.00") + "<br>";
                        // "0#" pads to two digits, so 5 prints as "05".
                        textorelatorio = textorelatorio + "Valor a ser Recebido: R$ " + valorquestao.ToString("0.00") + " Total de Dias Trabalhados: " + totaldiasmarcado.ToString("0#") + "<br>";
                        totaldiasmarcado = 0;
                    }
                }



                textorelatorio = textorelatorio + linhahtml;


                textorelatorio = textorelatorio + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 3) + "\"" + " color=\"blue\">" + "BANCO DE HORAS</font>";
                textorelatorio = textorelatorio + linhahtml;




                // Worked time comes from pairing every stamp collected over the period. The call
                // also fills ListaSomasdosDias with each pair's span.
                TimeSpan cargaatualsaldobanco = RetornaSaldoTotalBancodeHoras(ListaDataeHorariosValidos_Banco_de_Hora);
                // Whole days are folded into the hour field, so 1 day 16 h prints as 40.
                int saldoposito = cargaatualsaldobanco.Days * 24 + cargaatualsaldobanco.Hours; // converte dias em horas
                textorelatorio = textorelatorio + "TOTAL TRABALHADO : " + saldoposito.ToString("0#") + ":" + cargaatualsaldobanco.Minutes.ToString("0#") + ":" + cargaatualsaldobanco.Seconds.ToString("0#") + "</br>" + Environment.NewLine;

                textorelatorio = textorelatorio + "TEMPO A SER TRABALHADO : " + totalizadorfinal[0] + "</br>" + Environment.NewLine;
                textorelatorio = textorelatorio + "EVENTOS LANÇADOS MANUALMENTE : </br>" + Environment.NewLine;
                textorelatorio = textorelatorio + linhahtml;
                textorelatorio = textorelatorio + "DATA      TEMPO     AÇÃO      MOTIVO ";

                textorelatorio = textorelatorio + linhahtml;

                // lacosum[0] sums credit events and lacosum[1] debit events (tipo 0). Only events
                // whose datainicio parses and falls inside the period are counted, and each
                // counted event is also listed.
                string[] lacosum = new string[3];
                lacosum[0] = "00:00:00";
                lacosum[1] = "00:00:00";

                for (int loopa = 0; loopa < listabancodehorasfuncionario.Count; loopa++)
                {

                    string datatratamento = listabancodehorasfuncionario[loopa].datainicio;
                    if (FuncoesXm.IsDate(datatratamento))
                    {
                        DateTime datacompleta = DateTime.ParseExact(datatratamento, "dd/MM/yyyy", null);
                        if (datacompleta >= datainicio && datacompleta <= datafim)
                        {

                            string temposaldo = listabancodehorasfuncionario[loopa].tempo;
                            string tipodoevento = "+";
                            if (listabancodehorasfuncionario[loopa].tipo == 0)
                            {
                                tipodoevento = "-";
                                lacosum[1] = FuncoesXm.Somahoras_old(lacosum[1], temposaldo);
                                if ((lacosum[1].IndexOf(".") > 0))
                                {
                                    lacosum[1] = FuncoesXm.Convertetempototalemhoras(lacosum[1]);
                                }
                            }
                            else
                            {
                                lacosum[0] = FuncoesXm.Somahoras_old(lacosum[0], temposaldo);
                                if ((lacosum[0].IndexOf(".") > 0))
                                {
                                    lacosum[0] = FuncoesXm.Convertetempototalemhoras(lacosum[0]);
                                }
                            }
                            textorelatorio = textorelatorio + listabancodehorasfuncionario[loopa].datainicio + "   " + tipodoevento + "   " + listabancodehorasfuncionario[loopa].tempo + "   " + FuncoesXm.Espacoadireita(listabancodehorasfuncionario[loopa].descricao, 20, " ") + "</br>" + Environment.NewLine;
                        }
                    }
                }

                textorelatorio = textorelatorio + linhahtml;

                // Built as days.hh:mm:ss, for example "1.16:00:00". Even with zero days the '.'
                // sits at index 1, so it always passes through Convertetempototalemhoras.
                string tempotoshow = cargaatualsaldobanco.Days + "." + cargaatualsaldobanco.Hours.ToString("0#") + ":" + cargaatualsaldobanco.Minutes.ToString("0#") + ":" + cargaatualsaldobanco.Seconds.ToString("0#"); // salvo na variável: tempo total da query 1
                if ((tempotoshow.IndexOf(".") > 0))
                {
                    tempotoshow = FuncoesXm.Convertetempototalemhoras(tempotoshow);
                }

                // varC adds the abonada expected time to worked time, and varj then adds the
                // manual credits. varddd adds the manual debits to the absence time in slot 14.
                string varC = FuncoesXm.Somahoras_old(tempotoshow, totalizadorfinal[20]);
                if ((varC.IndexOf(".") > 0))
                {
                    varC = FuncoesXm.Convertetempototalemhoras(varC);
                }
                string varemprego = totalizadorfinal[0];
                if ((varemprego.IndexOf(".") > 0))
                {
                    varemprego = FuncoesXm.Convertetempototalemhoras(varemprego);
                }
                string varepego = totalizadorfinal[14];
                string varshow = lacosum[0];
                if ((varshow.IndexOf(".") > 0))
                {
                    varshow = FuncoesXm.Convertetempototalemhoras(varshow);
                }
                string varito = lacosum[1];
                if ((varito.IndexOf(".") > 0))
                {
                    varito = FuncoesXm.Convertetempototalemhoras(varito);
                }

                string varj = FuncoesXm.Somahoras_old(varshow, varC);
                if ((varj.IndexOf(".") > 0))
                {
                    varj = FuncoesXm.Convertetempototalemhoras(varj);
                }
                string varddd = FuncoesXm.Somahoras_old(varepego, varito);
                if ((varddd.IndexOf(".") > 0))
                {
                    varddd = FuncoesXm.Convertetempototalemhoras(varddd);
                }
                string varsho = "00:00:00";
                // Times are compared as integers with the colons removed: "40:00:00" becomes
                // 400000 and "08:30:00" becomes 83000. This orders them correctly because minutes
                // and seconds always have two digits, and a leading '-' makes the number negative.
                if (Convert.ToInt64(varddd.Replace(":", "")) > Convert.ToInt64(varj.Replace(":", "")))
                {
                    // varsho is the signed difference between credits and debits, prefixed with
                    // '-' when the debits are larger.
                    varsho = "-" + FuncoesXm.Difhoras(varj, varddd);
                }
                else
                {
                    varsho = FuncoesXm.Difhoras(varddd, varj);
                }
                if ((varsho.IndexOf(".") > 0))
                {
                    varsho = FuncoesXm.Convertetempototalemhoras(varsho);
                }
                string varpositivo = "00:00:00";
                // varemprego becomes Difhoras of the absence time and the expected time. When the
                // signed balance exceeds it, the difference goes to tempotoshow as the positive
                // result; otherwise it goes to varpositivo.
                varemprego = FuncoesXm.Difhoras(varepego, varemprego);
                if ((varemprego.IndexOf(".") > 0))
                {
                    varemprego = FuncoesXm.Convertetempototalemhoras(varemprego);
                }
                if (Convert.ToInt64(varsho.Replace(":", "")) > Convert.ToInt64(varemprego.Replace(":", "")))
                {
                    tempotoshow = FuncoesXm.Difhoras(varemprego, varsho);
                    varpositivo = "00:00:00";
                }
                else
                {
                    tempotoshow = "00:00:00";
                    varpositivo = FuncoesXm.Difhoras(varsho, varemprego);
                }
                if ((tempotoshow.IndexOf(".") > 0))
                {
                    tempotoshow = FuncoesXm.Convertetempototalemhoras(tempotoshow);
                }
                if ((varpositivo.IndexOf(".") > 0))
                {
                    varpositivo = FuncoesXm.Convertetempototalemhoras(varpositivo);
                }
                string stringatrabalhar = "00:00:00";
                string sinalsaldo = "POSITIVO";
                // The larger of the two results becomes the printed balance, and whichever one is
                // larger sets the POSITIVO or NEGATIVO label.
                if (Convert.ToInt64(varpositivo.Replace(".", "").Replace(":", "").ToString()) > Convert.ToInt64(tempotoshow.Replace(".", "").Replace(":", "").ToString()))
                {
                    sinalsaldo = "NEGATIVO";
                    stringatrabalhar = varpositivo;
                }
                else
                {
                    stringatrabalhar = tempotoshow;
                }

                textorelatorio = textorelatorio + "SALDO DO BANCO DE HORAS: " + stringatrabalhar + " " + sinalsaldo + "</br>" + Environment.NewLine;

                // The summary gets the same balance, in red when it is negative and dark green
                // otherwise.
                if (sinalsaldo == "NEGATIVO")
                {
                    relatorioresumido = relatorioresumido + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 3) + "\"" + " color=\"red\">  SALDO: " + stringatrabalhar + " " + sinalsaldo + "</font><br>";
                }
                else
                {
                    relatorioresumido = relatorioresumido + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 3) + "\"" + " color=\"darkgreen\">  SALDO: " + stringatrabalhar + " " + sinalsaldo + "</font><br>";
                }



                textorelatorio = textorelatorio + "RESUMO DE SOMA DE JORNADAS TRABALHADAS:</br>";

                // Each span prints in TimeSpan's default format, such as 04:00:00, or 1.02:00:00
                // once it passes a day.
                for (int mk = 0; mk < ListaSomasdosDias.Count; mk++)
                {
                    textorelatorio = textorelatorio + ListaSomasdosDias[mk] + " ";
                }


                String textoadicional;

                textoadicional = "";
                if (adicionalnoturno == true)
                {
                    textoadicional = "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2) + "\"" + " color=\"black\">Tempo Adicional Noturno = " + totalizadorfinal[23] + "</font><br>";
                    textorelatorio = textorelatorio + textoadicional;
                }



                // Clearing these fields keeps one employee's sums out of the next employee's
                // report.
                somadodia = "00:00:00";
                somaperiodo = "00:00:00";




                // Tolerance summary: with descontadiasfalta, the absence time in slot 14 is first
                // added to the shortfall in slot 15. Shortfall and excess are then compared as
                // colon-free integers. A larger shortfall prints time to deduct, equal values
                // print that there are no extra or owed hours, and a smaller one prints time to
                // pay.
                if (verificatolerancia == true)
                {
                    if (descontadiasfalta)
                    {
                        totalizadorfinal[15] = FuncoesXm.Somahoras_old(totalizadorfinal[14], totalizadorfinal[15]);
                        if (totalizadorfinal[15].IndexOf(".") > 0)
                        {
                            totalizadorfinal[15] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[15]);
                        }
                    }
                    string semi;
                    if (Convert.ToInt64(totalizadorfinal[15].Replace(":", "")) > Convert.ToInt64(totalizadorfinal[16].Replace(":", "")))
                    {
                        semi = "TEMPO A SER DESCONTADO (" + FuncoesXm.Diferencadehoras(totalizadorfinal[15], totalizadorfinal[16]) + ":00)<br>";
                    }
                    else if (totalizadorfinal[15] == totalizadorfinal[16])
                    {
                        semi = "NÃO POSSUI HORAS EXTRAS OU DEVEDORAS";
                    }
                    else
                    {
                        semi = "<font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 2) + "\"" + " color=\" green\">TEMPO A SER PAGO (" + FuncoesXm.Diferencadehoras(totalizadorfinal[16], totalizadorfinal[15]) + ":00)</font><br>";
                    }
                    // The conversion runs only after the comparison, so the printed totals may
                    // differ in form from the values that were compared.
                    totalizadorfinal[15] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[15]);
                    totalizadorfinal[16] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[16]);

                    textoadicional = "<font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 3) + "\"" + " color=\" purple\">Totalizadores Considerando Tolerância Diária de " + tempotolerancia + " minutos<br></font>";

                    textoadicional = textoadicional + "<font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 3) + "\"" + " color=\" purple\">Horas Extras " + percentualextra50 + "% (" + totalizadorfinal[16] + ")    Horas Devedoras (" + totalizadorfinal[15] + ")<br></font>";

                    // Unless diferenciahe is set, holiday time (slot 18) and "0000"-day time (slot
                    // 19) are shown together as one 100% total.
                    if (diferenciahe == false)
                    {
                        string tototaliraser = FuncoesXm.Somahoras(totalizadorfinal[18], totalizadorfinal[19]);
                        if ((tototaliraser.IndexOf(".") > 0))
                        {
                            tototaliraser = FuncoesXm.Convertetempototalemhoras(tototaliraser);
                        }
                        textoadicional = textoadicional + "<font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 3) + "\"" + " color=\" purple\">Horas Extras " + percentualextra100 + "% (Folgas e Feriados] = " + tototaliraser + "<br></font>";
                    }
                    textorelatorio = textorelatorio + textoadicional;

                    if (descontadiasfalta)
                    {
                        textoadicional = "<font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 1) + "\"" + " color=\" red\">*Tempo Descontado de Faltas (" + totalizadorfinal[14] + ")<br>";
                        textorelatorio = textorelatorio + textoadicional;
                    }
                    textorelatorio = textorelatorio + semi;


                }

                // tratamento sinteticdfo
                if ((tiposintetico == ('1').ToString()))
                {
                    textorelatorio = textorelatorio + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2) + "\"" + " color=\" blue\">Horas Extras " + percentualextra100 + "% (Folgas e Feriados] = " + totalizadorfinal[19] + "</font><br>";
                    textorelatorio = textorelatorio + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2) + "\"" + " color=\" blue\">Horas Extras Acima de " + temposintetico + " horas DIÁRIAS, ( " + FuncoesXm.Espacoaesquerda(percentualsintetico, 3, " ") + " %) =  " + totalizadorfinal[13] + "</font><br>";
                    totalizadorfinal[13] = FuncoesXm.Diferencadehoras(totalizadorfinal[17], totalizadorfinal[13]);
                    textorelatorio = textorelatorio + "<font face=\"Courier New\"><font size=\"" + (tamanhofontepadrao + 2) + "\"" + " color=\" blue\">Horas Extras NÃO Extraordinárias ( " + FuncoesXm.Espacoaesquerda(percentualextra50, 3, " ") + " %) =  " + totalizadorfinal[13] + ":00" + "</font><br>";
                }

                // The justification table built before the walk prints only with apresentacao;
                // otherwise a line says there are none.
                if (apresentacao == true)
                {

                    if (apresentacoesnoperiodo == true)
                    {
                        textorelatorio = textorelatorio + linhahtml;
                        textorelatorio = textorelatorio + "<font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 3) + "\"" + " color=\" blue\">Apresentações de Justificativas no Período</font>";
                        textorelatorio = textorelatorio + linhahtml;
                        string strcabecalhototal1 = "Data Início  Data Final   Tipo     Motivo/Descrição                     ";
                        textorelatorio = textorelatorio + "<font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 2) + "\"" + " color=\" black\">" + strcabecalhototal1.Replace(" ", "&nbsp;") + "</font><font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 2) + "\"" + " color=\" darkgreen\">Jornada Abonada</font> ";
                        textorelatorio = textorelatorio + linhahtml;
                        textorelatorio = textorelatorio + strapresentacoes;
                    }
                    else
                    {
                        textorelatorio = textorelatorio + linhahtml;
                        textorelatorio = textorelatorio + "<font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 2) + "\"" + " color=\" blue\">Não há Apresentações de Justificativas no Período</font>";
                    }
                }



                if (opcaoch == true)
                {
                    textorelatorio = textorelatorio + linhahtml;
                    textorelatorio = textorelatorio + "<font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 3) + "\"" + " color=\" blue\">Horários Contratuais do Empregado</font><br>";
                    textorelatorio = textorelatorio + linhahtml;

                    string strcabecalhototal3 = "  (CH)    Entrada  Saída    Entrada  Saída    ";

                    strcabecalhototal3 = "<font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 2) + "\"" + " color=\" black\">" + strcabecalhototal3.Replace(" ", "&nbsp;") + "</font><font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 2) + "\"" + " color=\" green\">JORNADA</font><br>";
                    textorelatorio = textorelatorio + strcabecalhototal3;

                    // Lists each schedule used during the walk with its entry and exit times and
                    // an expected total recomputed from listahorarioscompleta.
                    for (int tj = 0; tj <= listahorarioscpmpleta.Count - 1; tj++)
                    {
                        if (listahorarioscpmpleta[tj] != null)
                        {
                            ItemHorarios retornodehorarios = FuncoesXm.Retornadadoshorariosnalista(listahorarioscpmpleta[tj].CH, listahorarioscompleta);
                            textorelatorio = textorelatorio + "<font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 2) + "\"" + " color=\" green\">" + "&nbsp;&nbsp" + listahorarioscpmpleta[tj].CH + "&nbsp;&nbsp;&nbsp;&nbsp;" + listahorarioscpmpleta[tj].entrada01 + "&nbsp;&nbsp;&nbsp;&nbsp;" + listahorarioscpmpleta[tj].saida01 + "&nbsp;&nbsp;&nbsp;&nbsp;" + listahorarioscpmpleta[tj].entrada02 + "&nbsp;&nbsp;&nbsp;&nbsp;" + listahorarioscpmpleta[tj].saida02 + "&nbsp;&nbsp;&nbsp;&nbsp;" + "</font><font face=\" Courier New\"><font size=\"" + (tamanhofontepadrao + 2) + "\"" + " color=\" green\">" + FuncoesXm.Retornasomasertrabalhadach(retornodehorarios) + "</font><br>";
                        }
                    }
                }

                textorelatorio = textorelatorio + "<br><font face=\" Arial\"><font size=\"" + (tamanhofontepadrao + 2) + "\"" + " color=\" blue\">Assinatura :  ___________________________________   <br>" + nomefuncionario + " CPF: " + cpf + "</font><br>";

                // The counters that RetornaMarcacoesdoDiadoFuncionario fills are reset so the next
                // employee starts from zero.
                totaldiasmarcado = 0;
                diasfalta = 0;

                // rodapé do relatório

                textorelatorio = textorelatorio + linhahtml;

                // The footer shows the current time when contadorpagina is set, and the app
                // version otherwise.
                if (contadorpagina == true)
                {
                    textorelatorio = textorelatorio + "<br><font face=\" Arial\"><font size=\"" + (tamanhofontepadrao + 2) + "\"" + " color=\" green\">" + DateTime.Now + " - Aplicativo: " + nomeaplicativo + " - www.fornecedor.example";
                }
                else
                {
                    textorelatorio = textorelatorio + "<br><font face=\" Arial\"><font size=\"" + (tamanhofontepadrao + 2) + "\"" + " color=\" blue\">Aplicativo: " + nomeaplicativo + "v." + App.Globais.VersaoGeralApp + "- www.fornecedor.example";
                }

                textorelatorio = textorelatorio + "</font>";

                paginahtml = paginahtml + textorelatorio + "<br><br>" + Environment.NewLine;

                // A pagebreak div follows every employee except the last.
                if (v + 1 != listadadosfuncionariosselecionados.Count)
                {
                    paginahtml = paginahtml + "<div class=\"pagebreak\"> </div><hr>";

                }


                // Each employee adds three entries: code, name and HTML. paginahtml is then
                // emptied, so later pages have no head or styles.
                listarelatorios.Add(Convert.ToString(codigofuncionario));
                listarelatorios.Add(nomefuncionario);

                listarelatorios.Add(paginahtml);

                paginahtml = "";




            }


            // When the loop finishes normally the list holds only triples, one per selected
            // employee.
            return listarelatorios;



        }






    }
}
