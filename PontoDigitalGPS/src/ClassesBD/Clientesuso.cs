/*
 * Reads and updates rows of the clientesuso table, plus one lookup in configuracoes, over either
 * MySQL through MySqlConnector or SQL Server through SqlClient, using a connection string passed
 * into each call. Most methods pick the engine from the instance flag BaseMySQLclienteuso, which
 * starts as true; some pick it from a tipobase argument equal to 2, and some always use MySQL.
 * Each call builds its own connection and command, opens the connection, runs one statement,
 * closes it, and returns a bool, a status string, a list or a byte array. Most methods catch
 * exceptions and return a sentinel value instead of throwing. The shared field strInstrucao keeps
 * the last SQL text, and two readers set BaseMySQLclienteuso to true, which changes the engine
 * that every later flag-based call on the same instance uses.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

using MySqlConnector;
using Ponto_Digital_GPS.Models;

namespace Ponto_Digital_GPS.ClassesBD
{
    /// <summary>
    /// Methods are instance methods because they read and write strInstrucao and
    /// BaseMySQLclienteuso, so calls made through one instance see each other's changes to those
    /// two fields.
    /// </summary>
    public class Clientesuso
    {
        #region _Declares
        /// <summary>
        /// Holds one clientesuso row for Atualizarclientesuso. That method writes every field back
        /// to the table except codigo and datacadastro. codigo selects the row in the WHERE clause,
        /// and datacadastro is not written at all.
        /// </summary>
        public class ClientesusoObj
        {
            public int codigo = 0;
            public string datacadastro = string.Empty;
            public string cnpj = string.Empty;
            public string razaosocial = string.Empty;
            public string nomebase = string.Empty;
            public string servidor = string.Empty;
            public string usuario = string.Empty;
            public string senha = string.Empty;
            public int tipouso = 0;
            public string codservico = string.Empty;
            /// <summary>
            /// Unlike the other numeric fields, this starts at 1. An object whose caller never sets
            /// it still writes permiteativacao = 1 on update.
            /// </summary>
            public int permiteativacao = 1;
            public string mensagem = string.Empty;
            /// <summary>
            /// Kept as a string, so it is passed to the qtd column as text, not as a number.
            /// </summary>
            public string qtd = string.Empty;
            /// <summary>
            /// Only written to the table here. The methods in this class choose the engine from
            /// BaseMySQLclienteuso or from a separate tipobase argument, never from this field.
            /// </summary>
            public int tipobase = 0;
        }
        #endregion

        /// <summary>
        /// Receives the SQL text of the most recent flag-based call. Commands are built with
        /// whatever text this field holds at that moment, so most methods assign CommandText again
        /// after setting the field.
        /// </summary>
        public string strInstrucao = string.Empty;
        /// <summary>
        /// When true, flag-based methods go to MySQL; when false, they go to SQL Server.
        /// RetornadadosclienteusoservidorVIACodigo and Retornatotalrestantebasevazia set it back to
        /// true, which also affects later calls on this instance.
        /// </summary>
        public bool BaseMySQLclienteuso = true;
                

        /// <summary>
        /// Overwrites every editable column of the row whose codigo equals clientesuso.codigo. It
        /// returns true once the statement has run, even if no row matched, and false if anything
        /// throws.
        /// </summary>
        public Boolean Atualizarclientesuso(ClientesusoObj clientesuso, String strConexao)
        {
            // Both connections are built from the same strConexao. Only the one that matches
            // BaseMySQLclienteuso is opened, so the string must be valid for the engine the flag
            // selects.
            SqlConnection objeto_conexao = new SqlConnection(strConexao);
            SqlCommand objeto_comando = new SqlCommand(strInstrucao, objeto_conexao);

            MySqlConnection objeto_conexaoMySQL = new MySqlConnection(strConexao);

            MySqlCommand objeto_comandoMySQL = new MySqlCommand(strInstrucao, objeto_conexaoMySQL);
            try
            {
                // The SQL is assigned after the commands were created, which is why each branch
                // copies strInstrucao into CommandText before running.
                strInstrucao = "UPDATE clientesuso SET cnpj = @cnpj,  razaosocial = @razaosocial, codservico = @codservico,  nomebase = @nomebase , servidor = @servidor, usuario = @usuario,   senha = @senha, tipouso = @tipouso,  permiteativacao = @permiteativacao, mensagem = @mensagem, qtd = @qtd, tipobase = @tipobase Where codigo = @codigo";

                // The two branches add the same named parameters and differ only in the client
                // library used.
                if (this.BaseMySQLclienteuso == true)
                {
                    objeto_comandoMySQL.CommandText = strInstrucao;
                    objeto_comandoMySQL.Connection = objeto_conexaoMySQL;

                    objeto_comandoMySQL.Parameters.AddWithValue("@codigo", clientesuso.codigo);
                    objeto_comandoMySQL.Parameters.AddWithValue("@cnpj", clientesuso.cnpj);
                    // Removes hyphens and turns ampersands into "e" before storing; for example
                    // "A&B-Com" becomes "AeBCom". A null razaosocial throws here, and the catch
                    // below turns that into false.
                    objeto_comandoMySQL.Parameters.AddWithValue("@razaosocial", clientesuso.razaosocial.Replace("-", "").Replace("&", "e"));
                    objeto_comandoMySQL.Parameters.AddWithValue("@nomebase", clientesuso.nomebase);
                    objeto_comandoMySQL.Parameters.AddWithValue("@servidor", clientesuso.servidor);
                    objeto_comandoMySQL.Parameters.AddWithValue("@usuario", clientesuso.usuario);
                    objeto_comandoMySQL.Parameters.AddWithValue("@tipouso", clientesuso.tipouso);
                    objeto_comandoMySQL.Parameters.AddWithValue("@senha", clientesuso.senha);
                    objeto_comandoMySQL.Parameters.AddWithValue("@codservico", clientesuso.codservico);
                    objeto_comandoMySQL.Parameters.AddWithValue("@permiteativacao", clientesuso.permiteativacao);
                    objeto_comandoMySQL.Parameters.AddWithValue("@mensagem", clientesuso.mensagem);
                    objeto_comandoMySQL.Parameters.AddWithValue("@qtd", clientesuso.qtd);
                    objeto_comandoMySQL.Parameters.AddWithValue("@tipobase", clientesuso.tipobase);                    
                    
                    // The connection opens only after all parameters are attached, and it closes
                    // right after the single ExecuteNonQuery.
                    objeto_conexaoMySQL.Open();
                    objeto_comandoMySQL.ExecuteNonQuery();
                    objeto_conexaoMySQL.Close();

                    // The affected-row count from ExecuteNonQuery is not checked, so an update
                    // that matched nothing also returns true.
                    return true;
                }
                else
                {
                    objeto_comando.CommandText = strInstrucao;
                    objeto_comando.Connection = objeto_conexao;

                    objeto_comando.Parameters.AddWithValue("@codigo", clientesuso.codigo);
                    objeto_comando.Parameters.AddWithValue("@cnpj", clientesuso.cnpj);
                    objeto_comando.Parameters.AddWithValue("@razaosocial", clientesuso.razaosocial.Replace("-", "").Replace("&","e"));
                    objeto_comando.Parameters.AddWithValue("@nomebase", clientesuso.nomebase);
                    objeto_comando.Parameters.AddWithValue("@servidor", clientesuso.servidor);
                    objeto_comando.Parameters.AddWithValue("@usuario", clientesuso.usuario);
                    objeto_comando.Parameters.AddWithValue("@tipouso", clientesuso.tipouso);
                    objeto_comando.Parameters.AddWithValue("@senha", clientesuso.senha);
                    objeto_comando.Parameters.AddWithValue("@codservico", clientesuso.codservico);
                    objeto_comando.Parameters.AddWithValue("@permiteativacao", clientesuso.permiteativacao);
                    objeto_comando.Parameters.AddWithValue("@mensagem", clientesuso.mensagem);
                    objeto_comando.Parameters.AddWithValue("@qtd", clientesuso.qtd);
                    objeto_comando.Parameters.AddWithValue("@tipobase", clientesuso.tipobase);
                    

                    objeto_conexao.Open();
                    objeto_comando.ExecuteNonQuery();
                    objeto_conexao.Close();

                    return true;
                }
            }
            catch (Exception teste)
            {
                // Any failure, whether at open, in the SQL or from the null razaosocial above, is
                // reported only as false. The exception is not passed to the caller.
                return false;
            }
        }

        /// <summary>
        /// Returns a three-way string: "1" when at least one row has this cnpj, "0" when none does,
        /// and an error text starting with "Erro ao Verificar CNPJ: " when the query fails. Callers
        /// must compare strings, not parse a bool.
        /// </summary>
        public string Verificasecnpjclientesusoexiste(string cnpjcliente, string strConexao)
        {
            DataTable dtbprincipal;
            DataSet dstsoma = new DataSet();

            SqlConnection objeto_conexao = new SqlConnection(strConexao);
            SqlCommand objeto_comando = new SqlCommand(strInstrucao, objeto_conexao);

            MySqlConnection objeto_conexaoMySQL = new MySqlConnection(strConexao);
            MySqlCommand objeto_comandoMySQL = new MySqlCommand(strInstrucao, objeto_conexaoMySQL);
            try
            {
                // Selects every column although only the row count is used. Two rows with the same
                // cnpj still give "1".
                strInstrucao = "SELECT * FROM clientesuso where cnpj = @cnpj";

                if (this.BaseMySQLclienteuso == true)
                {
                    objeto_comandoMySQL.CommandText = strInstrucao;
                    objeto_comandoMySQL.Connection = objeto_conexaoMySQL;
                    // A null cnpjcliente is sent as an empty string, so it matches rows whose cnpj
                    // is stored as ''.
                    objeto_comandoMySQL.Parameters.AddWithValue("@cnpj", cnpjcliente ?? "");

                    objeto_conexaoMySQL.Open();
                    MySqlDataAdapter objeto_dataAdapterMySQL = new MySqlDataAdapter(objeto_comandoMySQL);
                    objeto_dataAdapterMySQL.Fill(dstsoma);
                    dtbprincipal = dstsoma.Tables[0];
                    objeto_conexaoMySQL.Close();
                }
                else
                {
                    objeto_comando.CommandText = strInstrucao;
                    objeto_comando.Connection = objeto_conexao;
                    objeto_comando.Parameters.AddWithValue("@cnpj", cnpjcliente ?? "");

                    objeto_conexao.Open();
                    SqlDataAdapter objeto_dataAdapter = new SqlDataAdapter(objeto_comando);
                    objeto_dataAdapter.Fill(dstsoma);
                    dtbprincipal = dstsoma.Tables[0];
                    objeto_conexao.Close();

                    
                }

                // Only row presence matters. For example, two matching rows give Rows.Count 2,
                // which takes the else branch and returns "1".
                if (dtbprincipal.Rows.Count == 0)
                {
                    return "0";
                }
                else
                {
                    return "1";
                }
                  
                
            }
            catch (Exception teste)
            {
                // The error text contains the cnpj that was searched for, so it always differs
                // from "0" and "1".
                return "Erro ao Verificar CNPJ: " + cnpjcliente;
            }
        }

        /// <summary>
        /// Returns the mensagem stored for a cnpj, or "" when there is no row, when the message is
        /// blank or null, or when the query fails. Callers cannot tell these cases apart.
        /// </summary>
        public string Verificasepossuimensagemservidor(string cnpjcliente, string strConexao)
        {
            DataTable dtbprincipal;
            DataSet dstsoma = new DataSet();

            // Unlike most methods, the SQL is set before the commands are built, so they are
            // created with this text. CommandText is still assigned again in each branch.
            strInstrucao = "SELECT mensagem FROM clientesuso where cnpj = @cnpj";

            SqlConnection objeto_conexao = new SqlConnection(strConexao);
            SqlCommand objeto_comando = new SqlCommand(strInstrucao, objeto_conexao);

            MySqlConnection objeto_conexaoMySQL = new MySqlConnection(strConexao);
            MySqlCommand objeto_comandoMySQL = new MySqlCommand(strInstrucao, objeto_conexaoMySQL);
            try
            {
                string retorno = "";

                if (this.BaseMySQLclienteuso == true)
                {
                    objeto_comandoMySQL.CommandText = strInstrucao;
                    objeto_comandoMySQL.Connection = objeto_conexaoMySQL;
                    objeto_comandoMySQL.Parameters.AddWithValue("@cnpj", cnpjcliente ?? "");

                    objeto_conexaoMySQL.Open();
                    MySqlDataAdapter objeto_dataAdapterMySQL = new MySqlDataAdapter(objeto_comandoMySQL);
                    objeto_dataAdapterMySQL.Fill(dstsoma);
                    dtbprincipal = dstsoma.Tables[0];
                    objeto_conexaoMySQL.Close();
                }
                else
                {
                    objeto_comando.CommandText = strInstrucao;
                    objeto_comando.Connection = objeto_conexao;
                    objeto_comando.Parameters.AddWithValue("@cnpj", cnpjcliente ?? "");

                    objeto_conexao.Open();
                    SqlDataAdapter objeto_dataAdapter = new SqlDataAdapter(objeto_comando);
                    objeto_dataAdapter.Fill(dstsoma);
                    dtbprincipal = dstsoma.Tables[0];
                    objeto_conexao.Close();
                }

                // No matching row short-circuits to "" before any column is read.
                if (dtbprincipal.Rows.Count == 0)
                {
                    return "";
                }
                else
                {
                    // Each pass overwrites retorno, so with duplicate cnpj rows the message of the
                    // last row returned by the query wins. A DBNull value becomes "" through
                    // ToString.
                    foreach (DataRow item in dtbprincipal.Rows)
                    {
                        retorno = item["mensagem"].ToString();
                    }

                    // The value is trimmed only for this test. A message such as "  aviso" is
                    // returned with its leading spaces, while "   " counts as no message.
                    if (retorno.Trim() != "")
                    {
                        return retorno;
                    }
                    else
                        return "";
                }
            }
            catch (Exception teste)
            {
                // Errors return the same "" as an absent message, so a failure looks like "nothing
                // to show".
                return "";
            }
        }

        /// <summary>
        /// Returns the razaosocial of the first row with this cnpj, "" when none exists, or a fixed
        /// Portuguese error sentence when the query fails.
        /// </summary>
        public string Retornarazaosocialclientesuso(string cnpjcliente, string strConexao)
        {
            DataTable dtbprincipal;
            DataSet dstsoma = new DataSet();
            String retorno = "";

            SqlConnection objeto_conexao = new SqlConnection(strConexao);
            SqlCommand objeto_comando = new SqlCommand(strInstrucao, objeto_conexao);

            MySqlConnection objeto_conexaoMySQL = new MySqlConnection(strConexao);
            MySqlCommand objeto_comandoMySQL = new MySqlCommand(strInstrucao, objeto_conexaoMySQL);
            try
            {
                // As in the other flag-based readers, the field is set after the commands were
                // built, and each branch applies it through CommandText.
                strInstrucao = "SELECT razaosocial FROM clientesuso where cnpj = @cnpj";

                if (this.BaseMySQLclienteuso == true)
                {
                    objeto_comandoMySQL.CommandText = strInstrucao;
                    objeto_comandoMySQL.Connection = objeto_conexaoMySQL;
                    objeto_comandoMySQL.Parameters.AddWithValue("@cnpj", cnpjcliente ?? "");

                    objeto_conexaoMySQL.Open();
                    MySqlDataAdapter objeto_dataAdapterMySQL = new MySqlDataAdapter(objeto_comandoMySQL);
                    objeto_dataAdapterMySQL.Fill(dstsoma);
                    dtbprincipal = dstsoma.Tables[0];
                    objeto_conexaoMySQL.Close();
                }
                else
                {
                    objeto_comando.CommandText = strInstrucao;
                    objeto_comando.Connection = objeto_conexao;
                    objeto_comando.Parameters.AddWithValue("@cnpj", cnpjcliente ?? "");

                    objeto_conexao.Open();
                    SqlDataAdapter objeto_dataAdapter = new SqlDataAdapter(objeto_comando);
                    objeto_dataAdapter.Fill(dstsoma);
                    dtbprincipal = dstsoma.Tables[0];
                    objeto_conexao.Close();
                }

                // Empty result gives "" before the loop runs.
                if (dtbprincipal.Rows.Count == 0)
                {
                    return "";
                }
                else
                {
                    foreach (DataRow item in dtbprincipal.Rows)
                    {
                        // Returns inside the first iteration, so only the first row is read when
                        // duplicates exist.
                        return item["razaosocial"].ToString();
                    }
                }
            }
            catch (Exception teste)
            {
                // The failure text is an ordinary string. A caller that shows it directly will
                // display it as if it were a company name.
                return "Não foi possível ler a Razão Social...";
            }
            return retorno;
        }

        /// <summary>
        /// Always queries MySQL, whatever BaseMySQLclienteuso holds. Each matching row becomes one
        /// ItemClienteUso. It returns an empty list when nothing matches and null when any step
        /// throws.
        /// </summary>
        internal List<ItemClienteUso> RetornadadosclienteusoservidorVIACNPJ(string cnpjoucpf, string strConexao)
        {
            try
            {
                // The statement stays in a local variable, so strInstrucao is not changed by this
                // method.
                string strsql = "SELECT * FROM clientesuso where cnpj = @cnpj";
                DataTable dtbprincipal;
                DataSet dstsoma = new DataSet();

                

                MySqlConnection objeto_conexaoMySQL = new MySqlConnection(strConexao);
                MySqlCommand objeto_comandoMySQL = new MySqlCommand(strsql, objeto_conexaoMySQL);
                objeto_comandoMySQL.CommandText = strsql;
                objeto_comandoMySQL.Connection = objeto_conexaoMySQL;
                // A null cnpjoucpf is sent as "", so it returns rows with an empty cnpj.
                objeto_comandoMySQL.Parameters.AddWithValue("@cnpj", cnpjoucpf ?? "");

                objeto_conexaoMySQL.Open();
                MySqlDataAdapter objeto_dataAdapterMySQL = new MySqlDataAdapter(objeto_comandoMySQL);
                objeto_dataAdapterMySQL.Fill(dstsoma);
                dtbprincipal = dstsoma.Tables[0];
                objeto_conexaoMySQL.Close();

                // The list is created only after the query succeeds. Reaching this point means the
                // caller gets a list, possibly empty, and never null.
                List<ItemClienteUso> lista = new List<ItemClienteUso>();
                if (dtbprincipal.Rows.Count == 0)
                {
                    return lista;
                }
                else
                {                  
                   
                    foreach (DataRow item in dtbprincipal.Rows)
                    {
                        ItemClienteUso item_new = new ItemClienteUso();

                        // The four integer columns go through ToString and then Convert.ToInt32. A
                        // DBNull becomes "" and makes Convert.ToInt32 throw, so one null in
                        // codigo, tipouso, permiteativacao or tipobase turns the whole result into
                        // null.
                        item_new.codigo = Convert.ToInt32(item["codigo"].ToString());
                        item_new.datacadastro = item["datacadastro"].ToString();
                        item_new.cnpj = item["cnpj"].ToString();
                        item_new.razaosocial = item["razaosocial"].ToString();
                        item_new.nomebase = item["nomebase"].ToString();
                        item_new.servidor = item["servidor"].ToString();
                        item_new.usuario = item["usuario"].ToString();
                        item_new.senha = item["senha"].ToString();
                        item_new.tipouso = Convert.ToInt32(item["tipouso"].ToString());
                        item_new.codservico = item["codservico"].ToString();
                        item_new.permiteativacao = Convert.ToInt32(item["permiteativacao"].ToString());
                        item_new.mensagem = item["mensagem"].ToString();
                        item_new.qtd = item["qtd"].ToString();
                        item_new.tipobase = Convert.ToInt32(item["tipobase"].ToString());

                        lista.Add(item_new);
                    }
                    return lista;
                    
                }                
            }
            catch (Exception txtsql)
            {
                string ress = txtsql.Message;
                // The message is copied to a local and then dropped. Callers only see null.
                return null;
            }
        }

        /// <summary>
        /// Returns one row as a flat list of strings in a fixed order. Index 0 is codigo, 2 is
        /// cnpj, 3 is razaosocial, 7 is senha, 8 is tipouso, 13 is tipobase, and 14 is a count
        /// label. Callers read fields by position, so the order of the Add calls below must not
        /// change.
        /// </summary>
        public List<string> RetornadadosclienteusoservidorVIACodigo(int codigobase, string strConexao)
        {
            DataTable dtbprincipal;
            DataSet dstsoma = new DataSet();
            List<String> lista = new List<string>();

            SqlConnection objeto_conexao = new SqlConnection(strConexao);
            SqlCommand objeto_comando = new SqlCommand(strInstrucao, objeto_conexao);

            MySqlConnection objeto_conexaoMySQL = new MySqlConnection(strConexao);
            MySqlCommand objeto_comandoMySQL = new MySqlCommand(strInstrucao, objeto_conexaoMySQL);

            // Forces MySQL for this call and leaves the flag set for every later flag-based call
            // on this instance.
            BaseMySQLclienteuso = true;

            try
            {
                // codigobase is an int, so the concatenation only ever inserts decimal digits
                // inside the quotes; for example 42 gives where codigo = '42'. No parameter is
                // added to the command.
                strInstrucao = "SELECT * FROM clientesuso where codigo = '" + codigobase + "'";

                if (this.BaseMySQLclienteuso == true)
                {
                    objeto_comandoMySQL.CommandText = strInstrucao;
                    objeto_comandoMySQL.Connection = objeto_conexaoMySQL;

                    objeto_conexaoMySQL.Open();
                    MySqlDataAdapter objeto_dataAdapterMySQL = new MySqlDataAdapter(objeto_comandoMySQL);
                    objeto_dataAdapterMySQL.Fill(dstsoma);
                    dtbprincipal = dstsoma.Tables[0];
                    objeto_conexaoMySQL.Close();
                }
                else
                {
                    objeto_comando.CommandText = strInstrucao;
                    objeto_comando.Connection = objeto_conexao;

                    objeto_conexao.Open();
                    SqlDataAdapter objeto_dataAdapter = new SqlDataAdapter(objeto_comando);
                    objeto_dataAdapter.Fill(dstsoma);
                    dtbprincipal = dstsoma.Tables[0];
                    objeto_conexao.Close();
                }

                // No match returns a one-element list, ["INEXISTENTE"], which callers can tell
                // apart from a data row by its length of 1.
                if (dtbprincipal.Rows.Count == 0)
                {
                    lista.Add("INEXISTENTE");
                    return lista;
                }
                else
                {
                    // The row count is taken before the loop and reported in the last entry.
                    int contados = dtbprincipal.Rows.Count;
                   
                    // Returns during the first iteration, so only the first row is copied even
                    // when several share this codigo.
                    foreach (DataRow item in dtbprincipal.Rows)
                    {
                        lista.Add(item["codigo"].ToString());
                        lista.Add(item["datacadastro"].ToString());
                        lista.Add(item["cnpj"].ToString());
                        lista.Add(item["razaosocial"].ToString());
                        lista.Add(item["nomebase"].ToString());
                        lista.Add(item["servidor"].ToString());
                        lista.Add(item["usuario"].ToString());
                        lista.Add(item["senha"].ToString());
                        lista.Add(item["tipouso"].ToString());
                        lista.Add(item["codservico"].ToString());
                        lista.Add(item["permiteativacao"].ToString());
                        lista.Add(item["mensagem"].ToString());
                        lista.Add(item["qtd"].ToString());
                        lista.Add(item["tipobase"].ToString());
                        // The 15th entry joins the row count with a fixed label; one match gives
                        // "1 [CADASTROS PARA ESTE CNPJ]".
                        lista.Add(contados.ToString() + " [CADASTROS PARA ESTE CNPJ]");

                        return lista;
                    }
                    return null;
                    
                }
            }
            catch(Exception erros)
            {
                string ress = erros.Message;
                // Failure returns two entries, "ERRO" followed by the exception message, so list
                // length 1, 2 or 15 tells the caller which outcome occurred.
                lista.Add("ERRO");
                lista.Add(ress);
                return lista;                
            }
        }

        /// <summary>
        /// Counts clientesuso rows of the given tipobase whose cnpj is the empty string and returns
        /// the count as text. On failure it returns the exception message instead, so callers
        /// should check that the result parses as a number.
        /// </summary>
        public string Retornatotalrestantebasevazia(string tipobase, string strConexao)
        {
            DataTable dtbprincipal;
            DataSet dstsoma = new DataSet();

            SqlConnection objeto_conexao = new SqlConnection(strConexao);
            SqlCommand objeto_comando = new SqlCommand(strInstrucao, objeto_conexao);

            MySqlConnection objeto_conexaoMySQL = new MySqlConnection(strConexao);
            MySqlCommand objeto_comandoMySQL = new MySqlCommand(strInstrucao, objeto_conexaoMySQL);

            // As in RetornadadosclienteusoservidorVIACodigo, this sets the instance to MySQL
            // before branching, and the change persists after the call.
            BaseMySQLclienteuso = true;

            try
            {
                // cnpj = '' matches only empty strings. Rows whose cnpj is NULL are not counted,
                // because an equality test against NULL is never true in SQL.
                strInstrucao = "SELECT codigo FROM clientesuso where tipobase = @tipobase AND cnpj = ''";

                if (this.BaseMySQLclienteuso == true)
                {
                    objeto_comandoMySQL.CommandText = strInstrucao;
                    objeto_comandoMySQL.Connection = objeto_conexaoMySQL;
                    // tipobase arrives as a string and is bound as text, and null becomes "".
                    objeto_comandoMySQL.Parameters.AddWithValue("@tipobase", tipobase ?? "");

                    objeto_conexaoMySQL.Open();
                    MySqlDataAdapter objeto_dataAdapterMySQL = new MySqlDataAdapter(objeto_comandoMySQL);
                    objeto_dataAdapterMySQL.Fill(dstsoma);
                    dtbprincipal = dstsoma.Tables[0];
                    objeto_conexaoMySQL.Close();
                }
                else
                {
                    objeto_comando.CommandText = strInstrucao;
                    objeto_comando.Connection = objeto_conexao;
                    objeto_comando.Parameters.AddWithValue("@tipobase", tipobase ?? "");

                    objeto_conexao.Open();
                    SqlDataAdapter objeto_dataAdapter = new SqlDataAdapter(objeto_comando);
                    objeto_dataAdapter.Fill(dstsoma);
                    dtbprincipal = dstsoma.Tables[0];
                    objeto_conexao.Close();
                }

                // The count is formatted with Convert.ToString; for example three qualifying rows
                // return "3".
                return Convert.ToString(dtbprincipal.Rows.Count);
            }
            catch (Exception stt)
            {
                // The message text takes the place of the count, and nothing marks it as an error.
                return stt.Message;
            }
        }

        /// <summary>
        /// Sets tipouso to statusbase and replaces mensagem on every row with this cnpj. The engine
        /// is chosen by tipobase == 2 (MySQL) rather than by BaseMySQLclienteuso. It returns "1"
        /// after running, or the exception message.
        /// </summary>
        public string AlteramensagemeStatusBasededados(string cnpjcliente, string mensagem, int statusbase, int  tipobase, string strConexao)
        {
            SqlConnection objeto_conexao = new SqlConnection(strConexao);
            SqlCommand objeto_comando = new SqlCommand(strInstrucao, objeto_conexao);

            MySqlConnection objeto_conexaoMySQL = new MySqlConnection(strConexao);

            MySqlCommand objeto_comandoMySQL = new MySqlCommand(strInstrucao, objeto_conexaoMySQL);
            try
            {
                // The WHERE clause is on cnpj, not codigo, so duplicate cnpj rows are all changed
                // together.
                string strsql = "UPDATE clientesuso SET tipouso = @tipouso , mensagem = @mensagem WHERE cnpj = @cnpj";

                // Any tipobase other than 2, including 0 and 1, sends the update to SQL Server.
                if (tipobase == 2)
                {
                    
                    objeto_comandoMySQL.CommandText = strsql;
                    objeto_comandoMySQL.Connection = objeto_conexaoMySQL;

                    objeto_comandoMySQL.Parameters.AddWithValue("@cnpj", cnpjcliente ?? "");
                    objeto_comandoMySQL.Parameters.AddWithValue("@mensagem", mensagem ?? "");
                    // The column written is tipouso, although the argument is called statusbase.
                    objeto_comandoMySQL.Parameters.AddWithValue("@tipouso", statusbase);
                    
                    objeto_conexaoMySQL.Open();
                    objeto_comandoMySQL.ExecuteNonQuery();
                    objeto_conexaoMySQL.Close();

                    // "1" is returned without checking how many rows changed. A cnpj with no rows
                    // still gives "1".
                    return "1";
                }
                else
                {
                    objeto_comando.CommandText = strsql;
                    objeto_comando.Connection = objeto_conexao;
                    
                    

                   
                    objeto_comando.Parameters.AddWithValue("@cnpj", cnpjcliente ?? "");
                    objeto_comando.Parameters.AddWithValue("@mensagem", mensagem ?? "");
                    objeto_comando.Parameters.AddWithValue("@tipouso", statusbase);
                    


                    objeto_conexao.Open();
                    
                    objeto_comando.ExecuteNonQuery();
                    objeto_conexao.Close();                    

                    return "1";
                }              
            }
            catch (Exception towrong)
            {
                // Error messages come back as the same string type as success, so callers compare
                // the result with "1".
                return towrong.Message;
            }            
        }

        /// <summary>
        /// Rewrites five columns of the row with this codigo: datacadastro, cnpj, codservico,
        /// razaosocial and tipouso. The engine is chosen by BaseMySQLclienteuso. It returns true
        /// after executing and false on any exception.
        /// </summary>
        public bool ALteraClienteUSo(int codigo, string datacadastro, string cnpj, int codservico, string razaosocial, string strConexao, int tipouso)
        {
            SqlConnection objeto_conexao = new SqlConnection(strConexao);
            SqlCommand objeto_comando = new SqlCommand(strInstrucao, objeto_conexao);

            MySqlConnection objeto_conexaoMySQL = new MySqlConnection(strConexao);

            MySqlCommand objeto_comandoMySQL = new MySqlCommand(strInstrucao, objeto_conexaoMySQL);
            try
            {
                // Named parameters are matched by name, so the order of the AddWithValue calls
                // below does not need to follow the order in this SQL.
                string strsql = "UPDATE clientesuso SET datacadastro = @datacadastro , cnpj = @cnpj, codservico = @codservico, razaosocial = @razaosocial, tipouso = @tipouso  WHERE codigo = @codigo";

                if (BaseMySQLclienteuso == true)
                {
                    objeto_comandoMySQL.CommandText = strsql;
                    objeto_comandoMySQL.Connection = objeto_conexaoMySQL;

                    objeto_comandoMySQL.Parameters.AddWithValue("@codigo", codigo);
                    // datacadastro is bound as a string, and null becomes "". Conversion to the
                    // column type is left to the database.
                    objeto_comandoMySQL.Parameters.AddWithValue("@datacadastro", datacadastro ?? "");
                    objeto_comandoMySQL.Parameters.AddWithValue("@cnpj", cnpj ?? "");
                    objeto_comandoMySQL.Parameters.AddWithValue("@codservico", codservico);
                    objeto_comandoMySQL.Parameters.AddWithValue("@razaosocial", razaosocial ?? "");
                    objeto_comandoMySQL.Parameters.AddWithValue("@tipouso", tipouso);

                    objeto_conexaoMySQL.Open();
                    objeto_comandoMySQL.ExecuteNonQuery();
                    objeto_conexaoMySQL.Close();

                    // As in Atualizarclientesuso, true means the statement ran, not that a row
                    // with this codigo existed.
                    return true;
                }
                else
                {
                    objeto_comando.CommandText = strsql;
                    objeto_comando.Connection = objeto_conexao;

                    objeto_comando.Parameters.AddWithValue("@codigo", codigo);
                    objeto_comando.Parameters.AddWithValue("@datacadastro", datacadastro ?? "");
                    objeto_comando.Parameters.AddWithValue("@cnpj", cnpj ?? "");
                    objeto_comando.Parameters.AddWithValue("@codservico", codservico);
                    objeto_comando.Parameters.AddWithValue("@razaosocial", razaosocial ?? "");
                    objeto_comando.Parameters.AddWithValue("@tipouso", tipouso);                    


                    objeto_conexao.Open();
                    objeto_comando.ExecuteNonQuery();
                    objeto_conexao.Close();

                    return true;
                }
            }
            catch (Exception towrong)
            {
                return false;
            }
        }

        /// <summary>
        /// Fetches the arquivo column of the configuracoes row for a cnpj as raw bytes. The engine
        /// is chosen by tipobase == 2. This method has no outer catch, so connection and query
        /// errors reach the caller.
        /// </summary>
        public byte[] Carregaarquivoconfiguracaoservidor(string cnpj, string strConexao, int tipobase)
        {
            DataTable dtbprincipal;
            DataSet dstsoma = new DataSet();

            // Reads configuracoes, not clientesuso, and the SQL stays in a local variable.
            string strsql = "SELECT arquivo FROM configuracoes where cnpj = @cnpj";

            SqlConnection objeto_conexao = new SqlConnection(strConexao);
            SqlCommand objeto_comando = new SqlCommand(strsql, objeto_conexao);

            MySqlConnection objeto_conexaoMySQL = new MySqlConnection(strConexao);
            MySqlCommand objeto_comandoMySQL = new MySqlCommand(strsql, objeto_conexaoMySQL);

            // Any tipobase other than 2 goes to SQL Server.
            if (tipobase == 2)
	        {
                objeto_comandoMySQL.CommandText = strsql;
                objeto_comandoMySQL.Connection = objeto_conexaoMySQL;
                objeto_comandoMySQL.Parameters.AddWithValue("@cnpj", cnpj ?? "");

                objeto_conexaoMySQL.Open();
                // Only the MySQL Fill is wrapped. The connection is closed before the exception is
                // rethrown unchanged.
                try
                {
                    MySqlDataAdapter objeto_dataAdapterMySQL = new MySqlDataAdapter(objeto_comandoMySQL);
                    objeto_dataAdapterMySQL.Fill(dstsoma);
                }
                catch
                {
                    objeto_conexaoMySQL.Close();
                    throw;
                }
                dtbprincipal = dstsoma.Tables[0];
                objeto_conexaoMySQL.Close();                
	        }
            else
	        {
                objeto_comando.CommandText = strsql;
                objeto_comando.Connection = objeto_conexao;
                objeto_comando.Parameters.AddWithValue("@cnpj", cnpj ?? "");

                // On SQL Server a failing Open or Fill is not caught here, so the exception goes
                // straight to the caller.
                objeto_conexao.Open();
                SqlDataAdapter objeto_dataAdapter = new SqlDataAdapter(objeto_comando);
                objeto_dataAdapter.Fill(dstsoma);
                dtbprincipal = dstsoma.Tables[0];
                objeto_conexao.Close(); 
	        }

            // Only the first row is read; with no rows the loop is skipped and null is returned.
            foreach (DataRow item in dtbprincipal.Rows)
            {
                // The as cast gives null when arquivo is DBNull or not a byte array, so a null
                // result can mean no row, an empty column, or a non-binary type.
                return item["arquivo"] as byte[];
            }

            return null;
        }

        /// <summary>
        /// Repeats RetornadadosclienteusoservidorVIACNPJ line for line: always MySQL, an empty list
        /// for no match, null on any exception. Keep the two mappings in step if the columns
        /// change.
        /// </summary>
        internal List<ItemClienteUso> RetornadadosclienteusoservidorVIACNPJ_New(string cnpjoucpf, string strConexao)
        {
            try
            {
                // Selects all columns, because the mapping below reads them by name and a missing
                // column would throw and give null.
                string strsql = "SELECT * FROM clientesuso where cnpj = @cnpj";
                DataTable dtbprincipal;
                DataSet dstsoma = new DataSet();



                MySqlConnection objeto_conexaoMySQL = new MySqlConnection(strConexao);
                MySqlCommand objeto_comandoMySQL = new MySqlCommand(strsql, objeto_conexaoMySQL);
                objeto_comandoMySQL.CommandText = strsql;
                objeto_comandoMySQL.Connection = objeto_conexaoMySQL;
                objeto_comandoMySQL.Parameters.AddWithValue("@cnpj", cnpjoucpf ?? "");

                objeto_conexaoMySQL.Open();
                MySqlDataAdapter objeto_dataAdapterMySQL = new MySqlDataAdapter(objeto_comandoMySQL);
                objeto_dataAdapterMySQL.Fill(dstsoma);
                dtbprincipal = dstsoma.Tables[0];
                objeto_conexaoMySQL.Close();

                List<ItemClienteUso> lista = new List<ItemClienteUso>();
                if (dtbprincipal.Rows.Count == 0)
                {
                    return lista;
                }
                else
                {

                    foreach (DataRow item in dtbprincipal.Rows)
                    {
                        ItemClienteUso item_new = new ItemClienteUso();

                        // A DBNull in any of the four integer columns makes Convert.ToInt32("")
                        // throw, and the whole call returns null.
                        item_new.codigo = Convert.ToInt32(item["codigo"].ToString());
                        item_new.datacadastro = item["datacadastro"].ToString();
                        item_new.cnpj = item["cnpj"].ToString();
                        item_new.razaosocial = item["razaosocial"].ToString();
                        item_new.nomebase = item["nomebase"].ToString();
                        item_new.servidor = item["servidor"].ToString();
                        item_new.usuario = item["usuario"].ToString();
                        item_new.senha = item["senha"].ToString();
                        item_new.tipouso = Convert.ToInt32(item["tipouso"].ToString());
                        item_new.codservico = item["codservico"].ToString();
                        item_new.permiteativacao = Convert.ToInt32(item["permiteativacao"].ToString());
                        item_new.mensagem = item["mensagem"].ToString();
                        item_new.qtd = item["qtd"].ToString();
                        item_new.tipobase = Convert.ToInt32(item["tipobase"].ToString());

                        lista.Add(item_new);
                    }
                    return lista;

                }
            }
            catch (Exception txtsql)
            {
                string ress = txtsql.Message;
                // Only null reaches the caller. The message stored in ress is not returned.
                return null;
            }
        }

        /// <summary>
        /// Sets tipouso on every row with this cnpj. The engine is chosen by BaseMySQLclienteuso.
        /// It returns true after executing and false on exception.
        /// </summary>
        internal bool AtualizarTipoUsoclientesuso(string cnpjclientesuso, int tipouso, string strConexao)
        {
            SqlConnection objeto_conexao = new SqlConnection(strConexao);
            SqlCommand objeto_comando = new SqlCommand(strInstrucao, objeto_conexao);

            MySqlConnection objeto_conexaoMySQL = new MySqlConnection(strConexao);
            MySqlCommand objeto_comandoMySQL = new MySqlCommand(strInstrucao, objeto_conexaoMySQL);
            try
            {
                // Stored in the shared field, which is then copied into CommandText because the
                // commands were built with the earlier value.
                strInstrucao = "UPDATE clientesuso SET tipouso = @tipouso Where cnpj = @cnpj";

                if (this.BaseMySQLclienteuso == true)
                {
                    objeto_comandoMySQL.CommandText = strInstrucao;
                    objeto_comandoMySQL.Connection = objeto_conexaoMySQL;

                    // Unlike the other methods, the cnpj is not replaced with "" when null, so a
                    // null argument is bound as given.
                    objeto_comandoMySQL.Parameters.AddWithValue("@cnpj", cnpjclientesuso);
                    objeto_comandoMySQL.Parameters.AddWithValue("@tipouso", tipouso);
                    

                    objeto_conexaoMySQL.Open();
                    objeto_comandoMySQL.ExecuteNonQuery();
                    objeto_conexaoMySQL.Close();

                    // The number of updated rows is ignored, so a cnpj with no rows also returns
                    // true.
                    return true;
                }
                else
                {
                    objeto_comando.CommandText = strInstrucao;
                    objeto_comando.Connection = objeto_conexao;

                    objeto_comando.Parameters.AddWithValue("@cnpj", cnpjclientesuso);
                    objeto_comando.Parameters.AddWithValue("@tipouso", tipouso);                    

                    objeto_conexao.Open();
                    objeto_comando.ExecuteNonQuery();
                    objeto_conexao.Close();

                    return true;
                }
            }
            catch (Exception teste)
            {
                return false;
            }
        }

        /// <summary>
        /// Always queries MySQL and returns every row with codservico '0' and tipouso other than
        /// '1', mapped to ItemClienteUso. It returns an empty list when none match and null on
        /// error, using the same mapping as the VIACNPJ readers.
        /// </summary>
        internal List<ItemClienteUso> Retorna_Menor_Base_Dados_Vazia_Teste(string cnpjoucpf, string strConexao)
        {
            try
            {
                // There is no ORDER BY here, so the rows come back in whatever order the server
                // returns them, unlike Retorna_Menor_Base_Dados_Vazia.
                string strsql = "SELECT * FROM clientesuso where codservico = '0' AND tipouso <> '1'";
                DataTable dtbprincipal;
                DataSet dstsoma = new DataSet();



                MySqlConnection objeto_conexaoMySQL = new MySqlConnection(strConexao);
                MySqlCommand objeto_comandoMySQL = new MySqlCommand(strsql, objeto_conexaoMySQL);
                objeto_comandoMySQL.CommandText = strsql;
                objeto_comandoMySQL.Connection = objeto_conexaoMySQL;

                objeto_conexaoMySQL.Open();
                MySqlDataAdapter objeto_dataAdapterMySQL = new MySqlDataAdapter(objeto_comandoMySQL);
                objeto_dataAdapterMySQL.Fill(dstsoma);
                dtbprincipal = dstsoma.Tables[0];
                objeto_conexaoMySQL.Close();

                // Created only after a successful fill, so an empty list always means the query
                // ran and found nothing.
                List<ItemClienteUso> lista = new List<ItemClienteUso>();
                if (dtbprincipal.Rows.Count == 0)
                {
                    return lista;
                }
                else
                {

                    foreach (DataRow item in dtbprincipal.Rows)
                    {
                        ItemClienteUso item_new = new ItemClienteUso();

                        item_new.codigo = Convert.ToInt32(item["codigo"].ToString());
                        item_new.datacadastro = item["datacadastro"].ToString();
                        item_new.cnpj = item["cnpj"].ToString();
                        item_new.razaosocial = item["razaosocial"].ToString();
                        item_new.nomebase = item["nomebase"].ToString();
                        item_new.servidor = item["servidor"].ToString();
                        item_new.usuario = item["usuario"].ToString();
                        item_new.senha = item["senha"].ToString();
                        item_new.tipouso = Convert.ToInt32(item["tipouso"].ToString());
                        item_new.codservico = item["codservico"].ToString();
                        item_new.permiteativacao = Convert.ToInt32(item["permiteativacao"].ToString());
                        item_new.mensagem = item["mensagem"].ToString();
                        item_new.qtd = item["qtd"].ToString();
                        item_new.tipobase = Convert.ToInt32(item["tipobase"].ToString());

                        lista.Add(item_new);
                    }
                    return lista;

                }
            }
            catch (Exception txtsql)
            {
                string ress = txtsql.Message;
                // Both query errors and conversion errors from the integer columns end here as
                // null.
                return null;
            }
        }

        /// <summary>
        /// Finds the lowest codigo among rows with codservico '0', tipouso other than '1', a blank
        /// razaosocial and an empty cnpj. It returns that codigo, 0 when none qualifies, or -1 on
        /// any error. The engine is chosen by tipobase == 2.
        /// </summary>
        public int Retorna_Menor_Base_Dados_Vazia(int tipobase, string strConexao)
        {
            // ORDER BY codigo makes the first qualifying row in the loop the smallest codigo. The
            // razaosocial and cnpj tests are done in C# on each row, not in SQL.
            string strsql = "SELECT * FROM clientesuso WHERE codservico = '0' AND tipouso <> '1'  ORDER BY codigo";
            DataTable dtbprincipal;
            DataSet dstsoma = new DataSet();

            SqlConnection objeto_conexao = new SqlConnection(strConexao);
            SqlCommand objeto_comando = new SqlCommand(strsql, objeto_conexao);

            MySqlConnection objeto_conexaoMySQL = new MySqlConnection(strConexao);
            MySqlCommand objeto_comandoMySQL = new MySqlCommand(strsql, objeto_conexaoMySQL);

            try
            {
                // Any tipobase other than 2, including 0, sends the query to SQL Server.
                if (tipobase == 2)
                {
                    objeto_comandoMySQL.CommandText = strsql;
                    objeto_comandoMySQL.Connection = objeto_conexaoMySQL;

                    objeto_conexaoMySQL.Open();
                    MySqlDataAdapter objeto_dataAdapterMySQL = new MySqlDataAdapter(objeto_comandoMySQL);
                    objeto_dataAdapterMySQL.Fill(dstsoma);
                    dtbprincipal = dstsoma.Tables[0];
                    objeto_conexaoMySQL.Close();
                }
                else
                {
                    objeto_comando.CommandText = strsql;
                    objeto_comando.Connection = objeto_conexao;

                    objeto_conexao.Open();
                    SqlDataAdapter objeto_dataAdapter = new SqlDataAdapter(objeto_comando);
                    objeto_dataAdapter.Fill(dstsoma);
                    dtbprincipal = dstsoma.Tables[0];
                    objeto_conexao.Close();
                }

                // No candidate rows at all gives 0, the same value as candidates that all fail the
                // checks below.
                if (dtbprincipal.Rows.Count == 0)
                {
                    return 0;                    
                }
                else
                {
                    try
                    {
                        // Rows arrive in ascending codigo. For example, with codigo 5 (razaosocial
                        // "X"), 7 (razaosocial " ", cnpj "") and 9 (both empty), the loop returns
                        // 7.
                        foreach (DataRow item in dtbprincipal.Rows)
                        {
                            string razaosocial = item["razaosocial"].ToString();
                            string cnpj = item["cnpj"].ToString();

                            // razaosocial is trimmed but cnpj is not, so a cnpj of " "
                            // disqualifies the row. DBNull in either column becomes "" and passes.
                            if (razaosocial.Trim() == "" && cnpj == "")
                            {
                                // The first qualifying row ends the scan; later matches are never
                                // examined.
                                return Convert.ToInt32(item["codigo"].ToString());
                            }
                        }

                        // Reached when rows exist but none has both columns empty, so callers see
                        // 0 for this case as well.
                        return 0;
                    }
                    catch (Exception erros)
                    {
                        string erro = erros.Message;
                        // A failure while reading rows, such as a non-numeric codigo, gives -1,
                        // the same value as a query failure in the outer catch.
                        return -1;
                    }
                }
            }
            catch (Exception exception)
            {
                string erro2 = exception.Message;

                // -1 tells the caller that the query failed, as opposed to 0 for no free row. The
                // exception message is not returned.
                return -1;
            }
        }
    }
}
