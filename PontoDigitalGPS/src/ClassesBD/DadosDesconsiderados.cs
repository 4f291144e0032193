/*
 * Reads, writes and deletes rows of the desconsiderados table, which pairs an employee code with a
 * date, an hour and a reason. It works against MySQL when tipobase is 2 and SQL Server for any
 * other value, using the connection string each call receives. Several methods first check
 * App.Globais.Premium and, when it is false, hand the call to FuncoesDataBaseOffline with
 * App.Globais.ConexaoClienteCNPJ instead of reaching the server. Each server call builds both
 * connections and commands, puts the SQL in the shared strInstrucao field, runs it on the branch
 * tipobase selects, then turns the filled DataTable into strings, ItemDesconsiderado objects or a
 * status value. Dates are stored and compared as dd/MM/yyyy text and hours as HH:mm text.
 * GravarPontodesconsiderado builds an item from loose values and routes it to
 * Atualizardesconsiderado or Gravardesconsiderado, and most failures come back as "ERRO" texts,
 * null, false or negative numbers rather than exceptions.
 */
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Data;
using Ponto_Digital_GPS.Models;
using System.Data.SqlClient;
using System.Globalization;
using App = Ponto_Digital_GPS.App;
namespace Ponto_Digital_GPS.ClassesBD
{
    /// <summary>
    /// Keeps no connection between calls: each method opens and closes its own, and the only
    /// instance state is strInstrucao.
    /// </summary>
    class DadosDesconsiderados
    {
        /// <summary>
        /// Holds the SQL text of the most recent statement on this instance. Each method overwrites
        /// it, and commands created earlier in a method still carry the previous text, which is why
        /// CommandText is set again before execution.
        /// </summary>
        public string strInstrucao = string.Empty;

        #region MÉTODOS DE RETORNO DA CLASSE
        #region *** RETORNA LISTA DE DADOSDESCONSIDERADO EM UMA DATA ***
        /// <summary>
        /// Returns every row whose data equals dataconsulta, flattened into one list of strings
        /// with seven per row in the order codigo, codigogerado, data, hora, codigofuncionario,
        /// motivo, origem. Two matching rows give 14 entries and no match gives an empty list. On
        /// an exception the list is "ERRO" followed by the message, so callers check the first
        /// entry before reading by position. There is no Premium check here.
        /// </summary>
        public List<string> Retornalistadesconsideradosnadata(DateTime dataconsulta, int tipobase, string strConexao)
        {
#pragma warning disable IDE0059 // Unnecessary assignment of a value
#pragma warning disable CS0168 // A variável está declarada, mas nunca é usada
            try
            {
                // Both providers' objects are built from the same connection string, but only the
                // pair selected by tipobase is opened.
                SqlConnection Conn_SqlServer = new SqlConnection(strConexao);
                SqlCommand cmd_SqlServer = new SqlCommand(strInstrucao, Conn_SqlServer);
                MySqlConnection Conn_MySQL = new MySqlConnection(strConexao);
                MySqlCommand cmd_MySQL = new MySqlCommand(strInstrucao, Conn_MySQL);
                DataTable dt_Nota;
                DataSet ds = new DataSet();

                // The column holds dates as dd/MM/yyyy text, so the filter compares text with text
                // and this format must match the stored one exactly, leading zeros included.
                string datainicial = (dataconsulta.ToString("dd/MM/yyyy"));

                strInstrucao = "SELECT * FROM desconsiderados where data ='" +
                                datainicial + "'";

                // tipobase 2 selects MySQL; any other value, 0 or 1 included, runs the SQL Server
                // branch.
                if (tipobase == 2)
                {
                    // Reassigned because cmd_MySQL was created while strInstrucao still held the
                    // previous statement.
                    cmd_MySQL.CommandText = strInstrucao;
                    cmd_MySQL.Connection = Conn_MySQL;
                    Conn_MySQL.Open();
                    try
                    {
                        MySqlDataAdapter da = new MySqlDataAdapter(cmd_MySQL);
                        // Fill leaves the result in ds.Tables[0], which holds the column schema
                        // even when no row matches.
                        da.Fill(ds);
                        dt_Nota = ds.Tables[0];
                    }
                    finally
                    {
                        // Closes the MySQL connection even when Fill throws, before the outer
                        // catch turns the exception into the error list.
                        Conn_MySQL.Close();
                    }
                }
                else
                {
                    //' executa a cláusula SELECT no banco de dados(ADO.NET)    
                    cmd_SqlServer.CommandText = strInstrucao;
                    cmd_SqlServer.Connection = Conn_SqlServer;
                    Conn_SqlServer.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd_SqlServer);
                    da.Fill(ds);
                    dt_Nota = ds.Tables[0];
                    Conn_SqlServer.Close();
                }

                List<string> desconsiderados = new List<string>();

                // ToString on a DBNull column gives an empty string, so a null field still takes
                // its slot and the seven-per-row layout holds.
                foreach (DataRow myDataRow in dt_Nota.Rows)
                {
                    desconsiderados.Add(myDataRow["codigo"].ToString());
                    desconsiderados.Add(myDataRow["codigogerado"].ToString());
                    desconsiderados.Add(myDataRow["data"].ToString());
                    desconsiderados.Add(myDataRow["hora"].ToString());
                    desconsiderados.Add(myDataRow["codigofuncionario"].ToString());
                    desconsiderados.Add(myDataRow["motivo"].ToString());
                    desconsiderados.Add(myDataRow["origem"].ToString());
                }

                return desconsiderados;

            }
            catch (Exception ex)
            {
                return new List<string>() { "ERRO", ex.Message };
            }

#pragma warning restore CS0168 // A variável está declarada, mas nunca é usada
#pragma warning restore IDE0059 // Unnecessary assignment of a value
        }
        #endregion ***RETORNA LISTA DE DADOSDESCONSIDERADO EM UMA DATA***

