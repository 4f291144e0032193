/*
 * Drives the app through a HostSession with text commands, then checks the captured screen output,
 * the local punch base, the customer MariaDB, the SMTP maildir and the FTP folder. Every test
 * calls Inicia, which starts a host over a PONTO_HOME folder with PONTO_GPS fixed at Sede and
 * resets the shared App.Globais statics. The finally blocks call Encerra to restore those statics,
 * so tests in the "App.Globais" collection do not leak Premium mode or connections into each
 * other. Executa returns only the output that its own commands wrote. Marcacoes and LatLon turn
 * local punches and coordinates into strings the assertions can compare.
 */
using System.IO;
using MySqlConnector;
using Ponto_Digital_GPS;
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Host;
using Ponto_Digital_GPS.Models;
using SkiaSharp;
using Xamarin.Essentials;
using Xunit;

namespace PontoDigitalGPS.Tests
{
    /// <summary>
    /// Clocking in at the terminal (ColetaX) and on the single-employee panel (PainelFuncionario),
    /// geofences (QuadrantesPage) and QR codes (CarbonFace, QRCODE), from the host's start. GPS comes from
    /// PONTO_GPS; every punch is stored as "lat:lon" in the local base (and in Premium in `inseridos`).
    /// </summary>
    [Collection("App.Globais")]
    public class MarcacaoTests
    {
        /// <summary>
        /// The fix is written as "lat,lon" for PONTO_GPS. The map URL shows it as
        /// "-23.5505=-46.6333", and stored punches hold it as LatLon(-23.5505, -46.6333).
        /// </summary>
        const string Sede = "-23.5505,-46.6333";
        /// <summary>
        /// Collects all host output for the life of the test class instance and is never cleared,
        /// even when Inicia starts a second host.
        /// </summary>
        readonly StringWriter saida = new StringWriter();
        string home;
        HostSession host;

        string Executa(params string[] comandos)
        {
            // Slicing from the length before the run keeps assertions on this call's output only.
            // For example, if saida holds 500 characters and the commands add 120, the call
            // returns characters 500 to 619.
            int inicio = saida.ToString().Length;
            foreach (var c in comandos) host.Run(c);
            return saida.ToString().Substring(inicio);
        }

        /// <summary>A fresh phone in free mode at the main menu; the default employee is 1.</summary>
        void Inicia(string homeExistente = null, bool cadastro = true)
        {
            // Reusing an existing home lets a restarted host keep its preferences and local base;
            // otherwise a new temporary folder is made.
            home = homeExistente ?? Directory.CreateTempSubdirectory("ponto-marcacao").FullName;
            System.Environment.SetEnvironmentVariable("PONTO_HOME", home);
            System.Environment.SetEnvironmentVariable("PONTO_GPS", Sede);
            // These globals are static and survive from earlier tests, so they are reset before
            // StartApp reads them.
            App.Globais.Premium = false;
            App.Globais.ConexaoClienteCrypt = "";
            App.Globais.CodigoFuncionarioColeta = 1;
            App.Globais.CodigoUsuarioLogado = 0;
            App.Globais.ModoFuncionamento = 0;
            host = HostSession.StartApp(saida);
            // Choosing free mode with the name Carla brings the host to the main menu. With
            // cadastro false the host stays on its start screen.
            if (cadastro) Executa("tap CmdModogratis", "type Txtnomeusuario Carla", "tap CmdIniciarUsoGratis");
        }

        static void Encerra()
        {
            // Restores the free-mode CNPJ and empty connection, and clears PONTO_GPS.
            // CodigoUsuarioLogado is not touched here, so the test that sets it resets it itself.
            App.Globais.Premium = false;
            App.Globais.ConexaoClienteCrypt = "";
            App.Globais.ConexaoClienteCNPJ = "00.000.000/0000-00";
            System.Environment.SetEnvironmentVariable("PONTO_GPS", null);
        }

        /// <summary>
        /// Writes the employee straight through DadosFuncionarios. he04 is true exactly when an
        /// email is given, which is how MARIA in the first test gets a receipt. Codes follow
        /// recording order in a fresh base: 1, 2, 3 and so on.
        /// </summary>
        static void Funcionario(string nome, string barras, bool ativo = true, string email = "", int tipobase = 2, string conexao = "")
            => new DadosFuncionarios().Gravarfuncionarios(new ItemFuncionarios { nome = nome, barras = barras, ativo = ativo, he04 = email != "", email = email, email2 = "", cpf = "", PIS = "", codempresa = "1", datacadastro = "18/12/2026" }, tipobase, conexao);

