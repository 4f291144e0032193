/*
 * Reads and writes rows of the apresentacoes table on either MySQL or SQL Server, choosing the
 * provider per call by comparing tipobase with TipoBases.MYSQL; every other value goes to SQL
 * Server. Each method creates a command for both providers, stores its SQL text in the shared
 * strInstrucao field, copies that text into the chosen command, and opens only that connection.
 * Only the full read checks App.Globais.Premium and hands off to an offline store. Results come
 * back as ItemJustificativas objects, flat string lists, status strings or booleans, so each
 * caller must detect failure in that method's own form.
 */
using MySqlConnector;
using Ponto_Digital_GPS.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Ponto_Digital_GPS.ClassesBD
{
    /// <summary>
    /// The only state is strInstrucao, which every method overwrites. After any call it holds the
    /// last statement that was prepared.
    /// </summary>
    class DadosApresentacoes
    {
        /// <summary>
        /// Commands are constructed with whatever this field holds on entry. Each method then sets
        /// the new text through CommandText before running, so the value held on entry is never
        /// executed.
        /// </summary>
        public string strInstrucao = string.Empty;
        /// <summary>
        /// Returns one row when codigo is non-zero, or every row ordered by codigo when codigo is
        /// 0. Unlike the other methods, it has no catch, so connection, query and conversion errors
        /// reach the caller as exceptions.
        /// </summary>
        public List<ItemJustificativas> Retornadadosapresentacoes(int codigo, int tipobase, string strConexao)
        {


            //VERIFICA O TIPO DA CONTA: PREMIUM OU OFFLINE
            if (App.Globais.Premium == false)
            {
                // For accounts that are not premium, it returns the offline result at once. In
                // that case tipobase and strConexao are ignored and no database connection is
                // created.
                return FuncoesDataBaseOffline.RetornaDadosApresentacoes_OFFLINE(codigo, App.Globais.ConexaoClienteCNPJ);
            }



            // Objects are built for both providers, but only the one matching tipobase is opened
            // further down.
            SqlConnection conn = new SqlConnection(strConexao);
            SqlCommand cmd = new SqlCommand(strInstrucao, conn);

            MySqlConnection conn2 = new MySqlConnection(strConexao);
            MySqlCommand cmd2 = new MySqlCommand(strInstrucao, conn2);

            //MONTA A TABELA PADRAO
            DataSet ds = new DataSet();
            DataTable dt;


            // Zero acts as the "all rows" selector, so a row whose codigo is 0 cannot be fetched
            // on its own through this method.
            if (codigo == 0)
            {
                strInstrucao = $"SELECT * FROM apresentacoes ORDER BY codigo";
            }
            else
            {
                // codigo is an int, so the interpolated text holds only digits and possibly a
                // minus sign. For codigo 42 the filter becomes codigo ='42'.
                strInstrucao = $"SELECT * FROM apresentacoes WHERE codigo ='{codigo}'";
            }


            // Any tipobase value other than TipoBases.MYSQL, including unknown ones, takes the SQL
            // Server branch.
            if (tipobase == (int)TipoBases.MYSQL)
            {
                //ACESSO AO MYSQL
                cmd2.CommandText = strInstrucao;
                cmd2.Connection = conn2;
                conn2.Open();
                try
                {
                    MySqlDataAdapter da2 = new MySqlDataAdapter(cmd2);
                    da2.Fill(ds);
                    // Fill creates the first table in the DataSet, and dt is assigned in both
                    // branches before the loop reads it.
                    dt = ds.Tables[0];
                }
                finally
                {
                    // This method closes only the connection it opened. The other connection
                    // object was never opened.
                    conn2.Close();
                }
            }
            else
            {
                //ACESSO AO SQLSERVER
                cmd.CommandText = strInstrucao;
                cmd.Connection = conn;
                conn.Open();
                try
                {
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    da.Fill(ds);
                    dt = ds.Tables[0];
                }
                finally
                {
                    conn.Close();
                }
            }


            //FAZ O LACO PARA ALIMENTAR A LISTA
            List<ItemJustificativas> res = new List<ItemJustificativas>();

            foreach (DataRow dr in dt.Rows)
            {

                ItemJustificativas funcitem = new ItemJustificativas();

                // Converting through ToString means a NULL codigo, tipo or opcaotipo becomes "",
                // which Convert.ToInt32 rejects with a FormatException that escapes this method.
                funcitem.codigo = Convert.ToInt32(dr["codigo"].ToString());
                funcitem.datacadastro = dr["datacadastro"].ToString();
                funcitem.codfuncionario = dr["codfuncionario"].ToString();
                funcitem.descricao = dr["descricao"].ToString();
                funcitem.tipo = Convert.ToInt32(dr["tipo"].ToString());
                funcitem.opcaotipo = Convert.ToInt32(dr["opcaotipo"].ToString());
                funcitem.motivoopcao = dr["motivoopcao"].ToString();
                funcitem.datainicio = dr["datainicio"].ToString();
                funcitem.datafim = dr["datafim"].ToString();
                string marcacoesefetuadas = dr["marcacoesefetuadas"].ToString();

                // Provider-neutral boolean test: a bit column prints "True", while integer columns
                // print "1" or "-1". A stored 0, an empty string from NULL, or "False" all give
                // false.
                if (marcacoesefetuadas == "True" || marcacoesefetuadas == "1" || marcacoesefetuadas == "-1")
                {
                    funcitem.marcacoesefetuadas = true;
                }
                else
                {
                    funcitem.marcacoesefetuadas = false;
                }
                funcitem.funcionariologado = dr["funcionariologado"].ToString();


                res.Add(funcitem);

            }

            return res;

        }
        /// <summary>
        /// Returns the rows of one employee as a flat list of 11 strings per row, in column order,
        /// so two rows give 22 entries and field k of row i sits at index 11*i+k. On any exception
        /// it returns exactly ["ERRO", message], and zero rows give an empty list.
        /// </summary>
        public List<string> Retornadadosapresentacoesdofuncionario(string codigofuncionario, int tipobase, string strConexao)
        {
            // The connections are declared outside the try so the finally block can reach them.
            // They stay null if a constructor throws first.
            SqlConnection conn = null;
            MySqlConnection conn2 = null;
            try
            {
                conn = new SqlConnection(strConexao);
                SqlCommand cmd = new SqlCommand(strInstrucao, conn);

                conn2 = new MySqlConnection(strConexao);
                MySqlCommand cmd2 = new MySqlCommand(strInstrucao, conn2);

                //MONTA A TABELA PADRAO
                DataSet ds = new DataSet();
                DataTable dt;




                strInstrucao = "SELECT * FROM apresentacoes WHERE codfuncionario = @codfuncionario";


                if (tipobase == (int)TipoBases.MYSQL)
                {
                    //ACESSO AO MYSQL
                    cmd2.CommandText = strInstrucao;
                    cmd2.Connection = conn2;
                    // A null employee code is sent as an empty string, so it matches rows with an
                    // empty codfuncionario rather than failing.
                    cmd2.Parameters.AddWithValue("@codfuncionario", codigofuncionario ?? string.Empty);
                    conn2.Open();
                    MySqlDataAdapter da2 = new MySqlDataAdapter(cmd2);
                    da2.Fill(ds);
                    dt = ds.Tables[0];
                    conn2.Close();
                }
                else
                {
                    //ACESSO AO SQLSERVER
                    cmd.CommandText = strInstrucao;
                    cmd.Connection = conn;
                    cmd.Parameters.AddWithValue("@codfuncionario", codigofuncionario ?? string.Empty);
                    conn.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    da.Fill(ds);
                    dt = ds.Tables[0];
                    conn.Close();
                }


                //FAZ O LACO PARA ALIMENTAR A LISTA
                List<string> res = new List<string>();

                foreach (DataRow dr in dt.Rows)
                {
                    // The order of these Add calls defines the list layout that callers index
                    // into. Reordering them shifts every position.
                    res.Add(dr["codigo"].ToString());
                    res.Add(dr["datacadastro"].ToString());
                    res.Add(dr["codfuncionario"].ToString());
                    res.Add(dr["descricao"].ToString());
                    string tipo = dr["tipo"].ToString();
                    res.Add(tipo);
                    res.Add(dr["opcaotipo"].ToString());
                    res.Add(dr["motivoopcao"].ToString());
                    string ini = dr["datainicio"].ToString();
                    string fim = dr["datafim"].ToString();


                    //SE A DATA DE INICIO NAO ESTIVER FORMATADA, FORMATA COMO dd/MM/yyyy
                    if (FuncoesXm.IsDate(ini) == false && ini.Length >= 8)
                    {
                        // Date text that FuncoesXm.IsDate rejects is read as eight packed digits
                        // and slashed as dd/MM/yyyy, so "12345678" becomes "12/34/5678".
                        // Characters after the eighth are dropped, and shorter text passes through
                        // unchanged.
                        ini = $"{ini.Substring(0, 2)}/{ini.Substring(2, 2)}/{ini.Substring(4, 4)}";
                    }
                    //SE A DATA DE FIM NAO ESTIVER FORMATADA, FORMATA COMO dd/MM/yyyy
                    if (FuncoesXm.IsDate(fim) == false && fim.Length >= 8)
                    {
                        fim = $"{fim.Substring(0, 2)}/{fim.Substring(2, 2)}/{fim.Substring(4, 4)}";
                    }

                    res.Add(ini);
                    res.Add(fim);
                    // Unlike the full read, marcacoesefetuadas is passed on as raw provider text
                    // ("True", "1", and so on) without being normalized to a boolean.
                    res.Add(dr["marcacoesefetuadas"].ToString());
                    res.Add(dr["funcionariologado"].ToString());

                }

                return res;

            }
            catch (Exception ex)
            {
                // An empty list means no rows; a list starting with "ERRO" means failure. A caller
                // can tell the two apart only by checking the first element.
                return new List<string>() { "ERRO", ex.Message };
            }
            finally
            {
                // The null-conditional calls cover a constructor that threw before assignment.
                // Closing a connection that was never opened does nothing.
                conn?.Close();
                conn2?.Close();
            }
        }

        /// <summary>
        /// Overwrites every column of the row whose codigo matches the item's codigo. Returns "1"
        /// after the statement runs, or an "ERRO: ..." text built from the exception message.
        /// </summary>
        public string Atualizarapresentacoe(ItemJustificativas apresentacoes, int tipobase, string strConexao)
        {
            SqlConnection conn = new SqlConnection(strConexao);
            SqlCommand cmd = new SqlCommand(strInstrucao, conn);

            MySqlConnection conn2 = new MySqlConnection(strConexao);
            MySqlCommand cmd2 = new MySqlCommand(strInstrucao, conn2);

            try
            {
                //ATUALIZA OS DADOS NA TABELA
                strInstrucao = "UPDATE apresentacoes SET datacadastro = @datacadastro , codfuncionario = @codfuncionario , descricao = @descricao , tipo = @tipo ,  opcaotipo = @opcaotipo ,    motivoopcao = @motivoopcao, datainicio =@datainicio , datafim = @datafim, marcacoesefetuadas = @marcacoesefetuadas , funcionariologado = @funcionariologado  Where codigo = @codigo";

                if (tipobase == (int)TipoBases.MYSQL)
                {
                    //ACESSO AO MYSQL
                    cmd2.CommandText = strInstrucao;
                    cmd2.Connection = conn2;
                    cmd2.Parameters.AddWithValue("@codigo", apresentacoes.codigo);
                    cmd2.Parameters.AddWithValue("@datacadastro", apresentacoes.datacadastro);
                    cmd2.Parameters.AddWithValue("@codfuncionario", apresentacoes.codfuncionario);
                    cmd2.Parameters.AddWithValue("@descricao", apresentacoes.descricao);
                    cmd2.Parameters.AddWithValue("@tipo", apresentacoes.tipo);
                    cmd2.Parameters.AddWithValue("@opcaotipo", apresentacoes.opcaotipo);
                    cmd2.Parameters.AddWithValue("@motivoopcao", apresentacoes.motivoopcao);
                    cmd2.Parameters.AddWithValue("@datainicio", apresentacoes.datainicio);
                    cmd2.Parameters.AddWithValue("@datafim", apresentacoes.datafim);
                    cmd2.Parameters.AddWithValue("@marcacoesefetuadas", apresentacoes.marcacoesefetuadas);
                    cmd2.Parameters.AddWithValue("@funcionariologado", apresentacoes.funcionariologado);
                    conn2.Open();
                    cmd2.ExecuteNonQuery();
                    conn2.Close();
                    
                    // The affected-row count from ExecuteNonQuery is discarded, so "1" is returned
                    // even when no row has that codigo.
                    return "1";
                }
                else
                {
                    //ACESSO AO SQLSERVER
                    cmd.CommandText = strInstrucao;
                    cmd.Connection = conn;
                    cmd.Parameters.AddWithValue("@codigo", apresentacoes.codigo);
                    cmd.Parameters.AddWithValue("@datacadastro", apresentacoes.datacadastro);
                    cmd.Parameters.AddWithValue("@codfuncionario", apresentacoes.codfuncionario);
                    cmd.Parameters.AddWithValue("@descricao", apresentacoes.descricao);
                    cmd.Parameters.AddWithValue("@tipo", apresentacoes.tipo);
                    cmd.Parameters.AddWithValue("@opcaotipo", apresentacoes.opcaotipo);
                    cmd.Parameters.AddWithValue("@motivoopcao", apresentacoes.motivoopcao);
                    cmd.Parameters.AddWithValue("@datainicio", apresentacoes.datainicio);
                    cmd.Parameters.AddWithValue("@datafim", apresentacoes.datafim);
                    cmd.Parameters.AddWithValue("@marcacoesefetuadas", apresentacoes.marcacoesefetuadas);
                    cmd.Parameters.AddWithValue("@funcionariologado", apresentacoes.funcionariologado);
                    conn.Open();
                    cmd.ExecuteNonQuery();
                    conn.Close();

                    return "1";
                }


            }
            catch (Exception ex)
            {
                string erro = ex.Message;
                return "ERRO: Atualizando Justificativa: " + erro;
            }
            finally
            {
                // Both connections are closed on every path. Closing the one that was never opened
                // is harmless, so this holds whichever branch ran.
                conn.Close();
                conn2.Close();
            }

        }

        /// <summary>
        /// Returns true once the DELETE runs, even if no row matched codigo. Any exception returns
        /// false and its message is discarded.
        /// </summary>
        public bool Excluirapresentacoe(int codigo, int tipobase, string strConexao)
        {
            SqlConnection conn = new SqlConnection(strConexao);
            SqlCommand cmd = new SqlCommand(strInstrucao, conn);

            MySqlConnection conn2 = new MySqlConnection(strConexao);
            MySqlCommand cmd2 = new MySqlCommand(strInstrucao, conn2);

            //EXCLUI OS DADOS DA TABELA
            strInstrucao = "DELETE FROM apresentacoes WHERE codigo = @codigo";

            try
            {
                if (tipobase == (int)TipoBases.MYSQL)
                {
                    //ACESSO AO MYSQL
                    cmd2.CommandText = strInstrucao;
                    cmd2.Connection = conn2;
                    cmd2.Parameters.AddWithValue("@codigo", codigo);
                    conn2.Open();
                    cmd2.ExecuteNonQuery();
                    conn2.Close();
                }
                else
                {
                    //ACESSO AO SQLSERVER
                    cmd.CommandText = strInstrucao;
                    cmd.Connection = conn;
                    cmd.Parameters.AddWithValue("@codigo", codigo);
                    conn.Open();
                    cmd.ExecuteNonQuery();
                    conn.Close();
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                conn.Close();
                conn2.Close();
            }

        }
        /// <summary>
        /// Inserts one row and returns "1" on success, or an "ERRO: ..." message, for example when
        /// codigo is already taken.
        /// </summary>
        public string Gravarapresentacoe(ItemJustificativas apresentacoes, int tipobase, string strConexao)
        {

            SqlConnection conn = new SqlConnection(strConexao);
            SqlCommand cmd = new SqlCommand(strInstrucao, conn);

            MySqlConnection conn2 = new MySqlConnection(strConexao);
            MySqlCommand cmd2 = new MySqlCommand(strInstrucao, conn2);

            try
            {
                // The INSERT has no column list, so the eleven values must follow the table's
                // physical column order. Adding or reordering a column in the table breaks this
                // statement.
                strInstrucao = "INSERT INTO apresentacoes VALUES(@codigo,  @datacadastro, @codfuncionario ,@descricao , @tipo ,@opcaotipo ,  @motivoopcao, @datainicio , @datafim,  @marcacoesefetuadas , @funcionariologado )";

                if (tipobase == (int)TipoBases.MYSQL)
                {
                    //ACESSA COM BASE MYSQL
                    cmd2.CommandText = strInstrucao;
                    cmd2.Connection = conn2;
                    // codigo is supplied by the caller, not generated here.
                    // RetornaMaiorcodigoCadastradoapresentacoes gives the current maximum to build
                    // on.
                    cmd2.Parameters.AddWithValue("@codigo", apresentacoes.codigo);
                    cmd2.Parameters.AddWithValue("@datacadastro", apresentacoes.datacadastro);
                    cmd2.Parameters.AddWithValue("@codfuncionario", apresentacoes.codfuncionario);
                    cmd2.Parameters.AddWithValue("@descricao", apresentacoes.descricao);
                    cmd2.Parameters.AddWithValue("@tipo", apresentacoes.tipo);
                    cmd2.Parameters.AddWithValue("@opcaotipo", apresentacoes.opcaotipo);
                    cmd2.Parameters.AddWithValue("@motivoopcao", apresentacoes.motivoopcao);
                    cmd2.Parameters.AddWithValue("@datainicio", apresentacoes.datainicio);
                    cmd2.Parameters.AddWithValue("@datafim", apresentacoes.datafim);
                    cmd2.Parameters.AddWithValue("@marcacoesefetuadas", apresentacoes.marcacoesefetuadas);
                    cmd2.Parameters.AddWithValue("@funcionariologado", apresentacoes.funcionariologado);
                    conn2.Open();
                    cmd2.ExecuteNonQuery();
                    conn2.Close();
                    return "1";
                }
                else
                {
                    //ACESSA COM BASE SQLSERVER
                    cmd.CommandText = strInstrucao;
                    cmd.Connection = conn;
                    cmd.Parameters.AddWithValue("@codigo", apresentacoes.codigo);
                    cmd.Parameters.AddWithValue("@datacadastro", apresentacoes.datacadastro);
                    cmd.Parameters.AddWithValue("@codfuncionario", apresentacoes.codfuncionario);
                    cmd.Parameters.AddWithValue("@descricao", apresentacoes.descricao);
                    cmd.Parameters.AddWithValue("@tipo", apresentacoes.tipo);
                    cmd.Parameters.AddWithValue("@opcaotipo", apresentacoes.opcaotipo);
                    cmd.Parameters.AddWithValue("@motivoopcao", apresentacoes.motivoopcao);
                    cmd.Parameters.AddWithValue("@datainicio", apresentacoes.datainicio);
                    cmd.Parameters.AddWithValue("@datafim", apresentacoes.datafim);
                    cmd.Parameters.AddWithValue("@marcacoesefetuadas", apresentacoes.marcacoesefetuadas);
                    cmd.Parameters.AddWithValue("@funcionariologado", apresentacoes.funcionariologado);
                    conn.Open();

                    cmd.ExecuteNonQuery();
                    conn.Close();

                    return "1";
                }
            }
            catch (Exception ex)
            {
                string msgerro = ex.Message;
                return "ERRO: Não foi possível SALVAR apresentacoe! " + msgerro;
            }
            finally
            {
                conn.Close();
                conn2.Close();
            }

        }

        /// <summary>
        /// Returns the highest codigo in the table, 0 when the table is empty, and -1 when the
        /// query fails.
        /// </summary>
        public int RetornaMaiorcodigoCadastradoapresentacoes(int tipobase, string strConexao)
        {
            SqlConnection conn = new SqlConnection(strConexao);
            SqlCommand cmd = new SqlCommand(strInstrucao, conn);

            MySqlConnection conn2 = new MySqlConnection(strConexao);
            MySqlCommand cmd2 = new MySqlCommand(strInstrucao, conn2);


            //MONTA A TABELA PADRAO
            DataSet ds = new DataSet();
            DataTable dt;


            try
            {
                // An aggregate with no GROUP BY always yields one row. On an empty table that row
                // holds NULL.
                strInstrucao = "SELECT max(codigo) FROM apresentacoes";

                if (tipobase == (int)TipoBases.MYSQL)
                {
                    //ACESSO AO MYSQL
                    cmd2.CommandText = strInstrucao;
                    cmd2.Connection = conn2;
                    conn2.Open();
                    MySqlDataAdapter da2 = new MySqlDataAdapter(cmd2);
                    da2.Fill(ds);
                    dt = ds.Tables[0];
                    conn2.Close();
                }
                else
                {
                    //ACESSO AO SQLSERVER
                    cmd.CommandText = strInstrucao;
                    cmd.Connection = conn;
                    conn.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    da.Fill(ds);
                    dt = ds.Tables[0];
                    conn.Close();
                }



                foreach (DataRow dr in dt.Rows)
                {
                    // A NULL max prints as "", which maps to 0. With codes 3, 7 and 12 stored, the
                    // row prints "12" and 12 is returned.
                    if (dr[0].ToString() == "")
                    {
                        return 0;
                    }
                    else
                    {
                        // The loop returns on its first row, so at most one row is ever read.
                        return Convert.ToInt32(dr[0].ToString());
                    }

                }

                // This is reached only if the result had no rows, which the aggregate query above
                // does not produce.
                return -1;
            }
            catch (Exception)
            {


                return -1;
            }
            finally
            {
                conn.Close();
                conn2.Close();
            }

        }

        /// <summary>
        /// Returns "1" when at least one row has the given codigo, "0" when none does, and "ERRO: "
        /// plus the message on failure. The codigo is passed as text, and the database compares it
        /// with the column.
        /// </summary>
        public string Verificasecodigoapresentacoesexiste(string codigoapresentacoes, int tipobase, string strConexao)
        {
            SqlConnection conn = new SqlConnection(strConexao);
            SqlCommand cmd = new SqlCommand(strInstrucao, conn);

            MySqlConnection conn2 = new MySqlConnection(strConexao);
            MySqlCommand cmd2 = new MySqlCommand(strInstrucao, conn2);

            //MONTA A TABELA PADRAO
            DataSet ds = new DataSet();
            DataTable dt;

            try
            {
                strInstrucao = "SELECT * FROM apresentacoes where codigo = @codigo";



                if (tipobase == (int)TipoBases.MYSQL)
                {
                    //ACESSO AO MYSQL
                    cmd2.CommandText = strInstrucao;
                    cmd2.Connection = conn2;
                    cmd2.Parameters.AddWithValue("@codigo", codigoapresentacoes ?? string.Empty);
                    conn2.Open();
                    MySqlDataAdapter da2 = new MySqlDataAdapter(cmd2);
                    da2.Fill(ds);
                    dt = ds.Tables[0];
                    conn2.Close();
                }
                else
                {
                    //ACESSO AO SQLSERVER
                    cmd.CommandText = strInstrucao;
                    cmd.Connection = conn;
                    cmd.Parameters.AddWithValue("@codigo", codigoapresentacoes ?? string.Empty);
                    conn.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    da.Fill(ds);
                    dt = ds.Tables[0];
                    conn.Close();
                }

                //SE FOR 0 LINHAS RETORNADAS, O CODIGO NÃO EXISTE-NA TABELA
                if (dt.Rows.Count == 0)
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
            finally
            {
                conn.Close();
                conn2.Close();
            }

        }

        /// <summary>
        /// Returns true when the date falls within any presentation of the employee. Any exception
        /// also returns false, so a failed query cannot be told apart from "no match".
        /// </summary>
        public bool Verificasedatapossuiapresentacaocadastrada(DateTime data, string codigofuncionario, int tipobase, string strConexao)
        {
            SqlConnection conn = new SqlConnection(strConexao);
            SqlCommand cmd = new SqlCommand(strInstrucao, conn);

            MySqlConnection conn2 = new MySqlConnection(strConexao);
            MySqlCommand cmd2 = new MySqlCommand(strInstrucao, conn2);

            //MONTA A TABELA PADRAO
            DataSet ds = new DataSet();
            DataTable dt;

            // Only the first two slots are written. They hold the pair of dates being compared at
            // each step.
            DateTime[] datas = new DateTime[3];

            // This is set before the try, unlike the update and insert methods, but the field is
            // replaced either way.
            strInstrucao = "SELECT datainicio, datafim FROM apresentacoes where codfuncionario = @codfuncionario";

            try
            {
                if (tipobase == (int)TipoBases.MYSQL)
                {
                    //ACESSO AO MYSQL
                    cmd2.CommandText = strInstrucao;
                    cmd2.Connection = conn2;
                    cmd2.Parameters.AddWithValue("@codfuncionario", codigofuncionario ?? string.Empty);
                    conn2.Open();
                    MySqlDataAdapter da2 = new MySqlDataAdapter(cmd2);
                    da2.Fill(ds);
                    dt = ds.Tables[0];
                    conn2.Close();
                }
                else
                {
                    //ACESSO AO SQLSERVER
                    cmd.CommandText = strInstrucao;
                    cmd.Connection = conn;
                    cmd.Parameters.AddWithValue("@codfuncionario", codigofuncionario ?? string.Empty);
                    conn.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    da.Fill(ds);
                    dt = ds.Tables[0];
                    conn.Close();
                }


                //SE FOR 0 LINHAS RETORNADAS, O FUNCIONARIO NÃO POSSUI APRESENTACOES
                if (dt.Rows.Count == 0)
                {
                    return false;
                }
                else
                {

                    foreach (DataRow dr in dt.Rows)
                    {

                        string stringdatainicio = dr["datainicio"].ToString();
                        string stringdatafim = dr["datafim"].ToString();


                        // A row whose start alone parses matches only when data equals it exactly,
                        // including the time of day. This covers rows whose end date is empty or
                        // does not parse.
                        if (FuncoesXm.IsDate(stringdatainicio))
                        {
                            datas[0] = Convert.ToDateTime(stringdatainicio);
                            datas[1] = data;

                            if (datas[0] == datas[1])
                            {
                                return true;
                            }
                        }

                        // Inclusive range test on both parsed dates. If datafim parses to
                        // midnight, a data on that final day but later than 00:00 falls outside
                        // the range: with a range from day 5 to day 9, data on day 9 at 00:00
                        // matches, while day 9 at 14:00 does not.
                        if (FuncoesXm.IsDate(stringdatainicio) && FuncoesXm.IsDate(stringdatafim))
                        {
                            // Convert.ToDateTime parses with the current culture, so the same
                            // stored text can give different dates on machines with different
                            // regional settings.
                            datas[0] = Convert.ToDateTime(stringdatainicio);
                            datas[1] = Convert.ToDateTime(stringdatafim);

                            if (data >= datas[0] && data <= datas[1])
                            {
                                return true;
                            }

                        }


                    }

                    // This is reached only after every row of the employee has failed both tests.
                    return false;
                }


            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                conn.Close();
                conn2.Close();
            }

        }

    }
}