        #region *** RETORNA LISTA DE DADOSDESCONSIDERADO EM UMA DATA POR FUNCIONARIO ***
        /// <summary>
        /// Returns one employee's rows on one date as ItemDesconsiderado objects, with datahora
        /// built from the data and hora texts. When Premium is off the local store answers through
        /// FuncoesDataBaseOffline, and strConexao and tipobase go unused. Any exception, including
        /// one row that fails to convert, makes the whole call return null rather than a partial
        /// list.
        /// </summary>
        public List<ItemDesconsiderado> Retornalistadesconsideradosnadatafuncionario(int codigofuncionario, DateTime dataconsulta, int tipobase, string strConexao)
        {

            try
            {
                // Checked first so offline callers never build server connections.
                if (!App.Globais.Premium)
                {
                    return FuncoesDataBaseOffline.RetornaListaDesconsideradosnaData_OFFLINE(codigofuncionario, dataconsulta, App.Globais.ConexaoClienteCNPJ);
                }

                SqlConnection Conn_SqlServer = new SqlConnection(strConexao);
                SqlCommand cmd_SqlServer = new SqlCommand(strInstrucao, Conn_SqlServer);
                MySqlConnection Conn_MySQL = new MySqlConnection(strConexao);
                MySqlCommand cmd_MySQL = new MySqlCommand(strInstrucao, Conn_MySQL);
                DataTable dt_Nota;
                DataSet ds = new DataSet();


                // Same dd/MM/yyyy text form as the stored data column.
                string datainicial = (dataconsulta.ToString("dd/MM/yyyy"));


                strInstrucao = "SELECT * FROM desconsiderados where data ='" +
                                datainicial + "' AND codigofuncionario ='" + codigofuncionario + "'";
         

                if (tipobase == 2)
                {
                    // Reassigned because cmd_MySQL was created before this method wrote
                    // strInstrucao.
                    cmd_MySQL.CommandText = strInstrucao;
                    cmd_MySQL.Connection = Conn_MySQL;
                    Conn_MySQL.Open();
                    try
                    {
                        MySqlDataAdapter da = new MySqlDataAdapter(cmd_MySQL);
                        da.Fill(ds);
                        dt_Nota = ds.Tables[0];
                    }
                    finally
                    {
                        Conn_MySQL.Close();
                    }
                }
                else
                {
                    //' executa a cláusula SELECT no banco de dados(ADO.NET)    
                    cmd_SqlServer.CommandText = strInstrucao;
                    cmd_SqlServer.Connection = Conn_SqlServer;
                    Conn_SqlServer.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd_SqlServer);
                    da.Fill(ds);
                    dt_Nota = ds.Tables[0];
                    Conn_SqlServer.Close();
                }

                List<ItemDesconsiderado> desconsiderados = new List<ItemDesconsiderado>();

                // Each row becomes one item; column names must match the table exactly or the
                // indexer throws and the call returns null.
                foreach (DataRow myDataRow in dt_Nota.Rows)
                {
                    ItemDesconsiderado desconsiderado = new ItemDesconsiderado();
                    // Convert.ToInt32 on the text throws for an empty or non-numeric codigo,
                    // codigofuncionario or origem, which sends the call to the catch.
                    desconsiderado.codigo = Convert.ToInt32(myDataRow["codigo"].ToString());
                    desconsiderado.codigogerado = myDataRow["codigogerado"].ToString();
                    desconsiderado.data = myDataRow["data"].ToString();
                    desconsiderado.hora = myDataRow["hora"].ToString();
                    desconsiderado.codigofuncionario = Convert.ToInt32(myDataRow["codigofuncionario"].ToString());
                    desconsiderado.motivo = myDataRow["motivo"].ToString();
                    desconsiderado.origem = Convert.ToInt32(myDataRow["origem"].ToString());
                    // Appending ":00" turns the stored HH:mm into HH:mm:ss so the text fits the
                    // exact pattern. For example, hora 08:30 becomes 08:30:00 after the date and a
                    // space. A hora already carrying seconds, or a date not in dd/MM/yyyy, makes
                    // ParseExact throw.
                    String datastr = desconsiderado.data + " " + desconsiderado.hora + ":00";
                    // InvariantCulture keeps the parse independent of the device's regional
                    // settings.
                    desconsiderado.datahora = DateTime.ParseExact(datastr, "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);


                    desconsiderados.Add(desconsiderado);
                }

                return desconsiderados;

            }

            catch (Exception ex)
            {
                List<string> listaerro = new List<string>();
                listaerro.Add("ERRO");
                listaerro.Add(ex.Message);
                // Failure is signalled by null, so callers tell an error from an empty day by null
                // versus an empty list.
                return null;
            }


        }
        #endregion

