/*
 * Walks through free mode as a user would, with text commands to a host session. It checks the
 * transcript, the local SQLite file and the Xamarin.Essentials preferences the app leaves behind.
 * Inicia can restart on an existing home folder to act as the same phone opened again, and the
 * tests use this to check what a second start does with the saved mode. Depois wraps an action and
 * returns only the output it produced, and the premium settings test points the globals at a
 * throwaway MariaDB base and restores them in finally.
 */
using System.IO;
using MySqlConnector;
using Ponto_Digital_GPS;
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Host;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.Views;
using Xamarin.Essentials;
using Xunit;

namespace PontoDigitalGPS.Tests
{
    /// <summary>Mode choice, free sign-up, default employee, settings (SMTP), reset and help, from the host's start.</summary>
    [Collection("App.Globais")]
    public class FreeModeTests
    {
        readonly StringWriter saida = new StringWriter();
        string home;
        HostSession host;

        /// <summary>A device as a fresh phone: its own PONTO_HOME and the session state of a just-started app.</summary>
        void Inicia(string homeExistente = null)
        {
            // With a folder passed in, the app restarts on the files and preferences of the
            // earlier start; with none, it gets an empty folder.
            home = homeExistente ?? Directory.CreateTempSubdirectory("ponto-free").FullName;
            System.Environment.SetEnvironmentVariable("PONTO_HOME", home);
            App.Globais.Premium = false;
            App.Globais.CodigoUsuarioLogado = 0;
            // ModoFuncionamento returns to 0 so a mode set by an earlier test does not carry into
            // this start.
            App.Globais.ModoFuncionamento = 0;
            App.Globais.ConexaoClienteCrypt = "";
            // Every start writes to the same saida, so after a restart the transcript still holds
            // the first start's output.
            host = HostSession.StartApp(saida);
        }

        string Depois(System.Action acao)
        {
            // Slices the transcript at its earlier length, which works because it only grows.
            int inicio = saida.ToString().Length;
            acao();
            return saida.ToString().Substring(inicio);
        }

        void Executa(params string[] comandos) { foreach (var c in comandos) host.Run(c); }

        /// <summary>
        /// The minimal free sign-up: a name and nothing else.
        /// </summary>
        void CadastroGratuito() => Executa("tap CmdModogratis", "type Txtnomeusuario Maria Silva", "tap CmdIniciarUsoGratis");

        string BaseLocal => Path.Combine(home, "appdata", "cadastros00000000000000.db");

        [Fact]
        public void Cadastro_gratuito_exige_nome_cria_a_base_e_abre_o_menu_principal()
        {
            Inicia();
            // Starting without a name only gives a toast and creates no local base.
            var erro = Depois(() => Executa("tap CmdModogratis", "tap CmdIniciarUsoGratis"));
            Assert.Contains("[toast] Nome obrigatório", erro);
            Assert.False(File.Exists(BaseLocal));

            // menu prints the side menu's entries, so PRINCIPAL shows that the main menu is in
            // use.
            var ok = Depois(() => Executa("type Txtnomeusuario Maria Silva", "type Txtemail maria@empresa.example", "tap CmdIniciarUsoGratis", "menu"));
            Assert.Contains("[tela] LoginPage", ok);
            Assert.Contains("- PRINCIPAL", ok);
            Assert.True(File.Exists(BaseLocal));
            // Sign-up leaves 1 in OPCOESTexto02; the delete-account test expects 0 there
            // afterwards.
            Assert.Equal("1", Preferences.Get("OPCOESTexto02", ""));
            Assert.Equal("maria@empresa.example", Preferences.Get("EmailUsuarioLogado", ""));
        }

        [Fact]
        public void Novo_inicio_segue_do_modo_salvo_sem_perguntar()
        {
            Inicia();
            CadastroGratuito();

            // A restart on the same home: the saved mode is read at start, so no mode choice is
            // shown.
            Inicia(home);   // the app started again on the same device
            var tela = Depois(() => Executa("show", "menu"));
            // StartsWith requires the login page to be the first screen the show command prints
            // after the restart.
            Assert.StartsWith("> show" + System.Environment.NewLine + "== LoginPage", tela);
            Assert.Contains("#CmdIrSejaPremium Button [Seja Premium]", tela);
            Assert.Contains("- COLETA DE PONTO", tela);
            Assert.Contains("[tela] LoginPage", Depois(() => Executa("back", "tap CmdModogratis")));   // the signed-up user goes on to the menu
        }

