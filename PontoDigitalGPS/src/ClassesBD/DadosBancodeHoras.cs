/*
 * Reads and writes rows of the bancodehoras table on either MySQL or SQL Server, chosen per call
 * by tipobase (2 is MySQL, any other value is SQL Server), using the connection string the caller
 * passes in. Each method builds a SQL Server connection and command and a MySQL connection and
 * command from the same SQL text, then opens, runs and closes only the pair that matches tipobase.
 * Readers fill a DataSet through a data adapter and map its rows into ItemBancodeHoras objects or
 * plain strings. Writers bind the fields of a BancodehorasObj as named parameters. The two list
 * readers first check App.Globais.Premium and, when it is false, hand the request to
 * FuncoesDataBaseOffline instead of querying. Failures are caught and returned as null, false, -1,
 * or a string or list that starts with "ERRO".
 */
using MySqlConnector;
using Ponto_Digital_GPS.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Xamarin.Essentials;

namespace Ponto_Digital_GPS.ClassesBD
{


    /// <summary>
    /// Declares no fields, so instances carry no state between calls and every method opens its own
    /// connection from the string it is given.
    /// </summary>
    class DadosBancodeHoras
    {
        /// <summary>
        /// Carries one row into Gravarbancodehoras and Atualizarbancodehoras, where each field is
        /// bound to the SQL parameter of the same name; the defaults of 0 and empty string are what
        /// gets written for any field the caller leaves unset.
        /// </summary>
        public class BancodehorasObj
        {
            /// <summary>
            /// Row key: the WHERE target of the update and the first inserted value; the highest
            /// stored value can be read with RetornaMaiorcodigoCadastradobancodehoras.
            /// </summary>
            public int codigo = 0;
            public string datacadastro = string.Empty;
            public string codfuncionario = string.Empty;
            public string descricao = string.Empty;
            public int tipo = 0;
            public string tempo = string.Empty;
            /// <summary>
            /// Written by the insert and the update, but none of the readers in this class copy
            /// origem back out of the table.
            /// </summary>
            public int origem = 0;
            public string datainicio = string.Empty;
            public string datafim = string.Empty;
            public string funcionariologado = string.Empty;
        }