        /// <summary>
        /// Each punch becomes "employee|time|motivo|origem", for example
        /// "1|&lt;time&gt;|-23.5505:-46.6333|99". The tests split on '|' and use index 0 for the
        /// employee, 1 for the time, 2 for the coordinates and 3 for the origin.
        /// </summary>
        static List<string> Marcacoes() =>
            FuncoesDataBaseOffline.RetornadadosInseridos_OFFLINE(0, App.Globais.ConexaoClienteCNPJ).Select(i => i.codigofuncionario + "|" + i.hora + "|" + i.motivo + "|" + i.origem).ToList();

        /// <summary>
        /// With a culture that uses a decimal point this gives "-23.5505:-46.6333". Building the
        /// expected value the same way as the pages keeps the assertions valid under any culture.
        /// </summary>
        static string LatLon(double lat, double lon) => lat.ToString() + ":" + lon.ToString();   // as the punch pages write it (current culture)

        [Fact]
        public void Terminal_marca_por_cracha_nfc_leitor_e_biometria_e_recusa_cracha_desconhecido_e_inativo()
        {
            // PONTO_TEST_SMTP holds "host:port", split at the ':' below. Receipts land as files
            // under the maildir's "new" folder.
            string smtp = System.Environment.GetEnvironmentVariable("PONTO_TEST_SMTP");
            string maildir = System.Environment.GetEnvironmentVariable("PONTO_TEST_MAILDIR");
            Assert.False(string.IsNullOrEmpty(smtp) || string.IsNullOrEmpty(maildir), "PONTO_TEST_SMTP/PONTO_TEST_MAILDIR are not set (the tests run through .ci/run)");
            // A random suffix keeps this run's receipt apart from others in the shared maildir, so
            // Single can find exactly one message.
            string email = "maria" + System.Guid.NewGuid().ToString("N").Substring(0, 8) + "@empresa.example";
            try
            {
                Inicia();
                // Codes in this fresh base are MARIA 1, JOAO 2, PEDRO 3 and ANA 4. PEDRO is
                // inactive, and ANA's badge is the NFC tag used below.
                Funcionario("MARIA SILVA", "1001", email: email, tipobase: App.Globais.tipobase);
                Funcionario("JOAO SOUZA", "1002", tipobase: App.Globais.tipobase);
                Funcionario("PEDRO LIMA", "1003", ativo: false, tipobase: App.Globais.tipobase);
                Funcionario("ANA COSTA", "04A1B2C3", tipobase: App.Globais.tipobase);
                // The toggles enable badge entry and NFC and set the SMTP server from the
                // environment. The test then opens the collection page and waits for it to settle.
                Executa("tap CmdConfiguracoes", "toggle chkhabilitabarras", "toggle chkhabilitaNFC", "toggle Optservidorsmtp", "type ServerAddressEntry " + smtp.Split(':')[0],
                    "type PortEntry " + smtp.Split(':')[1], "type UsernameEntry rh", "type RemetenteEntry ponto@empresa.example", "tap CmdSalvar", "tap CmdColetaPonto", "wait 1.5");

                var maria = Executa("type Txtcodigobarras 1001", "show", "tap CmdCancelaContador", "wait 3.5");
                Assert.Contains("[toast] PONTO MARCADO!" + System.Environment.NewLine + "MARIA SILVA", maria);
                Assert.Contains("[toast] COMPROVANTE ENVIADO!", maria);
                // The map page receives latitude and longitude joined by "=".
                Assert.Contains("#webview1 WebView " + App.Globais.CaminhoWeb + "plataformaX/geolocalor.htm?-23.5505=-46.6333", maria);
                // Single fails if no message or more than one message reached this address.
                var recibo = Directory.GetFiles(Path.Combine(maildir, "new")).Select(File.ReadAllText).Single(m => m.Contains("To: " + email));
                Assert.Contains("PONTO REGISTRADO (MARIA SILVA)", recibo);

                // An unknown badge only changes the info label and stores nothing.
                Assert.Contains("#LBLINFORMACOES Label \"FUNCIONÁRIO NÃO LOCALIZADO!\"", Executa("type Txtcodigobarras 9999", "show"));
                // The inactive message carries a literal backslash-n between the text and the
                // name.
                Assert.Contains("FUNCIONÁRIO INATIVO! \\nPEDRO LIMA", Executa("type Txtcodigobarras 1003", "show", "tap CmdCancelaContador", "wait 3.5"));
                Assert.Contains("MARCADO!" + System.Environment.NewLine + "ANA COSTA", Executa("nfc 04A1B2C3", "tap CmdCancelaContador", "wait 3.5"));
                Assert.Contains("MARCADO!" + System.Environment.NewLine + "JOAO SOUZA", Executa("tap CmdLerBarras", "scan 1002", "tap CmdCancelaContador", "wait 3.5"));
                Assert.Contains("MARCADO!" + System.Environment.NewLine + "ANA COSTA", Executa("nfc 04A1B2C3", "tap CmdCancelaContador", "wait 3.5"));   // NFC again after the scanner page

                // fingerprint instead of badges: the default employee (1) is punched on "finger ok" only
                Executa("go PRINCIPAL", "tap CmdConfiguracoes", "toggle chkhabilitabarras", "toggle chkhabilitabiometria", "tap CmdSalvar", "go COLETA DE PONTO", "wait 1.5");
                Assert.Contains("BIOMETRIA NÃO RECONHECIDA!", Executa("tap CmdMarcarPonto", "finger fail", "show"));
                // Fingerprint success punches the default employee from Inicia, code 1, who is
                // MARIA SILVA.
                var digital = Executa("tap CmdMarcarPonto", "finger ok", "wait 2.5", "show");
                Assert.Contains("Label \"MARIA SILVA\"", digital);

                var marcacoes = Marcacoes();
                // Traced order: MARIA badge (1), 9999 refused, PEDRO inactive refused, ANA NFC
                // (4), JOAO scanner (2), ANA NFC again (4), fingerprint (1).
                Assert.Equal(new[] { "1", "4", "2", "4", "1" }, marcacoes.Select(m => m.Split('|')[0]));
                // Every punch stores the Sede position as motivo and origin 99.
                Assert.All(marcacoes, m => Assert.EndsWith("|" + LatLon(-23.5505, -46.6333) + "|99", m));
                // The fifth punch's stored time must appear on the fingerprint card followed by
                // ':'.
                Assert.Contains("Label \"" + marcacoes[4].Split('|')[1] + ":", digital);   // the card shows the punch's time
            }
            finally { Executa("go PRINCIPAL"); Encerra(); }
        }

