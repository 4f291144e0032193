/*
 * Reads and writes settings rows in a server database that is MySQL when the type number is 2 and
 * SQL Server for any other value. Each query method builds both a SqlConnection and a
 * MySqlConnection from the same connection string, opens only the one the type selects, and runs
 * the SQL through a command or a data adapter. When App.Globais.Premium is false, the
 * configuracoes methods hand off to FuncoesDataBaseOffline with App.Globais.ConexaoClienteCNPJ,
 * and RetornaParametrosLocal returns an empty list. RetornaListaConfiguracoes loads rows into
 * ItemConfiguracoes objects that Retorna_Configuracao_na_Lista then searches in memory.
 * LimparConfiguracoes deletes a whole tipo and GravarConfiguracoes inserts one row, so rewriting a
 * tipo means clearing it first and then writing each item. Failures are caught and turned into "",
 * null, false or an "ERRO" entry instead of being thrown.
 */
using Ponto_Digital_GPS.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using MySqlConnector;


namespace Ponto_Digital_GPS.ClassesBD
{
    /// <summary>
    /// Keeps no fields, so every call opens and closes its own connection and instances can be
    /// shared or recreated freely.
    /// </summary>
    class DadosConfiguracoes
    {
        /// <summary>
        /// Looks up the parametros row whose codigo equals parametro and returns one column of it:
        /// linkupdate when retornaversao is false, versao when it is true. Unlike the other
        /// methods, the database type comes from App.Globais.tipobase, not from an argument.
        /// </summary>
        public string RetornaParametrosServidor(string strConexao, int parametro, bool retornaversao)
        {
            //Esta função é localizada na conexão do servidor para buscar os parametros
            //ela serve para validar a versão  e os dois tipo de backup que temos
            //linkupdate  ---> é o link da nova versão do APP
            //linkbackup ----> é o link para importar o SQLite / Mysql  para o movel poder importar os dados
            //linkconfigbackup ---->  este é um leitor direto do movel  mas é pesado por que o banco retorna varios celulares  
            string cmd = "SELECT * FROM parametros where codigo ='" + parametro.ToString() + "'";

            DataTable dataTable;
            DataSet Ds = new DataSet();

            // Both providers' objects are created from the same string, but only one is opened;
            // the finally block disposes both, also on the early returns.
            SqlConnection conn = new SqlConnection(strConexao);
            SqlCommand oCmd = new SqlCommand(cmd, conn);
            MySqlConnection mysqlconn = new MySqlConnection(strConexao);
            MySqlCommand mysqlCmd = new MySqlCommand(cmd, mysqlconn);

            try
            {
                // 2 selects MySQL; 0, 1 or any other value falls through to SQL Server.
                if (App.Globais.tipobase == 2)
                {
                    mysqlCmd.CommandText = cmd;
                    mysqlCmd.Connection = mysqlconn;

                    mysqlconn.Open();
                    MySqlDataAdapter ad = new MySqlDataAdapter(mysqlCmd);
                    ad.Fill(Ds);

                    // The single SELECT fills one table, so Tables[0] is its result set.
                    dataTable = Ds.Tables[0];

                    mysqlconn.Close();
                }
                else
                {
                    oCmd.CommandText = cmd;
                    oCmd.Connection = conn;

                    conn.Open();
                    SqlDataAdapter ad = new SqlDataAdapter(oCmd);
                    ad.Fill(Ds);

                    dataTable = Ds.Tables[0];

                    conn.Close();
                }


                // No matching codigo gives "", the same value returned on error, so callers cannot
                // tell the two cases apart.
                if (dataTable.Rows.Count == 0)
                    return "";

                // The loop returns on its first row, so if several rows share the codigo only the
                // first one the database returns is used.
                foreach (DataRow oRowPai in dataTable.Rows)
                {
                    if (retornaversao == false)
                        return oRowPai["linkupdate"].ToString();
                    else
                        return oRowPai["versao"].ToString(); //OBS linkbackup = Versao 2 

                }

                return "";
            }
            catch (Exception ex)
            {
                // Any failure, such as a refused connection or a missing linkupdate or versao
                // column, ends here with "".
                return "";
            }
            finally
            {
                mysqlconn.Dispose();
                conn.Dispose();
            }

        }

