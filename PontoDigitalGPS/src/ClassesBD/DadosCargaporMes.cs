/*
 * Reads and writes rows of the cargapormes table (the 31 text columns d01–d31 plus mes, ano,
 * cargahoraria and codigogerado) and rows of cargahorarias, against either MySQL or SQL Server.
 * Most methods build both a SqlClient and a MySqlConnector command from the same connection
 * string, put their SQL into the shared strInstrucao field, and then run only the provider chosen
 * by tipobase: 2 means MySQL, any other value means SQL Server. Several methods first check
 * App.Globais.Premium and, when it is false, pass the work to FuncoesDataBaseOffline with
 * App.Globais.ConexaoClienteCNPJ instead of contacting the server. Failures come back as null,
 * false, -1, an "ERRO" list or an error string, depending on the method, while a few methods let
 * exceptions reach the caller. Duplicarcargapormes calls GravarCargaporMes on a fresh instance to
 * copy every month of one code to another code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using MySqlConnector;
using Ponto_Digital_GPS.Models;

namespace Ponto_Digital_GPS.ClassesBD
{
    /// <summary>
    /// The class keeps no connection between calls. Its one field, strInstrucao, is overwritten by
    /// most methods, so overlapping calls from different threads must not share one instance.
    /// </summary>
    class DadosCargaporMes
    {
        /// <summary>
        /// Holds the last SQL statement this instance built. Commands are created with whatever
        /// text it held from the previous call and receive the new statement only through the later
        /// CommandText assignment, so that assignment must stay ahead of every Fill or Execute.
        /// </summary>
        public string strInstrucao = string.Empty;
        #region .:: Funções de Banco ::.

        //RETORNA LISTA COM OS DADOS  
        public List<ItemCargaporMes> RetornaDadosCargaporMes(int codigocargahoraria, string mes, string ano, int tipobase, string strConexao)
        {
            // Returns one ItemCargaporMes per matching row, or an empty list when nothing matches.
            // It returns null when any step throws, including when a row's cargahoraria does not
            // parse as an integer.
            try
            {

                // When App.Globais.Premium is false the server is never contacted. The offline
                // store selected by App.Globais.ConexaoClienteCNPJ answers instead, and strConexao
                // and tipobase are ignored.
                if (!App.Globais.Premium)
                {
                    return FuncoesDataBaseOffline.RetornaDadosCargaporMes_OFFLINE(codigocargahoraria, mes, ano, App.Globais.ConexaoClienteCNPJ);
                }

                // Both provider objects are built from the same strConexao, but only the one
                // chosen by tipobase is opened later. The command text passed here is the previous
                // statement and is replaced below.
                SqlConnection connString = new SqlConnection(strConexao);
                SqlCommand oCmd = new SqlCommand(strInstrucao, connString);
                MySqlConnection mySqlConnectionconnString = new MySqlConnection(strConexao);
                MySqlCommand MySqlConnectionoCmd = new MySqlCommand(strInstrucao, mySqlConnectionconnString);
                DataTable dt; DataSet dts = new DataSet();
                // The filter depends on which arguments are empty. Only code 0 with both mes and
                // ano equal to "" returns the whole table. A null mes or ano does not count as
                // empty in these tests.
                if ((codigocargahoraria == 0)  && (mes == "") && (ano == ""))
                {
                    strInstrucao = "SELECT * FROM cargapormes";
                }
                else if ((codigocargahoraria > 0))
                {
                    // For a positive code, the filter works as follows. No month and no year
                    // filters on the code alone. A year without a month filters on code and year.
                    // Every other combination, including a month without a year, filters on code,
                    // month and year. Example: code 5, mes "", ano "A" gives WHERE cargahoraria
                    // ='5' AND ano = @ano.
                    if((mes == "") && (ano == ""))
                        strInstrucao = "SELECT * FROM cargapormes WHERE cargahoraria ='" + codigocargahoraria + "'";
                    else if ((mes == "") && (ano != ""))
                        strInstrucao = "SELECT * FROM cargapormes WHERE cargahoraria ='" + codigocargahoraria + "' AND ano = @ano";
                    else
                        strInstrucao = "SELECT * FROM cargapormes WHERE cargahoraria ='" + codigocargahoraria + "' AND mes = @mes AND ano = @ano";
                }
                else
                {
                    // This branch is reached for a code of 0 or below when mes or ano is not
                    // empty, or when either is null. A year alone filters by year only. Otherwise
                    // code, month and year are all required, so code 0 with mes "03" and ano ""
                    // matches only rows with cargahoraria 0, mes 03 and an empty ano.
                    if (mes == "" && ano != "")
                        strInstrucao = "SELECT * FROM cargapormes WHERE ano = @ano";
                    else
                        strInstrucao = "SELECT * FROM cargapormes WHERE cargahoraria ='" + codigocargahoraria + "' AND mes = @mes AND ano = @ano";
                }

                // @mes and @ano are bound on both commands whichever statement was chosen, with
                // null becoming "". So code 5 with mes and ano both null runs the three-part
                // filter against two empty strings.
                oCmd.Parameters.AddWithValue("@mes", mes ?? "");
                oCmd.Parameters.AddWithValue("@ano", ano ?? "");
                MySqlConnectionoCmd.Parameters.AddWithValue("@mes", mes ?? "");
                MySqlConnectionoCmd.Parameters.AddWithValue("@ano", ano ?? "");

                // tipobase 2 selects MySQL; every other value, including 0 and negatives, goes to
                // SQL Server. The DataAdapter fills a DataSet created for this call, so Tables[0]
                // holds this query's result.
                if (tipobase == 2)
                {
                    MySqlConnectionoCmd.CommandText = strInstrucao; MySqlConnectionoCmd.Connection = mySqlConnectionconnString;
                    mySqlConnectionconnString.Open(); new MySqlDataAdapter(MySqlConnectionoCmd).Fill(dts);
                    dt = dts.Tables[0]; mySqlConnectionconnString.Close();
                }
                else
                {
                    oCmd.CommandText = strInstrucao; oCmd.Connection = connString;
                    connString.Open(); new SqlDataAdapter(oCmd).Fill(dts);
                    dt = dts.Tables[0]; connString.Close();
                }

                List<ItemCargaporMes> lstcargapormes = new List<ItemCargaporMes>();

                // Each row is copied column by column. The day columns keep their text form, so a
                // DBNull day becomes "".
                foreach (DataRow item in dt.Rows)
                {
                    ItemCargaporMes cargapormes = new ItemCargaporMes();

                    // Convert.ToInt32 on the text form throws for an empty or non-numeric
                    // cargahoraria. That ends the whole list, and the catch returns null.
                    cargapormes.cargahoraria = Convert.ToInt32(item["cargahoraria"].ToString());
                    cargapormes.ano = item["ano"].ToString();
                    cargapormes.mes = item["mes"].ToString();
                    cargapormes.codigogerado = item["codigogerado"].ToString();

                    //FORMATO DE MES 
                    cargapormes.d01 = item["d01"].ToString();
                    cargapormes.d02 = item["d02"].ToString();
                    cargapormes.d03 = item["d03"].ToString();
                    cargapormes.d04 = item["d04"].ToString();
                    cargapormes.d05 = item["d05"].ToString();
                    cargapormes.d06 = item["d06"].ToString();
                    cargapormes.d07 = item["d07"].ToString();
                    cargapormes.d08 = item["d08"].ToString();
                    cargapormes.d09 = item["d09"].ToString();
                    cargapormes.d10 = item["d10"].ToString();
                    cargapormes.d11 = item["d11"].ToString();
                    cargapormes.d12 = item["d12"].ToString();
                    cargapormes.d13 = item["d13"].ToString();
                    cargapormes.d14 = item["d14"].ToString();
                    cargapormes.d15 = item["d15"].ToString();
                    cargapormes.d16 = item["d16"].ToString();
                    cargapormes.d17 = item["d17"].ToString();
                    cargapormes.d18 = item["d18"].ToString();
                    cargapormes.d19 = item["d19"].ToString();
                    cargapormes.d20 = item["d20"].ToString();
                    cargapormes.d21 = item["d21"].ToString();
                    cargapormes.d22 = item["d22"].ToString();
                    cargapormes.d23 = item["d23"].ToString();
                    cargapormes.d24 = item["d24"].ToString();
                    cargapormes.d25 = item["d25"].ToString();
                    cargapormes.d26 = item["d26"].ToString();
                    cargapormes.d27 = item["d27"].ToString();
                    cargapormes.d28 = item["d28"].ToString();
                    cargapormes.d29 = item["d29"].ToString();
                    cargapormes.d30 = item["d30"].ToString();
                    cargapormes.d31 = item["d31"].ToString();

                    // Rows are added in the order the reader delivers them; the statement has no
                    // ORDER BY.
                    lstcargapormes.Add(cargapormes);
                }
                return lstcargapormes;
            }
            catch (Exception ex)
            {
                // Callers receive only null, so a failed query and an unparsable row look the same
                // to them.
                string strErro = ex.Message;
                return null;
            }
        }

        public List<ItemCargaHoraria> RetornaDadosCargaHorarias(int codigocargahoraria, string descricaocarga, int tipobase, string strConexao)
        {
            // Returns the cargahorarias rows as ItemCargaHoraria, an empty list when none match,
            // or null on any exception.
            try
            {

                // Offline mode answers from FuncoesDataBaseOffline, keyed by
                // App.Globais.ConexaoClienteCNPJ, and never touches strConexao.
                if (!App.Globais.Premium)
                {
                    return FuncoesDataBaseOffline.RetornaDadosCargaHorarias_OFFLINE(codigocargahoraria, descricaocarga, App.Globais.ConexaoClienteCNPJ);
                }


                SqlConnection connString = new SqlConnection(strConexao);
                SqlCommand oCmd = new SqlCommand(strInstrucao, connString);
                MySqlConnection mySqlConnectionconnString = new MySqlConnection(strConexao);
                MySqlCommand MySqlConnectionoCmd = new MySqlCommand(strInstrucao, mySqlConnectionconnString);
                DataTable dt; DataSet dts = new DataSet();
                // This default reads every row. It is kept when the code is 0 or below and
                // descricaocarga is exactly "".
                strInstrucao = "SELECT * FROM cargahorarias";
                // A positive code takes priority over the description, which is then ignored.
                if (codigocargahoraria > 0)
                {
                    strInstrucao = "SELECT * FROM cargahorarias WHERE codigo ='" + codigocargahoraria + "'";
                }
                else
                {
                    // A null descricaocarga passes this test (null != "") and is concatenated as
                    // empty text. The pattern then becomes "%%", which matches every row whose
                    // descricao is not NULL.
                    if (descricaocarga != "")
                    {
                        strInstrucao = "SELECT * FROM cargahorarias WHERE descricao LIKE @descricao";
                        // The wildcards are added around the value rather than in the SQL, which
                        // makes this a contains-match. Any % or _ typed in the description keeps
                        // its LIKE meaning.
                        oCmd.Parameters.AddWithValue("@descricao", "%" + descricaocarga + "%");
                        MySqlConnectionoCmd.Parameters.AddWithValue("@descricao", "%" + descricaocarga + "%");
                    }
                }

                if (tipobase == 2)
                {
                    MySqlConnectionoCmd.CommandText = strInstrucao; MySqlConnectionoCmd.Connection = mySqlConnectionconnString;
                    mySqlConnectionconnString.Open(); new MySqlDataAdapter(MySqlConnectionoCmd).Fill(dts);
                    dt = dts.Tables[0]; mySqlConnectionconnString.Close();
                }
                else
                {
                    oCmd.CommandText = strInstrucao; oCmd.Connection = connString;
                    connString.Open(); new SqlDataAdapter(oCmd).Fill(dts);
                    dt = dts.Tables[0]; connString.Close();
                }

                List<ItemCargaHoraria> lstCargaHorarias = new List<ItemCargaHoraria>();
                // Maps codigo, datacadastro, nome and ativo. Both codigo and ativo must hold
                // integer text, or the call falls into the catch and returns null.
                foreach (DataRow item in dt.Rows)
                {
                    ItemCargaHoraria cargaHarias = new ItemCargaHoraria();

                    cargaHarias.codigo = Convert.ToInt32(item["codigo"].ToString());
                    cargaHarias.datacadastro = item["datacadastro"].ToString();
                    cargaHarias.nome = item["nome"].ToString();
                    cargaHarias.ativo = Convert.ToInt32(item["ativo"].ToString());
                    lstCargaHorarias.Add(cargaHarias);
                }
                return lstCargaHorarias;
            }
            catch (Exception ex)
            {
                string strErro = ex.Message;
                return null;
            }
        }

        //RETORNA OS DADOS DE UMA CARGA ESPECIFICA 
        public List<string> Retornadadoscargapormesviacodigogerado(string codigogerado, int tipobase, string strConexao)
        {

            // Flattens matching rows into one string list of 35 entries per row, in the order
            // d01…d31, mes, ano, cargahoraria, codigogerado. Entry 31 + 35×k is therefore the
            // month of row k. This method has no offline branch.
            try
            {
                SqlConnection connString = new SqlConnection(strConexao);
                SqlCommand oCmd = new SqlCommand(strInstrucao, connString);
                MySqlConnection mySqlConnectionconnString = new MySqlConnection(strConexao);
                MySqlCommand MySqlConnectionoCmd = new MySqlCommand(strInstrucao, mySqlConnectionconnString);
                DataTable dt; DataSet dts = new DataSet();

                // An empty codigogerado lists the whole table. A null codigogerado is not treated
                // as empty and is bound as "", which matches only rows whose codigogerado is
                // empty.
                if (codigogerado == "")
                {
                    strInstrucao = "SELECT * FROM cargapormes";
                }
                else
                {
                    strInstrucao = "SELECT * FROM cargapormes WHERE codigogerado = @codigogerado";
                    oCmd.Parameters.AddWithValue("@codigogerado", codigogerado ?? "");
                    MySqlConnectionoCmd.Parameters.AddWithValue("@codigogerado", codigogerado ?? "");
                }

                if (tipobase == 2)
                {
                    MySqlConnectionoCmd.CommandText = strInstrucao; MySqlConnectionoCmd.Connection = mySqlConnectionconnString;
                    mySqlConnectionconnString.Open(); new MySqlDataAdapter(MySqlConnectionoCmd).Fill(dts);
                    dt = dts.Tables[0]; mySqlConnectionconnString.Close();

                }
                else
                {
                    oCmd.CommandText = strInstrucao; oCmd.Connection = connString;
                    connString.Open(); new SqlDataAdapter(oCmd).Fill(dts);
                    dt = dts.Tables[0]; connString.Close();
                }



                List<string> listadados = new List<string>();

                foreach (DataRow item in dt.Rows)
                {
                    //FORMATO DE MES 
                    for (int i = 1; i <= 31; i++)
                    {
                        // The format "0#" pads to two digits, so i = 7 gives column d07 and i = 12
                        // gives d12, matching the table's column names.
                        string colunadia = "d" + (i).ToString("0#");
                        var dadoCelula = item[colunadia].ToString();
                        listadados.Add(dadoCelula);
                    }

                    // After the 31 days come mes, ano, cargahoraria and codigogerado, all as text;
                    // a DBNull value becomes "".
                    string mes = item["mes"].ToString();
                    string ano = item["ano"].ToString();
                    listadados.Add(mes);
                    listadados.Add(ano);
                    listadados.Add(item["cargahoraria"].ToString());
                    listadados.Add(item["codigogerado"].ToString());
                }

                return listadados;
            }
            catch (Exception ex)
            {
                // On failure the list holds exactly "ERRO" and the message. Callers must check the
                // first element before reading the list as row data.
                return new List<string>() { "ERRO", ex.Message };
            }
        }

        // classe para retorno de dados da carga
        public class CargapormesObj
        {
            /// <summary>
            /// cargahoraria defaults to 0 and every text field starts as String.Empty, so an object
            /// with nothing assigned still flattens to non-null strings.
            /// </summary>
            public int cargahoraria;
            /// <summary>
            /// d01–d31 follow the day columns of cargapormes in table order, and mes, ano and
            /// codigogerado come after them.
            /// </summary>
            public string d01 = String.Empty;
            public string d02 = String.Empty;
            public string d03 = String.Empty;
            public string d04 = String.Empty;
            public string d05 = String.Empty;
            public string d06 = String.Empty;
            public string d07 = String.Empty;
            public string d08 = String.Empty;
            public string d09 = String.Empty;
            public string d10 = String.Empty;
            public string d11 = String.Empty;
            public string d12 = String.Empty;
            public string d13 = String.Empty;
            public string d14 = String.Empty;
            public string d15 = String.Empty;
            public string d16 = String.Empty;
            public string d17 = String.Empty;
            public string d18 = String.Empty;
            public string d19 = String.Empty;
            public string d20 = String.Empty;
            public string d21 = String.Empty;
            public string d22 = String.Empty;
            public string d23 = String.Empty;
            public string d24 = String.Empty;
            public string d25 = String.Empty;
            public string d26 = String.Empty;
            public string d27 = String.Empty;
            public string d28 = String.Empty;
            public string d29 = String.Empty;
            public string d30 = String.Empty;
            public string d31 = String.Empty;
            public string mes = String.Empty;
            public string ano = String.Empty;
            public string codigogerado = String.Empty;
        }

        //RETORNA OS DADOS DE UMA CARGA POR ANO
        public List<string> RetornadadosCargaHorariapormesAnual(int codigocarga, int ano, List<string> listadados, int tipobase, string strConexao)
        {
            // On the offline path, the rows from the offline store are flattened here with the
            // same 35-entries-per-row layout. The list returned is a new one, not listadados. This
            // branch sits outside the try, so an exception from the offline call reaches the
            // caller.
            if (!App.Globais.Premium)
            {
                List<CargapormesObj> cargapFunc = FuncoesDataBaseOffline.RetornadadosCargaHorariapormesAnual_OFFLINE(codigocarga, ano, listadados, App.Globais.ConexaoClienteCNPJ);
                List<string> mazu = new List<string>();
                // A null offline result becomes an empty list rather than null.
                if (cargapFunc == null){ return mazu;}
                // The entries are pushed in the same order as the server path below, so both
                // branches give callers the same layout.
                for (int x = 0; x < cargapFunc.Count; x++)
                {
                    string colunadia;
                    colunadia = cargapFunc[x].d01;
                    mazu.Add(colunadia);
                    mazu.Add(cargapFunc[x].d02);
                    mazu.Add(cargapFunc[x].d03);
                    mazu.Add(cargapFunc[x].d04);
                    mazu.Add(cargapFunc[x].d05);
                    mazu.Add(cargapFunc[x].d06);
                    mazu.Add(cargapFunc[x].d07);
                    mazu.Add(cargapFunc[x].d08);
                    mazu.Add(cargapFunc[x].d09);
                    mazu.Add(cargapFunc[x].d10);
                    mazu.Add(cargapFunc[x].d11);
                    mazu.Add(cargapFunc[x].d12);
                    mazu.Add(cargapFunc[x].d13);
                    mazu.Add(cargapFunc[x].d14);
                    mazu.Add(cargapFunc[x].d15);
                    mazu.Add(cargapFunc[x].d16);
                    mazu.Add(cargapFunc[x].d17);
                    mazu.Add(cargapFunc[x].d18);
                    mazu.Add(cargapFunc[x].d19);
                    mazu.Add(cargapFunc[x].d20);
                    mazu.Add(cargapFunc[x].d21);
                    mazu.Add(cargapFunc[x].d22);
                    mazu.Add(cargapFunc[x].d23);
                    mazu.Add(cargapFunc[x].d24);
                    mazu.Add(cargapFunc[x].d25);
                    mazu.Add(cargapFunc[x].d26);
                    mazu.Add(cargapFunc[x].d27);
                    mazu.Add(cargapFunc[x].d28);
                    mazu.Add(cargapFunc[x].d29);
                    mazu.Add(cargapFunc[x].d30);
                    mazu.Add(cargapFunc[x].d31);

                    string mes = cargapFunc[x].mes;
                    string _ano = cargapFunc[x].ano;
                    mazu.Add(mes);
                    mazu.Add(_ano);
                    mazu.Add(cargapFunc[x].cargahoraria.ToString());
                    // codigogerado is already a string, so ToString returns the same text. A null
                    // codigogerado would throw a NullReferenceException here, outside any try.
                    mazu.Add(cargapFunc[x].codigogerado.ToString());
                }
                return mazu;
            }

            
            try
            {

                SqlConnection connString = new SqlConnection(strConexao);
                SqlCommand oCmd = new SqlCommand(strInstrucao, connString);
                MySqlConnection mySqlConnectionconnString = new MySqlConnection(strConexao);
                MySqlCommand MySqlConnectionoCmd = new MySqlCommand(strInstrucao, mySqlConnectionconnString);
                DataTable dt; DataSet dts = new DataSet();

                // Year and code are inserted into the text as bare numbers. For example, ano 5 and
                // code 12 give WHERE ano = 5 AND cargahoraria =12.
                strInstrucao = "SELECT * FROM cargapormes WHERE ano = " + ano.ToString() + " AND cargahoraria =" + codigocarga.ToString() + "";

                if (tipobase == 2)
                {
                    MySqlConnectionoCmd.CommandText = strInstrucao; MySqlConnectionoCmd.Connection = mySqlConnectionconnString;
                    mySqlConnectionconnString.Open(); new MySqlDataAdapter(MySqlConnectionoCmd).Fill(dts);
                    dt = dts.Tables[0]; mySqlConnectionconnString.Close();

                }
                else
                {
                    oCmd.CommandText = strInstrucao; oCmd.Connection = connString;
                    connString.Open(); new SqlDataAdapter(oCmd).Fill(dts);
                    dt = dts.Tables[0]; connString.Close();
                }



                
                // Server rows are appended to the caller's listadados, and that same list is
                // returned, so anything already in it stays at the front. If an exception occurs,
                // the caller's list keeps the rows added so far while the method returns a
                // separate "ERRO" list.
                foreach (DataRow item in dt.Rows)
                {
                    string colunadia;
                    //FORMATO DE MES 
                    for (int i = 1; i <= 31; i++)
                    {
                        // Uses the same two-digit column naming as above: d01 up to d31.
                        colunadia = "d" + (i).ToString("0#").ToString();

                        var dadoCelula = item[colunadia].ToString();
                        listadados.Add(dadoCelula);
                    }

                    string mes = item["mes"].ToString();
                    string _ano = item["ano"].ToString();
                    listadados.Add(mes);
                    listadados.Add(_ano);
                    listadados.Add(item["cargahoraria"].ToString());
                    listadados.Add(item["codigogerado"].ToString());
                }

                return listadados;
            }
            catch (Exception ex)
            {
                return new List<string>() { "ERRO", ex.Message };
            }
        }



        //ATUALIZAR DADOS CARGA
        public bool Atualizarcargapormes(ItemCargaporMes cargapormes, int tipobase, string strConexao)
        {
            // Offline mode hands the item to FuncoesDataBaseOffline and returns its result
            // directly.
            if (!App.Globais.Premium)
            {
                return FuncoesDataBaseOffline.Atualizarcargapormes_OFFLINE(cargapormes, App.Globais.ConexaoClienteCNPJ);
            }

            // These objects are created outside the try so the catch can close both connections.
            SqlConnection connString = new SqlConnection(strConexao);
            SqlCommand oCmd = new SqlCommand(strInstrucao, connString);
            MySqlConnection mySqlConnectionconnString = new MySqlConnection(strConexao);
            MySqlCommand MySqlConnectionoCmd = new MySqlCommand(strInstrucao, mySqlConnectionconnString);
            try
            {
                // Builds "d01 = @d01, d02 = @d02, … d31 = @d31, " in 31 passes. The trailing comma
                // is completed by the mes assignment that follows.
                string linhasdias = String.Empty;

                for (int i = 1; i <= 31; i++)
                {
                    linhasdias = linhasdias + "d" + (i).ToString("0#") + " = @d" + (i).ToString("0#") + ", ";
                }

                // Rows are matched on codigogerado only. mes, ano and cargahoraria are overwritten
                // with the item's values, so an update can move a row to another month or code.
                // The number of rows changed is not checked.
                strInstrucao = "UPDATE cargapormes SET  " + linhasdias + " mes = @mes, ano = @ano, cargahoraria = @cargahoraria  Where codigogerado = @codigogerado";

                if (tipobase == 2)
                {
                    MySqlConnectionoCmd.CommandText = strInstrucao; MySqlConnectionoCmd.CommandText = strInstrucao; MySqlConnectionoCmd.Connection = mySqlConnectionconnString;

                    MySqlConnectionoCmd.Parameters.AddWithValue("d01", cargapormes.d01);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d02", cargapormes.d02);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d03", cargapormes.d03);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d04", cargapormes.d04);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d05", cargapormes.d05);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d06", cargapormes.d06);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d07", cargapormes.d07);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d08", cargapormes.d08);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d09", cargapormes.d09);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d10", cargapormes.d10);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d11", cargapormes.d11);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d12", cargapormes.d12);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d13", cargapormes.d13);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d14", cargapormes.d14);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d15", cargapormes.d15);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d16", cargapormes.d16);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d17", cargapormes.d17);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d18", cargapormes.d18);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d19", cargapormes.d19);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d20", cargapormes.d20);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d21", cargapormes.d21);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d22", cargapormes.d22);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d23", cargapormes.d23);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d24", cargapormes.d24);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d25", cargapormes.d25);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d26", cargapormes.d26);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d27", cargapormes.d27);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d28", cargapormes.d28);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d29", cargapormes.d29);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d30", cargapormes.d30);
                    MySqlConnectionoCmd.Parameters.AddWithValue("d31", cargapormes.d31);

                    // codigogerado is bound only for the WHERE clause and is not in the SET list,
                    // so this method cannot change it.
                    MySqlConnectionoCmd.Parameters.AddWithValue("@mes", cargapormes.mes);
                    MySqlConnectionoCmd.Parameters.AddWithValue("@ano", cargapormes.ano);
                    MySqlConnectionoCmd.Parameters.AddWithValue("@cargahoraria", cargapormes.cargahoraria);
                    MySqlConnectionoCmd.Parameters.AddWithValue("@codigogerado", cargapormes.codigogerado);

                    mySqlConnectionconnString.Open();
                    MySqlConnectionoCmd.ExecuteNonQuery();
                    mySqlConnectionconnString.Close();
                }
                else
                {
                    oCmd.CommandText = strInstrucao; oCmd.Connection = connString;

                    oCmd.Parameters.AddWithValue("d01", cargapormes.d01);
                    oCmd.Parameters.AddWithValue("d02", cargapormes.d02);
                    oCmd.Parameters.AddWithValue("d03", cargapormes.d03);
                    oCmd.Parameters.AddWithValue("d04", cargapormes.d04);
                    oCmd.Parameters.AddWithValue("d05", cargapormes.d05);
                    oCmd.Parameters.AddWithValue("d06", cargapormes.d06);
                    oCmd.Parameters.AddWithValue("d07", cargapormes.d07);
                    oCmd.Parameters.AddWithValue("d08", cargapormes.d08);
                    oCmd.Parameters.AddWithValue("d09", cargapormes.d09);
                    oCmd.Parameters.AddWithValue("d10", cargapormes.d10);
                    oCmd.Parameters.AddWithValue("d11", cargapormes.d11);
                    oCmd.Parameters.AddWithValue("d12", cargapormes.d12);
                    oCmd.Parameters.AddWithValue("d13", cargapormes.d13);
                    oCmd.Parameters.AddWithValue("d14", cargapormes.d14);
                    oCmd.Parameters.AddWithValue("d15", cargapormes.d15);
                    oCmd.Parameters.AddWithValue("d16", cargapormes.d16);
                    oCmd.Parameters.AddWithValue("d17", cargapormes.d17);
                    oCmd.Parameters.AddWithValue("d18", cargapormes.d18);
                    oCmd.Parameters.AddWithValue("d19", cargapormes.d19);
                    oCmd.Parameters.AddWithValue("d20", cargapormes.d20);
                    oCmd.Parameters.AddWithValue("d21", cargapormes.d21);
                    oCmd.Parameters.AddWithValue("d22", cargapormes.d22);
                    oCmd.Parameters.AddWithValue("d23", cargapormes.d23);
                    oCmd.Parameters.AddWithValue("d24", cargapormes.d24);
                    oCmd.Parameters.AddWithValue("d25", cargapormes.d25);
                    oCmd.Parameters.AddWithValue("d26", cargapormes.d26);
                    oCmd.Parameters.AddWithValue("d27", cargapormes.d27);
                    oCmd.Parameters.AddWithValue("d28", cargapormes.d28);
                    // On the SQL Server path only, a null d29, d30 or d31 is replaced with the
                    // literal "XXXX" before binding. The replacement is written into the caller's
                    // cargapormes object, which still holds "XXXX" after the call. The MySQL path
                    // binds these fields unchanged.
                    if (cargapormes.d29 == null)
                    { cargapormes.d29 = "XXXX"; }
                    oCmd.Parameters.AddWithValue("d29", cargapormes.d29);
                    if (cargapormes.d30 == null)
                    { cargapormes.d30 = "XXXX"; }
                    oCmd.Parameters.AddWithValue("d30", cargapormes.d30);
                    if (cargapormes.d31 == null)
                    { cargapormes.d31 = "XXXX"; }
                    oCmd.Parameters.AddWithValue("d31", cargapormes.d31);

                    oCmd.Parameters.AddWithValue("@mes", cargapormes.mes);
                    oCmd.Parameters.AddWithValue("@ano", cargapormes.ano);
                    oCmd.Parameters.AddWithValue("@cargahoraria", cargapormes.cargahoraria);
                    oCmd.Parameters.AddWithValue("@codigogerado", cargapormes.codigogerado);

                    connString.Open();
                    oCmd.ExecuteNonQuery();
                    connString.Close();
                }

                // True means the statement ran, even if no row had that codigogerado.
                return true;
            }
            catch (Exception ex)
            {
                // Closing both connections covers whichever provider was open when the exception
                // occurred; the other one was never opened.
                string erro = ex.Message;
                mySqlConnectionconnString.Close();
                connString.Close();
                return false;
            }
        }

        public bool Excluircargapormes(string codigogerado, int tipobase, string strConexao)
        {
            // Deletes every row with the given codigogerado. Returns true when the statement runs,
            // even if nothing matched, and false on any exception. There is no offline branch.
            SqlConnection connString = new SqlConnection(strConexao);
            SqlCommand oCmd = new SqlCommand(strInstrucao, connString);
            MySqlConnection mySqlConnectionconnString = new MySqlConnection(strConexao);
            MySqlCommand MySqlConnectionoCmd = new MySqlCommand(strInstrucao, mySqlConnectionconnString);
            try
            {
            
                strInstrucao = "DELETE FROM cargapormes WHERE codigogerado = @codigogerado";

                // As elsewhere, 2 routes to MySQL and any other value to SQL Server.
                if(tipobase == 2)
                {
                    MySqlConnectionoCmd.CommandText = strInstrucao; MySqlConnectionoCmd.Connection = mySqlConnectionconnString;
                    MySqlConnectionoCmd.Parameters.AddWithValue("@codigogerado", codigogerado);

                    mySqlConnectionconnString.Open();
                    MySqlConnectionoCmd.ExecuteNonQuery();
                    mySqlConnectionconnString.Close();
                }
                else
                {
                    oCmd.CommandText = strInstrucao; oCmd.Connection = connString;
                    oCmd.Parameters.AddWithValue("@codigogerado", codigogerado);

                    connString.Open();
                    oCmd.ExecuteNonQuery();
                    connString.Close();
                }


                return true;

            }
            catch (Exception ex)
            {
                string strErro = ex.Message;
                mySqlConnectionconnString.Close();
                connString.Close();
                return false;
            }


        }

        public string ExcluirTodascargapormesviacargahoraria(int cargahoraria, int tipobase, string strConexao)
        {
            // Removes all months of one cargahoraria. There is no try block, so connection or SQL
            // errors reach the caller as exceptions. On success it always returns "1".
            SqlConnection connString = new SqlConnection(strConexao);
            SqlCommand oCmd = new SqlCommand(strInstrucao, connString);
            MySqlConnection mySqlConnectionconnString = new MySqlConnection(strConexao);
            MySqlCommand MySqlConnectionoCmd = new MySqlCommand(strInstrucao, mySqlConnectionconnString);

            strInstrucao = "DELETE FROM cargapormes WHERE cargahoraria = @cargahoraria";

            if(tipobase == 2)
            {
                MySqlConnectionoCmd.CommandText = strInstrucao; MySqlConnectionoCmd.Connection = mySqlConnectionconnString;
                MySqlConnectionoCmd.Parameters.AddWithValue("@cargahoraria", cargahoraria);

                mySqlConnectionconnString.Open();
                MySqlConnectionoCmd.ExecuteNonQuery();
                mySqlConnectionconnString.Close();
            }
            else
            {
                oCmd.CommandText = strInstrucao; oCmd.Connection = connString;
                oCmd.Parameters.AddWithValue("@cargahoraria", cargahoraria);

                connString.Open();
                oCmd.ExecuteNonQuery();
                connString.Close();
            }

            return "1";
           
        }
        
        public string GravarCargaporMes(ItemCargaporMes cargapormes ,int tipobase, string strConexao)
        {
            

            // Inserts one row. Returns "1" on success, or text starting with "ERRO:" that includes
            // the exception message.
            SqlConnection connString = new SqlConnection(strConexao);
            SqlCommand oCmd = new SqlCommand(strInstrucao, connString);
            MySqlConnection mySqlConnectionconnString = new MySqlConnection(strConexao);
            MySqlCommand MySqlConnectionoCmd = new MySqlCommand(strInstrucao, mySqlConnectionconnString);
            try
            {

                string linhasdias = String.Empty;

                // Produces "@d01, @d02, … @d31, ", the first 31 placeholders.
                for (int i = 1; i <= 31; i++)
                {
                    linhasdias = linhasdias + "@d" + (i).ToString("0#") + ", ";
                }

                // VALUES has no column list, so the 35 placeholders fill the table's columns by
                // position. The table must have exactly these 35 columns in the order d01–d31,
                // mes, ano, cargahoraria, codigogerado, the same order Duplicarcargapormes reads
                // by index.
                strInstrucao = "INSERT INTO cargapormes VALUES(" + linhasdias + "  @mes,  @ano, @cargahoraria, @codigogerado )";
              

                    if (tipobase == 2)
                    {
                        MySqlConnectionoCmd.CommandText = strInstrucao; MySqlConnectionoCmd.CommandText = strInstrucao; MySqlConnectionoCmd.Connection = mySqlConnectionconnString;

                        MySqlConnectionoCmd.Parameters.AddWithValue("d01", cargapormes.d01);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d02", cargapormes.d02);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d03", cargapormes.d03);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d04", cargapormes.d04);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d05", cargapormes.d05);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d06", cargapormes.d06);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d07", cargapormes.d07);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d08", cargapormes.d08);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d09", cargapormes.d09);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d10", cargapormes.d10);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d11", cargapormes.d11);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d12", cargapormes.d12);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d13", cargapormes.d13);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d14", cargapormes.d14);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d15", cargapormes.d15);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d16", cargapormes.d16);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d17", cargapormes.d17);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d18", cargapormes.d18);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d19", cargapormes.d19);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d20", cargapormes.d20);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d21", cargapormes.d21);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d22", cargapormes.d22);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d23", cargapormes.d23);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d24", cargapormes.d24);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d25", cargapormes.d25);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d26", cargapormes.d26);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d27", cargapormes.d27);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d28", cargapormes.d28);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d29", cargapormes.d29);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d30", cargapormes.d30);
                        MySqlConnectionoCmd.Parameters.AddWithValue("d31", cargapormes.d31);

                        MySqlConnectionoCmd.Parameters.AddWithValue("@mes", cargapormes.mes);
                        MySqlConnectionoCmd.Parameters.AddWithValue("@ano", cargapormes.ano);
                        // cargahoraria is bound as an int, and all other values as the item's
                        // strings.
                        MySqlConnectionoCmd.Parameters.AddWithValue("@cargahoraria", cargapormes.cargahoraria);
                        MySqlConnectionoCmd.Parameters.AddWithValue("@codigogerado", cargapormes.codigogerado);

                        mySqlConnectionconnString.Open();
                        MySqlConnectionoCmd.ExecuteNonQuery();
                        mySqlConnectionconnString.Close();
                    }
                    else
                    {
                        oCmd.CommandText = strInstrucao; oCmd.Connection = connString;

                        oCmd.Parameters.AddWithValue("d01", cargapormes.d01);
                        oCmd.Parameters.AddWithValue("d02", cargapormes.d02);
                        oCmd.Parameters.AddWithValue("d03", cargapormes.d03);
                        oCmd.Parameters.AddWithValue("d04", cargapormes.d04);
                        oCmd.Parameters.AddWithValue("d05", cargapormes.d05);
                        oCmd.Parameters.AddWithValue("d06", cargapormes.d06);
                        oCmd.Parameters.AddWithValue("d07", cargapormes.d07);
                        oCmd.Parameters.AddWithValue("d08", cargapormes.d08);
                        oCmd.Parameters.AddWithValue("d09", cargapormes.d09);
                        oCmd.Parameters.AddWithValue("d10", cargapormes.d10);
                        oCmd.Parameters.AddWithValue("d11", cargapormes.d11);
                        oCmd.Parameters.AddWithValue("d12", cargapormes.d12);
                        oCmd.Parameters.AddWithValue("d13", cargapormes.d13);
                        oCmd.Parameters.AddWithValue("d14", cargapormes.d14);
                        oCmd.Parameters.AddWithValue("d15", cargapormes.d15);
                        oCmd.Parameters.AddWithValue("d16", cargapormes.d16);
                        oCmd.Parameters.AddWithValue("d17", cargapormes.d17);
                        oCmd.Parameters.AddWithValue("d18", cargapormes.d18);
                        oCmd.Parameters.AddWithValue("d19", cargapormes.d19);
                        oCmd.Parameters.AddWithValue("d20", cargapormes.d20);
                        oCmd.Parameters.AddWithValue("d21", cargapormes.d21);
                        oCmd.Parameters.AddWithValue("d22", cargapormes.d22);
                        oCmd.Parameters.AddWithValue("d23", cargapormes.d23);
                        oCmd.Parameters.AddWithValue("d24", cargapormes.d24);
                        oCmd.Parameters.AddWithValue("d25", cargapormes.d25);
                        oCmd.Parameters.AddWithValue("d26", cargapormes.d26);
                        oCmd.Parameters.AddWithValue("d27", cargapormes.d27);
                        oCmd.Parameters.AddWithValue("d28", cargapormes.d28);
                        oCmd.Parameters.AddWithValue("d29", cargapormes.d29);
                        oCmd.Parameters.AddWithValue("d30", cargapormes.d30);
                        oCmd.Parameters.AddWithValue("d31", cargapormes.d31);

                        oCmd.Parameters.AddWithValue("@mes", cargapormes.mes);
                        oCmd.Parameters.AddWithValue("@ano", cargapormes.ano);
                        oCmd.Parameters.AddWithValue("@cargahoraria", cargapormes.cargahoraria);
                        oCmd.Parameters.AddWithValue("@codigogerado", cargapormes.codigogerado);

                        connString.Open();
                        oCmd.ExecuteNonQuery();
                        connString.Close();
                    }
                    return "1";
            }
            catch (Exception ex)
            {
                string strErro = ex.Message;


                mySqlConnectionconnString.Close();
                connString.Close();
                return "ERRO: Não foi possível SALVAR cargaporms! " + strErro;
            }
        }

        public int RetornaMaiorcodigoCadastradocargapormes(int tipobase, string strConexao)
        {
            // Returns the highest cargahoraria in cargapormes, 0 when the table is empty, or -1
            // when the query fails. Offline mode asks FuncoesDataBaseOffline instead.
            if (!App.Globais.Premium)
            {
                return FuncoesDataBaseOffline.RetornaMaiorCodigo_CargaPorMes_Local(App.Globais.ConexaoClienteCNPJ);
            }
            DataTable dsresultado;
            DataSet dsConsulta = new DataSet();
            SqlConnection connString = new SqlConnection(strConexao);
            SqlCommand oCmd = new SqlCommand(strInstrucao, connString);
            MySqlConnection mySqlConnectionconnString = new MySqlConnection(strConexao);
            MySqlCommand MySqlConnectionoCmd = new MySqlCommand(strInstrucao, mySqlConnectionconnString);
            try
            {
                    // MAX over an empty table yields one row holding NULL, whose text form is "",
                    // which gives 0. With codes 3 and 7 present, the result is 7.
                    strInstrucao = "SELECT MAX(cargahoraria) FROM cargapormes";

                    if (tipobase == 2)
                    {
                        MySqlConnectionoCmd.CommandText = strInstrucao; MySqlConnectionoCmd.Connection = mySqlConnectionconnString;
                        mySqlConnectionconnString.Open();
                        new MySqlDataAdapter(MySqlConnectionoCmd).Fill(dsConsulta);
                        dsresultado = dsConsulta.Tables[0];
                        mySqlConnectionconnString.Close();
                    }
                    else
                    {
                        oCmd.CommandText = strInstrucao; oCmd.Connection = connString;
                        connString.Open();
                        new SqlDataAdapter(oCmd).Fill(dsConsulta);
                        dsresultado = dsConsulta.Tables[0];
                        connString.Close();
                    }

                    // Only the first row is examined, because both branches return on the first
                    // pass.
                    foreach (DataRow drresultado in dsresultado.Rows)
                    {
                        if (drresultado[0].ToString() == "")
                        {
                            return (0);
                        }
                        else
                        {
                            return (Convert.ToInt32(drresultado[0].ToString()));
                        }
                    }

                    // Reached only if the result has no rows. An aggregate without GROUP BY always
                    // returns one row, so in practice -1 comes from the catch.
                    return (-1);
                }
            catch (Exception ex)
            {
                string strErro = ex.Message;
                return (-1);
            }

        }

        public string Verificasecodigocargapormesexiste(string codigocargapormes, int tipobase, string strConexao)
        {
            // Returns "1" when at least one row has this codigogerado, "0" when none does, and
            // "ERRO: " plus the message on failure. Callers compare strings rather than a bool.
            DataTable dsresultado;
            DataSet dsConsulta = new DataSet();
            SqlConnection connString = new SqlConnection(strConexao);
            SqlCommand oCmd = new SqlCommand(strInstrucao, connString);
            MySqlConnection mySqlConnectionconnString = new MySqlConnection(strConexao);
            MySqlCommand MySqlConnectionoCmd = new MySqlCommand(strInstrucao, mySqlConnectionconnString);


            try
            {
                strInstrucao = "SELECT * FROM cargapormes where codigogerado = @codigogerado";
                // A null code is bound as "", so it matches only rows whose codigogerado is empty.
                oCmd.Parameters.AddWithValue("@codigogerado", codigocargapormes ?? "");
                MySqlConnectionoCmd.Parameters.AddWithValue("@codigogerado", codigocargapormes ?? "");

                if(tipobase == 2)
                {
                    MySqlConnectionoCmd.CommandText = strInstrucao; MySqlConnectionoCmd.Connection = mySqlConnectionconnString;
                    mySqlConnectionconnString.Open();
                    new MySqlDataAdapter(MySqlConnectionoCmd).Fill(dsConsulta);
                    dsresultado = dsConsulta.Tables[0];
                    mySqlConnectionconnString.Close();
                }
                else
                {
                    oCmd.CommandText = strInstrucao; oCmd.Connection = connString;
                    connString.Open();
                    new SqlDataAdapter(oCmd).Fill(dsConsulta);
                    dsresultado = dsConsulta.Tables[0];
                    connString.Close();
                }
                // More than one matching row still gives "1"; only zero rows gives "0".
                if (dsresultado.Rows.Count == 0)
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
                string strErro = ex.Message;

                return "ERRO: " + strErro;
            }

        }

        public string Duplicarcargapormes(int codigoantigo, int novocodigo, int tipobasedados, string strConexao)
        {
            // Copies every cargapormes row of codigoantigo to novocodigo, giving each copy a new
            // codigogerado. Returns "1" when all copies are written, "" when the old code has no
            // rows, the first failing GravarCargaporMes message, or an "Erro ao Duplicar…" text on
            // an exception.
            try
            {
                SqlConnection connString = new SqlConnection(strConexao);
                SqlCommand oCmd = new SqlCommand(strInstrucao, connString);
                MySqlConnection mySqlConnectionconnString = new MySqlConnection(strConexao);
                MySqlCommand MySqlConnectionoCmd = new MySqlCommand(strInstrucao, mySqlConnectionconnString);
                DataTable dt; DataSet dts = new DataSet();

                strInstrucao = "SELECT * FROM cargapormes where cargahoraria = '" + codigoantigo.ToString() + "'";

                if(tipobasedados == 2)
                {
                    MySqlConnectionoCmd.CommandText = strInstrucao; MySqlConnectionoCmd.Connection = mySqlConnectionconnString;
                    mySqlConnectionconnString.Open(); new MySqlDataAdapter(MySqlConnectionoCmd).Fill(dts);
                    dt = dts.Tables[0]; mySqlConnectionconnString.Close();
                }
                else
                {
                    oCmd.CommandText = strInstrucao; oCmd.Connection = connString;
                    connString.Open(); new SqlDataAdapter(oCmd).Fill(dts);
                    dt = dts.Tables[0]; connString.Close();
                }



                // An old code with no rows returns "" rather than "1", so callers can tell that
                // nothing was copied.
                if (dt.Rows.Count == 0)
                {
                    return "";
                }




                foreach (DataRow itemlinha in dt.Rows)
                {
                    // Slots 1..34 receive columns 0..33 and slot 0 is left null. Slot n is day dn
                    // for n ≤ 31, slot 32 is mes, 33 is ano and 34 is cargahoraria. The
                    // codigogerado column (index 34) is not read. This relies on the same column
                    // order GravarCargaporMes assumes.
                    string[] resultadolinha = new string[35];

                    for (int count = 1; count <= 34; count++)
                    {
                        resultadolinha[count] = itemlinha[count-1].ToString();
                    }
                    // Re-pads the month to two digits, so "3" and "03" both become "03". A
                    // non-numeric month throws, and the catch ends the copy.
                    string mesantigo = Convert.ToInt16(resultadolinha[32]).ToString("0#");
                    // The new key is the padded month, then the year text, then the new code. For
                    // example, mes "3", ano "A" and novocodigo 12 give "03A12".
                    string novocodigogerado = mesantigo + resultadolinha[33] + novocodigo.ToString();


                    // A separate instance performs the insert, using its own strInstrucao and
                    // leaving this instance's statement text unchanged.
                    DadosCargaporMes dataCargapormes = new DadosCargaporMes();
                    ItemCargaporMes cargapormes = new ItemCargaporMes();
                    cargapormes.d01 = resultadolinha[1];
                    cargapormes.d02 = resultadolinha[2];
                    cargapormes.d03 = resultadolinha[3];
                    cargapormes.d04 = resultadolinha[4];
                    cargapormes.d05 = resultadolinha[5];
                    cargapormes.d06 = resultadolinha[6];
                    cargapormes.d07 = resultadolinha[7];
                    cargapormes.d08 = resultadolinha[8];
                    cargapormes.d09 = resultadolinha[9];
                    cargapormes.d10 = resultadolinha[10];
                    cargapormes.d11 = resultadolinha[11];
                    cargapormes.d12 = resultadolinha[12];
                    cargapormes.d13 = resultadolinha[13];
                    cargapormes.d14 = resultadolinha[14];
                    cargapormes.d15 = resultadolinha[15];
                    cargapormes.d16 = resultadolinha[16];
                    cargapormes.d17 = resultadolinha[17];
                    cargapormes.d18 = resultadolinha[18];
                    cargapormes.d19 = resultadolinha[19];
                    cargapormes.d20 = resultadolinha[20];
                    cargapormes.d21 = resultadolinha[21];
                    cargapormes.d22 = resultadolinha[22];
                    cargapormes.d23 = resultadolinha[23];
                    cargapormes.d24 = resultadolinha[24];
                    cargapormes.d25 = resultadolinha[25];
                    cargapormes.d26 = resultadolinha[26];
                    cargapormes.d27 = resultadolinha[27];
                    cargapormes.d28 = resultadolinha[28];
                    cargapormes.d29 = resultadolinha[29];
                    cargapormes.d30 = resultadolinha[30];
                    cargapormes.d31 = resultadolinha[31];
                    // mes is stored in its padded form, so a source month "3" is copied as "03".
                    cargapormes.mes = mesantigo;
                    cargapormes.ano = resultadolinha[33];
                    cargapormes.cargahoraria = novocodigo;
                    cargapormes.codigogerado = novocodigogerado;

                    // Rows are inserted one at a time without a transaction. When a later row
                    // fails, the rows already inserted for novocodigo stay in the table and the
                    // failure message is returned.
                    string resultadogravacao = dataCargapormes.GravarCargaporMes(cargapormes, tipobasedados, strConexao);
                    if (resultadogravacao != "1")
                    {
                        return resultadogravacao;
                    }
                }
                return "1";
            }
            catch (Exception ex)
            {
                return "Erro ao Duplicar Carga Horaria " + ex.Message;
            }
        }

        public DataTable Retornadadoscargaparacalculo(string codigogerado, int tipobasedados, string strConexao)
        {
            // Returns the raw DataTable of rows with this codigogerado, with null bound as "".
            // There is no try block, so errors reach the caller, and an empty table means no
            // match.
            SqlConnection connString = new SqlConnection(strConexao);
            SqlCommand oCmd = new SqlCommand(strInstrucao, connString);
            MySqlConnection mySqlConnectionconnString = new MySqlConnection(strConexao);
            MySqlCommand MySqlConnectionoCmd = new MySqlCommand(strInstrucao, mySqlConnectionconnString);
            DataTable dt; DataSet dts = new DataSet();

            strInstrucao = "SELECT * FROM cargapormes where codigogerado = @codigogerado";
            oCmd.Parameters.AddWithValue("@codigogerado", codigogerado ?? "");
            MySqlConnectionoCmd.Parameters.AddWithValue("@codigogerado", codigogerado ?? "");

            if(tipobasedados == 2)
            {
                MySqlConnectionoCmd.CommandText = strInstrucao; MySqlConnectionoCmd.Connection = mySqlConnectionconnString;
                mySqlConnectionconnString.Open(); new MySqlDataAdapter(MySqlConnectionoCmd).Fill(dts);
                dt = dts.Tables[0]; mySqlConnectionconnString.Close();
            }
            else
            {
                oCmd.CommandText = strInstrucao; oCmd.Connection = connString;
                connString.Open(); new SqlDataAdapter(oCmd).Fill(dts);
                dt = dts.Tables[0]; connString.Close();
            }



            return dt;
        }

        public DateTime Func_Ultimo_Dia_Mes(DateTime paramDataX)
        {
            // Keeps the year and month, sets the day to DaysInMonth, and resets the time to
            // midnight. Any day in February of a leap year gives the 29th; any day of April gives
            // the 30th.
            return new DateTime(paramDataX.Year, paramDataX.Month, DateTime.DaysInMonth(paramDataX.Year, paramDataX.Month));
        }

        //RETORNA LISTA DE TODOS OS CODIGOS DE CARGAS CADASTRADAS 
        public List<string> RetornalistadecodigoscadastradosCargaHoraria(int tipobase, string strConexao)
        {
            // Lists every codigo in cargahorarias in ascending order as eight-digit text. Returns
            // null both when the table is empty and on any error, never an empty list.
            try
            {
                // Uses local variables instead of the shared strInstrucao, so this call leaves the
                // field unchanged.
                string strInstrucao1 = "SELECT codigo FROM cargahorarias ORDER BY codigo ASC";
                SqlConnection connString1 = new SqlConnection(strConexao);
                SqlCommand oCmd1 = new SqlCommand(strInstrucao1, connString1);
                MySqlConnection mySqlConnectionconnString = new MySqlConnection(strConexao);
                MySqlCommand MySqlConnectionoCmd = new MySqlCommand(strInstrucao1, mySqlConnectionconnString);
                DataTable dt1; DataSet dts1 = new DataSet();

                if(tipobase == 2)
                {
                    MySqlConnectionoCmd.CommandText = strInstrucao1; MySqlConnectionoCmd.Connection = mySqlConnectionconnString;
                    mySqlConnectionconnString.Open(); new MySqlDataAdapter(MySqlConnectionoCmd).Fill(dts1);
                    dt1 = dts1.Tables[0]; mySqlConnectionconnString.Close();
                }
                else
                {
                    oCmd1.CommandText = strInstrucao1; oCmd1.Connection = connString1;
                    connString1.Open(); new SqlDataAdapter(oCmd1).Fill(dts1);
                    dt1 = dts1.Tables[0]; connString1.Close();
                }
                

                // An empty table returns null rather than an empty list, so callers must check for
                // null before iterating.
                if (dt1.Rows.Count == 0)
                {
                    return null;
                }

                List<string> listadecodigos = new List<string>();
                // Each row is read as object and cast. codigo must hold integer text, or the whole
                // call falls into the catch and returns null.
                foreach (var item in dt1.Rows)
                {
                    string rr = ((DataRow)item)["codigo"].ToString();
                    // The format "0000000#" left-pads with zeros to eight digits, so 42 becomes
                    // "00000042". Longer numbers keep all their digits.
                    listadecodigos.Add(Convert.ToInt32(rr).ToString("0000000#"));
                }


                return listadecodigos;
            }
            catch (Exception)
            {

                return null;
            }
        }

        internal bool VerificaSeExisteEscalaGerada(int codigocargahoraria, string mes, string ano, int tipobase, string strConexao)
        {
            // Returns true when at least one cargapormes row exists for the code, month and year.
            // A query failure also returns false, so false does not prove the row is absent.
            DataTable dsresultado;
            DataSet dsConsulta = new DataSet();

            if (!App.Globais.Premium)
            {
                // Offline, a null or empty list from the offline store means false, and any other
                // list means true.
                List<ItemCargaporMes> list = FuncoesDataBaseOffline.Retorna_EscalaGerada_OFFLINE(codigocargahoraria, mes, ano, App.Globais.ConexaoClienteCNPJ);
                if (list == null || list.Count == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            SqlConnection connString = new SqlConnection(strConexao);
            SqlCommand oCmd = new SqlCommand(strInstrucao, connString);
            MySqlConnection mySqlConnectionconnString = new MySqlConnection(strConexao);
            MySqlCommand MySqlConnectionoCmd = new MySqlCommand(strInstrucao, mySqlConnectionconnString);

            try
            {
                // The code is quoted directly in the text, while month and year are bound as
                // parameters, with null mes or ano bound as "".
                strInstrucao = "SELECT * FROM cargapormes where cargahoraria = '" + codigocargahoraria + "' AND mes = @mes AND ano = @ano";
                oCmd.Parameters.AddWithValue("@mes", mes ?? "");
                oCmd.Parameters.AddWithValue("@ano", ano ?? "");
                MySqlConnectionoCmd.Parameters.AddWithValue("@mes", mes ?? "");
                MySqlConnectionoCmd.Parameters.AddWithValue("@ano", ano ?? "");

                if(tipobase == 2)
                {
                    MySqlConnectionoCmd.CommandText = strInstrucao; MySqlConnectionoCmd.Connection = mySqlConnectionconnString;
                    mySqlConnectionconnString.Open();
                    new MySqlDataAdapter(MySqlConnectionoCmd).Fill(dsConsulta);
                    dsresultado = dsConsulta.Tables[0];
                    mySqlConnectionconnString.Close();
                }
                else
                {
                    oCmd.CommandText = strInstrucao; oCmd.Connection = connString;
                    connString.Open();
                    new SqlDataAdapter(oCmd).Fill(dsConsulta);
                    dsresultado = dsConsulta.Tables[0];
                    connString.Close();
                }

                
                // Any number of matching rows above zero counts as existing.
                if (dsresultado.Rows.Count == 0)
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
                string strErro = ex.Message;
                return false;
            }

        }

        #endregion
    }
}
