/*
 * Drives the app through a host session with text commands (tap, type, toggle, scan, photo,
 * answer, show, wait) and checks two things: the transcript the session writes to a StringWriter,
 * and the rows left in the local SQLite file or in the customer's MariaDB base. Each test first
 * calls Inicia, which gives the app a new home folder, resets the shared App.Globais fields and
 * signs up in free mode. Premium tests then point the globals at a throwaway BaseMariaDb and put
 * them back in finally, because other test classes read the same static globals.
 */
using System.IO;
using System.Linq;
using Ponto_Digital_GPS;
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Host;
using Ponto_Digital_GPS.Models;
using Xunit;

namespace PontoDigitalGPS.Tests
{
    /// <summary>
    /// Employees, CEP look-up, companies and sectors, from the host's start. The CEP and CNPJ
    /// look-ups go to the web stand-in (stubs/Web) that .ci/run starts (PONTO_CEP_URL, PONTO_CNPJ_URL).
    /// </summary>
    [Collection("App.Globais")]
    public class CadastrosTests
    {
        readonly StringWriter saida = new StringWriter();
        string home;
        HostSession host;

        void Inicia()
        {
            // A new temporary folder per test, exported as PONTO_HOME, so the local database and
            // photo folder start empty; BaseLocal reads the same folder.
            home = Directory.CreateTempSubdirectory("ponto-cadastros").FullName;
            System.Environment.SetEnvironmentVariable("PONTO_HOME", home);
            // These globals are static and outlive a test, so every field an earlier test may have
            // changed returns to its starting value before the app starts.
            App.Globais.Premium = false;
            App.Globais.CodigoUsuarioLogado = 0;
            App.Globais.ConexaoClienteCrypt = "";
            App.Globais.codigobusca = 0;
            App.Globais.codigofuncionario = 0;
            App.Globais.CodigoFuncionarioemTela = 0;
            App.Globais.CodigoFuncionarioColeta = 0;
            host = HostSession.StartApp(saida);
            // Free sign-up with only a user name, the point every test in this class continues
            // from.
            Executa("tap CmdModogratis", "type Txtnomeusuario Teste", "tap CmdIniciarUsoGratis");
        }

        /// <summary>Inicia, then Premium behind the licence check on the customer's base, with its first users (1 logged in).</summary>
        void IniciaPremium(BaseMariaDb baseteste)
        {
            Inicia();
            App.Globais.Premium = true; // the test begins behind the licence check
            // Type 2 is the value these tests pass to the data classes together with a MariaDB
            // connection string.
            App.Globais.tipobase = 2;
            App.Globais.ConexaoClienteCrypt = baseteste.Conexao;
            App.Globais.CodigoUsuarioLogado = 1;
            // Creates the first users and the first company on the new base. User 1 must exist
            // because it is marked as logged in above, and the company test later finds this
            // company by searching for INICIAL.
            Assert.True(Utilitarios.CriarUsuariosIniciaisMySql(baseteste.Conexao, "ADMIN", "EMPRESA INICIAL", "11.222.333/0001-81"));
        }

        /// <summary>
        /// Puts back only Premium, the connection and the logged-in user; it is called from
        /// finally, so a failed assertion does not leave later tests in premium mode on a database
        /// that has been dropped.
        /// </summary>
        static void EncerraPremium()
        {
            App.Globais.Premium = false;
            App.Globais.ConexaoClienteCrypt = "";
            App.Globais.CodigoUsuarioLogado = 0;
        }

        string Executa(params string[] comandos)
        {
            // The transcript only grows, so cutting it at its earlier length returns just what
            // these commands printed, and an assertion cannot match the output of an earlier step.
            int inicio = saida.ToString().Length;
            foreach (var c in comandos) host.Run(c);
            return saida.ToString().Substring(inicio);
        }

        /// <summary>
        /// Opens the SQLite file that the free-mode app writes under the test's home folder;
        /// callers dispose it with using.
        /// </summary>
        SQLite.SQLiteConnection BaseLocal() => new SQLite.SQLiteConnection(Path.Combine(home, "appdata", "cadastros00000000000000.db"));