        /// <summary>
        /// Flattens parametros rows into one list of strings, ten per row in a fixed order: codigo,
        /// texto01 to texto06, memo01 to memo03. Row n's field k is at index n*10+k; for example,
        /// with two rows the list has 20 entries and the second row's texto01 is at index 11.
        /// </summary>
        public List<string> RetornaParametrosLocal(int codigoparametro, int tipobasedados, string strConexao)
        {
            if (App.Globais.Premium == false)
                return new List<string>();

            //esta função deve ser usada para carregar tabela de parametros no local
            //Começa com o parametro 1 para trazer a data e hora
            //depois deve ser feito o download das tabelas do servidor
            //e depois carregar os demais parametros de acordo com a nesssidade de cada função
            string cmd = "";
            // A codigoparametro of 0 reads the whole table instead of a single code.
            if (codigoparametro != 0)
                cmd = "SELECT * FROM parametros where codigo ='" + codigoparametro.ToString() + "'";
            else
                cmd = "SELECT * FROM parametros";

            DataTable dataTable;
            DataSet Ds = new DataSet();

            SqlConnection conn = new SqlConnection(strConexao);
            SqlCommand oCmd = new SqlCommand(cmd, conn);
            MySqlConnection mysqlconn = new MySqlConnection(strConexao);
            MySqlCommand mysqlCmd = new MySqlCommand(cmd, mysqlconn);


            List<string> lista = new List<string>();

            try
            {
                // Here the database type comes from the tipobasedados argument, not from
                // App.Globais.tipobase.
                if (tipobasedados == 2) //Tipobase 2 MySQL
                {
                    mysqlCmd.CommandText = cmd;
                    mysqlCmd.Connection = mysqlconn;

                    mysqlconn.Open();
                    MySqlDataAdapter ad = new MySqlDataAdapter(mysqlCmd);
                    ad.Fill(Ds);

                    dataTable = Ds.Tables[0];

                    mysqlconn.Close();
                }
                else
                {
                    oCmd.CommandText = cmd;
                    oCmd.Connection = conn;

                    conn.Open();
                    SqlDataAdapter ad = new SqlDataAdapter(oCmd);
                    ad.Fill(Ds);

                    dataTable = Ds.Tables[0];

                    conn.Close();
                }

                // An empty table gives an empty list, the same result as the non-premium case.
                if (dataTable.Rows.Count == 0)
                    return lista;

                foreach (DataRow oRowPai in dataTable.Rows)
                {
                    lista.Add(oRowPai["codigo"].ToString());
                    lista.Add(oRowPai["texto01"].ToString());
                    lista.Add(oRowPai["texto02"].ToString());
                    lista.Add(oRowPai["texto03"].ToString());
                    lista.Add(oRowPai["texto04"].ToString());
                    lista.Add(oRowPai["texto05"].ToString());
                    lista.Add(oRowPai["texto06"].ToString());
                    lista.Add(oRowPai["memo01"].ToString());
                    lista.Add(oRowPai["memo02"].ToString());
                    lista.Add(oRowPai["memo03"].ToString());
                }
                return lista;
            }
            catch (Exception ex)
            {
                // The error entry is appended after any values already added, so if a column is
                // missing partway through, the list holds the earlier rows followed by the "ERRO"
                // text; callers detect failure by that prefix.
                lista.Add("ERRO" + ex.Message);
                return lista;
            }
            finally
            {
                mysqlconn.Dispose();
                conn.Dispose();
            }
        }

