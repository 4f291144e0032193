/*
 * Exercises the working-time screens: shifts, monthly schedules, holidays, vacations and
 * justifications. Each free-mode test starts from Inicia, which gives a new home with two
 * employees made through the employee screen. The test drives the pages by commands and checks the
 * rows with raw SQL on the local SQLite file through Sql<T>. Turno saves one shift from the main
 * menu, and shifts get four-digit codes in save order. The premium test first writes through the
 * data classes to a throwaway MariaDB base, then starts a host on a new home and checks that the
 * pages read those rows back.
 */
using System.IO;
using MySqlConnector;
using Ponto_Digital_GPS;
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Host;
using Ponto_Digital_GPS.Models;
using Xunit;

namespace PontoDigitalGPS.Tests
{
    /// <summary>Shifts, monthly schedule, holidays, vacations and justifications, from the host's start.</summary>
    [Collection("App.Globais")]
    public class JornadaTests
    {
        readonly StringWriter saida = new StringWriter();
        string home;
        HostSession host;

        /// <summary>A fresh phone in free mode, at the main menu, with two employees (Ana 1, Bruno 2).</summary>
        void Inicia()
        {
            home = Directory.CreateTempSubdirectory("ponto-jornada").FullName;
            System.Environment.SetEnvironmentVariable("PONTO_HOME", home);
            App.Globais.Premium = false;
            App.Globais.CodigoUsuarioLogado = 0;
            // JanelaCargaHoraria and codigobusca are reset so values left by another test do not
            // change how the schedule and search pages open.
            App.Globais.JanelaCargaHoraria = false;
            App.Globais.codigobusca = 0;
            host = HostSession.StartApp(saida);
            // The employees are saved in order, so the first gets code 1 and the second code 2; in
            // this list, card [0] is employee 2, as the tests below use it.
            Executa("tap CmdModogratis", "type Txtnomeusuario Joao", "tap CmdIniciarUsoGratis",
                "tap CmdFuncioarios", "tap Novo", "type TxtNome Ana Souza", "tap CMDSalvarFuncionario",
                "tap Novo", "type TxtNome Bruno Lima", "tap CMDSalvarFuncionario", "back");
        }

        string Depois(params string[] comandos)
        {
            // Slices the transcript at its earlier length so only these commands' output is
            // returned.
            int inicio = saida.ToString().Length;
            Executa(comandos);
            return saida.ToString().Substring(inicio);
        }

        void Executa(params string[] comandos) { foreach (var c in comandos) host.Run(c); }

        /// <summary>
        /// Opens the local file again for each query, so it sees what the app has written, and
        /// returns the first column of the first row.
        /// </summary>
        T Sql<T>(string sql)
        {
            using var con = new SQLite.SQLiteConnection(Path.Combine(home, "appdata", "cadastros00000000000000.db"));
            return con.ExecuteScalar<T>(sql);
        }

        /// <summary>
        /// From the main menu, sets the four times and the colour and saves; the shift takes the
        /// next code in the CH column.
        /// </summary>
        void Turno(string e1, string s1, string e2, string s2, string cor) =>
            Executa("tap CmdTurnos", $"time TxtEntrada01 {e1}", $"time TxtSaida01 {s1}", $"time TxtEntrada02 {e2}", $"time TxtSaida02 {s2}",
                "tap CmdEscolhaCor", $"type entrada {cor}", "tap CmdSalvarCH");

        [Fact]
        public void Turnos_sao_gravados_com_horarios_e_cor_listados_e_excluidos()
        {
            Inicia();
            Turno("07:00", "11:00", "12:00", "16:00", "#FF0000");
            Turno("22:00", "02:00", "03:00", "06:00", "#00FF00");
            // Row 1 of the list is the second shift, saved as 0002.
            var tela = Depois("tap CmdTurnos", "select ListaItemsHorarios 1", "show");
            Assert.Contains("CH SELECIONADO: 0002", tela);
            Assert.Contains("#LblEntrada01 Label \"22:00\"", tela);
            // Joining two columns into one string lets a single scalar check both the colour and
            // the code.
            Assert.Equal("#00FF00|0002", Sql<string>("SELECT cor || '|' || CH FROM ItemHorarios WHERE codigo = 2"));

            Assert.Contains("[toast] Turno Excluído com Sucesso!", Depois("tap CmdExcluirCH"));
            // group_concat over all rows giving only 0001 shows that the delete removed just the
            // selected shift.
            Assert.Equal("0001", Sql<string>("SELECT group_concat(CH) FROM ItemHorarios"));
        }