        #region *** RETORNA LISTA DE DADOSDESCONSIDERADO EM UM PERIODO POR FUNCIONARIO ***
        /// <summary>
        /// Returns rows whose date lies between datainicio and datafim inclusive, for one employee
        /// when codigofuncionario is above zero or for everyone when it is zero or negative. Unlike
        /// the single-date readers it compares real dates, not text. Rows whose date and hour do
        /// not parse are skipped instead of failing the whole call.
        /// </summary>
        public List<ItemDesconsiderado> Retornalistadesconsideradosnoperiodo(int codigofuncionario, DateTime datainicio, DateTime datafim, int tipobase, string strConexao)
        {
            if (!App.Globais.Premium)
            {
                // The offline store is read for the whole period and filtered in memory by the
                // same rule as the server query: a codigofuncionario of 0 or less keeps all rows.
                // The ?. leaves a null offline result as null, and since this call sits outside
                // the try its exceptions reach the caller.
                return FuncoesDataBaseOffline.RetornaListaDesconsideradosnoPeriodo(datainicio, datafim, App.Globais.ConexaoClienteCNPJ)?.FindAll(d => codigofuncionario <= 0 || d.codigofuncionario == codigofuncionario);
            }

            try
            {
                strInstrucao = "SELECT * FROM desconsiderados ";
                // the dd/MM/yyyy text as a date: STR_TO_DATE on MySQL, CONVERT style 103 on SQL Server
                string Data(string texto) => tipobase == 2 ? "STR_TO_DATE(" + texto + ", '%d/%m/%Y')" : "CONVERT(date, " + texto + ", 103)";

                // With tipobase 2 and employee 7 the text becomes a WHERE on codigofuncionario '7'
                // followed by two AND tests of STR_TO_DATE(data, '%d/%m/%Y') against the converted
                // start and end dates. Equal start and end dates therefore select that single day.
                if (codigofuncionario > 0)
                {
                    strInstrucao = strInstrucao + " WHERE codigofuncionario ='" + codigofuncionario + "' ";

                    // Both sides are converted because, compared as dd/MM/yyyy text, the day would
                    // sort first, so the 15th of one month would come after the 1st of the next.
                    strInstrucao = strInstrucao + " AND " + Data("data") + " >= " + Data("'" + datainicio.ToString("dd/MM/yyyy") + "'");
                    strInstrucao = strInstrucao + " AND " + Data("data") + " <= " + Data("'" + datafim.ToString("dd/MM/yyyy") + "'");
                }
                else
                {

                    // Without an employee filter the first date test opens the WHERE clause
                    // instead of following it with AND.
                    strInstrucao = strInstrucao + "  WHERE " + Data("data") + " >= " + Data("'" + datainicio.ToString("dd/MM/yyyy") + "'");
                    strInstrucao = strInstrucao + " AND " + Data("data") + " <= " + Data("'" + datafim.ToString("dd/MM/yyyy") + "'");

                }


                // Created before the query so the loop only appends; rows that fail to parse are
                // simply absent.
                List<ItemDesconsiderado> desconsideradoslista = new List<ItemDesconsiderado>();

                 // strInstrucao is already final here, so these commands start with the right
                 // text; the CommandText assignments below repeat it.
                 SqlConnection Conn_SqlServer = new SqlConnection(strConexao);
                 SqlCommand cmd_SqlServer = new SqlCommand(strInstrucao, Conn_SqlServer);
                 MySqlConnection Conn_MySQL = new MySqlConnection(strConexao);
                 MySqlCommand cmd_MySQL = new MySqlCommand(strInstrucao, Conn_MySQL);
                DataTable dt_Nota;
                DataSet ds = new DataSet();


                if (tipobase == 2)
                {
                    cmd_MySQL.CommandText = strInstrucao;
                    cmd_MySQL.Connection = Conn_MySQL;
                    Conn_MySQL.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd_MySQL);
                    da.Fill(ds);
                    dt_Nota = ds.Tables[0];
                    Conn_MySQL.Close();
                }
                else
                {
                    //' executa a cláusula SELECT no banco de dados(ADO.NET)    
                    cmd_SqlServer.CommandText = strInstrucao;
                    cmd_SqlServer.Connection = Conn_SqlServer;
                    Conn_SqlServer.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd_SqlServer);
                    da.Fill(ds);
                    dt_Nota = ds.Tables[0];
                    Conn_SqlServer.Close();
                }


                
                foreach (DataRow myDataRow in dt_Nota.Rows)
                {
                    ItemDesconsiderado desconsiderado = new ItemDesconsiderado();
                    // The integer conversions sit outside the inner try, so a bad codigo,
                    // codigofuncionario or origem still fails the whole call with null.
                    desconsiderado.codigo = Convert.ToInt32(myDataRow["codigo"].ToString());
                    desconsiderado.codigogerado = myDataRow["codigogerado"].ToString();
                    desconsiderado.data = myDataRow["data"].ToString();
                    desconsiderado.hora = myDataRow["hora"].ToString();
                    desconsiderado.codigofuncionario = Convert.ToInt32(myDataRow["codigofuncionario"].ToString());
                    desconsiderado.motivo = myDataRow["motivo"].ToString();
                    desconsiderado.origem = Convert.ToInt32(myDataRow["origem"].ToString());

                    try
                    {

                        // Same dd/MM/yyyy HH:mm:ss pattern as the single-date reader, but null is
                        // passed as provider, so the current culture is used.
                        DateTime pontodatahora = DateTime.ParseExact(desconsiderado.data + " " + desconsiderado.hora + ":00", "dd/MM/yyyy HH:mm:ss", null);

                        desconsiderado.datahora = pontodatahora;

                        // Added only after the parse succeeds, so every returned item has a valid
                        // datahora.
                        desconsideradoslista.Add(desconsiderado);
                    }
                    catch (Exception ex)
                    {
                        // A row whose date or hour fails to parse is dropped, and the loop moves
                        // on to the next row.
                        String msgex = ex.Message;
                    }
                }
                return desconsideradoslista;
            }

            catch (Exception ex)
            {
                List<string> listaerro = new List<string>();
                listaerro.Add("ERRO");
                listaerro.Add(ex.Message);
                return null;
            }
        }
        #endregion

        #region *** RETORNA LISTA DE DADOSDESCONSIDERADO POR FUNCIONARIO ***
        /// <summary>
        /// Returns all rows of one employee regardless of date. There is no Premium check, so it
        /// always queries the server named by strConexao, and any failure returns null.
        /// </summary>
        public List<ItemDesconsiderado> Retornalistadesconsideradosporfuncionario(int codigofuncionario, int tipobase, string strConexao)
        {

            try
            {
                 strInstrucao = "SELECT * FROM desconsiderados where codigofuncionario ='" + codigofuncionario + "'";
              

               SqlConnection Conn_SqlServer = new SqlConnection(strConexao);
               SqlCommand cmd_SqlServer = new SqlCommand(strInstrucao, Conn_SqlServer);
               MySqlConnection Conn_MySQL = new MySqlConnection(strConexao);
               MySqlCommand cmd_MySQL = new MySqlCommand(strInstrucao, Conn_MySQL);
                DataTable dt_Nota;
                DataSet ds = new DataSet();


                if (tipobase == 2)
                {
                    cmd_MySQL.CommandText = strInstrucao;
                    cmd_MySQL.Connection = Conn_MySQL;
                    Conn_MySQL.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd_MySQL);
                    da.Fill(ds);
                    dt_Nota = ds.Tables[0];
                    Conn_MySQL.Close();
                }
                else
                {
                    //' executa a cláusula SELECT no banco de dados(ADO.NET)    
                    cmd_SqlServer.CommandText = strInstrucao;
                    cmd_SqlServer.Connection = Conn_SqlServer;
                    Conn_SqlServer.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd_SqlServer);
                    da.Fill(ds);
                    dt_Nota = ds.Tables[0];
                    Conn_SqlServer.Close();
                }

                // Empty when the employee has no rows, which callers can tell apart from the null
                // returned on failure.
                List<ItemDesconsiderado> desconsiderados = new List<ItemDesconsiderado>();

                foreach (DataRow myDataRow in dt_Nota.Rows)
                {
                    ItemDesconsiderado desconsiderado = new ItemDesconsiderado();
                    desconsiderado.codigo = Convert.ToInt32(myDataRow["codigo"].ToString());
                    desconsiderado.codigogerado = myDataRow["codigogerado"].ToString();
                    desconsiderado.data = myDataRow["data"].ToString();
                    desconsiderado.hora = myDataRow["hora"].ToString();
                    desconsiderado.codigofuncionario = Convert.ToInt32(myDataRow["codigofuncionario"].ToString());
                    desconsiderado.motivo = myDataRow["motivo"].ToString();
                    desconsiderado.origem = Convert.ToInt32(myDataRow["origem"].ToString());
                    String datastr = desconsiderado.data + " " + desconsiderado.hora + ":00";
                    // Convert.ToDateTime reads the text with the current culture, unlike the other
                    // typed readers. How the dd/MM/yyyy value is read therefore depends on that
                    // culture's date order, and a text it cannot read throws and makes the call
                    // return null.
                    desconsiderado.datahora = Convert.ToDateTime(datastr);


                    desconsiderados.Add(desconsiderado);
                }

                return desconsiderados;

            }

            catch (Exception ex)
            {
                List<string> listaerro = new List<string>();
                listaerro.Add("ERRO");
                listaerro.Add(ex.Message);
                return null;
            }


        }
        #endregion

        #region *** LISTA DADOS DO DESCONSIDERADO POR CODIGO ***
        /// <summary>
        /// Looks up one row by codigo through a bound parameter and returns its seven fields as
        /// strings, in the same order as Retornalistadesconsideradosnadata. No match gives
        /// "NAOENCONTRADO" followed by the requested code, and an exception gives "ERRO" followed
        /// by the message, so callers check the first entry.
        /// </summary>
        public List<string> Retornadadosdesconsiderado(string codigodesconsiderado, int tipobase, string strConexao)
        {
#pragma warning disable IDE0059 // Unnecessary assignment of a value
#pragma warning disable CS0168 // A variável está declarada, mas nunca é usada
            try
            {
                SqlConnection Conn_SqlServer = new SqlConnection(strConexao);
                SqlCommand cmd_SqlServer = new SqlCommand(strInstrucao, Conn_SqlServer);
                MySqlConnection Conn_MySQL = new MySqlConnection(strConexao);
                MySqlCommand cmd_MySQL = new MySqlCommand(strInstrucao, Conn_MySQL);
                DataTable dt_Nota;
                DataSet ds = new DataSet();

                strInstrucao = "SELECT * FROM desconsiderados where codigo = @codigo";

                if (tipobase == 2)
                {
                    cmd_MySQL.CommandText = strInstrucao;
                    cmd_MySQL.Connection = Conn_MySQL;
                    // The code is bound as a string parameter. The MySQL branch passes it as
                    // given, while the SQL Server branch maps a null code to DBNull.Value.
                    cmd_MySQL.Parameters.AddWithValue("@codigo", codigodesconsiderado);
                    Conn_MySQL.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd_MySQL);
                    da.Fill(ds);
                    dt_Nota = ds.Tables[0];
                    Conn_MySQL.Close();
                }
                else
                {
                    //' executa a cláusula SELECT no banco de dados(ADO.NET)    
                    cmd_SqlServer.CommandText = strInstrucao;
                    cmd_SqlServer.Connection = Conn_SqlServer;
                    cmd_SqlServer.Parameters.AddWithValue("@codigo", (object)codigodesconsiderado ?? DBNull.Value);
                    Conn_SqlServer.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd_SqlServer);
                    da.Fill(ds);
                    dt_Nota = ds.Tables[0];
                    Conn_SqlServer.Close();
                }
                List<string> desconsiderado = new List<string>();

                foreach (DataRow myDataRow in dt_Nota.Rows)
                {
                    desconsiderado.Add(myDataRow["codigo"].ToString());
                    desconsiderado.Add(myDataRow["codigogerado"].ToString());
                    desconsiderado.Add(myDataRow["data"].ToString());
                    desconsiderado.Add(myDataRow["hora"].ToString());
                    desconsiderado.Add(myDataRow["codigofuncionario"].ToString());
                    desconsiderado.Add(myDataRow["motivo"].ToString());
                    desconsiderado.Add(myDataRow["origem"].ToString());

                    // Returning inside the loop means only the first matching row is reported,
                    // even if several rows share the code.
                    return desconsiderado;
                }
                // Reached only when no row has that code.
                return new List<string>() { "NAOENCONTRADO", codigodesconsiderado };

            }
            catch (Exception ex)
            {
                return new List<string>() { "ERRO", ex.Message };
            }
