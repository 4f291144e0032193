/*
 * Records app subscriptions and ties each paying user to a client database. It reads and inserts
 * rows in the assinaturas table, finds or claims a clientesuso row for the user, and runs setup
 * scripts on a client's own database. ProcessarPagamento drives the payment path: it looks up the
 * user's existing clientesuso row by email and product, or else claims the smallest empty base. It
 * then updates that row through Alterar_Informacoes_Base_Vazia and stores the user on the device
 * through ATIVAR_ASSINATURA_NO_DISPOSITIVO. ExecutarScriptsBaseDeDados fetches a script from the
 * server, fills in its placeholders, gets the client's connection string from
 * RetornaStrConexaobasenova and runs each statement through Executacomandonoservidor. Several
 * methods branch on tipobase, where 2 selects MySqlConnector and other values select SqlClient,
 * and most failures are caught and returned as null, -1, 0, false or a SUPORTE: message.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Data;
using System.Net.Mail;
using System.Net.Http;
using System.Text.Json;

using System.Collections.Generic;
using Ponto_Digital_GPS.Models;
using Xamarin.Forms;

using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Essentials;
using MySqlConnector;
using System.Data.SqlClient;


namespace Ponto_Digital_GPS.ClassesBD
{
    /// <summary>
    /// Has no fields; each method that touches a database creates, opens and closes its own
    /// connection per call, so a fresh instance per use, as in ProcessarPagamento, behaves the same
    /// as a shared one.
    /// </summary>
    public class DadosAssinaturas 
    {

        /// <summary>
        /// utiliza campo codigo na tabela assinaturas
        /// </summary>
        internal List<ItemAssinaturas> RetornaDadosAssinaturas(int codigoAssinatura, string UserEmail, string IdProduto, int tipobase)
        {
            // Builds a SELECT on assinaturas and maps each row to an ItemAssinaturas. The query
            // always runs through MySqlConnector, whatever tipobase is. Any exception, including a
            // conversion failure on a single row, makes the whole call return null rather than a
            // partial list.
            string strConexaoAssinaturas = FuncoesXm.RetornaConexaoClienteUso();

            try
            {
                List<ItemAssinaturas> dados = new List<ItemAssinaturas>();
                string comando = "SELECT * FROM assinaturas ";
                // codigo takes priority: when it is above zero the email filter is ignored, and a
                // blank email with codigo 0 adds no filter at all. Example: codigo 0 with both
                // email and product set gives SELECT * FROM assinaturas  WHERE UserEmail =
                // @UserEmail AND IdProduto = @IdProduto. A null UserEmail with codigo 0 throws
                // inside the try, so the method returns null.
                if (codigoAssinatura > 0)
                {
                    comando = comando + " WHERE codigo = @codigo";
                } else if (UserEmail.Trim() != "")
                {
                    comando = comando + " WHERE UserEmail = @UserEmail";
                }

                if (IdProduto != "")
                {
                    // The base text contains no WHERE, so a match here can only come from the
                    // branch above; in that case the product filter is joined with AND.
                    if (comando.IndexOf("WHERE") > 0)
                    {
                        comando = comando + " AND IdProduto = @IdProduto";
                    }
                    else
                    {
                        comando = comando + " WHERE IdProduto = @IdProduto";
                    }
                }
                MySqlConnection conexao = new MySqlConnection(strConexaoAssinaturas);
                MySqlCommand comandoSql = new MySqlCommand(comando, conexao);
                // All three parameters are bound whatever filters ended up in the text, and codigo
                // is passed as a string.
                comandoSql.Parameters.AddWithValue("@codigo", codigoAssinatura.ToString());
                comandoSql.Parameters.AddWithValue("@UserEmail", UserEmail);
                comandoSql.Parameters.AddWithValue("@IdProduto", IdProduto);

                DataSet ds = new DataSet();
                comandoSql.CommandText = comando;
                comandoSql.Connection = conexao;
                conexao.Open();
                MySqlDataAdapter da = new MySqlConnector.MySqlDataAdapter(comandoSql);
                da.Fill(ds);

                // The adapter fills a single result table. The connection is closed before
                // mapping, since the DataTable already holds the rows in memory.
                DataTable Tabela = ds.Tables[0];

                conexao.Close();
                foreach (DataRow linha in Tabela.Rows)
                {
                    ItemAssinaturas assinaturasRec = new ItemAssinaturas();
                    // Each column goes through ToString and then Convert. A NULL date or number
                    // becomes an empty string, which fails conversion and sends control to the
                    // catch.
                    assinaturasRec.codigo = Convert.ToInt32(linha["codigo"].ToString());
                    assinaturasRec.datacadastro = Convert.ToDateTime(linha["datacadastro"].ToString());
                    assinaturasRec.nomeusuario = linha["nomeusuario"].ToString();
                    assinaturasRec.DataPagamentoUTC = Convert.ToDateTime(linha["DataPagamentoUTC"].ToString());
                    assinaturasRec.UserEmail = linha["UserEmail"].ToString();
                    assinaturasRec.IdProduto = linha["IdProduto"].ToString();
                    assinaturasRec.TokenPagamento = linha["TokenPagamento"].ToString();
                    assinaturasRec.codbase = Convert.ToInt32(linha["codbase"].ToString());
                    assinaturasRec.numeromeses = Convert.ToInt32(linha["numeromeses"].ToString());
                    
                    dados.Add(assinaturasRec);

                }
                return dados;
            }
            catch (Exception ex)
            {
                string erro = ex.Message;
                // null signals failure to the caller and is distinct from an empty list, which
                // means no rows matched. The exception message is kept only in a local.
                return null;
            }
        }

        // Grava Novo Pagamento 
        public string GravarNovoPagamentoAssinatura(ItemRetornoPagamentoEfetuado retorno, int tipobase)
        {
            // Inserts one subscription row and returns the new codigo as text. If anything throws,
            // it returns a message starting with SUPORTE: instead, so callers tell the two
            // outcomes apart by content.
            string strConexaoAssinaturas = FuncoesXm.RetornaConexaoClienteUso();

            // The VALUES list has no column names, so its order must match the column order of
            // assinaturas, from codigo through to hash.
            string comando = "INSERT INTO assinaturas " +
             "VALUES(codigo,  @datacadastro, @nomeusuario, @Success,  @UserEmail,  @IdPagamento,  @DataPagamentoUTC,  @TokenPagamento,  @IdProduto, @codbase, @numeromeses,   @hash)";


            // Commands are built for both providers up front; only the one that matches tipobase
            // is opened.
            SqlConnection conexaoSQL = new SqlConnection(strConexaoAssinaturas);
            SqlCommand comandoSql = new SqlCommand(comando, conexaoSQL);

            MySqlConnection conexaoMySql = new MySqlConnection(strConexaoAssinaturas);
            MySqlCommand comandoSqlMySql = new MySqlCommand(comando, conexaoMySql);

            try
            {
                if (tipobase == 2)
                {
                    comandoSqlMySql.CommandText = comando;
                    comandoSqlMySql.Connection = conexaoMySql;
                    comandoSqlMySql.Parameters.AddWithValue("@datacadastro", retorno.datacadastro);
                    
                    // nomeusuario comes from the logged-in user in App.Globais, not from retorno.
                    // IdProduto and numeromeses are fixed to pontodigital and 1, whatever retorno
                    // carries.
                    comandoSqlMySql.Parameters.AddWithValue("@nomeusuario", App.Globais.NomeUsuarioLogado);
                    comandoSqlMySql.Parameters.AddWithValue("@Success", retorno.Success);
                    comandoSqlMySql.Parameters.AddWithValue("@UserEmail", retorno.UserEmail);
                    
                    comandoSqlMySql.Parameters.AddWithValue("@IdPagamento", retorno.IdPagamento);
                    comandoSqlMySql.Parameters.AddWithValue("@DataPagamentoUTC", retorno.DataPagamentoUTC);
                    comandoSqlMySql.Parameters.AddWithValue("@TokenPagamento", retorno.TokenPagamento);
                    comandoSqlMySql.Parameters.AddWithValue("@IdProduto", "pontodigital");
                    comandoSqlMySql.Parameters.AddWithValue("@codbase", retorno.codbase);
                    comandoSqlMySql.Parameters.AddWithValue("@numeromeses", "1");
                    // The hash input joins product, payment id, UTC payment date and email, e.g.
                    // pontodigital|P1|<date>[<email>. It uses retorno.IdProduto, and the date text
                    // follows the current culture's DateTime.ToString format.
                    string resultado = retorno.IdProduto + "|" + retorno.IdPagamento + "|" + retorno.DataPagamentoUTC.ToString() + "[" + retorno.UserEmail;
                    resultado = Crypto.Encrypt(resultado);
                    comandoSqlMySql.Parameters.AddWithValue("@hash", resultado);
                    conexaoMySql.Open();
                    comandoSqlMySql.ExecuteNonQuery();
                    conexaoMySql.Close();

                    // The new key is read back by a separate MAX(codigo) query after the insert's
                    // connection has closed, so it is whatever codigo is highest at that moment.
                    int ultimocodigo = RetornaUltimoIDCadastrado(tipobase, strConexaoAssinaturas);

                    return ultimocodigo.ToString();
                }
                else
                {


                    // Any other tipobase executes the same command text over SqlClient and reads
                    // the key back in the same way.
                    conexaoSQL.Open();
                    comandoSql.ExecuteNonQuery();
                    conexaoSQL.Close();

                    int ultimocodigo = RetornaUltimoIDCadastrado(tipobase, strConexaoAssinaturas);

                    return ultimocodigo.ToString();
                }
            }
            catch (Exception ex)
            {
                // The SUPORTE: prefix carries the exception message back as the return value
                // instead of rethrowing it.
                string suporte = "SUPORTE: Não foi possível SALVAR ASSINATURA: " + ex.Message;
                return suporte;
            }
        }        

        // Retornar o Ultimo registros
        public int RetornaUltimoIDCadastrado(int tipobase, string strConexao)
        {
            // Returns the first column of the first row of MAX(codigo) as an int. It has no try
            // block, so connection or conversion errors propagate to the caller;
            // GravarNovoPagamentoAssinatura turns them into a SUPORTE: message.
            string comandoBuscarInformacoes = "SELECT MAX(codigo) FROM assinaturas ";

            SqlConnection conexao = new SqlConnection(strConexao);

            MySqlConnection conexaoMySql = new MySqlConnection(strConexao);
            SqlCommand comandoSql = new SqlCommand(comandoBuscarInformacoes, conexao);
            MySqlCommand comandoSqlMySql = new MySqlCommand(comandoBuscarInformacoes, conexaoMySql);

            DataSet ds = new DataSet();
            DataTable Tabela;
            if (tipobase == 2)
            {
                comandoSqlMySql.CommandText = comandoBuscarInformacoes;
                comandoSqlMySql.Connection = conexaoMySql;
                conexaoMySql.Open();
                MySqlDataAdapter da = new MySqlConnector.MySqlDataAdapter(comandoSqlMySql);
                da.Fill(ds);

                Tabela = ds.Tables[0];
                conexaoMySql.Close();
            }
            else
            {
                comandoSql.CommandText = comandoBuscarInformacoes;
                comandoSql.Connection = conexao;
                conexao.Open();
                SqlDataAdapter da = new SqlDataAdapter(comandoSql);
                da.Fill(ds);

                Tabela = ds.Tables[0];
                conexao.Close();
            }

            // An aggregate without GROUP BY yields one row, so the first iteration normally
            // returns. On an empty assinaturas table MAX is NULL, whose empty text makes
            // Convert.ToInt32 throw.
            foreach (DataRow linha in Tabela.Rows)
            {
                return Convert.ToInt32(linha[0].ToString());
            }
            return 0;
        }

        // RetornaCodigoBasevia_Email_Clientesuso
        public int RetornaCodigoBasevia_Email_Clientesuso(string emailcliente, string IdProduto, int tipobase)
        {
            // Finds the clientesuso row whose cnpj column holds the user's email and whose
            // razaosocial holds the product id, which is how Alterar_Informacoes_Base_Vazia stores
            // them. Returns that codigo, 0 when no row matches and -1 on any exception.
            // ProcessarPagamento treats only values above 0 as an existing base.
            string strConexaoCORSISTEMA = FuncoesXm.RetornaConexaoClienteUso();
            string comandoBuscarInformacoes = "SELECT codigo FROM clientesuso where cnpj = @cnpj AND razaosocial = @razaosocial";
            DataTable Tabela;
            DataSet ds = new DataSet();
            SqlConnection conexao = new SqlConnection(strConexaoCORSISTEMA);
            SqlCommand comandoSqlServer = new SqlCommand(comandoBuscarInformacoes, conexao);
            MySqlConnection conexaoMySql = new MySqlConnection(strConexaoCORSISTEMA);
            MySqlCommand comandoSqlMySql = new MySqlCommand(comandoBuscarInformacoes, conexaoMySql);
            try
            {
                if (tipobase == 2)
                {
                    comandoSqlMySql.CommandText = comandoBuscarInformacoes;
                    comandoSqlMySql.Connection = conexaoMySql;
                    comandoSqlMySql.Parameters.AddWithValue("@cnpj", emailcliente);
                    comandoSqlMySql.Parameters.AddWithValue("@razaosocial", IdProduto);
                    conexaoMySql.Open();
                    MySqlDataAdapter da = new MySqlConnector.MySqlDataAdapter(comandoSqlMySql);
                    da.Fill(ds);

                    Tabela = ds.Tables[0];
                    conexaoMySql.Close();
                }
                else
                {
                    comandoSqlServer.CommandText = comandoBuscarInformacoes;
                    comandoSqlServer.Connection = conexao;
                    // The SqlClient branch converts null arguments to DBNull.Value; the MySQL
                    // branch passes them through unchanged.
                    comandoSqlServer.Parameters.AddWithValue("@cnpj", (object)emailcliente ?? DBNull.Value);
                    comandoSqlServer.Parameters.AddWithValue("@razaosocial", (object)IdProduto ?? DBNull.Value);
                    conexao.Open();
                    SqlDataAdapter da = new SqlDataAdapter(comandoSqlServer);
                    da.Fill(ds);

                    Tabela = ds.Tables[0];
                    conexao.Close();
                }

                // If several rows match, the first one the database returns wins, because the loop
                // returns on its first iteration.
                if (Tabela.Rows.Count == 0)
                {
                    return 0;
                }
                foreach (DataRow linha in Tabela.Rows)
                {
                    return Convert.ToInt32(linha["codigo"].ToString());
                }
                return 0;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        // Com Pagamento efetuado, atualizar a informaçãão na base de dados
        public bool Alterar_Informacoes_Base_Vazia(int codigobase, int tipobase, ItemRetornoPagamentoEfetuado retorno)
        {
            // ATUALIZAR NA TABELA DE CLIENTE USO
            // CNPJ = EMAIL USUARIO - ID PRODUTO = RAZAO SOCIAL

            string strConexaoCORSISTEMA = FuncoesXm.RetornaConexaoClienteUso();

            // Overwrites the one clientesuso row chosen by codigo, assigning it to this user's
            // email and product, setting permiteativacao to 1 and clearing mensagem.
            string comandoBuscarInformacoes = "UPDATE clientesuso SET cnpj = @cnpj,  razaosocial = @razaosocial, codservico = @codservico,  tipouso = @tipouso,  permiteativacao = @permiteativacao, mensagem = @mensagem WHERE codigo = @codigo";

            SqlConnection conexao = new SqlConnection(strConexaoCORSISTEMA);
            SqlCommand comandoSqlserver = new SqlCommand(comandoBuscarInformacoes, conexao);

            MySqlConnection conexaoMySql = new MySqlConnection(strConexaoCORSISTEMA);
            MySqlCommand comandoSqlMySql = new MySqlCommand(comandoBuscarInformacoes, conexaoMySql);

            int codservico = 0;
            // codservico is resolved before the try block, so an exception from
            // FuncoesXm.RetornaCodServicoViaIDProduto is not caught here. When called from
            // ProcessarPagamento, retorno.IdProduto is already pontodigital at this point.
            codservico = FuncoesXm.RetornaCodServicoViaIDProduto(retorno.IdProduto);
            try
            {
                if (tipobase == 2)
                {
                    comandoSqlMySql.CommandText = comandoBuscarInformacoes;
                    comandoSqlMySql.Connection = conexaoMySql;
                    
                    comandoSqlMySql.Parameters.AddWithValue("@codigo", codigobase);
                    comandoSqlMySql.Parameters.AddWithValue("@cnpj", retorno.UserEmail);
                    comandoSqlMySql.Parameters.AddWithValue("@razaosocial", retorno.IdProduto);
                    comandoSqlMySql.Parameters.AddWithValue("@datacadastro", retorno.DataPagamentoUTC.ToString("dd/MM/yyyy HH:mm:ss"));
                    // tipouso is written as 0 on this MySQL path but as 1 on the SqlClient path
                    // below.
                    comandoSqlMySql.Parameters.AddWithValue("@tipouso", "0");
                    comandoSqlMySql.Parameters.AddWithValue("@codservico", codservico);
                    comandoSqlMySql.Parameters.AddWithValue("@permiteativacao", "1");
                    comandoSqlMySql.Parameters.AddWithValue("@mensagem", "");
                    conexaoMySql.Open();
                    comandoSqlMySql.ExecuteNonQuery();
                    conexaoMySql.Close();

                    // true means only that the UPDATE ran without throwing. The affected-row count
                    // is not checked, so a codigo with no row still returns true.
                    return true;
                }
                else
                {
                    comandoSqlserver.CommandText = comandoBuscarInformacoes;
                    comandoSqlserver.Connection = conexao;
                    
                    comandoSqlserver.Parameters.AddWithValue("@codigo", codigobase);
                    comandoSqlserver.Parameters.AddWithValue("@cnpj", retorno.UserEmail);
                    comandoSqlserver.Parameters.AddWithValue("@razaosocial", retorno.IdProduto);
                    comandoSqlserver.Parameters.AddWithValue("@datacadastro", retorno.DataPagamentoUTC.ToString("dd/MM/yyyy HH:mm:ss"));
                    comandoSqlserver.Parameters.AddWithValue("@tipouso", "1");
                    comandoSqlserver.Parameters.AddWithValue("@codservico", codservico);
                    comandoSqlserver.Parameters.AddWithValue("@permiteativacao", "1");
                    comandoSqlserver.Parameters.AddWithValue("@mensagem", "");
                    conexao.Open();
                    comandoSqlserver.ExecuteNonQuery();
                    conexao.Close();

                    return true;
                }
            }
            catch (Exception ex)
            {
                string erro = ex.Message;
                return false;
            }
        }

        public async Task<bool> ExecutarScriptsBaseDeDados(int codigoparametro, string cnpjnovo, int codigoservico, string razaosocial, int tipobasedados)
        {


            // Runs a server-stored SQL script against the database of the client identified by
            // cnpjnovo. It returns false when the script or the connection string cannot be found,
            // when the user declines to continue after a failed statement, or on any exception.
            // Otherwise it returns true, even if some statements failed and were passed over.
            string strConexaoCORSISTEMA = FuncoesXm.RetornaConexaoClienteUso();
            var continuar_todos = true;

            string USUARIOINICIAL = "USUARIO INICIAL";

            try
            {
                DadosBasesdeDados resulservidor = new DadosBasesdeDados();
                // App.Globais.tipobase picks the provider for reading the script from the
                // registry; an empty script stops the run before anything executes.
                string comando = resulservidor.RetornaParametrosServidor(codigoparametro, false, App.Globais.tipobase, strConexaoCORSISTEMA);
                if (comando.Trim() == "")
                {
                    DependencyService.Get<IMessage>().ShortAlert("Não foi possível retornar SCRIPT NO SERVIDOR!" + Environment.NewLine + "PARAMETRO:" + codigoparametro.ToString());
                    return false;
                }

                // Only parameters 6, 7 and 8 are templated, with the initial user name, the
                // company name and the new cnpj. The Substring caps the user name at 100
                // characters, so the fixed 15-character value passes through whole.
                switch (codigoparametro)
                {
                    case 6:
                    case 7:
                    case 8:
                        comando = comando.Replace("[USERINI]", USUARIOINICIAL.Substring(0, Math.Min(USUARIOINICIAL.Length, 100)));
                        comando = comando.Replace("[EMPRESATESTEDESISTEMA]", razaosocial);
                        comando = comando.Replace("[XXX.XXX.XXX/XXXX-XX]", cnpjnovo);
                        break;

                }

                int vipesdatabasecliente = 3;
                // chama comando para descobrir a conexao base do caminho recebido pelo cnpj
                var StrConexaobasenova = RetornaStrConexaobasenova(cnpjnovo, vipesdatabasecliente, App.Globais.tipobase, FuncoesXm.RetornaConexaoClienteUso());



                // An empty result means either no clientesuso row matched cnpjnovo or that row's
                // tipobase was not 0, 1 or 2.
                if (StrConexaobasenova.Trim() == "")
                {
                    DependencyService.Get<IMessage>().ShortAlert("Não foi possível retornar caminho de dados do cliente...");
                    return false;
                }

                // The script is split on every semicolon, and blank pieces are skipped, so a
                // trailing ; causes no empty run. Each piece opens its own connection, so no
                // transaction spans the script.
                string[] matriz = comando.Split(';');

                for (int i = 0; i <= matriz.GetUpperBound(0); i++)
                {
                    string comando_execulta = matriz[i];

                    if (comando_execulta.Trim() != "")
                    {
                        if (!Executacomandonoservidor(StrConexaobasenova, comando_execulta))
                        {
                            // The prompt appears only while continuar_todos is false; it starts
                            // true, and while it stays true failures are passed over. Answering
                            // NÃO to the first question aborts with false. Answering SIM asks
                            // whether to apply that to all, and SIM there sets continuar_todos
                            // back to true, so later failures no longer prompt.
                            if (continuar_todos == false)
                            {
                                var resultado = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro Comando!", "Erro ao executar o Comando:" + comando_execulta + Environment.NewLine + "Deseja continuar mesmo assim?", "SIM", "NÃO");
                                if (resultado)
                                {
                                    continuar_todos = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro Comando!", "SIM PARA TODOS?", "SIM", "NÃO");
                                }
                                else
                                {
                                    return false;
                                }
                            }

                        }
                    }

                }

                return true;

            }
            catch (Exception)
            {
                return false;
            }

           

        }//executarscriptsbasededados

        public Boolean Executacomandonoservidor(string strConexao, string comando)
        {


            // Statements inserting into funcionarios are reported as successful without being run,
            // so those script steps are skipped.
            if (comando.IndexOf("INSERT IGNORE INTO `funcionarios`") >= 0)
            {
                return true;
            }

            MySqlConnection conn = new MySqlConnection(strConexao);
            Console.WriteLine("Connecting to MySQL...");
            try
            {
                // Empty text or the literal vbCrLf returns false without opening a connection. Any
                // other statement opens a fresh MySqlConnection, runs and closes it.
                if (!(String.IsNullOrEmpty(comando)) && comando != "vbCrLf")
                {
                    conn.Open();
                    Console.WriteLine("Comando:" + comando);
                    MySqlCommand cmd = new MySqlCommand(comando, conn);
                    cmd.ExecuteNonQuery();
                    conn.Close();
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                // The connection is closed only if it reached the open state; failure is reported
                // through the false return.
                if (conn.State == System.Data.ConnectionState.Open)
                {
                    conn.Close();
                }
                string erro = ex.Message;
                return false;

            }


        }

        public string RetornaStrConexaobasenova(string cnpjnovo, int codigoservico, int tipobasedados, string StrConexaoclientesuso)
        {
            // Builds the connection string for a client's own database from the first clientesuso
            // row that matches cnpjnovo. Returns an empty string when nothing matches, or when
            // that row's tipobase is not 0, 1 or 2.
            List<ItemClienteUso> resul = new List<ItemClienteUso>();
            Clientesuso myClientesuso = new Clientesuso();
            resul =  myClientesuso.RetornadadosclienteusoservidorVIACNPJ(cnpjnovo, StrConexaoclientesuso);
            if(resul == null || resul.Count == 0)
            {
                return "";
            }
            var servidor = resul[0].servidor;
            var nomebase = resul[0].nomebase;
            var usuario = resul[0].usuario;
            var senha = resul[0].senha;
            if (!string.IsNullOrWhiteSpace(senha))
            {
                // The stored password is decrypted with ClsTripleDES only when it is not blank; a
                // blank password goes into the string as it is.
                senha = ClsTripleDES.Decrypt(senha);
            }

            string _strConexaotipobase;
            int tipobase = resul[0].tipobase;
            _strConexaotipobase = tipobase.ToString();


            // tipobase is already an int, so its text always parses and tipobasedados takes that
            // value. tipobasedados is a by-value parameter, so the caller never sees the change.
            if (string.IsNullOrEmpty(_strConexaotipobase) || !int.TryParse(_strConexaotipobase, out tipobase))
            {
                // Define tipobasedados como 2 caso não seja possível converter
                tipobasedados = 2;
            }
            else
            {
                // Converte o valor para o tipo int com segurança
                tipobasedados = Convert.ToInt32(_strConexaotipobase);
            }


            string strConexaoCORSISTEMA = "";
            switch (_strConexaotipobase)
            {
                case "0":
                case "1":
                    strConexaoCORSISTEMA = "Server=" + servidor + ";" + "Database=" + nomebase + ";" + "User ID=" + usuario + ";" + "Password=" + senha + ";" + "Trusted_Connection=False;" + "Connect Timeout=" + Convert.ToDouble(5).ToString("0#");
                    break;
                case "2":
                    strConexaoCORSISTEMA = "server=" + servidor + ";" + "user id=" + usuario + ";" + "password=" + senha + ";" + "database=" + nomebase;
                    break;
            }

            return strConexaoCORSISTEMA;

        }

        /// <summary>
        /// Assigns a database to a completed store purchase and returns its clientesuso codigo, or
        /// 0 when none could be set up. The user's existing row is reused first. Otherwise the
        /// smallest empty base is claimed and App.Globais.Criarbasededados is set to true.
        /// </summary>
        public  async Task<int> ProcessarPagamento(ItemAssinaturas transaction, bool criarbasededados)
        {
            // Carregar Loja de Aplicativos

            string storeFront;
            // The platform name selects the store label used in the support emails; an unlisted
            // platform keeps the generic label.
            DevicePlatform dispositivo = DeviceInfo.Platform;
            string dispositivo2 = dispositivo.ToString();
            string varIOSAndroid = dispositivo2.ToUpper();

            storeFront = "LOJA DE APLICATIVOS";
            switch (varIOSAndroid)
            {
                case "ANDROID":
                    storeFront = "PLAY STORE (GOOGLE)";
                    break;
                case "IOS":
                    storeFront = "APP STORE (APPLE)";
                    break;
                case "UWP":
                    storeFront = "MICROSOFT STORE";
                    break;
            }


            var EmailUsuario = App.Globais.EmailUsuarioLogado;
            var idproduto = App.Globais.IdProdutoIOS; // INATIVO
            string IdProdutoTransacao = transaction.IdProduto;
            DateTime DataPagamentoUTC = transaction.DataPagamentoUTC;
            string IdPagamento = transaction.IdPagamento;
            string TokenPagamento = transaction.TokenPagamento;
            // When the store supplies no token, the payment id stands in as the token.
            if (TokenPagamento == null)
            {
                TokenPagamento = IdPagamento;
            }
            var Success = transaction.Success;
            ItemRetornoPagamentoEfetuado retorno = new ItemRetornoPagamentoEfetuado { Success = true, UserEmail = EmailUsuario, IdPagamento = IdPagamento, DataPagamentoUTC = DataPagamentoUTC, TokenPagamento = TokenPagamento, IdProduto = IdProdutoTransacao };

            DadosAssinaturas dadosAssinaturaGForm = new DadosAssinaturas();
            // IdProduto is overwritten before the lookup and the update, so the transaction's own
            // product id is never matched or stored.
            retorno.IdProduto = "pontodigital";

            // retorna codigo base pelo Email
            int CODIGOBASE = dadosAssinaturaGForm.RetornaCodigoBasevia_Email_Clientesuso(EmailUsuario, retorno.IdProduto, App.Globais.tipobase);
            // A value above 0 means the user already owns a row; 0 (no match) and -1 (lookup
            // error) both move on to claiming an empty base. On this path the code is returned
            // even when the update fails, and support is emailed in both outcomes.
            if (CODIGOBASE > 0)
            {
                if (dadosAssinaturaGForm.Alterar_Informacoes_Base_Vazia(CODIGOBASE, App.Globais.tipobase, retorno))
                {
                    dadosAssinaturaGForm.ATIVAR_ASSINATURA_NO_DISPOSITIVO(EmailUsuario);



                    
                    var mensagem_status = "BASE DE DADOS REATIVADA";
                    var mensagem_email = "PROCEDIMENTO CONCLUIDO PARA A ASSINATURA:  " + storeFront + " : IDPAGAMENTO:" + retorno.IdPagamento + Environment.NewLine + "EMAIL: " + retorno.UserEmail + Environment.NewLine + "Data e Hora:  " + retorno.DataPagamentoUTC.ToString("dd/MM/yyyy HH:mm:ss");
                    FuncoesXm.EnviarEmailSMTPNAORESPONDACARBONAsync(mensagem_status, mensagem_email, "suporte@empresa.example", false, null);                    
                    return CODIGOBASE;
                }
                else
                {
                    var mensagem_status = "PROBLEMA AO ALTERAR INFORMACOES";
                    var mensagem_email = "FAVOR VERIFICAR A ASSINATURA NA  " + storeFront + ": IDPAGAMENTO:" + retorno.IdPagamento + Environment.NewLine +  "EMAIL: " + retorno.UserEmail + Environment.NewLine + "Data e Hora:  " + retorno.DataPagamentoUTC.ToString("dd/MM/yyyy HH:mm:ss");
                    FuncoesXm.EnviarEmailSMTPNAORESPONDACARBONAsync(mensagem_status, mensagem_email, "suporte@empresa.example", false, null);
                    return CODIGOBASE;
                }

            }

            // Encontrar a menor Base de dados dentro da tabela de clientes.



            string TOP_UM_ARQUIVO = FuncoesXm.RetornaConexaoClienteUso();
            Clientesuso mymenorbase = new Clientesuso();
            // Retorna_Menor_Base_Dados_Vazia chooses the unused base to hand out. A result of 0 or
            // below means none is available, and support is emailed to open and configure one.
            int retornobase = mymenorbase.Retorna_Menor_Base_Dados_Vazia(App.Globais.tipobase, TOP_UM_ARQUIVO);
            if (retornobase > 0)
            {
                if (dadosAssinaturaGForm.Alterar_Informacoes_Base_Vazia(retornobase, App.Globais.tipobase, retorno))
                {

                    ATIVAR_ASSINATURA_NO_DISPOSITIVO(EmailUsuario);                    

                    // Only a freshly claimed base sets this flag; the reactivation path above
                    // leaves it unchanged, and this success path sends no support email.
                    App.Globais.Criarbasededados = true;
                    

                    return retornobase;
                }
                else
                {
                    var mensagem_status = "PROBLEMA AO ALTERAR INFORMACOES";
                    var mensagem_email = "FAVOR VERIFICAR A ASSINATURA NA  " + storeFront + ": IDPAGAMENTO:" + retorno.IdPagamento + Environment.NewLine + "EMAIL: " + retorno.UserEmail + Environment.NewLine + "Data e Hora:  " + retorno.DataPagamentoUTC.ToString("dd/MM/yyyy HH:mm:ss");
                    FuncoesXm.EnviarEmailSMTPNAORESPONDACARBONAsync(mensagem_status, mensagem_email, "suporte@empresa.example", false, null);
                    // Unlike the existing-base path, a failed update on a claimed base returns 0,
                    // so the caller sees no assignment.
                    return 0;
                }
            }
            else
            {
                var mensagem_status = "PROBLEMA AO ABRIR NOVA BASE";
                var mensagem_email = "ABRIR E CONFIGURAR BASE DE DADOS PARA O CLIENTE!" + Environment.NewLine + "FAVOR VERIFICAR A ASSINATURA NA  " + storeFront + ": IDPAGAMENTO:" + retorno.IdPagamento + Environment.NewLine + "EMAIL: " + retorno.UserEmail + Environment.NewLine + "Data e Hora:  " + retorno.DataPagamentoUTC.ToString("dd/MM/yyyy HH:mm:ss");
                FuncoesXm.EnviarEmailSMTPNAORESPONDACARBONAsync(mensagem_status, mensagem_email, "suporte@empresa.example", false, null);
                return 0;
            }



        }

        public void ATIVAR_ASSINATURA_NO_DISPOSITIVO(string EmailUsuario)
        {
            // Stores the email where the client identifier is kept, in ConexaoClienteCNPJ and both
            // CNPJTexto keys. Xamarin.Essentials Preferences persist across app restarts, while
            // the App.Globais fields only affect the running session.
            App.Globais.ConexaoClienteCNPJ = EmailUsuario;
            
            Xamarin.Essentials.Preferences.Set("CNPJTexto01", EmailUsuario);
            Xamarin.Essentials.Preferences.Set("CNPJTexto02", EmailUsuario);
            Xamarin.Essentials.Preferences.Set("OPCOESTexto02", "2");  // BASE DE DADOS EXTERNA. - PREMIUM

            App.Globais.IniciaTelaLoginPremium = true;
        }
    }
}