        [Fact]
        public void Escala_mensal_gerada_pelo_padrao_semanal_abre_pelo_menu_e_aceita_troca_de_um_dia()
        {
            Inicia();
            Turno("07:00", "11:00", "12:00", "16:00", "#FF0000");
            Turno("08:00", "12:00", "13:00", "17:00", "#00FF00");
            // Each weekday button takes the shift or day off chosen just before it: 0001 for
            // Monday to Wednesday, 0002 for Thursday and Friday, and the day off for Saturday.
            // Sunday is never set and comes out 0000, like the day off.
            Executa("tap CmdFuncioarios", "tap CargaHorariaFuncionarioTapped[0]",   // Bruno's card
                "select ListaItemsHorarios 0", "tap CmdBotaoSegunda", "tap CmdBotaoTerca", "tap CmdBotaoQuarta",
                "select ListaItemsHorarios 1", "tap CmdBotaoQuinta", "tap CmdBotaoSexta", "tap CmdFolga", "tap CmdBotaoSabado");

            // a mistake first: the end before the start makes no month
            Assert.DoesNotContain("Foram Geradas", Depois("date PickerDataInicial 01/03/2027", "date PickerDataFinal 01/12/2026", "tap CmdGerarEscala"));
            // The reversed period writes no month record at all.
            Assert.Equal(0, Sql<int>("SELECT count(*) FROM ItemCargaporMes"));

            // The period spans four calendar months, so four month records are written; the toast
            // shows the count with two digits.
            Assert.Contains("[toast] Foram Geradas 04 Escalas Mensais!", Depois("date PickerDataInicial 01/12/2026", "date PickerDataFinal 01/03/2027", "tap CmdGerarEscala"));
            // codigogerado is the two-digit month, the four-digit year and the schedule code, so
            // this code is the period's last month for schedule 1.
            Assert.Equal(1, Sql<int>("SELECT count(*) FROM ItemCargaporMes WHERE codigogerado = '0320271'"));   // the period's last month
            // The employee's cargahoraria column now holds schedule code 1, the link the schedule
            // pages follow.
            Assert.Equal("1", Sql<string>("SELECT cargahoraria FROM ItemFuncionarios WHERE codigo = 2"));
            // Tuesday 01/12 to Sunday 06/12: Thursday and Friday take their own shift
            Assert.Equal("0001,0001,0002,0002,0000,0000", Sql<string>("SELECT d01||','||d02||','||d03||','||d04||','||d05||','||d06 FROM ItemCargaporMes WHERE codigogerado = '1220261'"));

            // one day changed on the employee's card: Saturday 05/12 takes shift 0001
            Executa("tap CargaHorariaFuncionarioTapped[0]", "date PickerDataInicial 01/12/2026", "date PickerDataFinal 06/12/2026",
                "select ListaItemsHorarios 0", "select ListaItemsdadosCargaHoraria 4", "back");
            // Row 4 of the day list is the fifth day of the period shown, so the change lands in
            // column d05 of that month's record.
            Assert.Equal("0001", Sql<string>("SELECT d05 FROM ItemCargaporMes WHERE codigogerado = '1220261'"));

            // reopened from the main menu (free mode): the schedule is found and shown
            var tela = Depois("back", "tap CmdCargaHoraria", "date PickerDataInicial 01/12/2026", "date PickerDataFinal 06/12/2026", "show");
            Assert.DoesNotContain("Carga Horária não encontrada!", tela);
            // The schedule record is named after the employee it was generated for.
            Assert.Equal("CARGA HORARIA (Bruno Lima)", Sql<string>("SELECT nome FROM ItemCargaHoraria WHERE codigo = 1"));
            Assert.Contains("Label \"06/12/2026\"", tela);   // the period's final day
            // no shift can be chosen here: a tapped day keeps its shift
            Executa("select ListaItemsdadosCargaHoraria 0");
            Assert.Equal("0001", Sql<string>("SELECT d01 FROM ItemCargaporMes WHERE codigogerado = '1220261'"));
            // a period of three months shows the middle month from its record
            tela = Depois("date PickerDataFinal 01/02/2027", "show");
            Assert.Contains("Label \"15/01/2027\"", tela);
            Assert.DoesNotContain("AJUSTAR", tela);

            // the employee's card again opens the employee's own schedule, not the main menu's view
            Assert.Contains("Label \"Bruno Lima\"", Depois("back", "tap CmdFuncioarios", "tap CargaHorariaFuncionarioTapped[0]", "show"));
        }

