/*
 * Builds a detailed overtime report as HTML, one section per employee, over the date range in the
 * options object. Lookup lists are loaded once up front: the company's employees, companies,
 * records inserted in the period, disregarded records, holidays, vacations, pre-assigned entries,
 * monthly schedules, schedules and justifications. Each employee then gets a header, one line per
 * day from RetornaLinhaDoDiaRelatorioHorasExtrasDiario, and totals summed into the shared
 * totalizadorfinal slots and fields such as somadodia, somaperiodo and diasfalta. Those fields are
 * reset for each employee. While it runs, the method updates the waiting label and spins the
 * waiting image, and it returns either triples of code, name and HTML or a single status string.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using ZXing.Net.Mobile.Forms;
using ZXing;
using ZXing.Common;
using Xamarin.Forms.Internals;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ClassesBD;
using System.Threading.Tasks;





namespace Ponto_Digital_GPS.Views
{
    public partial class RelatoriosPonto : ContentPage
    {
 

        /// <summary>
        /// The returned list holds three entries per employee: the code as text, the name and that
        /// employee's HTML. A status string can end the list instead: "NAOSELECIONADO" when there
        /// are no employees, "DADOS_FUNCIONARIO_NAO_DISPONIVEIS:" plus a code, or "CANCELADA!". The
        /// last two come after any triples already added, so the caller must check the final entry
        /// and cannot rely only on the first.
        /// </summary>
        public async Task<List<string>> GerarRelatorioHoras_EXTRAS_DETALHADAS_dePontoAsync(RelatoriosPonto.OpcoesRelatorioObj relatorio, int codempresaselecionada, List<ItemFuncionarios> ListaFuncionariosSelecionados)
        {

            // These three options are set on the options object before they are copied into
            // locals. This makes the daily sum, the bank deduction and the absence deduction on
            // throughout this report, whatever the caller chose.
            relatorio.exibesomadiaria = true;
            relatorio.descontadiafaltabanco = true;
            relatorio.descontadiasfalta = true;


            int tipobasedados = relatorio.tipobasedados;
            string ConexaoClienteCrypt = relatorio.ConexaoClienteCrypt;
            DateTime datainicio = relatorio.datainicio;
            DateTime datafim = relatorio.datafim;
            string inicionoturno = relatorio.inicionoturno;
            string fimnoturno = relatorio.fimnoturno;
            bool imprimelogo = relatorio.imprimelogo;
            bool bancodehoras = relatorio.bancodehoras;
            bool apresentacao = relatorio.apresentacao;
            bool incluisetor = relatorio.incluisetor;
            bool incluicargo = relatorio.incluicargo;
            bool opcaoch = relatorio.opcaoch;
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

            int toleranciabancodehoras = relatorio.toleranciabancodehoras;
            string tiposintetico = relatorio.tiposintetico;
            string temposintetico = relatorio.temposintetico;
            string percentualsintetico = relatorio.percentualsintetico;

            // A blank synthetic percentage becomes "100", so the synthetic summary line always has
            // a number to print.
            if (percentualsintetico.Trim() == "") { percentualsintetico = "100"; }

            // The time is rewritten when its third and fourth characters are both colons, for
            // example "02::30" becomes "02:00:30". The text needs at least four characters for
            // this check, and at least six when the rewrite runs, or Substring throws.
            if (temposintetico.Substring(2, 2) == "::")
            {
                temposintetico = temposintetico.Substring(0, 2) + ":00:" + temposintetico.Substring(4, 2);
            }

            // The font offset is the chosen size minus two, so size 2 gives 0 and size 3 gives 1.
            // It is placed in front of a digit in each font size attribute below.
            Double tamanhofontepadrao = -2 + tamanhofonte;

            List<string> listarelatorios = new List<string>();


            // The print-only rule makes each element with class pagebreak end a printed page. The
            // second style block puts collapsed one-pixel black borders on tables.
            string paginahtml = "<!DOCTYPE html><meta http-equiv=" + ((char)34) + "Content-Type" + ((char)34) + " content=" + ((char)34) + "text/html; charset=utf-8" + ((char)34) + ">" + Environment.NewLine + "<html>" + Environment.NewLine + "<body>";
            paginahtml = paginahtml + Environment.NewLine + "<style>" + Environment.NewLine;
            paginahtml = paginahtml + "@media print {" + Environment.NewLine;
            paginahtml = paginahtml + "    .pagebreak {" + Environment.NewLine;
            paginahtml = paginahtml + "        clear: both;" + Environment.NewLine;
            paginahtml = paginahtml + "        page-break-after: always;" + Environment.NewLine;
            paginahtml = paginahtml + "    }" + Environment.NewLine;
            paginahtml = paginahtml + "}" + Environment.NewLine;
            paginahtml = paginahtml + "</style>" + Environment.NewLine;
            paginahtml = paginahtml + " <style>\r\n        table {\r\n            border-collapse: collapse;\r\n            width: 100%;\r\n        }\r\n        th, td {\r\n            text-align: left;\r\n            padding: 8px;\r\n            border: 1px solid black;\r\n        }\r\n    </style>";

            // Every employee of the selected company is loaded. The list is the fallback when
            // nothing was selected, and it is also where each selected employee's full record is
            // looked up inside the loop.
            List<ItemFuncionarios> listadadosfuncionariostmp = classebuscafuncionarios.RetornaDadosFuncionarios(0, "", "", "", true, codempresaselecionada, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            List<ItemFuncionarios> listadadosfuncionariosselecionados = relatorio.listafuncionarios;

            // With no selection the whole company is used. Only if the company also has no
            // employees does the method return "NAOSELECIONADO", before any other query runs.
            if (listadadosfuncionariosselecionados.Count == 0)
            {
                listadadosfuncionariosselecionados = listadadosfuncionariostmp;
                if (listadadosfuncionariosselecionados.Count == 0)
                {
                    listarelatorios.Add("NAOSELECIONADO");
                    return listarelatorios;
                }
            }
            DadosEmpresas dadosempresas = new DadosEmpresas();
            // Companies are read once, and each employee's company header is later taken from this
            // list by code.
            List<ItemEmpresas> listadadosempresas = dadosempresas.RetornaDadosEmpresas(0, false, App.Globais.tipobase, ConexaoClienteCrypt);

            List<string> listacabecalho = new List<string>();

            // RotateTo animates to an absolute angle, so the rotation is set back to 0 after each
            // turn; without that, the next RotateTo(360) would not move. Each awaited call holds
            // the work for the two seconds of the animation.
            await Imgaguardando.RotateTo(360, 2000);
            Imgaguardando.Rotation = 0;

            // The first employee's code is kept for the queries that only need a single employee,
            // such as the vacations below when exactly one employee is reported.
            int codfuncunico = listadadosfuncionariosselecionados[0].codigo;

            List<string> listadadosinseridos;

            if (listadadosfuncionariosselecionados.Count > 0)
            {
                // One query returns the inserted records of every employee for the period. Each
                // employee's records are then picked out of this list in memory.
                listadadosinseridos = classebuscainseridos.Retornalistainseridosnoperiodo(datainicio, datafim, tipobasedados, ConexaoClienteCrypt);
            }
            else
            {
                listadadosinseridos = classebuscainseridos.Retornalistainseridosporfuncionario(codfuncunico, tipobasedados, ConexaoClienteCrypt);
            }

            List<ItemDesconsiderado> listamarcacoesdesconsideradasperiodo;

            if (listadadosfuncionariosselecionados.Count > 0)
            {
                // Code 0 asks for the disregarded records of every employee in the period. The
                // whole list is passed to the daily line builder.
                listamarcacoesdesconsideradasperiodo = classebuscadesconsiderados.Retornalistadesconsideradosnoperiodo(0, datainicio, datafim, tipobasedados, ConexaoClienteCrypt);
            }
            else
            {
                listamarcacoesdesconsideradasperiodo = classebuscadesconsiderados.Retornalistadesconsideradosnoperiodo(codfuncunico, datainicio, datafim, tipobasedados, ConexaoClienteCrypt);
            }

            // The label and animation show progress between loading stages. Each stage waits for
            // one full turn of the image.
            Lblaguarde.Text = "Horários e Escalas...";
            await Imgaguardando.RotateTo(360, 2000);
            Imgaguardando.Rotation = 0;

            List<ItemFeriados> listaferiadosdoperido = classebuscaFeriados.RetornaDadosFeriados(0, tipobasedados, ConexaoClienteCrypt);
            List<ItemFerias> listaferiascompleta;
            // With more than one employee, every vacation is loaded. With exactly one, only that
            // employee's vacations are loaded, through the code kept above.
            if (listadadosfuncionariosselecionados.Count > 1)
            {
                listaferiascompleta = classebuscaFerias.Retornadadosferias(0, "", tipobasedados, ConexaoClienteCrypt);
            }
            else
            {
                listaferiascompleta = classebuscaFerias.Retornadadosferiasporfuncionario(codfuncunico, tipobasedados, ConexaoClienteCrypt);
            }
            List<ItemPreAssinalados> listapreassinalados = classebuscaassinalados.RetornaDadoPreassinalados(0, tipobasedados, ConexaoClienteCrypt);
            List<ItemCargaporMes> listachcompletacargashorarias = new List<ItemCargaporMes>();
            // When the single-schedule box is unchecked, every monthly schedule is loaded now.
            // When it is checked, the list is filled per employee inside the loop from that
            // employee's monthly schedule code.
            if (ChkUnico.IsChecked == false)
            {
                listachcompletacargashorarias = classebuscaCargapormes.RetornaDadosCargaporMes(0, "", "", tipobasedados, ConexaoClienteCrypt);
            }
            // The full schedule list is used to turn a day's schedule code into its hours, and to
            // build the contract table at the end.
            List<ItemHorarios> listahorarioscompleta = classebuscahorarios.RetornaDadosHorarios(0, "", tipobasedados, ConexaoClienteCrypt);


            List<ItemJustificativas> listaapresentacoescompleta = new List<ItemJustificativas>();

            // Every justification is loaded once and filtered per employee when the justification
            // section is built.
            listaapresentacoescompleta = classebuscaapresentacoes.Retornadadosapresentacoes(0, tipobasedados, ConexaoClienteCrypt);
            List<ItemBancodeHoras> listabancodehorascompleta = new List<ItemBancodeHoras>();

            bancodehoras = false;

            if (bancodehoras)
            {
                DependencyService.Get<IMessage>().ShortAlert("Carregando Banco de Horas...");
                Lblaguarde.Text = "Banco de Horas...";
                await Imgaguardando.RotateTo(360, 2000);
                Imgaguardando.Rotation = 0;
                listabancodehorascompleta = classebuscabancodehoras.RetornaDadosBancodeHoras(0, tipobasedados, ConexaoClienteCrypt);
            }

            DependencyService.Get<IMessage>().ShortAlert("Gerando Relatórios...");

            Lblaguarde.Text = "Gerando Relatórios...";
            await Imgaguardando.RotateTo(360, 2000);
            Imgaguardando.Rotation = 0;


            // The flag is cleared before the loop, so a value left by an earlier run does not stop
            // this one. It is then checked once per employee.
            cancelaemissaorelatorio = false;

            Lblaguarde.Text = "Dados coletados! Emitindo relatórios...";

            await Imgaguardando.RotateTo(360, 2000);
            Imgaguardando.Rotation = 0;




            // Each pass builds one employee's complete section in header, appends it to
            // paginahtml, adds the triple to the result and clears paginahtml.
            for (int x = 0; x <= listadadosfuncionariosselecionados.Count - 1; x++)
            {

                int codigofuncionario = listadadosfuncionariosselecionados[x].codigo;

                // The full record comes from the company list loaded above. A selected code that
                // is missing there ends the whole report, after any employees already done.
                ItemFuncionarios listadadosdofuncionario = FuncoesXm.Retornadadosfuncionarionalista(codigofuncionario, listadadosfuncionariostmp);

                if (listadadosdofuncionario == null)
                {
                    listarelatorios.Add("DADOS_FUNCIONARIO_NAO_DISPONIVEIS:" + codigofuncionario.ToString());
                    return listarelatorios;
                }

                string cargahorariatexto = listadadosdofuncionario.cargahoraria;
                // A blank or non-numeric monthly schedule code becomes 0. With 0, no per-employee
                // monthly schedule list is loaded, and a warning is shown when the CH option is
                // on.
                if (cargahorariatexto == "" || (!FuncoesXm.IsNumeric(cargahorariatexto)))
                {
                    cargahorariatexto = "0";
                }
                int cargahoraria = Convert.ToInt32(cargahorariatexto);

                int preassinalado = listadadosdofuncionario.preassinalado;

                string codigopreassinalado = preassinalado.ToString();

                // The company code falls back to "1" when it is null, empty or "0", so the header
                // lookup below always gets a number.
                var codigoempresa = "1";

                if (listadadosdofuncionario.codempresa != null)
                {
                    codigoempresa = listadadosdofuncionario.codempresa;
                }
                if ((codigoempresa == "") || (codigoempresa == "0")) { codigoempresa = "1"; }

                string nomefuncionario = listadadosdofuncionario.nome;


                // The label shows which employee is being processed, and the animation turn gives
                // the page a chance to update.
                Lblaguarde.Text = "Funcionário: " + codigofuncionario.ToString() + " - " + nomefuncionario;

                await Imgaguardando.RotateTo(360, 2000);
                Imgaguardando.Rotation = 0;

                string tiposalario = listadadosdofuncionario.tiposalario.ToString();
                if (tiposalario.Length == 0) { tiposalario = "3"; }
                int tipovalor = Convert.ToInt32(tiposalario);

                string salariotexto = listadadosdofuncionario.salario;
                if ((salariotexto == null) || (salariotexto.Length == 0)) { salariotexto = "0"; }
                double salario = Convert.ToDouble(salariotexto);

                string cpf = listadadosdofuncionario.cpf;

                // Cancellation is checked at the start of each employee, before that employee's
                // totals are reset. Employees already finished stay in the returned list.
                if (cancelaemissaorelatorio)
                {
                    listarelatorios.Add("CANCELADA!");
                    return listarelatorios;
                }


                // These slots of the shared totals array are zeroed for each employee. In the day
                // loop, slot 17 collects hours above the schedule, 21 hours below it, 18 hours
                // worked on holidays, 19 hours worked on days off, 15 and 16 the shortfall and
                // excess that pass the tolerance, 13 the excess above the synthetic threshold, and
                // 22 bank balances.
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
                somatotalasertrabalhada = "00:00:00";
                bool apresentacaoexiste = false;

                List<ItemJustificativas> listaclassesapresentacoesJustificativas = new List<ItemJustificativas>();

                string apresentacaohtml = "";

                // The justification table is built only when that option is on. It is kept aside
                // in apresentacaohtml and appended after the totals.
                if (apresentacao)
                {
                    // baixa lista de apresentações justificativas
                    List<ItemJustificativas> retorno = FuncoesXm.Retornaapresentacoesdofuncionarionalistaapresentacoes(codigofuncionario, listaapresentacoescompleta);

                    // The employee's justifications are taken from the full list, and each one is
                    // checked against the report period.
                    if (retorno.Count > 0)
                    {
                        DateTime[] datas = new DateTime[4];
                        datas[2] = Convert.ToDateTime(datainicio);
                        datas[3] = Convert.ToDateTime(datafim);

                        for (int yy = 0; yy <= retorno.Count - 1; yy++)
                        {
                            string datainicio1 = retorno[yy].datainicio;
                            string datafim1 = retorno[yy].datafim;
                            // The justification dates must be in day/month/year form, or
                            // ParseExact throws.
                            datas[0] = DateTime.ParseExact(datainicio1, "dd/MM/yyyy", null);
                            datas[1] = DateTime.ParseExact(datafim1, "dd/MM/yyyy", null);

                            // This is an interval overlap test: a justification from 28/02 to
                            // 03/03 overlaps a report from 01/03 to 31/03, because it starts
                            // before the period ends and ends after the period starts.
                            if (datas[0] <= datas[3] && datas[1] >= datas[2])
                            {
                                apresentacaoexiste = true;

                                int cod = retorno[yy].tipo;
                                string tipo = "0";

                                // Only justifications marked with records done are added to
                                // listaclassesapresentacoesJustificativas. In the day loop, a date
                                // covered by one of these is printed as a justification line
                                // instead of a computed day.
                                bool check = retorno[yy].marcacoesefetuadas;
                                string marca = "NÃO";
                                if (check)
                                {
                                    marca = "SIM";
                                    listaclassesapresentacoesJustificativas.Add(retorno[yy]);
                                }
                                else
                                {
                                    marca = "NÃO";
                                }

                                // Type codes 6 to 10 get a label. Type 8 uses its own reason and
                                // falls back to "Outros" when that reason is blank, and any other
                                // code leaves the label as "0".
                                switch (cod)
                                {
                                    case 6:
                                        tipo = "Banco de Horas";
                                        break;

                                    case 7:
                                        tipo = "Atestado";
                                        break;

                                    case 8:
                                        tipo = retorno[yy].motivoopcao;
                                        if (tipo == "") { tipo = "Outros"; }
                                        break;

                                    case 9:
                                        tipo = "Falta";
                                        break;

                                    case 10:
                                        tipo = "Atraso";
                                        break;
                                }

                                // The columns are built as fixed-width text with
                                // FuncoesXm.Espacoaesquerda. Spaces then become &nbsp; so that
                                // HTML does not collapse them and the Courier New columns stay
                                // aligned.
                                string txt = retorno[yy].datainicio + "  " + FuncoesXm.Espacoaesquerda(retorno[yy].datafim, 15, " ") + "  " + FuncoesXm.Espacoaesquerda(tipo, 20, " ") + " " + FuncoesXm.Espacoaesquerda(retorno[yy].descricao, 24, " ") + "    ";

                                apresentacaohtml = apresentacaohtml + "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "black" + ((char)34) + ">" + txt.Replace(" ", "&nbsp;")
                                                        + "</font><font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "darkgreen" + ((char)34) + ">"
                                                        + marca + "</font><br>";
                            }
                        }
                    }
                }
                var header = "";

                header = header + linhahtml;


                // cabeçalho da empresa provisório

                if (codigoempresa.Length == 0) { codigoempresa = "1"; }
                // The company header is looked up by numeric code, but it is printed only when the
                // logo option is off.
                string empresacabecalho = FuncoesXm.Retornacabecalhoempresanalistaempresas(Convert.ToInt32(codigoempresa), listadadosempresas, true);
                if (imprimelogo == false)
                {
                    header = header + "<div><p style=" + ((char)34) + "line-height: 10px" + ((char)34) + ">";
                    header = header + empresacabecalho;
                    header = header + "</p></div>";
                }
                else { header = header ?? ""; }

                header = header + linhahtml;
                header = header + "<center><b><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "4" + ((char)34) + " color=" + ((char)34) + "blue" + ((char)34) + ">RELATÓRIO DE HORAS EXTRAS DETALHADAS</font></b><br></center>";

                header = header + linhahtml;
                header = header + "<font face=" + ((char)34) + "Verdana" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "blue" + ((char)34) + ">Funcionário: " + codigofuncionario.ToString() + " - " + nomefuncionario + "</font><br>";
                header = header + "<font face=" + ((char)34) + "Verdana" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "blue" + ((char)34) + ">PIS: " + listadadosdofuncionario.PIS + "</font><br>";

                // Sector and position each need a non-null value, their include option and some
                // text left after trimming before they are printed.
                if (listadadosdofuncionario.setor != null)
                {
                    if (incluisetor == true)
                    {
                        if (listadadosdofuncionario.setor.Trim() != "")
                        {
                            header = header + "<font face=" + ((char)34) + "Verdana" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "1" + ((char)34) + " color=" + ((char)34) + "green" + ((char)34) + ">Setor: " + listadadosdofuncionario.setor + "</font><br>";
                        }
                    }
                }
                if (listadadosdofuncionario.cargo != null)
                { 
                    if (incluicargo == true)

                    {
                        if(listadadosdofuncionario.cargo.Trim() != "")
                        {
                        header = header + "<font face=" + ((char)34) + "Verdana" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "1" + ((char)34) + " color=" + ((char)34) + "green" + ((char)34) + ">Cargo: " + listadadosdofuncionario.cargo + "</font><br>";
                        }
                    }
                }

                // When the CH option is on and the employee has no monthly schedule code, a red
                // note warns that no monthly schedule was given.
                if (opcaoch == true)

                {
                    if (cargahoraria == 0)
                    {
                        header = header + "<font size=" + ((char)34) + "1" + ((char)34) + " color=" + ((char)34) + "red" + ((char)34) + ">  *Escala Mensal não especificada </font><br>";
                    }
                }


                header = header + "<font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "black" + ((char)34) + ">Período: " + datainicio.ToString("dd/MM/yyyy") + " até " + datafim.ToString("dd/MM/yyyy") + "</font>";

                string demitidoem = listadadosdofuncionario.datademitido;


                // A demission date is shown only when the stored text passes FuncoesXm.IsDate, so
                // blank or malformed values print nothing.
                if (FuncoesXm.IsDate(demitidoem))
                {
                    header = header + "<font size=" + ((char)34) + tamanhofontepadrao.ToString() + "1" + ((char)34) + " color=" + ((char)34) + "red" + ((char)34) + ">Consta Demissão em: " + demitidoem + "</font>";
                }

                header = header + linhahtml;

                string conteudo = "";
                // These are the column headings of the daily lines. The CH and SOMA headings are
                // added only when the matching options add those columns to each day.
                conteudo = conteudo + "&nbsp;&nbsp;Data&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;TEMPO CALCULADO&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;DESCRIÇÃO&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;SOMA DO DIA";
                if (opcaoch == true)
                {
                    conteudo = conteudo + "&nbsp;CH&nbsp;&nbsp;";
                }
                if (exibesomadiaria)
                {
                    conteudo = conteudo + "&nbsp;SOMA&nbsp;";
                }

                conteudo = conteudo.Replace(" ", "&nbsp;");


                conteudo = "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "red" + ((char)34) + ">" + conteudo + "</font>";

                header = header + conteudo;



            // Every schedule code met during the days is collected here, for this employee only,
            // and listed in the contract table at the end.
            List<ItemHorarios> listachchuteis = new List<ItemHorarios>();

            header = header + linhahtml;

            // Sizes 1 to 3 get line heights of 12, 14 and 16 pixels, and any other size gets 8.
            // The div opened here is closed after the day loop.
            switch (tamanhofonte)
            {
                case 1:
                    header = header + "<div><p style=" + ((char)34) + "line-height: 12px; margin:5px 10px 5px 25px;" + ((char)34) + ">";
                    break;

                case 2:
                    header = header + "<div><p style=" + ((char)34) + "line-height: 14px; margin:5px 10px 5px 25px;" + ((char)34) + ">";
                    break;

                case 3:
                    header = header + "<div><p style=" + ((char)34) + "line-height: 16px; margin:5px 10px 5px 25px;" + ((char)34) + ">";
                    break;

                default:
                    header = header + "<div><p style=" + ((char)34) + "line-height: 8px; margin:5px 10px 5px 25px;" + ((char)34) + ">";
                    break;
            }


            // The day count includes both ends, so 01/03 to 31/03 gives a difference of 30 days
            // plus one, which is 31 lines.
            TimeSpan difdatas = datafim - datainicio;
            int totaldias = difdatas.Days;
            totaldias = totaldias + 1;

            // This employee's records are taken from the period-wide list and passed to the daily
            // line builder for every day.
            List<string> dadosinseridos = FuncoesXm.Retornadadosinseridosdofuncionarionalista(listadadosinseridos, codigofuncionario);

            somaperiodo = "00:00:00";
            diasfalta = 0;

            // With the single-schedule box checked, the monthly schedules are loaded for this
            // employee's code. Without a positive code, the list is left as it was.
            if ((ChkUnico.IsChecked) && (cargahoraria > 0))
            {
                listachcompletacargashorarias = classebuscaCargapormes.RetornaDadosCargaporMes(cargahoraria, "", "", App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

            }



            // The convention overtime and owed hours fields are zeroed before the day loop. They
            // are printed, compared and subtracted after it.
            totalizadorHEConvencional = "00:00:00";
            totalizadorHoras_Devedoras = "00:00:00";




            for (var aa = 0; aa <= totaldias - 1; aa++)
            {

                // Each day is formatted as day/month/year and parsed back wherever a DateTime is
                // needed.
                var dataum = datainicio.AddDays(aa).ToString("dd/MM/yyyy");

                // The day's schedule code has special values: empty or "XXXX" mean no schedule,
                // "0000" means a day off, and "0" is also excluded. Only a real code is added to
                // the contract table.
                string chdodia = FuncoesXm.Retornachdodianalista(DateTime.ParseExact(dataum, "dd/MM/yyyy", null), cargahoraria, listachcompletacargashorarias);

                if ((chdodia != "") & (chdodia != "0") & (chdodia != "0000") & (chdodia != "XXXX"))
                {

                    FuncoesXm.IncluirCHnalistaCHutilizados(listachchuteis, chdodia, listahorarioscompleta);
                }


                bool feriado = FuncoesXm.Verificasedataeferiadonalista(DateTime.ParseExact(dataum, "dd/MM/yyyy", null), listaferiadosdoperido);
                bool diaferias = FuncoesXm.VerificasedataeFERIASnalista(dataum, listaferiascompleta, codigofuncionario);



                // A day off is recognised only by the "0000" code. It decides whether hours worked
                // go to slot 19 and how a short day is coloured.
                bool folgadisponivel = false;
                if (chdodia == "0000")
                {
                    folgadisponivel = true;
                }

                bool faltadia = false;

                // The shared day sum is zeroed before the line is built, and it is read after the
                // line is added.
                somadodia = "00:00:00";

                string assinalado;

                // The bank balances are queried for every day of every employee. They are used
                // only when the day line mentions bank compensation.
                List<ItemBancodeHoras> listabancohorasdofuncionario = classebuscabancodehoras.RetornaDadosBancodeHorasporFuncionario(codigofuncionario, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

                // Days not covered by an accepted justification get a computed line. Covered days
                // get a fixed attestation or justification line and no computed hours.
                if (FuncoesXm.Verificasedatapossuiapresentacaoabonada(DateTime.ParseExact(dataum, "dd/MM/yyyy", null), listaclassesapresentacoesJustificativas) == false)
                {
                    assinalado = RetornaLinhaDoDiaRelatorioHorasExtrasDiario(DateTime.ParseExact(dataum, "dd/MM/yyyy", null), relatorio, codigofuncionario, chdodia, dadosinseridos, feriado, listahorarioscompleta, listamarcacoesdesconsideradasperiodo, Convert.ToInt32(codigopreassinalado), listapreassinalados, diaferias, adicionalnoturno, inicionoturno, fimnoturno, bancodehoras, listabancohorasdofuncionario, listaferiascompleta, tamanhofontepadrao);

                    assinalado = assinalado.Trim();
                    // An all-empty group of punch slots is removed from the line. The match needs
                    // the group to come after the first character, which holds here because the
                    // trimmed line starts with the date.
                    if (assinalado.IndexOf("--:--    --:--    --:--    --:--") > 0)
                    {
                        assinalado = assinalado.Replace("--:--    --:--    --:--    --:--", "");
                        assinalado = assinalado.Trim();
                    }

                    // Four FALTA slots mark the day as an absence. On vacation days the word
                    // becomes "--:--" and the line is blue; otherwise it is red.
                    if (assinalado.IndexOf(" FALTA    FALTA    FALTA    FALTA   ") > 0)
                    {
                        faltadia = true;

                        if (diaferias)
                        {
                            assinalado = assinalado.Replace("FALTA", "--:--");
                            header = header + "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "blue" + ((char)34) + ">" + assinalado.Replace(" ", "&nbsp;") + "&nbsp;</font>";
                        }
                        else
                        {
                            header = header + "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "red" + ((char)34) + ">" + assinalado.Replace(" ", "&nbsp;") + "&nbsp;</font>";
                        }

                    }
                    else
                    {

                        // Lines without absence are coloured by content: red when they contain
                        // "DEVEDORAS", dark blue for "NEUTRAS", and dark green otherwise. The
                        // absence flag is cleared here.
                        if (assinalado.IndexOf("DEVEDORAS") >= 0)
                        {
                            header = header + "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "red" + ((char)34) + ">" + assinalado.Replace(" ", "&nbsp;") + "&nbsp;</font>";

                        }
                        else if (assinalado.IndexOf("NEUTRAS") >= 0)
                        {
                            header = header + "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "darkblue" + ((char)34) + ">" + assinalado.Replace(" ", "&nbsp;") + "&nbsp;</font>";

                        }
                        else
                        {
                            header = header + "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "darkgreen" + ((char)34) + ">" + assinalado.Replace(" ", "&nbsp;") + "&nbsp;</font>";
                        }
                        faltadia = false;

                    }
                }
                else
                {

                    // An attestation for the employee on that date prints ATESTADO columns; any
                    // other accepted justification prints a single justification caption. The
                    // weekday text is cut to its first three characters.
                    if (FuncoesXm.Verificaseapresentacaoeatestado(codigofuncionario, DateTime.ParseExact(dataum, "dd/MM/yyyy", null), listaapresentacoescompleta))
                    {
                        assinalado = DateTime.ParseExact(dataum, "dd/MM/yyyy", null).ToString("dd/MM/yyyy") + " " + FuncoesXm.Diasemana(Convert.ToInt32(DateTime.ParseExact(dataum, "dd/MM/yyyy", null).DayOfWeek)).Substring(0, 3) + "         ATESTADO        ATESTADO     ATESTADO        ";
                    }
                    else
                    {
                        assinalado = DateTime.ParseExact(dataum, "dd/MM/yyyy", null).ToString("dd/MM/yyyy") + " " + FuncoesXm.Diasemana(Convert.ToInt32(DateTime.ParseExact(dataum, "dd/MM/yyyy", null).DayOfWeek)).Substring(0, 3) + "              APRESENTAÇÃO DE JUSTIFICATIVA           ";
                    }
                    header = header + "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "darkgreen" + ((char)34) + ">" + assinalado.Replace(" ", "&nbsp;") + "&nbsp;</font>";

                }



                // A blank schedule code is turned into "XXXX", so the CH column shows it in red
                // and the later checks treat it as no schedule.
                if (chdodia == "") { chdodia = "XXXX"; }

                if (opcaoch == true)
                {
                    if (chdodia != "XXXX")
                    {
                        header = header + "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "green" + ((char)34) + ">&nbsp;&nbsp;" + chdodia + "&nbsp;</font>" + Environment.NewLine;
                    }
                    else
                    {
                        header = header + "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "red" + ((char)34) + ">&nbsp;&nbsp;" + chdodia + "&nbsp;</font>" + Environment.NewLine;
                    }
                }

                // The expected hours come from the day's schedule. On vacation or days off they
                // become zero unless it is a holiday without the holiday-as-day-off option, in
                // which case the value is left unchanged. Days without a real schedule expect
                // zero.
                if ((chdodia != "") & (chdodia != "XXXX") & (chdodia != "0000"))
                {

                    ItemHorarios retornohor = FuncoesXm.Retornadadoshorariosnalista(chdodia, listahorarioscompleta);
                    if ((diaferias) || folgadisponivel)
                    {

                        if (feriado == false)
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
                        somatotalasertrabalhada = FuncoesXm.Retornasomasertrabalhadach(retornohor);
                    }
                }
                else
                {
                    somatotalasertrabalhada = "00:00:00";
                }

                bool jaemitido = false;

                // The day sum is normalised before it is added: minus signs are dropped, and a
                // short value such as "08:30" becomes "08:30:00". The last three characters are
                // then cut, so "08:30:00" turns back into "08:30" for display.
                if (somadodia != null)
                {
                    somadodia = somadodia.Replace("-", "");
                    if (somadodia.Length <= 5) { somadodia = somadodia + ":00"; }
                    if (somadodia.IndexOf(".") > 0)
                    {
                        somadodia = FuncoesXm.Convertetempototalemhoras(somadodia);
                    }


                    somaperiodo = FuncoesXm.Somahoras(somaperiodo, somadodia);
                    if (somaperiodo.IndexOf(".") > 0)
                    {
                        somaperiodo = FuncoesXm.Convertetempototalemhoras(somaperiodo);
                    }

                    somadodia = somadodia.Substring(0, (somadodia.Length - 3));
                }


                // The seconds are put back for the comparisons, so "08:30" becomes "08:30:00".
                string somadodiaconv = somadodia + ":00";


                //   'totalizadores

                if (feriado == true)
                {
                    if (somadodiaconv != "00:00:00")
                    {
                        totalizadorfinal[18] = FuncoesXm.Somahoras(totalizadorfinal[18], somadodiaconv);
                    }

                    if (totalizadorfinal[18].IndexOf(".") > 0)
                    {
                        totalizadorfinal[18] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[18]);
                    }
                }

                // A day with a real schedule and nothing worked counts as an absence. The
                // comparisons below are then skipped for it.
                if ((somadodia == "00:00") && ((chdodia != "0") & (chdodia != "") & (chdodia != "XXXX") & (chdodia != "0000")))
                {
                    faltadia = true;
                }

                // Expected and worked hours are compared as times of day, and both must parse.
                // When the expected hours are more, the day is marked as emitted short, and on a
                // normal day the gap goes to slot 21.
                if ((faltadia == false) && ((FuncoesXm.IsDate(somatotalasertrabalhada)) && FuncoesXm.IsDate(somadodiaconv)))
                {

                    if (Convert.ToDateTime(somatotalasertrabalhada) > Convert.ToDateTime(somadodiaconv))
                    {
                        jaemitido = true;
                        if ((folgadisponivel == false) & (diaferias == false) & (feriado == false))
                        {

                            var diferenca = FuncoesXm.Diferencadehoras(somatotalasertrabalhada, somadodiaconv);
                            totalizadorfinal[21] = FuncoesXm.Somahoras(totalizadorfinal[21], diferenca + ":00");
                            if (totalizadorfinal[21].IndexOf(".") > 0)
                            {
                                totalizadorfinal[21] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[21]);
                            }

                            // The shortfall counts toward slot 15 only when it goes past the
                            // tolerance. With 08:00:00 expected, 07:50:00 worked and 15 minutes of
                            // tolerance, 07:50 is not under 07:45, so slot 15 is unchanged while
                            // slot 21 still gains 00:10.
                            if ((chdodia != "0000") & (chdodia != "XXXX") & (chdodia != "") && (verificatolerancia && (somatotalasertrabalhada != "00:00:00")))
                            {

                                if (Convert.ToDateTime(somadodiaconv) < Convert.ToDateTime(somatotalasertrabalhada).AddMinutes(-tempotolerancia))
                                {
                                    var difFinal = FuncoesXm.Difhoras(somadodiaconv, somatotalasertrabalhada);
                                    totalizadorfinal[15] = FuncoesXm.Somahoras(totalizadorfinal[15], difFinal);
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
                        // When the worked hours reach or pass the expected hours on a non-holiday
                        // with a schedule, the excess goes to slot 17. An exact match adds a zero
                        // difference.
                        if ((feriado == false) & ((chdodia != "XXXX") & (chdodia != "0000")))
                        {

                            var diferenca = FuncoesXm.Diferencadehoras(somadodiaconv, somatotalasertrabalhada);

                            totalizadorfinal[17] = FuncoesXm.Somahoras(diferenca, totalizadorfinal[17]);
                            if (totalizadorfinal[17].IndexOf(".") > 0)
                            {
                                totalizadorfinal[17] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[17]);
                            }
                            // In synthetic mode 1, the part of the excess above the threshold goes
                            // to slot 13. For example, an excess of 02:30 against a threshold of
                            // 02:00 adds 00:30.
                            if (Convert.ToInt32(tiposintetico) == 1)
                            {
                                var diferenca1 = diferenca + ":00";
                                var temposintetico1 = temposintetico + ":00";

                                if (Convert.ToDateTime(diferenca1) > Convert.ToDateTime(temposintetico1))
                                {
                                    var calchorassintetico = FuncoesXm.Difhoras(temposintetico1, diferenca1);

                                    totalizadorfinal[13] = FuncoesXm.Somahoras(totalizadorfinal[13], calchorassintetico);
                                    if (totalizadorfinal[13].IndexOf(".") > 0)
                                    {
                                        totalizadorfinal[13] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[13]);
                                    }

                                }
                            }

                        }

                        // Outside holidays and vacations, excess beyond the tolerance is added to
                        // slot 16. With 08:00:00 expected, 08:20:00 worked and 15 minutes of
                        // tolerance, 08:00 is under 08:05, so 00:20 is added.
                        if ((chdodia != "0000") && (chdodia != "XXXX") && (chdodia != "") && ((!feriado) && (diaferias == false)))
                        {

                            if (verificatolerancia && (somatotalasertrabalhada != "00:00:00"))
                            {
                                if (Convert.ToDateTime(somatotalasertrabalhada) < Convert.ToDateTime(somadodiaconv).AddMinutes(-tempotolerancia))
                                {

                                    var diferenca1 = FuncoesXm.Difhoras(somatotalasertrabalhada, somadodiaconv);
                                    totalizadorfinal[16] = FuncoesXm.Somahoras(totalizadorfinal[16], diferenca1);

                                    if (totalizadorfinal[16].IndexOf(".") > 0)
                                    {
                                        totalizadorfinal[16] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[16]);
                                    }
                                }
                            }
                        }
                    }

                }


                // A full 24 hours is shown as 23:59:59 or 23:59. This comes after the comparisons,
                // so it only changes what is printed later.
                if (somatotalasertrabalhada == "24:00:00") { somatotalasertrabalhada = "23:59:59"; }
                if (somadodia == "24:00") { somadodia = "23:59"; }


                bool datacomcompesbh = false;

                // A line that mentions bank compensation marks the day. If the day was also an
                // absence, the absence count is lowered by one.
                if (assinalado.IndexOf("COMPENSAÇÃO EM BANCO DE HORAS") > 0)
                {
                    datacomcompesbh = true;
                    if (faltadia)
                    {
                        diasfalta = diasfalta - 1;
                    }
                }


                // The daily sum column is orange when the day has an odd number of punches.
                // Otherwise it is green for complete days, red for short days that are not days
                // off, and a bank figure on compensation days.
                if (exibesomadiaria)
                {
                    if (marcacaoimpar == false)
                    {

                        if (datacomcompesbh)
                        {
                            // The bank balance for the date is taken from the employee's per-day
                            // list. A minus after its first character subtracts the value from
                            // slot 22, and any other balance adds to it.
                            string saldodobanco = FuncoesXm.RetornaSaldodadatanalistabancodehoras(DateTime.ParseExact(dataum, "dd/MM/yyyy", null), listabancohorasdofuncionario);

                            if (saldodobanco != "00:00:00")
                            {
                                if (saldodobanco.IndexOf("-") > 0)
                                {
                                    totalizadorfinal[22] = FuncoesXm.Diferencadehoras(totalizadorfinal[22], saldodobanco.Replace("-", ""));
                                }
                                else
                                {
                                    totalizadorfinal[22] = FuncoesXm.Somahoras(totalizadorfinal[22], saldodobanco);
                                }
                                header = header + "<font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "blue" + ((char)34) + ">-" + saldodobanco + "</font>";

                                if (totalizadorfinal[22].IndexOf(".") > 0)
                                {
                                    totalizadorfinal[22] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[22]);
                                }
                            }
                            else
                            {
                                header = header + "<font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "blue" + ((char)34) + ">-" + somatotalasertrabalhada + "</font>";
                            }
                        }
                        else
                        {

                            if (!jaemitido)
                            {
                                header = header + "<font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "green" + ((char)34) + ">" + somadodia + "</font>";
                            }
                            else
                            {
                                if (folgadisponivel == false)
                                {
                                    header = header + "<font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "red" + ((char)34) + ">" + somadodia + "</font>";
                                }
                                else
                                {
                                    header = header + "<font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "green" + ((char)34) + ">" + somadodia + "</font>";
                                }
                            }
                        }

                    }
                    else
                    {
                        header = header + "<font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "orange" + ((char)34) + " >" + somadodia + "</font>";
                    }
                }


                // Time worked on a day off is added to slot 19.
                if (folgadisponivel && (somadodia != "00:00"))
                {
                    totalizadorfinal[19] = FuncoesXm.Somahoras(somadodia + ":00", totalizadorfinal[19]);
                    if (totalizadorfinal[19].IndexOf(".") > 0)
                    {
                        totalizadorfinal[19] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[19]);
                    }
                }

                // The absence mark is left out on holidays, vacations, days with an odd number of
                // punches and bank compensation days.
                if (faltadia && (feriado == false) && (diaferias == false) && (marcacaoimpar == false) && (datacomcompesbh == false))
                {
                    header = header + "<font size=" + ((char)34) + "1" + ((char)34) + " color=" + ((char)34) + "red" + ((char)34) + ">&nbsp;*FALTA</font>";
                }

                if (somadodia.IndexOf(".") > 0)
                {
                    somadodia = FuncoesXm.Convertetempototalemhoras(somadodia);
                }

                // Holidays get a note, which names the day off as well when the day's code is
                // "0000".
                if (feriado)
                {
                    if (folgadisponivel)
                    {
                        header = header + "<font size=" + ((char)34) + "1" + ((char)34) + " color=" + ((char)34) + "darkgreen" + ((char)34) + "> *FERIADO/FOLGA </font> ";
                    }
                    else
                    {
                        header = header + "<font size=" + ((char)34) + "1" + ((char)34) + " color=" + ((char)34) + "darkgreen" + ((char)34) + "> *FERIADO </font> ";
                    }
                }

                // The vacation entry for the date sets the note: type 1 prints a leave label, type
                // 2 the first seven characters of its remark, and any other type the vacation
                // label. Non-vacation days end with a plain line break.
                if (diaferias)
                {
                    List<ItemFerias> listaferias = FuncoesXm.Retornadadosferiasnalista(DateTime.ParseExact(dataum, "dd/MM/yyyy", null), listaferiascompleta, codigofuncionario);

                    if (listaferias.Count > 0)
                    {

                        switch (Convert.ToInt32(listaferias[0].tipo))
                        {
                            case 1:
                                header = header + "  <font size=" + ((char)34) + "1" + ((char)34) + " color=" + ((char)34) + "blue" + ((char)34) + "> *LICENÇA</font>" + "<br> ";
                                break;

                            case 2:
                                string bloco = listaferias[0].obs ?? "";
                                if (bloco.Length > 7) { bloco = bloco.Substring(0, 7); }
                                header = header + "  <font size=" + ((char)34) + "1" + ((char)34) + " color=" + ((char)34) + "blue" + ((char)34) + "> *" + bloco + "</font>" + "<br> ";
                                break;

                            default:
                                header = header + "  <font size=" + ((char)34) + "1" + ((char)34) + " color=" + ((char)34) + "blue" + ((char)34) + "> *FÉRIAS </font>" + "<br> ";
                                break;
                        }
                    }
                }
                else
                {
                    header = header + "<br>";
                }

                // The day sum is zeroed again so the next day starts from nothing.
                somadodia = "00:00:00";

            }

                // This closes the div opened before the day loop, then the totals follow.
                header = header + "</p></div>";
                header = header + linhahtml;


                header = header + "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "darkgreen" + ((char)34) + ">Horas Extras = " + totalizadorHEConvencional + "</font><br>";

                header = header + "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "red" + ((char)34) + ">Horas Devedoras = " + totalizadorHoras_Devedoras + "</font><br>";


               string he = totalizadorHEConvencional;
               string hd = totalizadorHoras_Devedoras;


                // The totals are compared as numbers after colons and dots are removed, so
                // "12:30:00" becomes 123000 and "08:15:00" becomes 81500.
                var hecortado = he.Replace(":", "").Replace(".", "");
                var hdcortado = hd.Replace(":", "").Replace(".", "");

                string difergeral = "00:00:00";
                // When the owed hours are more, the negative balance is the owed hours minus the
                // overtime. Otherwise the positive balance is the overtime minus the owed hours,
                // and it prints even when both are zero.
                if (Convert.ToDouble(hecortado) < Convert.ToDouble(hdcortado))
                {
                      difergeral = FuncoesXm.Diferencadehoras(hd, he);
                    he = he.Replace("-", "");
                    header = header + "<br><font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "red" + ((char)34) + ">SALDO NEGATIVO = " +
                                               difergeral + "</font><br>";
                }
                else
                {
                    difergeral = FuncoesXm.Diferencadehoras(he, hd);
                    header = header + "<br><font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "darkgreen" + ((char)34) + ">SALDO POSITIVO = " +
                                             difergeral + "</font><br>";
                }


                double hex = Convert.ToDouble(hecortado);
                double hdx = Convert.ToDouble(hdcortado);

                string pagcontrole = "";

                // The control section starts from a neutral balance text, which stays when slots
                // 17 and 21 are equal.
                if (controleHEeDevedora)
                {
                    header = header + linhahtml;
                    header = header + "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "3" + ((char)34) + " color=" + ((char)34) + "blue" + ((char)34) + ">Controle de Horas Extras e Devedoras</font>";
                    header = header + linhahtml;

                    string saldocontrole = "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "blue" + ((char)34) + ">SALDO NEUTRO = 00:00:00 </font><br>";

                    // With the absence deduction on, the absence time in slot 14 is added to the
                    // owed hours in slot 21 before the balance is worked out.
                    if (descontadiasfalta && (totalizadorfinal[14] != "00:00:00"))
                    {
                        totalizadorfinal[21] = FuncoesXm.Somahoras(totalizadorfinal[21], totalizadorfinal[14]);
                        totalizadorfinal[21] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[21]);
                    }

                    if (bancodehoras == true)
                    {
                        if ((totalizadorfinal[22].IndexOf("-")) > 0)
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



                    // Overtime in slot 17 and owed hours in slot 21 are compared as integers with
                    // the colons removed, so "10:30:00" against "08:00:00" means 103000 against
                    // 80000. That case gives a balance of overtime.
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

                        // total extras > total devedoras

                        saldocontrole = "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "green" + ((char)34) + ">" + "POSSUI HORAS EXTRAS" + " = " + FuncoesXm.Diferencadehoras(totalizadorfinal[17], totalizadorfinal[21]) + ":00</font><br>";
                    }
                    else if (totalizadorfinal[17] == totalizadorfinal[21])
                    {
                        // não calcula nada total extras = total devedoras

                    }
                    else
                    {
                        string diferenca = FuncoesXm.Diferencadehoras(totalizadorfinal[21], totalizadorfinal[17]);

                        //total extras menoro que total devedoras
                        saldocontrole = "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "red" + ((char)34) + ">" + "HORAS DEVEDORAS A DESCONTAR" + " = " + diferenca + ":00</font><br>";
                    }

                    // With separate percentages, convention overtime, owed hours and the balance
                    // are listed. Holiday and day-off hours appear on separate lines or as one
                    // combined line, depending on the split option.
                    if (diferenciahe)
                    {
                        if (separafolgaeferiado)
                        {
                            pagcontrole = pagcontrole + "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "green" + ((char)34) + ">" + "Horas Extras Convencionais " + percentualextra50 + "% = " + totalizadorfinal[17] + "</font><br>";
                            pagcontrole = pagcontrole + "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "red" + ((char)34) + ">" + "Horas Devedoras = " + totalizadorfinal[21] + "</font><br>";
                            pagcontrole = pagcontrole + saldocontrole;
                            pagcontrole = pagcontrole + "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "black" + ((char)34) + ">" + "Horas Extras " + percentualextra100 + "% (Feriados] = " + totalizadorfinal[18] + "</font><br>";
                            pagcontrole = pagcontrole + "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "black" + ((char)34) + ">" + "Horas Extras " + percentualfolga + "% (Folgas DSR] = " + totalizadorfinal[19] + "</font><br>";
                            header = header + pagcontrole;
                        }
                        else
                        {
                            pagcontrole = pagcontrole + "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "green" + ((char)34) + ">" + "Horas Extras Convencionais " + percentualextra50 + "% = " + totalizadorfinal[17] + "</font><br>";
                            pagcontrole = pagcontrole + "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "red" + ((char)34) + ">" + "Horas Devedoras = " + totalizadorfinal[21] + "<br>";
                            pagcontrole = pagcontrole + saldocontrole;
                            var totfim = FuncoesXm.Somahoras(totalizadorfinal[18], totalizadorfinal[19]);
                            if (totfim.IndexOf(".") > 0)
                            {
                                totfim = FuncoesXm.Convertetempototalemhoras(totfim);
                            }
                            pagcontrole = pagcontrole + "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "black" + ((char)34) + ">" + "Horas Extras " + percentualextra100 + "% (Folgas e Feriados] = " + totfim + "</font><br>";
                            header = header + pagcontrole;
                        }
                    }
                    else
                    {
                        // Without separate percentages, holiday, day-off and convention overtime
                        // are summed into one line at the first percentage.
                        var totfim = FuncoesXm.Somahoras(totalizadorfinal[18], totalizadorfinal[19]);
                        totfim = FuncoesXm.Somahoras(totfim, totalizadorfinal[17]);
                        if (totfim.IndexOf(".") > 0)
                        {
                            totfim = FuncoesXm.Convertetempototalemhoras(totfim);
                        }

                        pagcontrole = pagcontrole + "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "black" + ((char)34) + ">" + "Horas Extras " + percentualextra50 + "% = " + totfim + "</font><br>";
                        pagcontrole = pagcontrole + "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "black" + ((char)34) + ">" + "Horas Devedoras = " + totalizadorfinal[21] + "</font><br>";
                        pagcontrole = pagcontrole + saldocontrole;
                        header = header + pagcontrole;
                    }
                }

                // The absence day count prints with at least two digits, so 3 shows as "03". With
                // the absence deduction on, the absence time is printed instead.
                if (descontadiasfalta == false)
                {
                    header = header + "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "red" + ((char)34) + ">Quantidade de DIAS EM FALTA = " + diasfalta.ToString("0#") + "</font><br>";
                }
                else
                {
                    header = header + "   * Tempo Descontado de Faltas (" + totalizadorfinal[14] + ")<br>";
                }

                if (adicionalnoturno)
                {
                    header = header + "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + "black" + ((char)34) + ">Tempo Adicional Noturno = " + totalizadorfinal[23] + "</font><br>";
                }

                // The shared day and period sums are cleared so the next employee starts from
                // zero.
                somadodia = "00:00:00";
                somaperiodo = "00:00:00";

                // The tolerance summary adds the absence time to the tolerated shortfall when
                // absences are deducted. It then compares slot 15 with slot 16 to decide whether
                // there is time to deduct, time to pay or neither.
                if (verificatolerancia)
                {
                    if (descontadiasfalta == true)
                    {
                        totalizadorfinal[15] = FuncoesXm.Somahoras(totalizadorfinal[14], totalizadorfinal[15]);
                        if (totalizadorfinal[15].IndexOf(".") > 0)
                        {
                            totalizadorfinal[15] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[15]);
                        }
                    }

                    string resultado;

                    // The same colon-stripping comparison is used here, in 64-bit integers: a
                    // shortfall of "01:10:00" against an excess of "00:40:00" gives 11000 against
                    // 4000, so 00:30 is to be deducted.
                    if (Convert.ToInt64(totalizadorfinal[15].Replace(":", "")) > Convert.ToInt64(totalizadorfinal[16].Replace(":", "")))
                    {
                        resultado = "TEMPO A SER DESCONTADO (" + FuncoesXm.Diferencadehoras(totalizadorfinal[15], totalizadorfinal[16]) + ":00)<br>";
                    }
                    else if (totalizadorfinal[15] == totalizadorfinal[16])
                    {
                        resultado = "NÃO POSSUI HORAS EXTRAS OU DEVEDORAS";
                    }
                    else
                    {
                        resultado = "<font face=" + ((char)34) + " Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + " green" + ((char)34) + ">TEMPO A SER PAGO (" + FuncoesXm.Diferencadehoras(totalizadorfinal[16], totalizadorfinal[15]) + ":00)</font><br>";
                    }

                    // Both slots are converted only after the comparison, so the result text above
                    // uses the values as they were summed.
                    totalizadorfinal[15] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[15]);
                    totalizadorfinal[16] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[16]);

                    header = header + "<font face=" + ((char)34) + " Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "3" + ((char)34) + " color=" + ((char)34) + " purple" + ((char)34) + ">Totalizadores Considerando Tolerância Diária de " + tempotolerancia + " minutos<br></font>";
                    header = header + "<font face=" + ((char)34) + " Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "3" + ((char)34) + " color=" + ((char)34) + " purple" + ((char)34) + ">Horas Extras " + percentualextra50 + "% (" + totalizadorfinal[16] + ")    Horas Devedoras (" + totalizadorfinal[15] + ")<br></font>";
                    if (diferenciahe == false)
                    {
                        var totfim = FuncoesXm.Somahoras(totalizadorfinal[18], totalizadorfinal[19]);

                        if (totfim.IndexOf(".") > 0)
                        {
                            totfim = FuncoesXm.Convertetempototalemhoras(totfim);
                        }

                        header = header + "<font face=" + ((char)34) + " Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "3" + ((char)34) + " color=" + ((char)34) + " purple" + ((char)34) + ">Horas Extras " + percentualextra100 + "% (Folgas e Feriados] = " + totfim + "<br></font>";
                    }

                    if (descontadiasfalta == true)
                    {
                        header = header + "<font face=" + ((char)34) + " Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "1" + ((char)34) + " color=" + ((char)34) + " red" + ((char)34) + ">*Tempo Descontado de Faltas (" + totalizadorfinal[14] + ")<br>";
                    }
                    header = header + resultado;
                }

                // In synthetic mode the summary shows day-off hours, the excess above the
                // threshold in slot 13, and then slot 13 replaced by overtime minus that excess.
                // For example, 10:00:00 of overtime with 02:00:00 above the threshold leaves 08:00
                // of ordinary overtime.
                if (tiposintetico == "1")
                {
                    header = header + "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + " blue" + ((char)34) + ">Horas Extras " + percentualextra100 + "% (Folgas e Feriados] = " + totalizadorfinal[19] + "</font><br>";
                    header = header + "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + " blue" + ((char)34) + ">Horas Extras Acima de " + temposintetico + " horas DIÁRIAS, ( " + FuncoesXm.Espacoaesquerda(percentualsintetico, 3, " ") + " %) =  " + totalizadorfinal[13] + "</font><br>";
                    totalizadorfinal[13] = FuncoesXm.Diferencadehoras(totalizadorfinal[17], totalizadorfinal[13]);
                    header = header + "<font face=" + ((char)34) + "Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + " blue" + ((char)34) + ">Horas Extras NÃO Extraordinárias ( " + FuncoesXm.Espacoaesquerda(percentualextra50, 3, " ") + " %) =  " + totalizadorfinal[13] + ":00</font><br>";
                }

                // The justification section shows the table built before the header when any
                // justification overlaps the period. Otherwise it states that there are none.
                if (apresentacao)
                {


                    if (apresentacaoexiste)
                    {
                        header = header + linhahtml;
                        header = header + "<font face=" + ((char)34) + " Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "3" + ((char)34) + " color=" + ((char)34) + " blue" + ((char)34) + ">Apresentações de Justificativas no Período</font>";
                        header = header + linhahtml;

                        string txt = "Data Início  Data Final   Tipo     Motivo/Descrição                     ";
                        header = header + "<font face=" + ((char)34) + " Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + " black" + ((char)34) + ">" + txt.Replace(" ", "&nbsp;") + "</font>"
                                                    + "<font face=" + ((char)34) + " Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + " darkgreen" + ((char)34) + ">Jornada Abonada</font> ";
                        header = header + linhahtml;
                        header = header + apresentacaohtml;
                    }
                    else
                    {
                        // Não há apresentação de documentos nesse período
                        header = header + linhahtml;
                        header = header + "<font face=" + ((char)34) + " Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + " blue" + ((char)34) + ">Não há Apresentações de Justificativas no Período</font>";
                    }
                }

                // The contract table lists each schedule code met in the period, with its two
                // entry and exit pairs and the expected hours from
                // FuncoesXm.Retornasomasertrabalhadach.
                if (opcaoch == true)
                {
                    header = header + linhahtml;
                    header = header + "<font face=" + ((char)34) + " Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "3" + ((char)34) + " color=" + ((char)34) + " blue" + ((char)34) + ">Horários Contratuais do Empregado</font><br>";
                    header = header + linhahtml;

                    string espace = "  (CH)    Entrada  Saída    Entrada  Saída    ";


                    header = header + "<font face=" + ((char)34) + " Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + " black" + ((char)34) + ">" + espace.Replace(" ", "&nbsp;")
                                               + "</font><font face=" + ((char)34) + " Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + " green" + ((char)34) + ">JORNADA</font><br>";

                    for (var i = 0; i <= listachchuteis.Count - 1; i++)
                    {
                        if (listachchuteis[i] != null)
                        {


                            string entrada = listachchuteis[i].entrada01;
                            string saida01 = listachchuteis[i].saida01;
                            bool branco = ((entrada.Replace(":", "").Trim() == "") ? true : false);
                            // A blank first exit is replaced by five non-breaking spaces, so the
                            // later columns keep their place in Courier New.
                            if (saida01.Replace(":", "").Trim() == "")
                            {
                                saida01 = "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;";
                            }
                            ItemHorarios retornohor = FuncoesXm.Retornadadoshorariosnalista(listachchuteis[i].CH, listahorarioscompleta);
                            header = header + "<font face=" + ((char)34) + " Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + " green" + ((char)34) + ">&nbsp;&nbsp" + listachchuteis[i].CH + "&nbsp;&nbsp;&nbsp;&nbsp;" + listachchuteis[i].entrada01 + "&nbsp;&nbsp;&nbsp;&nbsp;" + saida01 + "&nbsp;&nbsp;&nbsp;&nbsp;" + listachchuteis[i].entrada02 + "&nbsp;&nbsp;&nbsp;&nbsp;" + listachchuteis[i].saida02 + "&nbsp;&nbsp;&nbsp;&nbsp;</font><font face=" + ((char)34) + " Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + " green" + ((char)34) + ">" + FuncoesXm.Retornasomasertrabalhadach(retornohor) + "</font><br>";
                        }
                    }
                }

                if (bancodehoras == true)
                {
                    header = header + linhahtml;
                    header = header + "<font face=" + ((char)34) + " Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "3" + ((char)34) + " color=" + ((char)34) + " blue" + ((char)34) + ">BANCO DE HORAS</font><br>";
                    header = header + linhahtml;

                    switch (tamanhofonte)
                    {
                        case 1:
                            header = header + "<div><p style=" + ((char)34) + " line-height:12px" + ((char)34) + ">";
                            break;

                        case 2:
                            header = header + "<div><p style=" + ((char)34) + " line-height:14px" + ((char)34) + ">";
                            break;

                        case 3:
                            header = header + "<div><p style=" + ((char)34) + " line-height:16px" + ((char)34) + ">";
                            break;

                        default:
                            header = header + "<div><p style=" + ((char)34) + " line-height:10px" + ((char)34) + ">";
                            break;
                    }


                    string txtbco = datainicio.ToString("dd/MM/yyyy");
                    List<ItemBancodeHoras> listabancodehorafuncionario = FuncoesXm.Retornalistadadosbancodehorasnalistacompleta(codigofuncionario, listabancodehorascompleta);
                    if (listabancodehorafuncionario.Count > 0)
                    {
                        string test = listabancodehorafuncionario[0].datainicio;
                        if (FuncoesXm.IsDate(test))
                        {
                            txtbco = test;
                            if (!modobancoresumido)
                            {
                                header = header + "<font face=" + ((char)34) + " Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + " black" + ((char)34) + ">Data de Início da Contagem: " + txtbco + "</font><br>";
                            }
                        }
                        else
                        {
                            if (!modobancoresumido)
                            {
                                header = header + "<font face=" + ((char)34) + " Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + " black" + ((char)34) + ">Data de Início da Contagem: " + txtbco + " *Utilizando data do relatório </font><br>";
                            }
                        }
                    }
                    else
                    {
                        if (!modobancoresumido)
                        {
                            header = header + "<font face=" + ((char)34) + " Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + " black" + ((char)34) + ">Data de Início da Contagem: " + txtbco + " *Utilizando data do relatório </font><br>";
                        }
                    }


                    if (!modobancoresumido)
                    {
                        header = header + "<font face=" + ((char)34) + " Courier New" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + " black" + ((char)34) + ">Data de Final da Contagem: " + datafim.Date.ToString("dd/MM/yyyy") + " *Utilizando data do relatório </font><br>";
                    }

                    if (datainicio.Date != Convert.ToDateTime(txtbco).Date)
                    {

                        List<string> listadadosdasinsercoes = FuncoesXm.Retornadadosinseridosdofuncionarionalista(classebuscainseridos.Retornalistainseridosporfuncionario(codigofuncionario, tipobasedados, ConexaoClienteCrypt), codigofuncionario);
                        List<ItemDesconsiderado> desconsideracoes = classebuscadesconsiderados.Retornalistadesconsideradosporfuncionario(codigofuncionario, tipobasedados, ConexaoClienteCrypt);
                    }
                    header = header + "</p></div> ";
                    header = header + linhahtml;
                }

                // The signature line repeats the employee's name and CPF under the blank for
                // signing.
                header = header + "<br><font face=" + ((char)34) + " Arial" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + " blue" + ((char)34) + ">Assinatura :  ___________________________________   <br>" + nomefuncionario + " CPF: " + cpf + "</font><br>";
                // The day counters are cleared before the next employee.
                totaldiasmarcado = 0;
                diasfalta = 0;

                header = header + linhahtml;

                // With the page counter option on, the footer starts with the current local date
                // and time; otherwise it shows only the application name.
                if (contadorpagina == true)
                {
                    header = header + "<font face=" + ((char)34) + " Arial" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + " green" + ((char)34) + ">" + System.DateTime.Now.ToString() + " - Aplicativo: " + nomeaplicativo + " - www.obnovex.com.br";
                }
                else
                {
                    header = header + "<font face=" + ((char)34) + " Arial" + ((char)34) + "><font size=" + ((char)34) + tamanhofontepadrao.ToString() + "2" + ((char)34) + " color=" + ((char)34) + " blue" + ((char)34) + ">Aplicativo: " + nomeaplicativo + " - www.obnovex.com.br";
                }

                header = header + "</font>";

                // The employee's section is appended to the page.
                paginahtml = paginahtml + header + "<br><br>" + Environment.NewLine;
                // A page break follows every section except the last one, so each employee prints
                // on their own page.
                if (x + 1 != listadadosfuncionariosselecionados.Count)
                {
                    paginahtml = paginahtml + "<div class=" + ((char)34) + "pagebreak" + ((char)34) + "> </div><hr>";
                }

                // The employee's code, name and HTML are added together, so each employee takes
                // three consecutive entries in the result.
                listarelatorios.Add(Convert.ToString(codigofuncionario));
                listarelatorios.Add(nomefuncionario);
                listarelatorios.Add(paginahtml);

                // The page text is cleared after each employee, so every HTML entry holds only its
                // own section. Only the first entry carries the doctype and the style blocks.
                paginahtml = "";

            }

            // The list is returned after all employees, holding one triple per employee processed.
            return listarelatorios;
        }

    }

}