        [Fact]
        public void Funcionarios_cadastra_navega_altera_desativa_e_recebe_cracha_e_foto()
        {
            string smtp = System.Environment.GetEnvironmentVariable("PONTO_TEST_SMTP");
            string maildir = System.Environment.GetEnvironmentVariable("PONTO_TEST_MAILDIR");
            // The mail server comes as host:port and its delivery folder as a maildir; the test
            // fails at once when either is missing.
            Assert.False(string.IsNullOrEmpty(smtp) || string.IsNullOrEmpty(maildir), "PONTO_TEST_SMTP/PONTO_TEST_MAILDIR are not set (the tests run through .ci/run)");
            // The random part lets the test pick out its own message among mail other tests left
            // in the same maildir.
            string email = "maria" + System.Guid.NewGuid().ToString("N").Substring(0, 8) + "@empresa.example";
            Inicia();
            // Saves the SMTP settings first, so that the receipt sent from the employee card goes
            // to the test server. Split(':') takes the host from part 0 and the port from part 1.
            Executa("tap CmdConfiguracoes", "toggle Optservidorsmtp", "type ServerAddressEntry " + smtp.Split(':')[0], "type PortEntry " + smtp.Split(':')[1],
                    "type UsernameEntry rh", "type PasswordEntry segredo", "type RemetenteEntry ponto@empresa.example", "tap CmdSalvar");
            string foto = Path.Combine(home, "foto.png");
            // A 40 by 60 image in one solid colour, so the grey check below can read any pixel
            // inside it.
            using (var bmp = new SkiaSharp.SKBitmap(40, 60))
            using (var arq = File.OpenWrite(foto))
            {
                bmp.Erase(new SkiaSharp.SKColor(200, 40, 40));   // a coloured photo
                bmp.Encode(arq, SkiaSharp.SKEncodedImageFormat.Png, 100);
            }

            Executa("tap CmdFuncioarios");
            // Saving a new employee without a name only shows this toast.
            Assert.Contains("[toast] DIGITE O NOME DO FUNCIONÁRIO!", Executa("tap Novo", "tap CMDSalvarFuncionario"));
            // The two employees get codes 1 and 2 in save order; the database checks below rely on
            // that.
            Executa("type TxtNome Maria Souza", "tap CMDSalvarFuncionario", "tap Novo", "type TxtNome Joao Lima", "tap CMDSalvarFuncionario");

            Assert.Contains("#Txtnome[0] Entry \"Maria Souza\"", Executa("tap Voltar", "show"));
            Assert.Contains("[toast] COMPROVANTE ENVIADO!", Executa($"type Txtemail[0] {email}", "tap Enviar Comprovante de Teste"));
            // Each message in the maildir's new folder is a file; the check passes if any one of
            // them has this To header.
            Assert.Contains(Directory.GetFiles(Path.Combine(maildir, "new")), m => File.ReadAllText(m).Contains("To: " + email));
            // Changes the job title and the active switch on the first card and saves, then reads
            // a barcode through the scanner and replaces the photo. The wait gives the photo step
            // time to finish before the files are checked.
            Executa("type Txtcargo[0] Caixa", "toggle Chkativo[0]", "tap Salvar Alterações",
                    "tap CmdLerBarras[0]", "scan 7891234567895", $"photo {foto}", "tap Alterar Foto", "wait 1");

            using var db = BaseLocal();
            // Card [0] is employee 1, so all changes land on that row, while employee 2 stays
            // active.
            var maria = db.Table<ItemFuncionarios>().Single(f => f.codigo == 1);
            Assert.Equal(("Caixa", false, "7891234567895"), (maria.cargo, maria.ativo, maria.barras));
            Assert.True(db.Table<ItemFuncionarios>().Single(f => f.codigo == 2).ativo);
            Assert.True(File.Exists(Path.Combine(home, "appdata", "fotos", "1_funcionarios.jpg")));
            // The photo is stored as a colour file and a _pb copy. Pixel (5,5) lies inside the
            // solid image, and a tolerance of 2 between channels allows for JPEG rounding.
            using var pb = SkiaSharp.SKBitmap.Decode(Path.Combine(home, "appdata", "fotos", "1_funcionarios_pb.jpg"));
            var cinza = pb.GetPixel(5, 5);   // the black-and-white copy is grey: R = G = B
            Assert.True(System.Math.Abs(cinza.Red - cinza.Green) <= 2 && System.Math.Abs(cinza.Green - cinza.Blue) <= 2, cinza.ToString());
        }

