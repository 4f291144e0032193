/*
 * Reads, updates, deletes and inserts rows of the feriados table on either MySQL or SQL Server,
 * depending on tipobase (2 selects MySQL, any other value SQL Server). Every method opens its own
 * connection from the supplied connection string and reuses the shared strInstrucao field to hold
 * the statement it is about to run. Dates are stored as eight-character strings: two digits, two
 * more digits, then a four-digit year. Failures do not throw; each method reports them through its
 * return value, and the insert and lookup methods first divert to a local offline store when
 * App.Globais.Premium is false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using MySqlConnector;

namespace Ponto_Digital_GPS.ClassesBD
{
    /// <summary>
    /// Data-access class for holidays. It keeps no state between calls other than strInstrucao.
    /// </summary>
    class DadosFeriados
    {
        /// <summary>
        /// Holds the last SQL text set by any method of this instance. Each method overwrites it
        /// before running, so its value on entry is never what that method executes.
        /// </summary>
        public string strInstrucao = string.Empty;

        /// <summary>
        /// Returns, as formatted date strings, the holidays that fall between datainicio and
        /// datafim inclusive. On any exception it returns the two-item list ["ERRO", message]
        /// instead, so callers must check the first item before treating entries as dates.
        /// </summary>
        public List<string> Retornadadosferiadosporperiodo(DateTime datainicio, DateTime datafim, int tipobase, string strConexao)
        {
            try
            {
                //Variáveis sqlserver
                using SqlConnection sqlConnection = new SqlConnection(strConexao);
                // The command is built with whatever strInstrucao held before this call; its
                // CommandText is replaced below before it runs.
                SqlCommand sqlComando = new SqlCommand(strInstrucao, sqlConnection);

                //Variáveis MySql
                using MySqlConnection mySqlConnection = new MySqlConnection(strConexao);
                MySqlCommand mySqlComando = new MySqlCommand(strInstrucao, mySqlConnection);

                // Loads every holiday row; filtering by period is done in memory below rather than
                // in SQL.
                strInstrucao = "SELECT data, repetir FROM feriados";

                DataTable dataTable;
                DataSet dsDados = new DataSet();

                // Only one of the two connections is ever opened; both are disposed by their using
                // declarations, including when an exception jumps to the catch.
                if (tipobase == 2)
                {   //MySql
                    mySqlComando.CommandText = strInstrucao;
                    mySqlComando.Connection  = mySqlConnection;
                    mySqlConnection.Open();

                    MySqlDataAdapter mySqlDataAdapter = new MySqlDataAdapter(mySqlComando);
                    mySqlDataAdapter.Fill(dsDados);
                    dataTable = dsDados.Tables[0];
                    mySqlConnection.Close();
                }
                else
                {   //Sqlserver
                    sqlComando.CommandText = strInstrucao;
                    sqlComando.Connection  = sqlConnection;
                    sqlConnection.Open();

                    SqlDataAdapter da = new SqlDataAdapter(sqlComando);
                    da.Fill(dsDados);
                    dataTable = dsDados.Tables[0];
                    sqlConnection.Close();
                }

                List<string> feriados = new List<string>();

                // Two passes over the same rows: pass 0 builds each date in the start year and
                // pass 1 in the end year, so a period crossing New Year still finds holidays on
                // both sides. For a period from December 2023 to January 2024, a repeating holiday
                // stored as 01012000 is tried as 01/01/2023 (rejected, before the start) and then
                // as 01/01/2024 (accepted).
                for (int feriadosanterior = 0; feriadosanterior <= 1; feriadosanterior++)
                {
                    foreach (DataRow datarow in dataTable.Rows)
                    {
                        string datacompleta = datarow["data"].ToString();
                        // Characters 4 to 7 of the stored value are its four-digit year; a value
                        // shorter than eight characters makes Substring throw, which ends in the
                        // error list.
                        string datasemano   = datacompleta.Substring(4, 4);
                        string repetir      = datarow["repetir"].ToString();
                        // The repeat flag arrives as text whose form depends on the column type
                        // and provider: "True" from a boolean column, "1" or "-1" from a numeric
                        // one. Any other text counts as not repeating.
                        bool repete         = repetir == "True" || repetir == "1" || repetir == "-1";

                        if (feriadosanterior == 0)
                        {
                            // The date is rebuilt as "XX/YY/yyyy" from the first four stored
                            // digits plus the start year, then parsed by Convert.ToDateTime with
                            // the current culture. For a stored 25122000 and a start in 2024 this
                            // gives "25/12/2024".
                            string dataferiado = datacompleta.Substring(0, 2) + "/" + datacompleta.Substring(2, 2) + "/" + datainicio.Year.ToString();
                            // A non-repeating holiday is kept only if its stored year equals the
                            // year being tried; a repeating one is kept in any year. The Contains
                            // check compares strings, so the same date found on both passes is
                            // listed once.
                            if ((repete || datasemano == datainicio.Year.ToString())
                            &&  Convert.ToDateTime(dataferiado) >= datainicio
                            &&  Convert.ToDateTime(dataferiado) <= datafim
                            &&  !feriados.Contains(dataferiado))
                            {
                                feriados.Add(dataferiado);
                            }
                        }
                        else
                        {
                            // Same as pass 0 but with the end year; when both dates share a year
                            // this repeats pass 0 and adds nothing new because of the Contains
                            // check.
                            string dataferiado = datacompleta.Substring(0, 2) + "/" + datacompleta.Substring(2, 2) + "/" + datafim.Year.ToString();
                            if ((repete || datasemano == datafim.Year.ToString())
                            &&  Convert.ToDateTime(dataferiado) >= datainicio
                            &&  Convert.ToDateTime(dataferiado) <= datafim
                            &&  !feriados.Contains(dataferiado))
                            {
                                feriados.Add(dataferiado);
                            }
                        }

                        // Repeating holidays are also tried in the current calendar year, so a
                        // period that lies wholly in the current year is covered even though the
                        // two passes already tried its start and end years.
                        if (repetir == "True" || repetir == "1" || repetir == "-1")
                        {

                            string dataferiado = datacompleta.Substring(0, 2) + "/" + datacompleta.Substring(2, 2) + "/" + DateTime.Now.Year.ToString();
                            if (Convert.ToDateTime(dataferiado) >= datainicio
                            &&  Convert.ToDateTime(dataferiado) <= datafim
                            &&  !feriados.Contains(dataferiado))
                            {
                                feriados.Add(dataferiado);
                            }
                        }
                    }
                }
                // The list is in the order found, not sorted by date; an empty period or empty
                // table gives an empty list.
                return feriados;
            }
            catch (Exception ex)
            {
                return new List<string>() { "ERRO", ex.Message.ToString() };
            }
        }
        /// <summary>
        /// Overwrites data, repetir and motivo of the row whose codigo matches. Returns "1" when
        /// the statement runs without an exception, even if no row matched, and an "ERRO: ..."
        /// message otherwise.
        /// </summary>
        public string Atualizarferiado(FeriadosObj feriados, int tipobase, string strConexao)
        {
            //************************************************
            //Realiza a atualização dos dados do feriado
            //************************************************
            //Variáveis sqlserver
            using SqlConnection sqlConnection = new SqlConnection(strConexao);
            SqlCommand sqlComando = new SqlCommand(strInstrucao, sqlConnection);

            //Variáveis MySql
            using MySqlConnection mySqlConnection = new MySqlConnection(strConexao);
            MySqlCommand mySqlComando = new MySqlCommand(strInstrucao, mySqlConnection);

            try
            {
                // All values, including the key, are passed as parameters rather than concatenated
                // into the text.
                strInstrucao = "UPDATE feriados SET data = @data , repetir = @repetir , motivo = @motivo   Where codigo = @codigo";

                if (tipobase == 2)
                {   //MySql
                    mySqlComando.CommandText = strInstrucao;
                    mySqlComando.Connection  = mySqlConnection;

                    mySqlComando.Parameters.AddWithValue("@codigo", feriados.codigo);
                    mySqlComando.Parameters.AddWithValue("@data", feriados.data);
                    mySqlComando.Parameters.AddWithValue("@repetir", feriados.repetir);
                    mySqlComando.Parameters.AddWithValue("@motivo", feriados.motivo);

                    mySqlConnection.Open();
                    mySqlComando.ExecuteNonQuery();
                    mySqlConnection.Close();
                }
                else
                {   //SQLSER
                    sqlComando.CommandText = strInstrucao;
                    sqlComando.Connection  = sqlConnection;

                    sqlComando.Parameters.AddWithValue("@codigo", feriados.codigo);
                    sqlComando.Parameters.AddWithValue("@data", feriados.data);
                    sqlComando.Parameters.AddWithValue("@repetir", feriados.repetir);
                    sqlComando.Parameters.AddWithValue("@motivo", feriados.motivo);

                    sqlConnection.Open();
                    sqlComando.ExecuteNonQuery();
                    sqlConnection.Close();
                }

                // The affected-row count from ExecuteNonQuery is not checked, so "1" means only
                // that no exception occurred.
                return "1";
            }
            catch (Exception ex)
            {
                string erro = ex.Message;
                return "ERRO: Atualizando Usuário: " + erro;
            } 
        }
        /// <summary>
        /// Deletes the holiday with the given code. Returns true when the statement runs without an
        /// exception, whether or not a row was removed, and false on any exception.
        /// </summary>
        public bool Excluirferiado(int codigo, int tipobase, string strConexao)
        {
            //************************************************
            //Realiza a exclusão do feriado
            //************************************************
            //Variáveis sqlserver
            using SqlConnection sqlConnection = new SqlConnection(strConexao);
            SqlCommand sqlComando = new SqlCommand(strInstrucao, sqlConnection);

            //Variáveis MySql
            using MySqlConnection mySqlConnection = new MySqlConnection(strConexao);
            MySqlCommand mySqlComando = new MySqlCommand(strInstrucao, mySqlConnection);

            // Set before the try, so every outcome of this call leaves this DELETE text in the
            // shared field.
            strInstrucao = "DELETE FROM feriados WHERE codigo = @codigo";

            try
            {
                if (tipobase == 2)
                {   //MySql
                    mySqlComando.CommandText = strInstrucao;
                    mySqlComando.Connection  = mySqlConnection;

                    mySqlComando.Parameters.AddWithValue("@codigo", codigo);

                    mySqlConnection.Open();
                    mySqlComando.ExecuteNonQuery();
                    mySqlConnection.Close();
                }
                else
                {   //SQLSER
                    sqlComando.CommandText = strInstrucao;
                    sqlComando.Connection  = sqlConnection;

                    sqlComando.Parameters.AddWithValue("@codigo", codigo);

                    sqlConnection.Open();
                    sqlComando.ExecuteNonQuery();
                    sqlConnection.Close();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Saves a new holiday. Without Premium it writes to the local offline store and returns
        /// the new code as text; with Premium it inserts into the server database and returns "1",
        /// not the new code. Failures return a message starting with "ERRO".
        /// </summary>
        public string Gravarferiado(Models.ItemFeriados feriados, int tipobase, string strConexao)
        {
            //****************************************************
            // Esta função realiza a gravação dos dados do feriado
            //****************************************************

            if (!App.Globais.Premium)
            {
                // The local code is the highest stored code plus one, assigned to the item before
                // it is written. For a local highest code of 7 the holiday is saved and returned
                // as "8".
                int codigoferiados = FuncoesDataBaseOffline.RetornaMaiorCodigo_Feriado_Local(App.Globais.ConexaoClienteCNPJ);
                codigoferiados++;
                feriados.codigo = codigoferiados;
                if (FuncoesDataBaseOffline.GravarFeriadoOFFLINE(feriados, App.Globais.ConexaoClienteCNPJ))
                {
                    return codigoferiados.ToString();
                }
                else
                {
                    return "ERRO BASE LOCAL GRAVAR FERIADO";
                }
            }

            //Variáveis sqlserver
            using SqlConnection sqlConnection = new SqlConnection(strConexao);
            SqlCommand sqlComando = new SqlCommand(strInstrucao, sqlConnection);

            //Variáveis MySql
            using MySqlConnection mySqlConnection = new MySqlConnection(strConexao);
            MySqlCommand mySqlComando = new MySqlCommand(strInstrucao, mySqlConnection);

            try
            {
                // Text used by the MySQL branch; it gives values for all four columns in table
                // order without naming the columns.
                strInstrucao = "INSERT INTO feriados VALUES(codigo,  @data, @repetir ,@motivo )";

                if (tipobase == 2)
                {   //MySql
                    mySqlComando.CommandText = strInstrucao;
                    mySqlComando.Connection  = mySqlConnection;

                    mySqlComando.Parameters.AddWithValue("@data", feriados.data);
                    mySqlComando.Parameters.AddWithValue("@repetir", feriados.repetir);
                    mySqlComando.Parameters.AddWithValue("@motivo", feriados.motivo);

                    mySqlConnection.Open();
                    mySqlComando.ExecuteNonQuery();
                    mySqlConnection.Close();
                    return "1";
                }
                else
                {   //SQLSER
                    // The SQL Server branch uses its own text naming data, repetir and motivo, and
                    // sends no codigo, so that value is left to the database. strInstrucao still
                    // holds the MySQL text afterwards.
                    sqlComando.CommandText = "INSERT INTO feriados (data, repetir, motivo) VALUES(@data, @repetir ,@motivo )";
                    sqlComando.Connection  = sqlConnection;

                    sqlComando.Parameters.AddWithValue("@data", feriados.data);
                    sqlComando.Parameters.AddWithValue("@repetir", feriados.repetir);
                    sqlComando.Parameters.AddWithValue("@motivo", feriados.motivo);

                    sqlConnection.Open();
                    sqlComando.ExecuteNonQuery();
                    sqlConnection.Close();
                    return "1";
                }
            }
            catch (Exception ex)
            {
                string erro = ex.Message;
                return "ERRO: Não foi possível SALVAR feriado! " + erro;
            }
        }
        /// <summary>
        /// Returns the highest holiday code on the server: 0 when the table is empty, -1 when no
        /// row comes back or an exception occurs.
        /// </summary>
        public int RetornaMaiorcodigoCadastradoferiados(int tipobase, string strConexao)
        {
            //************************************************
            // Retorna o maior código cadastrado de feriado
            //************************************************
            DataSet dsDados = new DataSet();

            //Variáveis sqlserver
            using SqlConnection sqlConnection = new SqlConnection(strConexao);
            SqlCommand sqlComando = new SqlCommand(strInstrucao, sqlConnection);

            //Variáveis MySql
            using MySqlConnection mySqlConnection = new MySqlConnection(strConexao);
            MySqlCommand mySqlComando = new MySqlCommand(strInstrucao, mySqlConnection);

            try
            {
                DataTable dataTable;
                // MAX over an empty table returns a single row holding NULL rather than no rows,
                // which the loop below turns into 0.
                strInstrucao = "SELECT max(codigo) FROM feriados";

                if (tipobase == 2)
                {   //MySql
                    mySqlComando.CommandText = strInstrucao;
                    mySqlComando.Connection  = mySqlConnection;
                    mySqlConnection.Open();

                    MySqlDataAdapter mySqlDataAdapter = new MySqlDataAdapter(mySqlComando);
                    mySqlDataAdapter.Fill(dsDados);
                    dataTable = dsDados.Tables[0];
                    mySqlConnection.Close();
                }
                else
                {   //Sqlserver
                    sqlComando.CommandText = strInstrucao;
                    sqlComando.Connection  = sqlConnection;
                    sqlConnection.Open();

                    SqlDataAdapter da = new SqlDataAdapter(sqlComando);
                    da.Fill(dsDados);
                    dataTable = dsDados.Tables[0];
                    sqlConnection.Close();
                }

                // Only the first row is read; the method returns inside the loop on its first
                // pass.
                foreach (DataRow dtRow in dataTable.Rows)
                {
                    // A database NULL becomes an empty string through ToString, which marks the
                    // empty-table case.
                    if (dtRow[0].ToString() == "")
                    {
                        return 0;
                    }
                    else
                    {
                        // For a stored highest code of 42 this returns 42; a value outside the
                        // Int32 range throws and ends in -1.
                        return Convert.ToInt32(dtRow[0].ToString());
                    }
                }
                return -1;
            }
            catch (Exception)
            {
                return -1;
            }
        }
        /// <summary>
        /// Looks up a holiday by code and returns "1" if at least one row matches, "0" if none
        /// does, or "ERRO: " followed by the exception message. The results are strings, so callers
        /// compare text rather than numbers.
        /// </summary>
        public string Verificasecodigoferiadosexiste(string codigoferiados, int tipobase, string strConexao)
        {
            //************************************
            //Valida se o código feriado existe
            //************************************
            DataSet dsDados = new DataSet();
            
            //Variáveis sqlserver
            using SqlConnection sqlConnection = new SqlConnection(strConexao);
            SqlCommand sqlComando = new SqlCommand(strInstrucao, sqlConnection);

            //Variáveis MySql
            using MySqlConnection mySqlConnection = new MySqlConnection(strConexao);
            MySqlCommand mySqlComando = new MySqlCommand(strInstrucao, mySqlConnection);

            try
            {
                DataTable dataTable;
                strInstrucao = "SELECT * FROM feriados where codigo = @codigo";

                if (tipobase == 2)
                {   //MySql
                    mySqlComando.CommandText = strInstrucao;
                    mySqlComando.Connection  = mySqlConnection;
                    // The code is passed as the given string; the database converts it for the
                    // comparison with codigo.
                    mySqlComando.Parameters.AddWithValue("@codigo", codigoferiados);
                    mySqlConnection.Open();

                    MySqlDataAdapter mySqlDataAdapter = new MySqlDataAdapter(mySqlComando);
                    mySqlDataAdapter.Fill(dsDados);
                    dataTable = dsDados.Tables[0];
                    mySqlConnection.Close();
                }
                else
                {   //Sqlserver
                    sqlComando.CommandText = strInstrucao;
                    sqlComando.Connection = sqlConnection;
                    // A null code is sent to SQL Server as DBNull, and comparing with NULL matches
                    // no row, so the result is "0".
                    sqlComando.Parameters.AddWithValue("@codigo", (object)codigoferiados ?? DBNull.Value);
                    sqlConnection.Open();

                    SqlDataAdapter da = new SqlDataAdapter(sqlComando);
                    da.Fill(dsDados);
                    dataTable = dsDados.Tables[0];
                    sqlConnection.Close();
                }

                if (dataTable.Rows.Count == 0)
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
        /// Returns holidays as ItemFeriados objects: the one with the given code, or all of them
        /// when the code is 0. Without Premium the request goes to the local offline store instead.
        /// On any exception it returns null, so callers must check for null before using the list.
        /// </summary>
        public List<Models.ItemFeriados> RetornaDadosFeriados(int codigoferiado, int tipobase, string strConexao)
        {
            try
            {
                if (!App.Globais.Premium)
                {
                    // The offline path ignores tipobase and strConexao and reads through
                    // App.Globais.ConexaoClienteCNPJ.
                    return FuncoesDataBaseOffline.RetornaDadosFeriados_OFFLINE(codigoferiado, App.Globais.ConexaoClienteCNPJ);
                }

                DataSet dsDados = new DataSet();

                //Variáveis sqlserver
                using SqlConnection sqlConnection = new SqlConnection(strConexao);
                SqlCommand sqlComando = new SqlCommand(strInstrucao, sqlConnection);

                //Variáveis MySql
                using MySqlConnection mySqlConnection = new MySqlConnection(strConexao);
                MySqlCommand mySqlComando = new MySqlCommand(strInstrucao, mySqlConnection);

                DataTable dataTable;

                // Zero is the value that requests every holiday; a code that does not exist yields
                // an empty list rather than null.
                if (codigoferiado == 0)
                {
                    strInstrucao = "SELECT * FROM feriados";
                }
                else
                {
                    // The code is an int, so its text holds only digits and an optional minus
                    // sign; it is quoted and compared with codigo by the database.
                    strInstrucao = "SELECT * FROM feriados WHERE codigo ='" + codigoferiado.ToString() + "'";
                }

                if (tipobase == 2)
                {   //MySql
                    mySqlComando.CommandText = strInstrucao;
                    mySqlComando.Connection  = mySqlConnection;
                    mySqlConnection.Open();

                    MySqlDataAdapter mySqlDataAdapter = new MySqlDataAdapter(mySqlComando);
                    mySqlDataAdapter.Fill(dsDados);
                    dataTable = dsDados.Tables[0];
                    mySqlConnection.Close();
                }
                else
                {   //Sqlserver
                    sqlComando.CommandText = strInstrucao;
                    sqlComando.Connection = sqlConnection;
                    sqlConnection.Open();

                    SqlDataAdapter da = new SqlDataAdapter(sqlComando);
                    da.Fill(dsDados);
                    dataTable = dsDados.Tables[0];
                    sqlConnection.Close();
                }

                List<Models.ItemFeriados> feriados = new List<Models.ItemFeriados>();

                foreach (DataRow datarow in dataTable.Rows)
                {
                    Models.ItemFeriados itemferiado = new Models.ItemFeriados();

                    //Valores
                    string codigo = datarow["codigo"].ToString();
                    string data   = datarow["data"].ToString();

                    // A codigo that is not a valid Int32 throws and makes the whole call return
                    // null, not just skip that row.
                    itemferiado.codigo = Convert.ToInt32(codigo);
                    // Turns the stored eight-character value into "XX/YY/yyyy" with its own stored
                    // year, unlike the period lookup, which substitutes a year. A stored 07092024
                    // becomes "07/09/2024"; a value shorter than eight characters throws.
                    data = data.Substring(0, 2) + "/" + data.Substring(2, 2) + "/" + data.Substring(4, 4);
                    itemferiado.data = data;

                    string repetir = datarow["repetir"].ToString();
                    // Same text test for the repeat flag as in Retornadadosferiadosporperiodo, so
                    // both methods treat the same stored values as repeating.
                    if (repetir == "True" || repetir == "1" || repetir == "-1")
                    {
                        itemferiado.repetir = true;
                    }
                    else
                    {
                        itemferiado.repetir = false;
                    }

                    string motivo = datarow["motivo"].ToString();
                    itemferiado.motivo = motivo;

                    feriados.Add(itemferiado);
                }
                return feriados;
            }
            catch (Exception ex)
            {
                List<string> resposta = new List<string>();
                resposta.Add("ERRO");
                resposta.Add(ex.Message.ToString());
                // Every failure, whether in the query or in converting a row, reaches the caller
                // as null.
                return null;
            }
        }

        //Classes internas
        public class FeriadosObj
        {
            /// <summary>
            /// Key of the row to change; it is used only in the WHERE clause of Atualizarferiado.
            /// </summary>
            public int       codigo;
            /// <summary>
            /// Written to the database as given, without any date conversion; the read methods
            /// expect an eight-character value.
            /// </summary>
            public string    data    = string.Empty;
            /// <summary>
            /// Sent as a parameter, and the provider decides how the bool is stored in the column.
            /// </summary>
            public bool      repetir;
            public string    motivo  = string.Empty;
        }
    }
}
