/*
 * Reads and writes user records and per-user access flags in an online database, choosing at each
 * call between MySQL and SQL Server from the tipobase argument, where 2 means MySQL and any other
 * value means SQL Server. Every method builds both connection and command objects from the same
 * connection string, opens only the one that matches tipobase, and runs a parameterized query.
 * Reads fill a DataSet and copy its first table into ItemUsuarios or ItemPermissoes lists, while
 * writes run ExecuteNonQuery and report success as "1", true or false. The two user and permission
 * readers first check App.Globais.Premium, and without it they either use the offline store or
 * return null. No state is kept between calls.
 */
using MySqlConnector;
using Ponto_Digital_GPS.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace Ponto_Digital_GPS.ClassesBD
{
    /// <summary>
    /// Holds no fields, so every method is independent and takes the engine type and connection
    /// string per call.
    /// </summary>
    class DadosUsuarios
    {
        /// <summary>
        /// Returns the users matching the filters, or null when any step throws, such as a failed
        /// connection or a non-numeric codigo. A codigousuario of zero or less means all users.
        /// </summary>
        internal List<ItemUsuarios> RetornaDadosUsuarios(int codigousuario, bool somenteativos, int tipobase, string strConexao)
        {
            // Non-premium callers read the on-device data through the offline helper, which
            // receives only the user code and App.Globais.ConexaoClienteCNPJ, so somenteativos,
            // tipobase and strConexao do not reach it.
            if (!App.Globais.Premium)// se o usuario nao for premium e a base de dados nao estiver no aparelho
            {
                return FuncoesDataBaseOffline.RetornaDadosUsuariosOFFLINE(codigousuario, App.Globais.ConexaoClienteCNPJ);

            }
            else//PREMIUM USE BASE ONLINE
            {
               
                // Declared before the try so that the finally block can dispose whichever
                // connections were created, even when the query fails.
                SqlConnection cnn = null;
                MySqlConnection cnnmysql = null;
                try
                {
                    string strQuery = "SELECT * FROM usuarios ";
                    // The filters build the WHERE clause step by step: code 5 with somenteativos
                    // gives "SELECT * FROM usuarios  WHERE codigo = @codigo AND ativo <> '0'", and
                    // code 0 with somenteativos gives "SELECT * FROM usuarios  WHERE ativo <>
                    // '0'".
                    if (codigousuario > 0)
                        strQuery += " WHERE codigo = @codigo";
                    if (somenteativos)
                    {
                        // The search finds a WHERE only if the code filter was appended, since the
                        // base query contains none, and it decides whether the active filter joins
                        // with AND or opens its own WHERE.
                        if (strQuery.IndexOf("WHERE") > 0)
                            strQuery += " AND ativo <> '0'";
                        else
                            strQuery += " WHERE ativo <> '0'";
                    }

                    cnn = new SqlConnection(strConexao);
                    SqlCommand cmd = new SqlCommand(strQuery, cnn);

                    cnnmysql = new MySqlConnection(strConexao);
                    MySqlCommand cmdmysql = new MySqlCommand(strQuery, cnnmysql);

                    DataTable dtReader;
                    DataSet ds = new DataSet();

                    // The @codigo parameter is added in both branches even when the query has no
                    // code filter.
                    if (tipobase == 2)//MYSQLSERVER
                    {
                        cmdmysql.CommandText = strQuery;
                        cmdmysql.Connection = cnnmysql;
                        cmdmysql.Parameters.AddWithValue("@codigo", codigousuario);
                        cnnmysql.Open();
                        MySqlDataAdapter SelectMySQL = new MySqlDataAdapter(cmdmysql);
                        SelectMySQL.Fill(ds);
                        // Fill with a SELECT produces one result table, and its rows are read
                        // after the connection is closed.
                        dtReader = ds.Tables[0];
                        cnnmysql.Close();
                    }
                    else//SQLSERVER
                    {
                        cmd.CommandText = strQuery;
                        cmd.Connection = cnn;
                        cmd.Parameters.AddWithValue("@codigo", codigousuario);
                        cnn.Open();
                        SqlDataAdapter SelectSQL = new SqlDataAdapter(cmd);
                        SelectSQL.Fill(ds);
                        dtReader = ds.Tables[0];
                        cnn.Close();
                    }


                    List<ItemUsuarios> listausuarios = new List<ItemUsuarios>();

                    // Each column is read by name, so the usuarios table must have all of these
                    // columns or the lookup throws and the method returns null.
                    foreach (DataRow dr in dtReader.Rows)
                    {
                        ItemUsuarios itemusuarios = new ItemUsuarios();

                        itemusuarios.codigo = Convert.ToInt32(dr["codigo"].ToString());
                        itemusuarios.nome = dr["nome"].ToString();

                        itemusuarios.datacadastro = dr["datacadastro"].ToString();

                        // Any text other than "0" counts as active, including an empty string from
                        // a NULL column.
                        if (dr["ativo"].ToString() != "0")
                            itemusuarios.ativo = true;
                        else
                            itemusuarios.ativo = false;

                        itemusuarios.nascimento = dr["nascimento"].ToString();
                        itemusuarios.codexterno = dr["codexterno"].ToString();


                        itemusuarios.cpf = dr["cpf"].ToString();

                        // Slashes are stripped from the stored text, so "1/2/3" becomes "123".
                        itemusuarios.expiracao = dr["expiracao"].ToString().Replace("/", "");

                  

                        itemusuarios.pass = dr["pass"].ToString();

                        listausuarios.Add(itemusuarios);
                    }
                    return listausuarios;

                }
                catch (Exception)
                {
                    return null;
                }
                finally
                {
                    // Null-conditional disposal covers the case where a constructor threw before
                    // the second connection was assigned.
                    cnn?.Dispose();
                    cnnmysql?.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns the access rows of one user ordered by codigo, or null both for non-premium
        /// callers and when the query throws, so callers cannot tell these cases apart.
        /// </summary>
        internal List<ItemPermissoes> RetornaListaPermissoesdoUsuario(int codigousuario, int tipobase, string strConexao)
        {
            if (!App.Globais.Premium)// se o usuario nao for premium e a base de dados nao estiver no aparelho
            {
                return null;
            }
            else//PREMIUM USE BASE ONLINE
            {
               
                try
                {

                    // Only codigo and permite are selected, so the Codigousuario of each returned
                    // item is left at its default.
                    string strQuery = "SELECT codigo,  permite FROM acessos WHERE codigousuario = @codigousuario ORDER BY codigo";


                    SqlConnection cnn = new SqlConnection(strConexao);
                    SqlCommand cmd = new SqlCommand(strQuery, cnn);
                    MySqlConnection cnnmysql = new MySqlConnection(strConexao);
                    MySqlCommand cmdmysql = new MySqlCommand(strQuery, cnnmysql);

                    DataTable dtReader;
                    DataSet ds = new DataSet();

                    if (tipobase == 2)//MYSQLSERVER
                    {
                        cmdmysql.CommandText = strQuery;
                        cmdmysql.Connection = cnnmysql;
                        cmdmysql.Parameters.AddWithValue("@codigousuario", codigousuario);
                        cnnmysql.Open();
                        MySqlDataAdapter SelectMySQL = new MySqlDataAdapter(cmdmysql);
                        SelectMySQL.Fill(ds);
                        dtReader = ds.Tables[0];
                        cnnmysql.Close();
                    }
                    else//SQLSERVER
                    {
                        cmd.CommandText = strQuery;
                        cmd.Connection = cnn;
                        cmd.Parameters.AddWithValue("@codigousuario", codigousuario);
                        cnn.Open();
                        SqlDataAdapter SelectSQL = new SqlDataAdapter(cmd);
                        SelectSQL.Fill(ds);
                        dtReader = ds.Tables[0];
                        cnn.Close();
                    }


                    List<ItemPermissoes> listapermissoes = new List<ItemPermissoes>();

                    foreach (DataRow dr in dtReader.Rows)
                    {
                        ItemPermissoes permissoes = new ItemPermissoes();

                        permissoes.Codigo = Convert.ToInt32(dr["codigo"].ToString());
                        // Only the exact text "0" means denied; any other value, including an
                        // empty string from NULL, means allowed.
                        if (dr["permite"].ToString() == "0")
                            permissoes.Permite = false;
                        else
                            permissoes.Permite = true;

                        listapermissoes.Add(permissoes);
                    }
                    return listapermissoes;

                }
                catch (Exception ex)
                {
                    // The error message goes only to the debug output, and the caller sees just
                    // the null result.
                    System.Diagnostics.Debug.WriteLine(ex.Message);
                    return null;
                }
            }
        }
        /// <summary>
        /// Returns every user code as an eight-character zero-padded string, sorted, or null both
        /// for an empty table and for any failure. It does not check App.Globais.Premium.
        /// </summary>
        public List<string> Retornalistadecodigoscadastradosusuarios(int tipobase, string strConexao)
        {
            try
            {
                string strQuery = "SELECT codigo FROM usuarios ORDER BY codigo";



                SqlConnection cnn = new SqlConnection(strConexao);
                SqlCommand cmd = new SqlCommand(strQuery, cnn);
                MySqlConnection cnnmysql = new MySqlConnection(strConexao);
                MySqlCommand cmdmysql = new MySqlCommand(strQuery, cnnmysql);

                DataTable dtReader;
                DataSet ds = new DataSet();

                if (tipobase == 2)//MYSQLSERVER
                {
                    cmdmysql.CommandText = strQuery;
                    cmdmysql.Connection = cnnmysql;
                    cnnmysql.Open();
                    MySqlDataAdapter SelectMySQL = new MySqlDataAdapter(cmdmysql);
                    SelectMySQL.Fill(ds);
                    dtReader = ds.Tables[0];
                    cnnmysql.Close();
                }
                else//SQLSERVER
                {
                    cmd.CommandText = strQuery;
                    cmd.Connection = cnn;
                    cnn.Open();
                    SqlDataAdapter SelectSQL = new SqlDataAdapter(cmd);
                    SelectSQL.Fill(ds);
                    dtReader = ds.Tables[0];
                    cnn.Close();
                }

                // An empty table yields null rather than an empty list, so callers must handle
                // null even when the query succeeds.
                if (dtReader.Rows.Count == 0)
                    return null;

                List<string> lista = new List<string>();

                foreach (DataRow dr in dtReader.Rows)
                {
                    string codigo = dr["codigo"].ToString();
                    // The format pads the number to eight digits, so 42 becomes "00000042", which
                    // lets string order match numeric order for codes of up to eight digits.
                    lista.Add(Convert.ToInt32(codigo).ToString("0000000#"));
                }
                // The list is sorted again as strings after the ORDER BY in the query.
                lista.Sort();

                return lista;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Inserts one user and returns "1" on success or a text beginning with "ERRO:" plus the
        /// exception message, so callers compare the returned string.
        /// </summary>
        public string GravarUsuarios(ItemUsuarios usuarios, int tipobase, string strConexao)
        {
            // The insert supplies no codigo column, so the new row's code is not set by this
            // method.
            string strQuery = "INSERT INTO usuarios (datacadastro, nome, cpf, codexterno, nascimento, ativo, expiracao, pass) VALUES(@datacadastro, @nome , @cpf,    @codexterno,   @nascimento,@ativo,  @expiracao, @pass)";

            SqlConnection cnn = new SqlConnection(strConexao);
            SqlCommand cmd = new SqlCommand(strQuery, cnn);
            MySqlConnection cnnmysql = new MySqlConnection(strConexao);
            MySqlCommand cmdmysql = new MySqlCommand(strQuery, cnnmysql);

            try
            {
                if (tipobase == 2)//MYSQLSERVER
                {
                    cmdmysql.CommandText = strQuery;
                    cmdmysql.Connection = cnnmysql;
                    cmdmysql.Parameters.AddWithValue("@datacadastro", usuarios.datacadastro);
                    cmdmysql.Parameters.AddWithValue("@nome", usuarios.nome);
                    cmdmysql.Parameters.AddWithValue("@cpf", usuarios.cpf);
                    cmdmysql.Parameters.AddWithValue("@codexterno", usuarios.codexterno);
                    cmdmysql.Parameters.AddWithValue("@nascimento", usuarios.nascimento);
                    // ativo is sent as a bool, while reads treat any stored text other than "0" as
                    // active.
                    cmdmysql.Parameters.AddWithValue("@ativo", usuarios.ativo);
                    cmdmysql.Parameters.AddWithValue("@expiracao", usuarios.expiracao);
                    cmdmysql.Parameters.AddWithValue("@pass", usuarios.pass);

                    cnnmysql.Open();
                    cmdmysql.ExecuteNonQuery();
                    cnnmysql.Close();
                }
                else//SQLSERVER
                {
                    cmd.CommandText = strQuery;
                    cmd.Connection = cnn;
                    cmd.Parameters.AddWithValue("@datacadastro", usuarios.datacadastro);
                    cmd.Parameters.AddWithValue("@nome", usuarios.nome);
                    cmd.Parameters.AddWithValue("@cpf", usuarios.cpf);
                    cmd.Parameters.AddWithValue("@codexterno", usuarios.codexterno);
                    cmd.Parameters.AddWithValue("@nascimento", usuarios.nascimento);
                    cmd.Parameters.AddWithValue("@ativo", usuarios.ativo);
                    cmd.Parameters.AddWithValue("@expiracao", usuarios.expiracao);
                    cmd.Parameters.AddWithValue("@pass", usuarios.pass);
                    cnn.Open();
                    cmd.ExecuteNonQuery();
                    cnn.Close();
                }
                return "1";
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                return "ERRO: Não foi possível SALVAR usuário! " + msg;
            }
        }
        /// <summary>
        /// Creates or overwrites the single access flag that matches a user and access code,
        /// returning false on any exception.
        /// </summary>
        internal bool Gravaracesso(int CodigoUsuario, int codigoacesso, bool permite, int tipobase, string strConexao)
        {
            ItemPermissoes item = new ItemPermissoes();
            item.Codigo = codigoacesso;
            item.Codigousuario = CodigoUsuario;
            item.Permite = permite;

            // The VALUES list is positional, so the acessos columns must be in the order codigo,
            // codigousuario, permite. In MySQL, REPLACE deletes a row that conflicts on a unique
            // key and inserts the new one.
            string strQuery = "REPLACE INTO acessos VALUES(@codigo,  @codigousuario , @permite)";


            SqlConnection cnn = new SqlConnection(strConexao);
            SqlCommand cmd = new SqlCommand(strQuery, cnn);
            MySqlConnection cnnmysql = new MySqlConnection(strConexao);
            MySqlCommand cmdmysql = new MySqlCommand(strQuery, cnnmysql);

            try
            {
                if (tipobase == 2)//MYSQLSERVER
                {
                    cmdmysql.CommandText = strQuery;
                    cmdmysql.Connection = cnnmysql;
                    cmdmysql.Parameters.AddWithValue("@codigo", item.Codigo);
                    cmdmysql.Parameters.AddWithValue("@codigousuario", item.Codigousuario);
                    cmdmysql.Parameters.AddWithValue("@permite", item.Permite);
                    cnnmysql.Open();
                    cmdmysql.ExecuteNonQuery();
                    cnnmysql.Close();
                }
                else//SQLSERVER
                {
                    // SQL Server has no REPLACE INTO, so this batch updates the matching row and
                    // inserts only when the update touched no rows, which gives the same
                    // create-or-overwrite result.
                    cmd.CommandText = "UPDATE acessos SET permite = @permite WHERE codigo = @codigo AND codigousuario = @codigousuario; " +
                                      "IF @@ROWCOUNT = 0 INSERT INTO acessos VALUES(@codigo,  @codigousuario , @permite)";
                    cmd.Connection = cnn;
                    cmd.Parameters.AddWithValue("@codigo", item.Codigo);
                    cmd.Parameters.AddWithValue("@codigousuario", item.Codigousuario);
                    cmd.Parameters.AddWithValue("@permite", item.Permite);
                    cnn.Open();
                    cmd.ExecuteNonQuery();
                    cnn.Close();
                }

                return true;
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                System.Diagnostics.Debug.WriteLine(msg);
                return false;
            }
        }
        /// <summary>
        /// Updates many access flags of one user in a single UPDATE statement, using one pair of
        /// numbered parameters per list item.
        /// </summary>
        internal bool GravarListaAcesso(List<ItemPermissoes> listapermissoes, int tipobase, string strConexao)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("UPDATE acessos ");
            sb.Append("SET permite = CASE ");

            // For two items the text becomes "UPDATE acessos SET permite = CASE WHEN codigo =
            // @codigo0 THEN @permite0 WHEN codigo = @codigo1 THEN @permite1 END WHERE
            // codigousuario = @codigousuario;".
            for (int i = 0; i < listapermissoes.Count; i++)
            {
                sb.Append(string.Format(
                "WHEN codigo = @codigo{0} THEN @permite{0} ",
                i));
            }

            // The CASE has no ELSE, so in standard SQL any row of this user whose codigo matches
            // no WHEN gets NULL in permite.
            sb.Append("END ");
            sb.Append("WHERE codigousuario = @codigousuario;");
            // The user code is taken from the first item and applies to the whole list. This line
            // runs outside the try, so an empty list throws ArgumentOutOfRangeException to the
            // caller instead of returning false.
            int codigousuario = listapermissoes[0].Codigousuario;

            string strQuery = sb.ToString();



            SqlConnection cnn = new SqlConnection(strConexao);
            SqlCommand cmd = new SqlCommand(strQuery, cnn);
            MySqlConnection cnnmysql = new MySqlConnection(strConexao);
            MySqlCommand cmdmysql = new MySqlCommand(strQuery, cnnmysql);

            try
            {
                if (tipobase == 2)//MYSQLSERVER
                {
                    cmdmysql.CommandText = strQuery;
                    cmdmysql.Connection = cnnmysql;
                    // The parameter names must use the same index i as the CASE text built above,
                    // or the command refers to undeclared parameters.
                    for (int i = 0; i < listapermissoes.Count; i++)
                    {
                        cmdmysql.Parameters.AddWithValue("@codigo" + i, listapermissoes[i].Codigo);
                        cmdmysql.Parameters.AddWithValue("@permite" + i, listapermissoes[i].Permite);
                    }
                    cmdmysql.Parameters.AddWithValue("@codigousuario", codigousuario);
                    cnnmysql.Open();
                    cmdmysql.ExecuteNonQuery();
                    cnnmysql.Close();
                }
                else//SQLSERVER
                {
                    cmd.CommandText = strQuery;
                    cmd.Connection = cnn;
                    for (int i = 0; i < listapermissoes.Count; i++)
                    {
                        cmd.Parameters.AddWithValue("@codigo" + i, listapermissoes[i].Codigo);
                        cmd.Parameters.AddWithValue("@permite" + i, listapermissoes[i].Permite);
                    }
                    cmd.Parameters.AddWithValue("@codigousuario", codigousuario);
                    cnn.Open();
                    cmd.ExecuteNonQuery();
                    cnn.Close();
                }
                // True means the statement ran; the number of rows changed is not checked.
                return true;
            }
            catch (Exception ex)
            {
                string msgerro = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Updates a user's profile fields by codigo and returns "1" or a text beginning with
        /// "ERRO:" with the exception message.
        /// </summary>
        internal string AtualizarUsuarios(ItemUsuarios usuarios, int tipobase, string strConexao)
        {
            // datacadastro and pass are not in the SET list, so this method leaves them unchanged;
            // AlteraSenhaUsuario is the method that writes pass.
            string strQuery = "UPDATE usuarios SET nome = @nome , cpf = @cpf,  codexterno = @codexterno,   nascimento = @nascimento " +
                                                         ",ativo = @ativo,   expiracao = @expiracao" +
                                                         "  Where codigo = @codigo";


            SqlConnection cnn = new SqlConnection(strConexao);
            SqlCommand cmd = new SqlCommand(strQuery, cnn);
            MySqlConnection cnnmysql = new MySqlConnection(strConexao);
            MySqlCommand cmdmysql = new MySqlCommand(strQuery, cnnmysql);

            try
            {
                if (tipobase == 2)//MYSQLSERVER
                {
                    cmdmysql.CommandText = strQuery;
                    cmdmysql.Connection = cnnmysql;
                    cmdmysql.Parameters.AddWithValue("@codigo", usuarios.codigo);
                    cmdmysql.Parameters.AddWithValue("@nome", usuarios.nome);
                    cmdmysql.Parameters.AddWithValue("@cpf", usuarios.cpf);
                    cmdmysql.Parameters.AddWithValue("@codexterno", usuarios.codexterno);
                    cmdmysql.Parameters.AddWithValue("@nascimento", usuarios.nascimento);
                    cmdmysql.Parameters.AddWithValue("@ativo", usuarios.ativo);
                    cmdmysql.Parameters.AddWithValue("@expiracao", usuarios.expiracao);
                    cmdmysql.Parameters.AddWithValue("@pass", usuarios.pass);
                    cnnmysql.Open();
                    cmdmysql.ExecuteNonQuery();
                    cnnmysql.Close();
                    return "1";
                }
                else//SQLSERVER
                {
                    cmd.CommandText = strQuery;
                    cmd.Connection = cnn;
                    cmd.Parameters.AddWithValue("@codigo", usuarios.codigo);
                    cmd.Parameters.AddWithValue("@nome", usuarios.nome);
                    cmd.Parameters.AddWithValue("@cpf", usuarios.cpf);
                    cmd.Parameters.AddWithValue("@codexterno", usuarios.codexterno);
                    cmd.Parameters.AddWithValue("@nascimento", usuarios.nascimento);
                    cmd.Parameters.AddWithValue("@ativo", usuarios.ativo);
                    cmd.Parameters.AddWithValue("@expiracao", usuarios.expiracao);
                    cmd.Parameters.AddWithValue("@pass", usuarios.pass);
                    cnn.Open();
                    cmd.ExecuteNonQuery();
                    cnn.Close();
                    return "1";
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                return "ERRO: Atualizando Cliente: "+ msg;
            }
        }
        /// <summary>
        /// Deletes one user by codigo. It returns true whenever the command runs, even if no row
        /// had that code, and false on any exception.
        /// </summary>
        public bool ExcluirUsuarios(int codigo, int tipobase, string strConexao)
        {
            string strQuery = "DELETE FROM usuarios WHERE codigo = @codigo";

            SqlConnection cnn = new SqlConnection(strConexao);
            SqlCommand cmd = new SqlCommand(strQuery, cnn);
            MySqlConnection cnnmysql = new MySqlConnection(strConexao);
            MySqlCommand cmdmysql = new MySqlCommand(strQuery, cnnmysql);

            try
            {
                if (tipobase == 2)//MYSQLSERVER
                {
                    cmdmysql.CommandText = strQuery;
                    cmdmysql.Connection = cnnmysql;
                    cmdmysql.Parameters.AddWithValue("@codigo", codigo);
                    cnnmysql.Open();
                    cmdmysql.ExecuteNonQuery();
                    cnnmysql.Close();
                }
                else//SQLSERVER
                {
                    cmd.CommandText = strQuery;
                    cmd.Connection = cnn;
                    cmd.Parameters.AddWithValue("@codigo", codigo);
                    cnn.Open();
                    cmd.ExecuteNonQuery();
                    cnn.Close();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Returns the same zero-padded eight-character codes as
        /// Retornalistadecodigoscadastradosusuarios, but relies only on ORDER BY ASC for the order
        /// and does not re-sort as strings.
        /// </summary>
        public List<string> RetornalistadecodigoscadastradosUsuarios(int tipobase, string strConexao)
        {
            try
            {
                string strQuery = "SELECT codigo FROM usuarios ORDER BY codigo ASC";
                
                SqlConnection cnn = new SqlConnection(strConexao);
                SqlCommand cmd = new SqlCommand(strQuery, cnn);
                MySqlConnection cnnmysql = new MySqlConnection(strConexao);
                MySqlCommand cmdmysql = new MySqlCommand(strQuery, cnnmysql);

                DataTable dtReader;
                DataSet ds = new DataSet();

                if (tipobase == 2)//MYSQLSERVER
                {
                    cmdmysql.CommandText = strQuery;
                    cmdmysql.Connection = cnnmysql;
                    cnnmysql.Open();
                    MySqlDataAdapter SelectMySQL = new MySqlDataAdapter(cmdmysql);
                    SelectMySQL.Fill(ds);
                    dtReader = ds.Tables[0];
                    cnnmysql.Close();
                }
                else//SQLSERVER
                {
                    cmd.CommandText = strQuery;
                    cmd.Connection = cnn;
                    cnn.Open();
                    SqlDataAdapter SelectSQL = new SqlDataAdapter(cmd);
                    SelectSQL.Fill(ds);
                    dtReader = ds.Tables[0];
                    cnn.Close();
                }
                
                // An empty table returns null, the same value returned on failure.
                if (dtReader.Rows.Count == 0)
                    return null;

                List<string> lista = new List<string>();

                foreach (DataRow dr in dtReader.Rows)
                {
                    string codigo = dr["codigo"].ToString();
                    // Padding turns 7 into "00000007".
                    lista.Add(Convert.ToInt32(codigo).ToString("0000000#"));
                }

                return lista;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Writes a new value to the pass column of one user. It returns true once the command
        /// runs, even if no row matched, and false on any exception.
        /// </summary>
        internal bool AlteraSenhaUsuario(int codigousuario, string novasenha, int tipobase, string strConexao)
        {
            string strQuery = "UPDATE usuarios SET pass = @pass Where codigo = @codigo";


            SqlConnection cnn = new SqlConnection(strConexao);
            SqlCommand cmd = new SqlCommand(strQuery, cnn);
            MySqlConnection cnnmysql = new MySqlConnection(strConexao);
            MySqlCommand cmdmysql = new MySqlCommand(strQuery, cnnmysql);

            try
            {
                if (tipobase == 2)//MYSQLSERVER
                {
                    cmdmysql.CommandText = strQuery;
                    cmdmysql.Connection = cnnmysql;
                    cmdmysql.Parameters.AddWithValue("@codigo", codigousuario);
                    // The value is stored exactly as passed in, with no change made here.
                    cmdmysql.Parameters.AddWithValue("@pass", novasenha);
                    cnnmysql.Open();
                    cmdmysql.ExecuteNonQuery();
                    cnnmysql.Close();
                    return true;
                }
                else//SQLSERVER
                {
                    cmd.CommandText = strQuery;
                    cmd.Connection = cnn;
                    cmd.Parameters.AddWithValue("@codigo", codigousuario);
                    cmd.Parameters.AddWithValue("@pass", novasenha);
                    cnn.Open();
                    cmd.ExecuteNonQuery();
                    cnn.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                return false;
            }

        }
    }
}
