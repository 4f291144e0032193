/*
 * Reads, inserts, counts and deletes rows of the `inseridos` table. Each row has a `codigo` key,
 * `data` as dd/MM/yyyy text, `hora` as HH:mm text, `codigofuncionario`, `motivo` and `origem`.
 * Several methods first check `App.Globais.Premium`; when it is false they hand the whole request
 * to `FuncoesDataBaseOffline`, passing `App.Globais.ConexaoClienteCNPJ`. Otherwise they build SQL
 * and run it on MySQL when `tipobase` is 2, and on SQL Server when it isn't, where a branch for it
 * exists. Rows come back either flattened into a `List<string>` of six entries per row or as
 * `ItemInserido` and `ItemMarcacao` objects. Failures are caught and turned into null, an
 * `["ERRO", message]` list, or negative sentinel numbers, depending on the method.
 */
using Ponto_Digital_GPS.Models;
using System;
using System.Collections.Generic;

using System.Threading.Tasks;

using System.Data;
using System.Data.SqlClient;
using MySqlConnector;

namespace Ponto_Digital_GPS.ClassesBD
{
    /// <summary>
    /// Holds no connection state of its own. Each method opens and closes its own connection from
    /// the `strConexao` argument, so instances can be created freely, as `GravarPontoInserido`
    /// does.
    /// </summary>
    class DadosInseridos
    {
        /// <summary>
        /// Shared SQL text. Most methods overwrite it with the statement they are about to run.
        /// Commands created earlier with its old contents get `CommandText` reassigned before
        /// execution, so after any call it holds the last SQL built by this instance.
        /// </summary>
        public string strInstrucao=string.Empty;

        /// <summary>
        /// Returns every `inseridos` row whose date falls between the start and end days, both
        /// inclusive, as a flat list. Each row adds six strings in the order `codigo`, `data`,
        /// `hora`, `codigofuncionario`, `motivo`, `origem`, so row n starts at index 6n. Returns
        /// null on any exception. An empty list means no rows, or a `tipobase` other than 2.
        /// </summary>
        public List<string> Retornalistainseridosnoperiodo(DateTime datainicio, DateTime datafim, int tipobase, string strConexao)
        {
            try
            {
                if (App.Globais.Premium == false)
                {
                    // Offline mode skips the database below entirely and returns whatever the
                    // offline store gives for code 0 with the period filter flag set to true.
                    return FuncoesDataBaseOffline.RetornadadosmarcacoesPorPeriodo_OFFLINE(0, true, datainicio, datafim, App.Globais.ConexaoClienteCNPJ);
                }
                string strInstructionMySQL = "";

                MySqlConnection conexao2 = new MySqlConnection(strConexao);
                // Created with an empty text; the real statement is assigned to `CommandText` just
                // before execution.
                MySqlCommand cmd2 = new MySqlCommand(strInstructionMySQL, conexao2);

                DataTable dsSQLServer = new DataTable();
                DataSet dt2 = new DataSet();

                strInstructionMySQL = "SELECT * FROM inseridos";
                // Builds MySQL datetime literals from the day parts only. Format "0#" pads to two
                // digits, so month 3 becomes "03". The start gets 00:00:00 and the end 23:59:59,
                // so the whole last day is inside the range.
                string datainicio1 = datainicio.Year.ToString() + "-" + datainicio.Month.ToString("0#") + "-" + datainicio.Day.ToString("0#") + " 00:00:00";
                string datafim1 = datafim.Year.ToString() + "-" + datafim.Month.ToString("0#") + "-" + datafim.Day.ToString("0#") + " 23:59:59";
                // The base SELECT has no WHERE here, so the else branch runs. Appending with AND
                // is only needed when an earlier filter already added a WHERE, as happens in
                // `RetornadadosmarcacoesPorPeriodo`.
                if (strInstructionMySQL.IndexOf("WHERE") > 0)
                {
                    strInstructionMySQL += " AND STR_TO_DATE(data, '%d/%m/%Y') between '" + datainicio1 + "' and '" + datafim1 + "'";
                }
                else
                {
                    // `data` is stored as dd/MM/yyyy text, which does not sort chronologically.
                    // `STR_TO_DATE` turns it into a real date so BETWEEN compares dates and not
                    // strings.
                    strInstructionMySQL += " WHERE STR_TO_DATE(data, '%d/%m/%Y') between '" + datainicio1 + "' and '" + datafim1 + "'";
                }

                // Only the MySQL path exists in this method. For any other `tipobase` the empty
                // `DataTable` created above is iterated, giving an empty list.
                if (tipobase == 2)
                {
                    cmd2.CommandText = strInstructionMySQL;
                    cmd2.Connection = conexao2;
                    conexao2.Open();
                    MySqlDataAdapter adapter2 = new MySqlDataAdapter(cmd2);
                    adapter2.Fill(dt2);
                    // The single SELECT fills one table, which `Fill` places at index 0 of the
                    // `DataSet`.
                    dsSQLServer = dt2.Tables[0];
                    conexao2.Close();
                }

                List<string> result = new List<string>();


                // Every value goes through `ToString()`, so a NULL column (DBNull) becomes an
                // empty string and the six-per-row layout is kept.
                foreach (DataRow row in dsSQLServer.Rows)
                {

                    result.Add(row["codigo"].ToString());
                    result.Add(row["data"].ToString());
                    result.Add(row["hora"].ToString());
                    result.Add(row["codigofuncionario"].ToString());
                    result.Add(row["motivo"].ToString());
                    result.Add(row["origem"].ToString());
                }
                return result;

            }
            catch (Exception erro)
            {
                // The message is read but not passed on; callers only see null and cannot tell the
                // cause.
                string en = erro.Message;
                return null;
            }

        }