        [Fact]
        public void Feriados_repetidos_ou_nao_sem_motivo_e_excluidos()
        {
            Inicia();
            // The first holiday repeats every year; the second is a single date whose reason is
            // cleared by typing nothing.
            Executa("tap CmdFeriado", "date TxtData 25/12/2026", "type TxtMotivo Natal", "toggle OPTSIM", "tap CmdSalvarFERIADO",
                "date TxtData 20/11/2026", "type TxtMotivo", "toggle OPTNAO", "tap CmdSalvarFERIADO");
            var tela = Depois("show");
            // The list shows a repeating holiday as day and month only, and a single one with its
            // year.
            Assert.Contains("Label \"25/12\"", tela);
            Assert.Contains("Label \"20/11/2026\"", tela);
            // Dates are stored as ddMMyyyy digits. An empty reason is saved as a fixed text, and a
            // false repetir is stored as 0.
            Assert.Equal("MOTIVO NÃO ESPECIFICADO|0", Sql<string>("SELECT motivo || '|' || repetir FROM ItemFeriados WHERE data = '20112026'"));

            Assert.Contains("[toast] Feriado excluído com Sucesso...", Depois("select ListaItemsFeriados 0", "tap CmdExcluirFERIADO"));
            // Deleting row 0 of the list leaves one holiday.
            Assert.Equal(1, Sql<int>("SELECT count(*) FROM ItemFeriados"));
        }

        [Fact]
        public void Ferias_sem_funcionario_avisa_individual_coletiva_por_setor_e_exclusao()
        {
            Inicia();
            // Sectors (tipo 5) are written directly through the data class, so the sector picker
            // on the vacation page has entries.
            new DadosSubCadastros().GravarSubCadastros(new ItemSubCadastros { tipo = 5, descricao = "ADMINISTRATIVO", valor = "", valor2 = "" }, App.Globais.tipobase, "", "0", "");
            new DadosSubCadastros().GravarSubCadastros(new ItemSubCadastros { tipo = 5, descricao = "VENDAS", valor = "", valor2 = "" }, App.Globais.tipobase, "", "0", "");
            Executa("tap CmdFuncioarios", "type Txtsetor[0] ADMINISTRATIVO", "tap SalvarFuncionarioTapped[0]", "back");   // Bruno in the first sector

            // No employee and a non-numeric code give two different toasts, and neither saves a
            // row.
            Assert.Contains("[toast] SELECIONE O FUNCIONÁRIO", Depois("tap CmdFerias", "tap CMDSalvarFerias"));
            Assert.Contains("[toast] SELECIONE UM FUNCIONÁRIO CADASTRADO", Depois("type TxtCodFuncionario xyz", "tap CMDSalvarFerias"));
            // Code 1 is a saved employee, so the individual vacation is stored.
            Assert.Contains("[toast] Férias cadastrada com sucesso!", Depois("type TxtCodFuncionario 1",
                "date CalendarioDataInicio 04/01/2027", "date CalendarioDataFim 23/01/2027", "tap CMDSalvarFerias"));
            // A collective leave for one sector reaches only employees in that sector, one here;
            // OptLicenca stores tipo 1, where the individual vacation above has 0.
            Assert.Contains("[toast] 01 Registros realizados com sucesso!", Depois("tap CmdFerias", "toggle OptColetiva", "pick ComboSetores ADMINISTRATIVO",
                "toggle OptLicenca", "date CalendarioDataInicio 10/02/2027", "date CalendarioDataFim 12/02/2027", "tap CMDSalvarFerias"));
            // Rows are joined as employee:start-end:type in code order, with dates as ddMMyyyy.
            Assert.Equal("1:04012027-23012027:0,2:10022027-12022027:1",
                Sql<string>("SELECT group_concat(codfuncionario || ':' || inicio || '-' || fim || ':' || tipo) FROM (SELECT * FROM ItemFerias ORDER BY codigo)"));

            // found by the search, opened on its card (Ferias.ModeloItemDados) with its dates, and deleted
            var cartao = Depois("tap CmdFerias", "tap Buscar", "type TxtBuscaFerias Bruno", "tap Selecionar[0]", "show");
            // The search by name finds the second employee's leave, and its card shows both dates.
            Assert.Contains("DatePicker 10/02/2027", cartao);
            Assert.Contains("DatePicker 12/02/2027", cartao);
            Assert.Contains("[toast] Período de Férias/Licença Excluído com Sucesso!", Depois("tap Excluir Cadastro"));
            // Deleting it leaves one vacation row.
            Assert.Equal(1, Sql<int>("SELECT count(*) FROM ItemFerias"));
        }