        [Fact]
        public void Terminal_premium_grava_em_inseridos_e_envia_a_foto_por_FTP()
        {
            // Uploaded photos are expected under the "fotos" folder of PONTO_TEST_FTP_DIR.
            string ftp = System.Environment.GetEnvironmentVariable("PONTO_TEST_FTP_DIR");
            Assert.False(string.IsNullOrEmpty(ftp) || string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("PONTO_FTP_PORT")), "PONTO_FTP_*/PONTO_TEST_FTP_DIR are not set (the tests run through .ci/run)");
            string smtp = System.Environment.GetEnvironmentVariable("PONTO_TEST_SMTP"), maildir = System.Environment.GetEnvironmentVariable("PONTO_TEST_MAILDIR");
            Assert.False(string.IsNullOrEmpty(smtp) || string.IsNullOrEmpty(maildir), "PONTO_TEST_SMTP/PONTO_TEST_MAILDIR are not set (the tests run through .ci/run)");
            string email = "luiz" + System.Guid.NewGuid().ToString("N").Substring(0, 8) + "@empresa.example";
            // A disposable customer database. It is disposed when the method ends, after the
            // finally block has run.
            using var b = new BaseMariaDb();
            try
            {
                Inicia();
                // Settings, including the photo toggle, are saved while still in free mode, before
                // the globals switch to the customer base.
                Executa("tap CmdConfiguracoes", "toggle chkhabilitabarras", "toggle chkfotografaponto", "toggle chkhabilitaNFC", "toggle Optservidorsmtp", "type ServerAddressEntry " + smtp.Split(':')[0],
                    "type PortEntry " + smtp.Split(':')[1], "type UsernameEntry rh", "type RemetenteEntry ponto@empresa.example", "tap CmdSalvar");
                App.Globais.Premium = true; // the test begins behind the licence check
                App.Globais.tipobase = 2;
                App.Globais.ConexaoClienteCrypt = b.Conexao;
                App.Globais.ConexaoClienteCNPJ = "11.222.333/0001-81";
                // Run for the new CNPJ before any punch, since Marcacoes later reads local punches
                // under that CNPJ.
                FuncoesDataBaseOffline.CriarBancoDeDados(App.Globais.ConexaoClienteCNPJ, true);
                // RITA becomes code 1 in the customer base and CAIO code 2, with an inactive
                // record whose badge is an NFC tag.
                Funcionario("RITA ALVES", "2001", conexao: b.Conexao);
                Funcionario("CAIO NUNES", "C0FFEE01", ativo: false, conexao: b.Conexao);

                var tela = Executa("tap CmdColetaPonto", "wait 1.5", "type Txtcodigobarras 2001", "wait 1", "show");
                Assert.Contains("MARCADO!" + System.Environment.NewLine + "RITA ALVES", tela);

                using var con = new MySqlConnection(b.Conexao);
                con.Open();
                int codigo;
                // The first inseridos row is read; its codigo is kept because the FTP photo name
                // is built from it.
                using (var servidor = new MySqlCommand("SELECT codigo, codigofuncionario, motivo, origem FROM inseridos", con).ExecuteReader())
                {
                    Assert.True(servidor.Read());
                    codigo = servidor.GetInt32(0);
                    // On the server the punch has origin "79", while the local copy of the same
                    // punch has "99".
                    Assert.Equal((1, LatLon(-23.5505, -46.6333), "79"), (servidor.GetInt32(1), servidor.GetString(2), servidor.GetString(3)));
                }
                var local = Marcacoes().Single().Split('|');
                Assert.Equal(new[] { "1", LatLon(-23.5505, -46.6333), "99" }, new[] { local[0], local[2], local[3] });
                Assert.Contains("Label \"" + local[1] + ":", tela);

                // The name is the CNPJ's digits, then the server codigo, then "_marcacao.jpg". For
                // example, codigo 1 gives 11222333000181_1_marcacao.jpg.
                string foto = Path.Combine(ftp, "fotos", "11222333000181_" + codigo + "_marcacao.jpg");
                Assert.True(File.Exists(foto), foto);
                // SKBitmap.Decode gives null when the file is not a readable image.
                Assert.NotNull(SKBitmap.Decode(foto));

                Assert.Contains("NFC não Cadastrado ou INATIVO!", Executa("nfc C0FFEE01"));   // an inactive employee's card
                // The refused NFC read adds no server row, so the count stays at 1.
                Assert.Equal(1L, new MySqlCommand("SELECT COUNT(*) FROM inseridos", con).ExecuteScalar());

                // an employee made by NovoFuncionario (no company code) with the receipt flag: the receipt goes out and the terminal goes on
                Assert.True(Utilitarios.CriarUsuariosIniciaisMySql(b.Conexao, "ADMIN", "EMPRESA INICIAL", "11.222.333/0001-81"));
                App.Globais.CodigoUsuarioLogado = 1;
                // LUIZ is created through the UI after RITA (1) and CAIO (2), so the badge typed
                // below is "3".
                Executa("go PRINCIPAL", "tap CmdFuncioarios", "tap Novo", "type TxtNome LUIZ MELO", "tap CMDSalvarFuncionario", "back");
                // The receipt flag and address are set in SQL because the new-employee screen
                // leaves them off. Exactly one row must change.
                var recibo = new MySqlCommand("UPDATE funcionarios SET he04 = 1, email = @email WHERE nome = 'LUIZ MELO'", con);
                recibo.Parameters.AddWithValue("@email", email);
                Assert.Equal(1, recibo.ExecuteNonQuery());
                var luiz = Executa("tap CmdColetaPonto", "wait 1.5", "type Txtcodigobarras 3", "wait 1", "show");
                Assert.Contains("[toast] COMPROVANTE ENVIADO!", luiz);
                Assert.Contains("#LblContador Label", luiz);   // the countdown back to badge entry runs
                Assert.Contains(Directory.GetFiles(Path.Combine(maildir, "new")), m => File.ReadAllText(m).Contains("To: " + email));
            }
            finally { Executa("go PRINCIPAL"); Encerra(); App.Globais.CodigoUsuarioLogado = 0; }
        }

