/*
 * Tests fiscal-file generation, the payroll export and the AFD import end to end. Each test drives
 * the app with HostSession commands, then reads the files it wrote under the PONTO_HOME folder or
 * the rows in the MariaDB base. Each test instance has its own base, output writer and temp home;
 * Dispose resets App.Globais and disposes the base. Inicia seeds one company, three employees and
 * five punches before starting the app. The fiscal test also installs a throwaway certificate in
 * the current user's store, so the AFD signature can be recomputed and compared character for
 * character.
 */
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MySqlConnector;
using Ponto_Digital_GPS;
using Ponto_Digital_GPS.Host;
using Xunit;

namespace PontoDigitalGPS.Tests
{
    /// <summary>
    /// The fiscal files AFD/AEJ (signed with a certificate of the user's store), the payroll
    /// export and the AFD import, from the host's start. All three read or write the customer's server
    /// base, so each test begins behind the Premium check on a MariaDB base made from sql/schema.sql.
    /// </summary>
    [Collection("App.Globais")]
    public class ArquivosTests : IDisposable
    {
        /// <summary>
        /// Used to read the files and to hash type-7 lines, so characters such as "Ã" count as one
        /// byte each.
        /// </summary>
        static readonly Encoding Latin1 = Encoding.Latin1;
        /// <summary>
        /// xUnit builds a new instance per test, so every test gets its own base, writer and home
        /// folder.
        /// </summary>
        readonly BaseMariaDb baseteste = new BaseMariaDb();
        readonly StringWriter saida = new StringWriter();
        readonly string home = Directory.CreateTempSubdirectory("ponto-arquivos").FullName;
        HostSession host;