        /// <summary>
        /// Returns every row for one employee as ItemBancodeHoras objects, an empty list when there
        /// are none, and null on any exception. When Premium is false the lookup goes to the
        /// offline store with code 0 and the employee code, using ConexaoClienteCNPJ instead of
        /// strConexao.
        /// </summary>
        public List<ItemBancodeHoras> RetornaDadosBancodeHorasporFuncionario(int codigofuncionario, int tipobase, string strConexao)
        {
            try
            {
                if (App.Globais.Premium == false)
                {
                    return FuncoesDataBaseOffline.RetornaDadosBancodeHoras_OFFLINE(0, codigofuncionario, App.Globais.ConexaoClienteCNPJ);
                }
                else
                {
                    string SQL;
                    // The int is placed inside quotes as a literal, so employee 15 produces
                    // codfuncionario ='15'.
                    SQL = "SELECT * FROM bancodehoras WHERE codfuncionario ='" + codigofuncionario + "'";
                    SqlConnection conexaoSQL = new SqlConnection(strConexao);
                    SqlCommand comandoSQL = new SqlCommand(SQL, conexaoSQL);

                    MySqlConnection conexaoMySql = new MySqlConnection(strConexao);
                    MySqlCommand comandoMysql = new MySqlCommand(SQL, conexaoMySql);

                    System.Data.DataTable vPesq;
                    DataSet ds = new DataSet();
                    // Only the value 2 selects MySQL; 0, 1 and every other value fall through to
                    // SQL Server.
                    if (tipobase == 2)   // se for MYSQL
                    {
                        comandoMysql.CommandText = SQL;
                        comandoMysql.Connection = conexaoMySql;

                        conexaoMySql.Open();
                        // The finally closes the MySQL connection even when Fill throws, and the
                        // exception then reaches the outer catch, which returns null.
                        try
                        {
                            MySqlDataAdapter adapter = new MySqlDataAdapter(comandoMysql);
                            adapter.Fill(ds);

                            // A single SELECT produces one result set, so the rows are in the
                            // first table of the DataSet.
                            vPesq = ds.Tables[0];
                        }
                        finally
                        {
                            conexaoMySql.Close();
                        }
                    }
                    else
                    {
                        comandoSQL.CommandText = SQL;
                        comandoSQL.Connection = conexaoSQL;

                        conexaoSQL.Open();
                        SqlDataAdapter adapter = new SqlDataAdapter(comandoSQL);
                        adapter.Fill(ds);

                        vPesq = ds.Tables[0];

                        conexaoSQL.Close();
                    }




                    List<ItemBancodeHoras> BancodeHoras = new List<ItemBancodeHoras>();

                    // Each row becomes a new object; no row count is assumed, so zero rows give an
                    // empty list.
                    foreach (System.Data.DataRow rows in vPesq.Rows)
                    {
                        ItemBancodeHoras clsBancodehoras = new ItemBancodeHoras();

                        // codigo and tipo are converted from their string form, so a NULL in
                        // either column becomes "" and makes Convert.ToInt32 throw, which turns
                        // the whole call into null.
                        clsBancodehoras.codigo = Convert.ToInt32(rows["codigo"].ToString());
                        clsBancodehoras.datacadastro = rows["datacadastro"].ToString();
                        clsBancodehoras.codfuncionario = rows["codfuncionario"].ToString();
                        clsBancodehoras.descricao = rows["descricao"].ToString();
                        // Dates and tempo are kept as the text ToString gives for the column, with
                        // no parsing or reformatting.
                        clsBancodehoras.tempo = rows["tempo"].ToString();
                        clsBancodehoras.datainicio = rows["datainicio"].ToString();
                        clsBancodehoras.datafim = rows["datafim"].ToString();
                        clsBancodehoras.tipo = Convert.ToInt32(rows["tipo"].ToString());
                        clsBancodehoras.funcionariologado = rows["funcionariologado"].ToString();

                        BancodeHoras.Add(clsBancodehoras);
                    }
                    return BancodeHoras;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one thrown by the offline lookup, returns null, so
                // callers must check for null before iterating.
                return null;
            }




        }

        /// <summary>
        /// Overwrites every column of the row whose codigo matches and returns "1" once the
        /// statement has run, or "ERRO: Atualizando Usuário: " plus the exception message on
        /// failure.
        /// </summary>
        public string Atualizarbancodehoras(BancodehorasObj bancodehoras, int tipobase, string strConexao)
        {
            // All nine non-key columns are set, so a partly filled BancodehorasObj replaces the
            // stored values with 0 or "".
            string SQL = SQL = "UPDATE bancodehoras SET datacadastro = @datacadastro , codfuncionario = @codfuncionario , descricao = @descricao , tipo = @tipo ,  tempo = @tempo ,    origem = @origem, datainicio =@datainicio , datafim = @datafim, funcionariologado = @funcionariologado  Where codigo = @codigo";

            SqlConnection conexaoSQL = new SqlConnection(strConexao);
            SqlCommand comandoSQL = new SqlCommand(SQL, conexaoSQL);
            MySqlConnection conexaoMySql = new MySqlConnection(strConexao);
            MySqlCommand comandoMysql = new MySqlCommand(SQL, conexaoMySql);

            try
            {
                if (tipobase == 2) // se for MYSQL
                {

                    comandoMysql.CommandText = SQL;
                    comandoMysql.Connection = conexaoMySql;

                    // AddWithValue takes the parameter type from the C# value, so codigo, tipo and
                    // origem are sent as integers and the other fields as strings.
                    comandoMysql.Parameters.AddWithValue("@codigo", bancodehoras.codigo);
                    comandoMysql.Parameters.AddWithValue("@datacadastro", bancodehoras.datacadastro);
                    comandoMysql.Parameters.AddWithValue("@codfuncionario", bancodehoras.codfuncionario);
                    comandoMysql.Parameters.AddWithValue("@descricao", bancodehoras.descricao);
                    comandoMysql.Parameters.AddWithValue("@tipo", bancodehoras.tipo);
                    comandoMysql.Parameters.AddWithValue("@tempo", bancodehoras.tempo);
                    comandoMysql.Parameters.AddWithValue("@origem", bancodehoras.origem);
                    comandoMysql.Parameters.AddWithValue("@datainicio", bancodehoras.datainicio);
                    comandoMysql.Parameters.AddWithValue("@datafim", bancodehoras.datafim);
                    comandoMysql.Parameters.AddWithValue("@funcionariologado", bancodehoras.funcionariologado);


                    conexaoMySql.Open();

                    // The affected row count is not read, so a codigo that matches no row still
                    // returns "1".
                    comandoMysql.ExecuteNonQuery();
                    conexaoMySql.Close();

                    return "1";
                }
                else
                {
                    comandoSQL.CommandText = SQL;
                    comandoSQL.Connection = conexaoSQL;

                    comandoSQL.Parameters.AddWithValue("@codigo", bancodehoras.codigo);
                    comandoSQL.Parameters.AddWithValue("@datacadastro", bancodehoras.datacadastro);
                    comandoSQL.Parameters.AddWithValue("@codfuncionario", bancodehoras.codfuncionario);
                    comandoSQL.Parameters.AddWithValue("@descricao", bancodehoras.descricao);
                    comandoSQL.Parameters.AddWithValue("@tipo", bancodehoras.tipo);
                    comandoSQL.Parameters.AddWithValue("@tempo", bancodehoras.tempo);
                    comandoSQL.Parameters.AddWithValue("@origem", bancodehoras.origem);
                    comandoSQL.Parameters.AddWithValue("@datainicio", bancodehoras.datainicio);
                    comandoSQL.Parameters.AddWithValue("@datafim", bancodehoras.datafim);
                    comandoSQL.Parameters.AddWithValue("@funcionariologado", bancodehoras.funcionariologado);

                    conexaoSQL.Open();
                    comandoSQL.ExecuteNonQuery();
                    conexaoSQL.Close();
                    // Same result as the MySQL branch; callers detect success by comparing the
                    // result with "1".
                    return "1";

                }
            }
            catch (Exception ex)
            {
                string erro = ex.Message;
                return "ERRO: Atualizando Usuário: " + erro;
            }
        }

        /// <summary>
        /// Deletes the row with the given codigo; returns true once the statement has run, even if
        /// nothing matched, and false on any exception, with the message discarded.
        /// </summary>
        public bool Excluirbancodehoras(int codigo, int tipobase, string strConexao)
        {
            string SQL = SQL = "DELETE FROM bancodehoras WHERE codigo = @codigo";

            SqlConnection conexaoSQL = new SqlConnection(strConexao);
            SqlCommand comandoSQL = new SqlCommand(SQL, conexaoSQL);
            MySqlConnection conexaoMySql = new MySqlConnection(strConexao);
            MySqlCommand comandoMysql = new MySqlCommand(SQL, conexaoMySql);


            try
            {
                if (tipobase == 2) // se for MYSQL
                {
                    comandoMysql.CommandText = SQL;
                    comandoMysql.Connection = conexaoMySql;

                    // The key goes in as a parameter, so the DELETE text never changes with the
                    // value.
                    comandoMysql.Parameters.AddWithValue("@codigo", codigo);

                    conexaoMySql.Open();

                    comandoMysql.ExecuteNonQuery();
                    conexaoMySql.Close();
                }
                else
                {


                    comandoSQL.CommandText = SQL;
                    comandoSQL.Connection = conexaoSQL;

                    comandoSQL.Parameters.AddWithValue("@codigo", codigo);

                    conexaoSQL.Open();

                    comandoSQL.ExecuteNonQuery();
                    conexaoSQL.Close();
                }
                // Reached after either branch finishes without throwing.
                return true;
            }
            catch (Exception ex)
            {
                string erro = ex.Message;

                return false;
            }
        }


        /// <summary>
        /// Inserts one row and returns "1", or "ERRO: Não foi possível SALVAR bancodehoras! " plus
        /// the message on failure.
        /// </summary>
        public string Gravarbancodehoras(BancodehorasObj bancodehoras, int tipobase, string strConexao)
        {

            // With no column list the values are matched by position, so the table's columns must
            // be exactly codigo, datacadastro, codfuncionario, descricao, tipo, tempo, origem,
            // datainicio, datafim and funcionariologado, in that order.
            string SQL = "INSERT INTO bancodehoras VALUES(@codigo,  @datacadastro, @codfuncionario ,@descricao , @tipo ,@tempo ,  @origem, @datainicio , @datafim , @funcionariologado )";
            SqlConnection conexaoSQL = new SqlConnection(strConexao);
            SqlCommand comandoSQL = new SqlCommand(SQL, conexaoSQL);
            MySqlConnection conexaoMySql = new MySqlConnection(strConexao);
            MySqlCommand comandoMysql = new MySqlCommand(SQL, conexaoMySql);

            try
            {
                if (tipobase == 2) // se for MYSQL

                {
                    comandoMysql.CommandText = SQL;
                    comandoMysql.Connection = conexaoMySql;

                    // codigo is supplied by the caller rather than produced by the database, so it
                    // has to be chosen before the insert.
                    comandoMysql.Parameters.AddWithValue("@codigo", bancodehoras.codigo);
                    comandoMysql.Parameters.AddWithValue("@datacadastro", bancodehoras.datacadastro);
                    comandoMysql.Parameters.AddWithValue("@codfuncionario", bancodehoras.codfuncionario);
                    comandoMysql.Parameters.AddWithValue("@descricao", bancodehoras.descricao);
                    comandoMysql.Parameters.AddWithValue("@tipo", bancodehoras.tipo);
                    comandoMysql.Parameters.AddWithValue("@tempo", bancodehoras.tempo);
                    comandoMysql.Parameters.AddWithValue("@origem", bancodehoras.origem);
                    comandoMysql.Parameters.AddWithValue("@datainicio", bancodehoras.datainicio);
                    comandoMysql.Parameters.AddWithValue("@datafim", bancodehoras.datafim);
                    comandoMysql.Parameters.AddWithValue("@funcionariologado", bancodehoras.funcionariologado);

                    conexaoMySql.Open();

                    comandoMysql.ExecuteNonQuery();
                    conexaoMySql.Close();
                    return "1";
                }




                else
                {
                    comandoSQL.CommandText = SQL;
                    comandoSQL.Connection = conexaoSQL;

                    comandoSQL.Parameters.AddWithValue("@codigo", bancodehoras.codigo);
                    comandoSQL.Parameters.AddWithValue("@datacadastro", bancodehoras.datacadastro);
                    comandoSQL.Parameters.AddWithValue("@codfuncionario", bancodehoras.codfuncionario);
                    comandoSQL.Parameters.AddWithValue("@descricao", bancodehoras.descricao);
                    comandoSQL.Parameters.AddWithValue("@tipo", bancodehoras.tipo);
                    comandoSQL.Parameters.AddWithValue("@tempo", bancodehoras.tempo);
                    comandoSQL.Parameters.AddWithValue("@origem", bancodehoras.origem);
                    comandoSQL.Parameters.AddWithValue("@datainicio", bancodehoras.datainicio);
                    comandoSQL.Parameters.AddWithValue("@datafim", bancodehoras.datafim);
                    comandoSQL.Parameters.AddWithValue("@funcionariologado", bancodehoras.funcionariologado);

                    conexaoSQL.Open();

                    comandoSQL.ExecuteNonQuery();
                    conexaoSQL.Close();

                    return "1";
                }

            }
            catch (Exception ex)
            {
                string erro = ex.Message;
                return "ERRO: Não foi possível SALVAR bancodehoras! " + erro;
            }

        }


        /// <summary>
        /// Returns the largest codigo in the table, 0 when the table has no rows, and -1 on any
        /// exception; for stored codes 3, 7 and 12 it returns 12.
        /// </summary>
        public int RetornaMaiorcodigoCadastradobancodehoras(int tipobase, string strConexao)
        {
            string SQL;

            SQL = "SELECT max(codigo) FROM bancodehoras";

            System.Data.DataTable vPesq;
            DataSet ds = new DataSet();

            SqlConnection conexaoSQL = new SqlConnection(strConexao);
            SqlCommand comandoSQL = new SqlCommand(SQL, conexaoSQL);

            MySqlConnection conexaoMySql = new MySqlConnection(strConexao);
            MySqlCommand comandoMysql = new MySqlCommand(SQL, conexaoMySql);

            try
            {
                if (tipobase == 2) // se for MYSQL
                {
                    comandoMysql.CommandText = SQL;
                    comandoMysql.Connection = conexaoMySql;

                    conexaoMySql.Open();
                    MySqlDataAdapter adapter = new MySqlDataAdapter(comandoMysql);
                    adapter.Fill(ds);

                    vPesq = ds.Tables[0];

                    conexaoMySql.Close();
                }
                else
                {
                    comandoSQL.CommandText = SQL;
                    comandoSQL.Connection = conexaoSQL;

                    conexaoSQL.Open();
                    SqlDataAdapter adapter = new SqlDataAdapter(comandoSQL);
                    adapter.Fill(ds);

                    vPesq = ds.Tables[0];

                    conexaoSQL.Close();
                }

                // An aggregate without GROUP BY yields exactly one row, so the loop returns on its
                // first pass and the -1 below is reached only if no row comes back.
                foreach (System.Data.DataRow rows in vPesq.Rows)
                {


                    // MAX over an empty table is NULL, whose string form is empty, and that is
                    // mapped to 0.
                    if (rows[0].ToString() == "")
                    {
                        return 0;
                    }
                    else
                    {
                        return Convert.ToInt32(rows[0].ToString());
                    }

                }

                return -1;
            }
            catch (Exception ex)
            {
                return -1;
            }
        }

        /// <summary>
        /// Returns "1" when at least one row has the given codigo, "0" when none does, and "ERRO: "
        /// plus the message on failure.
        /// </summary>
        public string Verificasecodigobancodehorasexiste(string codigobancodehoras, int tipobase, string strConexao)
        {

            string SQL;
            SQL = "SELECT * FROM bancodehoras where codigo = @codigo";
            SqlConnection conexaoSQL = new SqlConnection(strConexao);
            SqlCommand comandoSQL = new SqlCommand(SQL, conexaoSQL);
            MySqlConnection conexaoMySql = new MySqlConnection(strConexao);
            MySqlCommand comandoMysql = new MySqlCommand(SQL, conexaoMySql);

            System.Data.DataTable vPesq;
            DataSet ds = new DataSet();
            try
            {
                if (tipobase == 2) // se for MYSQL
                {
                    comandoMysql.CommandText = SQL;
                    comandoMysql.Connection = conexaoMySql;
                    // A null code is replaced by an empty string before binding.
                    comandoMysql.Parameters.AddWithValue("@codigo", codigobancodehoras ?? "");

                    conexaoMySql.Open();
                    MySqlDataAdapter adapter = new MySqlDataAdapter(comandoMysql);
                    adapter.Fill(ds);

                    vPesq = ds.Tables[0];

                    conexaoMySql.Close();
                }
                else
                {
                    comandoSQL.CommandText = SQL;
                    comandoSQL.Connection = conexaoSQL;
                    comandoSQL.Parameters.AddWithValue("@codigo", codigobancodehoras ?? "");

                    conexaoSQL.Open();
                    SqlDataAdapter adapter = new SqlDataAdapter(comandoSQL);
                    adapter.Fill(ds);

                    vPesq = ds.Tables[0];

                    conexaoSQL.Close();
                }


                // Only the row count matters here; the row contents are not read.
                if (vPesq.Rows.Count == 0)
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
        /// Returns one row by codigo, or all rows when codigo is 0, as ItemBancodeHoras objects;
        /// null on failure. When Premium is false the offline store is queried with the code and an
        /// employee code of 0, the reverse of RetornaDadosBancodeHorasporFuncionario.
        /// </summary>
        public List<ItemBancodeHoras> RetornaDadosBancodeHoras(int codigobancodehoras, int tipobase, string strConexao)
        {

            try
            {
                if (App.Globais.Premium == false)
                {
                    return FuncoesDataBaseOffline.RetornaDadosBancodeHoras_OFFLINE(codigobancodehoras, 0, App.Globais.ConexaoClienteCNPJ);
                }
                else
                {
                    string SQL = "";

                    // 0 means no filter; any other value, for example 5, yields WHERE codigo ='5'.
                    if (codigobancodehoras == 0)
                    {
                        SQL = "SELECT * FROM bancodehoras";
                    }
                    else
                    {
                        SQL = "SELECT * FROM bancodehoras WHERE codigo ='" + codigobancodehoras + "'";
                    }
                    SqlConnection conexaoSQL = new SqlConnection(strConexao);
                    SqlCommand comandoSQL = new SqlCommand(SQL, conexaoSQL);

                    MySqlConnection conexaoMySql = new MySqlConnection(strConexao);
                    MySqlCommand comandoMysql = new MySqlCommand(SQL, conexaoMySql);

                    System.Data.DataTable vPesq;
                    DataSet ds = new DataSet();
                    if (tipobase == 2)   // se for MYSQL
                    {
                        comandoMysql.CommandText = SQL;
                        comandoMysql.Connection = conexaoMySql;

                        conexaoMySql.Open();
                        MySqlDataAdapter adapter = new MySqlDataAdapter(comandoMysql);
                        adapter.Fill(ds);

                        vPesq = ds.Tables[0];

                        conexaoMySql.Close();
                    }
                    else
                    {
                        comandoSQL.CommandText = SQL;
                        comandoSQL.Connection = conexaoSQL;

                        conexaoSQL.Open();
                        SqlDataAdapter adapter = new SqlDataAdapter(comandoSQL);
                        adapter.Fill(ds);

                        vPesq = ds.Tables[0];

                        conexaoSQL.Close();
                    }




                    List<ItemBancodeHoras> BancodeHoras = new List<ItemBancodeHoras>();

                    foreach (System.Data.DataRow rows in vPesq.Rows)
                    {
                        ItemBancodeHoras clsBancodehoras = new ItemBancodeHoras();

                        // Same mapping as the per-employee reader: a NULL codigo or tipo makes the
                        // conversion throw, and the method then returns null.
                        clsBancodehoras.codigo = Convert.ToInt32(rows["codigo"].ToString());
                        clsBancodehoras.datacadastro = rows["datacadastro"].ToString();
                        clsBancodehoras.codfuncionario = rows["codfuncionario"].ToString();
                        clsBancodehoras.descricao = rows["descricao"].ToString();
                        clsBancodehoras.tempo = rows["tempo"].ToString();
                        clsBancodehoras.datainicio = rows["datainicio"].ToString();
                        clsBancodehoras.datafim = rows["datafim"].ToString();
                        clsBancodehoras.tipo = Convert.ToInt32(rows["tipo"].ToString());
                        clsBancodehoras.funcionariologado = rows["funcionariologado"].ToString();

                        BancodeHoras.Add(clsBancodehoras);
                    }
                    return BancodeHoras;
                }

            }
            catch (Exception ex)
            {
                List<string> _listaretorno = new List<string>();

                _listaretorno.Add("ERRO");
                _listaretorno.Add(ex.Message);

                // Callers get null on any failure, the same signal as the per-employee reader.
                return null;
            }

        }

        /// <summary>
        /// Finds this employee's rows whose descricao equals the fixed start marker text and
        /// returns their columns flattened into one string list, nine entries per row. On failure
        /// it returns a two-item list: "ERRO" followed by the exception message.
        /// </summary>
        public List<string> Retornadadoseventodatainicio(string codigofuncionario, int tipobase, string strConexao)
        {
            // descricao must equal this text exactly for a row to match.
            string _evento = "INICIO CONTAGEM BANCO DE HORAS";
            string SQL;

            SQL = "SELECT * FROM bancodehoras WHERE descricao = @descricao AND codfuncionario = @codfuncionario";
            SqlConnection conexaoSQL = new SqlConnection(strConexao);
            SqlCommand comandoSQL = new SqlCommand(SQL, conexaoSQL);
            MySqlConnection conexaoMySql = new MySqlConnection(strConexao);
            MySqlCommand comandoMysql = new MySqlCommand(SQL, conexaoMySql);

            System.Data.DataTable vPesq;
            DataSet ds = new DataSet();
            try
            {
                if (tipobase == 2)   // se for MYSQL
                {
                    comandoMysql.CommandText = SQL;
                    comandoMysql.Connection = conexaoMySql;
                    comandoMysql.Parameters.AddWithValue("@descricao", _evento);
                    // A null employee code is bound as an empty string.
                    comandoMysql.Parameters.AddWithValue("@codfuncionario", codigofuncionario ?? "");

                    conexaoMySql.Open();
                    MySqlDataAdapter adapter = new MySqlDataAdapter(comandoMysql);
                    adapter.Fill(ds);

                    vPesq = ds.Tables[0];

                    conexaoMySql.Close();
                }
                else
                {
                    comandoSQL.CommandText = SQL;
                    comandoSQL.Connection = conexaoSQL;
                    comandoSQL.Parameters.AddWithValue("@descricao", _evento);
                    comandoSQL.Parameters.AddWithValue("@codfuncionario", codigofuncionario ?? "");

                    conexaoSQL.Open();
                    SqlDataAdapter adapter = new SqlDataAdapter(comandoSQL);
                    adapter.Fill(ds);

                    vPesq = ds.Tables[0];

                    conexaoSQL.Close();
                }




                // No matching row gives an empty list, which callers can tell apart from a failure
                // because that list starts with "ERRO".
                List<string> _listaretorno = new List<string>();

                foreach (System.Data.DataRow rows in vPesq.Rows)
                {

                    // Per row the order is codigo, datacadastro, codfuncionario, descricao, tempo,
                    // datainicio, datafim, tipo, funcionariologado, so the second row starts at
                    // index 9; callers read values by these positions.
                    _listaretorno.Add(rows["codigo"].ToString());
                    _listaretorno.Add(rows["datacadastro"].ToString());
                    _listaretorno.Add(rows["codfuncionario"].ToString());
                    _listaretorno.Add(rows["descricao"].ToString());
                    _listaretorno.Add(rows["tempo"].ToString());
                    _listaretorno.Add(rows["datainicio"].ToString());
                    _listaretorno.Add(rows["datafim"].ToString());
                    _listaretorno.Add(rows["tipo"].ToString());
                    _listaretorno.Add(rows["funcionariologado"].ToString());
                }

                return _listaretorno;
            }
            catch (Exception ex)
            {
                List<string> _listaretorno = new List<string>();

                _listaretorno.Add("ERRO");
                _listaretorno.Add(ex.Message);

                return _listaretorno;


            }



        }


        /// <summary>
        /// Returns rows whose datainicio text falls between the start day at 00:00:00 and the end
        /// day at 23:59:59. Only the MySQL branch runs a query; for any other tipobase vPesq stays
        /// the new empty table and the result is an empty list. There is no Premium check here.
        /// </summary>
        internal List<ItemBancodeHoras> RetornaDadosBancodeHorasPorPeriodo(DateTime datainicio, DateTime datafim, int tipobase, string strConexao)
        {

            try
            {
                string SQL = "";
                // The command starts with empty text; the finished SQL is assigned before it is
                // executed.
                MySqlConnection conexaoMySql = new MySqlConnection(strConexao);
                MySqlCommand comandoMysql = new MySqlCommand(SQL, conexaoMySql);


                System.Data.DataTable vPesq = new System.Data.DataTable();
                DataSet ds = new DataSet();
                SQL = "SELECT * FROM bancodehoras ";
                // The bounds are built as year-month-day with two-digit month and day through the
                // "0#" format, so month 3 and day 5 become "03" and "05".
                string _periodosql1 = datainicio.Year.ToString() + "-" + datainicio.Month.ToString("0#") + "-" + datainicio.Day.ToString("0#") + " 00:00:00";
                string _periodosql2 = datafim.Year.ToString() + "-" + datafim.Month.ToString("0#") + "-" + datafim.Day.ToString("0#") + " 23:59:59";
                // The base text contains no WHERE, so the else branch runs and the filter starts
                // with WHERE.
                if (SQL.IndexOf("WHERE") > 0)
                {
                    SQL = SQL + " AND STR_TO_DATE(datainicio, '%d/%m/%Y') between '" + _periodosql1 + "' and '" + _periodosql2 + "'";
                }
                else
                {
                    // STR_TO_DATE reads datainicio as day/month/year text; a value it cannot parse
                    // becomes NULL, and that row fails the BETWEEN test.
                    SQL = SQL + " WHERE STR_TO_DATE(datainicio, '%d/%m/%Y') between '" + _periodosql1 + "' and '" + _periodosql2 + "'";
                }
                if (tipobase == 2)   // se for MYSQL
                {


                    comandoMysql.CommandText = SQL;
                    comandoMysql.Connection = conexaoMySql;

                    conexaoMySql.Open();
                    MySqlDataAdapter adapter = new MySqlDataAdapter(comandoMysql);
                    adapter.Fill(ds);

                    vPesq = ds.Tables[0];

                    conexaoMySql.Close();
                }

                List<ItemBancodeHoras> _BancodeHoras = new List<ItemBancodeHoras>();

                foreach (System.Data.DataRow rows in vPesq.Rows)
                {
                    ItemBancodeHoras clsBancodehoras = new ItemBancodeHoras();

                    // A NULL codigo or tipo makes the conversion throw, and the catch then returns
                    // null for the whole period.
                    clsBancodehoras.codigo = Convert.ToInt32(rows["codigo"].ToString());
                    clsBancodehoras.datacadastro = rows["datacadastro"].ToString();
                    clsBancodehoras.codfuncionario = rows["codfuncionario"].ToString();
                    clsBancodehoras.descricao = rows["descricao"].ToString();
                    clsBancodehoras.tempo = rows["tempo"].ToString();
                    clsBancodehoras.datainicio = rows["datainicio"].ToString();
                    clsBancodehoras.datafim = rows["datafim"].ToString();
                    clsBancodehoras.tipo = Convert.ToInt32(rows["tipo"].ToString());
                    clsBancodehoras.funcionariologado = rows["funcionariologado"].ToString();

                    _BancodeHoras.Add(clsBancodehoras);
                }
                return _BancodeHoras;

            }
            catch (Exception ex)
            {
                // Any failure returns null, as in the other list readers.
                string _erro = ex.Message;
                return null;
            }

            ;
        }
    } // FIM DA CLASSE
}
