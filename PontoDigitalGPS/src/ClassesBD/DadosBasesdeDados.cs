/*
 * Looks up one row of the parametros table by codigo on MySQL (tipobase 2) or SQL Server and
 * returns either its linkupdate or its versao column as text. An empty string stands for both a
 * missing row and any failure. Both connections are disposed in a finally block on every path.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using MySqlConnector;

namespace Ponto_Digital_GPS.ClassesBD
{
    class DadosBasesdeDados
    {

        /// <summary>
        /// retornaversao false returns linkupdate and true returns versao; parametro 1 produces
        /// WHERE codigo ='1'.
        /// </summary>
        public string RetornaParametrosServidor(int parametro,bool retornaversao,int tipobase, string strConexao)
        {
            string SQL;

            SQL = "SELECT * FROM parametros where codigo ='" + parametro + "'";

            System.Data.DataTable vPesq = new DataTable();
            DataSet ds = new DataSet();

            // On the MySQL path the SQL Server connection is built with an empty string, because
            // it is never opened there.
            SqlConnection conexaoSQL = new SqlConnection(tipobase == 2 ? "" : strConexao);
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


                if (vPesq.Rows.Count == 0)
                {
                    return "";
                }
                else
                {
                    // Only the first row is used; the loop returns on its first pass.
                    foreach (System.Data.DataRow rows in vPesq.Rows)
                    {
                        if(retornaversao == false)
                        { 
                         return rows["linkupdate"].ToString();
                        }
                        else
                        {
                            return rows["versao"].ToString();
                        }
                    }

                    return "";
                }
            }
            catch (Exception ex)
            {
                return "";
            }
            finally
            {
                // Runs after every return and every caught exception, disposing both connections
                // whether or not they were opened.
                conexaoMySql.Dispose();
                conexaoSQL.Dispose();
            }
        }


















    } // FIM DA CLASSE
}
