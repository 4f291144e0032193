/*
 * Reads and writes rows of the MySQL table usuariosmono, turning them into ItemUsuariosMono
 * objects or flat string lists. Each method builds SQL text, either binding values as parameters
 * or appending them to the text. It then runs that SQL on a new MySqlConnection built from the
 * strConexao argument, but only when tipobase is 2; any other tipobase skips the database and
 * falls through to an empty or default result. Gravarusuariosmono inserts a row and then gets the
 * new codigo by reading the row back by email, through RetornaIDusuariosmonoViaEmail and
 * RetornadadosUsuariosMono. Exceptions raised inside each method's try block become return values:
 * null, false, negative codes, or text starting with ERRO.
 */
using System;
using System.Data;

using Xamarin.Forms;

using System.Collections.Generic;
using Ponto_Digital_GPS.Models;

//MySQL
using MySqlConnector;

using Newtonsoft.Json;


using Xamarin.Forms;

namespace Ponto_Digital_GPS.ClassesBD
{
    /// <summary>
    /// Holds no fields: every method creates its own connection and command from its arguments, so
    /// calls share no state and can run in any order.
    /// </summary>
    class DadosUsuariosMono
    {

        /// <summary>
        /// Returns the matching usuariosmono rows as a list, or null when anything inside the try
        /// block throws, including a failed row conversion below. A nonzero codigousuariosmono
        /// selects by codigo and ignores the email and name arguments. Otherwise a non-empty email
        /// takes priority over a non-empty partedonome, and when both are empty every row is read.
        /// somenteativos and idlideranca then narrow that selection.
        /// </summary>
        internal List<ItemUsuariosMono> RetornadadosUsuariosMono(int codigousuariosmono, string emailusuariomono, string partedonome, int idlideranca, int tipobase, string strConexao, bool somenteativos)
        {
            try
            {
                string strSql = "";

                MySqlConnection MySQLConn = new MySqlConnection(strConexao);
                MySqlCommand SQLcommand = new MySqlCommand(strSql, MySQLConn);

                DataTable dt = new DataTable();
                DataSet ds = new DataSet();

                if (codigousuariosmono == 0)
                {
                    if (emailusuariomono != "")
                    {
                        strSql = "SELECT * FROM usuariosmono WHERE email = @email";
                        SQLcommand.Parameters.AddWithValue("@email", emailusuariomono);
                    }
                    else if (partedonome != "")
                    {
                        strSql = "SELECT * FROM usuariosmono WHERE nome LIKE @partedonome";
                        // The search text is wrapped in % on both sides, so partedonome ab matches
                        // any nome containing ab anywhere, not only at the start.
                        SQLcommand.Parameters.AddWithValue("@partedonome", "%" + partedonome + "%");
                    }
                    else
                    {
                        strSql = "SELECT * FROM usuariosmono";
                    }
                }
                else
                {
                    strSql = "SELECT * FROM usuariosmono WHERE codigo = '" + codigousuariosmono.ToString() + "'";
                }

                // Every base query above except the unfiltered one already contains WHERE at a
                // position past zero. IndexOf > 0 therefore decides whether the active filter
                // joins with AND or starts the WHERE clause.
                if (somenteativos)
                {
                    if(strSql.IndexOf("WHERE")>0)
                    {
                        strSql += " AND ativo = '1'";
                    }
                    else
                    {
                        strSql += " WHERE ativo = '1'";
                    }
                }

                // This clause is appended after the active filter, so the clauses chain in that
                // order. For example, email set, somenteativos true and idlideranca 5 give SELECT
                // * FROM usuariosmono WHERE email = @email AND ativo = '1' AND idlideranca = '5'.
                // Zero or a negative idlideranca adds nothing.
                if (idlideranca > 0)
                {
                    if (strSql.IndexOf("WHERE") < 0)
                    {
                        strSql += " WHERE idlideranca = '" + idlideranca.ToString() + "'";
                    }
                    else
                    {
                        strSql += " AND idlideranca = '" + idlideranca.ToString() + "'";
                    }
                }

                // The command text is assigned only here because strSql was still empty when the
                // command was created; parameters added earlier stay on the command. Any other
                // tipobase leaves dt as the empty table made above, so the method returns an empty
                // list rather than null.
                if (tipobase == 2)
                {
                    SQLcommand.CommandText = strSql;
                    SQLcommand.Connection = MySQLConn;
                    MySQLConn.Open();
                    try
                    {
                        MySqlDataAdapter adapt = new MySqlDataAdapter(SQLcommand);
                        adapt.Fill(ds);
                        dt = ds.Tables[0];
                    }
                    finally
                    {
                        // Closing in finally releases the connection even if Fill throws; that
                        // exception still reaches the outer catch, which returns null.
                        MySQLConn.Close();
                    }
                }

                List<ItemUsuariosMono> lstUsuariosMono = new List<ItemUsuariosMono>();

                // Copies each row into a new item column by column. idcliente and ativo are not
                // read, so items from this method keep their default values for those two.
                foreach (DataRow workRow in dt.Rows)
                {
                    ItemUsuariosMono oItemUsuariosMono = new ItemUsuariosMono();

                    // Convert.ToInt32 and Convert.ToDateTime throw on empty text, such as a NULL
                    // column. Any throw here makes the whole call return null instead of skipping
                    // the row.
                    oItemUsuariosMono.codigo = Convert.ToInt32(workRow["codigo"].ToString());
                    oItemUsuariosMono.datacadastro = Convert.ToDateTime(workRow["datacadastro"].ToString());
                    oItemUsuariosMono.nome = workRow["nome"].ToString();
                    oItemUsuariosMono.cpf = workRow["cpf"].ToString();
                    oItemUsuariosMono.rg = workRow["rg"].ToString();
                    oItemUsuariosMono.cnh = workRow["cnh"].ToString();
                    // TryParse tolerates an empty or unreadable nascimento value: it leaves
                    // nascimento at DateTime.MinValue instead of failing the row.
                    DateTime.TryParse(workRow["nascimento"].ToString(), out DateTime nascimento);
                    oItemUsuariosMono.nascimento = nascimento;
                    oItemUsuariosMono.cep = workRow["cep"].ToString();
                    oItemUsuariosMono.logradouro = workRow["logradouro"].ToString();
                    oItemUsuariosMono.municipio = workRow["municipio"].ToString();
                    oItemUsuariosMono.bairro = workRow["bairro"].ToString();
                    oItemUsuariosMono.numero = workRow["numero"].ToString();
                    oItemUsuariosMono.complemento = workRow["complemento"].ToString();

                    oItemUsuariosMono.telefone = workRow["telefone"].ToString();
                    oItemUsuariosMono.whatsapp = workRow["whatsapp"].ToString();
                    oItemUsuariosMono.email = workRow["email"].ToString();
                    oItemUsuariosMono.facebook = workRow["facebook"].ToString();
                    oItemUsuariosMono.instagram = workRow["instagram"].ToString();


                    oItemUsuariosMono.observacoes = workRow["observacoes"].ToString();
                    oItemUsuariosMono.funcao = workRow["funcao"].ToString();
                    oItemUsuariosMono.estado = workRow["estado"].ToString();


                    // ToInt16 limits idcadastro and idlideranca to -32768 through 32767. A stored
                    // value such as 40000 raises OverflowException, and the method returns null.
                    oItemUsuariosMono.idcadastro = Convert.ToInt16(workRow["idcadastro"].ToString());
                    oItemUsuariosMono.idlideranca = Convert.ToInt16(workRow["idlideranca"].ToString());
                    oItemUsuariosMono.sha256 = workRow["sha256"].ToString();
                    oItemUsuariosMono.nomelideranca = workRow["nomelideranca"].ToString();
                    oItemUsuariosMono.pass = workRow["pass"].ToString();
                   
                    lstUsuariosMono.Add(oItemUsuariosMono);
                }

                return lstUsuariosMono;

            }
            catch (Exception ex)
            {
                string ErroMsg = ex.Message;
                // Null signals failure to callers; ErroMsg stays in this local and is not passed
                // on.
                return null;
            }
        }