        [Fact]
        public void ConsultaCep_preenche_o_endereco_pelo_servico_e_recusa_cep_desconhecido()
        {
            Inicia();
            Executa("tap CmdFuncioarios", "tap Novo", "type TxtNome Ana Pereira", "tap CMDSalvarFuncionario");
            // Opening the look-up for an employee with no CEP and backing out must print no error.
            Assert.DoesNotContain("[erro]", Executa("tap Consultar CEP", "back"));   // a new employee has no CEP yet

            // Typing an unknown CEP on the card runs the look-up at once; its alert waits for the
            // answer given on the next line.
            Assert.Contains("[alerta] Erro | CEP não encontrado ou inválido.", Executa("type Txtcep[0] 99999999"));
            Executa("answer OK", "tap Consultar CEP");
            // A known CEP typed on the look-up page fills the street from the service's reply.
            Assert.Contains("#TxtLogradouro Entry \"Praça da Sé\"", Executa("type TxtCEP 01001-000", "show"));
            Assert.Contains("[toast] Endereço do Funcionário Alterado com Sucesso!", Executa("type TxtNumero 100", "tap CmdSalvarEndereco"));

            using var db = BaseLocal();
            var ana = db.Table<ItemFuncionarios>().Single();
            // The saved row joins the service's street, district, city and state with the typed
            // house number.
            Assert.Equal(("01001-000", "Praça da Sé", "100", "Sé", "São Paulo", "SP"), (ana.cep, ana.logradouro, ana.numero, ana.bairro, ana.municipio, ana.estado));
        }

        [Fact]
        public void Empresas_premium_cadastra_pelo_CNPJ_altera_e_exclui_na_base_do_cliente()
        {
            // The using declaration drops the database even when an assertion fails; the finally
            // block only restores the globals.
            using var baseteste = new BaseMariaDb();
            IniciaPremium(baseteste);
            try
            {
                Executa("tap CmdAjuda", "back", "tap CmdEmpresas", "tap Novo");
                Assert.Contains("[toast] Identifique a empresa!", Executa("tap CMDSalvarEmpresa"));
                // A CNPJ the look-up service does not know gives only this toast.
                Assert.Contains("[toast] Dados não disponíveis!", Executa("type TxtCNPJ 99888777000166"));
                var consulta = Executa("type TxtCNPJ 44555666000181", "show");
                Assert.Contains("#TxtRazaoSocial Entry \"INDUSTRIA MODELO S.A.\"", consulta);
                Assert.Contains("#ComboEstado Picker \"Estado (UF)\" = \"MG - Minas Gerais\"", consulta);   // the look-up's UF, chosen in the list
                // The initial company holds code 1, so the first save here becomes company 2 and
                // the second becomes company 3; the card then shows company 3.
                var salva = Executa("type TxtResponsavel CARLOS", "tap CMDSalvarEmpresa", "tap Novo", "type TxtCNPJ 77888999000181", "tap CMDSalvarEmpresa", "show");
                foreach (var texto in new[] { "Label \"Código: 3\"", "Label \"Pessoa Jurídica\"", "SERVICOS DEMONSTRACAO EIRELI" })
                    Assert.Contains(texto, salva);   // the card shows the company just saved
                // Excluir on this card deletes company 3, leaving companies 1 and 2 before the
                // steps below.
                Assert.Contains("[toast] Empresa Excluído com Sucesso!", Executa("tap Excluir"));

                // company 1 deleted too: Empresas opens on the new-company frame
                Executa("tap Buscar", "type TxtBuscaEmpresas MODELO", "tap Selecionar", "type Txtbairro[0] FUNCIONARIOS", "tap Salvar Alterações",
                    "tap Buscar", "type TxtBuscaEmpresas INICIAL", "tap Selecionar", "tap Excluir", "back");
                Assert.Contains("#CMDSalvarEmpresa Button [Salvar Empresa]", Executa("tap CmdEmpresas", "show"));

                // Single fails unless the listing returns exactly one company. That company is
                // code 2, with its CNPJ formatted, and with the district changed through the
                // search.
                var e = new DadosEmpresas().RetornaDadosEmpresas(0, false, 2, baseteste.Conexao).Single();
                Assert.Equal((2, "44.555.666/0001-81", "MODELO", "30.130-010", "FUNCIONARIOS"), (e.codigo, e.cnpj, e.fantasia, e.cep, e.bairro));
                // The street, city, state and phone come from the CNPJ look-up reply, and
                // responsavel is the name typed before saving.
                Assert.Equal(("PRACA SETE DE SETEMBRO", "BELO HORIZONTE", "MG - Minas Gerais", "(31) 2222-5555", "CARLOS", 1), (e.logradouro, e.municipio, e.estado, e.tel, e.responsavel, e.tipopessoa));
            }
            finally { EncerraPremium(); }
        }