        [Fact]
        public void Painel_marca_o_funcionario_padrao_pelo_QRCode_da_empresa_e_recusa_o_vencido_e_o_de_outra_empresa()
        {
            try
            {
                Inicia();
                Funcionario("MARIA SILVA", "1001", tipobase: App.Globais.tipobase);
                // Enables QR code and badge entry, then picks the first listed employee, MARIA, as
                // the panel's default.
                Executa("tap CmdConfiguracoes", "toggle chkhabilitaQRCODE", "toggle chkhabilitabarras", "tap CmdSalvar", "tap CmdSelecionaFuncionarioPadrao", "tap icon_mais.png[0]");
                Preferences.Set("OPCOESValorboolean", "True");   // single-employee mode, as CmdAlternarModoFuncionario leaves it
                // Same home and same saida, so the preference survives and the output of both
                // starts is in saida.
                Inicia(home, cadastro: false);                  // the app started again: it opens the panel
                // Checks the whole saida because the panel opens during Inicia, before any Executa
                // slice.
                Assert.Contains("[tela] PainelFuncionario", saida.ToString());
                // Builds the encrypted text CNPJ + "[" + timestamp in dd/MM/yyyy HH:mm:ss + "|1".
                string Qr(System.DateTime quando, string cnpj) => ClsTripleDES.Encrypt(cnpj + "[" + quando.ToString("dd/MM/yyyy HH:mm:ss") + "|1");

                // A code six minutes old is refused, while one a minute old is accepted below, so
                // the time limit lies between those two.
                Assert.Contains("QRCODE EXPIRADO!", Executa("wait 1.5", "tap CmdMarcarPonto", "scan " + Qr(System.DateTime.Now.AddMinutes(-6), "00.000.000/0000-00"), "show"));
                // The code is valid in time, but its CNPJ differs from the free-mode CNPJ
                // "00.000.000/0000-00".
                Assert.Contains("QRCODE COM EMPRESA INCOMPATÍVEL!", Executa("tap CmdMarcarPonto", "scan " + Qr(System.DateTime.Now, "11.222.333/0001-81"), "show"));
                // Neither refused code stored a punch.
                Assert.Empty(Marcacoes());

                var marcou = Executa("tap CmdMarcarPonto", "scan " + Qr(System.DateTime.Now.AddMinutes(-1), "00.000.000/0000-00"), "wait 1", "show");
                Assert.Contains("MARCADO!" + System.Environment.NewLine + "MARIA SILVA", marcou);
                Assert.Contains("#webview1 WebView " + App.Globais.CaminhoWeb + "plataformaX/geolocalor.htm?-23.5505=-46.6333", marcou);
                var local = Marcacoes().Single().Split('|');
                Assert.Equal(new[] { "1", LatLon(-23.5505, -46.6333), "99" }, new[] { local[0], local[2], local[3] });
                Assert.Contains("Label \"" + local[1] + ":", marcou);

                // another employee's badge punches for that employee, not the panel's default one
                Funcionario("ANA COSTA", "2002", tipobase: App.Globais.tipobase);
                Assert.Contains("MARCADO!" + System.Environment.NewLine + "ANA COSTA", Executa("type Txtcodigobarras 2002", "wait 1", "show"));
                // ANA is code 2; the panel's default MARIA keeps code 1.
                Assert.Equal(new[] { "1", "2" }, Marcacoes().Select(m => m.Split('|')[0]));
            }
            finally { Encerra(); }
        }