        /// <summary>
        /// Same period query as `Retornalistainseridosnoperiodo`, but returns typed `ItemInserido`
        /// objects. Rows whose `codigofuncionario` is blank or not numeric are skipped. Returns
        /// null if anything throws, including a single bad `codigo`.
        /// </summary>
        public List<ItemInserido> RetornaDadosInseridos_por_periodo(DateTime datainicio, DateTime datafim, int tipobase, string strConexao)
        {
            
            try
            {
                if (App.Globais.Premium == false)
                {
                    return FuncoesDataBaseOffline.RetornaDadosInseridos_por_periodo_OFFLINE(datainicio, datafim, App.Globais.ConexaoClienteCNPJ);
                }
                string strInstructionMySQL = "";

                MySqlConnection conexao2 = new MySqlConnection(strConexao);
                MySqlCommand cmd2 = new MySqlCommand(strInstructionMySQL, conexao2);

                DataTable dsSQLServer = new DataTable();
                DataSet dt2 = new DataSet();

                strInstructionMySQL = "SELECT * FROM inseridos";
                string datainicio1 = datainicio.Year.ToString() + "-" + datainicio.Month.ToString("0#") + "-" + datainicio.Day.ToString("0#") + " 00:00:00";
                string datafim1 = datafim.Year.ToString() + "-" + datafim.Month.ToString("0#") + "-" + datafim.Day.ToString("0#") + " 23:59:59";
                if (strInstructionMySQL.IndexOf("WHERE") > 0)
                {
                    strInstructionMySQL += " AND STR_TO_DATE(data, '%d/%m/%Y') between '" + datainicio1 + "' and '" + datafim1 + "'";
                }
                else
                {
                    strInstructionMySQL += " WHERE STR_TO_DATE(data, '%d/%m/%Y') between '" + datainicio1 + "' and '" + datafim1 + "'";
                }

                if (tipobase == 2)
                {
                    cmd2.CommandText = strInstructionMySQL;
                    cmd2.Connection = conexao2;
                    conexao2.Open();
                    MySqlDataAdapter adapter2 = new MySqlDataAdapter(cmd2);
                    adapter2.Fill(dt2);
                    dsSQLServer = dt2.Tables[0];
                    conexao2.Close();
                }

                List<ItemInserido> result = new List<ItemInserido>();

                foreach (DataRow row in dsSQLServer.Rows)
                {
                    ItemInserido iteminserido = new ItemInserido();
                    // `Convert.ToInt32` throws on non-integer text. That exception lands in the
                    // outer catch, so one malformed `codigo` makes the whole call return null and
                    // not just skip the row.
                    iteminserido.codigo = Convert.ToInt32(row["codigo"].ToString());//idInserido

                    string codigofuncionario = row["codigofuncionario"].ToString();
                    // Only rows with a usable numeric employee code are added. An item that fails
                    // this test is built but discarded, so the result can be shorter than the row
                    // count.
                    if (codigofuncionario.Trim() != "" && FuncoesXm.IsNumeric(codigofuncionario))
                    {
                        iteminserido.data = row["data"].ToString();
                        iteminserido.hora = row["hora"].ToString();
                        iteminserido.codigofuncionario = Convert.ToInt32(codigofuncionario);

                        iteminserido.motivo = row["motivo"].ToString();
                        iteminserido.origem = row["origem"].ToString();
                        result.Add(iteminserido);
                    }
                }
                return result;

            }
            catch (Exception erro)
            {
                string en = erro.Message;
                return null;
            }
            
            
        }




        /// <summary>
        /// Returns the rows stored for one calendar day, flattened six strings per row, from MySQL
        /// (`tipobase` 2) or SQL Server (anything else). On failure it returns a two-item list
        /// whose first entry is "ERRO" and second is the exception message. Callers must check the
        /// first entry before reading it as row data.
        /// </summary>
        public List<string> Retornalistainseridosnadata(DateTime dataconsulta, int tipobase, string strConexao)
        {

            try
            {
                if (App.Globais.Premium == false)
                {
                    return FuncoesDataBaseOffline.RetornaListaInseridosnaData_OFFLINE(0, dataconsulta, App.Globais.ConexaoClienteCNPJ);
                }

                // Both provider objects are built from the same connection string, but only the
                // one matching `tipobase` is opened, so the string only has to suit that provider.
                SqlConnection conexao = new SqlConnection(strConexao);
                SqlCommand cmd = new SqlCommand(strInstrucao, conexao);

                MySqlConnection conexao2 = new MySqlConnection(strConexao);

                MySqlCommand cmd2 = new MySqlCommand(strInstrucao, conexao2);

                DataTable dsSQLServer;
                DataSet dt = new DataSet();
                DataSet dt2 = new DataSet();
                string datapesquisarcorrigida = dataconsulta.ToString("dd/MM/yyyy");
                // Plain text equality on the `data` column. A match needs the stored value to be
                // exactly dd/MM/yyyy with two-digit day and month, as produced by the format
                // above.
                strInstrucao = "SELECT * FROM inseridos where data ='" + datapesquisarcorrigida + "'";

                if (tipobase == 2)
                {
                    cmd2.CommandText = strInstrucao;
                    cmd2.Connection = conexao2;
                    // The finally closes the connection even when `Fill` throws; the exception
                    // still propagates to the outer catch and becomes the "ERRO" list.
                    try
                    {
                        conexao2.Open();
                        MySqlDataAdapter adapter2 = new MySqlDataAdapter(cmd2);
                        adapter2.Fill(dt2);
                        dsSQLServer = dt2.Tables[0];
                    }
                    finally
                    {
                        conexao2.Close();
                    }
                }
                else
                {
                    cmd.CommandText = strInstrucao;
                    cmd.Connection = conexao;
                    try
                    {
                        conexao.Open();
                        SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                        adapter.Fill(dt);
                        dsSQLServer = dt.Tables[0];
                    }
                    finally
                    {
                        conexao.Close();
                    }
                }


                List<string> result = new List<string>();


                foreach (DataRow row in dsSQLServer.Rows)
                {

                    result.Add(row["codigo"].ToString());
                    result.Add(row["data"].ToString());
                    result.Add(row["hora"].ToString());
                    result.Add(row["codigofuncionario"].ToString());
                    result.Add(row["motivo"].ToString());
                    result.Add(row["origem"].ToString());
                }
                return result;

            }
            catch (Exception erro)
            {
                string msg = erro.Message;
                return new List<string>() { "ERRO", msg };
               
            }

        }