        [Fact]
        public void Funcionario_padrao_escolhido_na_lista_e_modo_funcionario_unico()
        {
            Inicia();
            CadastroGratuito();
            var dados = new DadosFuncionarios();
            // Two employees written directly through the data class, getting codes 1 and 2 on the
            // local base.
            foreach (var nome in new[] { "Ana Souza", "Bruno Lima" })
                dados.Gravarfuncionarios(new ItemFuncionarios { nome = nome, ativo = true, barras = "", cpf = "", datacadastro = "18/12/2026" }, App.Globais.tipobase, "");
            Assert.Contains("[tela] LoginPage", Depois(() => Executa("back", "tap CmdModogratis")));   // back at the start: the menu, no new sign-up

            // Leaving the search with back chooses no employee, so the next step still finds no
            // default.
            Assert.DoesNotContain("[falhou]", Depois(() => Executa("tap CmdSelecionaFuncionarioPadrao", "type TxtBuscarFuncionario 52998224725", "tap CmdBuscaFuncionario", "back")));   // a document number, too long for a code
            // Disabling the default and then switching to employee mode gives the warning, because
            // no default is chosen.
            var saidaPadrao = Depois(() => Executa("tap CmdSelecionaFuncionarioPadrao", "tap CmdDesabilitafuncionariopadrao", "tap CmdAlternarModoFuncionario"));
            Assert.Contains("VOCÊ DEVE PRIMEIRO SELECIONAR O FUNCIONÁRIO PADRÃO", saidaPadrao);

            // Entry [1] of the list is employee 2, which becomes the default; switching mode then
            // opens the employee panel, whose menu has the user login entry.
            var escolha = Depois(() => Executa("tap icon_mais.png[1]", "tap CmdAlternarModoFuncionario", "menu"));
            Assert.Contains("Bruno Lima CONFIGURADO COMO PADRÃO", escolha);
            Assert.Contains("[tela] PainelFuncionario", escolha);
            Assert.Contains("- LOGIN DE USUÁRIO", escolha);
            // The choice is kept in preferences as the employee's code and a true flag.
            Assert.Equal("2", Preferences.Get("OPCOESValornumerico", ""));
            Assert.Equal("True", Preferences.Get("OPCOESValorboolean", ""));

            Inicia(home);
            // Searching from the last loading message keeps the first start's output from
            // matching, and shows that a restart opens straight in employee mode.
            Assert.Contains("[tela] PainelFuncionario", saida.ToString().Substring(saida.ToString().LastIndexOf("Carregando Modo Funcionário")));
        }

        [Fact]
        public void Opcoes_grava_o_SMTP_do_cliente_e_o_email_de_teste_chega_ao_servidor()
        {
            string smtp = System.Environment.GetEnvironmentVariable("PONTO_TEST_SMTP");
            string maildir = System.Environment.GetEnvironmentVariable("PONTO_TEST_MAILDIR");
            Assert.False(string.IsNullOrEmpty(smtp) || string.IsNullOrEmpty(maildir), "PONTO_TEST_SMTP/PONTO_TEST_MAILDIR are not set (the tests run through .ci/run)");
            Inicia();
            CadastroGratuito();
            // The barcode switch is saved by the same button as the SMTP fields, and both are
            // checked in preferences.
            Executa("tap CmdConfiguracoes", "toggle Optservidorsmtp", "type ServerAddressEntry " + smtp.Split(':')[0], "type PortEntry " + smtp.Split(':')[1],
                "type UsernameEntry rh", "type PasswordEntry segredo", "type RemetenteEntry ponto@empresa.example", "toggle chkhabilitabarras", "tap CmdSalvar");
            Assert.Equal(smtp.Split(':')[1], Preferences.Get("Port", ""));
            Assert.Equal("True", Preferences.Get("habilitabarras", ""));

            // the user name is no e-mail address: the page asks for a destination first
            var pede = Depois(() => Executa("tap CmdConfiguracoes", "tap CmdEnviaEmailTeste", "show"));
            // With no destination known, the page shows a field for one instead of sending.
            Assert.Contains("#TxtEmailDestino Entry", pede);

            // A random part keeps this address unique among messages in the shared maildir.
            string destino = "gerente" + System.Guid.NewGuid().ToString("N").Substring(0, 8) + "@empresa.example";
            var envio = Depois(() => Executa("type TxtEmailDestino " + destino, "tap CmdEnviaEmailTeste"));
            Assert.Contains("[toast] COMPROVANTE ENVIADO!", envio);
            // Single requires exactly one message to this address.
            var recebido = Directory.GetFiles(Path.Combine(maildir, "new")).Select(File.ReadAllText).Single(m => m.Contains("To: " + destino));
            Assert.Contains("From: ponto@empresa.example", recebido);
            // The subject starts with the app's name from the globals.
            Assert.Contains("Subject: " + App.Globais.NomeAplicativo + " - www.nuvemsoftworks.example", recebido);
        }