#pragma warning restore CS0168 // A variável está declarada, mas nunca é usada
#pragma warning restore IDE0059 // Unnecessary assignment of a value

        }
        #endregion
        #endregion

        #region MÉTODOS DE ATUALIZAÇÃO DA CLASSE
        #region *** ATUALIZA DADOS DO DESCONSIDERADO ***
        /// <summary>
        /// Rewrites every column except codigo on the row whose codigo matches the item, binding
        /// each value as a parameter. It returns "1" on success or "ERRO: Atualizando
        /// Desconsiderado: " followed by the exception message. The result is "1" even when no row
        /// has that codigo, since the affected-row count from ExecuteNonQuery is not checked, and
        /// with no Premium check it always writes to the server.
        /// </summary>
        public string Atualizardesconsiderado(ItemDesconsiderado desconsiderados, int tipobase, string strConexao)
        {

            SqlConnection Conn_SqlServer = new SqlConnection(strConexao);
            SqlCommand cmd_SqlServer = new SqlCommand(strInstrucao, Conn_SqlServer);
            MySqlConnection Conn_MySQL = new MySqlConnection(strConexao);
            MySqlCommand cmd_MySQL = new MySqlCommand(strInstrucao, Conn_MySQL);

             // Set after the commands are created, hence the CommandText assignments in each
             // branch.
             strInstrucao = "UPDATE desconsiderados SET codigogerado = @codigogerado , " +
                                                            "data = @data , hora = @hora , " +
                                                            "codigofuncionario = @codigofuncionario , " +
                                                            "motivo = @motivo, origem = @origem " +
                                                            " Where codigo = @codigo";



            try
            {
                if (tipobase == 2)
                {

                    //'Código utiliows MySQL
                    cmd_MySQL.CommandText = strInstrucao;
                    cmd_MySQL.Connection = Conn_MySQL;
                    // data and hora go in as whatever text the item holds; the readers in this
                    // class parse them as dd/MM/yyyy and HH:mm, so items written in another form
                    // fail to load later.
                    cmd_MySQL.Parameters.AddWithValue("@codigo", desconsiderados.codigo);
                    cmd_MySQL.Parameters.AddWithValue("@codigogerado", desconsiderados.codigogerado);
                    cmd_MySQL.Parameters.AddWithValue("@data", desconsiderados.data);
                    cmd_MySQL.Parameters.AddWithValue("@hora", desconsiderados.hora);
                    cmd_MySQL.Parameters.AddWithValue("@codigofuncionario", desconsiderados.codigofuncionario);
                    cmd_MySQL.Parameters.AddWithValue("@motivo", desconsiderados.motivo);
                    cmd_MySQL.Parameters.AddWithValue("@origem", desconsiderados.origem);
                    Conn_MySQL.Open();
                    cmd_MySQL.ExecuteNonQuery();
                    Conn_MySQL.Close();
                    return "1";
                }
                else
                {
                    //'Código utiliows SQLServer
                    cmd_SqlServer.CommandText = strInstrucao;
                    cmd_SqlServer.Connection = Conn_SqlServer;
                    cmd_SqlServer.Parameters.AddWithValue("@codigo", desconsiderados.codigo);
                    cmd_SqlServer.Parameters.AddWithValue("@codigogerado", desconsiderados.codigogerado);
                    cmd_SqlServer.Parameters.AddWithValue("@data", desconsiderados.data);
                    cmd_SqlServer.Parameters.AddWithValue("@hora", desconsiderados.hora);
                    cmd_SqlServer.Parameters.AddWithValue("@codigofuncionario", desconsiderados.codigofuncionario);
                    cmd_SqlServer.Parameters.AddWithValue("@motivo", desconsiderados.motivo);
                    cmd_SqlServer.Parameters.AddWithValue("@origem", desconsiderados.origem);
                    Conn_SqlServer.Open();
                    cmd_SqlServer.ExecuteNonQuery();
                    Conn_SqlServer.Close();
                    return "1";
                }


            }
            catch (Exception ex)
            {
                // Both connections are closed because the branch that failed is not tracked here;
                // closing the one that was never opened has no effect.
                string msgerro = ex.Message;
                Conn_MySQL.Close();
                Conn_SqlServer.Close();
                return "ERRO: Atualizando Desconsiderado: " + msgerro;
            }
        }
        #endregion
        #endregion

        #region MÉTODOS DE EXCLUSÃO DA CLASSE

        #region *** EXCLUINDO DESCONSIDERADO ***
        /// <summary>
        /// Deletes the row with the given codigo and returns true when the statement runs without
        /// an exception, whether or not a row was removed; any failure returns false. Offline, the
        /// call goes to FuncoesDataBaseOffline.ExcluirPorCodigo_OFFLINE with the name
        /// "ItemDesconsiderado", and its result is returned as is.
        /// </summary>
        public Boolean Excluirdesconsiderado(int codigo, int tipobase, string strConexao)
        {
            if (!App.Globais.Premium)
            {
                return FuncoesDataBaseOffline.ExcluirPorCodigo_OFFLINE("ItemDesconsiderado", codigo, App.Globais.ConexaoClienteCNPJ);
            }

            SqlConnection Conn_SqlServer = new SqlConnection(strConexao);
            SqlCommand cmd_SqlServer = new SqlCommand(strInstrucao, Conn_SqlServer);
            MySqlConnection Conn_MySQL = new MySqlConnection(strConexao);
            MySqlCommand cmd_MySQL = new MySqlCommand(strInstrucao, Conn_MySQL);

             strInstrucao = "DELETE FROM desconsiderados WHERE codigo = @codigo";

            try
            {
                if (tipobase == 2)
                {
                    //'Código utiliows MySQL
                    cmd_MySQL.CommandText = strInstrucao;
                    cmd_MySQL.Connection = Conn_MySQL;
                    // codigo is bound as an integer parameter in both branches.
                    cmd_MySQL.Parameters.AddWithValue("@codigo", codigo);
                    Conn_MySQL.Open();
                    cmd_MySQL.ExecuteNonQuery();
                    Conn_MySQL.Close();
                }
                else
                {
                    //'Código utiliows SQLServer
                    cmd_SqlServer.CommandText = strInstrucao;
                    cmd_SqlServer.Connection = Conn_SqlServer;
                    cmd_SqlServer.Parameters.AddWithValue("@codigo", codigo);
                    Conn_SqlServer.Open();
                    cmd_SqlServer.ExecuteNonQuery();
                    Conn_SqlServer.Close();

                }
                return true;
            }

            catch (Exception)
            {
                return false;
            }

        }
        #endregion

        #endregion

        #region MÉTODOS DE GRAVAÇÃO DE DADOS DA CLASSE
        #region *** GRAVA DESCONSIDERADO ***
        /// <summary>
        /// Inserts a new row from the item and returns "1" on success or "ERRO: Não foi possível
        /// SALVAR desconsiderado! " followed by the message. Offline, the new codigo is the highest
        /// local codigo plus one, for example 42 when the highest is 41. It overwrites whatever
        /// codigo the item carried, and the offline writer's result is returned.
        /// </summary>
        public string Gravardesconsiderado(ItemDesconsiderado desconsiderados, int tipobase, string strConexao)
        {

            if (!App.Globais.Premium)
            {

                int maiorcodigorelacao = FuncoesDataBaseOffline.RetornaMaiorCodigo_PontoDesconsiderado_Local(App.Globais.ConexaoClienteCNPJ);

                maiorcodigorelacao++;

                desconsiderados.codigo = maiorcodigorelacao;
                return FuncoesDataBaseOffline.GravarPontoDesconsiderado_OFFLINE(desconsiderados, App.Globais.ConexaoClienteCNPJ);
            }

            SqlConnection Conn_SqlServer = new SqlConnection(strConexao);
            SqlCommand cmd_SqlServer = new SqlCommand(strInstrucao, Conn_SqlServer);
            MySqlConnection Conn_MySQL = new MySqlConnection(strConexao);
            MySqlCommand cmd_MySQL = new MySqlCommand(strInstrucao, Conn_MySQL);


            try
            {

                 // The MySQL branch runs this text. The SQL Server branch sets its own CommandText
                 // below, so after a SQL Server insert strInstrucao still holds this form.
                 strInstrucao = "INSERT INTO desconsiderados VALUES(codigo, @codigogerado, @data, @hora , @codigofuncionario, @motivo, @origem)";

                if (tipobase == 2)
                {

                    //'Código utiliows MySQL
                    cmd_MySQL.CommandText = strInstrucao;
                    cmd_MySQL.Connection = Conn_MySQL;
                    cmd_MySQL.Parameters.AddWithValue("@codigogerado", desconsiderados.codigogerado);
                    cmd_MySQL.Parameters.AddWithValue("@data", desconsiderados.data);
                    cmd_MySQL.Parameters.AddWithValue("@hora", desconsiderados.hora);
                    cmd_MySQL.Parameters.AddWithValue("@codigofuncionario", desconsiderados.codigofuncionario);
                    cmd_MySQL.Parameters.AddWithValue("@motivo", desconsiderados.motivo);
                    cmd_MySQL.Parameters.AddWithValue("@origem", desconsiderados.origem);
                    Conn_MySQL.Open();
                    cmd_MySQL.ExecuteNonQuery();
                    Conn_MySQL.Close();
                    return "1";


                }
                else
                {
                    //'Código utiliows SQLServer
                    cmd_SqlServer.CommandText = "INSERT INTO desconsiderados (codigogerado, data, hora, codigofuncionario, motivo, origem) VALUES(@codigogerado, @data, @hora , @codigofuncionario, @motivo, @origem)";
                    cmd_SqlServer.Connection = Conn_SqlServer;
                    cmd_SqlServer.Parameters.AddWithValue("@codigogerado", desconsiderados.codigogerado);
                    cmd_SqlServer.Parameters.AddWithValue("@data", desconsiderados.data);
                    cmd_SqlServer.Parameters.AddWithValue("@hora", desconsiderados.hora);
                    cmd_SqlServer.Parameters.AddWithValue("@codigofuncionario", desconsiderados.codigofuncionario);
                    cmd_SqlServer.Parameters.AddWithValue("@motivo", desconsiderados.motivo);
                    cmd_SqlServer.Parameters.AddWithValue("@origem", desconsiderados.origem);

                    Conn_SqlServer.Open();
                    cmd_SqlServer.ExecuteNonQuery();
                    Conn_SqlServer.Close();
                    return "1";

                }
            }
            catch (Exception ex)
            {
                // Closes both connections for the same reason as in Atualizardesconsiderado.
                string msgerro = ex.Message;
                Conn_MySQL.Close();
                Conn_SqlServer.Close();
                return "ERRO: Não foi possível SALVAR desconsiderado! " + msgerro;
            }

        }
        #endregion
        #endregion

        #region MÉTODO PARA RETORNAR MAIOR VALOR
        #region *** RETORNA MAIOR CODIGO DE DESCONSIDERADOS ***
        /// <summary>
        /// Returns the highest codigo in the table, 0 when the table is empty, -2 when the query
        /// yields no row and -1 on any exception, so any negative result means no usable value.
        /// Offline, the local highest codigo from FuncoesDataBaseOffline is returned instead.
        /// </summary>
        public int RetornaMaiorcodigoCadastradodesconsiderados(int tipobase, string strConexao)
        {

            if (!App.Globais.Premium)
            {

                return FuncoesDataBaseOffline.RetornaMaiorCodigo_PontoDesconsiderado_Local(App.Globais.ConexaoClienteCNPJ);

            }

            DataTable dt_Nota;
            DataSet ds = new DataSet();
            SqlConnection Conn_SqlServer = new SqlConnection(strConexao);
            SqlCommand cmd_SqlServer = new SqlCommand(strInstrucao, Conn_SqlServer);
            MySqlConnection Conn_MySQL = new MySqlConnection(strConexao);
            MySqlCommand cmd_MySQL = new MySqlCommand(strInstrucao, Conn_MySQL);

            try
            {
                // max over an empty table still returns one row, holding a null.
                strInstrucao = "SELECT max(codigo) FROM desconsiderados";
               
                if (tipobase == 2)
                {
                    cmd_MySQL.CommandText = strInstrucao;
                    cmd_MySQL.Connection = Conn_MySQL;
                    Conn_MySQL.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd_MySQL);
                    da.Fill(ds);
                    dt_Nota = ds.Tables[0];
                    Conn_MySQL.Close();
                }
                else
                {
                    //' executa a cláusula SELECT no banco de dados(ADO.NET)    
                    cmd_SqlServer.CommandText = strInstrucao;
                    cmd_SqlServer.Connection = Conn_SqlServer;
                    Conn_SqlServer.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd_SqlServer);
                    da.Fill(ds);
                    dt_Nota = ds.Tables[0];
                    Conn_SqlServer.Close();
                }

                foreach (DataRow myDataRow in dt_Nota.Rows)
                {
                    // That null reads as an empty string through ToString, so an empty table gives
                    // 0. With codes 3, 7 and 12 the row holds 12.
                    if (myDataRow[0].ToString() == "")
                    {
                        return 0;
                    }
                    else
                    {

                        return Convert.ToInt32(myDataRow[0].ToString());
                    }
                }
                // Reached only if the result has no rows at all.
                return -2;
            }
            catch (Exception)
            {
                return -1;
            }
        }
        #endregion
        #endregion

        #region *** MÉTODO QUE VERIFICA SE O CODIGO DO DESCONSIDERADO EXISTE ***

        /// <summary>
        /// Reports whether a row with the given codigo exists: "1" when at least one row matches,
        /// "0" when none does, and "ERRO: " followed by the message on failure. There is no Premium
        /// check.
        /// </summary>
        public string Verificasecodigodesconsideradosexiste(string codigodesconsiderados, int tipobase, string strConexao)
        {
            DataTable dt_Nota;
            DataSet ds = new DataSet();
            SqlConnection Conn_SqlServer = new SqlConnection(strConexao);
            SqlCommand cmd_SqlServer = new SqlCommand(strInstrucao, Conn_SqlServer);
            MySqlConnection Conn_MySQL = new MySqlConnection(strConexao);
            MySqlCommand cmd_MySQL = new MySqlCommand(strInstrucao, Conn_MySQL);



            try
            {
                strInstrucao = "SELECT * FROM desconsiderados where codigo = @codigo";

                if (tipobase == 2)
                {
                    cmd_MySQL.CommandText = strInstrucao;
                    cmd_MySQL.Connection = Conn_MySQL;
                    cmd_MySQL.Parameters.AddWithValue("@codigo", codigodesconsiderados);
                    Conn_MySQL.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd_MySQL);
                    da.Fill(ds);
                    dt_Nota = ds.Tables[0];
                    Conn_MySQL.Close();
                }
                else
                {
                    //' executa a cláusula SELECT no banco de dados(ADO.NET)    
                    cmd_SqlServer.CommandText = strInstrucao;
                    cmd_SqlServer.Connection = Conn_SqlServer;
                    cmd_SqlServer.Parameters.AddWithValue("@codigo", (object)codigodesconsiderados ?? DBNull.Value);
                    Conn_SqlServer.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd_SqlServer);
                    da.Fill(ds);
                    dt_Nota = ds.Tables[0];
                    Conn_SqlServer.Close();
                }

                // Only the row count matters; the selected columns are not read.
                if (dt_Nota.Rows.Count == 0)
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
                string msgerro = ex.Message;
                return "ERRO: " + msgerro;
            }

        }
        #endregion


        #region *** MÉTODO PARA GRAVAR DESCONSIDERADO ***
        /// <summary>
        /// Builds an ItemDesconsiderado from loose values and saves it. A tipo of 0 updates the row
        /// with the given codigo through Atualizardesconsiderado; any other tipo inserts through
        /// Gravardesconsiderado. The result is true only when the returned text parses as an
        /// integer: online that is the "1" success code, while their "ERRO: ..." texts give false.
        /// </summary>
        public Boolean GravarPontodesconsiderado(int tipo, string data, string hora, int codigo, int codigofuncionario, string motivo, int origem, int tipobase, string Strconexao)
        {
            // A separate instance runs the save, so it uses its own strInstrucao and leaves this
            // instance's field unchanged.
            DadosDesconsiderados baseDadosdesconsiderados = new DadosDesconsiderados();
            ItemDesconsiderado desconsiderados = new ItemDesconsiderado();

            // An empty or all-blank data is replaced by the current date, and hora by the current
            // time, both in the formats the readers parse. A blank data with a given hora still
            // has that hora replaced.
            if (data.Trim() == "")
            {

                data = DateTime.Now.ToString("dd/MM/yyyy");
                hora = DateTime.Now.ToString("HH:mm");
            }

            // Dots become slashes, so a date typed as dd.MM.yyyy is stored as dd/MM/yyyy and
            // matches the readers' text filters.
            data = data.Replace(".", "/");

            desconsiderados.codigo = codigo;
            desconsiderados.codigofuncionario = codigofuncionario;
            desconsiderados.data = data;
            desconsiderados.hora = hora;
            desconsiderados.motivo = motivo;
            desconsiderados.origem = origem;
            // The generated code joins date, hour and employee code with no separator. For
            // example, hora 08:30 and employee 42 give the date text followed by 08:3042.
            desconsiderados.codigogerado = data + hora + codigofuncionario;


            //Gravar desconsiderado
            if (tipo == 0)
            {
                // atualizar desconsiderado
                return int.TryParse(baseDadosdesconsiderados.Atualizardesconsiderado(desconsiderados, tipobase, Strconexao), out _);
            }
            else
            {

                // Offline, Gravardesconsiderado replaces the codigo passed here with the next
                // local one; online the SQL Server insert does not send it.
                return int.TryParse(baseDadosdesconsiderados.Gravardesconsiderado(desconsiderados, tipobase, Strconexao), out _);
            }
        }

        #endregion

        #region *** MÉTODO PARA RETORNAR QUANTIDADE DE REGISTROS NA TABELA ***
        /// <summary>
        /// Returns the table's row count as text, or "ERRO" when the query fails or yields no row.
        /// There is no Premium check.
        /// </summary>
        public string Retornatotalderegistrosdatabeladesconsiderados(int tipobase, string Strconexao)
        {

            DataTable dt_Nota;
            DataSet ds = new DataSet();
            SqlConnection Conn_SqlServer = new SqlConnection(Strconexao);
            SqlCommand cmd_SqlServer = new SqlCommand(strInstrucao, Conn_SqlServer);
            MySqlConnection Conn_MySQL = new MySqlConnection(Strconexao);
            MySqlCommand cmd_MySQL = new MySqlCommand(strInstrucao, Conn_MySQL);

            try
            {
                strInstrucao = "SELECT COUNT(*) FROM desconsiderados";

               
                if (tipobase == 2)
                {
                    cmd_MySQL.CommandText = strInstrucao;
                    cmd_MySQL.Connection = Conn_MySQL;
                    Conn_MySQL.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd_MySQL);
                    da.Fill(ds);
                    dt_Nota = ds.Tables[0];
                    Conn_MySQL.Close();
                }
                else
                {
                    //' executa a cláusula SELECT no banco de dados(ADO.NET)    
                    cmd_SqlServer.CommandText = strInstrucao;
                    cmd_SqlServer.Connection = Conn_SqlServer;
                    Conn_SqlServer.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd_SqlServer);
                    da.Fill(ds);
                    dt_Nota = ds.Tables[0];
                    Conn_SqlServer.Close();
                }


                foreach (DataRow myDataRow in dt_Nota.Rows)
                {
                    // COUNT(*) yields exactly one row, so the first row's first column is the
                    // whole answer, for example "0" for an empty table.
                    return myDataRow[0].ToString();
                }
                return "ERRO";
            }
            catch (Exception)
            {
                return "ERRO";
            }
        }
        #endregion

        #region *** MÉTODO PARA VERIFICAR SE A DATA E HORA FORAM DESCONSIDERADOS***
        /// <summary>
        /// Tells whether an employee has a row at the exact date and minute of dataehora. Seconds
        /// are dropped because the hour is formatted as HH:mm, so 08:30:45 matches a stored 08:30.
        /// Any exception yields false, the same answer as no match, and offline the check is
        /// answered by FuncoesDataBaseOffline.
        /// </summary>
        public Boolean Verificasedataehoraforamdesconsiderados(int codigofuncionario, DateTime dataehora, int tipobase, string strConexao)
        {

            if (!App.Globais.Premium)
            {

                return FuncoesDataBaseOffline.VerificaseDataeHoraforamDesconsiderados_OFFLINE(codigofuncionario, dataehora, App.Globais.ConexaoClienteCNPJ);
            }

            DataTable dt_Nota;
            DataSet ds = new DataSet();
            SqlConnection Conn_SqlServer = new SqlConnection(strConexao);
            SqlCommand cmd_SqlServer = new SqlCommand(strInstrucao, Conn_SqlServer);
            MySqlConnection Conn_MySQL = new MySqlConnection(strConexao);
            MySqlCommand cmd_MySQL = new MySqlCommand(strInstrucao, Conn_MySQL);

            string datastring = dataehora.ToString("dd/MM/yyyy");
            string horastring = dataehora.ToString("HH:mm");


            try
            {

                 // All three values are compared as text, so the stored data and hora must use
                 // exactly dd/MM/yyyy and HH:mm with leading zeros.
                 strInstrucao = "SELECT codigo FROM desconsiderados where data = '" + datastring + "' and hora ='" + horastring + "' and codigofuncionario ='" + codigofuncionario + "'";
               

                if (tipobase == 2)
                {
                    cmd_MySQL.CommandText = strInstrucao;
                    cmd_MySQL.Connection = Conn_MySQL;
                    Conn_MySQL.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd_MySQL);
                    da.Fill(ds);
                    dt_Nota = ds.Tables[0];
                    Conn_MySQL.Close();
                }
                else
                {
                    //' executa a cláusula SELECT no banco de dados(ADO.NET)    
                    cmd_SqlServer.CommandText = strInstrucao;
                    cmd_SqlServer.Connection = Conn_SqlServer;
                    Conn_SqlServer.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd_SqlServer);
                    da.Fill(ds);
                    dt_Nota = ds.Tables[0];
                    Conn_SqlServer.Close();
                }



                // Only the presence of a row matters; the selected codigo values are not read.
                if (dt_Nota.Rows.Count == 0)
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
                String msg = ex.Message;
                return false;
            }
        }
        #endregion
    }
}