        /// <summary>
        /// Returns true when at least one row has exactly this email. Returns false when none does,
        /// when tipobase is not 2, or when the query throws inside the try block.
        /// </summary>
        internal bool Verificaseemailusuariosmonoexiste(string emailusuariosmono, int tipobase, string strConexao)
        {
            string strSql = "SELECT * FROM usuariosmono where email = @email";

            DataTable dt = new DataTable();
            DataSet ds = new DataSet();

            MySqlConnection MySQLConn = new MySqlConnection(strConexao);
            MySqlCommand SQLcommand = new MySqlCommand(strSql, MySQLConn);
            try
            {
                if (tipobase == 2)
                {
                    SQLcommand.CommandText = strSql;
                    SQLcommand.Connection = MySQLConn;
                    SQLcommand.Parameters.AddWithValue("@email", emailusuariosmono);
                    MySQLConn.Open();

                    MySqlDataAdapter adapt = new MySqlDataAdapter(SQLcommand);
                    adapt.Fill(ds);
                    dt = ds.Tables[0];

                    MySQLConn.Close();
                }

                if (dt.Rows.Count == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }

            }
            catch (Exception ex)
            {
                string ErroMsg = ex.Message;
                // On failure the user sees a short alert through the IMessage implementation
                // resolved by DependencyService, and the caller gets false as if the email were
                // absent.
                DependencyService.Get<IMessage>().ShortAlert("Verifique sua conexão!");
                return false;
            }
        }