        [Fact]
        public void Quadrante_gravado_na_posicao_atual_aceita_a_marcacao_dentro_e_recusa_fora()
        {
            try
            {
                Inicia();
                Funcionario("MARIA SILVA", "1001", tipobase: App.Globais.tipobase);
                // Saves a geofence at the current PONTO_GPS fix with a radius of 100 and dismisses
                // the success dialog.
                var gravado = Executa("tap CmdQuadrantes", "tap Preencher Localização GPS", "type DistanciaEntry 100", "type IdentificacaoEntry Sede",
                    "tap Salvar Quadrante", "answer OK", "show", "back");
                Assert.Contains("Quadrante Cadastrado com Sucesso!", gravado);
                // The latitude label is formatted in the current culture, like LatLon.
                Assert.Contains("Label \"" + (-23.5505).ToString() + "\"", gravado);
                Executa("tap CmdConfiguracoes", "toggle chkquadrante", "tap CmdSalvar", "tap CmdColetaPonto", "wait 1.5");

                System.Environment.SetEnvironmentVariable("PONTO_GPS", "-23.5510,-46.6337");   // about 70 m away: inside
                Assert.Contains("MARCADO!" + System.Environment.NewLine + "MARIA SILVA", Executa("tap CmdMarcarPonto", "wait 2.5", "tap CmdCancelaContador", "wait 3.5"));
                System.Environment.SetEnvironmentVariable("PONTO_GPS", "-22.9068,-43.1729");   // another city
                // The second position is far outside the 100 radius, so no punch is stored.
                Assert.Contains("Fora do Quadrante Permitido!", Executa("tap CmdMarcarPonto", "wait 2.5"));
                // The single stored punch carries the position at punch time, not Sede.
                Assert.EndsWith("|" + LatLon(-23.5510, -46.6337) + "|99", Marcacoes().Single());
            }
            finally { Encerra(); }
        }

