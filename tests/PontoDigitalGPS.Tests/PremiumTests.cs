/*
 * Tests the Premium flows with the same HostSession harness. Two tests stay outside the licence:
 * activation refused by the empty central database, and a store purchase that is not paid. The
 * other three call Premium after Inicia to point the globals at a disposable BaseMariaDb, then
 * test login, users and permissions, and offline sync. Inicia starts each host on a new temporary
 * home and clears Premium and the logged user. Encerra, run in the finally blocks, restores the
 * globals and clears PONTO_OFFLINE.
 */
using System.IO;
using System.Reflection;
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
    /// <summary>
    /// Premium activation and subscription (refused: the central database is empty and the store
    /// answers unpaid), then, beginning behind the licence check, user login, users and permissions, and the
    /// offline sync against a customer MariaDB.
    /// </summary>
    [Collection("App.Globais")]
    public class PremiumTests
    {
        /// <summary>
        /// Typed as digits on the activation page and expected back in this formatted form in the
        /// refusal toast.
        /// </summary>
        const string CNPJ = "11.222.333/0001-81";
        readonly StringWriter saida = new StringWriter();
        HostSession host;

        string Executa(params string[] comandos)
        {
            // Returns only the output of these commands, sliced from saida's earlier length.
            int inicio = saida.ToString().Length;
            foreach (var c in comandos) host.Run(c);
            return saida.ToString().Substring(inicio);
        }

        void Inicia()
        {
            // A new temporary home for each start, so preferences and local bases never carry over
            // between tests.
            System.Environment.SetEnvironmentVariable("PONTO_HOME", Directory.CreateTempSubdirectory("ponto-premium").FullName);
            App.Globais.Premium = false;
            App.Globais.CodigoUsuarioLogado = 0;
            host = HostSession.StartApp(saida);
        }

        /// <summary>The test begins behind the licence check: Premium on the customer's base.</summary>
        static void Premium(BaseMariaDb b)
        {
            // Must run after Inicia, which sets Premium back to false.
            App.Globais.Premium = true;
            App.Globais.tipobase = 2;
            App.Globais.ConexaoClienteCrypt = b.Conexao;
            App.Globais.ConexaoClienteCNPJ = CNPJ;
        }

        static void Encerra()
        {
            App.Globais.Premium = false;
            App.Globais.ConexaoClienteCrypt = "";
            App.Globais.ConexaoClienteCNPJ = "00.000.000/0000-00";
            App.Globais.CodigoUsuarioLogado = 0;
            // Clearing PONTO_OFFLINE here means a failed sync test does not leave later hosts
            // offline.
            System.Environment.SetEnvironmentVariable("PONTO_OFFLINE", null);
        }

        /// <summary>The user login page, then its step after the licence check (which refuses here).</summary>
        string AbreLogin()
        {
            var pagina = new AcessoUsuarioModoPremium();
            // The page must be the current MainPage before its step runs, since the commands act
            // on the current screen.
            Xamarin.Forms.Application.Current.MainPage = new Xamarin.Forms.NavigationPage(pagina);
            // The method is non-public, so it is found by reflection. If it is renamed, GetMethod
            // returns null and Invoke throws.
            typeof(AcessoUsuarioModoPremium).GetMethod("IniciaSelecaodeUsuario", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pagina, null);
            return Executa("wait 1", "show");
        }

        [Fact]
        public void Ativacao_por_CNPJ_CPF_e_email_e_recusada_pela_base_central_vazia()
        {
            Assert.False(string.IsNullOrEmpty(FuncoesXm.RetornaConexaoClienteUso()), "PONTO_CENTRAL_DB is not set (the tests run through .ci/run)");
            Inicia();
            // Fills the CNPJ, CPF and email forms in turn. The "show" at the end captures the
            // final screen together with every toast.
            var tela = Executa("tap CmdModoPremium", "tap CmdVerificarUtilizador", "type TxtCNPJ 11222333000181",
                "toggle OptTipoPessoaFisica", "type TxtCPF 12345678909", "toggle OptTipoEmail", "type TxtEMAIL dono@empresa.example", "show");
            Assert.Contains("[toast] Informe o CNPJ", tela);
            // Each of the three identifiers produced its own refusal toast, in its formatted form.
            foreach (var id in new[] { CNPJ, "123.456.789-09", "dono@empresa.example" })
                Assert.Contains("[toast] EMPREGADOR NÃO LOCALIZADO OU SEM ASSINATURA ATIVA!" + System.Environment.NewLine + id, tela);
            Assert.Contains("#CmdRenovaAssinatura Button [RENOVAR ASSINATURA]", tela);
            Assert.False(App.Globais.Premium);
            // The licence preference keeps its default "0".
            Assert.Equal("0", Preferences.Get("OPCOESTexto02", "0"));
        }

        [Fact]
        public void Assinatura_sem_preco_da_loja_e_compra_nao_paga()
        {
            Inicia();
            // Goes from free mode to the Premium offer and tries to buy.
            var tela = Executa("tap CmdModogratis", "type Txtnomeusuario Carla", "tap CmdIniciarUsoGratis", "tap CmdIrSejaPremium", "wait 1.5", "show", "tap CmdAssinar", "show");
            Assert.Contains("[tela] VentagensPremium", tela);
            Assert.Contains("#LblValorMensal Label \"Consulte o valor na loja de aplicativos\"", tela);
            Assert.Contains("[loja] compra de " + App.Globais.IdProdutoANDROID + ": não paga", tela);
            Assert.Contains("[toast] Pagamento Cancelado!", tela);
            // LastIndexOf cuts the output at the last render of VentagensPremium, so the button
            // checked is the one shown after the cancelled payment.
            Assert.Contains("#CmdAssinar Button [ASSINAR MODO PREMIUM PONTO DIGITAL]", tela.Substring(tela.LastIndexOf("== VentagensPremium")));   // offered again
            Assert.False(App.Globais.Premium);
        }

        [Fact]
        public void Login_recusa_senha_errada_entra_e_guarda_o_auto_login()
        {
            using var b = new BaseMariaDb();
            try
            {
                Inicia();
                Premium(b);
                var usuarios = new DadosUsuarios();
                foreach (var (nome, senha) in new[] { ("ANA GERENTE", "4321"), ("JOAO OPERADOR", "abc") })
                    usuarios.GravarUsuarios(new ItemUsuarios { nome = nome, pass = Crypto.Encrypt(senha), ativo = true, datacadastro = "18/12/2026", expiracao = "", cpf = "", codexterno = "", nascimento = "" }, 2, b.Conexao);

                Assert.Contains("#Combousuarios Picker \"\" = (nenhum) {0:ANA GERENTE - 1 | 1:JOAO OPERADOR - 2}", AbreLogin());
                // JOAO is picked at index 1 and ANA's password is typed, so the password check
                // fails.
                Assert.Contains("[toast] Senha não confere", Executa("pick Combousuarios 1", "type Txtsenha 4321"));
                Assert.Contains("[tela] LoginPage", Executa("type Txtsenha abc"));
                Assert.Equal((2, "JOAO OPERADOR"), (App.Globais.CodigoUsuarioLogado, App.Globais.NomeUsuarioLogado));
                // The auto-login copy uses ClsTripleDES, not the Crypto scheme of the user table.
                Assert.Equal("abc", ClsTripleDES.Decrypt(Preferences.Get("USUARIOTexto02", "")));   // auto-login keeps the password, encrypted
                Assert.True(App.Globais.AutoLogin);
            }
            finally { Encerra(); }
        }

        [Fact]
        public void Usuario_novo_senha_e_permissoes_liberam_e_bloqueiam_o_menu()
        {
            using var b = new BaseMariaDb();
            try
            {
                Inicia();
                Premium(b);
                // true means access rights were inserted. The repeat call finds them already
                // present and returns false.
                Assert.True(Utilitarios.CriarUsuariosIniciaisMySql(b.Conexao, "ADMIN", "EMPRESA INICIAL", CNPJ));   // the first start's users 1 and 2, every permission
                Assert.False(Utilitarios.CriarUsuariosIniciaisMySql(b.Conexao, "ADMIN", "EMPRESA INICIAL", CNPJ));   // run again, no access right goes in
                using (var con = new MySqlConnection(b.Conexao))
                {
                    con.Open();
                    // Removes user 2 and every right, leaving only user 1, to test the partial
                    // re-run.
                    new MySqlCommand("DELETE FROM usuarios WHERE codigo = 2; DELETE FROM acessos", con).ExecuteNonQuery();
                }
                Assert.True(Utilitarios.CriarUsuariosIniciaisMySql(b.Conexao, "ADMIN", "EMPRESA INICIAL", CNPJ));   // user 1 is there: user 2 and the rights still go in
                App.Globais.CodigoUsuarioLogado = 1;
                Xamarin.Forms.Application.Current.MainPage = new Xamarin.Forms.NavigationPage(new LoginPage());
                // The first JOAO save has no password and is refused. The second save, after
                // typing one, goes through.
                var cadastro = Executa("wait 1", "tap CmdUsuarios", "tap Cadastrar", "type TxtNome ANA GERENTE", "type TxtSenha 4321", "tap CMDSalvarUsuario",
                    "tap Cadastrar", "type TxtNome JOAO OPERADOR", "tap CMDSalvarUsuario", "type TxtSenha abc", "tap CMDSalvarUsuario", "show");
                Assert.Contains("[toast] Obrigatório definir senha de acesso!", cadastro);
                // Codes 1 and 2 belong to the initial users and ANA takes 3, so JOAO's record is
                // 4.
                Assert.Contains("Label \"4\"", cadastro.Substring(cadastro.LastIndexOf("== Usuarios")));   // the new user's record
                // Row 0 is given the Funcionários and user rights and the password joao2026. The
                // JOAO OPERADOR - 4 login below then uses both.
                Executa("tap CmdPermissoes[0]", "toggle OptFUNCIONARIOS", "toggle OptDadosUsuarios", "tap CmdConfirmaPermissoes",
                    "tap CmdAlterarSenha[0]", "type TxtAlteraSenha joao2026", "tap CmdConfirmaSenha");

                AbreLogin();
                Assert.Contains("[tela] LoginPage", Executa("pick Combousuarios JOAO OPERADOR - 4", "type Txtsenha joao2026"));
                // The granted right opens Funcionários. Configurações was not granted and is
                // refused.
                Assert.Contains("[tela] Funcionarios", Executa("tap CmdFuncioarios", "wait 1", "back"));
                Assert.Contains("[toast] Usuário não possui permissão", Executa("tap CmdConfiguracoes"));

                // JOAO has permission 139 (permissions), not 138 (password): the buttons follow them
                var usuarios = Executa("tap CmdUsuarios", "show");
                Assert.Contains("#CmdPermissoes[0] Button [Permissões de Acesso]" + System.Environment.NewLine, usuarios);
                Assert.Contains("#CmdAlterarSenha[0] Button [Alterar Senha] (desabilitado)", usuarios);
                // revoked: the same user is shown (codigobusca), Funcionários is stopped
                Executa("tap CmdPermissoes[0]", "toggle OptFUNCIONARIOS", "tap CmdConfirmaPermissoes", "back");
                // After the right is removed, the same menu entry is refused.
                Assert.Contains("[toast] Usuário não possui permissão", Executa("tap CmdFuncioarios"));
                Assert.False(FuncoesXm.Verificaseusuariotempermissao(2, 3, 2, b.Conexao));   // ANA got no rows
            }
            finally { Encerra(); }
        }

        [Fact]
        public void Sincronia_traz_funcionarios_e_envia_as_marcacoes_feitas_sem_rede()
        {
            using var b = new BaseMariaDb();
            try
            {
                Inicia();
                Premium(b);
                // Codes 1, 2 and 3 in the customer base.
                foreach (var (nome, barras) in new[] { ("MARIA SILVA", "1001"), ("PEDRO SOUZA", "1002"), ("LUCIA LIMA", "1003") })
                    new DadosFuncionarios().Gravarfuncionarios(new ItemFuncionarios { nome = nome, barras = barras, ativo = true, cpf = "", PIS = "", codempresa = "1", datacadastro = "18/12/2026" }, 2, b.Conexao);
                // Badge entry is enabled through the preference directly, with no settings screen.
                Preferences.Set("habilitabarras", "True");
                Xamarin.Forms.Application.Current.MainPage = new Xamarin.Forms.NavigationPage(new LoginPage());
                // Sync copies the customer's employees into the device's local base for this CNPJ.
                Executa("wait 1", "tap CmdSincronizarDados");
                Assert.Equal(new[] { "MARIA SILVA", "PEDRO SOUZA", "LUCIA LIMA" }, FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(0, "", "", 0, false, CNPJ).Select(f => f.nome));

                System.Environment.SetEnvironmentVariable("PONTO_OFFLINE", "1");
                // With PONTO_OFFLINE set, badges 1001 and 1003 punch locally and 9999 is refused.
                var coleta = Executa("tap CmdColetaPonto", "wait 1.5", "type Txtcodigobarras 1001", "tap CmdCancelaContador", "wait 3",
                    "type Txtcodigobarras 9999", "show", "wait 3", "type Txtcodigobarras 1003", "tap CmdCancelaContador", "wait 3", "back");
                Assert.Contains("FUNCIONÁRIO NÃO LOCALIZADO!", coleta);
                using var con = new MySqlConnection(b.Conexao);
                con.Open();
                // No offline punch reached the server.
                Assert.Equal(0L, new MySqlCommand("SELECT COUNT(*) FROM inseridos", con).ExecuteScalar());

                System.Environment.SetEnvironmentVariable("PONTO_OFFLINE", null);
                // Back online, sync sends the two local punches; the count is shown with two
                // digits.
                Assert.Contains("FORAM INCLUÍDAS 02 MARCAÇÕES", Executa("tap CmdSincronizarDados"));
                var enviadas = new List<string>();
                using (var r = new MySqlCommand("SELECT codigofuncionario, origem FROM inseridos ORDER BY codigo", con).ExecuteReader())
                    while (r.Read()) enviadas.Add(r.GetInt32(0) + "|" + r.GetString(1));
                // Codes 1 and 3 in punch order, each with origin 99, the local origin, where the
                // online terminal test above expects 79 on the server.
                Assert.Equal(new[] { "1|99", "3|99" }, enviadas);
                Assert.Empty(FuncoesDataBaseOffline.RetornadadosInseridos_OFFLINE(0, CNPJ));   // sent, then cleared on the device
                // The local punches were cleared after sending, so a second sync reports no
                // inclusion.
                Assert.DoesNotContain("INCLUÍDAS", Executa("tap CmdSincronizarDados"));            // nothing is sent twice
            }
            finally { Encerra(); }
        }
    }
}