        [Fact]
        public void Justificativa_sem_funcionario_avisa_atestado_por_periodo_gravado_e_excluido()
        {
            Inicia();
            // Without an employee code, only the toast appears and nothing is saved.
            Assert.Contains("[toast] SELECIONE O FUNCIONÁRIO", Depois("tap CmdJustificativas", "tap CMDSalvarJustificativas"));
            // An atestado by period, with start and end dates and an observation; the card shown
            // afterwards uses the ATESTADO caption.
            var tela = Depois("type TxtCodFuncionario 1", "toggle OptAtestado", "toggle OptPeriodo",
                "date CalendarioDataInicio 07/12/2026", "date CalendarioDataFim 09/12/2026", "type TxtOBS Atestado 3 dias", "tap CMDSalvarJustificativas", "show");
            Assert.Contains("[toast] Justificativa cadastrada com sucesso!", tela);
            Assert.Contains("Label \"ATESTADO\"", tela);
            Assert.Contains("Label \"DATA INÍCIO\"", tela);   // the card's captions
            // This choice stores tipo 7 and opcaotipo 1. Justification dates are kept as
            // dd/MM/yyyy, unlike holidays and vacations.
            Assert.Equal("1|7|1|07/12/2026|09/12/2026", Sql<string>("SELECT codfuncionario||'|'||tipo||'|'||opcaotipo||'|'||datainicio||'|'||datafim FROM ItemJustificativas"));

            // deleted by the card's own button
            Assert.Contains("[toast] JUSTIFICATIVA Excluída com Sucesso!", Depois("tap EXCLUIR JUSTIFICATIVA[0]"));
            // The card's delete button removes the only justification.
            Assert.Equal(0, Sql<int>("SELECT count(*) FROM ItemJustificativas"));

            // collective by the first sector of the list: only its employee (Bruno)
            new DadosSubCadastros().GravarSubCadastros(new ItemSubCadastros { tipo = 5, descricao = "ADMINISTRATIVO", valor = "", valor2 = "" }, App.Globais.tipobase, "", "0", "");
            // Card [0] is given the sector and saved, so the collective justification reaches one
            // employee.
            Executa("back", "tap CmdFuncioarios", "type Txtsetor[0] ADMINISTRATIVO", "tap SalvarFuncionarioTapped[0]", "back");
            // The toast counts the employees reached, written with two digits.
            Assert.Contains("[toast] 01 Justificativas cadastradas com sucesso!", Depois("tap CmdJustificativas", "toggle OptColetiva", "pick ComboSetores ADMINISTRATIVO",
                "toggle OptAtestado", "date CalendarioDataInicio 07/12/2026", "tap CMDSalvarJustificativas"));
        }