        [Fact]
        public void Funcionarios_premium_cartao_com_foto_da_web_abre_carga_horaria_e_cep()
        {
            using var baseteste = new BaseMariaDb();
            IniciaPremium(baseteste);
            try
            {
                // In premium mode the new employee's card refers to a photo file ending in
                // _1_funcionarios.jpg, where 1 is the employee's code; wait 1 lets it load.
                var cartao = Executa("tap CmdAjuda", "back", "tap CmdFuncioarios", "tap Novo", "type TxtNome Maria Souza", "tap CMDSalvarFuncionario", "wait 1", "show");
                Assert.Contains("_1_funcionarios.jpg", cartao);   // the photo from the web folder
                Assert.Contains("#Txtnome[0] Entry \"Maria Souza\"", cartao);
                // Carga Horária on the card opens the schedule page; back returns to the card, and
                // its Consultar CEP opens a page headed by the employee's name.
                Assert.Contains("#Lblinformacaoselecionadata", Executa("tap Carga Horária", "wait 1", "show"));
                Assert.Contains("#LblNomeFuncionario Label \"Maria Souza\"", Executa("back", "tap Consultar CEP", "wait 1", "show"));
            }
            finally { EncerraPremium(); }
        }

        [Fact]
        public void Setores_cadastra_e_lista_na_base_local()
        {
            Inicia();
            // Setores is reached through the sub-registers menu, and saving with no description
            // only warns.
            Executa("tap CmdSubCadastros", "tap CmdSetores");
            Assert.Contains("[toast] Necessário Preencher Setor!", Executa("tap CMDSalvarSubCadastros"));
            // TxtValor is optional: the second sector is saved without it and reads back as an
            // empty string.
            Executa("type TxtDescricao Producao", "type TxtValor Carlos", "tap CMDSalvarSubCadastros");
            var tela = Executa("tap Novo", "type TxtDescricao Vendas", "tap CMDSalvarSubCadastros", "show");
            Assert.Contains("[toast] Cadastro de SETORES realizado com sucesso!", tela);
            Assert.Contains("Label \"Vendas\"", tela);

            using var db = BaseLocal();
            // ToList loads the rows first, so the tuple projection runs in memory.
            Assert.Equal(new[] { (1, "Producao", "Carlos"), (2, "Vendas", "") },
                db.Table<ItemSubCadastros>().OrderBy(s => s.codigo).ToList().Select(s => (s.codigo, s.descricao, s.valor)));
        }
    }
}