        /// <summary>
        /// Inserts the item as a new row and returns its codigo as text, found afterwards by email.
        /// Returns a string beginning with ERRO plus the exception message when the insert or its
        /// parameters fail.
        /// </summary>
        public string Gravarusuariosmono(ItemUsuariosMono usuariosmono, int tipobase, string strConexao)
        {
            // VALUES lists no column names, so the 28 entries must follow the table's column order
            // exactly. Adding, removing or reordering a table column requires changing this list
            // too.
            string strSql = "INSERT INTO usuariosmono VALUES(codigo, @datacadastro , @nome , @cpf , @rg , @cnh , @nascimento , @cep , @estado , @logradouro , @municipio , @bairro , @numero , @complemento , @telefone , @whatsapp , @email , @facebook , @instagram , @observacoes , @funcao , @idcadastro , @idlideranca , @idcliente , @sha256 , @ativo, @nomelideranca, @pass )";
            MySqlConnection MySQLConn = new MySqlConnection(strConexao);
            MySqlCommand SQLcommand = new MySqlCommand(strSql, MySQLConn);

            try
            {
                if (tipobase == 2)
                {
                    SQLcommand.CommandText = strSql;
                    SQLcommand.Connection = MySQLConn;

                    SQLcommand.Parameters.AddWithValue("@datacadastro", usuariosmono.datacadastro);
                    SQLcommand.Parameters.AddWithValue("@nome", usuariosmono.nome);
                    SQLcommand.Parameters.AddWithValue("@cpf", usuariosmono.cpf);
                    SQLcommand.Parameters.AddWithValue("@rg", usuariosmono.rg);
                    SQLcommand.Parameters.AddWithValue("@cnh", usuariosmono.cnh);
                    SQLcommand.Parameters.AddWithValue("@nascimento", usuariosmono.nascimento);
                    SQLcommand.Parameters.AddWithValue("@cep", usuariosmono.cep);
                    SQLcommand.Parameters.AddWithValue("@estado", usuariosmono.estado);
                    SQLcommand.Parameters.AddWithValue("@logradouro", usuariosmono.logradouro);
                    SQLcommand.Parameters.AddWithValue("@municipio", usuariosmono.municipio);
                    SQLcommand.Parameters.AddWithValue("@bairro", usuariosmono.bairro);
                    SQLcommand.Parameters.AddWithValue("@numero", usuariosmono.numero);
                    SQLcommand.Parameters.AddWithValue("@complemento", usuariosmono.complemento);

                    SQLcommand.Parameters.AddWithValue("@telefone", usuariosmono.telefone);
                    SQLcommand.Parameters.AddWithValue("@whatsapp", usuariosmono.whatsapp);
                    SQLcommand.Parameters.AddWithValue("@email", usuariosmono.email);
                    SQLcommand.Parameters.AddWithValue("@facebook", usuariosmono.facebook);
                    SQLcommand.Parameters.AddWithValue("@instagram", usuariosmono.instagram);

                    SQLcommand.Parameters.AddWithValue("@observacoes", usuariosmono.observacoes);
                    SQLcommand.Parameters.AddWithValue("@funcao", usuariosmono.funcao);

                    SQLcommand.Parameters.AddWithValue("@idcadastro", usuariosmono.idcadastro);

                    SQLcommand.Parameters.AddWithValue("@idlideranca", usuariosmono.idlideranca);
                    SQLcommand.Parameters.AddWithValue("@idcliente", usuariosmono.idcliente);
                    //Cria a cadeia de caracteres (string) SHA256

                    string SHA256 = usuariosmono.idlideranca.ToString() + "[" +
                                    usuariosmono.datacadastro.ToString("ddMMyyyyHHmmss") + "]" +
                                    usuariosmono.cpf;

                    // The sha256 column receives the output of ClsTripleDES.Encrypt applied to a
                    // composed string: idlideranca, then datacadastro inside square brackets as 14
                    // digits (day, month, four-digit year, hour, minute, second), then cpf. For
                    // idlideranca 3 the input reads 3[, then those 14 digits, then ] and the cpf
                    // text.
                    SHA256 = ClsTripleDES.Encrypt(SHA256);

                    SQLcommand.Parameters.AddWithValue("@sha256", SHA256);
                    SQLcommand.Parameters.AddWithValue("@ativo", usuariosmono.ativo);


                    SQLcommand.Parameters.AddWithValue("@nomelideranca", usuariosmono.nomelideranca);
                    SQLcommand.Parameters.AddWithValue("@pass", usuariosmono.pass);

                    MySQLConn.Open();
                    SQLcommand.ExecuteNonQuery();
                    MySQLConn.Close();

                }
                // This lookup runs even when tipobase is not 2; in that case nothing was inserted,
                // no row is found and the result is "0". If several rows share the email, the
                // codigo of the first row the query yields is returned.
                return Convert.ToString(RetornaIDusuariosmonoViaEmail(usuariosmono.email, tipobase, strConexao));
            }
            catch (Exception P)
            {
                // Closing again here covers a failure between Open and Close; the message is then
                // returned to the caller inside the text.
                MySQLConn.Close();
                string ErroMsg = P.Message;
                return "ERRO: Não foi possível SALVAR usuário! " + ErroMsg;
            }
        }
        /// <summary>
        /// Maps the email to a codigo. It returns 0 both when the lookup fails (null list) and when
        /// no row matches, so callers cannot tell the two apart.
        /// </summary>
        private int RetornaIDusuariosmonoViaEmail(string emailusuariomono, int tipobase, string strConexao)
        {
            // The arguments mean: no codigo filter, exact email match, no name filter, no
            // idlideranca filter, and inactive rows included. A just-inserted row is therefore
            // found whatever its ativo value.
            List<ItemUsuariosMono> lstUsuariosMono = RetornadadosUsuariosMono(0, emailusuariomono, "", 0, tipobase, strConexao, false);
            if (lstUsuariosMono == null)
            {
                return 0;
            }
            else
            {
                if (lstUsuariosMono.Count > 0)
                {
                    return lstUsuariosMono[0].codigo;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Takes the codigo as text and answers with strings: "1" when a row has that codigo, "0"
        /// when none does or tipobase is not 2, and "ERRO: " plus the message when the query
        /// throws.
        /// </summary>
        public string Verificasecodigousuariosmonoexiste(string codigousuariosmono, int tipobase, string strConexao)
        {
            string strSql = "SELECT * FROM usuariosmono where codigo = @codigo";

            DataTable dt = new DataTable();
            DataSet ds = new DataSet();

            MySqlConnection MySQLConn = new MySqlConnection(strConexao);
            MySqlCommand SQLcommand = new MySqlCommand(strSql, MySQLConn);
            try
            {
                if (tipobase == 2)
                {
                    SQLcommand.CommandText = strSql;
                    SQLcommand.Connection = MySQLConn;
                    SQLcommand.Parameters.AddWithValue("@codigo", codigousuariosmono);
                    MySQLConn.Open();

                    MySqlDataAdapter adapt = new MySqlDataAdapter(SQLcommand);
                    adapt.Fill(ds);
                    dt = ds.Tables[0];

                    MySQLConn.Close();
                }
                if (dt.Rows.Count == 0)
                {
                    return "0";
                }
                else
                {
                    return "1";
                }
            }
            catch (Exception P)
            {
                string ErroMsg = P.Message;
                return "ERRO: " + ErroMsg;
            }
        }
        /// <summary>
        /// Overwrites every listed column of the row whose codigo matches; datacadastro, idcadastro
        /// and sha256 keep their stored values. Returns true whenever no exception occurs,
        /// including when no row matched or tipobase is not 2, because the affected-row count from
        /// ExecuteNonQuery is not checked.
        /// </summary>
        public bool AlteraDadosusuariosmono(ItemUsuariosMono usuariosmono, int tipobase, string strConexao)
        {
            string strSql = "UPDATE usuariosmono SET nome =@nome, cpf = @cpf, rg = @rg, cnh = @cnh, nascimento = @nascimento, cep = @cep, estado = @estado, logradouro = @logradouro, municipio = @municipio, bairro = @bairro, numero = @numero, complemento = @complemento, telefone = @telefone, whatsapp = @whatsapp, email = @email, facebook = @facebook, instagram = @instagram, observacoes = @observacoes, funcao = @funcao, idlideranca = @idlideranca, idcliente = @idcliente, ativo = @ativo, nomelideranca = @nomelideranca, pass = @pass  Where codigo = @codigo";

            MySqlConnection MySQLConn = new MySqlConnection(strConexao);
            MySqlCommand SQLcommand = new MySqlCommand(strSql, MySQLConn);

            try
            {
                if (tipobase == 2)
                {
                    SQLcommand.CommandText = strSql;
                    SQLcommand.Connection = MySQLConn;

                    SQLcommand.Parameters.AddWithValue("@codigo", usuariosmono.codigo);
                    SQLcommand.Parameters.AddWithValue("@nome", usuariosmono.nome);
                    SQLcommand.Parameters.AddWithValue("@cpf", usuariosmono.cpf);
                    SQLcommand.Parameters.AddWithValue("@rg", usuariosmono.rg);
                    SQLcommand.Parameters.AddWithValue("@cnh", usuariosmono.cnh);
                    SQLcommand.Parameters.AddWithValue("@nascimento", usuariosmono.nascimento);
                    SQLcommand.Parameters.AddWithValue("@cep", usuariosmono.cep);
                    SQLcommand.Parameters.AddWithValue("@estado", usuariosmono.estado);
                    SQLcommand.Parameters.AddWithValue("@logradouro", usuariosmono.logradouro);
                    SQLcommand.Parameters.AddWithValue("@municipio", usuariosmono.municipio);
                    SQLcommand.Parameters.AddWithValue("@bairro", usuariosmono.bairro);
                    SQLcommand.Parameters.AddWithValue("@numero", usuariosmono.numero);
                    SQLcommand.Parameters.AddWithValue("@complemento", usuariosmono.complemento);

                    SQLcommand.Parameters.AddWithValue("@telefone", usuariosmono.telefone);
                    SQLcommand.Parameters.AddWithValue("@whatsapp", usuariosmono.whatsapp);
                    SQLcommand.Parameters.AddWithValue("@email", usuariosmono.email);
                    SQLcommand.Parameters.AddWithValue("@facebook", usuariosmono.facebook);
                    SQLcommand.Parameters.AddWithValue("@instagram", usuariosmono.instagram);

                    SQLcommand.Parameters.AddWithValue("@observacoes", usuariosmono.observacoes);
                    SQLcommand.Parameters.AddWithValue("@funcao", usuariosmono.funcao);

                    SQLcommand.Parameters.AddWithValue("@idlideranca", usuariosmono.idlideranca);
                    SQLcommand.Parameters.AddWithValue("@idcliente", usuariosmono.idcliente);
                    SQLcommand.Parameters.AddWithValue("@ativo", usuariosmono.ativo);
                    SQLcommand.Parameters.AddWithValue("@nomelideranca", usuariosmono.nomelideranca);
                    SQLcommand.Parameters.AddWithValue("@pass", usuariosmono.pass);

                    MySQLConn.Open();
                    SQLcommand.ExecuteNonQuery();
                    MySQLConn.Close();
                }

                return true;

            }
            catch (Exception P)
            {
                MySQLConn.Close();
                string ErroMsg = P.Message;
                return false;
            }
        }
        /// <summary>
        /// Deletes the row with this codigo. True means the statement ran without error, even if no
        /// row had that codigo; false means tipobase was not 2 or an exception occurred.
        /// </summary>
        public bool Excluirusuariosmono(int codigo, int tipobase, string strConexao)
        {
            try
            {
                string strSql = "DELETE FROM usuariosmono WHERE codigo = @codigo";
                MySqlConnection MySQLConn = new MySqlConnection(strConexao);
                MySqlCommand SQLcommand = new MySqlCommand(strSql, MySQLConn);

                if (tipobase == 2)
                {
                    SQLcommand.CommandText = strSql;
                    SQLcommand.Connection = MySQLConn;
                    SQLcommand.Parameters.AddWithValue("@codigo", codigo);
                    MySQLConn.Open();
                    SQLcommand.ExecuteNonQuery();
                    MySQLConn.Close();
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Returns the highest codigo, optionally only among rows with the given idlideranca.
        /// Returns 0 when no row qualifies, -1 when tipobase is not 2, and -2 when the query
        /// throws.
        /// </summary>
        public int RetornaMaiorcodigoCadastradousuariosmono(int idlideranca, int tipobase, string strConexao)
        {
            string strSql = "SELECT max(codigo) FROM usuariosmono";

            if (idlideranca > 0)
            {
                strSql += " WHERE idlideranca ='" + idlideranca.ToString() + "'";
            }

            DataSet ds = new DataSet();

            MySqlConnection MySQLConn = new MySqlConnection(strConexao);
            MySqlCommand SQLcommand = new MySqlCommand(strSql, MySQLConn);

            try
            {
                if (tipobase == 2)
                {
                    SQLcommand.CommandText = strSql;
                    SQLcommand.Connection = MySQLConn;
                    MySQLConn.Open();

                    MySqlDataAdapter adapt = new MySqlDataAdapter(SQLcommand);
                    adapt.Fill(ds);
                    DataTable dt = ds.Tables[0];

                    MySQLConn.Close();

                    // MAX always yields one row, so the loop returns on its first pass. With no
                    // qualifying rows that value is NULL, which reads as empty text and maps to 0.
                    foreach (DataRow workRow in dt.Rows)
                    {
                        if (workRow[0].ToString() == "")
                        {
                            return 0;
                        }
                        else
                        {
                            return Convert.ToInt32(workRow[0].ToString());
                        }
                    }
                }
                return -1;
            }
            catch (Exception)
            {
                return -2;
            }
        }
        /// <summary>
        /// Finds the nearest codigo below codigoatual, optionally within one idlideranca; sorting
        /// descending puts it in the first row, the only one read. With codes 4, 7 and 9 and
        /// codigoatual 7, the result is 4. With codigoatual 4 no row qualifies and the result is
        /// -1; -2 reports a thrown exception.
        /// </summary>
        internal int RetornaCodigoAnteriorCadastradousuariosmono(int codigoatual, int idlideranca, int tipobase, string strConexao)
        {
            string strSql = "SELECT codigo FROM usuariosmono WHERE codigo <'" + codigoatual.ToString() + "'";

            if (idlideranca > 0)
            {
                strSql += " AND idlideranca='" + idlideranca.ToString() + "'";
            }
            strSql += "  ORDER BY codigo DESC";

            DataSet ds = new DataSet();

            MySqlConnection MySQLConn = new MySqlConnection(strConexao);
            MySqlCommand SQLcommand = new MySqlCommand(strSql, MySQLConn);

            try
            {
                if (tipobase == 2)
                {
                    SQLcommand.CommandText = strSql;
                    SQLcommand.Connection = MySQLConn;
                    MySQLConn.Open();

                    MySqlDataAdapter adapt = new MySqlDataAdapter(SQLcommand);
                    adapt.Fill(ds);
                    DataTable dt = ds.Tables[0];

                    MySQLConn.Close();

                    foreach (DataRow workRow in dt.Rows)
                    {
                        if (workRow[0].ToString() == "")
                        {
                            return 0;
                        }
                        else
                        {
                            return Convert.ToInt32(workRow[0].ToString());
                        }
                    }
                }
                // Reached when tipobase is not 2 or no lower codigo exists. The empty-text check
                // above matters only for a NULL codigo in the first row.
                return -1;
            }
            catch (Exception)
            {
                return -2;
            }
        }
        /// <summary>
        /// Mirrors the previous-code lookup: ascending order makes the first row the nearest codigo
        /// above codigoatual. With codes 4, 7 and 9 and codigoatual 7 the result is 9; with
        /// codigoatual 9 it is -1 because no row qualifies.
        /// </summary>
        internal int RetornaCodigoPosteriorCadastradousuariosmono(int codigoatual, int idlideranca, int tipobase, string strConexao)
        {
            string strSql = "SELECT codigo FROM usuariosmono WHERE codigo >'" + codigoatual.ToString() + "'";

            if (idlideranca > 0)
            {
                strSql += " AND idlideranca='" + idlideranca.ToString() + "'";
            }
            strSql += "  ORDER BY codigo ASC";

            DataSet ds = new DataSet();

            MySqlConnection MySQLConn = new MySqlConnection(strConexao);
            MySqlCommand SQLcommand = new MySqlCommand(strSql, MySQLConn);

            try
            {
                if (tipobase == 2)
                {
                    SQLcommand.CommandText = strSql;
                    SQLcommand.Connection = MySQLConn;
                    MySQLConn.Open();

                    MySqlDataAdapter adapt = new MySqlDataAdapter(SQLcommand);
                    adapt.Fill(ds);
                    DataTable dt = ds.Tables[0];

                    MySQLConn.Close();

                    foreach (DataRow workRow in dt.Rows)
                    {
                        if (workRow[0].ToString() == "")
                        {
                            return 0;
                        }
                        else
                        {
                            return Convert.ToInt32(workRow[0].ToString());
                        }
                    }
                }
                return -1;
            }
            catch (Exception P)
            {
                string erromsg = P.Message;

                return -2;
            }
        }
        /// <summary>
        /// Searches by the field that tipobusca selects and returns matches as a flat string list,
        /// seven entries per row. On failure the list holds exactly two entries: "ERRO" and a
        /// message.
        /// </summary>
        public List<string> Localizarusuariosmono(int tipobusca, string strbusca, int tipobase, string strConexao, bool somenteativos)
        {
            string strSql = "";

            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            MySqlConnection MySQLConn = new MySqlConnection(strConexao);
            MySqlCommand SQLcommand = new MySqlCommand(strSql, MySQLConn);

            List<string> lstret = new List<string>();
            try
            {
                switch (tipobusca)
                {
                    case 0:
                        strSql = "SELECT * FROM usuariosmono WHERE nome like @busca";
                        SQLcommand.Parameters.AddWithValue("@busca", "%" + strbusca + "%");
                        break;
                    case 1:
                        // A non-numeric code search returns the two-entry ERRO list before any
                        // query runs.
                        if (!FuncoesXm.IsNumeric(strbusca))
                        {
                            lstret.Add("ERRO");
                            lstret.Add("Busca por Código deve ser Numérica");
                            return lstret;
                        }
                        strSql = "SELECT * FROM usuariosmono where codigo = @busca";
                        SQLcommand.Parameters.AddWithValue("@busca", strbusca);
                        break;
                    case 2:
                        strSql = "SELECT *  FROM usuariosmono where barras like @busca";
                        SQLcommand.Parameters.AddWithValue("@busca", "%" + strbusca + "%");
                        break;
                    case 3:
                        strSql = "SELECT * FROM usuariosmono WHERE cpf like @busca";
                        SQLcommand.Parameters.AddWithValue("@busca", "%" + strbusca + "%");
                        break;
                    case 4:
                        strSql = "SELECT * FROM usuariosmono WHERE cnh like @busca";
                        SQLcommand.Parameters.AddWithValue("@busca", "%" + strbusca + "%");
                        break;
                    case 5:
                        strSql = "SELECT * FROM usuariosmono WHERE whatsapp like @busca";
                        SQLcommand.Parameters.AddWithValue("@busca", "%" + strbusca + "%");
                        break;
                    case 6:
                        strSql = "SELECT *  FROM funcionarios where banco = @busca";
                        SQLcommand.Parameters.AddWithValue("@busca", strbusca);
                        break;
                }

                // Each case above ends with a WHERE clause, so the active filter is appended with
                // AND. Unlike RetornadadosUsuariosMono, it keeps every ativo value other than '0'.
                if (somenteativos)
                {
                    strSql += " AND ativo <> '0'";
                }

                if (tipobase == 2)
                {
                    SQLcommand.CommandText = strSql;
                    SQLcommand.Connection = MySQLConn;
                    MySQLConn.Open();

                    MySqlDataAdapter adapt = new MySqlDataAdapter(SQLcommand);

                    adapt.Fill(ds);
                    dt = ds.Tables[0];

                    MySQLConn.Close();
                }

                // Entries come in fixed groups of seven: nome, codigo, telefone, cpf, whatsapp,
                // cnh, idlideranca. Two matching rows give 14 entries, and the cpf of the second
                // row sits at index 7 + 3 = 10.
                foreach (DataRow workRow in dt.Rows)
                {
                    lstret.Add(workRow["nome"].ToString());
                    lstret.Add(workRow["codigo"].ToString());
                    lstret.Add(workRow["telefone"].ToString());
                    lstret.Add(workRow["cpf"].ToString());
                    lstret.Add(workRow["whatsapp"].ToString());
                    lstret.Add(workRow["cnh"].ToString());
                    lstret.Add(workRow["idlideranca"].ToString());


                }

                return lstret;
            }
            catch (Exception ex)
            {
                // Clear drops any rows added before the failure, so the caller sees only the ERRO
                // marker and the exception message.
                lstret.Clear();
                lstret.Add("ERRO");
                lstret.Add(ex.Message);
                return lstret;
            }
        }

    }
}
