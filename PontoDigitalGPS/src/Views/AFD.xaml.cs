/*
 * Imports an AFD time-clock file and saves its punch records for matched employees, then shows an
 * HTML summary. The file is picked by the user, or read through IFileService on UWP.
 * IMPORTAR_Arquivo_AFD loads the employee list and the punches already saved for the picker date
 * range, then passes each line to TratarLinha, which dispatches on the character at index 9 and on
 * padraoAFD. The static fields carry state through that loop: the header can rewrite the period,
 * padraoAFD and SerialRep; the handlers append to Resumo_Importacao and contadormarcacoes; and
 * cancelaemissao stops the loop. Enviar_Mensagem_Visualizacao renders the collected summary as a
 * page.
 */
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ViewModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.Json;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AFD : ContentPage
    {
        /// <summary>
        /// Collects HTML fragments, each joined with &lt;br&gt;, from every handled line; it is
        /// shown as a page at the end and reset on each import click.
        /// </summary>
        public static string Resumo_Importacao = "";
        /// <summary>
        /// Filled from the header's 17-character field and appended to "REP" as the reason saved
        /// with each punch; if no header is handled it stays empty and the reason is just "REP".
        /// </summary>
        public static string SerialRep = "";
        /// <summary>
        /// Set only by the header handler when no company is registered; both read loops check it
        /// after each line and stop.
        /// </summary>
        public static bool cancelaemissao = false;
        /// <summary>
        /// Counts only punches whose save returned a positive value; printed with format "0#", so 7
        /// shows as "07" and 123 as "123".
        /// </summary>
        public static int contadormarcacoes = 0;
        /// <summary>
        /// Period filter for punch records: starts as the picker range and is replaced by the
        /// file's own period whenever a header line is handled.
        /// </summary>
        public static DateTime datainicioarquivo;
        public static DateTime datafimarquivo;
        /// <summary>
        /// Punches already in the database for the picker range, loaded once per import and only
        /// read afterwards.
        /// </summary>
        public static List<ItemInserido> ListadadosInseridos = new List<ItemInserido>();
        /// <summary>
        /// Employees matched by CPF or PIS; type 5 inclusions add to it so a second inclusion of
        /// the same CPF finds the new entry.
        /// </summary>
        public static List<ItemFuncionarios> ListaCompletaFuncionarios = new List<ItemFuncionarios>();

        /// <summary>
        /// Selects which line handlers run, "001" or "003"; written by the two checkboxes and by
        /// the header handler, and static, so it survives between imports and page instances.
        /// </summary>
        public static string padraoAFD = "001";

        public int CodigoEmpregador = 1;
        DadosInseridos dadosInseridos = new DadosInseridos();
        private readonly TradutorViewModel TradutorViewModel = new TradutorViewModel();

        public AFD()
        {
            InitializeComponent();

            // Default range runs from three months back to one month ahead of now.
            TxtDataInicio.Date = DateTime.Now.AddMonths(-3);
            TxtDataFim.Date = DateTime.Now.AddMonths(1);

            // Checking the box raises ChkPADRAO001_CheckedChanged, which sets padraoAFD to "001".
            ChkPADRAO001.IsChecked = true;
        }

        private void CmdImportarAFD_Clicked(object sender, EventArgs e)
        {
            // Per-run state is reset here; padraoAFD is not, and the two lists are reloaded inside
            // the import instead.
            CodigoEmpregador = 1;
            Resumo_Importacao = "";
            SerialRep = "";
            cancelaemissao = false;
            contadormarcacoes = 0;

            // IMPORTAR_Arquivo_AFD is async void and not awaited, so this handler returns once the
            // import reaches its first await.
            IMPORTAR_Arquivo_AFD();
        }

        async void IMPORTAR_Arquivo_AFD()
        {
            Lblaguarde.Text = TradutorViewModel.AGUARDE + Environment.NewLine + TradutorViewModel.CARREGANDODADOS;
            DadosFuncionarios listadadosfuncionarios = new DadosFuncionarios();
            // The employee list every punch handler matches against is loaded before any line is
            // read.
            ListaCompletaFuncionarios = listadadosfuncionarios.RetornaDadosFuncionarios(0, "", "", "", false, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

            datainicioarquivo = TxtDataInicio.Date; // Obtém a data a partir do DatePicker.
            // Example: an end date picked at midnight becomes 23:59:59 of that same day, so
            // punches on the last day pass the inclusive comparisons.
            datafimarquivo = TxtDataFim.Date.AddDays(1).AddSeconds(-1); // Obtém a data a partir do DatePicker e ajusta para o fim do dia.

            DadosInseridos dadosInseridos = new DadosInseridos();
            // Used only for duplicate detection, so saved punches outside the picker range are not
            // detected even if a header later widens the period.
            ListadadosInseridos = dadosInseridos.RetornaDadosInseridos_por_periodo(datainicioarquivo, datafimarquivo, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

            Lblaguarde.Text = TradutorViewModel.AGUARDE + Environment.NewLine + TradutorViewModel.IMPORTANDOARQUIVOELETRONICO;

            var plat = DeviceInfo.Platform;
            // Compares the platform's string form; on UWP the text comes from IFileService instead
            // of the file picker.
            if (plat.ToString() == "UWP") //for windows
            {
                // The whole text is read into memory and split into lines by StringReader; blank
                // lines reach TratarLinha and are skipped there.
                using (StringReader reader = new StringReader(await DependencyService.Get<IFileService>().ReadTextFromFile("")))
                {
                    string linha;
                    while ((linha = reader.ReadLine()) != null)
                    {
                        // Chame a função de tratamento de linha aqui
                        TratarLinha(linha, ListaCompletaFuncionarios, ChkCadastrarFuncionario.IsChecked, ChkEnviarEmail.IsChecked);
                        // Checked after every line, so the line that set the flag, the header, is
                        // the last one handled.
                        if (cancelaemissao == true)
                        {
                            Lblaguarde.Text = TradutorViewModel.OPERACAOCANCELADA;
                            DependencyService.Get<IMessage>().ShortAlert("Importação Cancelada!");
                            return;
                        }
                    }
                }

                Lblaguarde.Text = TradutorViewModel.IMPORTACAOCONCLUIDA;
                // Re-checks the box matching padraoAFD, which the header may have changed; that
                // box's CheckedChanged handler writes the same value back.
                if (padraoAFD == "001") { ChkPADRAO001.IsChecked = true; } else { ChkPADRAO003.IsChecked = true; }
                // The summary closes with the number of saved punches.
                Resumo_Importacao = Resumo_Importacao + "<br>" + TradutorViewModel.TOTALMARCACOESINCLUIDAS + " " + contadormarcacoes.ToString("0#");
                Enviar_Mensagem_Visualizacao(Resumo_Importacao);
            }
            else
            {
                //abrir buscador de arquivos
                var pickOptions = new PickOptions
                {
                    FileTypes = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
                        {
                            { DevicePlatform.iOS, new[] { "public.plain-text" } },
                            { DevicePlatform.Android, new[] { "text/plain" } },
                            { DevicePlatform.UWP, new[] { ".txt" } }
                        }),
                    PickerTitle = TradutorViewModel.IMPORTARAFD
                };
                // buscar arquivo
                var result = await FilePicker.PickAsync(pickOptions);

                // The picker was closed without a choice: nothing else happens, and the wait label
                // keeps its importing text.
                if (result == null)
                {
                    return;
                }
                // ler arquivo selecionado
                var filePath = result.FullPath;

                // Any parse error from TratarLinha in this branch, such as a line too short for a
                // Substring or a date that does not fit its format, lands in the catch below and
                // ends the import; punches saved before that line stay saved.
                try
                {
                    // Lemos o arquivo
                    string decodPath = CopiarArquivoPastaLocal(filePath);
                    // CopiarArquivoPastaLocal returns the exception message instead of a path when
                    // the copy fails, so this check then fails and the alert shows that message.
                    if (!System.IO.File.Exists(decodPath))
                    {
                        DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.NAOFOIPOSSIVELABRIRARQUIVO + " " + decodPath);
                        return;
                    }
                    // lendo o arquivo e fazendo o tratamento linha a linha
                    using (StreamReader reader = new StreamReader(decodPath, System.Text.Encoding.GetEncoding("ISO-8859-1"))) // o AFD é gravado em ISO-8859-1
                    {
                        string linha;
                        while ((linha = reader.ReadLine()) != null)
                        {
                            // Chame a função de tratamento de linha aqui
                            TratarLinha(linha, ListaCompletaFuncionarios, ChkCadastrarFuncionario.IsChecked, ChkEnviarEmail.IsChecked);
                            // The header sets this flag when no company exists; only an alert is
                            // shown here, while the summary page was already opened by the header
                            // handler.
                            if (cancelaemissao == true)
                            {
                                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.OPERACAOCANCELADA);
                                return;
                            }
                        }
                    }
                    Console.WriteLine("Leitura concluída com sucesso!");
                    // o resumo da importação é mostrado como no ramo do Windows
                    Lblaguarde.Text = TradutorViewModel.IMPORTACAOCONCLUIDA;
                    if (padraoAFD == "001") { ChkPADRAO001.IsChecked = true; } else { ChkPADRAO003.IsChecked = true; }
                    Resumo_Importacao = Resumo_Importacao + "<br>" + TradutorViewModel.TOTALMARCACOESINCLUIDAS + " " + contadormarcacoes.ToString("0#");
                    Enviar_Mensagem_Visualizacao(Resumo_Importacao);
                }
                catch (Exception ex)
                {
                    // The error is logged, written to the wait label and shown as a short alert;
                    // no summary page is opened.
                    Console.WriteLine("Ocorreu um erro: " + ex.Message);
                    Lblaguarde.Text = "Ocorreu um erro: " + ex.Message;
                    DependencyService.Get<IMessage>().ShortAlert("Ocorreu um erro: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Dispatches one line by record type, the character right after the nine-character NSR. A
        /// nonblank line shorter than ten characters makes Substring throw. In mode "001" only type
        /// 3 lines are handled; every other type needs padraoAFD to be "003".
        /// </summary>
        private static void TratarLinha(string linha, List<ItemFuncionarios> ListaCompletaFuncionarios, bool incluirnovosfuncionarios, bool enviaremailponto)
        {
            if (linha == null || linha.Trim() == "")
            {
                return; // Ignora linhas inválidas ou vazias
            }

            string campo1 = linha.Substring(0, 9); // NSR
            string campo2 = linha.Substring(9, 1); // Tipo de Registro

            // An NSR containing a lowercase x is treated as the signature line and copied,
            // HTML-encoded, into the summary instead of being dispatched.
            if (campo1.IndexOf("x") >= 0)
            {
                Resumo_Importacao = Resumo_Importacao + "HASH GERADO COM CERTIFICADO DIGITAL: " + WebUtility.HtmlEncode(linha) + "<br>";
                return;
            }

            switch (campo2)
            {
                case "1":
                    // The else pairs with the NSR test, not with the padraoAFD test. Under "003",
                    // an NSR of 999999999 goes to the trailer parser and any other type 1 line is
                    // read as the header; under "001", type 1 lines are ignored.
                    if (padraoAFD == "003")
                    if (campo1 != "999999999")
                    {
                        TratarLinha_Tipo1_Cabecalho(linha);
                    }
                    else
                    {
                        TratarRegistroTipo9_Trailer(linha);
                    }
                    break;
                case "2":
                    if (padraoAFD == "003")
                    TratarLinha_Tipo2_IdentificacaoEmpresadoRep(linha);
                    break;
                case "3":
                    // At most one of these two runs, since padraoAFD holds a single value and
                    // neither punch handler changes it.
                    if(padraoAFD=="001") { TratarLinha_Tipo3_MARCACAO_DE_PONTO_REPC_Padrao001(linha, ListaCompletaFuncionarios, enviaremailponto);}
                    if (padraoAFD == "003")
                        TratarLinha_Tipo3_MARCACAO_DE_PONTO_REPC(linha, ListaCompletaFuncionarios, enviaremailponto);
                    break;
                case "4":
                    if (padraoAFD == "003")
                        TratarRegistroTipo4_Alteracao_Relogio_REP(linha);
                    break;
                case "5":
                    if (padraoAFD == "003")
                        TratarRegistroTipo5_AlteracaoouExclusao_Funcionario(linha, ListaCompletaFuncionarios, incluirnovosfuncionarios);
                    break;
                case "6":
                    if (padraoAFD == "003")
                        TratarRegistroTipo6_EVENTOS(linha);
                    break;
                case "7":
                    if (padraoAFD == "003")
                        TratarRegistroTipo7_REP_P(linha, ListaCompletaFuncionarios);
                   
                    break;
                case "9":
                    if (padraoAFD == "003")
                        TratarRegistroTipo9_Trailer(linha);
                    break;
            }
        }

        /// <summary>
        /// Saves one layout 003 punch. It parses the date-time field, drops the punch if it falls
        /// outside the period, finds the employee by CPF, and saves unless an identical
        /// employee/date/minute entry was preloaded. Each unknown CPF is reported once in the
        /// summary.
        /// </summary>
        private static void TratarLinha_Tipo3_MARCACAO_DE_PONTO_REPC(string linha, List<ItemFuncionarios> ListaCompletaFuncionarios, bool enviaremailponto)
        {
            // Extrai os campos
            string campo1 = linha.Substring(0, 9);
            string campo2 = linha.Substring(9, 1);
            // The 24-character date-time field is parsed below with a literal 00 for seconds, so
            // any other seconds value throws FormatException.
            string campo3 = linha.Substring(10, 24); // Data e Hora da marcação
            string campo4 = linha.Substring(34, 12); // CPF
            string campo5 = linha.Substring(46, 4);

            // Converte a string no formato yyyy-MM-ddTHH:mm:ss-03:00
            string formatacampo3 = "yyyy-MM-ddTHH:mm:00zzz";

            // Converte a string no formato yyyy-MM-ddTHH:mm:ss-03:00
            DateTime dataHora = DateTime.ParseExact(campo3, formatacampo3, null);

            // The text carries an offset, so ParseExact has already converted dataHora to device
            // local time before this inclusive comparison at both ends.
            if (dataHora < datainicioarquivo || dataHora > datafimarquivo)
            {
                return; // Ignora registros fora do período
            }

            // Formata a data 04/02/2024
            string dataFormatada = dataHora.ToString("dd/MM/yyyy");
            // Formata a hora 10:35
            string horaFormatada = dataHora.ToString("HH:mm");

            ItemFuncionarios DadosFuncionario = new ItemFuncionarios();
            // Matched by the 12-character CPF field; RetornaDadosdoFuncionario_VIACPF strips
            // separators and ignores leading zeros.
            DadosFuncionario = RetornaDadosdoFuncionario_VIACPF(ListaCompletaFuncionarios, campo4);

            if (DadosFuncionario == null)
            {
                string msg = "CPF NÃO ENCONTRADO " + WebUtility.HtmlEncode(campo4) + "<br>";
                // IndexOf keeps each missing CPF listed once, however many of its punches appear.
                if (Resumo_Importacao.IndexOf(msg) < 0) { Resumo_Importacao = Resumo_Importacao + msg; }
                return;
            }


            int codigofuncionario = DadosFuncionario.codigo;
            if (DadosFuncionario.codigo == 505) { codigofuncionario = 505; }

            // Punches from type 3 are saved with direction code "3"; type 7 chooses its own code.
            string entradasaida = "3";
            // The check compares the dd/MM/yyyy and HH:mm strings, so two punches in the same
            // minute count as one.
            if (VerificaseMarcacaoExistenaLista(ListadadosInseridos, dataFormatada, horaFormatada, codigofuncionario) == false)
            {
                string motivogravacao = "REP" + SerialRep;
                DadosInseridos dadosInseridos = new DadosInseridos();
                int retorno = dadosInseridos.GravarPontoInserido(dataFormatada, horaFormatada, 0, codigofuncionario, motivogravacao, entradasaida, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

                // Only a positive return counts as saved; only then is the confirmation e-mail
                // attempted and the counter raised.
                if (retorno > 0)
                {
                    EnviaEmailConfirmacaoPONTOVIAREP(FuncoesXm.Retornadadosfuncionarionalista(codigofuncionario, ListaCompletaFuncionarios), dataFormatada, horaFormatada, motivogravacao, enviaremailponto);
                    contadormarcacoes++;
                }
            }
            else
            {
                // Every duplicate gets its own summary line, unlike missing CPFs.
                Resumo_Importacao = Resumo_Importacao + "<br>MARCAÇÃO JÁ INCLUÍDA: " + codigofuncionario + "|" + dataFormatada + "|" + horaFormatada;
            }
        }

        /// <summary>
        /// Sends a confirmation only when all three conditions hold: the caller's flag, the stored
        /// preference "habilitaenvioemail" equal to the string "True", and a nonblank email2. Both
        /// callers ignore the result.
        /// </summary>
        private static bool EnviaEmailConfirmacaoPONTOVIAREP(ItemFuncionarios listadadosfuncionario, string dataFormatada, string horaFormatada, string motivo, bool enviaremailponto)
        {
            if (enviaremailponto == false) { return false; }

            //manda e-mail se tem e se a configuração manda
            var config_enviaremail = Preferences.Get("habilitaenvioemail", string.Empty);

            if (listadadosfuncionario.email2.Trim() != "" && config_enviaremail == "True")
            {
                if (Utilitarios.Enviaremailconfimacaodeponto(listadadosfuncionario, dataFormatada, horaFormatada, motivo, false) == true)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Linear scan that matches the employee code and the date and time strings exactly. The
        /// list is loaded once before reading and nothing in this class adds to it, so two
        /// identical punches in one file both pass and reach GravarPontoInserido.
        /// </summary>
        private static bool VerificaseMarcacaoExistenaLista(List<ItemInserido> listaInseridos, string dataFormatada, string horaFormatada, int codigofuncionario)
        {
            if (listaInseridos == null) { return false; }

            for (int i = 0; i < listaInseridos.Count; i++)
            {
                // Verifica se o item atual na lista é igual a algum dos registros passados como parâmetro
                if (listaInseridos[i].codigofuncionario == codigofuncionario && listaInseridos[i].data == dataFormatada && listaInseridos[i].hora == horaFormatada)
                {
                    return true;
                }
            }
            return false;
        }

        // Método para retornar os dados do funcionário com base no CPF em uma lista
        private static ItemFuncionarios RetornaDadosdoFuncionario_VIACPF(List<ItemFuncionarios> ListaCompletaFuncionarios, string CPF_REP)
        {
            if (ListaCompletaFuncionarios == null) { return null; }

            // Dots, dashes and slashes are stripped and both sides are compared as Int64, so
            // "012345678901" matches "123.456.789-01". Entries with a blank or non-numeric CPF are
            // skipped. A non-numeric CPF_REP makes Convert.ToInt64 throw as soon as an entry
            // passes those checks. The first match wins.
            CPF_REP = CPF_REP.Replace(".", "").Replace("-", "").Replace("/", "").Trim();

            for (int i = 0; i < ListaCompletaFuncionarios.Count; i++)
            {
                var CPF_DB = ListaCompletaFuncionarios[i].cpf.Replace(".", "").Replace("-", "").Replace("/", "").Trim();

                if (CPF_DB.Trim() != "" && FuncoesXm.IsNumeric(CPF_DB) == true && Convert.ToInt64(CPF_REP) == Convert.ToInt64(CPF_DB))
                {
                    return ListaCompletaFuncionarios[i];
                }
            }
            // Se nenhum item com o ID especificado for encontrado, retorna null
            return null;
        }

        /// <summary>
        /// Slices the clock-adjustment fields and only logs them; a line shorter than 73 characters
        /// throws.
        /// </summary>
        private static void TratarRegistroTipo4_Alteracao_Relogio_REP(string linha)
        {
            string campo1 = linha.Substring(0, 9);
            string campo2 = linha.Substring(9, 1);
            string campo3 = linha.Substring(10, 24);
            string campo4 = linha.Substring(34, 24);
            string campo5 = linha.Substring(58, 11);
            string campo6 = linha.Substring(69, 4);

            Console.WriteLine("Campo 1: " + campo1);
            Console.WriteLine("Campo 2: " + campo2);
            Console.WriteLine("Campo 3: " + campo3);
            Console.WriteLine("Campo 4: " + campo4);
            Console.WriteLine("Campo 5: " + campo5);
            Console.WriteLine("Campo 6: " + campo6);

        }

        /// <summary>
        /// Follows the same flow as the layout 003 handler, but the date is eight characters
        /// (ddMMyyyy) at index 10, the time is four characters (HHmm) at index 18, and the employee
        /// is matched by the 12-character PIS at index 22. Example: time field "1845" joins the
        /// date and is stored as "18:45". With no offset in the text, the time is used as written.
        /// </summary>
        private static void TratarLinha_Tipo3_MARCACAO_DE_PONTO_REPC_Padrao001(string linha, List<ItemFuncionarios> ListaCompletaFuncionarios, bool enviaremailponto)
        {
            // Extrai os campos usando Substring
            string nsr = linha.Substring(0, 9);     // NSR - Campo 1 (9 dígitos)
            string tipo = linha.Substring(9, 1);    // Tipo de Registro - Campo 2 (1 dígito)
            string data = linha.Substring(10, 8);   // Data da Marcação - Campo 3 (14022021)
            string hora = linha.Substring(18, 4);   // Hora da Marcação - Campo 4 (1845)
            string pis = linha.Substring(22, 12);    // PIS - Campo 5

            // Converte a string no formato ddMMyyyyHHmm
            DateTime dataHora = DateTime.ParseExact(data + hora, "ddMMyyyyHHmm", null);

            if (dataHora < datainicioarquivo || dataHora > datafimarquivo)
            {
                return; // Ignora registros fora do período
            }

            // Formata a data 04/02/2024
            string dataFormatada = dataHora.ToString("dd/MM/yyyy");
            // Formata a hora 10:35
            string horaFormatada = dataHora.ToString("HH:mm");

            ItemFuncionarios DadosFuncionario = new ItemFuncionarios();
            DadosFuncionario = RetornaDadosdoFuncionario_VIAPIS(ListaCompletaFuncionarios, pis);

            if (DadosFuncionario == null)
            {
                // PIS messages start with <br> while CPF ones do not; IndexOf still keeps each one
                // unique.
                string msg = "<br>PIS NÃO ENCONTRADO: " + WebUtility.HtmlEncode(pis) + "<br>";
                if (Resumo_Importacao.IndexOf(msg) < 0) { Resumo_Importacao = Resumo_Importacao + msg; }
                return;
            }

            int codigofuncionario = DadosFuncionario.codigo;
            if (DadosFuncionario.codigo == 505) { codigofuncionario = 505; }

            string entradasaida = "3";
            if (VerificaseMarcacaoExistenaLista(ListadadosInseridos, dataFormatada, horaFormatada, codigofuncionario) == false)
            {
                string motivogravacao = "REP" + SerialRep;
                DadosInseridos dadosInseridos = new DadosInseridos();
                int retorno = dadosInseridos.GravarPontoInserido(dataFormatada, horaFormatada, 0, codigofuncionario, motivogravacao, entradasaida, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

                if (retorno > 0)
                {
                    EnviaEmailConfirmacaoPONTOVIAREP(FuncoesXm.Retornadadosfuncionarionalista(codigofuncionario, ListaCompletaFuncionarios), dataFormatada, horaFormatada, motivogravacao, enviaremailponto);
                    contadormarcacoes++;
                }
            }
            else
            {
                Resumo_Importacao = Resumo_Importacao + "<br>MARCAÇÃO JÁ INCLUÍDA: " + codigofuncionario + "|" + dataFormatada + "|" + horaFormatada;
            }
        }

        private static ItemFuncionarios RetornaDadosdoFuncionario_VIAPIS(List<ItemFuncionarios> ListaCompletaFuncionarios, string PIS_REP)
        {
            // Uses the same matching rules as the CPF lookup, applied to the PIS field: separators
            // stripped, Int64 comparison, blank or non-numeric entries skipped, first match
            // returned.
            if (ListaCompletaFuncionarios == null) { return null; }

            PIS_REP = PIS_REP.Replace(".", "").Replace("-", "").Replace("/", "").Trim();

            for (int i = 0; i < ListaCompletaFuncionarios.Count; i++)
            {
                var PIS_DB = ListaCompletaFuncionarios[i].PIS.Replace(".", "").Replace("-", "").Replace("/", "").Trim();

                if (PIS_DB.Trim() != "" && FuncoesXm.IsNumeric(PIS_DB) == true && Convert.ToInt64(PIS_REP) == Convert.ToInt64(PIS_DB))
                {
                    return ListaCompletaFuncionarios[i];
                }
            }
            // Se nenhum item com o ID especificado for encontrado, retorna null
            return null;
        }

        /// <summary>
        /// Slices the company identification fields but uses none of them; a line shorter than 331
        /// characters throws.
        /// </summary>
        private static void TratarLinha_Tipo2_IdentificacaoEmpresadoRep(string linha)
        {
            string campo1 = linha.Substring(0, 9);
            string campo2 = linha.Substring(9, 1);
            string campo3 = linha.Substring(10, 24);
            string campo4 = linha.Substring(34, 14);
            string campo5 = linha.Substring(48, 1);
            string campo6 = linha.Substring(49, 14);
            string campo7 = linha.Substring(63, 14);
            string campo8 = linha.Substring(77, 150);
            string campo9 = linha.Substring(227, 100);
            string campo12 = linha.Substring(327, 4);
        }

        /// <summary>
        /// Only logs the raw fields and the event description; nothing is saved.
        /// </summary>
        private static void TratarRegistroTipo6_EVENTOS(string linha)
        {
            string campo1 = linha.Substring(0, 9); // NSr (9 bytes)
            string campo2 = linha.Substring(9, 1); // tipo de registro (1 byte)
            string campo3 = linha.Substring(10, 24); // Data e Hora da ocorrência (24 bytes)
            string campo4 = linha.Substring(34, 2); // Tipo de Evento (2 bytes)

            Console.WriteLine("Campo 1: " + campo1);
            Console.WriteLine("Campo 2: " + campo2);
            Console.WriteLine("Campo 3: " + campo3);
            Console.WriteLine("Campo 4: " + campo4);

            // Mapeamento do tipo de evento
            string tipoEvento = MapearTipoEvento(campo4);
            Console.WriteLine("Tipo de Evento: " + tipoEvento);
        }

        /// <summary>
        /// Saves a REP-P annotation as a punch, with a direction code taken from the annotation
        /// type. Unlike type 3, this handler has no period filter, sends no e-mail and writes no
        /// summary line for duplicates.
        /// </summary>
        private static void TratarRegistroTipo7_REP_P(string linha, List<ItemFuncionarios> ListaCompletaFuncionarios)
        {
            // Campo 1 a 3 são igual ao registro Tipo 3
            string campo1 = linha.Substring(0, 9); // COE - Contador de ordenação de lançamentos
            string campo2 = linha.Substring(9, 1); // Tipo de Registro
            string campo3 = linha.Substring(10, 24); // yyyy-MM-ddTHH:mm:00zzz/ Data e Hora da marcação
            string campo4 = linha.Substring(34, 12); // CPF do Trabalhador (11 ou 14 dígitos formatado com 12)
            string campo5 = linha.Substring(46, 24);
            string campo7 = linha.Substring(70, 2); // tipo de Anotação (01 entrada, 03 saída, 04 algum tipo de bloqueio, 05 liberação de operação)
            string campo8 = linha.Substring(72, 1); // tipo de saida: 0(atividades) ou 1 (intervalo pré-assinalado)
            string campo9 = linha.Substring(73, 64); // Hash DAS

            //Converte a string no formato yyyy-MM-ddTHH:mm:ss-03:00
            string format = "yyyy-MM-ddTHH:mm:00zzz";
            // The same 24-character format as type 3, so seconds must be 00 and the result is in
            // device local time.
            DateTime dataHora = DateTime.ParseExact(campo3, format, null);

            // Formata a data 04/02/2024
            string dataFormatada = dataHora.ToString("dd/MM/yyyy");
            // Formata a hora 10:35
            string horaFormatada = dataHora.ToString("HH:mm");

            // The default "9" also stays for annotation types 04 and 05 and for any unlisted code,
            // so those records are saved too.
            string entradasaida = "9";
            switch (campo7)
            {
                case "01":
                    entradasaida = "9"; //9 entradas nao identificadas
                    break;
                case "03":
                    entradasaida = "2"; //2 saídas nao identificadas
                    // Example: campo7 "03" with campo8 "1" ends as "8"; with "0" it stays "2".
                    if (campo8 == "1") { entradasaida = "8"; } //8 saídas feitas durante o período pré-assinalado
                    break;
                case "04":
                    //esmo que ignore
                    break;
                case "05":
                    //esmo que ignore
                    break;
            }

            ItemFuncionarios DadosFuncionario = new ItemFuncionarios();
            DadosFuncionario = RetornaDadosdoFuncionario_VIACPF(ListaCompletaFuncionarios, campo4);

            if (DadosFuncionario == null)
            {
                string msg = "CPF NÃO ENCONTRADO " + WebUtility.HtmlEncode(campo4) + "<br>";
                if (Resumo_Importacao.IndexOf(msg) < 0) { Resumo_Importacao = Resumo_Importacao + msg; }
                return;
            }

            int codigofuncionario = DadosFuncionario.codigo;

            if (VerificaseMarcacaoExistenaLista(ListadadosInseridos, dataFormatada, horaFormatada, codigofuncionario) == false)
            {
                string motivogravacao = "REP" + SerialRep;
                DadosInseridos dadosInseridos = new DadosInseridos();
                int retorno = dadosInseridos.GravarPontoInserido(dataFormatada, horaFormatada, 0, codigofuncionario, motivogravacao, entradasaida, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

                if (retorno > 0)
                {
                    contadormarcacoes++;
                }
            }
        }

        /// <summary>
        /// Logs eight count fields sliced from offset 0 and, when the line is at least 163
        /// characters long, a 100-character signature from offset 64. Under "003" it is also
        /// reached from type 1 lines whose NSR is 999999999.
        /// </summary>
        private static void TratarRegistroTipo9_Trailer(string linha)
        {
            string campo1 = linha.Substring(0, 9); // Quantidade de registros tipos 2
            string campo2 = linha.Substring(9, 9); // Quantidade de registros tipos 3
            string campo3 = linha.Substring(18, 9); // Quantidade de registros tipos 4
            string campo4 = linha.Substring(27, 9); // Quantidade de registros tipos 5
            string campo5 = linha.Substring(36, 9); // Quantidade de registros tipos 6
            string campo6 = linha.Substring(45, 9); // Quantidade de registros tipos 7
            string campo7 = linha.Substring(54, 9); // Quantidade de registros tipos 8
            string campo8 = linha.Substring(63, 1); // Quantidade de registros tipo E

            Console.WriteLine("Campo 1: " + campo1);
            Console.WriteLine("Campo 2: " + campo2);
            Console.WriteLine("Campo 3: " + campo3);
            Console.WriteLine("Campo 4: " + campo4);
            Console.WriteLine("Campo 5: " + campo5);
            Console.WriteLine("Campo 6: " + campo6);
            Console.WriteLine("Campo 7: " + campo7);
            Console.WriteLine("Campo 8: " + campo8);
            if (linha.Length >= 163)
            {
                string campo9 = linha.Substring(64, 100); // Assinatura Digital
                Console.WriteLine("Assinatura Digital: " + campo9);
            }
        }

        /// <summary>
        /// Maps a two-digit event code to its description; an unknown or blank code gets the
        /// default text.
        /// </summary>
        private static string MapearTipoEvento(string codigoTipoEvento)
        {
            // Mapeamento de códigos de eventos para suas descrições
            switch (codigoTipoEvento)
            {
                case "01":
                    return "Abertura do REP por manutenção ou violação";
                case "02":
                    return "Retorno de energia";
                case "03":
                    return "Introdução de dispositivo externo de memória na Porta Fiscal";
                case "04":
                    return "Retirada de dispositivo externo de memória na Porta Fiscal";
                case "05":
                    return "Emissão da Relação Instantânea de Marcações";
                case "06":
                    return "Erro de impressão";
                case "07":
                    return "Disponibilidade de serviço";
                case "08":
                    return "Indisponibilidade de serviço";
                default:
                    return "Tipo de evento não reconhecido";
            }
        }

        /// <summary>
        /// Acts only on inclusions ("I"); alteration and exclusion records are sliced and dropped.
        /// A line shorter than 118 characters throws.
        /// </summary>
        private static void TratarRegistroTipo5_AlteracaoouExclusao_Funcionario(string linha, List<ItemFuncionarios> ListaCompletaFuncionarios, bool incluirnovosfuncionarios)
        {
            string campo1 = linha.Substring(0, 9); // N Seq (9 bytes)
            string campo2 = linha.Substring(9, 1); // tipo de registro (1 byte)
            string campo3 = linha.Substring(10, 24); // Data e Hora da ocorrência (24 bytes)
            string campo4 = linha.Substring(34, 1); // I - incluir A - Alterar E - Excluir (1 byte)
            string campo5 = linha.Substring(35, 12); // CPF do funcionário alterado (12 bytes)
            string campo6 = linha.Substring(47, 52); // Nome do Funcionario alterado (52 bytes)
            string campo7 = linha.Substring(99, 4); // codigo do funcionário alterado
            string campo8 = linha.Substring(103, 11);
            string campo9 = linha.Substring(114, 4);

            if (campo4 == "I")
            {
                ItemFuncionarios DadosFuncionario = new ItemFuncionarios();
                // The first character of the 12-character CPF field is dropped for the lookup,
                // while the record created below stores the full field.
                string cpfsemletra = campo5.Substring(1);
                DadosFuncionario = RetornaDadosdoFuncionario_VIACPF(ListaCompletaFuncionarios, cpfsemletra);
                if (DadosFuncionario == null)
                {
                    // With inclusion disabled, each unknown employee is reported once and nothing
                    // is saved.
                    if (incluirnovosfuncionarios == false)
                    {
                        string msg = "INCLUSÃO DESABILITADA! NOVO FUNCIONÁRIO ENCONTRADO: " + WebUtility.HtmlEncode(campo6) + " CPF: " + WebUtility.HtmlEncode(campo5) + "<br>";
                        if (Resumo_Importacao.IndexOf(msg) < 0) { Resumo_Importacao = Resumo_Importacao + msg; }
                        return;
                    }

                    // The new employee gets fixed defaults plus the name, external code and CPF
                    // taken from the line.
                    var dadosfuncionario = new Ponto_Digital_GPS.Models.ItemFuncionarios
                    {
                        nome = campo6.Trim(),
                        barras = "1",
                        codexterno = campo7.Trim(),
                        cargo = "",
                        codempresa = "1",
                        salario = "0,00",
                        datacadastro = DateTime.Now.ToString("dd/MM/yyyy"),
                        email = "",
                        he04 = false,
                        telefone = "",
                        obs = "CADASTRO AUTOMÁTICO IMPORTADO DE AFD",
                        cep = "00000-000",
                        setor = "",
                        tiposalario = 3,
                        ativo = true,
                        email2 = "",
                        cpf = campo5,
                    };

                    DadosFuncionarios dadosFuncionario = new DadosFuncionarios();
                    string RetornoGravacao = dadosFuncionario.Gravarfuncionarios(dadosfuncionario, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

                    // A numeric return is taken as the new code; any other return leaves the
                    // employee out of the list and adds no summary line.
                    if (FuncoesXm.IsNumeric(RetornoGravacao) == true)
                    {
                        string msg = "FUNCIONÁRIO CADASTRADO: " + WebUtility.HtmlEncode(campo6) + " CPF: " + WebUtility.HtmlEncode(campo5) + "<br>";
                        if (Resumo_Importacao.IndexOf(msg) < 0) { Resumo_Importacao = Resumo_Importacao + msg; }
                        dadosfuncionario.codigo = Convert.ToInt32(RetornoGravacao);
                        ListaCompletaFuncionarios.Add(dadosfuncionario); //após incluir o funcionario ele é adicionado na lista importada para não poder incluir novamente.
                    }
                }
            }

        }
        /// <summary>
        /// Reads the type 1 header. A line of at most 236 characters is read as layout 001 and
        /// switches padraoAFD to "001" for the rest of the file; a longer one is read as layout
        /// 003. Both paths set the period, SerialRep and summary lines, then check that at least
        /// one company exists.
        /// </summary>
        private static void TratarLinha_Tipo1_Cabecalho(string linha)
        {
            string campo1 = "";
            string campo2 = "";
            string campo3 = "";
            string campo4 = "";
            string campo5 = "";
            string campo6 = "";
            string formatodata = "yyyy-MM-dd";

            // The 001 branch reads up to index 231, so it needs 232 to 236 characters; the 003
            // branch needs at least 302.
            if (linha.Length <= 236)
            {
                Resumo_Importacao = Resumo_Importacao + "PADRÃO AFD LAYOUT 001<br>";
                string campo1_Tam9 = linha.Substring(0, 9);
                string campo2_Tam1 = linha.Substring(9, 1);
                campo1 = linha.Substring(10, 1);
                campo2 = linha.Substring(11, 14);
                string campo5_Tam12 = linha.Substring(25, 12);
                campo3 = linha.Substring(37, 150);
                campo4 = linha.Substring(187, 17);
                campo5 = linha.Substring(204, 8);
                campo6 = linha.Substring(212, 8);
                string campo9_Tam8 = linha.Substring(220, 8);
                string campo10_Tam4 = linha.Substring(228, 4);
                formatodata = "ddMMyyyy";

                // Only this branch writes padraoAFD; the 003 branch leaves it at "003", which it
                // must already be for this handler to run.
                padraoAFD = "001";
            }
            else
            {
                Resumo_Importacao = Resumo_Importacao + "PADRÃO AFD LAYOUT 003<br>";
                string campo1_Tam9 = linha.Substring(0, 9);
                string campo2_Tam1 = linha.Substring(9, 1);
                campo1 = linha.Substring(10, 1);
                campo2 = linha.Substring(11, 14);
                string campo5_Tam14 = linha.Substring(25, 14);
                campo3 = linha.Substring(39, 150);
                campo4 = linha.Substring(189, 17);
                campo5 = linha.Substring(206, 10);
                campo6 = linha.Substring(216, 10);
                string campo9 = linha.Substring(226, 24);
                string campo10 = linha.Substring(250, 3);
                string campo11 = linha.Substring(253, 1);
                string campo12 = linha.Substring(254, 14);
                string campo13 = linha.Substring(268, 30);
                string campo14 = linha.Substring(298, 4);
            }

            datainicioarquivo = DateTime.ParseExact(campo5, formatodata, null);
            // Replaces the picker range with the file's period; an end day parsed at midnight
            // becomes 23:59:59 of that day.
            datafimarquivo = DateTime.ParseExact(campo6, formatodata, null).AddDays(1).AddSeconds(-1); // até o fim do dia final

            Resumo_Importacao = Resumo_Importacao + "PERÍODO DA APURAÇÃO NO ARQUIVO: " + datainicioarquivo.ToString("dd/MM/yyy") + " ATÉ " + datafimarquivo.ToString("dd/MM/yyy") + "<br>";
            SerialRep = campo4;
            // A value containing "BR" is labelled as a REP-P registration and anything else as a
            // clock serial; either way it becomes SerialRep.
            if (campo4.IndexOf("BR") >= 0)
            {
                Resumo_Importacao = Resumo_Importacao + "REGISTRO NO INPI (REP-P): " + WebUtility.HtmlEncode(campo4) + "<br>";
            }
            else
            {
                Resumo_Importacao = Resumo_Importacao + "SERIAL DO REP: " + WebUtility.HtmlEncode(campo4) + "<br>";
            }

            Resumo_Importacao = Resumo_Importacao + "EMPREGADOR REGISTRADO NO REP: <br>";
            Resumo_Importacao = Resumo_Importacao + WebUtility.HtmlEncode(campo3) + "<br>";
            // Employer ID type 1 gets the CNPJ label and type 2 the CPF label; any other value
            // adds the number with no label.
            switch (campo1)
            {
                case "1":
                    Resumo_Importacao = Resumo_Importacao + "CNPJ: ";
                    break;
                case "2":
                    Resumo_Importacao = Resumo_Importacao + "CPF: ";
                    break;
            }
            Resumo_Importacao = Resumo_Importacao + WebUtility.HtmlEncode(campo2) + "<br>";

            //LER EMPRESA REGISTRADA NO REP
            DadosEmpresas dadosEmpresas = new DadosEmpresas();
            List<ItemEmpresas> listadadosempresas = new List<ItemEmpresas>();

            listadadosempresas = dadosEmpresas.RetornaDadosEmpresas(0, false, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            // With no company registered, the summary is shown at once and cancelaemissao is set,
            // so the read loop stops after this line.
            if (listadadosempresas == null || listadadosempresas.Count == 0)
            {
                Resumo_Importacao = Resumo_Importacao + "<br>EMPREGADOR NÃO CADASTRADO NO " + App.Globais.NomeAplicativo.ToUpper() + "<br>ABRA O CADASTRO DE EMPRESAS NA TELA PRINCIPAL";
                if (App.Globais.Premium == false) { Resumo_Importacao = Resumo_Importacao + "<br>FUNÇÃO DISPONÍVEL SOMENTE NO MODO PREMIUM"; }
                Enviar_Mensagem_Visualizacao(Resumo_Importacao);
                cancelaemissao = true;
                return;
            }
        }

        /// <summary>
        /// Wraps the fragments in a doctype and an empty head, stores them in globals read by the
        /// viewer page, and navigates there. It is async void, so callers continue without waiting
        /// for the navigation.
        /// </summary>
        private static async void Enviar_Mensagem_Visualizacao(string resumo_Importacao)
        {
            App.Globais.PaginaemHTML = "<!DOCTYPE html>" +
                    "<HEAD></HEAD>" +
                    resumo_Importacao;
            App.Globais.TipoPagina = 0;
            FuncoesAi funcoesAi = new FuncoesAi();
            VisualizaemNavegadorModel modeloineu = new VisualizaemNavegadorModel();
            await funcoesAi.NavegarParaPaginaVisualizaemNavegador(modeloineu, false);
        }

        private void CmdStop_Clicked(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Copies the picked file into the app data folder under its own name, replacing any file
        /// with that name, and returns the new path; on failure it returns the exception message
        /// instead.
        /// </summary>
        public static string CopiarArquivoPastaLocal(string origem)
        {
            // Obtém o diretório do aplicativo
            string appDirectory = FileSystem.AppDataDirectory;

            // Obtém o nome do arquivo do caminho de origem
            string fileName = Path.GetFileName(origem);

            // Combina o diretório do aplicativo com o nome do arquivo para formar o caminho de destino
            string destino = Path.Combine(appDirectory, fileName);

            try
            {
                // Verifica se o arquivo de destino já existe
                if (File.Exists(destino))
                {
                    // Exclui o arquivo de destino existente
                    File.Delete(destino);
                }

                // Copia o arquivo de origem para o destino, substituindo se já existir
                File.Copy(origem, destino, true);

                // destino is already rooted, so Path.Combine returns it unchanged.
                return Path.Combine(appDirectory, destino);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Opens the layout 001 help document in the browser.
        /// </summary>
        private async void CmdAjudaModoAFDPADRAO001_Clicked(object sender, EventArgs e)
        {
            string url = "https://www.suporte-ponto.example/ajuda/layout001portaria1510.pdf";
            await OpenBrowser(url);
        }

        /// <summary>
        /// Opens the URL in the system browser and ignores any failure.
        /// </summary>
        public async Task OpenBrowser(string url)
        {
            try
            {
                await Browser.OpenAsync(url);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens the layout 003 help document in the browser.
        /// </summary>
        private async void CmdAjudaModoAFDPADRAO003_Clicked(object sender, EventArgs e)
        {
            string url = "https://www.suporte-ponto.example/downloads/portaria671MTP.pdf";
            await OpenBrowser(url);
        }

        /// <summary>
        /// Runs on every change of this box, checked or unchecked, so the last box toggled sets
        /// padraoAFD whatever its new state.
        /// </summary>
        private void ChkPADRAO003_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            padraoAFD = "003";
        }

        /// <summary>
        /// Like the 003 handler, this runs on both checking and unchecking, and the last box
        /// toggled wins.
        /// </summary>
        private void ChkPADRAO001_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            padraoAFD = "001";
        }
    }
}