        [Fact]
        public void Quadrante_premium_excluido_logo_apos_gravar_sai_da_base_do_cliente()
        {
            using var b = new BaseMariaDb();
            try
            {
                Inicia();
                App.Globais.Premium = true; // the test begins behind the licence check
                App.Globais.tipobase = 2;
                App.Globais.ConexaoClienteCrypt = b.Conexao;
                // No distance is typed. Excluir[0] deletes the first row, "Sim" confirms and "OK"
                // closes the success message.
                Assert.Contains("Quadrante Excluído com Sucesso!", Executa("tap CmdQuadrantes", "tap Preencher Localização GPS", "type IdentificacaoEntry Sede",
                    "tap Salvar Quadrante", "answer OK", "tap Excluir[0]", "answer Sim", "answer OK"));
                using var con = new MySqlConnection(b.Conexao);
                con.Open();
                // The deletion reached the customer's quadrantes table, which is left with no
                // rows.
                Assert.Equal(0L, new MySqlCommand("SELECT COUNT(*) FROM quadrantes", con).ExecuteScalar());
            }
            finally { Encerra(); }
        }

        [Fact]
        public void QRCode_gerado_para_o_funcionario_e_lido_em_outro_aparelho_pede_a_licenca_e_e_recusado()
        {
            // The second phone's licence lookup needs the central database connection.
            Assert.False(string.IsNullOrEmpty(FuncoesXm.RetornaConexaoClienteUso()), "PONTO_CENTRAL_DB is not set (the tests run through .ci/run)");
            using var b = new BaseMariaDb();
            string texto;
            try
            {
                Inicia();
                App.Globais.Premium = true; // the test begins behind the licence check
                App.Globais.tipobase = 2;
                App.Globais.ConexaoClienteCrypt = b.Conexao;
                App.Globais.ConexaoClienteCNPJ = "11.222.333/0001-81";
                Funcionario("RITA ALVES", "2001", conexao: b.Conexao);
                string Compartilhado(string escolha)
                {
                    // Picks an entry and shares, which writes qrcode.png into the cache folder
                    // that is decoded next.
                    Executa("pick PickerFuncionarios " + escolha, "tap CmdCompartilharQRCODE");
                    using var png = SKBitmap.Decode(Path.Combine(FileSystem.CacheDirectory, "qrcode.png"));   // the shared picture, read back
                    // Copying to Rgba8888 makes the raw bytes match the RGBA32 layout given to
                    // RGBLuminanceSource.
                    using var imagem = png.Copy(SKColorType.Rgba8888);
                    var fonte = new ZXing.RGBLuminanceSource(imagem.Bytes, imagem.Width, imagem.Height, ZXing.RGBLuminanceSource.BitmapFormat.RGBA32);
                    return new ZXing.QrCode.QRCodeReader().decode(new ZXing.BinaryBitmap(new ZXing.Common.HybridBinarizer(fonte))).Text;
                }
                Executa("tap CmdCarbonface");
                texto = Compartilhado("RITA ALVES - 1");
                // The decrypted text is CNPJ + "[" + today's date + "|" + a suffix. RITA and the
                // whole-company choice give different suffixes.
                Assert.Equal("11.222.333/0001-81[" + System.DateTime.Now.ToString("dd/MM/yyyy") + "|21", ClsTripleDES.Decrypt(texto));
                Assert.Equal("11.222.333/0001-81[" + System.DateTime.Now.ToString("dd/MM/yyyy") + "|10", ClsTripleDES.Decrypt(Compartilhado("TODOS OS FUNCIONÁRIOS - EMPRESA")));   // the company's code
            }
            finally { Encerra(); }

            // A new temporary home with no mode chosen, so the scanned code has to go through the
            // licence lookup.
            Inicia(cadastro: false);   // another phone, still choosing its mode
            var leitura = Executa("tap CmdQrCode", "scan " + texto, "wait 1");
            Assert.Contains("[toast] EMPREGADOR NÃO LOCALIZADO OU SEM ASSINATURA ATIVA!", leitura);
            Assert.Contains("ATIVAÇÃO NÃO APROVADA!", leitura);
            Assert.False(App.Globais.Premium);
            // The licence preference stays at its default "0", as it does when activation is
            // refused.
            Assert.Equal("0", Preferences.Get("OPCOESTexto02", "0"));
        }
    }
}