        [Fact]
        public void Premium_turno_escala_mensal_ferias_e_justificativa_na_MariaDB()
        {
            using var baseteste = new BaseMariaDb();
            App.Globais.Premium = true; // the test begins behind the licence check
            App.Globais.tipobase = 2;
            App.Globais.ConexaoClienteCrypt = baseteste.Conexao;
            try
            {
                var horarios = new DadosHorarios();
                // Each save returns the new code as a string, and IsNumeric accepts the call only
                // when that is a number.
                Assert.True(FuncoesXm.IsNumeric(horarios.GravarHorarios(new ItemHorarios { cor = "#FF0000", entrada01 = "07:00", saida01 = "11:00", entrada02 = "12:00", saida02 = "16:00", CH = "0001" }, 2, baseteste.Conexao)));
                // With code 0 and an empty filter the new base returns just this shift.
                Assert.Equal("#FF0000|0001", horarios.RetornaDadosHorarios(0, "", 2, baseteste.Conexao).Select(h => h.cor + "|" + h.CH).Single());

                var cargas = new DadosCargaporMes();
                // codigogerado follows the same pattern of month, year and schedule code, here
                // schedule 3; only d01 and d02 are set.
                var mes = new ItemCargaporMes { cargahoraria = 3, mes = "12", ano = "2026", codigogerado = "1220263", d01 = "0001", d02 = "0000" };
                Assert.True(FuncoesXm.IsNumeric(cargas.GravarCargaporMes(mes, 2, baseteste.Conexao)));
                // The same object, changed in d02, is passed to the update, and the read by
                // schedule, month and year shows the new value.
                mes.d02 = "0002";
                Assert.True(cargas.Atualizarcargapormes(mes, 2, baseteste.Conexao));
                Assert.Equal("0002", cargas.RetornaDadosCargaporMes(3, "12", "2026", 2, baseteste.Conexao).Single().d02);


                var ferias = new DadosFerias();
                Assert.True(FuncoesXm.IsNumeric(ferias.Gravarferias(new ItemFerias { codfuncionario = 1, inicio = "04012027", fim = "23012027", tipo = "0", obs = "", datacadastro = "18/12/2026", codusuario = "1" }, 2, baseteste.Conexao, "1", "ADMIN")));
                // The record carries an encrypted hash; decrypted, it must match this exact text,
                // built from the employee code and both dates.
                Assert.Equal("1[04012027|23012027]1", Crypto.Decrypt(ferias.Retornadadosferias(1, "", 2, baseteste.Conexao).Single().hash));
                // Finds the vacation covering a given day for employee 1 in the list read from the
                // base.
                Assert.Single(FuncoesXm.Retornadadosferiasnalista(new System.DateTime(2027, 1, 10), ferias.Retornadadosferias(0, "", 2, baseteste.Conexao), 1));   // as the reports look it up
                // the vacations search finds it by the employee's name
                new DadosFuncionarios().Gravarfuncionarios(new ItemFuncionarios { nome = "ANA SOUZA", ativo = true, codempresa = "1", datacadastro = "18/12/2026" }, 2, baseteste.Conexao);
                // The justification is stored with the same tipo and opcaotipo as the free-mode
                // atestado by period.
                Assert.True(FuncoesXm.IsNumeric(new DadosJustificativas().GravarJustificativas(new ItemJustificativas { codfuncionario = "1", tipo = 7, opcaotipo = 1, datainicio = "07/12/2026", datafim = "09/12/2026", descricao = "ATESTADO MEDICO", datacadastro = "18/12/2026", funcionariologado = "1" }, 2, baseteste.Conexao, "1", "ADMIN")));
                // Creates user 1, who is then marked as logged in for the pages below.
                Utilitarios.CriarUsuariosIniciaisMySql(baseteste.Conexao, "Joao", "EMPRESA TESTE", "11.222.333/0001-81");
                App.Globais.CodigoUsuarioLogado = 1;
                // A new home and host for the page part; the globals still point at the MariaDB
                // base, so the pages read the rows written above.
                System.Environment.SetEnvironmentVariable("PONTO_HOME", Directory.CreateTempSubdirectory("ponto-jornada").FullName);
                host = HostSession.StartApp(saida);
                // Replacing MainPage with the login page in a navigation page starts the session
                // past the sign-up screens.
                Xamarin.Forms.Application.Current.MainPage = new Xamarin.Forms.NavigationPage(new Ponto_Digital_GPS.Views.LoginPage());
                // a day tapped in a month with no record yet starts that month's record, on that day
                new Ponto_Digital_GPS.ViewModels.CargaHorariaViewModel { CH = "0001", CodigoCargaHoraria = 3 }.DataSelecionadaTapped.Execute(new ItemEscala { CodigoCargaHoraria = 3, datacompleta = "03/05/2027" });
                // No record existed for that month, so the tapped day creates one under month 05
                // and schedule 3, with d03, the day tapped, set to 0001.
                Assert.Equal("0520273|0001", cargas.RetornaDadosCargaporMes(3, "05", "2027", 2, baseteste.Conexao).Select(c => c.codigogerado + "|" + c.d03).Single());
                // wait 1 lets the started app settle; the name search then lists the vacation with
                // its start date.
                var busca = Depois("wait 1", "tap CmdFerias", "tap Buscar", "type TxtBuscaFerias ANA", "show");
                Assert.Contains("Label \"04/01/2027\"", busca);
                Assert.Contains("Label \"ANA SOUZA\"", busca);   // the employee's name, which the server table lacks
                Assert.Contains("DatePicker 23/01/2027", Depois("tap Selecionar[0]", "show"));   // its card
                // the justifications search finds the atestado by a word of its description
                Assert.Contains("Label \"ATESTADO MEDICO\"", Depois("back", "tap CmdJustificativas", "tap Buscar", "type TxtBuscaJustificativas Atestado", "show"));
            }
            finally
            {
                // Puts the three globals back; the using declaration drops the base after this
                // finally block runs.
                App.Globais.Premium = false;
                App.Globais.ConexaoClienteCrypt = "";
                App.Globais.CodigoUsuarioLogado = 0;
            }
        }
    }
}