        /// <summary>
        /// The filter depends on which arguments are non-blank: tipo and chave together filter on
        /// both, tipo alone filters on tipo, and a blank tipo returns every row even when chave is
        /// set. A null tipo or chave throws inside Trim, which the catch turns into a null result.
        /// </summary>
        internal List<ItemConfiguracoes> RetornaListaConfiguracoes(string tipo, string chave, int tipobase, string strConexao) //Esta rotina busca toda a tabela de dados
        {

            if (App.Globais.Premium == false)
                return FuncoesDataBaseOffline.RetornaListaConfiguracoesOFFLINE(App.Globais.ConexaoClienteCNPJ);

            SqlConnection conn = null;
            MySqlConnection mysqlconn = null;
            try
            {
                string cmd = "SELECT * FROM configuracoes ";
                if (tipo.Trim() != "" && chave.Trim() != "")
                    cmd = cmd + " WHERE tipo=@tipo AND chave=@chave";
                else if (tipo.Trim() != "")
                    cmd = cmd + " WHERE tipo=@tipo";

                conn = new SqlConnection(strConexao);
                SqlCommand oCmd = new SqlCommand(cmd, conn);
                mysqlconn = new MySqlConnection(strConexao);
                MySqlCommand mysqlCmd = new MySqlCommand(cmd, mysqlconn);

                DataTable dataTable;
                DataSet Ds = new DataSet();


                if (tipobase == 2) //Tipobase 2 MySQL
                {
                    mysqlCmd.CommandText = cmd;
                    mysqlCmd.Connection = mysqlconn;
                    // Both parameters are always added, even when the SQL has no placeholders for
                    // them. tipo is sent trimmed, but chave is sent as passed, untrimmed.
                    mysqlCmd.Parameters.AddWithValue("@tipo", tipo.Trim());
                    mysqlCmd.Parameters.AddWithValue("@chave", (object)chave ?? DBNull.Value);

                    mysqlconn.Open();
                    MySqlDataAdapter ad = new MySqlDataAdapter(mysqlCmd);
                    ad.Fill(Ds);

                    dataTable = Ds.Tables[0];

                    mysqlconn.Close();
                }
                else
                {
                    oCmd.CommandText = cmd;
                    oCmd.Connection = conn;
                    oCmd.Parameters.AddWithValue("@tipo", tipo.Trim());
                    oCmd.Parameters.AddWithValue("@chave", (object)chave ?? DBNull.Value);

                    conn.Open();
                    SqlDataAdapter ad = new SqlDataAdapter(oCmd);
                    ad.Fill(Ds);

                    dataTable = Ds.Tables[0];

                    conn.Close();
                }

                List<ItemConfiguracoes> lista = new List<ItemConfiguracoes>();
                foreach (DataRow oRowPai in dataTable.Rows)
                {
                    ItemConfiguracoes item = new ItemConfiguracoes();
                    // codigo must parse as an int. NULL valorint and valorbool become 0 and false;
                    // otherwise the bool text must read "True" or "False" in any case, and any
                    // other text throws, so the whole call returns null.
                    item.codigo = Convert.ToInt32(oRowPai["codigo"].ToString());
                    item.tipo = oRowPai["tipo"].ToString();
                    item.chave = oRowPai["chave"].ToString();
                    item.valorstring = oRowPai["valorstring"].ToString();
                    item.valorint = oRowPai["valorint"] == DBNull.Value ? 0 : Convert.ToInt32(oRowPai["valorint"].ToString());
                    item.valorbool = oRowPai["valorbool"] == DBNull.Value ? false : Convert.ToBoolean(oRowPai["valorbool"].ToString());
                    lista.Add(item);
                }

                return lista;
            }
            catch (Exception ex)
            {
                string erro = ex.Message;
                // null means failure, while an empty list means no rows matched;
                // Retorna_Configuracao_na_Lista accepts either.
                return null;

            }
            finally
            {
                // The null checks matter because an exception from tipo.Trim() is thrown before
                // either connection is constructed.
                mysqlconn?.Dispose();
                conn?.Dispose();
            }
        }

        /// <summary>
        /// Scans the list in order and takes the first item whose tipo and chave match, ignoring
        /// case via ToUpper. tiporetorno 1 returns valorint as text, 2 returns valorbool as text,
        /// and any other value returns valorstring. For example, a matching item with valorbool
        /// true and tiporetorno 2 gives "True".
        /// </summary>
        internal string Retorna_Configuracao_na_Lista(List<ItemConfiguracoes> listaitemConfiguracoes, string tipo, string chave, int tiporetorno)
        {

            if (listaitemConfiguracoes == null)
                return "";

            for (int i=0; i < listaitemConfiguracoes.Count; i++)
            {
                ItemConfiguracoes item = listaitemConfiguracoes[i];
                if(item.chave.ToUpper() == chave.ToUpper() && item.tipo.ToUpper() == tipo.ToUpper())
                {
                    switch (tiporetorno)
                    {
                        case 1: //Int
                            return item.valorint.ToString();

                        case 2: //boll
                            return item.valorbool.ToString();

                        default:
                            return item.valorstring;

                    }


                }
            }

            // When nothing matches, the defaults are "0", lowercase "false" or "". A found bool
            // gives "True" or "False" but a missing one gives "false", so compare the result
            // ignoring case.
            switch (tiporetorno)
            {
                case 1: //Int
                    return "0";    

                case 2: //boll
                    return "false";

                default:
                    return "";

            }
            

        }

