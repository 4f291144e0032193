/*
 * Reads and writes rows of the horarios table, and inserts into cargahorarias, on either MySQL or
 * SQL Server. Each call picks the engine with tipobase (2 is MySQL, any other value is SQL Server)
 * and uses the connection string it is given. On the server path most methods build one SQL text
 * and create a command for each engine. They bind parameters, open only the chosen engine's
 * connection, run the command and close it. When App.Globais.Premium is false, the read, the
 * insert and one of the max-code lookups go to FuncoesDataBaseOffline instead, using
 * App.Globais.ConexaoClienteCNPJ. Exceptions caught inside each method's try come back as null,
 * false, -1 or a string starting with "ERRO".
 */
using MySqlConnector;
using Newtonsoft.Json;
using Ponto_Digital_GPS.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Ponto_Digital_GPS.ClassesBD
{
    /// <summary>
    /// Holds no state: every method takes the engine selector and connection string per call, so
    /// one instance can serve any database.
    /// </summary>
    class DadosHorarios
    {

        /// <summary>
        /// Returns schedule rows as ItemHorarios. A codigohorario above 0 selects that code;
        /// otherwise a non-blank CH filters by CH; otherwise every row is returned. A positive code
        /// wins even when CH is also given.
        /// </summary>
        public List<ItemHorarios> RetornaDadosHorarios(int codigohorario, string CH, int tipobase, string strConexao)
        {
            try
            {
                // Non-premium clients read from the local offline store, and tipobase and
                // strConexao are ignored on that path.
                if (!App.Globais.Premium)
                {
                    return FuncoesDataBaseOffline.RetornaDadosHorarios_OFFLINE(codigohorario, CH, App.Globais.ConexaoClienteCNPJ);
                }

                string strQuery;
                int intQtdrows;
                bool filtroCH = false;
                strQuery = "SELECT * FROM horarios ";
                // When codigohorario is 0 or less, CH is trimmed, so a null CH throws there and
                // the catch below turns that into a null result.
                if (codigohorario > 0)
                {
                    // The code is written into the SQL as a quoted literal; for example 7 gives
                    // WHERE codigo ='7'. Only the CH filter uses a parameter.
                    strQuery += "WHERE codigo ='" + codigohorario.ToString() + "'";
                }
                else if (CH.Trim() != "")
                {
                    strQuery += "WHERE ch = @ch";
                    filtroCH = true;
                }

                SqlConnection StrConexaoSqlserver = new SqlConnection(strConexao);
                SqlCommand cmdsql = new SqlCommand(strQuery, StrConexaoSqlserver);


                MySqlConnection StrConexaoMysql = new MySqlConnection(strConexao);
                MySqlCommand cmdmysql = new MySqlCommand(strQuery, StrConexaoMysql);

                // The parameter is bound on both commands because both were built from the same
                // text; only the command for the chosen engine runs.
                if (filtroCH)
                {
                    cmdsql.Parameters.AddWithValue("@ch", CH);
                    cmdmysql.Parameters.AddWithValue("@ch", CH);
                }


                DataTable dttableclasse;
                DataSet dsdadosclasse = new DataSet();

                // Any tipobase other than 2, including 0 or 1, takes the SQL Server branch.
                if (tipobase == 2)//Mysql
                {
                    cmdmysql.CommandText = strQuery;
                    cmdmysql.Connection = StrConexaoMysql;
                    StrConexaoMysql.Open();
                    MySqlDataAdapter sda = new MySqlDataAdapter(cmdmysql);
                    // Fill puts the result set into the DataSet's first table, which Tables[0]
                    // then reads. Zero matching rows give an empty list, not null.
                    sda.Fill(dsdadosclasse);
                    dttableclasse = dsdadosclasse.Tables[0];
                    StrConexaoMysql.Close();
                }
                else
                {
                    cmdsql.CommandText = strQuery;
                    cmdsql.Connection = StrConexaoSqlserver;
                    StrConexaoSqlserver.Open();
                    SqlDataAdapter sda = new SqlDataAdapter(cmdsql);
                    sda.Fill(dsdadosclasse);
                    dttableclasse = dsdadosclasse.Tables[0];
                    StrConexaoSqlserver.Close();
                }


                List<ItemHorarios> dados_lista = new List<ItemHorarios>();
                {
                    foreach (DataRow dr in dttableclasse.Rows)
                    {

                        ItemHorarios item_dados = new ItemHorarios();

                        // codigo is converted through its text form, so a NULL or non-integer
                        // value throws and the whole call returns null.
                        item_dados.codigo = Convert.ToInt32(dr["codigo"].ToString());
                        // The remaining columns are copied as text, so a NULL column becomes an
                        // empty string.
                        item_dados.CH = dr["CH"].ToString();
                        item_dados.cor = dr["cor"].ToString();
                        item_dados.entrada01 = dr["entrada01"].ToString();
                        item_dados.saida01 = dr["saida01"].ToString();
                        item_dados.entrada02 = dr["entrada02"].ToString();
                        item_dados.saida02 = dr["saida02"].ToString();

                        dados_lista.Add(item_dados);
                    }


                    return dados_lista;

                }
            }
            catch (Exception ex)
            {
                List<string> dados_resultado = new List<string>();
                dados_resultado.Add("ERRO");
                dados_resultado.Add(ex.Message);

                // Callers get null for any failure caught here, including errors from the offline
                // store, and have to check for it before iterating.
                return null;

            }
        }

        /// <summary>
        /// Overwrites CH, cor and the four time fields of the row whose codigo matches
        /// horarios.codigo. It returns "1" once the command runs, and an "ERRO: ..." string when an
        /// exception is thrown inside the try.
        /// </summary>
        public String Atualizarhorario(ItemHorarios horarios, int tipobase, string strConexao)

        {

            String STRINSERT;

            STRINSERT = "UPDATE horarios " + "SET CH = @CH , cor = @cor , entrada01 = @entrada01 , saida01 = @saida01 ,  " +
                    "entrada02 = @entrada02 , saida02 = @saida02  " +
               "Where codigo = @codigo";


            // Only the chosen engine's connection is created and the other stays null; the
            // null-conditional Close calls in the finally block rely on that.
            SqlConnection StrConexaoSqlserver = tipobase == 2 ? null : new SqlConnection(strConexao);
            SqlCommand cmdsql = new SqlCommand(STRINSERT, StrConexaoSqlserver);


            MySqlConnection StrConexaoMysql = tipobase == 2 ? new MySqlConnection(strConexao) : null;
            MySqlCommand cmdmysql = new MySqlCommand(STRINSERT, StrConexaoMysql);


            try
            {
                if (tipobase == 2)//Mysql
                {
                    cmdmysql.CommandText = STRINSERT;
                    cmdmysql.Connection = StrConexaoMysql;

                    cmdmysql.Parameters.AddWithValue("@codigo", horarios.codigo);
                    cmdmysql.Parameters.AddWithValue("@CH", horarios.CH);
                    cmdmysql.Parameters.AddWithValue("@cor", horarios.cor);
                    cmdmysql.Parameters.AddWithValue("@entrada01", horarios.entrada01);
                    cmdmysql.Parameters.AddWithValue("@saida01", horarios.saida01);
                    cmdmysql.Parameters.AddWithValue("@entrada02", horarios.entrada02);
                    cmdmysql.Parameters.AddWithValue("@saida02", horarios.saida02);

                    StrConexaoMysql.Open();
                    cmdmysql.ExecuteNonQuery();
                    StrConexaoMysql.Close();


                    // "1" signals that the command ran; the affected-row count from
                    // ExecuteNonQuery is not checked, so a codigo with no row still gives "1".
                    return "1";
                }
                else
                {
                    cmdsql.CommandText = STRINSERT;
                    cmdsql.Connection = StrConexaoSqlserver;

                    cmdsql.Parameters.AddWithValue("@codigo", horarios.codigo);
                    cmdsql.Parameters.AddWithValue("@CH", horarios.CH);
                    cmdsql.Parameters.AddWithValue("@cor", horarios.cor);
                    cmdsql.Parameters.AddWithValue("@entrada01", horarios.entrada01);
                    cmdsql.Parameters.AddWithValue("@saida01", horarios.saida01);
                    cmdsql.Parameters.AddWithValue("@entrada02", horarios.entrada02);
                    cmdsql.Parameters.AddWithValue("@saida02", horarios.saida02);

                    StrConexaoSqlserver.Open();
                    cmdsql.ExecuteNonQuery();
                    StrConexaoSqlserver.Close();


                    return "1";
                }


            }
            catch (Exception ex)
            {
                String erroMsg;
                erroMsg = ex.Message;
                return "ERRO: Atualizando Usuário: " + erroMsg;
            }
            finally
            {
                // Runs after either return or the catch, so the connection is closed even when
                // Open succeeded and ExecuteNonQuery threw. Closing an already closed connection
                // does nothing.
                StrConexaoMysql?.Close();
                StrConexaoSqlserver?.Close();
            }

        }


        /// <summary>
        /// Deletes the row with the given codigo. It returns true once the command runs, whether or
        /// not a row matched; an exception inside the try yields false and its message is dropped.
        /// </summary>
        public Boolean Excluirhorario(int codigo, int tipobase, string strConexao)
        {

            String STRINSERT;


            STRINSERT = "DELETE FROM horarios " +
                "WHERE codigo = @codigo";


            SqlConnection StrConexaoSqlserver = new SqlConnection(strConexao);
            SqlCommand cmdsql = new SqlCommand(STRINSERT, StrConexaoSqlserver);


            MySqlConnection StrConexaoMysql = new MySqlConnection(strConexao);
            MySqlCommand cmdmysql = new MySqlCommand(STRINSERT, StrConexaoMysql);


            try
            {
                if (tipobase == 2)//Mysql
                {
                    cmdmysql.CommandText = STRINSERT;
                    cmdmysql.Connection = StrConexaoMysql;

                    cmdmysql.Parameters.AddWithValue("@codigo", codigo);

                    StrConexaoMysql.Open();
                    cmdmysql.ExecuteNonQuery();
                    StrConexaoMysql.Close();
                }
                else
                {
                    cmdsql.CommandText = STRINSERT;
                    cmdsql.Connection = StrConexaoSqlserver;

                    cmdsql.Parameters.AddWithValue("@codigo", codigo);

                    StrConexaoSqlserver.Open();
                    cmdsql.ExecuteNonQuery();
                    StrConexaoSqlserver.Close();
                }



                return true;

            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Removes every row of horarios, with no filter. It returns true on completion and false
        /// on an exception.
        /// </summary>
        public Boolean ExcluirTodososhorarios(int tipobase, string strConexao)
        {

            String STRINSERT;

            STRINSERT = "DELETE FROM horarios";


            SqlConnection StrConexaoSqlserver = new SqlConnection(strConexao);
            SqlCommand cmdsql = new SqlCommand(STRINSERT, StrConexaoSqlserver);


            MySqlConnection StrConexaoMysql = new MySqlConnection(strConexao);
            MySqlCommand cmdmysql = new MySqlCommand(STRINSERT, StrConexaoMysql);


            try
            {
                if (tipobase == 2)//Mysql
                {
                    cmdmysql.CommandText = STRINSERT;
                    cmdmysql.Connection = StrConexaoMysql;

                    StrConexaoMysql.Open();
                    cmdmysql.ExecuteNonQuery();
                    StrConexaoMysql.Close();
                }
                else
                {
                    cmdsql.CommandText = STRINSERT;
                    cmdsql.Connection = StrConexaoSqlserver;

                    StrConexaoSqlserver.Open();
                    cmdsql.ExecuteNonQuery();
                    StrConexaoSqlserver.Close();
                }



                return true;

            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Inserts a schedule and returns its new codigo as text, or a message starting with "ERRO"
        /// on failure. Non-premium clients write locally with a code computed here, and premium
        /// clients get the code from the database.
        /// </summary>
        public String GravarHorarios(ItemHorarios horarios,  int tipobase, string strConexao)

        {
            String STRINSERT;

            // No column list is given, so the values line up with the table's columns by position.
            // codigo comes first in the text and is never bound as a parameter.
            STRINSERT = "INSERT INTO horarios VALUES(codigo,  @CH, @cor ,@entrada01 , @saida01 ,"+
                "@entrada02 , @saida02  )" ;


            //SE O CLIENTE É GRATIS GRAVA NO BANCO OFFLINE
            #region não premium
            if (!App.Globais.Premium)
            {
                //RETORNA MAIOR codigo
                int codigo = FuncoesDataBaseOffline.RetornaMaiorCodigo_Horario_Local(App.Globais.ConexaoClienteCNPJ);
                // The next local code is one past the largest stored one; for example, a largest
                // of 12 gives 13. It is also written into horarios.codigo, so the caller's object
                // carries the new code after the call.
                codigo = codigo + 1;
                horarios.codigo = codigo;

                // This branch runs before the try, so an exception from the offline calls reaches
                // the caller instead of becoming an "ERRO" string.
                if (FuncoesDataBaseOffline.GravarHorarioOFFLINE(horarios, App.Globais.ConexaoClienteCNPJ))
                {
                    return codigo.ToString();
                }
                else
                {
                    return "ERRO BASE LOCAL GRAVAR HORARIOS";
                }
            }
            #endregion

            //CLIENTE PREMIUM VAI PARA O MYSQL
            #region premium

            SqlConnection StrConexaoSqlserver = new SqlConnection(strConexao);
            SqlCommand cmdsql = new SqlCommand(STRINSERT, StrConexaoSqlserver);


            MySqlConnection StrConexaoMysql = new MySqlConnection(strConexao);
            MySqlCommand cmdmysql = new MySqlCommand(STRINSERT, StrConexaoMysql);

           
            try
            {
                if (tipobase == 2)//Mysql
                {
                    // MySQL receives the text unchanged, with codigo as the first value; the key
                    // is read afterwards from the command's LastInsertedId.
                    cmdmysql.CommandText = STRINSERT;
                    cmdmysql.Connection = StrConexaoMysql;
                    
                    cmdmysql.Parameters.AddWithValue("@CH", horarios.CH);
                    cmdmysql.Parameters.AddWithValue("@cor", horarios.cor);
                    cmdmysql.Parameters.AddWithValue("@entrada01", horarios.entrada01);
                    cmdmysql.Parameters.AddWithValue("@saida01", horarios.saida01);
                    cmdmysql.Parameters.AddWithValue("@entrada02", horarios.entrada02);
                    cmdmysql.Parameters.AddWithValue("@saida02", horarios.saida02);

                    StrConexaoMysql.Open();
                    cmdmysql.ExecuteNonQuery();
                    StrConexaoMysql.Close();
                }
                else
                {
                    // SQL Server gets the text without the leading codigo value, and
                    // SCOPE_IDENTITY then puts the key generated in this scope into the output
                    // parameter @novoid. The Replace matches the literal exactly, two spaces
                    // included, so an edit to the INSERT text above has to keep that fragment.
                    cmdsql.CommandText = STRINSERT.Replace("VALUES(codigo,  ", "VALUES(") + "; SET @novoid = SCOPE_IDENTITY()";
                    cmdsql.Connection = StrConexaoSqlserver;
                    cmdsql.Parameters.Add("@novoid", SqlDbType.Int).Direction = ParameterDirection.Output;
                    
                    cmdsql.Parameters.AddWithValue("@CH", horarios.CH);
                    cmdsql.Parameters.AddWithValue("@cor", horarios.cor);
                    cmdsql.Parameters.AddWithValue("@entrada01", horarios.entrada01);
                    cmdsql.Parameters.AddWithValue("@saida01", horarios.saida01);
                    cmdsql.Parameters.AddWithValue("@entrada02", horarios.entrada02);
                    cmdsql.Parameters.AddWithValue("@saida02", horarios.saida02);

                    StrConexaoSqlserver.Open();
                    cmdsql.ExecuteNonQuery();
                    StrConexaoSqlserver.Close();
                }

                {
                    int ultimocadastro;
                    // Read after the connection is closed; both values stay on the command
                    // objects. LastInsertedId is a long and is narrowed to int here.
                    ultimocadastro = tipobase == 2 ? (int)cmdmysql.LastInsertedId : Convert.ToInt32(cmdsql.Parameters["@novoid"].Value);
                    return ultimocadastro.ToString();

                }



            }
            catch (Exception ex)
            {
                String erroMsg;
                erroMsg = ex.Message;
                return "ERRO: Não foi possível SALVAR Horário! " + erroMsg;
            }
            #endregion premium

        }


        /// <summary>
        /// Returns the largest codigo in horarios from the server: 0 when the table is empty and -1
        /// when the query fails.
        /// </summary>
        public int RetornaMaiorcodigoCadastradohorarios(int tipobase, string strConexao)
        {

            string strquery;
            strquery = "SELECT max(codigo) FROM horarios";

            DataTable dttableclasse;
            DataSet dsdadosclasse = new DataSet();

            SqlConnection StrConexaoSqlserver = new SqlConnection(strConexao);
            SqlCommand cmdsql = new SqlCommand(strquery, StrConexaoSqlserver);


            MySqlConnection StrConexaoMysql = new MySqlConnection(strConexao);
            MySqlCommand cmdmysql = new MySqlCommand(strquery, StrConexaoMysql);



            try
            {



                // Same engine split as the other methods: 2 runs on MySQL, any other value on SQL
                // Server.
                if (tipobase == 2)//Mysql
                {
                    cmdmysql.CommandText = strquery;
                    cmdmysql.Connection = StrConexaoMysql;
                    StrConexaoMysql.Open();
                    MySqlDataAdapter sda = new MySqlDataAdapter(cmdmysql);
                    sda.Fill(dsdadosclasse);
                    dttableclasse = dsdadosclasse.Tables[0];
                    StrConexaoMysql.Close();
                }
                else
                {
                    cmdsql.CommandText = strquery;
                    cmdsql.Connection = StrConexaoSqlserver;
                    StrConexaoSqlserver.Open();
                    SqlDataAdapter sda = new SqlDataAdapter(cmdsql);
                    sda.Fill(dsdadosclasse);
                    dttableclasse = dsdadosclasse.Tables[0];
                    StrConexaoSqlserver.Close();
                }




                foreach (DataRow dr in dttableclasse.Rows)
                {
                    // MAX over an empty table yields NULL, which reads back as an empty string and
                    // maps to 0.
                    if (dr[0].ToString() == "")
                    {
                        return 0;

                    }
                    else
                    {
                        return Convert.ToInt32(dr[0].ToString());
                    }
                }

                // The aggregate returns one row, so this is reached only when the result has no
                // rows at all.
                return -1;


            }
            catch (Exception ex)
            {

                return -1;
            }
        }

        /// <summary>
        /// Checks whether a row with the given codigo exists: "0" for none, "1" for at least one,
        /// "ERRO: ..." on an exception. The code arrives as text and is bound as a parameter, with
        /// null sent as an empty string.
        /// </summary>
        public String Verificasecodigohorariosexiste(string codigohorarios, int tipobase, string strConexao)
        {
            //VERIFICA SE EXISTE ALGUM CODIGO HORARIOS ANTES DE GRAVAR

            string strconsulta;
            strconsulta = "SELECT * FROM horarios where codigo = @codigo";

            SqlConnection StrConexaoSqlserver = new SqlConnection(strConexao);
            SqlCommand cmdsql = new SqlCommand(strconsulta, StrConexaoSqlserver);


            MySqlConnection StrConexaoMysql = new MySqlConnection(strConexao);
            MySqlCommand cmdmysql = new MySqlCommand(strconsulta, StrConexaoMysql);

            cmdsql.Parameters.AddWithValue("@codigo", codigohorarios ?? "");
            cmdmysql.Parameters.AddWithValue("@codigo", codigohorarios ?? "");


            DataTable dttableclasse;
            DataSet dsdadosclasse = new DataSet();
           
            try
            {
                if (tipobase == 2)//Mysql
                {
                    cmdmysql.CommandText = strconsulta;
                    cmdmysql.Connection = StrConexaoMysql;
                    StrConexaoMysql.Open();
                    MySqlDataAdapter sda = new MySqlDataAdapter(cmdmysql);
                    sda.Fill(dsdadosclasse);
                    dttableclasse = dsdadosclasse.Tables[0];
                    StrConexaoMysql.Close();
                }
                else
                {
                    cmdsql.CommandText = strconsulta;
                    cmdsql.Connection = StrConexaoSqlserver;
                    StrConexaoSqlserver.Open();
                    SqlDataAdapter sda = new SqlDataAdapter(cmdsql);
                    sda.Fill(dsdadosclasse);
                    dttableclasse = dsdadosclasse.Tables[0];
                    StrConexaoSqlserver.Close();
                }



                // The whole matching row set is loaded just to count it, and two rows with the
                // same code give "1" just as one does.
                if (dttableclasse.Rows.Count == 0)//Não existe
                {
                    return "0";
                }
                else//Existe
                {
                    return "1";

                }

            }
            catch (Exception ex)
            {
                string erroMsg;
                erroMsg = ex.Message;
                return "ERRO: " + erroMsg;

            }
        }

        /// <summary>
        /// The same lookup as RetornaMaiorcodigoCadastradohorarios, whose name differs only in the
        /// capital H, except that non-premium clients are answered from the local store.
        /// </summary>
        internal int RetornaMaiorcodigoCadastradoHorarios(int tipobase, string strConexao)
        {

            //SE O CLIENTE É GRATIS GRAVA NO BANCO OFFLINE
            #region não premium
            if (!App.Globais.Premium)
            {
                // Dots, slashes and hyphens are removed from the CNPJ value before the offline
                // lookup. This branch sits outside the try, so its exceptions reach the caller.
                return FuncoesDataBaseOffline.RetornaMaiorCodigo_Horario_Local(App.Globais.ConexaoClienteCNPJ.Replace(".", "").Replace("/", "").Replace("-", ""));
            }
            #endregion


            string strquery;
            strquery = "SELECT max(codigo) FROM horarios";

            DataTable dttableclasse;
            DataSet dsdadosclasse = new DataSet();

            SqlConnection StrConexaoSqlserver = new SqlConnection(strConexao);
            SqlCommand cmdsql = new SqlCommand(strquery, StrConexaoSqlserver);


            MySqlConnection StrConexaoMysql = new MySqlConnection(strConexao);
            MySqlCommand cmdmysql = new MySqlCommand(strquery, StrConexaoMysql);



            try
            {



                if (tipobase == 2)//Mysql
                {
                    cmdmysql.CommandText = strquery;
                    cmdmysql.Connection = StrConexaoMysql;
                    StrConexaoMysql.Open();
                    MySqlDataAdapter sda = new MySqlDataAdapter(cmdmysql);
                    sda.Fill(dsdadosclasse);
                    dttableclasse = dsdadosclasse.Tables[0];
                    StrConexaoMysql.Close();
                }
                else
                {
                    cmdsql.CommandText = strquery;
                    cmdsql.Connection = StrConexaoSqlserver;
                    StrConexaoSqlserver.Open();
                    SqlDataAdapter sda = new SqlDataAdapter(cmdsql);
                    sda.Fill(dsdadosclasse);
                    dttableclasse = dsdadosclasse.Tables[0];
                    StrConexaoSqlserver.Close();
                }




                foreach (DataRow dr in dttableclasse.Rows)
                {
                    // The same mapping as above: a NULL maximum gives 0, and a missing row or a
                    // failure gives -1.
                    if (dr[0].ToString() == "")
                    {
                        return 0;

                    }
                    else
                    {
                        return Convert.ToInt32(dr[0].ToString());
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
        /// Inserts a cargahorarias row with the given nome, marked active and dated today, and
        /// returns the new key as text or an "ERRO" message. The key comes from the database, as in
        /// GravarHorarios.
        /// </summary>
        public String GravarCargaHoraria(int codigo, string nome, int tipobase, string strConexao)

        {
            String STRINSERT;

            STRINSERT = "INSERT INTO cargahorarias VALUES(codigo,  @datacadastro, @nome ,@ativo )";


            SqlConnection StrConexaoSqlserver = new SqlConnection(strConexao);
            SqlCommand cmdsql = new SqlCommand(STRINSERT, StrConexaoSqlserver);


            MySqlConnection StrConexaoMysql = new MySqlConnection(strConexao);
            MySqlCommand cmdmysql = new MySqlCommand(STRINSERT, StrConexaoMysql);

            

            try
            {
                if (tipobase == 2)//Mysql
                {
                    cmdmysql.CommandText = STRINSERT;
                    cmdmysql.Connection = StrConexaoMysql;

                    // The registration date is sent as day/month/four-digit-year text from the
                    // local clock rather than as a date value, and ativo is 1 on every insert.
                    cmdmysql.Parameters.AddWithValue("@datacadastro", DateTime.Now.ToString("dd/MM/yyyy"));
                    cmdmysql.Parameters.AddWithValue("@nome", nome);
                    cmdmysql.Parameters.AddWithValue("@ativo", 1);

                    StrConexaoMysql.Open();
                    cmdmysql.ExecuteNonQuery();
                    StrConexaoMysql.Close();
                }
                else
                {
                    // The same placeholder removal and SCOPE_IDENTITY read as in GravarHorarios;
                    // here too the Replace needs the exact two-space fragment of the INSERT text.
                    cmdsql.CommandText = STRINSERT.Replace("VALUES(codigo,  ", "VALUES(") + "; SET @novoid = SCOPE_IDENTITY()";
                    cmdsql.Connection = StrConexaoSqlserver;

                    cmdsql.Parameters.AddWithValue("@datacadastro", DateTime.Now.ToString("dd/MM/yyyy"));
                    cmdsql.Parameters.AddWithValue("@nome", nome);
                    cmdsql.Parameters.AddWithValue("@ativo", 1);
                    // Named parameters are matched by name, so adding @novoid after the inputs
                    // does not change how the statement binds.
                    cmdsql.Parameters.Add("@novoid", SqlDbType.Int).Direction = ParameterDirection.Output;


                    StrConexaoSqlserver.Open();
                    cmdsql.ExecuteNonQuery();
                    StrConexaoSqlserver.Close();
                }

                {
                    int ultimocadastro;
                    // The MySQL key comes from LastInsertedId and the SQL Server key from the
                    // @novoid output parameter; both are returned as decimal text.
                    ultimocadastro = tipobase == 2 ? (int)cmdmysql.LastInsertedId : Convert.ToInt32(cmdsql.Parameters["@novoid"].Value);
                    return ultimocadastro.ToString();

                }



            }
            catch (Exception ex)
            {
                String erroMsg;
                erroMsg = ex.Message;
                // Failures share the message prefix used by GravarHorarios, so callers detect them
                // by the leading "ERRO".
                return "ERRO: Não foi possível SALVAR Horário! " + erroMsg;
            }

        }


    }

}