        /// <summary>
        /// Returns all rows of one employee across every date, six strings per row, or `["ERRO",
        /// message]` on failure. No `Premium` check is made here, so it always queries the server
        /// given by `strConexao`.
        /// </summary>
        public List<string> Retornalistainseridosporfuncionario(int codigofuncionario, int tipobase, string strConexao)
        {

            try
            {
                SqlConnection conexao = new SqlConnection(strConexao);
                SqlCommand cmd = new SqlCommand(strInstrucao, conexao);

                MySqlConnection conexao2 = new MySqlConnection(strConexao);

                MySqlCommand cmd2 = new MySqlCommand(strInstrucao, conexao2);

                DataTable dsSQLServer;
                DataSet dt = new DataSet();
                DataSet dt2 = new DataSet();

                // The integer is turned into text and compared as a quoted literal, so the match
                // relies on the column's text or implicit numeric comparison in the chosen
                // database.
                strInstrucao = "SELECT * FROM inseridos WHERE codigofuncionario ='" + codigofuncionario.ToString() + "'";



                if (tipobase == 2)
                {
                    cmd2.CommandText = strInstrucao;
                    cmd2.Connection = conexao2;
                    conexao2.Open();
                    MySqlDataAdapter adapter2 = new MySqlDataAdapter(cmd2);
                    adapter2.Fill(dt2);
                    dsSQLServer = dt2.Tables[0];
                    conexao2.Close();
                }
                else
                {
                    cmd.CommandText = strInstrucao;
                    cmd.Connection = conexao;
                    conexao.Open();
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    adapter.Fill(dt);
                    dsSQLServer = dt.Tables[0];
                    conexao.Close();
                }
                List<string> result = new List<string>();

                foreach (DataRow row in dsSQLServer.Rows)
                {

                    result.Add(row["codigo"].ToString());
                    result.Add(row["data"].ToString());
                    result.Add(row["hora"].ToString());
                    result.Add(row["codigofuncionario"].ToString());
                    result.Add(row["motivo"].ToString());
                    result.Add(row["origem"].ToString());
                }
                return result;

            }
            catch (Exception erro)
            {
                string msg = erro.Message;
                return new List<string>() { "ERRO", msg };

            }

        }

        /// <summary>
        /// Returns one employee's rows for one day, six strings per row, dropping rows whose
        /// `codigo` is "0" or empty and rows whose `data` and `hora` pair already appears in the
        /// result. On failure it returns `["ERRO", message]`.
        /// </summary>
        public List<string> Retornalistainseridosnadataporfuncionario(int codigofuncionario, DateTime dataconsulta, int tipobase, string strConexao)
        {

            try
            {
                SqlConnection conexao = new SqlConnection(strConexao);
                SqlCommand cmd = new SqlCommand(strInstrucao, conexao);

                MySqlConnection conexao2 = new MySqlConnection(strConexao);

                MySqlCommand cmd2 = new MySqlCommand(strInstrucao, conexao2);

                DataTable dsDados;
                DataSet dt = new DataSet();
                string datapesquisarcorrigida = dataconsulta.ToString("dd/MM/yyyy");
                strInstrucao = "SELECT * FROM inseridos where data ='" + datapesquisarcorrigida + "' AND codigofuncionario ='" + codigofuncionario.ToString() + "'";

                if (tipobase == 2)
                {
                    cmd2.CommandText = strInstrucao;
                    cmd2.Connection = conexao2;
                    conexao2.Open();
                    MySqlDataAdapter adapter2 = new MySqlDataAdapter(cmd2);
                    // Both branches fill the same `DataSet` `dt`; only one of them runs per call,
                    // so its `Tables[0]` always holds this query's result.
                    adapter2.Fill(dt);
                    dsDados = dt.Tables[0];
                    conexao2.Close();
                }
                else
                {
                    cmd.CommandText = strInstrucao;
                    cmd.Connection = conexao;
                    conexao.Open();
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    adapter.Fill(dt);
                    dsDados = dt.Tables[0];
                    conexao.Close();
                }

                List<string> result = new List<string>();

                foreach (DataRow row in dsDados.Rows)
                {
                    string codigo = row["codigo"].ToString();
                    string data = row["data"].ToString();
                    string hora = row["hora"].ToString();

                    // Keeps the first row seen for each `data` and `hora` pair in query order. For
                    // example, rows (`codigo` 5, `hora` 08:00) and (`codigo` 7, `hora` 08:00) on
                    // the same day yield only the group for 5. A row with `codigo` "0" is never
                    // added, so it never blocks a later duplicate.
                    if (codigo != "0" && codigo != "" && !Verificasedataehorajapossuemnalistagem(result, data, hora))
                    {
                        result.Add(codigo);
                        result.Add(data);
                        result.Add(hora);
                        result.Add(row["codigofuncionario"].ToString());
                        result.Add(row["motivo"].ToString());
                        result.Add(row["origem"].ToString());
                    }
                }
                return result;

            }
            catch (Exception erro)
            {
                string msg = erro.Message;
                return new List<string>() { "ERRO", msg };

            }

        }