        /// <summary>A company, three employees and their punches; the app at its main menu, Premium begun behind the check.</summary>
        void Inicia()
        {
            // Employees 1, 2 and 3 were registered on 01/12/2026, 05/03/2025 and 02/12/2026. Their
            // banco values 101, 102 and 7/3 are the numbers the payroll export prints. Four of the
            // five punches fall in 01/12–02/12, one of them the OFFLINE origem 9 punch at 17:05.
            Sql(@"INSERT INTO empresas (codigo, razaosocial, cnpj, datacadastro, tipopessoa, municipio, cei, cpfcontador, crccontador)
                    VALUES (1, 'Padaria São João Ltda', '11.222.333/0001-81', '10/01/2020', 1, 'Campinas', '', '123.456.789-09', '12345');
                  INSERT INTO funcionarios (codigo, datacadastro, nome, cpf, PIS, banco, rg, codempresa, ativo, afastado, preassinalado, vale, tiposalario)
                    VALUES (1, '01/12/2026', 'Ana Souza', '529.982.247-25', '120.56789.01-2', '101', '11.111.111-1', '1', 1, 0, 0, 0, 1),
                           (2, '05/03/2025', 'Bruno Lima', '111.444.777-35', '123.45678.90-0', '102', '', '1', 1, 0, 0, 0, 1),
                           (3, '02/12/2026', 'Carla Dias', '390.533.447-05', '', '7/3', '', '1', 1, 0, 0, 0, 1);
                  INSERT INTO inseridos (data, hora, codigofuncionario, motivo, origem) VALUES
                    ('01/12/2026','08:00',1,'-22.9:-47.06','79'), ('01/12/2026','17:05',1,'OFFLINE','9'),
                    ('01/12/2026','07:55',2,'-22.9:-47.06','79'), ('02/12/2026','08:10',3,'-22.9:-47.06','79'),
                    ('03/12/2026','08:02',1,'-22.9:-47.06','79');
                  INSERT INTO acessos (codigo, codigousuario, permite) VALUES (36, 1, 1), (17, 1, 1);");
            // Set before StartApp so the appdata and shared folders the tests search land under
            // home.
            System.Environment.SetEnvironmentVariable("PONTO_HOME", home);
            host = HostSession.StartApp(saida);
            Executa("tap CmdModogratis", "type Txtnomeusuario Maria", "tap CmdIniciarUsoGratis", "wait 1");
            App.Globais.Premium = true; // the test begins behind the licence check
            App.Globais.tipobase = 2;
            App.Globais.ConexaoClienteCrypt = baseteste.Conexao;
            App.Globais.CodigoUsuarioLogado = 1;   // may generate fiscal files (36) and import (17)
        }

        public void Dispose()
        {
            // Reset even when a test fails, since App.Globais is static and shared by the
            // collection.
            App.Globais.Premium = false;
            App.Globais.ConexaoClienteCrypt = "";
            App.Globais.CodigoUsuarioLogado = 0;
            baseteste.Dispose();
        }

        /// <summary>
        /// Returns only what these commands printed, by slicing saida from its length before the
        /// first one.
        /// </summary>
        string Executa(params string[] comandos)
        {
            int inicio = saida.ToString().Length;
            foreach (var c in comandos) host.Run(c);
            return saida.ToString().Substring(inicio);
        }

        /// <summary>
        /// ExecuteScalar returns the first column of the first row, or null when nothing is
        /// returned; the seeding calls send several statements in one command.
        /// </summary>
        object Sql(string sql)
        {
            using var con = new MySqlConnection(baseteste.Conexao);
            con.Open();
            return new MySqlCommand(sql, con).ExecuteScalar();
        }

        /// <summary>
        /// Splitting on NewLine leaves a final "" when the file ends with a newline, and the
        /// expected arrays include it.
        /// </summary>
        static string[] Linhas(string caminho) => File.ReadAllText(caminho, Latin1).Split(System.Environment.NewLine);

        [Fact]
        public void Arquivos_fiscais_AEJ_e_AFD_assinado_com_CRC16_e_SHA256_por_linha()
        {
            Inicia();
            using var rsa = RSA.Create(2048);
            // The CN carries the company's CNPJ digits, 11222333000181; the key is RSA-2048 and
            // the certificate is valid from yesterday to tomorrow.
            var pedido = new CertificateRequest("CN=PADARIA SAO JOAO:11222333000181", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            using var gerado = pedido.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
            // The PFX export and reload give the certificate object, with its private key, that
            // goes into the store.
            using var certificado = X509CertificateLoader.LoadPkcs12(gerado.Export(X509ContentType.Pfx), null);
            using var loja = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            loja.Open(OpenFlags.ReadWrite);
            // The current user's personal store holds the signing certificate; finally removes it
            // again.
            loja.Add(certificado);
            try
            {
                // an employee of company 2 punching in the period: not in company 1's AEJ
                Sql(@"INSERT INTO funcionarios (codigo, datacadastro, nome, cpf, codempresa, ativo, afastado, preassinalado, vale, tiposalario)
                        VALUES (4, '01/12/2026', 'Davi Reis', '987.654.321-00', '2', 1, 0, 0, 0, 1);
                      INSERT INTO inseridos (data, hora, codigofuncionario, motivo, origem) VALUES ('01/12/2026','09:00',4,'-22.9:-47.06','79');
                      INSERT INTO bancodehoras (datacadastro, codfuncionario, descricao, tipo, tempo, origem, datainicio, datafim) VALUES ('18/12/2026','1','FOLGA',0,'02:00',0,'01/12/2026','01/12/2026');");
                // The first generation, with ChkAFD off, writes the AEJ for 01/12–02/12.
                var tela = Executa("tap CmdArquivoFiscal", "tap CMDArquivosFiscais", "tap Opções", "date TxtDataInicio 01/12/2026",
                    "date TxtDataFim 02/12/2026", "tap CMDGerarArquivo", "wait 3");
                // Single fails if none or more than one AEJ was written.
                var aej = Linhas(Directory.GetFiles(Path.Combine(home, "appdata"), "AEJ_*.txt").Single());
                Sql("DELETE FROM inseridos WHERE codigofuncionario = 4; DELETE FROM funcionarios WHERE codigo = 4; DELETE FROM bancodehoras");   // the AFD below is of all companies
                // Toggling ChkAFD makes the same button produce the AFD, which is then signed.
                tela += Executa("toggle ChkAFD", "tap CMDGerarArquivo", "wait 4");
                Assert.Contains("[toast] Arquivo Gerado com Sucesso!", tela);
                Assert.Equal(2, Directory.GetFiles(Path.Combine(home, "shared"), "A*_*.txt").Length);   // AEJ and AFD shared

                // Ana's type-03 line: 000000001, then her CPF 529.982.247-25 as the digits
                // 52998224725, then the name.
                Assert.Equal("0300000000152998224725Ana Souza".PadRight(172), aej[2]);    // numbers zero-filled left, text blank-filled right
                // Company 1 has four punches in the period: Ana's 08:00 and 17:05 and Bruno's
                // 07:55 on 01/12, and Carla's 08:10 on 02/12. Employee 4's 09:00 and Ana's 03/12
                // punch are left out.
                Assert.Equal(4, aej.Count(l => l.StartsWith("05")));
                // The FOLGA entry's 02:00 appears after its date as 000000000120, its 120 minutes.
                Assert.Equal("07000000001301/12/2026000000000120" + "2", aej.Single(l => l.StartsWith("07")));   // the hour-bank entry of the period
                // The 4 matches the four 05 lines counted above.
                Assert.Equal("000000004", aej.First(l => l.StartsWith("09")).Substring(38, 9));   // the trailer's counts of 05 and 08 lines
                Assert.Equal("000000001", aej.First(l => l.StartsWith("09")).Substring(65, 9));
                // The 17:05 punch, stored with motive OFFLINE and origem 9, still gets a 05 line,
                // with its time in ISO form and the offset -0300.
                Assert.StartsWith("050000000012026-12-01T17:05:00-0300000000001S002O", aej.First(l => l.Contains("17:05")));

                string afd = Directory.GetFiles(Path.Combine(home, "appdata"), "AFD_*.txt").Single();
                var l = Linhas(afd);
                // Header 302 characters, company 331, two type-5 lines of 118, four type-7 lines
                // of 137 and a trailer of 64. The two type-5 lines match Ana and Carla, whose
                // datacadastro lies in the period; Bruno's 05/03/2025 does not.
                Assert.Equal(new[] { 302, 331, 118, 118, 137, 137, 137, 137, 64 }, l.Take(9).Select(x => x.Length));
                // RetornaCRC16String is the app's own CRC-16, so the last four characters are
                // compared with the app's result over the rest of the line.
                foreach (var linha in l.Take(4))   // types 1, 2 and 5 end with the CRC-16 of the line
                    Assert.Equal(FuncoesXm.RetornaCRC16String(linha[..^4]), linha[^4..]);
                // The hash is taken over the Latin1 bytes of everything before the last 64
                // characters and written as lowercase hex.
                foreach (var linha in l.Skip(4).Take(4))   // type 7 ends with the SHA-256 of the line
                    Assert.Equal(Convert.ToHexStringLower(SHA256.HashData(Latin1.GetBytes(linha[..^64]))), linha[^64..]);
                // After the CNPJ digits and a 14-zero field, the company name appears upper-cased
                // with its accents kept.
                Assert.StartsWith("000000000111122233300018100000000000000PADARIA SÃO JOÃO LTDA   ", l[0]);
                // Ana's inclusion line without its CRC: her datacadastro at 12:00, "I", her CPF
                // zero-filled to 12 digits and the name padded to 52. It ends with 12345678909,
                // the company's cpfcontador without punctuation.
                Assert.Equal("0000000025" + "2026-12-01T12:00:00-0300I052998224725" + "Ana Souza".PadRight(52) + "000112345678909", l[2][..^4]);
                // The 17:05 punch, with Ana's CPF as 052998224725 between two copies of its
                // date-time.
                Assert.StartsWith("00000000572026-12-01T17:05:00-03000529982247252026-12-01T17:05:00-0300011", l[5]);
                // The trailer's 1, 0, 0, 2, 0 and 4 match the one company line, the two type-5
                // lines and the four type-7 lines above.
                Assert.Equal("999999999000000001000000000000000000000000002000000000000000004" + "9", l[8]);

                // the signature: the first 100 characters of the RSA/SHA-1 signature of the text, as UTF-8 text
                string texto = string.Join(System.Environment.NewLine, l.Take(9)) + System.Environment.NewLine;
                // The nine lines with NewLine after each are exactly what precedes the signature
                // in the file. SHA-1 is taken over their UTF-16 bytes, and PKCS#1 v1.5 signing is
                // deterministic, so the same key reproduces the app's signature.
                byte[] assinatura = rsa.SignHash(SHA1.HashData(Encoding.Unicode.GetBytes(texto)), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
                // UTF-8 decoding turns invalid byte runs into U+FFFD, and the Latin1 round trip
                // turns every character above U+00FF into "?". The result matches what reading the
                // file as Latin1 gives back.
                Assert.Equal(texto + Latin1.GetString(Latin1.GetBytes(Encoding.UTF8.GetString(assinatura).Substring(0, 100))), File.ReadAllText(afd, Latin1));
            }
            finally
            {
                // Runs even on failure, so the throwaway certificate does not stay in the user's
                // store.
                loja.Remove(certificado);
            }
        }

        [Fact]
        public void Exportacao_para_folha_grava_uma_linha_por_marcacao_e_periodo_sem_marcacoes_da_arquivo_vazio()
        {
            Inicia();
            string pasta = Directory.CreateTempSubdirectory("ponto-folha").FullName;
            // The export goes to a fresh folder, so GetFiles(pasta).Single() finds only this file;
            // a ponto_*.txt copy is also placed under home's shared folder.
            var tela = Executa("tap CmdArquivoFiscal", "tap CmdMarcacoesExporta", "type TxtCaminhoPadrão " + pasta, "date TxtDataInicio 01/12/2026",
                "date TxtDataFim 02/12/2026", "tap CmdGerarRelatorioExportacao", "wait 2.5");
            Assert.Contains("[toast] Arquivo Gerado com Sucesso!", tela);
            Assert.Single(Directory.GetFiles(Path.Combine(home, "shared"), "ponto_*.txt"));
            // Each line holds the banco value as 14 digits (7/3 gives 73), the date as ddMMyy, the
            // time as HHmm and seven zeros. Carla's 08:10 on 02/12/2026 gives 00000000000073,
            // 021226, 0810, 0000000. Ana's 03/12 punch is outside the period.
            Assert.Equal(new[] { "0000000000010101122608000000000", "0000000000010101122617050000000", "0000000000010201122607550000000", "0000000000007302122608100000000", "" },
                Linhas(Directory.GetFiles(pasta).Single()));

            // November has no punches, so this second export leaves a zero-length file beside the
            // first.
            Executa("date TxtDataInicio 01/11/2026", "date TxtDataFim 05/11/2026", "wait 1", "tap CmdGerarRelatorioExportacao", "wait 2.5");
            Assert.Contains(Directory.GetFiles(pasta), f => new FileInfo(f).Length == 0);
        }

        [Fact]
        public void Exportacao_para_folha_em_modo_gratuito_le_as_marcacoes_da_base_local()
        {
            // Without Inicia, Premium stays off and the export reads the local base.
            System.Environment.SetEnvironmentVariable("PONTO_HOME", home);   // free mode, punches as ColetaX keeps them
            host = HostSession.StartApp(saida);
            Executa("tap CmdModogratis", "type Txtnomeusuario Maria", "tap CmdIniciarUsoGratis", "wait 1");
            // Ana Souza is created through the UI without a matrícula, as employee 1.
            Executa("tap CmdFuncioarios", "tap Novo", "type TxtNome Ana Souza", "tap CMDSalvarFuncionario", "back");   // no matrícula
            var cultura = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");   // a device that writes its dates with "."
            try
            {
                // Punches at hh:05 on 1, 1, 2 and 5 December for employee 1, with origem 99,
                // written to the local base under de-DE.
                foreach (var (dia, hora) in new[] { (1, 8), (1, 17), (2, 7), (5, 9) })
                    FuncoesDataBaseOffline.GravarPontoInserido_OFFLINE(new DateTime(2026, 12, dia, hora, 5, 0), 1, "-22.9:-47.06", "99", App.Globais.ConexaoClienteCNPJ);
            }
            finally { System.Globalization.CultureInfo.CurrentCulture = cultura; }
            string pasta = Directory.CreateTempSubdirectory("ponto-folha").FullName;
            var tela = Executa("tap CmdArquivoFiscal", "tap CmdMarcacoesExporta", "type TxtCaminhoPadrão " + pasta, "date TxtDataInicio 01/12/2026",
                "date TxtDataFim 02/12/2026", "tap CmdGerarRelatorioExportacao", "wait 2.5");
            Assert.Contains("[toast] Arquivo Gerado com Sucesso!", tela);
            // Three lines for the three punches in 01/12–02/12; the 05/12 punch is outside. Their
            // dates were written under de-DE yet still fall in the period, and with no matrícula
            // each line carries this text and the employee's code.
            Assert.Equal(new[] { "VERIFICARMATRICULAFUNCIONARIOCODIGO:1", "VERIFICARMATRICULAFUNCIONARIOCODIGO:1", "VERIFICARMATRICULAFUNCIONARIOCODIGO:1", "" },
                Linhas(Directory.GetFiles(pasta).Single()));
        }

        [Fact]
        public void Importacao_de_AFD_671_grava_as_marcacoes_por_CPF_e_cadastra_o_funcionario_novo()
        {
            Inicia();
            // the device's zone for the punch offsets, so the clock times read back as written
            var fuso = TimeZoneInfo.Local.GetUtcOffset(new DateTime(2026, 12, 4));
            // TimeSpan's hh and mm give the offset's parts without a sign, so the sign is added
            // first: an offset of minus three hours gives "-0300".
            string z = (fuso < TimeSpan.Zero ? "-" : "+") + fuso.ToString("hhmm");
            // Appends the app's CRC-16, so each line ends with its CRC as in a generated AFD.
            string Crc(string s) => s + FuncoesXm.RetornaCRC16String(s);
            string afd = Path.Combine(home, "AFD_REP.txt");
            // Header with id 00004000000012345, then Débora's type-5 inclusion with CPF
            // 44433322211. Four type-3 punches follow, for the CPFs of Ana, Bruno, Débora and one
            // found in no record, then the trailer; lines end with CRLF.
            File.WriteAllText(afd, string.Join("\r\n",
                Crc("0000000001111222333000181" + new string('0', 14) + "PADARIA SÃO JOÃO LTDA".PadRight(150) + "00004000000012345" + "2026-12-01" + "2026-12-05"
                    + "2026-12-06T10:10:00" + z + "003" + "1" + "99888777000166" + "RELOGIO X".PadRight(30)),
                Crc("0000000025" + "2026-12-01T07:00:00" + z + "I" + "044433322211" + "Débora Conceição".PadRight(52) + "0004" + "12345678909"),
                Crc("0000000033" + "2026-12-04T08:01:00" + z + "052998224725"),
                Crc("0000000043" + "2026-12-05T17:31:00" + z + "011144477735"),
                Crc("0000000053" + "2026-12-04T09:15:00" + z + "044433322211"),
                Crc("0000000063" + "2026-12-04T10:00:00" + z + "077777777777"),
                "999999999000000000000000004000000000000000001000000000000000000" + "9") + "\r\n", Latin1);

            // ChkCadastrarFuncionario lets the import create Débora, who is in the file but not in
            // funcionarios; answer gives the file path to the prompt that CmdImportarAFD opens.
            var tela = Executa("tap CmdImportar", "toggle ChkPADRAO003", "toggle ChkCadastrarFuncionario", "tap CmdImportarAFD", "answer " + afd, "wait 1");
            Assert.Contains("[tela] VisualizaemNavegador", tela);
            // The summary is HTML in the webview1 of the page on top of the navigation stack.
            var resumo = (Xamarin.Forms.WebView)Xamarin.Forms.Shell.Current.Navigation.NavigationStack.Last().FindByName("webview1");
            // The unknown CPF is reported, and the other three punches are counted as 03.
            Assert.Contains("CPF NÃO ENCONTRADO 077777777777<br><br>Total de marcações incluídas: 03", ((Xamarin.Forms.HtmlWebViewSource)resumo.Source).Html);
            // Débora becomes code 4, after the three seeded employees.
            Assert.Equal("Débora Conceição", Sql("SELECT nome FROM funcionarios WHERE codigo = 4"));
            // The imported punches carry the motive "REP" followed by the header's
            // 00004000000012345. Their CPFs map to codes 1, 2 and 4, and because the offsets are
            // local, the times read back as written in the file.
            Assert.Equal("04/12/2026 08:01 1|05/12/2026 17:31 2|04/12/2026 09:15 4",
                Sql("SELECT GROUP_CONCAT(CONCAT(data, ' ', hora, ' ', codigofuncionario) ORDER BY codigo SEPARATOR '|') FROM inseridos WHERE motivo = 'REP00004000000012345'"));

            File.WriteAllText(afd, "0000000073" + "2026-12-04" + "\r\n", Latin1);   // a line cut short
            // back leaves the summary page; a line too short to parse must be reported as an error
            // toast.
            Assert.Contains("[toast] Ocorreu um erro: ", Executa("back", "tap CmdImportarAFD", "answer " + afd, "wait 1"));
        }
    }
}
