/*
 * Partes da página RelatoriosPonto que nenhum arquivo trazia e que as outras partes chamam:
 * os manipuladores que InitializeComponent (RelatoriosPonto.cs) liga, o relatório de endereços
 * (mapa e foto) em página web, o resumo de jornadas e a linha do dia do espelho de ponto.
 * Os manipuladores seguem os de mesmo nome da página BancodeHoras (BancodeHoras.Handlers.cs).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ViewModels;
using Xamarin.Forms;

namespace Ponto_Digital_GPS.Views
{
    public partial class RelatoriosPonto : ContentPage
    {
        #region Manipuladores ligados em InitializeComponent

        /// <summary>
        /// Opens the employee record for the code typed in TxtCodFuncionario. Nothing is navigated
        /// unless the text parses as an int, so null, empty, "12a" or a value past the int range
        /// such as "3000000000" shows the alert and puts the cursor back in the field.
        /// </summary>
        private async void CmdAbreCadastroFuncionarios_Clicked(object sender, EventArgs e)
        {
            string numfuncionario = TxtCodFuncionario.Text;
            if (!int.TryParse(numfuncionario, out _))
            {
                DependencyService.Get<IMessage>().ShortAlert("Selecione ou Digite o código do Funcionário!");
                TxtCodFuncionario.Focus();
            }
            else
            {
                FuncionariosViewModel vm = new FuncionariosViewModel();
                // The code is stored in App.Globais.codigobusca before the Funcionarios page is
                // pushed, and the view model's frames are set to show the employee's data rather
                // than the search.
                App.Globais.codigobusca = Convert.ToInt32(numfuncionario);
                vm.ListaItemsdadosFuncionarios = vm.CarregaFuncionarioUnico(Convert.ToInt32(numfuncionario), false);
                vm.CarregandoJanela = false;
                vm.FrameDadosFuncionarioVisible = true;
                vm.FrameBuscaFuncionariosVisible = false;

                await Navigation.PushAsync(new Views.Funcionarios());
            }
        }

        /// <summary>
        /// Stop only raises cancelaemissaorelatorio and hides the wait indicators. The running
        /// report stops when it next checks the flag. GerarRelatorioResumidodeJornadas checks it
        /// once per employee, so the current employee's days are still processed. The flag also
        /// suppresses the success alert at the end of GerarrelatorioEnderecoempaginaweb.
        /// </summary>
        private void CmdStop_Clicked(object sender, EventArgs e)
        {
            DependencyService.Get<IMessage>().ShortAlert("Cancelamento Solicitado!");
            cancelaemissaorelatorio = true;
            ImgStop.IsVisible = false;
            Imgaguardando.IsVisible = false;
            Lblaguarde.Text = "";
        }

        /// <summary>
        /// Closes the search frame and brings back the frame with the selected employee's data. The
        /// two frames are always toggled as a pair.
        /// </summary>
        private void CmdFecharLocaliza_Clicked(object sender, EventArgs e)
        {
            _viewModel.FrameBuscaFuncionariosVisible = false;
            _viewModel.FrameDadosFuncionarioVisible = true;
        }

        private void TxtBuscaFuncionarios_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Searches only for numeric text or for more than three characters. For example, "7"
            // searches, "Ana" clears the list and "Anab" searches. The numeric test trims the
            // text, but the length is counted on the untrimmed text.
            if (FuncoesXm.IsNumeric(TxtBuscaFuncionarios.Text.Trim()) || TxtBuscaFuncionarios.Text.Length > 3)
            {
                _viewModel.ListaItemsFuncionarios = FuncoesXm.CarregaListaFuncionarioscomBusca(TxtBuscaFuncionarios.Text, false);
            }
            else
            {
                // Setting the list to null empties the search results instead of leaving the last
                // search on screen.
                _viewModel.ListaItemsFuncionarios = null;
            }
        }

        // Enter no campo de busca: busca com o texto que houver, mesmo curto
        private void TxtBuscaFuncionarios_Completed(object sender, EventArgs e)
        {
            _viewModel.ListaItemsFuncionarios = FuncoesXm.CarregaListaFuncionarioscomBusca(TxtBuscaFuncionarios.Text, false);
        }

        private void TxtCodFuncionario_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The photo is cleared before anything else, so it never stays from the previous
            // employee while a new code is typed, even when the new text turns out not to be a
            // code.
            _viewModel.CaminhoFoto = null;
            string newtext = e.NewTextValue;
            // Empty or non-numeric text returns here with the name and
            // App.Globais.codigofuncionario left as they were. Only the photo has been cleared.
            if (newtext == null || newtext == "" || !FuncoesXm.IsNumeric(newtext)) return;

            List<ItemFuncionarios> listadados = new List<ItemFuncionarios>();
            try
            {
                // Premium accounts read the employee from the server connection in
                // ConexaoClienteCrypt. Other accounts use the offline database identified by the
                // company CNPJ.
                if (App.Globais.Premium)
                {
                    listadados = classebuscafuncionarios.RetornaDadosFuncionarios(Convert.ToInt32(newtext), "", "", "", false, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                }
                else
                {
                    listadados = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(Convert.ToInt32(newtext), "", "", 0, false, App.Globais.ConexaoClienteCNPJ);
                }
            }
            catch (Exception erro)
            {
                // On failure the alert shows the exception text. listadados is still the empty
                // list created above, so the code falls through to the branch that resets the
                // employee.
                DependencyService.Get<IMessage>().ShortAlert(erro.Message);
            }

            if (listadados != null && listadados.Count > 0)
            {
                _viewModel.NomeFuncionario = listadados[0].nome;
                // carregando is held true while ChkUnico is ticked from code. That way
                // ChkUnico_CheckedChanged does not swap to the search frame for a check the user
                // did not make.
                carregando = true;
                ChkUnico.IsChecked = true;
                carregando = false;
                // An inactive employee is still selected, but " (INATIVO)" is appended to the name
                // that is shown.
                if (listadados[0].ativo == false) _viewModel.NomeFuncionario = _viewModel.NomeFuncionario + " (INATIVO)";
                App.Globais.codigofuncionario = listadados[0].codigo;

                // The CNPJ is reduced to its digits and letters by removing ".", "-", "/" and "\".
                // For example, "12.345/6-7" becomes "1234567".
                string cnpj = App.Globais.ConexaoClienteCNPJ.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\\", "").Trim();
                // The photo URL is CaminhoWebFotos + CNPJ + "_" + code + "_capa.jpg". With the
                // example above and employee 15, the file name is "1234567_15_capa.jpg".
                _viewModel.CaminhoFoto = new Uri(App.Globais.CaminhoWebFotos + cnpj + "_" + Convert.ToString(App.Globais.codigofuncionario) + "_capa.jpg");

                _viewModel.FrameBuscaFuncionariosVisible = false;
                _viewModel.FrameDadosFuncionarioVisible = true;
            }
            else
            {
                // When no employee matches, the global code goes back to 0 and the name is
                // blanked, so no earlier employee stays selected.
                App.Globais.codigofuncionario = 0;
                _viewModel.NomeFuncionario = "";
            }
        }

        /// <summary>
        /// The company combo is filled only the first time the box is ticked, while it has no
        /// items. Later ticks just show the frame again and focus the combo.
        /// </summary>
        private void ChkEmpresa_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (ChkEmpresa.IsChecked)
            {
                if (ComboEmpresas.Items.Count == 0) FuncoesXm.CarregaComboEmpresas(ComboEmpresas, true, true);
                FrameSelecionaEmpresa.IsVisible = true;
                ComboEmpresas.Focus();
            }
            else
            {
                FrameSelecionaEmpresa.IsVisible = false;
            }
        }

        /// <summary>
        /// Ticking "single employee" by hand swaps the data frame for the search frame. Unticking
        /// changes nothing, and ticks made while carregando is true are ignored.
        /// </summary>
        private void ChkUnico_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (ChkUnico.IsChecked && !carregando)
            {
                _viewModel.FrameDadosFuncionarioVisible = false;
                _viewModel.FrameBuscaFuncionariosVisible = true;
            }
        }

        #endregion

        #region Relatório de endereços (mapa e foto)

        /// <summary>
        /// Relatório de localização e foto das marcações no período da tela, dos funcionários
        /// escolhidos. Sem compartilhar, abre o relatório no visualizador; ao compartilhar, manda-o
        /// por CompartilharRelatorioAsync (pelo servidor FTP quando salvaservidorftp).
        /// </summary>
        public async Task GerarrelatorioEnderecoempaginaweb(bool compartilhar, bool salvaservidorftp)
        {
            // A Premium account without a server connection string cannot query employees, so the
            // report stops before anything is shown.
            if (App.Globais.Premium && App.Globais.ConexaoClienteCrypt == "")
            {
                DependencyService.Get<IMessage>().ShortAlert("Requer Autenticação da Empresa");
                return;
            }

            // Each ticked option replaces the list in this order: all, chosen list, single,
            // company. If more than one is ticked, the last one in that order decides.
            List<ItemFuncionarios> ListaFuncionariosSelecionados = new List<ItemFuncionarios>();
            if (ChkTodos.IsChecked) ListaFuncionariosSelecionados = classebuscafuncionarios.RetornaDadosFuncionarios(0, "", "", "", true, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            if (ChkSelecionarLista.IsChecked) ListaFuncionariosSelecionados = CarregaFuncionariosSelecionados();
            if (ChkUnico.IsChecked)
            {
                // A single-employee report with no code typed stops here, before the wait
                // indicators are turned on.
                if (TxtCodFuncionario.Text == null || TxtCodFuncionario.Text == "")
                {
                    DependencyService.Get<IMessage>().ShortAlert(_viewModel.SELECIONEOFUNCIONARIOUNICO);
                    return;
                }
                if (App.Globais.Premium) ListaFuncionariosSelecionados = classebuscafuncionarios.RetornaDadosFuncionarios(Convert.ToInt32(TxtCodFuncionario.Text), "", "", "", true, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                else ListaFuncionariosSelecionados = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(Convert.ToInt32(TxtCodFuncionario.Text), "", "", 0, false, App.Globais.ConexaoClienteCNPJ);
            }
            if (ChkEmpresa.IsChecked)
            {
                // When the combo shows "TODAS AS EMPRESAS", has nothing selected or can't be
                // parsed, the code is 0 and is passed as it is to the employee queries below.
                int codigoempresa = RetornaCodigoEmpresaSelecionada();
                if (App.Globais.Premium) ListaFuncionariosSelecionados = classebuscafuncionarios.RetornaDadosFuncionarios(0, "", "", "", true, codigoempresa, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                else ListaFuncionariosSelecionados = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(0, "", "", codigoempresa, false, App.Globais.ConexaoClienteCNPJ);
            }

            // An empty selection only hides the stop button. The wait image and label have not
            // been shown yet at this point.
            if (ListaFuncionariosSelecionados == null || ListaFuncionariosSelecionados.Count == 0)
            {
                DependencyService.Get<IMessage>().ShortAlert("Não há funcionários com critério escolhido!");
                ImgStop.IsVisible = false;
                return;
            }

            // The flag is cleared before generating, so a cancellation from an earlier run does
            // not stop this one at once.
            cancelaemissaorelatorio = false;
            Imgaguardando.IsVisible = true;
            Lblaguarde.IsVisible = true;
            Lblaguarde.Text = "Lendo dados Iniciais...";

            // The result is read like the other reports' results: three entries with the HTML page
            // at index 2.
            List<string> listaretorno = await GerarRelatorioEnderecoPorFuncionarioAsync(ListaFuncionariosSelecionados, TxtDataInicio.Date, TxtDataFim.Date);

            // Fewer than three entries means no page came back. A one-entry status list, like the
            // "NAOSELECIONADO" or "CANCELADA!" that GerarRelatorioResumidodeJornadas returns, ends
            // here with the indicators reset.
            if (listaretorno.Count < 3)
            {
                DependencyService.Get<IMessage>().ShortAlert("Não há funcionários com critério escolhido!");
                ImgStop.IsVisible = false;
                Imgaguardando.IsVisible = false;
                Lblaguarde.Text = "";
                return;
            }

            string relatoriogeral = listaretorno[2];

            if (compartilhar)
            {
                await CompartilharRelatorioAsync(relatoriogeral, salvaservidorftp);
            }
            else
            {
                // The viewer takes the page from App.Globais, so PaginaemHTML and TipoPagina must
                // be set before navigating.
                App.Globais.PaginaemHTML = relatoriogeral;
                App.Globais.TipoPagina = 0;
                var navpage = new FuncoesAi();
                await navpage.NavegarParaPaginaVisualizaemNavegador(new VisualizaemNavegadorModel(), false);
            }

            Imgaguardando.IsVisible = false;
            // After a cancellation the indicators are still reset, but the success alert is
            // skipped.
            if (!cancelaemissaorelatorio) DependencyService.Get<IMessage>().ShortAlert("Relatório emitido com sucesso!");
            ImgStop.IsVisible = false;
            Lblaguarde.Text = "";
        }

        // Código da empresa escolhida no ComboEmpresas ("NOME - código"); 0 quando são todas
        private int RetornaCodigoEmpresaSelecionada()
        {
            // Reads the code after the first dash of the selected text. For "MATRIZ - 12", the
            // dash is at index 7, the rest " 12" trims to "12" and the result is 12. For "ABC-DEF
            // - 3", the text after the first dash is "DEF - 3", which is not numeric, so the
            // result is 0.
            if (ComboEmpresas.SelectedItem == null) return 0;
            string item = ComboEmpresas.SelectedItem.ToString();
            if (item.IndexOf("TODAS AS EMPRESAS") >= 0) return 0;
            int traco = item.IndexOf("-");
            if (traco < 0) return 0;
            string codigo = item.Substring(traco + 1).Trim();
            return FuncoesXm.IsNumeric(codigo) ? Convert.ToInt32(codigo) : 0;
        }

        #endregion

        #region Resumo de jornadas e linha do espelho de ponto

        /// <summary>
        /// Linha do dia do espelho de ponto (data, dia da semana e as marcações de quatro em
        /// quatro), ou a situação do dia (FERIADO, FOLGA, FALTA, férias...). Soma o tempo
        /// trabalhado do dia em somadodia. É o cálculo de RetornaLinhaDoDiaRelatorioHorasExtrasDiario
        /// sem a classificação em horas extras e devedoras.
        /// </summary>
        public string Retornalinhadodiarelatorioconvencionalnalista(DateTime dataMarcada, int codigofuncionario, string ch, List<string> listadadosinseridosdofuncionario, bool dataferiado, List<ItemHorarios> listahorarioscompleta, List<ItemDesconsiderado> listamarcacoesdesconsideradasnoperiodo, int codpreassinalado, List<ItemPreAssinalados> listapreassinaladototal, bool diaferias, bool adicionalNoturno, string inicionoturno, string fimnoturno, bool bancodehoras, List<ItemBancodeHoras> listabancodehorasfuncionario, List<ItemFerias> listadadosferiascompleta)
        {
            // Delegates to RetornaLinhaDoDiaRelatorioHorasExtrasDiario with no report options,
            // font size 0 and true as the last argument. The returned line is passed back
            // unchanged.
            return RetornaLinhaDoDiaRelatorioHorasExtrasDiario(dataMarcada, null, codigofuncionario, ch, listadadosinseridosdofuncionario, dataferiado, listahorarioscompleta, listamarcacoesdesconsideradasnoperiodo, codpreassinalado, listapreassinaladototal, diaferias, adicionalNoturno, inicionoturno, fimnoturno, bancodehoras, listabancodehorasfuncionario, listadadosferiascompleta, 0, true);
        }

        /// <summary>
        /// Resumo de jornadas do período: uma linha por funcionário com dias trabalhados, faltas,
        /// horas previstas pela carga horária, horas trabalhadas, horas extras e horas devedoras.
        /// Devolve, como os outros relatórios, "01", o nome do aplicativo e a página HTML.
        /// </summary>
        public async Task<List<string>> GerarRelatorioResumidodeJornadas(OpcoesRelatorioObj relatorio, int codempresaselecionada)
        {
            int tipobasedados = relatorio.tipobasedados;
            string ConexaoClienteCrypt = relatorio.ConexaoClienteCrypt;
            DateTime datainicio = relatorio.datainicio;
            DateTime datafim = relatorio.datafim;
            // Report fonts are two steps smaller than the size chosen in the options. The title
            // and the period line add 4 and 2 back.
            double tamanhofontepadrao = relatorio.tamanhofonte - 2;
            List<ItemFuncionarios> listadadosfuncionariosselecionados = relatorio.listafuncionarios;
            List<string> listarelatorios = new List<string>();

            // A single "NAOSELECIONADO" entry is returned instead of the usual three. Callers that
            // check for three entries treat it as "no report".
            if (listadadosfuncionariosselecionados == null || listadadosfuncionariosselecionados.Count == 0)
            {
                listarelatorios.Add("NAOSELECIONADO");
                return listarelatorios;
            }

            // All employees are loaded once so each selected employee's current data can be looked
            // up in memory, together with the company list for the header.
            List<ItemFuncionarios> listadadosfuncionariostmp = classebuscafuncionarios.RetornaDadosFuncionarios(0, "", "", "", true, 0, tipobasedados, ConexaoClienteCrypt);
            List<ItemEmpresas> listadadosempresas = classebuscaempresas.RetornaDadosEmpresas(0, false, tipobasedados, ConexaoClienteCrypt);

            Lblaguarde.Text = _viewModel.HORARIOSEESCALAS;
            // RotateTo animates to an absolute angle. Rotation goes back to 0 after each turn so
            // the next RotateTo(360) spins again instead of staying put. Each await also gives the
            // label time to show the new stage.
            await Imgaguardando.RotateTo(360, 2000);
            Imgaguardando.Rotation = 0;

            // Everything the day calculation needs for the whole period is read once here. The
            // employee loop then filters these lists in memory rather than querying per day.
            List<string> listadadosinseridos = classebuscainseridos.Retornalistainseridosnoperiodo(datainicio, datafim, tipobasedados, ConexaoClienteCrypt);
            List<ItemDesconsiderado> listamarcacoesdesconsideradasperiodo = classebuscadesconsiderados.Retornalistadesconsideradosnoperiodo(0, datainicio, datafim, tipobasedados, ConexaoClienteCrypt);
            List<ItemFeriados> listaferiadosdoperido = classebuscaFeriados.RetornaDadosFeriados(0, tipobasedados, ConexaoClienteCrypt);
            List<ItemFerias> listaferiascompleta = classebuscaFerias.Retornadadosferias(0, "", tipobasedados, ConexaoClienteCrypt);
            List<ItemPreAssinalados> listapreassinalados = classebuscaassinalados.RetornaDadoPreassinalados(0, tipobasedados, ConexaoClienteCrypt);
            List<ItemCargaporMes> listachcompletacargashorarias = classebuscaCargapormes.RetornaDadosCargaporMes(0, "", "", tipobasedados, ConexaoClienteCrypt);
            List<ItemHorarios> listahorarioscompleta = classebuscahorarios.RetornaDadosHorarios(0, "", tipobasedados, ConexaoClienteCrypt);
            List<ItemJustificativas> listaapresentacoescompleta = classebuscaapresentacoes.Retornadadosapresentacoes(0, tipobasedados, ConexaoClienteCrypt);
            // The bank-of-hours flag is passed as false, so an empty list is enough for the day
            // calculation.
            List<ItemBancodeHoras> listabancodehorasvazia = new List<ItemBancodeHoras>();

            Lblaguarde.Text = _viewModel.GERANDORELATORIO;
            await Imgaguardando.RotateTo(360, 2000);
            Imgaguardando.Rotation = 0;

            StringBuilder paginahtml = new StringBuilder();
            paginahtml.Append("<!DOCTYPE html><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"><html><body>");
            paginahtml.Append("<style>table { border-collapse: collapse; width: 100%; } th, td { text-align: left; padding: 4px; border: 1px solid black; }</style>");

            // Without a specific company (0 or less), the header shows company 1.
            int codigoempresacabecalho = codempresaselecionada > 0 ? codempresaselecionada : 1;
            paginahtml.Append("<div><p style=\"line-height: 10px\">").Append(FuncoesXm.Retornacabecalhoempresanalistaempresas(codigoempresacabecalho, listadadosempresas, true)).Append("</p></div>");
            paginahtml.Append(linhahtml);
            // With tamanhofonte 5, the base size is 3, the title uses 5 + 4 - 2 = 7 and the period
            // line uses 5. These are values of the HTML font size attribute.
            paginahtml.Append("<center><b><font size=\"" + (tamanhofontepadrao + 4) + "\" color=\"blue\">" + TradutorViewModel.RESUMODEJORNADAS + "</font></b><br></center>");
            paginahtml.Append("<font size=\"" + (tamanhofontepadrao + 2) + "\" color=\"black\">" + _viewModel.PERIODO + ": " + datainicio.ToString("dd/MM/yyyy") + " -> " + datafim.ToString("dd/MM/yyyy") + "</font>");
            paginahtml.Append(linhahtml);
            paginahtml.Append("<table><tr><th>Código</th><th>" + _viewModel.FUNCIONARIO + "</th><th>Dias Trabalhados</th><th>Faltas</th><th>Horas Previstas</th><th>Horas Trabalhadas</th><th>Horas Extras</th><th>Horas Devedoras</th></tr>");

            // Both ends of the period count. For the 1st to the 3rd, the difference is 2 days,
            // plus 1 gives 3 days. A period ending before it starts gives 0 or less, so the day
            // loop does not run and every row shows zeros.
            int qtdedias = (datafim.Date - datainicio.Date).Days + 1;

            foreach (ItemFuncionarios funcionarioselecionado in listadadosfuncionariosselecionados)
            {
                // Cancellation is checked once per employee. The partial page is discarded and
                // only "CANCELADA!" is returned.
                if (cancelaemissaorelatorio)
                {
                    listarelatorios.Clear();
                    listarelatorios.Add("CANCELADA!");
                    return listarelatorios;
                }

                int codigofuncionario = funcionarioselecionado.codigo;
                // If the employee is not found in the full list, the selected item's own data is
                // used.
                ItemFuncionarios dadosfuncionario = FuncoesXm.Retornadadosfuncionarionalista(codigofuncionario, listadadosfuncionariostmp) ?? funcionarioselecionado;

                string cargahorariatexto = dadosfuncionario.cargahoraria;
                // An empty or non-numeric workload is treated as 0 so the conversion below does
                // not fail on it.
                if (cargahorariatexto == null || cargahorariatexto == "" || !FuncoesXm.IsNumeric(cargahorariatexto)) cargahorariatexto = "0";
                int cargahoraria = Convert.ToInt32(cargahorariatexto);

                Lblaguarde.Text = "Funcionário: " + codigofuncionario + " - " + dadosfuncionario.nome;
                await Imgaguardando.RotateTo(360, 2000);
                Imgaguardando.Rotation = 0;

                List<string> dadosinseridos = FuncoesXm.Retornadadosinseridosdofuncionarionalista(listadadosinseridos, codigofuncionario);
                // Only justifications flagged marcacoesefetuadas are kept. Days they cover are
                // skipped entirely below, so they count toward no total or column.
                List<ItemJustificativas> apresentacoesabonadas = FuncoesXm.Retornaapresentacoesdofuncionarionalistaapresentacoes(codigofuncionario, listaapresentacoescompleta).Where(a => a.marcacoesefetuadas).ToList();

                // These page fields are only read when the employee's row is written, after the
                // day loop. Whatever the day calls add to them must start from zero for each
                // employee.
                totalizadorfinal[0] = "00:00:00";
                totalizadorfinal[14] = "00:00:00";
                totalizadorfinal[23] = "00:00:00";
                totalizadorHEConvencional = "00:00:00";
                totalizadorHoras_Devedoras = "00:00:00";
                somaperiodo = "00:00:00";
                somatotalasertrabalhada = "00:00:00";
                diasfalta = 0;
                totaldiasmarcado = 0;
                string horastrabalhadas = "00:00:00";

                for (int i = 0; i < qtdedias; i++)
                {
                    DateTime dia = datainicio.Date.AddDays(i);
                    // A day covered by a kept justification is left out before any calculation is
                    // done for it.
                    if (FuncoesXm.Verificasedatapossuiapresentacaoabonada(dia, apresentacoesabonadas)) continue;

                    string ch = FuncoesXm.Retornachdodianalista(dia, cargahoraria, listachcompletacargashorarias);
                    bool feriado = FuncoesXm.Verificasedataeferiadonalista(dia, listaferiadosdoperido);
                    bool ferias = FuncoesXm.VerificasedataeFERIASnalista(dia.ToString("dd/MM/yyyy"), listaferiascompleta, codigofuncionario);

                    // somadodia is zeroed before each day, so the test below sees only that day's
                    // worked time.
                    somadodia = "00:00:00";
                    somatotalasertrabalhada = "00:00:00"; // dia sem carga horária (folga): nada previsto
                    // The returned line is not used. Only the values this call leaves in
                    // somadodia, the totals and the day counters feed the summary row.
                    RetornaLinhaDoDiaRelatorioHorasExtrasDiario(dia, relatorio, codigofuncionario, ch, dadosinseridos, feriado, listahorarioscompleta, listamarcacoesdesconsideradasperiodo, dadosfuncionario.preassinalado, listapreassinalados, ferias, relatorio.adicionalnoturno, relatorio.inicionoturno, relatorio.fimnoturno, false, listabancodehorasvazia, listaferiascompleta, tamanhofontepadrao);

                    // Days with no worked time add nothing. Each worked day is added to the
                    // employee's running total.
                    if (somadodia != "00:00:00")
                    {
                        horastrabalhadas = FuncoesXm.Somahoras(horastrabalhadas, somadodia);
                        // Whenever the running sum contains a dot, it is passed through
                        // Convertetempototalemhoras before the next day is added to it.
                        if (horastrabalhadas.IndexOf(".") > 0) horastrabalhadas = FuncoesXm.Convertetempototalemhoras(horastrabalhadas);
                    }
                }

                // Planned hours come from totalizadorfinal[0]. Extra and owed hours come from the
                // totals for the conventional overtime calculation.
                paginahtml.Append("<tr><td>" + codigofuncionario + "</td><td>" + dadosfuncionario.nome + "</td><td>" + totaldiasmarcado + "</td><td>" + diasfalta + "</td><td>"
                    + totalizadorfinal[0] + "</td><td>" + horastrabalhadas + "</td><td>" + totalizadorHEConvencional + "</td><td>" + totalizadorHoras_Devedoras + "</td></tr>");
            }

            paginahtml.Append("</table>");
            paginahtml.Append("<br><font face=\"Arial\"><font size=\"2\" color=\"blue\">Aplicativo: " + relatorio.nomeaplicativo + " v." + App.Globais.VersaoGeralApp + "</font>");
            paginahtml.Append("</body></html>");

            // The result has the same shape as the other reports: status "01", the application
            // name, then the page. GerarrelatorioEnderecoempaginaweb reads the page from index 2
            // of such a list.
            listarelatorios.Add("01");
            listarelatorios.Add(App.Globais.NomeAplicativo);
            listarelatorios.Add(paginahtml.ToString());
            return listarelatorios;
        }

        #endregion
    }
}
