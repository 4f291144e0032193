/*
 * Reads and writes rows of the clientes table through either MySqlConnector, when tipobase is 2,
 * or System.Data.SqlClient, for any other value. Both provider pairs are built from one connection
 * string, and only the chosen pair is opened. Each method puts its SQL in the shared strInstrucao
 * field and copies it into the chosen command's CommandText, so the text given to the command
 * constructors never runs. ClientesObj carries a whole row into Gravarclientes and
 * Atualizarclientes, while the readers flatten rows into List<string> in fixed column orders.
 * Failures surface as "ERRO" strings or lists, "NAOENCONTRADO" pairs, null, -1 or thrown
 * exceptions, depending on the method.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MySqlConnector;

namespace Ponto_Digital_GPS.ClassesBD
{
    /// <summary>
    /// Keeps no connection between calls: every method creates, opens and closes its own connection
    /// objects, and the only instance state is strInstrucao.
    /// </summary>
    class DadosClientes
    {
        /// <summary>
        /// Holds the SQL most recently assigned by any method of this instance; each method
        /// overwrites it before execution, and the commands are constructed with its previous
        /// value, which CommandText then replaces. Two calls running at once on one instance would
        /// both write this same field.
        /// </summary>
        public string strInstrucao = string.Empty;

        /// <summary>
        /// Carries one clientes row for Gravarclientes and Atualizarclientes: each of its 53 public
        /// fields is bound to the @-parameter of the same name. String fields start as empty
        /// strings, so a field the caller never sets is written as an empty string rather than
        /// NULL.
        /// </summary>
        public class ClientesObj
        {
            /// <summary>
            /// Row key: the WHERE value for updates and the first value inserted; Gravarclientes
            /// takes it as given and generates no code of its own.
            /// </summary>
            public int codigo;
            public bool tipopessoa;
            public bool bloqueado;
            public bool acessolivre;
            public string razaosocial = string.Empty;
            public string cnpj = string.Empty;
            /// <summary>
            /// Kept as text, not DateTime: the string is bound as-is and the database decides how
            /// to read it, so its format is the caller's responsibility.
            /// </summary>
            public string datacadastro = string.Empty;
            /// <summary>
            /// Starts true, so an object inserted without setting it writes ativo as true;
            /// AlteraStatusCadastrocliente later changes only this column.
            /// </summary>
            public bool ativo = true;
            public string fantasia = string.Empty;
            public string ie = string.Empty;
            public string im = string.Empty;
            public string responsavel = string.Empty;
            public string codexterno = string.Empty;
            public string cep = string.Empty;
            public string estado = string.Empty;
            public string logradouro = string.Empty;
            public string numero = string.Empty;
            public string complemento = string.Empty;
            public string bairro = string.Empty;
            public string municipio = string.Empty;
            public string codmunicipio = string.Empty;
            public string cep1 = string.Empty;
            public string estado1 = string.Empty;
            public string logradouro1 = string.Empty;
            public string numero1 = string.Empty;
            public string complemento1 = string.Empty;
            public string bairro1 = string.Empty;
            public string municipio1 = string.Empty;
            public string codmunicipio1 = string.Empty;
            public string tel3 = string.Empty;
            public string tel2 = string.Empty;
            public string tel1 = string.Empty;
            public string tel = string.Empty;
            public string email2 = string.Empty;
            public string email1 = string.Empty;
            public string email = string.Empty;
            public string fundacao = string.Empty;
            public string suframa = string.Empty;
            public string pais = string.Empty;
            public string codpais = string.Empty;
            public string banco = string.Empty;
            public string codbanco = string.Empty;
            public string agencia = string.Empty;
            public string conta = string.Empty;
            public string operacao = string.Empty;
            /// <summary>
            /// Also a string, although the other numeric-looking columns are likewise text here;
            /// whatever the caller stores is sent unchanged for the database to convert.
            /// </summary>
            public string limcred = string.Empty;            
            public string obs = string.Empty;
            /// <summary>
            /// Defaults to true like ativo, while bloqueado, acessolivre and tipopessoa default to
            /// false and codigo to 0.
            /// </summary>
            public bool emiterps = true;
            /// <summary>
            /// The only string field with a non-empty default: a row saved without setting it gets
            /// the text "1" in codempresa.
            /// </summary>
            public string codempresa = "1";
            public string codrevendedor=string.Empty;
            public string grupo=string.Empty;
            public string site=string.Empty;
            /// <summary>
            /// Plain text like the other columns; AlteraimpressaoDigitalcliente rewrites just this
            /// column for one codigo, leaving the rest of the row alone.
            /// </summary>
            public string impressaodigital = string.Empty;
        }


        /// <summary>
        /// Rewrites every column of the row whose codigo equals clientes.codigo and returns "1", or
        /// "ERRO: Atualizando Cliente: " plus the exception message. The affected-row count is not
        /// read, so a codigo with no row still yields "1". All 53 fields are written, so a caller
        /// changing one column must first load the others, for instance through
        /// Retornadadosclientes, or they are overwritten with ClientesObj defaults.
        /// </summary>
        public string Atualizarclientes(ClientesObj clientes, int tipobase, string strConexao)
        {

            // Both provider pairs are built before the try, so an exception thrown while
            // constructing them reaches the caller instead of becoming an ERRO string.
            System.Data.SqlClient.SqlConnection cnnPonto = new System.Data.SqlClient.SqlConnection(strConexao);
            System.Data.SqlClient.SqlCommand cmdPonto = new System.Data.SqlClient.SqlCommand(strInstrucao, cnnPonto);

            MySqlConnection cnnPontoMYSQL = new MySqlConnection(strConexao);
            MySqlCommand cmdPontoMYSQL = new MySqlCommand(strInstrucao, cnnPontoMYSQL);

            try
            {
                // The SET list names each ClientesObj column once and the key appears only in
                // WHERE; adding a column means extending this text and both parameter blocks
                // below, because a placeholder without a matching parameter makes execution fail.
                strInstrucao = @"UPDATE clientes SET razaosocial = @razaosocial , cnpj = @cnpj, datacadastro = @datacadastro, " +
                    @"tipopessoa = @tipopessoa, ativo = @ativo,  fantasia = @fantasia, ie = @ie, im = @im, responsavel = @responsavel, " +
                   @"codexterno = @codexterno, cep = @cep, estado = @estado, logradouro = @logradouro, numero = @numero, complemento = @complemento, bairro = @bairro, " +
                   @"municipio = @municipio, codmunicipio = @codmunicipio, cep1 = @cep1, estado1 = @estado1, logradouro1 = @logradouro1, numero1 = @numero1, complemento1 = @complemento1, bairro1 = @bairro1, municipio1 = @municipio1, codmunicipio1 = @codmunicipio1, tel = @tel, tel1 = @tel1, " +
                    @"tel2 = @tel2, tel3 = @tel3, email2 = @email2, email1 = @email1,email = @email, fundacao = @fundacao, suframa = @suframa, pais = @pais, codpais = @codpais, banco = @banco, codbanco = @codbanco, agencia = @agencia, conta = @conta, operacao = @operacao, limcred = @limcred, " +
                   @"bloqueado = @bloqueado, obs = @obs, emiterps = @emiterps , codempresa = @codempresa , codrevendedor = @codrevendedor , grupo = @grupo, site = @site, acessolivre = @acessolivre, impressaodigital = @impressaodigital " +
                    @"Where codigo = @codigo";

                // Only the value 2 selects MySQL; 0, 1, 3 or any other number falls through to SQL
                // Server, and every method in the class uses this same split.
                if (tipobase == 2)
                {
                    // CommandText has to be reset from strInstrucao here because the command was
                    // created before the UPDATE text was assigned to the field.
                    cmdPontoMYSQL.CommandText = strInstrucao;
                    cmdPontoMYSQL.Connection = cnnPontoMYSQL;


                    // Both providers match parameters by name, so the order of these calls need
                    // not follow the SET list; tel3 down to tel are added in reverse with no
                    // effect. AddWithValue infers the database type from each C# value: codigo
                    // goes as an int, the bools as booleans, everything else as strings.
                    cmdPontoMYSQL.Parameters.AddWithValue("@codigo", clientes.codigo);
                    cmdPontoMYSQL.Parameters.AddWithValue("@razaosocial", clientes.razaosocial);
                    cmdPontoMYSQL.Parameters.AddWithValue("@cnpj", clientes.cnpj);
                    cmdPontoMYSQL.Parameters.AddWithValue("@datacadastro", clientes.datacadastro);
                    cmdPontoMYSQL.Parameters.AddWithValue("@tipopessoa", clientes.tipopessoa);
                    cmdPontoMYSQL.Parameters.AddWithValue("@ativo", clientes.ativo);
                    cmdPontoMYSQL.Parameters.AddWithValue("@fantasia", clientes.fantasia);
                    cmdPontoMYSQL.Parameters.AddWithValue("@ie", clientes.ie);
                    cmdPontoMYSQL.Parameters.AddWithValue("@im", clientes.im);                    
                    cmdPontoMYSQL.Parameters.AddWithValue("@responsavel", clientes.responsavel);
                    cmdPontoMYSQL.Parameters.AddWithValue("@codexterno", clientes.codexterno);
                    cmdPontoMYSQL.Parameters.AddWithValue("@cep", clientes.cep);
                    cmdPontoMYSQL.Parameters.AddWithValue("@estado", clientes.estado);
                    cmdPontoMYSQL.Parameters.AddWithValue("@logradouro", clientes.logradouro);
                    cmdPontoMYSQL.Parameters.AddWithValue("@numero", clientes.numero);
                    cmdPontoMYSQL.Parameters.AddWithValue("@complemento", clientes.complemento);
                    cmdPontoMYSQL.Parameters.AddWithValue("@bairro", clientes.bairro);
                    cmdPontoMYSQL.Parameters.AddWithValue("@municipio", clientes.municipio);
                    cmdPontoMYSQL.Parameters.AddWithValue("@codmunicipio", clientes.codmunicipio);
                    cmdPontoMYSQL.Parameters.AddWithValue("@cep1", clientes.cep1);
                    cmdPontoMYSQL.Parameters.AddWithValue("@estado1", clientes.estado1);
                    cmdPontoMYSQL.Parameters.AddWithValue("@logradouro1", clientes.logradouro1);
                    cmdPontoMYSQL.Parameters.AddWithValue("@numero1", clientes.numero1);
                    cmdPontoMYSQL.Parameters.AddWithValue("@complemento1", clientes.complemento1);
                    cmdPontoMYSQL.Parameters.AddWithValue("@bairro1", clientes.bairro1);
                    cmdPontoMYSQL.Parameters.AddWithValue("@municipio1", clientes.municipio1);
                    cmdPontoMYSQL.Parameters.AddWithValue("@codmunicipio1", clientes.codmunicipio1);
                    cmdPontoMYSQL.Parameters.AddWithValue("@tel3", clientes.tel3);
                    cmdPontoMYSQL.Parameters.AddWithValue("@tel2", clientes.tel2);
                    cmdPontoMYSQL.Parameters.AddWithValue("@tel1", clientes.tel1);
                    cmdPontoMYSQL.Parameters.AddWithValue("@tel", clientes.tel);
                    cmdPontoMYSQL.Parameters.AddWithValue("@email2", clientes.email2);
                    cmdPontoMYSQL.Parameters.AddWithValue("@email1", clientes.email1);
                    cmdPontoMYSQL.Parameters.AddWithValue("@email", clientes.email);
                    cmdPontoMYSQL.Parameters.AddWithValue("@fundacao", clientes.fundacao);
                    cmdPontoMYSQL.Parameters.AddWithValue("@suframa", clientes.suframa);
                    cmdPontoMYSQL.Parameters.AddWithValue("@pais", clientes.pais);
                    cmdPontoMYSQL.Parameters.AddWithValue("@codpais", clientes.codpais);
                    cmdPontoMYSQL.Parameters.AddWithValue("@banco", clientes.banco);
                    cmdPontoMYSQL.Parameters.AddWithValue("@codbanco", clientes.codbanco);
                    cmdPontoMYSQL.Parameters.AddWithValue("@agencia", clientes.agencia);
                    cmdPontoMYSQL.Parameters.AddWithValue("@conta", clientes.conta);
                    cmdPontoMYSQL.Parameters.AddWithValue("@operacao", clientes.operacao);
                    cmdPontoMYSQL.Parameters.AddWithValue("@limcred", clientes.limcred);
                    cmdPontoMYSQL.Parameters.AddWithValue("@bloqueado", clientes.bloqueado);
                    cmdPontoMYSQL.Parameters.AddWithValue("@obs", clientes.obs);
                    cmdPontoMYSQL.Parameters.AddWithValue("@emiterps", clientes.emiterps);
                    cmdPontoMYSQL.Parameters.AddWithValue("@codempresa", clientes.codempresa);
                    cmdPontoMYSQL.Parameters.AddWithValue("@codrevendedor", clientes.codrevendedor);
                    cmdPontoMYSQL.Parameters.AddWithValue("@grupo", clientes.grupo);
                    cmdPontoMYSQL.Parameters.AddWithValue("@site", clientes.site);
                    cmdPontoMYSQL.Parameters.AddWithValue("@acessolivre", clientes.acessolivre);
                    cmdPontoMYSQL.Parameters.AddWithValue("@impressaodigital", clientes.impressaodigital);

                    //abre a conexão
                    cnnPontoMYSQL.Open();

                    //Executa o comando
                    cmdPontoMYSQL.ExecuteNonQuery();

                    //fecha a conexão
                    cnnPontoMYSQL.Close();

                    //retorna sucesso
                    return "1";


                }
                else
                {
                    cmdPonto.CommandText = strInstrucao;
                    cmdPonto.Connection = cnnPonto;


                    // Same 53 bindings as the MySQL branch; a column added to one branch must be
                    // added to the other, or the SQL Server path reports an undeclared @-parameter
                    // at execution.
                    cmdPonto.Parameters.AddWithValue("@codigo", clientes.codigo);
                    cmdPonto.Parameters.AddWithValue("@razaosocial", clientes.razaosocial);
                    cmdPonto.Parameters.AddWithValue("@cnpj", clientes.cnpj);
                    cmdPonto.Parameters.AddWithValue("@datacadastro", clientes.datacadastro);
                    cmdPonto.Parameters.AddWithValue("@tipopessoa", clientes.tipopessoa);
                    cmdPonto.Parameters.AddWithValue("@ativo", clientes.ativo);
                    cmdPonto.Parameters.AddWithValue("@fantasia", clientes.fantasia);
                    cmdPonto.Parameters.AddWithValue("@ie", clientes.ie);
                    cmdPonto.Parameters.AddWithValue("@im", clientes.im);                    
                    cmdPonto.Parameters.AddWithValue("@responsavel", clientes.responsavel);
                    cmdPonto.Parameters.AddWithValue("@codexterno", clientes.codexterno);
                    cmdPonto.Parameters.AddWithValue("@cep", clientes.cep);
                    cmdPonto.Parameters.AddWithValue("@estado", clientes.estado);
                    cmdPonto.Parameters.AddWithValue("@logradouro", clientes.logradouro);
                    cmdPonto.Parameters.AddWithValue("@numero", clientes.numero);
                    cmdPonto.Parameters.AddWithValue("@complemento", clientes.complemento);
                    cmdPonto.Parameters.AddWithValue("@bairro", clientes.bairro);
                    cmdPonto.Parameters.AddWithValue("@municipio", clientes.municipio);
                    cmdPonto.Parameters.AddWithValue("@codmunicipio", clientes.codmunicipio);
                    cmdPonto.Parameters.AddWithValue("@cep1", clientes.cep1);
                    cmdPonto.Parameters.AddWithValue("@estado1", clientes.estado1);
                    cmdPonto.Parameters.AddWithValue("@logradouro1", clientes.logradouro1);
                    cmdPonto.Parameters.AddWithValue("@numero1", clientes.numero1);
                    cmdPonto.Parameters.AddWithValue("@complemento1", clientes.complemento1);
                    cmdPonto.Parameters.AddWithValue("@bairro1", clientes.bairro1);
                    cmdPonto.Parameters.AddWithValue("@municipio1", clientes.municipio1);
                    cmdPonto.Parameters.AddWithValue("@codmunicipio1", clientes.codmunicipio1);
                    cmdPonto.Parameters.AddWithValue("@tel3", clientes.tel3);
                    cmdPonto.Parameters.AddWithValue("@tel2", clientes.tel2);
                    cmdPonto.Parameters.AddWithValue("@tel1", clientes.tel1);
                    cmdPonto.Parameters.AddWithValue("@tel", clientes.tel);
                    cmdPonto.Parameters.AddWithValue("@email2", clientes.email2);
                    cmdPonto.Parameters.AddWithValue("@email1", clientes.email1);
                    cmdPonto.Parameters.AddWithValue("@email", clientes.email);
                    cmdPonto.Parameters.AddWithValue("@fundacao", clientes.fundacao);
                    cmdPonto.Parameters.AddWithValue("@suframa", clientes.suframa);
                    cmdPonto.Parameters.AddWithValue("@pais", clientes.pais);
                    cmdPonto.Parameters.AddWithValue("@codpais", clientes.codpais);
                    cmdPonto.Parameters.AddWithValue("@banco", clientes.banco);
                    cmdPonto.Parameters.AddWithValue("@codbanco", clientes.codbanco);
                    cmdPonto.Parameters.AddWithValue("@agencia", clientes.agencia);
                    cmdPonto.Parameters.AddWithValue("@conta", clientes.conta);
                    cmdPonto.Parameters.AddWithValue("@operacao", clientes.operacao);
                    cmdPonto.Parameters.AddWithValue("@limcred", clientes.limcred);
                    cmdPonto.Parameters.AddWithValue("@bloqueado", clientes.bloqueado);
                    cmdPonto.Parameters.AddWithValue("@obs", clientes.obs);
                    cmdPonto.Parameters.AddWithValue("@emiterps", clientes.emiterps);
                    cmdPonto.Parameters.AddWithValue("@codempresa", clientes.codempresa);
                    cmdPonto.Parameters.AddWithValue("@codrevendedor", clientes.codrevendedor);
                    cmdPonto.Parameters.AddWithValue("@grupo", clientes.grupo);
                    cmdPonto.Parameters.AddWithValue("@site", clientes.site);
                    cmdPonto.Parameters.AddWithValue("@acessolivre", clientes.acessolivre);
                    cmdPonto.Parameters.AddWithValue("@impressaodigital", clientes.impressaodigital);

                    //abre a conexão
                    cnnPonto.Open();

                    //Executa o comando
                    cmdPonto.ExecuteNonQuery();

                    //fecha a conexão
                    cnnPonto.Close();

                    //retorna sucesso
                    return "1";
                }

               

            }
            catch (Exception ex)
            {
                // Only the message text is kept; the exception type and stack are dropped, so
                // callers can tell failures apart only by this string.
                string erro = ex.Message;

                return "ERRO: Atualizando Cliente: " + erro;
            }
            finally
            {
                // Runs after either return or the catch; it closes whichever connection a failure
                // left open, while the other one was never opened during this call.
                cnnPontoMYSQL.Close();
                cnnPonto.Close();
            }

        }

        /// <summary>
        /// Returns the largest codigo in clientes, 0 when the table is empty and -1 when the query
        /// or conversion throws. Example: codes 3, 7 and 12 give 12; with no rows MAX returns NULL,
        /// the row holds DBNull, ToString turns it into "" and the method returns 0.
        /// </summary>
        internal int RetornaMaiorcodigoCadastradoClientes(int tipobase, string strConexao)
        {
            DataTable oTbl;
            DataSet oDs = new DataSet();

            System.Data.SqlClient.SqlConnection cnnPonto = new System.Data.SqlClient.SqlConnection(strConexao);
            System.Data.SqlClient.SqlCommand cmdPonto = new System.Data.SqlClient.SqlCommand(strInstrucao, cnnPonto);

            MySqlConnection cnnPontoMYSQL = new MySqlConnection(strConexao);
            MySqlCommand cmdPontoMYSQL = new MySqlCommand(strInstrucao, cnnPontoMYSQL);

            try
            {
                //monta instrucao sql 
                strInstrucao = "SELECT max(codigo) FROM clientes";

                if (tipobase == 2)
                {
                    cmdPontoMYSQL.CommandText = strInstrucao;
                    cmdPontoMYSQL.Connection = cnnPontoMYSQL;
                    cnnPontoMYSQL.Open();

                    // The adapter executes the command itself and loads the single aggregate row
                    // into oDs; Tables[0] is that one result table.
                    MySqlDataAdapter adapter = new MySqlDataAdapter(cmdPontoMYSQL);
                    adapter.Fill(oDs);

                    // oTbl must be assigned on both branches for the loop below to compile, and
                    // each branch sets it from the first filled table.
                    oTbl = oDs.Tables[0];
                    cnnPontoMYSQL.Close();
                }
                else
                {
                    cmdPonto.CommandText = strInstrucao;
                    cmdPonto.Connection = cnnPonto;
                    cnnPonto.Open();

                    System.Data.SqlClient.SqlDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter(cmdPonto);
                    adapter.Fill(oDs);

                    oTbl = oDs.Tables[0];
                    cnnPonto.Close();
                }

               
                //percorre os itens da tabela
                foreach (DataRow r in oTbl.Rows)
                {
                    // MAX over a table yields exactly one row, so this test settles the result on
                    // the first pass. Convert.ToInt32 throws for text outside the int range, and
                    // the catch turns that into -1.
                    if (r[0].ToString() == "")
                    {
                        return 0;
                    }
                    else
                    {
                        return Convert.ToInt32(r[0].ToString());
                    }
                }

                // Reached only when the result has no rows at all; callers therefore see -1 both
                // here and on errors, and 0 for an empty table.
                return -1;
            }
            catch (Exception)
            {
                return -1;
            }


        }

        /// <summary>
        /// Returns a DataTable with two columns, codigo and nome, where nome is razaosocial under
        /// an alias, one row per client in the order the database returns them. Any exception
        /// yields null, so a caller binding the table must test for null first.
        /// </summary>
        public DataTable Consultarclientes(int tipobase, string strConexao)
        {



            // Built outside the try, so a failure while constructing them propagates rather than
            // producing the null result.
            System.Data.SqlClient.SqlConnection cnnPonto = new System.Data.SqlClient.SqlConnection(strConexao);
            System.Data.SqlClient.SqlCommand cmdPonto = new System.Data.SqlClient.SqlCommand(strInstrucao, cnnPonto);

            MySqlConnection cnnPontoMYSQL = new MySqlConnection(strConexao);
            MySqlCommand cmdPontoMYSQL = new MySqlCommand(strInstrucao, cnnPontoMYSQL);

            DataTable oTbl;
            DataSet oDs = new DataSet();
            try
            {
                //monta instrucao sql 
                strInstrucao = "SELECT codigo, razaosocial AS nome FROM clientes";

                if (tipobase == 2)
                {
                    cmdPontoMYSQL.CommandText = strInstrucao;
                    cmdPontoMYSQL.Connection = cnnPontoMYSQL;
                    cnnPontoMYSQL.Open();

                    MySqlDataAdapter adapter = new MySqlDataAdapter(cmdPontoMYSQL);
                    adapter.Fill(oDs);

                    oTbl = oDs.Tables[0];
                    cnnPontoMYSQL.Close();
                }
                else
                {
                    cmdPonto.CommandText = strInstrucao;
                    cmdPonto.Connection = cnnPonto;
                    cnnPonto.Open();

                    System.Data.SqlClient.SqlDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter(cmdPonto);
                    adapter.Fill(oDs);

                    oTbl = oDs.Tables[0];
                    cnnPonto.Close();
                }

                // The table is returned after its connection is closed; the DataTable holds the
                // rows in memory, so callers can read it without an open connection.
                return oTbl;
            }
            catch (Exception)
            {
                return null;
            }


        }

        /// <summary>
        /// Deletes the row with the given codigo and returns true. There is no catch, so a database
        /// failure propagates to the caller after the finally closes the connections, and the
        /// method never returns false; deleting a codigo with no row also returns true.
        /// </summary>
        public bool Excluirclientes(int codigo, int tipobase, string strConexao)
        {
            System.Data.SqlClient.SqlConnection cnnPonto = new System.Data.SqlClient.SqlConnection(strConexao);
            System.Data.SqlClient.SqlCommand cmdPonto = new System.Data.SqlClient.SqlCommand(strInstrucao, cnnPonto);

            MySqlConnection cnnPontoMYSQL = new MySqlConnection(strConexao);
            MySqlCommand cmdPontoMYSQL = new MySqlCommand(strInstrucao, cnnPontoMYSQL);

            // The key goes in as a parameter, bound below as an int on whichever provider runs.
            strInstrucao = "DELETE FROM clientes WHERE codigo = @codigo";

            try
            {

            if (tipobase == 2)
            {

                cmdPontoMYSQL.CommandText = strInstrucao;
                cmdPontoMYSQL.Connection = cnnPontoMYSQL;


                cmdPontoMYSQL.Parameters.AddWithValue("@codigo", codigo);


                //abre a conexão
                cnnPontoMYSQL.Open();

                //Executa o comando
                cmdPontoMYSQL.ExecuteNonQuery();

                //fecha a conexão
                cnnPontoMYSQL.Close();
            }
            else
            {

                cmdPonto.CommandText = strInstrucao;
                cmdPonto.Connection = cnnPonto;


                cmdPonto.Parameters.AddWithValue("@codigo", codigo);


                //abre a conexão
                cnnPonto.Open();

                //Executa o comando
                cmdPonto.ExecuteNonQuery();

                //fecha a conexão
                cnnPonto.Close();
            }

            }
            finally
            {
                // Closes the opened connection when Open or ExecuteNonQuery throws, before the
                // exception continues to the caller.
                cnnPontoMYSQL.Close();
                cnnPonto.Close();
            }

            //retorna sucesso
            return true;
        }

        /// <summary>
        /// Removes every row of clientes with an unfiltered DELETE and returns true. It has neither
        /// try nor finally, so an exception from Open or ExecuteNonQuery goes straight to the
        /// caller.
        /// </summary>
        public bool ExcluirTodososclientes(int tipobase, string strConexao)
        {
            System.Data.SqlClient.SqlConnection cnnPonto = new System.Data.SqlClient.SqlConnection(strConexao);
            System.Data.SqlClient.SqlCommand cmdPonto = new System.Data.SqlClient.SqlCommand(strInstrucao, cnnPonto);

            MySqlConnection cnnPontoMYSQL = new MySqlConnection(strConexao);
            MySqlCommand cmdPontoMYSQL = new MySqlCommand(strInstrucao, cnnPontoMYSQL);

            // No WHERE clause and no parameters: every row is removed, and the same text runs
            // unchanged on both providers.
            strInstrucao = "DELETE FROM clientes";

            if (tipobase == 2)
            {
                cmdPontoMYSQL.CommandText = strInstrucao;
                cmdPontoMYSQL.Connection = cnnPontoMYSQL;

                //abre a conexão
                cnnPontoMYSQL.Open();

                //Executa o comando
                cmdPontoMYSQL.ExecuteNonQuery();

                //fecha a conexão
                cnnPontoMYSQL.Close();
            }
            else
            {
                cmdPonto.CommandText = strInstrucao;
                cmdPonto.Connection = cnnPonto;

                //abre a conexão
                cnnPonto.Open();

                //Executa o comando
                cmdPonto.ExecuteNonQuery();

                //fecha a conexão
                cnnPonto.Close();
            }

            //retorna sucesso
            return true;

        }

        /// <summary>
        /// Inserts one new row from clientes and returns "1", or "ERRO: Não foi possível SALVAR! "
        /// followed by the exception message when the database rejects the row or the connection
        /// fails.
        /// </summary>
        public string Gravarclientes(ClientesObj clientes, int tipobase, string strConexao)
        {

            System.Data.SqlClient.SqlConnection cnnPonto = new System.Data.SqlClient.SqlConnection(strConexao);
            System.Data.SqlClient.SqlCommand cmdPonto = new System.Data.SqlClient.SqlCommand(strInstrucao, cnnPonto);

            MySqlConnection cnnPontoMYSQL = new MySqlConnection(strConexao);
            MySqlCommand cmdPontoMYSQL = new MySqlCommand(strInstrucao, cnnPontoMYSQL);

            try
            {
                // With no column list, the 53 values fill the table's columns by position, so the
                // table must have exactly 53 columns in this order, starting codigo, razaosocial,
                // cnpj, datacadastro, tipopessoa. Reordering placeholders here or columns in the
                // table stores values in the wrong columns whenever their types still convert.
                strInstrucao = "INSERT INTO clientes VALUES(@codigo,  @razaosocial , @cnpj,  @datacadastro, @tipopessoa, "
                   + " @ativo, @fantasia, @ie, @im, @responsavel, @codexterno, @cep, @estado, @logradouro, "
                   + " @numero, @complemento, @bairro, @municipio, @codmunicipio, @cep1, @estado1, @logradouro1, @numero1, @complemento1, @bairro1, @municipio1, @codmunicipio1, "
                   + "@tel, @tel1, "
                   + " @tel2, @tel3, @email2, @email1, @email, @fundacao, @suframa, @pais, @codpais, @banco, @codbanco, @agencia, @conta, @operacao, @limcred, "
                   + " @bloqueado, @obs, @emiterps, @codempresa, @codrevendedor, @grupo , @site, @acessolivre, @impressaodigital)";

                if (tipobase == 2)
                {

                    cmdPontoMYSQL.CommandText = strInstrucao;
                    cmdPontoMYSQL.Connection = cnnPontoMYSQL;

                    // Values reach placeholders by name, so these calls may stay in any order even
                    // though VALUES is positional; only the placeholder sequence in the text
                    // decides which column each value lands in.
                    cmdPontoMYSQL.Parameters.AddWithValue("@codigo", clientes.codigo);
                    cmdPontoMYSQL.Parameters.AddWithValue("@razaosocial", clientes.razaosocial);
                    cmdPontoMYSQL.Parameters.AddWithValue("@cnpj", clientes.cnpj);
                    cmdPontoMYSQL.Parameters.AddWithValue("@datacadastro", clientes.datacadastro);
                    cmdPontoMYSQL.Parameters.AddWithValue("@tipopessoa", clientes.tipopessoa);
                    cmdPontoMYSQL.Parameters.AddWithValue("@ativo", clientes.ativo);
                    cmdPontoMYSQL.Parameters.AddWithValue("@fantasia", clientes.fantasia);
                    cmdPontoMYSQL.Parameters.AddWithValue("@ie", clientes.ie);
                    cmdPontoMYSQL.Parameters.AddWithValue("@im", clientes.im);                    
                    cmdPontoMYSQL.Parameters.AddWithValue("@responsavel", clientes.responsavel);
                    cmdPontoMYSQL.Parameters.AddWithValue("@codexterno", clientes.codexterno);
                    cmdPontoMYSQL.Parameters.AddWithValue("@cep", clientes.cep);
                    cmdPontoMYSQL.Parameters.AddWithValue("@estado", clientes.estado);
                    cmdPontoMYSQL.Parameters.AddWithValue("@logradouro", clientes.logradouro);
                    cmdPontoMYSQL.Parameters.AddWithValue("@numero", clientes.numero);
                    cmdPontoMYSQL.Parameters.AddWithValue("@complemento", clientes.complemento);
                    cmdPontoMYSQL.Parameters.AddWithValue("@bairro", clientes.bairro);
                    cmdPontoMYSQL.Parameters.AddWithValue("@municipio", clientes.municipio);
                    cmdPontoMYSQL.Parameters.AddWithValue("@codmunicipio", clientes.codmunicipio);
                    cmdPontoMYSQL.Parameters.AddWithValue("@cep1", clientes.cep1);
                    cmdPontoMYSQL.Parameters.AddWithValue("@estado1", clientes.estado1);
                    cmdPontoMYSQL.Parameters.AddWithValue("@logradouro1", clientes.logradouro1);
                    cmdPontoMYSQL.Parameters.AddWithValue("@numero1", clientes.numero1);
                    cmdPontoMYSQL.Parameters.AddWithValue("@complemento1", clientes.complemento1);
                    cmdPontoMYSQL.Parameters.AddWithValue("@bairro1", clientes.bairro1);
                    cmdPontoMYSQL.Parameters.AddWithValue("@municipio1", clientes.municipio1);
                    cmdPontoMYSQL.Parameters.AddWithValue("@codmunicipio1", clientes.codmunicipio1);
                    cmdPontoMYSQL.Parameters.AddWithValue("@tel3", clientes.tel3);
                    cmdPontoMYSQL.Parameters.AddWithValue("@tel2", clientes.tel2);
                    cmdPontoMYSQL.Parameters.AddWithValue("@tel1", clientes.tel1);
                    cmdPontoMYSQL.Parameters.AddWithValue("@tel", clientes.tel);
                    cmdPontoMYSQL.Parameters.AddWithValue("@email2", clientes.email2);
                    cmdPontoMYSQL.Parameters.AddWithValue("@email1", clientes.email1);
                    cmdPontoMYSQL.Parameters.AddWithValue("@email", clientes.email);
                    cmdPontoMYSQL.Parameters.AddWithValue("@fundacao", clientes.fundacao);
                    cmdPontoMYSQL.Parameters.AddWithValue("@suframa", clientes.suframa);
                    cmdPontoMYSQL.Parameters.AddWithValue("@pais", clientes.pais);
                    cmdPontoMYSQL.Parameters.AddWithValue("@codpais", clientes.codpais);
                    cmdPontoMYSQL.Parameters.AddWithValue("@banco", clientes.banco);
                    cmdPontoMYSQL.Parameters.AddWithValue("@codbanco", clientes.codbanco);
                    cmdPontoMYSQL.Parameters.AddWithValue("@agencia", clientes.agencia);
                    cmdPontoMYSQL.Parameters.AddWithValue("@conta", clientes.conta);
                    cmdPontoMYSQL.Parameters.AddWithValue("@operacao", clientes.operacao);
                    cmdPontoMYSQL.Parameters.AddWithValue("@limcred", clientes.limcred);
                    cmdPontoMYSQL.Parameters.AddWithValue("@bloqueado", clientes.bloqueado);
                    cmdPontoMYSQL.Parameters.AddWithValue("@obs", clientes.obs);
                    cmdPontoMYSQL.Parameters.AddWithValue("@emiterps", clientes.emiterps);
                    cmdPontoMYSQL.Parameters.AddWithValue("@codempresa", clientes.codempresa);
                    cmdPontoMYSQL.Parameters.AddWithValue("@codrevendedor", clientes.codrevendedor);
                    cmdPontoMYSQL.Parameters.AddWithValue("@grupo", clientes.grupo);
                    cmdPontoMYSQL.Parameters.AddWithValue("@site", clientes.site);
                    cmdPontoMYSQL.Parameters.AddWithValue("@acessolivre", clientes.acessolivre);
                    cmdPontoMYSQL.Parameters.AddWithValue("@impressaodigital", clientes.impressaodigital);


                    //abre a conexão
                    cnnPontoMYSQL.Open();

                    //Executa o comando
                    cmdPontoMYSQL.ExecuteNonQuery();

                    //fecha a conexão
                    cnnPontoMYSQL.Close();

                }
                else
                {
                    cmdPonto.CommandText = strInstrucao;
                    cmdPonto.Connection = cnnPonto;

                    // SQL Server path with the same 53 bindings; keep it in step with the MySQL
                    // block whenever a column changes.
                    cmdPonto.Parameters.AddWithValue("@codigo", clientes.codigo);
                    cmdPonto.Parameters.AddWithValue("@razaosocial", clientes.razaosocial);
                    cmdPonto.Parameters.AddWithValue("@cnpj", clientes.cnpj);
                    cmdPonto.Parameters.AddWithValue("@datacadastro", clientes.datacadastro);
                    cmdPonto.Parameters.AddWithValue("@tipopessoa", clientes.tipopessoa);
                    cmdPonto.Parameters.AddWithValue("@ativo", clientes.ativo);
                    cmdPonto.Parameters.AddWithValue("@fantasia", clientes.fantasia);
                    cmdPonto.Parameters.AddWithValue("@ie", clientes.ie);
                    cmdPonto.Parameters.AddWithValue("@im", clientes.im);                    
                    cmdPonto.Parameters.AddWithValue("@responsavel", clientes.responsavel);
                    cmdPonto.Parameters.AddWithValue("@codexterno", clientes.codexterno);
                    cmdPonto.Parameters.AddWithValue("@cep", clientes.cep);
                    cmdPonto.Parameters.AddWithValue("@estado", clientes.estado);
                    cmdPonto.Parameters.AddWithValue("@logradouro", clientes.logradouro);
                    cmdPonto.Parameters.AddWithValue("@numero", clientes.numero);
                    cmdPonto.Parameters.AddWithValue("@complemento", clientes.complemento);
                    cmdPonto.Parameters.AddWithValue("@bairro", clientes.bairro);
                    cmdPonto.Parameters.AddWithValue("@municipio", clientes.municipio);
                    cmdPonto.Parameters.AddWithValue("@codmunicipio", clientes.codmunicipio);
                    cmdPonto.Parameters.AddWithValue("@cep1", clientes.cep1);
                    cmdPonto.Parameters.AddWithValue("@estado1", clientes.estado1);
                    cmdPonto.Parameters.AddWithValue("@logradouro1", clientes.logradouro1);
                    cmdPonto.Parameters.AddWithValue("@numero1", clientes.numero1);
                    cmdPonto.Parameters.AddWithValue("@complemento1", clientes.complemento1);
                    cmdPonto.Parameters.AddWithValue("@bairro1", clientes.bairro1);
                    cmdPonto.Parameters.AddWithValue("@municipio1", clientes.municipio1);
                    cmdPonto.Parameters.AddWithValue("@codmunicipio1", clientes.codmunicipio1);
                    cmdPonto.Parameters.AddWithValue("@tel3", clientes.tel3);
                    cmdPonto.Parameters.AddWithValue("@tel2", clientes.tel2);
                    cmdPonto.Parameters.AddWithValue("@tel1", clientes.tel1);
                    cmdPonto.Parameters.AddWithValue("@tel", clientes.tel);
                    cmdPonto.Parameters.AddWithValue("@email2", clientes.email2);
                    cmdPonto.Parameters.AddWithValue("@email1", clientes.email1);
                    cmdPonto.Parameters.AddWithValue("@email", clientes.email);
                    cmdPonto.Parameters.AddWithValue("@fundacao", clientes.fundacao);
                    cmdPonto.Parameters.AddWithValue("@suframa", clientes.suframa);
                    cmdPonto.Parameters.AddWithValue("@pais", clientes.pais);
                    cmdPonto.Parameters.AddWithValue("@codpais", clientes.codpais);
                    cmdPonto.Parameters.AddWithValue("@banco", clientes.banco);
                    cmdPonto.Parameters.AddWithValue("@codbanco", clientes.codbanco);
                    cmdPonto.Parameters.AddWithValue("@agencia", clientes.agencia);
                    cmdPonto.Parameters.AddWithValue("@conta", clientes.conta);
                    cmdPonto.Parameters.AddWithValue("@operacao", clientes.operacao);
                    cmdPonto.Parameters.AddWithValue("@limcred", clientes.limcred);
                    cmdPonto.Parameters.AddWithValue("@bloqueado", clientes.bloqueado);
                    cmdPonto.Parameters.AddWithValue("@obs", clientes.obs);
                    cmdPonto.Parameters.AddWithValue("@emiterps", clientes.emiterps);
                    cmdPonto.Parameters.AddWithValue("@codempresa", clientes.codempresa);
                    cmdPonto.Parameters.AddWithValue("@codrevendedor", clientes.codrevendedor);
                    cmdPonto.Parameters.AddWithValue("@grupo", clientes.grupo);
                    cmdPonto.Parameters.AddWithValue("@site", clientes.site);
                    cmdPonto.Parameters.AddWithValue("@acessolivre", clientes.acessolivre);
                    cmdPonto.Parameters.AddWithValue("@impressaodigital", clientes.impressaodigital);

                    //abre a conexão
                    cnnPonto.Open();

                    //Executa o comando
                    cmdPonto.ExecuteNonQuery();

                    //fecha a conexão
                    cnnPonto.Close();
                }

                

                //retorna sucesso
                return "1";


            }
            catch (Exception ex)
            {
                string erro = ex.Message;

                return "ERRO: Não foi possível SALVAR! " + erro;
            }

        }

        /// <summary>
        /// Reports whether a row with the given codigo exists: "1" for one or more rows, "0" for
        /// none and "ERRO: " plus the message on failure. The code arrives as text and is bound as
        /// a string parameter, leaving the database to compare it with codigo; null is replaced by
        /// an empty string so AddWithValue always receives a value.
        /// </summary>
        public string Verificasecodigoclientesexiste(string codigoclientes, int tipobase, string strConexao)
        {
            System.Data.SqlClient.SqlConnection cnnPonto = new System.Data.SqlClient.SqlConnection(strConexao);
            System.Data.SqlClient.SqlCommand cmdPonto = new System.Data.SqlClient.SqlCommand(strInstrucao, cnnPonto);

            MySqlConnection cnnPontoMYSQL = new MySqlConnection(strConexao);
            MySqlCommand cmdPontoMYSQL = new MySqlCommand(strInstrucao, cnnPontoMYSQL);

            DataTable oTbl;
            DataSet oDs = new DataSet();

            try
            {

                // Every column of a match is loaded, but only the row count of this result is used
                // below.
                strInstrucao = "SELECT * FROM clientes where codigo = @codigo";

                if (tipobase == 2)
                {

                    cmdPontoMYSQL.CommandText = strInstrucao;
                    cmdPontoMYSQL.Connection = cnnPontoMYSQL;
                    cmdPontoMYSQL.Parameters.AddWithValue("@codigo", codigoclientes ?? string.Empty);
                    cnnPontoMYSQL.Open();

                    MySqlDataAdapter adapter = new MySqlDataAdapter(cmdPontoMYSQL);
                    adapter.Fill(oDs);

                    oTbl = oDs.Tables[0];
                    cnnPontoMYSQL.Close();
                }
                else
                {
                    cmdPonto.CommandText = strInstrucao;
                    cmdPonto.Connection = cnnPonto;
                    cmdPonto.Parameters.AddWithValue("@codigo", codigoclientes ?? string.Empty);
                    cnnPonto.Open();

                    System.Data.SqlClient.SqlDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter(cmdPonto);
                    adapter.Fill(oDs);

                    oTbl = oDs.Tables[0];
                    cnnPonto.Close();
                }

                // A count of 0 gives "0" and any other count gives "1", so two rows sharing a
                // codigo still read as a plain "1".
                if (oTbl.Rows.Count == 0)
                {
                    return "0";
                }
                else
                {
                    return "1";
                }


            }
            catch (Exception ex)
            {
                string erro = ex.Message;
                return "ERRO: " + erro;
            }

        }

        /// <summary>
        /// Returns every column of the rows whose codigo matches as a flat list of 53 strings per
        /// row, an empty list when none match, or ["ERRO", message] on failure. Callers read by
        /// index: 0 codigo, 1 datacadastro, 2 razaosocial, 3 tipopessoa, 4 ativo, 8 cnpj, 44
        /// bloqueado, 45 acessolivre, 46 emiterps, 47 obs, 52 impressaodigital; this order differs
        /// from ClientesObj's field order.
        /// </summary>
        public List<string> Retornadadosclientes(int codigocliente, int tipobase, string strConexao)
        {
            try
            {
                // Connections are built inside this try, so even a constructor failure comes back
                // as the ["ERRO", message] list.
                System.Data.SqlClient.SqlConnection cnnPonto = new System.Data.SqlClient.SqlConnection(strConexao);
                System.Data.SqlClient.SqlCommand cmdPonto = new System.Data.SqlClient.SqlCommand(strInstrucao, cnnPonto);

                MySqlConnection cnnPontoMYSQL = new MySqlConnection(strConexao);
                MySqlCommand cmdPontoMYSQL = new MySqlCommand(strInstrucao, cnnPontoMYSQL);

                DataTable oTbl;
                DataSet oDs = new DataSet();
                //monta instrucao sql 
                strInstrucao = "SELECT * FROM clientes where codigo = '" + codigocliente.ToString() + "'";

                // The key is written into the SQL text rather than bound as a parameter; because
                // codigocliente is an int its text holds only digits and an optional minus sign,
                // so 15 gives where codigo = '15' and the database converts the quoted text for
                // the comparison.
                if (tipobase == 2)
                {
                    cmdPontoMYSQL.CommandText = strInstrucao;
                    cmdPontoMYSQL.Connection = cnnPontoMYSQL;
                    cnnPontoMYSQL.Open();

                    MySqlDataAdapter adapter = new MySqlDataAdapter(cmdPontoMYSQL);
                    adapter.Fill(oDs);

                    oTbl = oDs.Tables[0];
                    cnnPontoMYSQL.Close();
                }
                else
                {
                    cmdPonto.CommandText = strInstrucao;
                    cmdPonto.Connection = cnnPonto;
                    cnnPonto.Open();

                    System.Data.SqlClient.SqlDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter(cmdPonto);
                    adapter.Fill(oDs);

                    oTbl = oDs.Tables[0];
                    cnnPonto.Close();
                }

               


                // Filled row by row; with several matching rows the 53-entry blocks follow one
                // another, so entry k of row n sits at index 53*n + k, e.g. the second row's
                // razaosocial is at 55.
                List<string> jsobj = new List<string>();

                //se não encontrou retorna vazio
                if (oTbl.Rows.Count == 0)
                {
                    return jsobj;
                }

                foreach (DataRow r in oTbl.Rows)
                {

                    // Each value passes through ToString, so DBNull becomes "" and numbers and
                    // booleans become their .NET text; a NULL column and an empty string therefore
                    // look the same to the caller.
                    jsobj.Add(r["codigo"].ToString());
                    jsobj.Add(r["datacadastro"].ToString());
                    jsobj.Add(r["razaosocial"].ToString());
                    jsobj.Add(r["tipopessoa"].ToString());
                    jsobj.Add(r["ativo"].ToString());
                    jsobj.Add(r["fantasia"].ToString());
                    jsobj.Add(r["ie"].ToString());
                    jsobj.Add(r["im"].ToString());
                    jsobj.Add(r["cnpj"].ToString());                    
                    jsobj.Add(r["responsavel"].ToString());
                    jsobj.Add(r["codexterno"].ToString());
                    jsobj.Add(r["cep"].ToString());
                    jsobj.Add(r["estado"].ToString());
                    jsobj.Add(r["logradouro"].ToString());
                    jsobj.Add(r["numero"].ToString());
                    jsobj.Add(r["complemento"].ToString());
                    jsobj.Add(r["bairro"].ToString());
                    jsobj.Add(r["municipio"].ToString());
                    jsobj.Add(r["codmunicipio"].ToString());
                    jsobj.Add(r["cep1"].ToString());
                    jsobj.Add(r["estado1"].ToString());
                    jsobj.Add(r["logradouro1"].ToString());
                    jsobj.Add(r["numero1"].ToString());
                    jsobj.Add(r["complemento1"].ToString());
                    jsobj.Add(r["bairro1"].ToString());
                    jsobj.Add(r["municipio1"].ToString());
                    jsobj.Add(r["codmunicipio1"].ToString());
                    jsobj.Add(r["tel3"].ToString());
                    jsobj.Add(r["tel2"].ToString());
                    jsobj.Add(r["tel1"].ToString());
                    jsobj.Add(r["tel"].ToString());
                    jsobj.Add(r["email2"].ToString());
                    jsobj.Add(r["email1"].ToString());
                    jsobj.Add(r["email"].ToString());
                    jsobj.Add(r["fundacao"].ToString());
                    jsobj.Add(r["suframa"].ToString());
                    jsobj.Add(r["pais"].ToString());
                    jsobj.Add(r["codpais"].ToString());
                    jsobj.Add(r["banco"].ToString());
                    jsobj.Add(r["codbanco"].ToString());
                    jsobj.Add(r["agencia"].ToString());
                    jsobj.Add(r["conta"].ToString());
                    jsobj.Add(r["operacao"].ToString());
                    jsobj.Add(r["limcred"].ToString());
                    jsobj.Add(r["bloqueado"].ToString());
                    jsobj.Add(r["acessolivre"].ToString());
                    jsobj.Add(r["emiterps"].ToString());
                    jsobj.Add(r["obs"].ToString());
                    jsobj.Add(r["codempresa"].ToString());
                    jsobj.Add(r["codrevendedor"].ToString());
                    jsobj.Add(r["grupo"].ToString());
                    jsobj.Add(r["site"].ToString());
                    jsobj.Add(r["impressaodigital"].ToString());

                    //se clientes for igual a zero é edição, então retorna já na primeira
                    if (codigocliente == 0)
                    {
                        //retorna sucesso
                        return jsobj;
                    }

                }

                // When codigocliente is 0 the loop returns after the first row's 53 entries; for
                // any other code every matching row is appended before this return.
                return jsobj;

            }
            catch (Exception ex)
            {

                // The "ERRO" first entry lets callers tell failure from a result, whose first
                // entry would be a codigo.
                return new List<string>() { "ERRO", ex.Message };
            }
        }

        /// <summary>
        /// Lists rows whose ativo differs from '0' as nine strings per row: codigo, nome,
        /// datacadastro, an ativo flag, nascimento, codexterno, cpf, expiracao without slashes, and
        /// pass. An empty list means no matching rows; ["ERRO", message] means the query or a
        /// column lookup threw, since DataRow's string indexer throws when the result has no column
        /// of that name.
        /// </summary>
        public List<string> Retornadadostodososclientesativos(int tipobase, string strConexao)
        {
            try
            {
                System.Data.SqlClient.SqlConnection cnnPonto = new System.Data.SqlClient.SqlConnection(strConexao);
                System.Data.SqlClient.SqlCommand cmdPonto = new System.Data.SqlClient.SqlCommand(strInstrucao, cnnPonto);

                MySqlConnection cnnPontoMYSQL = new MySqlConnection(strConexao);
                MySqlCommand cmdPontoMYSQL = new MySqlCommand(strInstrucao, cnnPontoMYSQL);

                DataTable oTbl;
                DataSet oDs = new DataSet();

                //monta instrucao sql 
                strInstrucao = "Select * FROM clientes where ativo <> '0'";

                if (tipobase == 2)
                {

                    cmdPontoMYSQL.CommandText = strInstrucao;
                    cmdPontoMYSQL.Connection = cnnPontoMYSQL;
                    cnnPontoMYSQL.Open();

                    MySqlDataAdapter adapter = new MySqlDataAdapter(cmdPontoMYSQL);
                    adapter.Fill(oDs);

                    oTbl = oDs.Tables[0];
                    cnnPontoMYSQL.Close();
                }
                else
                {
                    cmdPonto.CommandText = strInstrucao;
                    cmdPonto.Connection = cnnPonto;
                    cnnPonto.Open();

                    System.Data.SqlClient.SqlDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter(cmdPonto);
                    adapter.Fill(oDs);

                    oTbl = oDs.Tables[0];
                    cnnPonto.Close();
                }

               

                // No early return for an empty result here: zero rows simply leave this list
                // empty.
                List<string> jsobj = new List<string>();


                foreach (DataRow r in oTbl.Rows)
                {

                    jsobj.Add(r["codigo"].ToString());
                    jsobj.Add(r["nome"].ToString());
                    jsobj.Add(r["datacadastro"].ToString());


                    // Any ativo text other than "0" is sent as "1" and "0" stays "0", so this
                    // entry is a two-valued flag rather than the raw column text.
                    if (r["ativo"].ToString() != "0")
                    {
                        jsobj.Add("1");
                    }
                    else
                    {
                        jsobj.Add("0");
                    }

                    jsobj.Add(r["nascimento"].ToString());
                    jsobj.Add(r["codexterno"].ToString());
                    jsobj.Add(r["cpf"].ToString());
                    // Every slash is removed, e.g. "ab/cd/ef" becomes "abcdef"; all other
                    // characters pass through unchanged.
                    jsobj.Add(r["expiracao"].ToString().Replace("/", ""));

                    string pass = r["pass"].ToString();
                    jsobj.Add(pass);

                }


                return jsobj;
            }
            catch (Exception ex)
            {

                return new List<string>() { "ERRO", ex.Message };
            }
        }

        /// <summary>
        /// Searches clientes on the column that tipobusca selects and returns five strings per
        /// match: razaosocial, codigo, cnpj, email and responsavel, in that order. A non-numeric
        /// code search returns ["ERRO", "Busca por Código deve ser Numérica"] before any connection
        /// opens; database errors are not caught and propagate after the finally closes the
        /// connections.
        /// </summary>
        public List<string> Localizarclientes(int tipobusca, string strbusca, int tipobase, string strConexao)
        {

            DataSet oDs = new DataSet();
            DataTable oTbl;

            System.Data.SqlClient.SqlConnection cnnPonto = new System.Data.SqlClient.SqlConnection(strConexao);
            System.Data.SqlClient.SqlCommand cmdPonto = new System.Data.SqlClient.SqlCommand(strInstrucao, cnnPonto);

            MySqlConnection cnnPontoMYSQL = new MySqlConnection(strConexao);
            MySqlCommand cmdPontoMYSQL = new MySqlCommand(strInstrucao, cnnPontoMYSQL);

            List<string> lista = new List<string>();

            string valorbusca = string.Empty;

            // 0 searches razaosocial, 1 codigo exactly, 2 cnpj, 3 email or email2, 4 responsavel;
            // the LIKE cases wrap the text in %, so "abc" becomes "%abc%" and matches "xabcx".
            switch (tipobusca)
            {
                case 0:
                    strInstrucao = "SELECT * FROM clientes where razaosocial like @busca";
                    valorbusca = "%" + strbusca + "%";
                    break;
                case 1:
                    // Checked before any connection opens, so a bad code search returns its own
                    // message pair instead of a database error.
                    if (!FuncoesXm.IsNumeric(strbusca))
                    {
                        lista.Add("ERRO");
                        lista.Add("Busca por Código deve ser Numérica");
                        return lista;
                    }

                    // The text is bound unchanged for an exact match and the database compares it
                    // with codigo.
                    strInstrucao = "SELECT * FROM clientes where codigo = @busca";
                    valorbusca = strbusca;
                    break;

                case 2:
                    strInstrucao = "SELECT * FROM clientes where cnpj like @busca";
                    valorbusca = "%" + strbusca + "%";
                    break;

                case 3:
                    // @busca appears twice, but one named parameter supplies both places, so the
                    // single AddWithValue below serves both sides of the OR.
                    strInstrucao = "SELECT * FROM clientes where email like @busca OR email2 like @busca ";
                    valorbusca = "%" + strbusca + "%";

                    break;

                case 4:
                    strInstrucao = "SELECT * FROM clientes where responsavel like @busca";
                    valorbusca = "%" + strbusca + "%";
                    break;
            }

            try
            {

            
            if (tipobase == 2)
            { 
                cmdPontoMYSQL.CommandText = strInstrucao;
                cmdPontoMYSQL.Connection = cnnPontoMYSQL;
                // The search text is bound as a parameter rather than placed into the SQL, so
                // quotes in strbusca are matched literally; % and _ inside it still behave as LIKE
                // wildcards.
                cmdPontoMYSQL.Parameters.AddWithValue("@busca", valorbusca);
                cnnPontoMYSQL.Open();

                MySqlDataAdapter adapter = new MySqlDataAdapter(cmdPontoMYSQL);
                adapter.Fill(oDs);

                oTbl = oDs.Tables[0];
                cnnPontoMYSQL.Close();

            } else
            {
                cmdPonto.CommandText = strInstrucao;
                cmdPonto.Connection = cnnPonto;
                cmdPonto.Parameters.AddWithValue("@busca", valorbusca);

                cnnPonto.Open();

                System.Data.SqlClient.SqlDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter(cmdPonto);
                adapter.Fill(oDs);

                oTbl = oDs.Tables[0];
                cnnPonto.Close();
            }

           



            }
            finally
            {
                cnnPontoMYSQL.Close();
                cnnPonto.Close();
            }

            // Runs after the finally, so oTbl is assigned here: both branches set it, and any
            // exception has already left the method.
            foreach (DataRow r in oTbl.Rows)
            {

                lista.Add(r["razaosocial"].ToString());
                lista.Add(r["codigo"].ToString());
                lista.Add(r["cnpj"].ToString());
                lista.Add(r["email"].ToString());                
                lista.Add(r["responsavel"].ToString());


            }

            return lista;
        }

        /// <summary>
        /// Looks up a client by exact cnpj and returns 28 strings from the first matching row only:
        /// 0 codigo, 1 razaosocial, 2–7 main address, 8 cnpj, 9 ie, 10 phone, 11–16 second address,
        /// 17 codmunicipio1, 18 codmunicipio, 19 tipopessoa, then im, operacao, complemento, email,
        /// codpais, pais, fantasia and email again at 27. No match returns ["NAOENCONTRADO",
        /// cnpjcliente].
        /// </summary>
        public List<string> Retornadadosclientesviacnpj(string cnpjcliente, int tipobase, string strConexao)
        {
            try
            {
                System.Data.SqlClient.SqlConnection cnnPonto = new System.Data.SqlClient.SqlConnection(strConexao);
                System.Data.SqlClient.SqlCommand cmdPonto = new System.Data.SqlClient.SqlCommand(strInstrucao, cnnPonto);

                MySqlConnection cnnPontoMYSQL = new MySqlConnection(strConexao);
                MySqlCommand cmdPontoMYSQL = new MySqlCommand(strInstrucao, cnnPontoMYSQL);

                DataTable oTbl;
                DataSet oDs = new DataSet();
                //monta instrucao sql 
                strInstrucao = "SELECT * FROM clientes where cnpj = @cnpj";

                if (tipobase == 2)
                {

                    cmdPontoMYSQL.CommandText = strInstrucao;
                    cmdPontoMYSQL.Connection = cnnPontoMYSQL;
                    // A null cnpj is sent as an empty string, but the NAOENCONTRADO pair still
                    // carries the original null.
                    cmdPontoMYSQL.Parameters.AddWithValue("@cnpj", cnpjcliente ?? string.Empty);
                    cnnPontoMYSQL.Open();

                    MySqlDataAdapter adapter = new MySqlDataAdapter(cmdPontoMYSQL);
                    adapter.Fill(oDs);

                    oTbl = oDs.Tables[0];
                    cnnPontoMYSQL.Close();
                }
                else
                {
                    cmdPonto.CommandText = strInstrucao;
                    cmdPonto.Connection = cnnPonto;
                    cmdPonto.Parameters.AddWithValue("@cnpj", cnpjcliente ?? string.Empty);
                    cnnPonto.Open();

                    System.Data.SqlClient.SqlDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter(cmdPonto);
                    adapter.Fill(oDs);

                    oTbl = oDs.Tables[0];
                    cnnPonto.Close();
                }

                


                if (oTbl.Rows.Count == 0)
                {
                    return new List<string>() { "NAOENCONTRADO", cnpjcliente };
                }

                List<string> jsobj = new List<string>();

                // The loop body ends in a return, so at most one row is read even when several
                // clients share the cnpj.
                foreach (DataRow r in oTbl.Rows)
                {
                    jsobj.Add(r["codigo"].ToString());
                    jsobj.Add(r["razaosocial"].ToString());                    
                    jsobj.Add(r["logradouro"].ToString());
                    jsobj.Add(r["numero"].ToString());
                    jsobj.Add(r["bairro"].ToString());
                    jsobj.Add(r["municipio"].ToString());
                    jsobj.Add(r["cep"].ToString());
                    jsobj.Add(r["estado"].ToString());
                    jsobj.Add(r["cnpj"].ToString());
                    jsobj.Add(r["ie"].ToString());

                    // A phone that is empty or holds only mask characters is replaced: "( )-"
                    // strips to "" and becomes "(00)00000-0000", while "(12)3456-7890" passes
                    // through unchanged. Only '-', '(' and ')' are removed and Trim drops
                    // surrounding spaces, so a value of just those characters and spaces also
                    // counts as empty.
                    string telefone = r["tel"].ToString();
                    if (telefone.Replace("-", "").Replace("(", "").Replace(")", "").Trim() == "")
                    {
                        telefone = "(00)00000-0000";
                    }


                    jsobj.Add(telefone);

                    jsobj.Add(r["logradouro1"].ToString());
                    jsobj.Add(r["numero1"].ToString());
                    jsobj.Add(r["bairro1"].ToString());
                    jsobj.Add(r["municipio1"].ToString());
                    jsobj.Add(r["cep1"].ToString());
                    jsobj.Add(r["estado1"].ToString());
                    jsobj.Add(r["codmunicipio1"].ToString());
                    jsobj.Add(r["codmunicipio"].ToString());
                    jsobj.Add(r["tipopessoa"].ToString());


                    jsobj.Add(r["im"].ToString());
                    jsobj.Add(r["operacao"].ToString());
                    jsobj.Add(r["complemento"].ToString());
                    jsobj.Add(r["email"].ToString());
                    jsobj.Add(r["codpais"].ToString());
                    jsobj.Add(r["pais"].ToString());
                    jsobj.Add(r["fantasia"].ToString());
                    // email appears at index 23 and again at 27; callers read by position, so
                    // removing either entry shifts every later index.
                    jsobj.Add(r["email"].ToString());


                    

                    return jsobj;

                }

                // Reached only if the loop runs zero times, a case the Rows.Count check above has
                // already answered with the same pair.
                return new List<string>() { "NAOENCONTRADO", cnpjcliente };
            }
            catch (Exception ex)
            {

                return new List<string>() { "ERRO", ex.Message };
            }
        }


        /// <summary>
        /// Returns the first row matching the cnpj in the same 53-entry order as
        /// Retornadadosclientes, e.g. index 2 razaosocial and index 52 impressaodigital, or
        /// ["NAOENCONTRADO", cnpjcliente] when nothing matches and ["ERRO", message] on failure.
        /// </summary>
        public List<string> Retornadadosclientesviacnpjcompleto(string cnpjcliente, int tipobase, string strConexao)
        {
            try
            {
                System.Data.SqlClient.SqlConnection cnnPonto = new System.Data.SqlClient.SqlConnection(strConexao);
                System.Data.SqlClient.SqlCommand cmdPonto = new System.Data.SqlClient.SqlCommand(strInstrucao, cnnPonto);

                MySqlConnection cnnPontoMYSQL = new MySqlConnection(strConexao);
                MySqlCommand cmdPontoMYSQL = new MySqlCommand(strInstrucao, cnnPontoMYSQL);

                DataTable oTbl;
                DataSet oDs = new DataSet();
                //monta instrucao sql 
                strInstrucao = "SELECT * FROM clientes where cnpj = @cnpj";

                if (tipobase == 2)
                {

                    cmdPontoMYSQL.CommandText = strInstrucao;
                    cmdPontoMYSQL.Connection = cnnPontoMYSQL;
                    cmdPontoMYSQL.Parameters.AddWithValue("@cnpj", cnpjcliente ?? string.Empty);
                    cnnPontoMYSQL.Open();

                    MySqlDataAdapter adapter = new MySqlDataAdapter(cmdPontoMYSQL);
                    adapter.Fill(oDs);

                    oTbl = oDs.Tables[0];
                    cnnPontoMYSQL.Close();
                }
                else
                {
                    cmdPonto.CommandText = strInstrucao;
                    cmdPonto.Connection = cnnPonto;
                    cmdPonto.Parameters.AddWithValue("@cnpj", cnpjcliente ?? string.Empty);
                    cnnPonto.Open();

                    System.Data.SqlClient.SqlDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter(cmdPonto);
                    adapter.Fill(oDs);

                    oTbl = oDs.Tables[0];
                    cnnPonto.Close();
                }

                if (oTbl.Rows.Count == 0)
                {
                    return new List<string>() { "NAOENCONTRADO", cnpjcliente };
                }

                List<string> jsobj = new List<string>();

                foreach (DataRow r in oTbl.Rows)
                {                    

                    jsobj.Add(r["codigo"].ToString());
                    jsobj.Add(r["datacadastro"].ToString());
                    jsobj.Add(r["razaosocial"].ToString());
                    jsobj.Add(r["tipopessoa"].ToString());
                    jsobj.Add(r["ativo"].ToString());
                    jsobj.Add(r["fantasia"].ToString());
                    jsobj.Add(r["ie"].ToString());
                    jsobj.Add(r["im"].ToString());
                    jsobj.Add(r["cnpj"].ToString());                    
                    jsobj.Add(r["responsavel"].ToString());
                    jsobj.Add(r["codexterno"].ToString());
                    jsobj.Add(r["cep"].ToString());
                    jsobj.Add(r["estado"].ToString());
                    jsobj.Add(r["logradouro"].ToString());
                    jsobj.Add(r["numero"].ToString());
                    jsobj.Add(r["complemento"].ToString());
                    jsobj.Add(r["bairro"].ToString());
                    jsobj.Add(r["municipio"].ToString());
                    jsobj.Add(r["codmunicipio"].ToString());
                    jsobj.Add(r["cep1"].ToString());
                    jsobj.Add(r["estado1"].ToString());
                    jsobj.Add(r["logradouro1"].ToString());
                    jsobj.Add(r["numero1"].ToString());
                    jsobj.Add(r["complemento1"].ToString());
                    jsobj.Add(r["bairro1"].ToString());
                    jsobj.Add(r["municipio1"].ToString());
                    jsobj.Add(r["codmunicipio1"].ToString());
                    jsobj.Add(r["tel3"].ToString());
                    jsobj.Add(r["tel2"].ToString());
                    jsobj.Add(r["tel1"].ToString());
                    jsobj.Add(r["tel"].ToString());
                    jsobj.Add(r["email2"].ToString());
                    jsobj.Add(r["email1"].ToString());
                    jsobj.Add(r["email"].ToString());
                    jsobj.Add(r["fundacao"].ToString());
                    jsobj.Add(r["suframa"].ToString());
                    jsobj.Add(r["pais"].ToString());
                    jsobj.Add(r["codpais"].ToString());
                    jsobj.Add(r["banco"].ToString());
                    jsobj.Add(r["codbanco"].ToString());
                    jsobj.Add(r["agencia"].ToString());
                    jsobj.Add(r["conta"].ToString());
                    jsobj.Add(r["operacao"].ToString());
                    jsobj.Add(r["limcred"].ToString());
                    jsobj.Add(r["bloqueado"].ToString());
                    jsobj.Add(r["acessolivre"].ToString());
                    jsobj.Add(r["emiterps"].ToString());
                    jsobj.Add(r["obs"].ToString());
                    jsobj.Add(r["codempresa"].ToString());
                    jsobj.Add(r["codrevendedor"].ToString());
                    jsobj.Add(r["grupo"].ToString());
                    jsobj.Add(r["site"].ToString());
                    jsobj.Add(r["impressaodigital"].ToString());

                    // Returning inside the loop limits the result to the first matching row,
                    // whatever order the database delivers.
                    return jsobj;

                }

                return new List<string>() { "NAOENCONTRADO", cnpjcliente };
            }
            catch (Exception ex)
            {

                return new List<string>() { "ERRO", ex.Message };
            }
        }


        /// <summary>
        /// Collects the distinct municipio values of clients whose estado starts with
        /// estadocliente, keeping each name's first spelling and the order the database returns.
        /// For example, rows Campinas, CAMPINAS and Santos yield [Campinas, Santos].
        /// </summary>
        public List<string> Retornamunicipiosporestado(string estadocliente, int tipobase, string strConexao)
        {
            try
            {
                System.Data.SqlClient.SqlConnection cnnPonto = new System.Data.SqlClient.SqlConnection(strConexao);
                System.Data.SqlClient.SqlCommand cmdPonto = new System.Data.SqlClient.SqlCommand(strInstrucao, cnnPonto);

                MySqlConnection cnnPontoMYSQL = new MySqlConnection(strConexao);
                MySqlCommand cmdPontoMYSQL = new MySqlCommand(strInstrucao, cnnPontoMYSQL);

                DataTable oTbl;
                DataSet oDs = new DataSet();
                //monta instrucao sql 
                strInstrucao = "SELECT * FROM clientes where estado Like @estado";

                if (tipobase == 2)
                {

                    cmdPontoMYSQL.CommandText = strInstrucao;
                    cmdPontoMYSQL.Connection = cnnPontoMYSQL;
                    // Only a trailing % is added, so this is a prefix match: "AB" finds "AB" and
                    // "ABC". A null estadocliente concatenates as "", making the pattern "%",
                    // which matches every non-null estado.
                    cmdPontoMYSQL.Parameters.AddWithValue("@estado", estadocliente + "%");
                    cnnPontoMYSQL.Open();

                    MySqlDataAdapter adapter = new MySqlDataAdapter(cmdPontoMYSQL);
                    adapter.Fill(oDs);

                    oTbl = oDs.Tables[0];
                    cnnPontoMYSQL.Close();
                }
                else
                {
                    cmdPonto.CommandText = strInstrucao;
                    cmdPonto.Connection = cnnPonto;
                    cmdPonto.Parameters.AddWithValue("@estado", estadocliente + "%");
                    cnnPonto.Open();

                    System.Data.SqlClient.SqlDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter(cmdPonto);
                    adapter.Fill(oDs);

                    oTbl = oDs.Tables[0];
                    cnnPonto.Close();
                }


                // The not-found pair comes back only for zero rows; matches whose municipio is
                // NULL still produce a list, holding "" once.
                if (oTbl.Rows.Count == 0)
                {
                    return new List<string>() { "NAOENCONTRADO", estadocliente };
                }

                List<string> jsobj = new List<string>();

                foreach (DataRow r in oTbl.Rows)
                {
                    string municipio = r["municipio"].ToString();
                    // Deduplication happens here in memory, not in SQL, so equality follows the
                    // upper-case comparison below rather than the database collation.
                    if (!Verificasejaexistenalista(jsobj, municipio))
                    {
                        jsobj.Add(r["municipio"].ToString());
                    }                   
                }

                return jsobj;
            }
            catch (Exception ex)
            {

                return new List<string>() { "ERRO", ex.Message };
            }
        }

        /// <summary>
        /// Linear scan comparing upper-cased forms, so "campinas" and "CAMPINAS" count as equal.
        /// ToUpper uses the current culture, so some letters can compare differently under other
        /// culture settings. Each call may walk the whole list, so n distinct names cost about n²/2
        /// comparisons.
        /// </summary>
        private bool Verificasejaexistenalista(List<string> lista, string municipio)
        {

            // i runs from 0 to Count-1; an empty list skips the loop and returns false.
            for (int i =0; i <= lista.Count-1; i++)
            {
                if (lista[i].ToUpper() == municipio.ToUpper())
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Returns 28 strings per client whose estado starts with the first two characters of
        /// estadocliente and whose municipio equals municipiocliente, in the same order as
        /// Retornadadosclientesviacnpj but for every matching row. No rows give ["NAOENCONTRADO",
        /// estadocliente + " " + municipiocliente].
        /// </summary>
        public List<string> Retornadadosclientesviaestadoemuniciio(string estadocliente, string municipiocliente, int tipobase, string strConexao)
        {
            try
            {
                System.Data.SqlClient.SqlConnection cnnPonto = new System.Data.SqlClient.SqlConnection(strConexao);
                System.Data.SqlClient.SqlCommand cmdPonto = new System.Data.SqlClient.SqlCommand(strInstrucao, cnnPonto);

                MySqlConnection cnnPontoMYSQL = new MySqlConnection(strConexao);
                MySqlCommand cmdPontoMYSQL = new MySqlCommand(strInstrucao, cnnPontoMYSQL);

                DataTable oTbl;
                DataSet oDs = new DataSet();
                //monta instrucao sql 
                strInstrucao = "SELECT * FROM clientes where estado LIKE @estado AND municipio = @municipio";
                // Only the first two characters matter: "AB extra" becomes "AB%". A value shorter
                // than two characters makes Substring throw ArgumentOutOfRangeException and null
                // throws NullReferenceException; the catch returns either as ["ERRO", message].
                string estadobusca = estadocliente.Substring(0,2) + "%";

                if (tipobase == 2)
                {

                    cmdPontoMYSQL.CommandText = strInstrucao;
                    cmdPontoMYSQL.Connection = cnnPontoMYSQL;
                    cmdPontoMYSQL.Parameters.AddWithValue("@estado", estadobusca);
                    // municipio is compared with =, so case and accent handling follow the
                    // database collation, not the upper-case comparison used when listing
                    // municipalities.
                    cmdPontoMYSQL.Parameters.AddWithValue("@municipio", municipiocliente ?? string.Empty);
                    cnnPontoMYSQL.Open();

                    MySqlDataAdapter adapter = new MySqlDataAdapter(cmdPontoMYSQL);
                    adapter.Fill(oDs);

                    oTbl = oDs.Tables[0];
                    cnnPontoMYSQL.Close();
                }
                else
                {
                    cmdPonto.CommandText = strInstrucao;
                    cmdPonto.Connection = cnnPonto;
                    cmdPonto.Parameters.AddWithValue("@estado", estadobusca);
                    cmdPonto.Parameters.AddWithValue("@municipio", municipiocliente ?? string.Empty);
                    cnnPonto.Open();

                    System.Data.SqlClient.SqlDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter(cmdPonto);
                    adapter.Fill(oDs);

                    oTbl = oDs.Tables[0];
                    cnnPonto.Close();
                }

              






                if (oTbl.Rows.Count == 0)
                {
                    return new List<string>() { "NAOENCONTRADO", estadocliente + " " +municipiocliente};
                }

                List<string> jsobj = new List<string>();

                // No return inside this loop, so each matching row appends its own block of 28
                // entries and row n starts at index 28*n.
                foreach (DataRow r in oTbl.Rows)
                {
                    jsobj.Add(r["codigo"].ToString());
                    jsobj.Add(r["razaosocial"].ToString());
                    jsobj.Add(r["logradouro"].ToString());
                    jsobj.Add(r["numero"].ToString());
                    jsobj.Add(r["bairro"].ToString());
                    jsobj.Add(r["municipio"].ToString());
                    jsobj.Add(r["cep"].ToString());
                    jsobj.Add(r["estado"].ToString());
                    jsobj.Add(r["cnpj"].ToString());
                    jsobj.Add(r["ie"].ToString());

                    // Same empty-phone substitution as the cnpj lookup, keeping index 10 non-empty
                    // for every row.
                    string telefone = r["tel"].ToString();
                    if (telefone.Replace("-", "").Replace("(", "").Replace(")", "").Trim() == "")
                    {
                        telefone = "(00)00000-0000";
                    }


                    jsobj.Add(telefone);

                    jsobj.Add(r["logradouro1"].ToString());
                    jsobj.Add(r["numero1"].ToString());
                    jsobj.Add(r["bairro1"].ToString());
                    jsobj.Add(r["municipio1"].ToString());
                    jsobj.Add(r["cep1"].ToString());
                    jsobj.Add(r["estado1"].ToString());
                    jsobj.Add(r["codmunicipio1"].ToString());
                    jsobj.Add(r["codmunicipio"].ToString());
                    jsobj.Add(r["tipopessoa"].ToString());


                    jsobj.Add(r["im"].ToString());
                    jsobj.Add(r["operacao"].ToString());
                    jsobj.Add(r["complemento"].ToString());
                    jsobj.Add(r["email"].ToString());
                    jsobj.Add(r["codpais"].ToString());
                    jsobj.Add(r["pais"].ToString());
                    jsobj.Add(r["fantasia"].ToString());
                    jsobj.Add(r["email"].ToString());

                }

                return jsobj;
            }
            catch (Exception ex)
            {

                return new List<string>() { "ERRO", ex.Message };
            }
        }


        /// <summary>
        /// Overwrites only impressaodigital for one codigo and returns "1", or "ERRO: Atualizando
        /// Impressão Digital Cliente: " plus the message. The ClientesObj built below only carries
        /// the two values; its other defaults are never sent. As in Atualizarclientes, a codigo
        /// with no row still returns "1".
        /// </summary>
        public string AlteraimpressaoDigitalcliente(int codigocliente, string impressaodigital, int tipobase, string strconexao)
        {

            System.Data.SqlClient.SqlConnection cnnPonto = new System.Data.SqlClient.SqlConnection(strconexao);
            System.Data.SqlClient.SqlCommand cmdPonto = new System.Data.SqlClient.SqlCommand(strInstrucao, cnnPonto);

            MySqlConnection cnnPontoMYSQL = new MySqlConnection(strconexao);
            MySqlCommand cmdPontoMYSQL = new MySqlCommand(strInstrucao, cnnPontoMYSQL);

            ClientesObj clientes = new ClientesObj();

            clientes.codigo = codigocliente;
            clientes.impressaodigital = impressaodigital;

            try
            {
                // A single-column UPDATE, so the rest of the row keeps its values, unlike
                // Atualizarclientes, which rewrites all 53 columns.
                strInstrucao = @"UPDATE clientes SET impressaodigital = @impressaodigital  Where codigo = @codigo";

                if (tipobase == 2)
                {
                    cmdPontoMYSQL.CommandText = strInstrucao;
                    cmdPontoMYSQL.Connection = cnnPontoMYSQL;


                    cmdPontoMYSQL.Parameters.AddWithValue("@codigo", clientes.codigo);
                    cmdPontoMYSQL.Parameters.AddWithValue("@impressaodigital", clientes.impressaodigital);

                    //abre a conexão
                    cnnPontoMYSQL.Open();

                    //Executa o comando
                    cmdPontoMYSQL.ExecuteNonQuery();

                    //fecha a conexão
                    cnnPontoMYSQL.Close();

                    //retorna sucesso
                    return "1";


                }
                else
                {
                    cmdPonto.CommandText = strInstrucao;
                    cmdPonto.Connection = cnnPonto;


                    cmdPonto.Parameters.AddWithValue("@codigo", clientes.codigo);
                    cmdPonto.Parameters.AddWithValue("@impressaodigital", clientes.impressaodigital);

                    //abre a conexão
                    cnnPonto.Open();

                    //Executa o comando
                    cmdPonto.ExecuteNonQuery();

                    //fecha a conexão
                    cnnPonto.Close();

                    //retorna sucesso
                    return "1";
                }



            }
            catch (Exception ex)
            {
                string erro = ex.Message;

                return "ERRO: Atualizando Impressão Digital Cliente: " + erro;
            }

        }


        /// <summary>
        /// Sets ativo for one codigo and returns "1", or "ERRO: Alterando Status de Cadastro do
        /// Cliente: " with the message. The bool is bound as a boolean parameter, and every other
        /// column of the row is left untouched.
        /// </summary>
        public string AlteraStatusCadastrocliente(int codigocliente, bool ativo, int tipobase, string strconexao)
        {

            System.Data.SqlClient.SqlConnection cnnPonto = new System.Data.SqlClient.SqlConnection(strconexao);
            System.Data.SqlClient.SqlCommand cmdPonto = new System.Data.SqlClient.SqlCommand(strInstrucao, cnnPonto);

            MySqlConnection cnnPontoMYSQL = new MySqlConnection(strconexao);
            MySqlCommand cmdPontoMYSQL = new MySqlCommand(strInstrucao, cnnPontoMYSQL);

            ClientesObj clientes = new ClientesObj();

            clientes.codigo = codigocliente;
            clientes.ativo = ativo;

            try
            {
                strInstrucao = @"UPDATE clientes SET ativo = @ativo  Where codigo = @codigo";

                if (tipobase == 2)
                {
                    cmdPontoMYSQL.CommandText = strInstrucao;
                    cmdPontoMYSQL.Connection = cnnPontoMYSQL;


                    cmdPontoMYSQL.Parameters.AddWithValue("@codigo", clientes.codigo);
                    cmdPontoMYSQL.Parameters.AddWithValue("@ativo", clientes.ativo);

                    //abre a conexão
                    cnnPontoMYSQL.Open();

                    //Executa o comando
                    cmdPontoMYSQL.ExecuteNonQuery();

                    //fecha a conexão
                    cnnPontoMYSQL.Close();

                    //retorna sucesso
                    return "1";


                }
                else
                {
                    cmdPonto.CommandText = strInstrucao;
                    cmdPonto.Connection = cnnPonto;


                    cmdPonto.Parameters.AddWithValue("@codigo", clientes.codigo);
                    cmdPonto.Parameters.AddWithValue("@ativo", clientes.ativo);

                    //abre a conexão
                    cnnPonto.Open();

                    //Executa o comando
                    cmdPonto.ExecuteNonQuery();

                    //fecha a conexão
                    cnnPonto.Close();

                    //retorna sucesso
                    return "1";
                }



            }
            catch (Exception ex)
            {
                string erro = ex.Message;

                return "ERRO: Alterando Status de Cadastro do Cliente: " + erro;
            }

        }

    }

}
