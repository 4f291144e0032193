/*
 * Reads and writes the preassinalados table of pre-assigned break intervals (codigo, descricao,
 * saida, retorno) on the customer's server base. It uses MySQL when tipobase is 2 and SQL Server
 * for any other value. Each method builds both a SQL Server and a MySQL command on strConexao,
 * puts its statement into the shared field strInstrucao, copies it into the command of the chosen
 * engine, binds the parameters and opens that one connection around the query. Only
 * RetornaDadoPreassinalados falls back to the device's SQLite base when App.Globais.Premium is
 * off. The other methods report through sentinel values ("1", "ERRO...", 0, -1, -2) instead of
 * throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Ponto_Digital_GPS.Models;
using MySqlConnector;
using System.Collections.Generic;

namespace Ponto_Digital_GPS.ClassesBD
{
    class DadosAssinalados
    {
        /// <summary>
        /// Statement text of the latest call on this instance. Every method overwrites it before
        /// use. The commands built earlier in a method still carry its old value, but they get
        /// CommandText reset to the new text, so a previous call's statement never runs.
        /// </summary>
        public string strInstrucao = string.Empty;
        /// <summary>
        /// Answers the row with this codigo when codigopreassinalado is above 0, or the whole table
        /// for 0 or less, as ItemPreAssinalados. FuncoesXm.RetornaListaMarcacoes later uses saida
        /// and retorno as the out and back times of the break.
        /// </summary>
        public List<ItemPreAssinalados> RetornaDadoPreassinalados(int codigopreassinalado, int tipobase, string strConexao)
        {
            try
            {
                // Without Premium, strConexao and tipobase are not used: the local base of the
                // current CNPJ answers instead.
                if (!App.Globais.Premium)
                   return FuncoesDataBaseOffline.RetornaDadosPreAssinalados_OFFLINE(codigopreassinalado, App.Globais.ConexaoClienteCNPJ);
                var conexaoSql = new SqlConnection(strConexao);
                var sqlcmd = new SqlCommand(strInstrucao, conexaoSql);

                var conexaoMySql = new MySqlConnection(strConexao);
                var mysqlcmd = new MySqlCommand(strInstrucao, conexaoMySql);

                DataTable dt;
                DataSet dataSet = new DataSet();

                // The parameter is bound on both commands because the engine is only chosen below;
                // the command that is not executed is simply dropped.
                if (codigopreassinalado > 0)
                {
                    strInstrucao = "SELECT * FROM preassinalados where codigo = @codigo";
                    mysqlcmd.Parameters.AddWithValue("@codigo", codigopreassinalado);
                    sqlcmd.Parameters.AddWithValue("@codigo", codigopreassinalado);
                }
                else
                {
                    strInstrucao = "SELECT * FROM preassinalados";
                }

                // tipobase 2 selects MySQL; 0, 1 or any other value goes to SQL Server.
                if (tipobase == 2)
                {
                    mysqlcmd.CommandText = strInstrucao;
                    mysqlcmd.Connection = conexaoMySql;
                    conexaoMySql.Open();
                    // The finally closes the connection even when Fill throws; the exception then
                    // reaches the outer catch.
                    try
                    {
                        new MySqlDataAdapter(mysqlcmd).Fill(dataSet);
                        dt = dataSet.Tables[0];
                    }
                    finally
                    {
                        conexaoMySql.Close();
                    }
                }
                else
                {
                    sqlcmd.CommandText = strInstrucao;
                    sqlcmd.Connection = conexaoSql;
                    conexaoSql.Open();
                    try
                    {
                        new SqlDataAdapter(sqlcmd).Fill(dataSet);
                        dt = dataSet.Tables[0];
                    }
                    finally
                    {
                        conexaoSql.Close();
                    }
                }

                List<ItemPreAssinalados> lista = new List<ItemPreAssinalados>();
                // Each column is read through ToString, so a NULL descricao, saida or retorno
                // becomes "". A NULL or non-numeric codigo makes Convert.ToInt32 throw.
                foreach (DataRow row in dt.Rows)
                {
                    ItemPreAssinalados itemPreAssinalado = new ItemPreAssinalados();
                    itemPreAssinalado.codigo = Convert.ToInt32(row["codigo"].ToString());
                    itemPreAssinalado.descricao = row["descricao"].ToString();
                    itemPreAssinalado.saida = row["saida"].ToString();
                    itemPreAssinalado.retorno = row["retorno"].ToString();
                    lista.Add(itemPreAssinalado);
                }
                return lista;
            }catch (Exception erro)
            {
                // Any failure, from opening the connection to converting a row, answers null
                // rather than an empty list, so callers must test for null. A table with no rows
                // gives an empty list.
                List<string> listaretorno = new List<string>();
                listaretorno.Add("ERRO");
                listaretorno.Add(erro.Message);
                return null;
            }
        }
        /// <summary>
        /// Field bag for the write methods. The string fields start as "", so one left unset is
        /// written as empty text.
        /// </summary>
        public class PreassinaladosObj
        {
            public PreassinaladosObj() { }
            public int codigo;
            public string descricao = string.Empty;
            public string saida = string.Empty;
            public string retorno = string.Empty;
        }

        /// <summary>
        /// Overwrites descricao, saida and retorno of the row whose codigo matches. It answers "1"
        /// once the statement has run, even when no row has that codigo, since the affected-row
        /// count is not read. On an exception it answers "ERRO: Atualizando..." with the exception
        /// text.
        /// </summary>
        public string Atualizarpreassinalado(PreassinaladosObj preassinalados, int tipobase, string strConexao)
        {
            var conexaoSql = new SqlConnection(strConexao);
            var sqlcmd = new SqlCommand(strInstrucao, conexaoSql);

            var conexaoMySql = new MySqlConnection(strConexao);
            var mysqlcmd = new MySqlCommand(strInstrucao, conexaoMySql);

            strInstrucao = "UPDATE preassinalados SET descricao = @descricao , " +
                               "saida = @saida , " +
                               "retorno = @retorno " +
                                " Where codigo = @codigo";
           
            // The finally below also runs after each return "1", closing both connections; closing
            // the one that was never opened has no effect.
            try
            {
                if (tipobase == 2)
                {
                    mysqlcmd.CommandText = strInstrucao;
                    mysqlcmd.Connection = conexaoMySql;
                    mysqlcmd.Parameters.AddWithValue("@codigo", preassinalados.codigo);
                    mysqlcmd.Parameters.AddWithValue("@descricao", preassinalados.descricao);
                    mysqlcmd.Parameters.AddWithValue("@saida", preassinalados.saida);
                    mysqlcmd.Parameters.AddWithValue("@retorno", preassinalados.retorno);
                    conexaoMySql.Open();
                    mysqlcmd.ExecuteNonQuery();
                    conexaoMySql.Close();
                    return "1";
                }
                else
                {
                    sqlcmd.CommandText = strInstrucao;
                    sqlcmd.Connection = conexaoSql;
                    sqlcmd.Parameters.AddWithValue("@codigo", preassinalados.codigo);
                    sqlcmd.Parameters.AddWithValue("@descricao", preassinalados.descricao);
                    sqlcmd.Parameters.AddWithValue("@saida", preassinalados.saida);
                    sqlcmd.Parameters.AddWithValue("@retorno", preassinalados.retorno);
                    conexaoSql.Open();
                    sqlcmd.ExecuteNonQuery();
                    conexaoSql.Close();
                    return "1";
                }
            }
            catch (Exception erro)
            {
                string mesage = erro.Message;
                return "ERRO: Atualizando Intervalo Pré-Assinalado: " + mesage;
            }
            finally
            {
                conexaoSql.Close();
                conexaoMySql.Close();
            }
        }

        /// <summary>
        /// True when the DELETE ran, whether or not a row matched codigo; false on any exception,
        /// whose message is dropped.
        /// </summary>
        public bool Excluirassinalado(int codigo, int tipobase, string strConexao)
        {
            var conexaoSql = new SqlConnection(strConexao);
            var sqlcmd = new SqlCommand(strInstrucao, conexaoSql);

            var conexaoMySql = new MySqlConnection(strConexao);
            var mysqlcmd = new MySqlCommand(strInstrucao, conexaoMySql);

            strInstrucao = "DELETE FROM preassinalados WHERE codigo = @codigo";
            try
            {
                if (tipobase == 2)
                {
                    mysqlcmd.CommandText = strInstrucao;
                    mysqlcmd.Connection = conexaoMySql;
                    mysqlcmd.Parameters.AddWithValue("@codigo", codigo);
                    conexaoMySql.Open();
                    mysqlcmd.ExecuteNonQuery();
                    conexaoMySql.Close();

                }
                else
                {
                    sqlcmd.CommandText = strInstrucao;
                    sqlcmd.Connection = conexaoSql;
                    sqlcmd.Parameters.AddWithValue("@codigo", codigo);
                    conexaoSql.Open();
                    sqlcmd.ExecuteNonQuery();
                    conexaoSql.Close();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                conexaoSql.Close();
                conexaoMySql.Close();
            }
        }

        /// <summary>
        /// Inserts a new row. The VALUES list names no columns, so the four parameters fill the
        /// table's columns in their declared order, and a table with a different number of columns
        /// rejects the insert. A duplicate codigo is refused only when the table declares a key on
        /// it; that refusal comes back as the "ERRO:" text.
        /// </summary>
        public string Gravarassinalado(PreassinaladosObj preassinalados, int tipobase, string strConexao)
        {
            var conexaoSql = new SqlConnection(strConexao);
            var sqlcmd = new SqlCommand(strInstrucao, conexaoSql);

            var conexaoMySql = new MySqlConnection(strConexao);
            var mysqlcmd = new MySqlCommand(strInstrucao, conexaoMySql);
            try
            {
                strInstrucao = "INSERT INTO preassinalados VALUES(@codigo, @descricao, " +
                                      " @saida , @retorno)";

                if (tipobase == 2)
                {

                    mysqlcmd.CommandText = strInstrucao;
                    mysqlcmd.Connection = conexaoMySql;
                    mysqlcmd.Parameters.AddWithValue("@codigo", preassinalados.codigo);
                    mysqlcmd.Parameters.AddWithValue("@descricao", preassinalados.descricao);
                    mysqlcmd.Parameters.AddWithValue("@saida", preassinalados.saida);
                    mysqlcmd.Parameters.AddWithValue("@retorno", preassinalados.retorno);
                    conexaoMySql.Open();
                    mysqlcmd.ExecuteNonQuery();
                    conexaoMySql.Close();
                    return "1";
                }
                else
                {
                    sqlcmd.CommandText = strInstrucao;
                    sqlcmd.Connection = conexaoSql;
                    sqlcmd.Parameters.AddWithValue("@codigo", preassinalados.codigo);
                    sqlcmd.Parameters.AddWithValue("@descricao", preassinalados.descricao);
                    sqlcmd.Parameters.AddWithValue("@saida", preassinalados.saida);
                    sqlcmd.Parameters.AddWithValue("@retorno", preassinalados.retorno);
                    conexaoSql.Open();
                    sqlcmd.ExecuteNonQuery();
                    conexaoSql.Close();
                    return "1";
                }
            }
            catch (Exception erro)
            {
                string mesage = erro.Message;
                return "ERRO: Não foi possível SALVAR assinalado! " + mesage;
            }
            finally
            {
                conexaoSql.Close();
                conexaoMySql.Close();
            }
        }

        /// <summary>
        /// Highest codigo in the table: with codes 3 and 7 stored it answers 7. An empty table
        /// gives 0, because MAX over no rows yields one NULL row whose ToString is "". It answers
        /// -1 on any error and -2 only if the query returns no row at all.
        /// </summary>
        public int RetornaMaiorcodigoCadastradoassinalados(int tipobase, string strConexao)
        {
            DataSet dataSet = new DataSet();
            var conexaoSql = new SqlConnection(strConexao);
            var sqlcmd = new SqlCommand(strInstrucao, conexaoSql);

            var conexaoMySql = new MySqlConnection(strConexao);
            var mysqlcmd = new MySqlCommand(strInstrucao, conexaoMySql);

            DataTable dt;
            try
            {
                strInstrucao = "SELECT max(codigo) FROM preassinalados";
                if (tipobase == 2)
                {
                    mysqlcmd.CommandText = strInstrucao;
                    mysqlcmd.Connection = conexaoMySql;
                    conexaoMySql.Open();
                    new MySqlDataAdapter(mysqlcmd).Fill(dataSet);
                    dt = dataSet.Tables[0];
                    conexaoMySql.Close();
                }
                else
                {
                    sqlcmd.CommandText = strInstrucao;
                    sqlcmd.Connection = conexaoSql;
                    conexaoSql.Open();
                    new SqlDataAdapter(sqlcmd).Fill(dataSet);
                    dt = dataSet.Tables[0];
                    conexaoSql.Close();
                }

                // Only the first row is read, since the aggregate returns exactly one row.
                foreach (DataRow row in dt.Rows)
                {
                    if (row[0].ToString() == "")
                    {
                        return 0;
                    }
                    else
                    {
                        return Convert.ToInt32(row[0].ToString());
                    }
                }
                return -2;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Answers "1" when a row has this codigo, "0" when none does, and "ERRO: " plus the
        /// message on failure. The code arrives as text, and a null one is sent as an empty string.
        /// </summary>
        public string Verificasecodigoassinaladosexiste(string codigoassinalados, int tipobase, string strConexao)
        {
            DataSet dataSet = new DataSet();
            DataTable dt;

            var conexaoSql = new SqlConnection(strConexao);
            var sqlcmd = new SqlCommand(strInstrucao, conexaoSql);

            var conexaoMySql = new MySqlConnection(strConexao);
            var mysqlcmd = new MySqlCommand(strInstrucao, conexaoMySql);

            try
            {
                strInstrucao = "SELECT * FROM preassinalados where codigo = @codigo";


                if (tipobase == 2)
                {
                    mysqlcmd.CommandText = strInstrucao;
                    mysqlcmd.Connection = conexaoMySql;
                    mysqlcmd.Parameters.AddWithValue("@codigo", codigoassinalados ?? string.Empty);
                    conexaoMySql.Open();
                    new MySqlDataAdapter(mysqlcmd).Fill(dataSet);
                    dt = dataSet.Tables[0];
                    conexaoMySql.Close();
                }
                else
                {
                    sqlcmd.CommandText = strInstrucao;
                    sqlcmd.Connection = conexaoSql;
                    sqlcmd.Parameters.AddWithValue("@codigo", codigoassinalados ?? string.Empty);
                    conexaoSql.Open();
                    new SqlDataAdapter(sqlcmd).Fill(dataSet);
                    dt = dataSet.Tables[0];
                    conexaoSql.Close();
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
            catch (Exception erro)
            {
                string mesage = erro.Message;
                return "ERRO: " + mesage;
            }
        }

        /// <summary>
        /// Tipo 0 updates the existing row; any other Tipo inserts a new one. The work runs on a
        /// fresh instance, so this instance's strInstrucao is left unchanged. The answer is the
        /// write method's "1" or its error text.
        /// </summary>
        public string GravarPreassinalado(int Tipo, int codigo, string descricao, string retorno, string saida, int tipobase, string strconexao)
        {
            DadosAssinalados obj = new DadosAssinalados();
            PreassinaladosObj preassinalados = new PreassinaladosObj
            {
                codigo = codigo,
                descricao = descricao,
                retorno = retorno,
                saida = saida
            };

            if (Tipo == 0)
            {
                return obj.Atualizarpreassinalado(preassinalados, tipobase, strconexao);
            }
            else
            {
                return obj.Gravarassinalado(preassinalados, tipobase, strconexao);
            }
        }

        /// <summary>
        /// Row count as text, such as "5" for five rows, or "ERRO" on failure. The "ERRO" after the
        /// loop is reached only if COUNT returns no row.
        /// </summary>
        public string Retornatotalderegistrosdatabelaassinalados(int tipobase, string Strconexao)
        {
            DataSet dataSet = new DataSet();
            var conexaoSql = new SqlConnection(Strconexao);
            var sqlcmd = new SqlCommand(strInstrucao, conexaoSql);

            var conexaoMySql = new MySqlConnection(Strconexao);
            var mysqlcmd = new MySqlCommand(strInstrucao, conexaoMySql);

            DataTable dt;
            try
            {
                strInstrucao = "SELECT COUNT(*) FROM preassinalados";
                if (tipobase == 2)
                {
                    mysqlcmd.CommandText = strInstrucao;
                    mysqlcmd.Connection = conexaoMySql;
                    conexaoMySql.Open();
                    new MySqlDataAdapter(mysqlcmd).Fill(dataSet);
                    dt = dataSet.Tables[0];
                    conexaoMySql.Close();
                }
                else
                {
                    sqlcmd.CommandText = strInstrucao;
                    sqlcmd.Connection = conexaoSql;
                    conexaoSql.Open();
                    new SqlDataAdapter(sqlcmd).Fill(dataSet);
                    dt = dataSet.Tables[0];
                    conexaoSql.Close();
                }
                foreach (DataRow row in dt.Rows)
                {
                    return row[0].ToString();
                }
                return "ERRO";
            }
            catch (Exception)
            {
                return "ERRO";
            }
        }
    }
}