        /// <summary>
        /// Looks for an existing group in a six-per-row flat list with the given date and time.
        /// Stepping by 6 lands on each group's `codigo`, so `i+1` is `data` and `i+2` is `hora`.
        /// With a count of 12, it checks indexes 0 and 6. The list must contain only complete
        /// groups or the indexing runs past its end.
        /// </summary>
        private bool Verificasedataehorajapossuemnalistagem(List<string> listadados, string data, string hora)
        {
            for (int i = 0; i <= listadados.Count - 1; i += 6)
            {
                if (data == listadados[i + 1] && hora == listadados[i + 2])
                {
                    return true;
                }
            }
            return false;
        }





        /// <summary>
        /// Loads clock records for one employee, or all when the code is 0, optionally limited to a
        /// period, and turns them into `ItemMarcacao` objects. It adds name and CPF from the
        /// employee list and splits the `motivo` text into coordinates. When `ProcessarEndereco` is
        /// true, an address lookup is awaited for each row with coordinates, one after another, so
        /// the run time grows with those rows. Returns null on any exception.
        /// </summary>
        internal async Task<List<ItemMarcacao>>RetornadadosmarcacoesPorPeriodo(int codigofuncionario, bool filtraperiodo, DateTime datainicio, DateTime datafim, int tipobase, string strConexao,bool ProcessarEndereco)
        {
            try
            {
                if (App.Globais.Premium == false)
                {                       
                    return await FuncoesDataBaseOffline.RetornadadosmarcacoesPorPeriodo_OFFLINEAsync(codigofuncionario, filtraperiodo, datainicio, datafim, App.Globais.ConexaoClienteCNPJ, ProcessarEndereco);
                }

                string strInstructionMySQL = "";

                MySqlConnection conexao2 = new MySqlConnection(strConexao);

                MySqlCommand cmd2 = new MySqlCommand(strInstructionMySQL, conexao2);

                DataTable dsMySQL = new DataTable();
                DataSet dt2 = new DataSet();


                // Code 0 means no employee filter. Any other value adds a WHERE on
                // `codigofuncionario`, which is why the period filter below checks for an existing
                // WHERE.
                if (codigofuncionario == 0)
                {
                    strInstructionMySQL = "SELECT * FROM inseridos";
                }
                else
                {
                    strInstructionMySQL = "SELECT * FROM inseridos WHERE codigofuncionario = '" + codigofuncionario.ToString() + "'";
                }

                if (filtraperiodo)
                {
                    string datainicio1 = datainicio.Year.ToString() + "-" + datainicio.Month.ToString("0#") + "-" + datainicio.Day.ToString("0#") + " 00:00:00";
                    string datafim1 = datafim.Year.ToString() + "-" + datafim.Month.ToString("0#") + "-" + datafim.Day.ToString("0#") + " 23:59:59";
                    // With an employee filter the query already contains WHERE, so the date
                    // condition is appended with AND; otherwise it starts its own WHERE.
                    if (strInstructionMySQL.IndexOf("WHERE") > 0)
                    {
                        strInstructionMySQL += " AND STR_TO_DATE(data, '%d/%m/%Y') between '" + datainicio1 + "' and '" + datafim1 + "'";
                    }
                    else
                    {
                        strInstructionMySQL += " WHERE STR_TO_DATE(data, '%d/%m/%Y') between '" + datainicio1 + "' and '" + datafim1 + "'";
                    }
                }



                // Only MySQL is queried; for other `tipobase` values `dsMySQL` stays empty and the
                // employee lookup below still runs.
                if (tipobase == 2)
                {
                    cmd2.CommandText = strInstructionMySQL;
                    cmd2.Connection = conexao2;
                    conexao2.Open();
                    MySqlDataAdapter adapter2 = new MySqlDataAdapter(cmd2);
                    adapter2.Fill(dt2);
                    dsMySQL = dt2.Tables[0];
                    conexao2.Close();
                }

                List<ItemFuncionarios> dadosfuncionarios = new List<ItemFuncionarios>();

                DadosFuncionarios funcionario = new DadosFuncionarios();
                // The employee list is fetched once before the loop, so each row's name and CPF
                // come from memory and not from a query per row.
                dadosfuncionarios = funcionario.RetornaListadadosfuncionarios(0, 0, tipobase, strConexao, "", true, "");

                List<ItemMarcacao> result = new List<ItemMarcacao>();


                foreach (DataRow row in dsMySQL.Rows)
                {
                    ItemMarcacao itemmarcacao = new ItemMarcacao();


                    itemmarcacao.codigo = Convert.ToInt32(row["codigo"].ToString());

                    string codfunstr = row["codigofuncionario"].ToString();
                    // Rows without a numeric employee code are skipped before any further parsing.
                    // Only rows that pass can reach the date and `origem` conversions below.
                    if (codfunstr.Trim() == "" || !FuncoesXm.IsNumeric(codfunstr)) continue;
                    int codfun = Convert.ToInt32(codfunstr);
                    itemmarcacao.codfuncionario = codfun;



                    itemmarcacao.nome = FuncoesXm.RetornaNomeFuncionarionaLista(codfun, dadosfuncionarios);
                    itemmarcacao.cpf = FuncoesXm.RetornaCPFFuncionarionaLista(codfun, dadosfuncionarios);
                    string data = row["data"].ToString();
                    string hora = row["hora"].ToString();
                    // `hora` is stored as HH:mm, so ":00" is appended to fit the seconds in the
                    // pattern. For example, `hora` "08:30" becomes "08:30:00". Invariant culture
                    // makes "/" a literal slash. A `data` or `hora` in any other shape throws and
                    // the whole call returns null.
                    DateTime dataehora = DateTime.ParseExact(data + " " + hora + ":00", "dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                    itemmarcacao.dataehora = dataehora;
                    // Defaults keep these fields as empty strings for rows whose `motivo` holds no
                    // coordinates.
                    itemmarcacao.latitude = "";
                    itemmarcacao.longitude = "";
                    itemmarcacao.obs = "";
                    itemmarcacao.urlmapa = "";

                    string motivo = row["motivo"].ToString();
                    if (motivo.Trim() != "")
                    {
                        // A colon at position 1 or later is read as "latitude:longitude";
                        // everything after the first colon becomes the longitude. For example,
                        // "-23,5:-46,6" gives "-23,5" and "-46,6", and the link below uses "-23.5"
                        // and "-46.6". A `motivo` without a colon, or starting with one, leaves
                        // the fields empty.
                        int tt = motivo.IndexOf(":");
                        if (tt > 0)
                        {
                            string Latitude = motivo.Substring(0, tt);
                            string Longitude = motivo.Substring(tt + 1);

                            // Commas are changed to dots only in the link text; the latitude and
                            // longitude fields keep the original text.
                            string urlmapaendereco = "https://www.obnovex.com.br/plataformaX/geolocalor.htm?" + Latitude.Replace(",", ".") + "=" + Longitude.Replace(",", ".");

                            itemmarcacao.latitude = Latitude;
                            itemmarcacao.longitude = Longitude;

                            if (ProcessarEndereco)
                            {          
                                // Awaited inside the loop, so each lookup finishes before the next
                                // row is read.
                                itemmarcacao.obs = await FuncoesXm.RetornaEnderecoGPS(Latitude, Longitude);
                            }
                            else
                            {
                                itemmarcacao.obs = "";
                            }
                            itemmarcacao.urlmapa = urlmapaendereco;

                        }
                    }
                    // Unlike the list methods, `origem` is converted to an integer here, so a
                    // non-numeric `origem` throws and the method returns null.
                    itemmarcacao.origem = Convert.ToInt32(row["origem"].ToString());
                    result.Add(itemmarcacao);
                }
                return result;
            }catch(Exception erro)
            {
                string msg = erro.Message;
                return null;
            }
        }

        
        /// <summary>
        /// Plain holder mirroring the six columns of a row, with the two codes as integers and the
        /// other fields as strings that start empty so they are never null.
        /// </summary>
        public class InseridosObj
        {
            public int codigo;
            public int codigofuncionario;
            public string data=string.Empty;
            public string hora = string.Empty;
            public string motivo = string.Empty;
            public string origem = string.Empty;

        }



        /// <summary>
        /// Returns the row whose `codigo` equals `codigoinserido`, or every row when it is an empty
        /// string, flattened six strings per row. On failure it returns `["ERRO", message]`. No
        /// `Premium` check is made, so it always queries the server.
        /// </summary>
        public List<string> Retornadadosinseridos(string codigoinserido, int tipobase, string strConexao)
        {
            try
            {
                SqlConnection conexao = new SqlConnection(strConexao);
                SqlCommand cmd = new SqlCommand(strInstrucao, conexao);

                MySqlConnection conexao2 = new MySqlConnection(strConexao);
                MySqlCommand cmd2 = new MySqlCommand(strInstrucao, conexao2);

                DataTable dsSQLServer = null, dsMySQL = null;
                DataSet dt = new DataSet();
                DataSet dt2 = new DataSet();

                if (codigoinserido != "")
                {
                    // The key is sent as the `@codigo` parameter and not concatenated into the
                    // text.
                    strInstrucao = "SELECT * FROM inseridos where codigo = @codigo";
                }
                else
                {
                    strInstrucao = "SELECT * FROM inseridos";
                }

                if (tipobase == 2)
                {
                    cmd2.CommandText = strInstrucao;
                    cmd2.Connection = conexao2;
                    cmd2.Parameters.AddWithValue("@codigo", codigoinserido);
                    conexao2.Open();
                    MySqlDataAdapter adapter2 = new MySqlDataAdapter(cmd2);
                    adapter2.Fill(dt2);
                    dsMySQL = dt2.Tables[0];
                    conexao2.Close();
                }
                else
                {//sql server
                    cmd.CommandText = strInstrucao;
                    cmd.Connection = conexao;
                    cmd.Parameters.AddWithValue("@codigo", codigoinserido);
                    conexao.Open();
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    adapter.Fill(dt);
                    dsSQLServer = dt.Tables[0];
                    conexao.Close();
                }

                List<string> result = new List<string>();

                // Each engine filled a different table variable and the other stays null, so the
                // same `tipobase` test must pick which one to read.
                if (tipobase == 2)
                {
                    foreach (DataRow row in dsMySQL.Rows)
                    {
                        result.Add(row["codigo"].ToString());
                        result.Add(row["data"].ToString());
                        result.Add(row["hora"].ToString());
                        result.Add(row["codigofuncionario"].ToString());
                        result.Add(row["motivo"].ToString());
                        result.Add(row["origem"].ToString());
                    }

                }
                else
                {
                    foreach (DataRow row in dsSQLServer.Rows)
                    {
                        result.Add(row["codigo"].ToString());
                        result.Add(row["data"].ToString());
                        result.Add(row["hora"].ToString());
                        result.Add(row["codigofuncionario"].ToString());
                        result.Add(row["motivo"].ToString());
                        result.Add(row["origem"].ToString());
                    }
                }

                return result;
            }
            catch (Exception erro)
            {
                string msg = erro.Message;
                return new List<string>() { "ERRO", msg };
            }

        }

        /// <summary>
        /// Inserts one row and returns the new `codigo` as text. On failure it returns a message
        /// starting with "ERRO:", which `GravarPontoInserido` tells apart by testing for a number.
        /// `inseridos.codigo` is not sent; the key comes from the database.
        /// </summary>
        public string Gravarinserido(ItemInserido inseridos, int tipobase, string strConexao)
        {
            SqlConnection conexao = new SqlConnection(strConexao);
            SqlCommand cmd = new SqlCommand(strInstrucao, conexao);
            MySqlConnection conexao2 = new MySqlConnection(strConexao);
            MySqlCommand cmd2 = new MySqlCommand(strInstrucao, conexao2);

            try
            {
                
                if (App.Globais.Premium == false)
                {
                    // The offline store takes a `DateTime`, so `data` and `hora` are combined and
                    // parsed as "dd/MM/yyyy HH:mm". A different shape throws and is reported as
                    // the "ERRO:" message.
                    return FuncoesDataBaseOffline.GravarPontoInserido_OFFLINE(DateTime.ParseExact(inseridos.data + " " + inseridos.hora, "dd/MM/yyyy HH:mm", null), inseridos.codigofuncionario, inseridos.motivo, inseridos.origem, App.Globais.ConexaoClienteCNPJ).ToString();
                }

                int result;
                // Without a column list, the six values fill the table's columns in their declared
                // order. This statement is only right while that order is `codigo`, `data`,
                // `hora`, `codigofuncionario`, `motivo`, `origem`.
                strInstrucao = "INSERT INTO inseridos VALUES(codigo, @data,  @hora, @codigofuncionario,  @motivo,   @origem)";
                if (tipobase == 2)
                {
                    cmd2.CommandText = strInstrucao;
                    cmd2.Connection = conexao2;
                    cmd2.Parameters.AddWithValue("@data", inseridos.data);
                    cmd2.Parameters.AddWithValue("@hora", inseridos.hora);
                    cmd2.Parameters.AddWithValue("@motivo", inseridos.motivo);
                    cmd2.Parameters.AddWithValue("@codigofuncionario", inseridos.codigofuncionario);
                    cmd2.Parameters.AddWithValue("@origem", inseridos.origem);
                    conexao2.Open();
                    cmd2.ExecuteNonQuery();
                    result = (int)cmd2.LastInsertedId;
                    conexao2.Close();
                }
                else
                {
                    // SQL Server uses an explicit column list and returns the new identity from
                    // the same batch through `SCOPE_IDENTITY`, read by `ExecuteScalar`.
                    strInstrucao = "INSERT INTO inseridos (data, hora, codigofuncionario, motivo, origem) VALUES(@data, @hora, @codigofuncionario, @motivo, @origem); SELECT CAST(SCOPE_IDENTITY() AS int)";
                    cmd.CommandText = strInstrucao;
                    cmd.Connection = conexao;
                    cmd.Parameters.AddWithValue("@data", inseridos.data);
                    cmd.Parameters.AddWithValue("@hora", inseridos.hora);
                    cmd.Parameters.AddWithValue("@motivo", inseridos.motivo);
                    cmd.Parameters.AddWithValue("@codigofuncionario", inseridos.codigofuncionario);
                   
                    cmd.Parameters.AddWithValue("@origem", inseridos.origem);
                    conexao.Open();
                    result = Convert.ToInt32(cmd.ExecuteScalar());
                    conexao.Close();
                }

                return result.ToString();
            }
            catch (Exception e)
            {
                string msgerro = e.Message;
                return "ERRO: Não foi possível SALVAR PONTO Inserido! ";
            }
            finally
            {
                // Runs on every path, including the offline return and any exception, so whichever
                // connection was opened is closed.
                conexao.Close();
                conexao2.Close();
            }

        }

        /// <summary>
        /// Returns the highest `codigo` in the table, 0 when the table is empty, -2 if the query
        /// yields no row, and -1 on any exception. In offline mode it returns the offline store's
        /// value unchanged.
        /// </summary>
        public int RetornaMaiorcodigoCadastradoinseridos(int tipobase, string strConexao)
        {
            if (App.Globais.Premium == false)
            {
                return FuncoesDataBaseOffline.RetornaMaiorCodigo_PontoInserido_Local(App.Globais.ConexaoClienteCNPJ);
            }
            DataTable dataTablesql;
            DataSet dt = new DataSet();

            SqlConnection conexao = new SqlConnection(strConexao);
            SqlCommand cmd = new SqlCommand(strInstrucao, conexao);

            // The two-second connect timeout makes an unreachable MySQL server fail quickly and
            // return -1, where the default timeout would make it wait longer.
            MySqlConnection conexao2 = new MySqlConnection(strConexao + ";Connect Timeout=2");
            MySqlCommand cmd2 = new MySqlCommand(strInstrucao, conexao2);


            try
            {
                strInstrucao = "SELECT MAX(codigo) FROM inseridos";

                if (tipobase == 2)
                {
                    cmd2.CommandText = strInstrucao;
                    cmd2.Connection = conexao2;
                    conexao2.Open();
                    MySqlDataAdapter adapter2 = new MySqlDataAdapter(cmd2);
                    adapter2.Fill(dt);
                    dataTablesql = dt.Tables[0];
                    conexao2.Close();
                }
                else
                {
                    cmd.CommandText = strInstrucao;
                    cmd.Connection = conexao;
                    conexao.Open();
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    adapter.Fill(dt);
                    dataTablesql = dt.Tables[0];
                    conexao.Close();
                }

                foreach (DataRow row in dataTablesql.Rows)
                {

                    // `MAX` over an empty table returns NULL, whose DBNull `ToString()` is an
                    // empty string, so an empty table yields 0 and not a conversion error.
                    if (row[0].ToString() == "")
                    {
                        return 0;
                    }

                    int result = Convert.ToInt32(row[0].ToString());
                    return result;
                }
                return -2;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Returns 1 if a row with the given `codigo` exists, 0 if none does, and -1 on any
        /// exception. No `Premium` check is made, so it always queries the server.
        /// </summary>
        public int Verificasecodigoinseridosexiste(string codigoinseridos, int tipobase, string strConexao)
        {
            DataTable dataTablesql;
            DataSet dt = new DataSet();

            SqlConnection conexao = new SqlConnection(strConexao);
            SqlCommand cmd = new SqlCommand(strInstrucao, conexao);

            MySqlConnection conexao2 = new MySqlConnection(strConexao);
            MySqlCommand cmd2 = new MySqlCommand(strInstrucao, conexao2);


            try
            {
                strInstrucao = "SELECT * FROM inseridos where codigo = @codigo";

                if (tipobase == 2)
                {
                    cmd2.CommandText = strInstrucao;
                    cmd2.Connection = conexao2;
                    cmd2.Parameters.AddWithValue("@codigo", codigoinseridos);
                    conexao2.Open();
                    MySqlDataAdapter adapter2 = new MySqlDataAdapter(cmd2);
                    adapter2.Fill(dt);
                    dataTablesql = dt.Tables[0];
                    conexao2.Close();
                }
                else
                {
                    cmd.CommandText = strInstrucao;
                    cmd.Connection = conexao;
                    cmd.Parameters.AddWithValue("@codigo", codigoinseridos);
                    conexao.Open();
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    adapter.Fill(dt);
                    dataTablesql = dt.Tables[0];
                    conexao.Close();
                }
                if (dataTablesql.Rows.Count == 0)
                {
                    return 0;
                }
                return 1;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Looks for a row of one employee at a given date and minute and returns that row's
        /// `codigo`, 0 when none exists, or -1 on any exception. Seconds are dropped by the HH:mm
        /// format, so 08:30:45 matches a stored "08:30".
        /// </summary>
        public int Verificasemarcacaoinseridosexiste(int codigofuncionario, DateTime dataehora, int tipobase, string strConexao)
        {
            if (App.Globais.Premium == false)
            {
                return FuncoesDataBaseOffline.VerificaseMarcacaoInseridosExiste_OFFLINE(codigofuncionario, dataehora, App.Globais.ConexaoClienteCNPJ);
            }


            DataTable dataTablesql;
            DataSet dt = new DataSet();

            SqlConnection conexao = new SqlConnection(strConexao);
            SqlCommand cmd = new SqlCommand(strInstrucao, conexao);

            MySqlConnection conexao2 = new MySqlConnection(strConexao);
            MySqlCommand cmd2 = new MySqlCommand(strInstrucao, conexao2);

            string datacorrigida = dataehora.ToString("dd/MM/yyyy");
            string horacorrigida = dataehora.ToString("HH:mm");

            try
            {
                strInstrucao = "SELECT codigo FROM inseridos where data = '" + datacorrigida + "' and hora ='" + horacorrigida + "' and codigofuncionario ='" + codigofuncionario.ToString() + "'";

                if (tipobase == 2)
                {
                    cmd2.CommandText = strInstrucao;
                    cmd2.Connection = conexao2;
                    conexao2.Open();
                    MySqlDataAdapter adapter2 = new MySqlDataAdapter(cmd2);
                    adapter2.Fill(dt);
                    dataTablesql = dt.Tables[0];
                    conexao2.Close();
                }
                else
                {
                    cmd.CommandText = strInstrucao;
                    cmd.Connection = conexao;
                    conexao.Open();
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    adapter.Fill(dt);
                    dataTablesql = dt.Tables[0];
                    conexao.Close();
                }
                if (dataTablesql.Rows.Count == 0)
                {
                    return 0;
                }

                // Returns the first matching row's `codigo`. If several rows share the same
                // employee, date and minute, the rest are ignored.
                foreach (DataRow row in dataTablesql.Rows)
                {
                    return Convert.ToInt32(row["codigo"].ToString());
                }
                return 1;
            }
            catch (Exception)
            {
                return -1;
            }
        }


        /// <summary>
        /// Convenience wrapper around `Gravarinserido` that returns the new `codigo` as an integer,
        /// or -1 when the insert reports an error. The `codigo` argument is copied to the item, but
        /// `Gravarinserido` does not send it.
        /// </summary>
        public int GravarPontoInserido(string data, string hora, int codigo, int codigofuncionario, string motivo, string origem, int tipobase, string Strconexao)
        {
            // A separate instance runs the insert, so this instance's `strInstrucao` is left
            // unchanged.
            DadosInseridos inserir = new DadosInseridos();
            ItemInserido inserido = new ItemInserido();
            string result;

            // A blank date means "now". Both `data` and `hora` are replaced by the current local
            // time, so any `hora` passed with it is ignored.
            if (data.Trim() == "")
            {
                DateTime dt = System.DateTime.Now;
                data = dt.ToString("dd/MM/yyyy");
                hora = dt.ToString("HH:mm");
            }
            // Dots become slashes, so "05.03.2024" is stored as "05/03/2024", matching the
            // dd/MM/yyyy text the other queries compare against.
            data = data.Replace(".", "/");
            inserido.codigo = codigo;
            inserido.codigofuncionario = codigofuncionario;
            inserido.data = data;
            inserido.hora = hora;
            inserido.motivo = motivo;
            inserido.origem = origem;
            result = inserir.Gravarinserido(inserido, tipobase, Strconexao);
            // A successful insert returns digits only, while failures return the "ERRO:" message,
            // so the numeric test separates them.
            if (FuncoesXm.IsNumeric(result))
            {
                return Convert.ToInt32(result);
            }
            return -1;
        }

        /// <summary>
        /// Returns the number of rows in `inseridos`, 0 if the query yields no row, and -1 on any
        /// exception. The MySQL path uses the same two-second connect timeout as
        /// `RetornaMaiorcodigoCadastradoinseridos`, and no `Premium` check is made.
        /// </summary>
        public int Retornatotalderegistrosdatabelainseridos(int tipobase, string Strconexao)
        {
            DataTable dataTablesql;
            DataSet dt = new DataSet();
            SqlConnection conexao = new SqlConnection(Strconexao);
            SqlCommand cmd = new SqlCommand(strInstrucao, conexao);

            MySqlConnection conexao2 = new MySqlConnection(Strconexao + ";Connect Timeout=2");
            MySqlCommand cmd2 = new MySqlCommand(strInstrucao, conexao2);

            try
            {
                strInstrucao = "SELECT COUNT(*) FROM inseridos";

                if (tipobase == 2)
                {
                    cmd2.CommandText = strInstrucao;
                    cmd2.Connection = conexao2;
                    conexao2.Open();
                    MySqlDataAdapter adapter2 = new MySqlDataAdapter(cmd2);
                    adapter2.Fill(dt);
                    dataTablesql = dt.Tables[0];
                    conexao2.Close();
                }
                else
                {
                    cmd.CommandText = strInstrucao;
                    cmd.Connection = conexao;
                    conexao.Open();
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    adapter.Fill(dt);
                    dataTablesql = dt.Tables[0];
                    conexao.Close();
                }

                foreach (DataRow row in dataTablesql.Rows)
                {
                    int result = Convert.ToInt32(row[0].ToString());
                    return result;

                }
                return 0;
            }
            catch (Exception)
            {
                return -1;
            }





        }
        
        



        /// <summary>
        /// Deletes the row with the given `codigo`. It returns true when the command ran without an
        /// exception, even if no row matched, and false on any exception. Offline mode passes the
        /// type name "ItemInserido" to the offline store's generic delete.
        /// </summary>
        public bool Excluirinserido(int codigo, int tipobase, string strConexao)
        {
            if (App.Globais.Premium == false)
            {
                return FuncoesDataBaseOffline.ExcluirPorCodigo_OFFLINE("ItemInserido", codigo, App.Globais.ConexaoClienteCNPJ);
            }
            SqlConnection conexao = new SqlConnection(strConexao);
            SqlCommand cmd = new SqlCommand(strInstrucao, conexao);
            MySqlConnection conexao2 = new MySqlConnection(strConexao);
            MySqlCommand cmd2 = new MySqlCommand(strInstrucao, conexao2);

            // Set before the try, unlike most methods, but it is still assigned to `CommandText`
            // before either command executes.
            strInstrucao = "DELETE FROM inseridos WHERE codigo = @codigo";

            try
            {
                if (tipobase == 2)
                {
                    cmd2.CommandText = strInstrucao;
                    cmd2.Connection = conexao2;
                    cmd2.Parameters.AddWithValue("@codigo", codigo);
                    conexao2.Open();
                    cmd2.ExecuteNonQuery();
                    conexao2.Close();
                }
                else
                {
                    cmd.CommandText = strInstrucao;
                    cmd.Connection = conexao;
                    cmd.Parameters.AddWithValue("@codigo", codigo);
                    conexao.Open();
                    cmd.ExecuteNonQuery();
                    conexao.Close();
                }

                return true;
            }
            catch (Exception)
            {
                return false;

            }

        }
    }
}
