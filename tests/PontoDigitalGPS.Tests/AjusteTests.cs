/*
 * Drives the punch-adjustment screens through HostSession text commands, then checks both the
 * printed screen output and the rows left behind. Each test on a BaseMariaDb calls Inicia, which
 * logs in through free mode and then switches App.Globais to Premium on that base, seeding users,
 * two employees and six GPS punches. Encerra puts the globals back in a finally block. Executa
 * returns only the output of its own commands, and Consulta reads rows back as pipe-joined text
 * for exact comparison. The free-mode test runs the same include, delete and full-adjust flow
 * against the local base instead.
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
    /// <summary>
    /// Punch adjustment (Premium, begun behind the check on a MariaDB customer base): LoginPage ▸ Ajuste ▸
    /// Incluir / Desconsiderar / Ajuste completo; the same in free mode on the local base. Users and permissions come from Utilitarios' seed, employees from
    /// DadosFuncionarios, punches from DadosInseridos as ColetaX writes them (origem 79, "lat:lon").
    /// </summary>
    [Collection("App.Globais")]
    public class AjusteTests
    {
        /// <summary>
        /// Collects everything the host prints and only grows, so Executa slices it by length
        /// before each batch.
        /// </summary>
        readonly StringWriter saida = new StringWriter();
        HostSession host;

        /// <summary>
        /// Notes the writer's length, runs the commands in order and returns the text after that
        /// point, so an assertion sees only this batch's output and not earlier toasts or screens.
        /// </summary>
        string Executa(params string[] comandos)
        {
            int inicio = saida.ToString().Length;
            foreach (var c in comandos) host.Run(c);
            return saida.ToString().Substring(inicio);
        }

        /// <summary>
        /// Opens its own connection per call and joins each row's values with "|" and rows with
        /// "\n". A row of 1 and "a" gives "1|a", and a statement that returns no rows, such as the
        /// UPDATEs below, gives "".
        /// </summary>
        static string Consulta(BaseMariaDb b, string sql)
        {
            using var con = new MySqlConnection(b.Conexao);
            con.Open();
            using var leitor = new MySqlCommand(sql, con).ExecuteReader();
            var linhas = new List<string>();
            while (leitor.Read()) { var v = new object[leitor.FieldCount]; leitor.GetValues(v); linhas.Add(string.Join("|", v)); }
            return string.Join("\n", linhas);
        }

        /// <summary>Menu reached, then the session is Premium on the test base with user 1 logged in.</summary>
        void Inicia(BaseMariaDb b, int usuario = 1)
        {
            // A fresh temp folder, set before the app starts, so preferences and local files from
            // an earlier test are not seen.
            System.Environment.SetEnvironmentVariable("PONTO_HOME", Directory.CreateTempSubdirectory("ponto-ajuste").FullName);
            // Cleared before StartApp so a Premium value left by another test does not change how
            // the app starts.
            App.Globais.Premium = false;
            host = HostSession.StartApp(saida);
            Executa("tap CmdModogratis", "type Txtnomeusuario Ana", "tap CmdIniciarUsoGratis");
            App.Globais.Premium = true; // the test begins behind the licence check
            // The same base type 2 and connection are also passed explicitly to the seeding calls
            // below.
            App.Globais.tipobase = 2;
            App.Globais.ConexaoClienteCrypt = b.Conexao;
            App.Globais.CodigoUsuarioLogado = usuario;
            // Users and their permissions come from this seed, including user 3, whom
            // Usuario_sem_permissao_15_nao_abre_o_ajuste expects to be refused.
            Utilitarios.CriarUsuariosIniciaisMySql(b.Conexao, "Ana", "EMPRESA TESTE", "11.222.333/0001-81");
            // The assertions rely on these two being stored as codes 1 and 2, in this order.
            foreach (var nome in new[] { "JOAO SILVA", "MARIA SOUZA" })
                new DadosFuncionarios().Gravarfuncionarios(new ItemFuncionarios { nome = nome, ativo = true, codempresa = "1", datacadastro = "01/12/2026" }, 2, b.Conexao);
            // Employee 1 gets 08:02 and 12:01 on 14/12 and 08:00 and 17:30 on 15/12; employee 2
            // gets 09:00 and 12:00 on 15/12. Each punch has the position "-23.5:-46.6" as its
            // motive and origem 79.
            foreach (var (f, data, hora) in new[] { (1, "14/12/2026", "08:02"), (1, "14/12/2026", "12:01"), (1, "15/12/2026", "08:00"), (1, "15/12/2026", "17:30"), (2, "15/12/2026", "09:00"), (2, "15/12/2026", "12:00") })
                new DadosInseridos().GravarPontoInserido(data, hora, 0, f, "-23.5:-46.6", "79", 2, b.Conexao);
        }

        /// <summary>
        /// Runs in finally, so a failing test does not leave Premium, the customer connection or
        /// the logged user set for the next test of the App.Globais collection.
        /// </summary>
        static void Encerra() { App.Globais.Premium = false; App.Globais.ConexaoClienteCrypt = ""; App.Globais.CodigoUsuarioLogado = 0; }

        [Fact]
        public void Incluir_marcacao_grava_origem_22_recusa_repetida_e_exclui_a_manual()
        {
            using var b = new BaseMariaDb();
            try
            {
                Inicia(b);
                // Employee 1 on 14/12 gets a 17:10 insert; the fields stay filled for the later
                // commands of this test.
                var tela = Executa("tap CmdAjustedePonto", "tap CmdIncluirMarcacao", "type TxtCodFuncionario 1", "date TxtData 14/12/2026",
                    "time TxtHora 17:10", "type TxtMotivoInclluir esqueceu", "tap CmdConfirmaInserir", "show");
                Assert.Contains("[toast] Inserida com sucesso", tela);
                Assert.Contains("Label \"17:10\"", tela);
                // SELECT * also returns other columns, so Contains checks only the
                // data|hora|codigofuncionario|motivo|origem run. The typed motive is stored after
                // "1:", and manual inserts get origem 22 against the 79 of the seeded punches.
                Assert.Contains("14/12/2026|17:10|1|1:esqueceu|22", Consulta(b, "SELECT * FROM inseridos WHERE origem='22'"));

                // Employee, date and time are still in the fields, so the second confirm is
                // refused and the count of 17:10 rows stays 1.
                Assert.Contains("[toast] Já existe marcação na data", Executa("tap CmdConfirmaInserir"));
                Assert.Equal("1", Consulta(b, "SELECT COUNT(*) FROM inseridos WHERE hora='17:10'"));

                // The day's list for employee 1 on 14/12 is 08:02, 12:01, 17:10, so index 2 is the
                // inserted punch.
                Assert.Contains("[toast] Mapa não disponível!", Executa("tap icon_web.png[2]"));   // a manual punch has no map
                // The map link is reported as "[open]" on Console rather than in saida.
                // Console.Out is therefore swapped for a writer and restored in finally, even if
                // the tap throws.
                var console = System.Console.Out;
                var aberto = new StringWriter();
                System.Console.SetOut(aberto);
                try { Executa("tap icon_web.png[0]"); } finally { System.Console.SetOut(console); }
                // Index 0 is the 08:02 punch; its motive "-23.5:-46.6" appears as the query
                // "-23.5=-46.6" after CaminhoWeb.
                Assert.Contains("[open] " + App.Globais.CaminhoWeb + "plataformaX/geolocalor.htm?-23.5=-46.6", aberto.ToString());   // the web folder's map page
                // Index 2 is again the 17:10 manual punch; after its deletion no origem 22 row
                // remains.
                var excluida = Executa("tap icon_close.png[2]", "show");
                Assert.Contains("[toast] Registro Manual Excluído com Sucesso!", excluida);
                Assert.DoesNotContain("Label \"17:10\"", excluida);
                Assert.Equal("0", Consulta(b, "SELECT COUNT(*) FROM inseridos WHERE origem='22'"));

                // Consulta runs the UPDATE and returns "". The row keeps hora 08:00 and employee
                // 1, but now has a dotted date and origem 22.
                Consulta(b, "UPDATE inseridos SET data = '15.12.2026', origem = '22' WHERE data = '15/12/2026' AND hora = '08:00'");   // a manual punch as a device with "." in its dates writes it
                var cultura = System.Globalization.CultureInfo.CurrentCulture;
                // de-DE writes dates with "."; CurrentCulture is restored in finally because later
                // code on this thread would inherit it.
                System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                try
                {
                    // The fields still hold employee 1. Index 0 of 15/12 is the 08:00 punch, which
                    // must be listed despite its dotted date and deleted without a "[falhou]"
                    // line.
                    var pontos = Executa("date TxtData 15/12/2026", "tap CmdVerificarData", "tap icon_close.png[0]", "show");
                    Assert.DoesNotContain("[falhou]", pontos);
                    // Only the text after the last toast, the delete's, is checked, since earlier
                    // output of this batch may list 08:00. With no toast at all, LastIndexOf gives
                    // -1 and Substring throws, which also fails the test.
                    Assert.DoesNotContain("Label \"08:00\"", pontos.Substring(pontos.LastIndexOf("[toast]")));
                }
                finally { System.Globalization.CultureInfo.CurrentCulture = cultura; }

                // 32767 is the largest Int16. The insert for code 40000 on 15/12 at 17:10 must
                // succeed, and it is no duplicate since that employee has no 17:10 on that day.
                Consulta(b, "UPDATE funcionarios SET codigo = 40000 WHERE codigo = 2");   // a code past 32767
                Assert.Contains("[toast] Inserida com sucesso", Executa("type TxtCodFuncionario 40000", "tap CmdConfirmaInserir"));
            }
            finally { Encerra(); }
        }

        /// <summary>
        /// Disregards employee 1's 08:00 on 15/12, tries the same punch again, then deletes the
        /// disregard.
        /// </summary>
        [Fact]
        public void Desconsiderar_marcacao_grava_recusa_a_repetida_e_excluir_refaz_o_dia()
        {
            using var b = new BaseMariaDb();
            try
            {
                Inicia(b);
                var tela = Executa("tap CmdAjustedePonto", "tap CmdDesconsiderar", "type TxtCodFuncionario 1", "date TxtData 15/12/2026",
                    "tap CmdVerificarData", "pick ListaMarcacoesDesconsiderar 08:00", "type TxtMotivoDesconsiderar duplicada", "tap CmdConfirmaDesconsiderar", "show");
                Assert.Contains("[toast] Desconsiderada com sucesso", tela);
                Assert.Contains("Label \"08:00 D \"", tela);
                // codigogerado is data, hora and employee code run together: "15/12/2026" +
                // "08:00" + "1" gives "15/12/202608:001".
                Assert.Equal("15/12/202608:001|15/12/2026|08:00|1|1:duplicada|22", Consulta(b, "SELECT codigogerado,data,hora,codigofuncionario,motivo,origem FROM desconsiderados"));

                // Index 0 is 08:00 again, which already has a row in desconsiderados, so the
                // confirm is refused.
                Assert.Contains("[toast] Já existe marcação desconsiderada", Executa("pick ListaMarcacoesDesconsiderar 0", "tap CmdConfirmaDesconsiderar"));

                // Index 1 in the day's list is the disregarded entry.
                Assert.Contains("[toast] Mapa não disponível!", Executa("tap icon_web.png[1]"));   // its motive is a reason, not a position
                var excluida = Executa("tap icon_close.png[1]", "show");
                Assert.Contains("[toast] Registro DESCONSIDERADO Manualmente Excluído com Sucesso!", excluida);
                Assert.DoesNotContain("08:00 D", excluida);
                // With the table empty, Consulta joins no rows and returns "".
                Assert.Equal("", Consulta(b, "SELECT * FROM desconsiderados"));
            }
            finally { Encerra(); }
        }

        [Fact]
        public void Ajuste_completo_busca_o_funcionario_inclui_e_desconsidera_no_mesmo_dia()
        {
            using var b = new BaseMariaDb();
            try
            {
                Inicia(b);
                // The first CmdAjustedePonto opens the adjustment menu, whose full-adjust button
                // carries the same name, so the second tap opens the full adjustment.
                var tela = Executa("tap CmdAjustedePonto", "tap CmdAjustedePonto", "tap CmdBuscaFuncionario", "type TxtBuscaFuncionarios MARIA",
                    "tap Selecionar[0]", "date TxtData 15/12/2026", "tap CmdVerificarData", "tap CmdInserir", "time TxtHora 13:00",
                    "type TxtMotivoInclluir almoco", "tap CmdConfirmaInserir", "tap CmdDesconsiderar", "pick ListaMarcacoesDesconsiderar 12:00",
                    "type TxtMotivoDesconsiderar errada", "tap CmdConfirmaDesconsiderar", "show");
                Assert.Contains("[toast] Selecionado: MARIA SOUZA", tela);
                Assert.Contains("[toast] Inserida com sucesso", tela);
                Assert.Contains("[toast] Desconsiderada com sucesso", tela);
                // The picker lists the day's punches by index after the include, with the new
                // 13:00 last, after MARIA's 09:00 and 12:00.
                Assert.Contains("{0:09:00 | 1:12:00 | 2:12:00 | 3:13:00}", tela);
                // Selecting MARIA SOUZA set employee code 2, so both the inserted and the
                // disregarded rows are stored under 2.
                Assert.Equal("15/12/2026|13:00|2|1:almoco|22", Consulta(b, "SELECT data,hora,codigofuncionario,motivo,origem FROM inseridos WHERE origem='22'"));
                Assert.Equal("15/12/2026|12:00|2", Consulta(b, "SELECT data,hora,codigofuncionario FROM desconsiderados"));
            }
            finally { Encerra(); }
        }

        [Fact]
        public void Modo_gratuito_inclui_na_base_local_exclui_e_o_ajuste_completo_mostra_o_dia()
        {
            // No BaseMariaDb and no Premium global is set here, so the session stays in free mode
            // on the local base under the new PONTO_HOME and needs no Encerra.
            System.Environment.SetEnvironmentVariable("PONTO_HOME", Directory.CreateTempSubdirectory("ponto-ajuste").FullName);
            App.Globais.Premium = false;
            host = HostSession.StartApp(saida);
            Executa("tap CmdModogratis", "type Txtnomeusuario Ana", "tap CmdIniciarUsoGratis");
            // An empty connection and the free-mode tipobase store JOAO SILVA in the local base,
            // as code 1.
            new DadosFuncionarios().Gravarfuncionarios(new ItemFuncionarios { nome = "JOAO SILVA", ativo = true, barras = "", cpf = "", datacadastro = "01/12/2026" }, App.Globais.tipobase, "");
            // Three confirms: 08:00, then 17:10, then 17:10 again, which is refused.
            var tela = Executa("tap CmdAjustedePonto", "tap CmdIncluirMarcacao", "type TxtCodFuncionario 1", "date TxtData 14/12/2026", "time TxtHora 08:00",
                "type TxtMotivoInclluir esqueceu", "tap CmdConfirmaInserir", "time TxtHora 17:10", "tap CmdConfirmaInserir", "tap CmdConfirmaInserir");
            // Split gives one more piece than there are matches, so 3 pieces mean two success
            // toasts.
            Assert.Equal(2, tela.Split("[toast] Inserida com sucesso").Length - 1);
            Assert.Contains("[toast] Já existe marcação na data", tela);

            // Index 0 is the 08:00 inserted first, so only 17:10 should remain.
            var excluida = Executa("tap icon_close.png[0]", "show");
            Assert.Contains("[toast] Registro Manual Excluído com Sucesso!", excluida);
            Assert.DoesNotContain("Label \"08:00\"", excluida);
            // The local base then holds a single row, so Join adds no "|". Its motive carries the
            // same "1:" prefix as on the server base.
            Assert.Equal("14/12/2026 17:10 1 1:esqueceu 22", string.Join("|", FuncoesDataBaseOffline.RetornadadosInseridos_OFFLINE(0, App.Globais.ConexaoClienteCNPJ)
                .Select(i => $"{i.data} {i.hora} {i.codigofuncionario} {i.motivo} {i.origem}")));

            // back leaves the include screen; the full adjustment then lists 14/12 for employee 1
            // from the local base.
            var ajuste = Executa("back", "tap CmdAjustedePonto", "type TxtCodFuncionario 1", "date TxtData 14/12/2026", "tap CmdVerificarData", "show");
            Assert.Contains("Label \"17:10\"", ajuste);   // the day's punches through their item template
            Assert.Contains("ImageButton [icon_close.png]", ajuste);
            // After 17:10 is disregarded, its disregard entry sits at index 1 behind the punch
            // itself, and that close button deletes the disregard.
            Assert.Contains("[toast] Registro DESCONSIDERADO Manualmente Excluído com Sucesso!", Executa("tap CmdDesconsiderar", "pick ListaMarcacoesDesconsiderar 17:10",
                "type TxtMotivoDesconsiderar errada", "tap CmdConfirmaDesconsiderar", "tap icon_close.png[1]"));
        }

        [Fact]
        public void Usuario_sem_permissao_15_nao_abre_o_ajuste()
        {
            using var b = new BaseMariaDb();
            try
            {
                // User 3 from the Utilitarios seed; the tap must stop at a toast without
                // navigating to AjustarPonto.
                Inicia(b, usuario: 3);
                var tela = Executa("tap CmdAjustedePonto");
                Assert.Contains("[toast] Usuário não possui permissão", tela);
                Assert.DoesNotContain("[tela] AjustarPonto", tela);
            }
            finally { Encerra(); }
        }
    }
}