        /// <summary>
        /// Deletes every row with the given tipo and returns true whenever the statement runs, even
        /// if no row matched; any exception gives false. Non-premium calls pass no tipo to the
        /// offline method.
        /// </summary>
        internal bool LimparConfiguracoes(string tipo, int tipobase, string strConexao)
        {

            if (App.Globais.Premium == false)
                return FuncoesDataBaseOffline.LimparConfiguraCoes_Local(App.Globais.ConexaoClienteCNPJ);

            try
            {


                string cmd = "DELETE FROM configuracoes WHERE tipo = @tipo";


                SqlConnection conn = new SqlConnection(strConexao);
                SqlCommand oCmd = new SqlCommand(cmd, conn);
                MySqlConnection mysqlconn = new MySqlConnection(strConexao);
                MySqlCommand mysqlCmd = new MySqlCommand(cmd, mysqlconn);


                DataSet Ds = new DataSet();

                if (tipobase == 2) //Tipobase 2 MySQL
                {
                    mysqlCmd.CommandText = cmd;
                    mysqlCmd.Connection = mysqlconn; 
                    mysqlCmd.Parameters.AddWithValue("@tipo", tipo);

                    mysqlconn.Open();
                    MySqlDataAdapter ad = new MySqlDataAdapter(mysqlCmd);
                    // Fill is used only to execute the DELETE; it produces no table, and Ds stays
                    // empty.
                    ad.Fill(Ds);

                    mysqlconn.Close();
                }
                else
                {
                    oCmd.CommandText = cmd;
                    oCmd.Connection = conn;
                    oCmd.Parameters.AddWithValue("@tipo", tipo);

                    conn.Open();
                    SqlDataAdapter ad = new SqlDataAdapter(oCmd);
                    ad.Fill(Ds);

                    conn.Close();
                }

                return true;
            }
            catch (Exception ex)
            {
                string erro = ex.Message;
                return false;

            }
        }

        /// <summary>
        /// Inserts one row without codigo, which the database must supply. It does not check for an
        /// existing tipo and chave, so calling it twice for the same pair adds two rows unless
        /// LimparConfiguracoes runs first.
        /// </summary>
        internal bool GravarConfiguracoes(ItemConfiguracoes configuracoes, int tipobase, string strConexao)
        {

            if (App.Globais.Premium == false)
            { 
                return FuncoesDataBaseOffline.GravarConfiguracaoOFFLINE(configuracoes, App.Globais.ConexaoClienteCNPJ);
            }

            string cmd = "INSERT INTO configuracoes (tipo, chave, valorstring, valorint, valorbool) VALUES(@tipo ,  @chave , @valorstring,  @valorint, @valorbool)";

            SqlConnection conn = new SqlConnection(strConexao);
            SqlCommand oCmd = new SqlCommand(cmd, conn);
            MySqlConnection mysqlconn = new MySqlConnection(strConexao);
            MySqlCommand mysqlCmd = new MySqlCommand(cmd, mysqlconn);

            try
            {
                if (tipobase == 2) //Tipobase 2 MySQL
                {
                    mysqlCmd.CommandText = cmd;
                    mysqlCmd.Connection = mysqlconn;
                    mysqlCmd.Parameters.AddWithValue("@tipo", configuracoes.tipo);
                    mysqlCmd.Parameters.AddWithValue("@chave", configuracoes.chave);
                    mysqlCmd.Parameters.AddWithValue("@valorstring", configuracoes.valorstring);
                    mysqlCmd.Parameters.AddWithValue("@valorint", configuracoes.valorint);
                    mysqlCmd.Parameters.AddWithValue("@valorbool", configuracoes.valorbool);

                    mysqlconn.Open();
                    mysqlCmd.ExecuteNonQuery();
                    mysqlconn.Close();
                }
                else
                {
                    oCmd.CommandText = cmd;
                    oCmd.Connection = conn;
                    oCmd.Parameters.AddWithValue("@tipo", configuracoes.tipo);
                    oCmd.Parameters.AddWithValue("@chave", configuracoes.chave);
                    oCmd.Parameters.AddWithValue("@valorstring", configuracoes.valorstring);
                    oCmd.Parameters.AddWithValue("@valorint", configuracoes.valorint);
                    oCmd.Parameters.AddWithValue("@valorbool", configuracoes.valorbool);

                    conn.Open();
                    oCmd.ExecuteNonQuery();
                    conn.Close();
                }
                return true;
            }
            catch (Exception ex)
            {
                string erro = ex.Message;
                // Only messages containing "não existe" after position 0 show the snackbar, for
                // 3000 ms, and the call is not awaited. Every error, including this one, returns
                // false.
                if (erro.IndexOf("não existe")>0)
                {
                    SnackbarHelper.ShowAsync("Tabela Configurações não existe!", 3000);
                }
                return false;
            }
            finally
            {
                // Disposal runs after both the true and the false returns, and releases the
                // unopened connection as well.
                mysqlconn.Dispose();
                conn.Dispose();
            }
        }


    }
}