        [Fact]
        public void Premium_salva_as_configuracoes_no_servidor_e_as_restaura()
        {
            // The free sign-up runs first, then the globals switch to premium on a throwaway base.
            using var baseteste = new BaseMariaDb();
            Inicia();
            CadastroGratuito();
            App.Globais.Premium = true; // the test begins behind the licence check
            App.Globais.tipobase = 2;
            App.Globais.ConexaoClienteCrypt = baseteste.Conexao;
            try
            {
                // Opens the settings page directly on the top page's navigation rather than
                // through the menu.
                HostSession.Top().Navigation.PushAsync(new Opcoes());
                // The save writes the settings to the base's configuracoes table as rows keyed by
                // name, so the address is read back from the serverAddress key.
                Executa("toggle Optservidorsmtp", "type ServerAddressEntry 127.0.0.1", "type PasswordEntry segredo", "toggle chkquadrante", "tap CmdSalvarDadosServidor");
                using (var con = new MySqlConnection(baseteste.Conexao))
                {
                    con.Open();
                    var cmd = new MySqlCommand("SELECT valorstring FROM configuracoes WHERE chave='serverAddress'", con);
                    Assert.Equal("127.0.0.1", cmd.ExecuteScalar());
                }

                HostSession.Top().Navigation.PushAsync(new Opcoes());
                // On a new page the password and switch are changed on screen, then restore must
                // bring back the saved password and switch state.
                var restaurado = Depois(() => Executa("type PasswordEntry outra", "toggle chkquadrante", "tap CmdRestaurarDadosServidor", "show"));
                Assert.Contains("#PasswordEntry Entry \"segredo\"", restaurado);
                Assert.Contains("#chkquadrante Switch ligado", restaurado);

                using (var con = new MySqlConnection(baseteste.Conexao))
                {
                    con.Open();
                    // Dropping the table makes the next save fail, which must show the not-saved
                    // toast and never the success text.
                    new MySqlCommand("DROP TABLE configuracoes", con).ExecuteNonQuery();
                }
                var falha = Depois(() => Executa("tap CmdSalvarDadosServidor"));
                Assert.DoesNotContain("GRAVADAS com Sucesso", falha);
                Assert.Contains("[toast] Configurações NÃO GRAVADAS no Servidor!", falha);
            }
            finally
            {
                App.Globais.Premium = false;
                App.Globais.ConexaoClienteCrypt = "";
            }
        }

        [Fact]
        public void Modo_gratuito_guarda_as_configuracoes_na_base_local_e_as_restaura()
        {
            Inicia();
            CadastroGratuito();
            // In free mode the same buttons go through the local base: the switch is toggled and
            // saved, toggled again on a new page, and the restore must show it on.
            Executa("tap CmdConfiguracoes", "toggle chkquadrante", "tap CmdSalvarDadosServidor");
            var restaurado = Depois(() => Executa("tap CmdConfiguracoes", "toggle chkquadrante", "tap CmdRestaurarDadosServidor", "show"));
            Assert.Contains("[toast] Configurações RESTAURADAS com Sucesso!", restaurado);
            Assert.Contains("#chkquadrante Switch ligado", restaurado);
        }

        [Fact]
        public void Excluir_conta_apaga_as_bases_e_volta_a_escolha_do_modo()
        {
            Inicia();
            CadastroGratuito();
            // Answering Não leaves the app and the local base as they were.
            var nao = Depois(() => Executa("tap CmdConfiguracoes", "tap CmdApagarDados", "answer Não"));
            Assert.DoesNotContain("[tela] AboutPage", nao);
            Assert.True(File.Exists(BaseLocal));

            // Answering Sim deletes the local base, sets the sign-up flag to 0 and returns to the
            // mode choice, whose menu no longer has PRINCIPAL.
            var sim = Depois(() => Executa("tap CmdApagarDados", "answer Sim", "show", "menu"));
            Assert.Contains("[tela] AboutPage", sim);
            Assert.Contains("#CmdModogratis Button [MODO GRATUITO]", sim);
            Assert.DoesNotContain("- PRINCIPAL", sim);
            Assert.False(File.Exists(BaseLocal));
            Assert.Equal("0", Preferences.Get("OPCOESTexto02", ""));
        }

        [Fact]
        public void Ajuda_abre_o_email_ao_suporte()
        {
            Inicia();
            CadastroGratuito();
            var console = System.Console.Out;
            // Console output goes to saida only for this test and is restored in finally, so later
            // tests keep the normal console.
            System.Console.SetOut(saida);   // the e-mail composer stand-in prints to the console
            try
            {
                // The support button carries the address as its text, and tapping it composes a
                // mail to that address with subject SAC.
                var ajuda = Depois(() => Executa("tap CmdAjuda", "tap Suporte: atendimento@empresa.example"));
                Assert.Contains("[tela] Ajuda", ajuda);
                Assert.Contains("[email] to=atendimento@empresa.example subject=SAC", ajuda);
            }
            finally { System.Console.SetOut(console); }
        }
    }
}
