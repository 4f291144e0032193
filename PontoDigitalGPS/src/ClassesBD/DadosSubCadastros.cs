/*
 * Reads and writes rows of the subcadastros table, each holding a tipo, a descricao and two
 * free-text values, on either MySQL or SQL Server. Each server method takes a tipobase and a
 * connection string, builds a command for both providers and opens only the chosen one: 2 means
 * MySQL and any other value means SQL Server. After an insert or an update,
 * RetornaUltimoIDCadastrado reads the highest codigo and reports it. When App.Globais.Premium is
 * false, inserting and the combo listing use FuncoesDataBaseOffline's local store, selected by
 * App.Globais.ConexaoClienteCNPJ, instead of the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using MySqlConnector;
using System.Data.SqlClient;
using Ponto_Digital_GPS.Models;
using Xamarin.Forms;

namespace Ponto_Digital_GPS.ClassesBD
{
    /// <summary>
    /// Holds no fields. Each call opens and closes its own connections, so no state carries over
    /// between calls.
    /// </summary>
    class DadosSubCadastros
    {
        #region - ATUALIZAR

        /// <summary>
        /// Updates descricao, valor and valor2 of the row whose codigo matches subcadastros.codigo,
        /// leaving tipo unchanged. On success it returns, as text, the highest codigo in the table,
        /// taken from RetornaUltimoIDCadastrado. On any exception, including one from that lookup,
        /// it returns a message starting with "ERRO:" followed by the exception text. Callers must
        /// therefore check for that prefix before treating the result as a number.
        /// </summary>
        internal string AtualizarSubCadastros(ItemSubCadastros subcadastros, int tipobase, string strConexao)
        {
            // A codigo that matches no row updates nothing and raises no error.
            string sqlINSERT = "UPDATE subcadastros SET descricao = @descricao , valor = @valor , valor2 = @valor2   Where codigo = @codigo";

            SqlConnection cn = new SqlConnection(strConexao);
            SqlCommand cmd = new SqlCommand(sqlINSERT, cn);

            MySqlConnection mycn = new MySqlConnection(strConexao);
            MySqlCommand mycmd = new MySqlCommand(sqlINSERT, mycn);

            try
            {
                // Only the connection for the chosen provider is opened; the other object is
                // created but stays closed.
                if (tipobase == 2)
                {
                    mycmd.CommandText = sqlINSERT;
                    mycmd.Connection = mycn;
                    mycmd.Parameters.AddWithValue("@codigo", subcadastros.codigo);
                    mycmd.Parameters.AddWithValue("@descricao", subcadastros.descricao);
                    mycmd.Parameters.AddWithValue("@valor", subcadastros.valor);
                    mycmd.Parameters.AddWithValue("@valor2", subcadastros.valor2);
                    mycn.Open();
                    mycmd.ExecuteNonQuery();
                    mycn.Close();
                }
                else
                {
                    cmd.CommandText = sqlINSERT;
                    cmd.Connection = cn;
                    cmd.Parameters.AddWithValue("@codigo", subcadastros.codigo);
                    cmd.Parameters.AddWithValue("@descricao", subcadastros.descricao);
                    cmd.Parameters.AddWithValue("@valor", subcadastros.valor);
                    cmd.Parameters.AddWithValue("@valor2", subcadastros.valor2);
                    cn.Open();
                    cmd.ExecuteNonQuery();
                    cn.Close();
                }
                // Runs as a second query on a fresh connection, after the update has executed and
                // its connection has closed.
                int result = RetornaUltimoIDCadastrado(tipobase, strConexao);
                return result.ToString();
            }
            catch (Exception ex)
            {
                string error = ex.Message;
                // Closing both is harmless for the one never opened. It releases the one that may
                // still be open if Open or ExecuteNonQuery threw.
                mycn.Close();
                cn.Close();
                    return "ERRO: Não foi possível SALVAR SUB-CADASTRO! " + error;
            }
        }

        #endregion

        #region - EXCLUIR REGISTRO

        /// <summary>
        /// Deletes the row with the given codigo. Returns true once the command runs, even when no
        /// row matched. Returns false when anything throws, such as an unreachable server, and
        /// discards the exception itself.
        /// </summary>
        internal bool ExcluirSubCadastro(int codigo, int tipobase, string strConexao)
        {
            try {
                    string sqlINSERT = "DELETE FROM subcadastros WHERE codigo = @codigo";

                    SqlConnection cn = new SqlConnection(strConexao);
                    SqlCommand cmd = new SqlCommand(sqlINSERT, cn);

                    MySqlConnection mycn = new MySqlConnection(strConexao);
                    MySqlCommand mycmd = new MySqlCommand(sqlINSERT, mycn);

                    if (tipobase == 2)
                    {
                        mycmd.CommandText = sqlINSERT;
                        mycmd.Connection = mycn;
                        mycmd.Parameters.AddWithValue("@codigo", codigo);
                        mycn.Open();
                        mycmd.ExecuteNonQuery();
                        mycn.Close();
                    }
                    else
                    {
                        cmd.CommandText = sqlINSERT;
                        cmd.Connection = cn;
                        cmd.Parameters.AddWithValue("@codigo", codigo);
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        cn.Close();
                    }
                    return true;

                }
                catch (Exception)
                {
                    return false;
                }
        }

        #endregion

        #region - GRAVAR NOVO

        /// <summary>
        /// Inserts a new row and returns its code as text, or an error message. On the server the
        /// database assigns codigo, and the method then reads MAX(codigo) to report it. The
        /// reported value is therefore the highest code present after the insert. The local path
        /// assigns the code itself and also writes it into subcadastros.codigo.
        /// </summary>
        internal string GravarSubCadastros(ItemSubCadastros subcadastros, int tipobase, string strConexao, string codigousuario, string nomeusuario)
        {
            if (!App.Globais.Premium)
            {
                // The next local code is the current local maximum plus one: with 41 stored, the
                // new row gets 42 and "42" is returned.
                int codigoult = FuncoesDataBaseOffline.RetornaMaiorCodigo_SubCadastro_Local(App.Globais.ConexaoClienteCNPJ);
                codigoult++;
                subcadastros.codigo = codigoult;
                if (FuncoesDataBaseOffline.GravarSubCadastroOFFLINE(subcadastros, App.Globais.ConexaoClienteCNPJ))
                {
                    return codigoult.ToString();
                }
                // Returned when the local write reports failure, so callers get text instead of a
                // number.
                return "ERRO BASE LOCAL GRAVAR FUNCIONARIOS";
            }

            // codigo is left out of the column list so the server generates it.
            string sqlINSERT = "INSERT INTO subcadastros (tipo, descricao, valor, valor2) VALUES(@tipo, @descricao, @valor , @valor2)";

            SqlConnection cn = new SqlConnection(strConexao);
            SqlCommand cmd = new SqlCommand(sqlINSERT, cn);

            MySqlConnection mycn = new MySqlConnection(strConexao);
            MySqlCommand mycmd = new MySqlCommand(sqlINSERT, mycn);

            try
            {
                if (tipobase == 2)
                {
                    mycmd.CommandText = sqlINSERT;
                    mycmd.Connection = mycn;
                    mycmd.Parameters.AddWithValue("@tipo", subcadastros.tipo);
                    mycmd.Parameters.AddWithValue("@descricao", subcadastros.descricao);
                    mycmd.Parameters.AddWithValue("@valor", subcadastros.valor);
                    mycmd.Parameters.AddWithValue("@valor2", subcadastros.valor2);
                    mycn.Open();
                    mycmd.ExecuteNonQuery();
                    mycn.Close();
                }
                else
                {
                    cmd.CommandText = sqlINSERT;
                    cmd.Connection = cn;
                    cmd.Parameters.AddWithValue("@tipo", subcadastros.tipo);
                    cmd.Parameters.AddWithValue("@descricao", subcadastros.descricao);
                    cmd.Parameters.AddWithValue("@valor", subcadastros.valor);
                    cmd.Parameters.AddWithValue("@valor2", subcadastros.valor2);
                    cn.Open();
                    cmd.ExecuteNonQuery();
                    cn.Close();
                }
                int result = RetornaUltimoIDCadastrado(tipobase, strConexao);
                // The code goes back as a string so that success and the error message share one
                // return type.
                return result.ToString();
            }
            catch (Exception ex)
            {
                string error = ex.Message;
                return "ERRO: Não foi possível SALVAR SUB-CADASTRO! " + error;
            }
        }
        #endregion

        #region - ULTIMO ID CADASTRADO

        /// <summary>
        /// Runs SELECT MAX(codigo) into a DataSet and converts the first cell of the first row; the
        /// loop returns on its first pass. It returns 0 only when no row comes back at all. There
        /// is no try block, so connection and conversion errors propagate to the caller. For the
        /// two callers in this class, those errors land in their own catch blocks.
        /// </summary>
        public int RetornaUltimoIDCadastrado(int tipobase, string strConexao)
        {
            string cmdtxt = "SELECT MAX(codigo) FROM subcadastros ";

            SqlConnection cn = new SqlConnection(strConexao);
            SqlCommand cmd = new SqlCommand(cmdtxt, cn);

            MySqlConnection mycn = new MySqlConnection(strConexao);
            MySqlCommand mycmd = new MySqlCommand(cmdtxt, mycn);

            DataTable dt;
            DataSet ds = new DataSet();

            if (tipobase == 2)
            {
                mycmd.CommandText = cmdtxt;
                mycmd.Connection = mycn;
                mycn.Open();
                MySqlDataAdapter myda = new MySqlDataAdapter(mycmd);
                myda.Fill(ds);
                dt = ds.Tables[0];
                mycn.Close();
            }
            else
            {
                cmd.CommandText = cmdtxt;
                cmd.Connection = cn;
                cn.Open();
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(ds);
                dt = ds.Tables[0];
                cn.Close();
            }
            foreach (object o in dt.Rows)
            {
                DataRow dr = (DataRow)o;
                string codigo = dr[0].ToString();
                return Convert.ToInt32(codigo);
            }
            return 0;
        }

        #endregion

        #region - PREECHER COMBO SUBCADASTROS

        /// <summary>
        /// Builds one display string per subcadastro for a picker, from either the local store or
        /// the server. With exibecampovalores set, each non-blank value is appended after " - ".
        /// For example, descricao "Caixa", valor "10" and valor2 "" give "Caixa - 10". Without the
        /// flag, the entry is just "Caixa".
        /// </summary>
        internal IList PreencheComboSubCadastros(int tiposubcadastro, bool exibecampovalores, int tipobase, string strConexao)
        {
            IList retorno = new ArrayList();
            if (!App.Globais.Premium)
            {
                List<ItemSubCadastros> listasubcads = FuncoesDataBaseOffline.RetornaDadosBuscaSubCadastros("", tiposubcadastro, App.Globais.ConexaoClienteCNPJ);
                // The local path returns null for an empty result, while the server path returns
                // an empty list, so callers must handle both.
                if (listasubcads == null || listasubcads.Count == 0) return null;
                for (int i = 0; i < listasubcads.Count; i++)
                {
                    string desc = listasubcads[i].descricao.ToString();
                    string valor1 = listasubcads[i].valor.ToString();
                    string valor2 = listasubcads[i].valor2.ToString();
                    string campo = desc;
                    if (exibecampovalores)
                    {
                        if (valor1.Trim() != "")
                        {
                            campo +=" - " + valor1;
                        }
                        if (valor2.Trim() != "")
                        {
                            campo += " - " + valor2;
                        }
                    }
                    retorno.Add(campo);
                }
                return retorno;
            }

            string cmdtxt = "SELECT * FROM subcadastros ";

            // A tiposubcadastro of zero or less leaves the query unfiltered and lists every type;
            // a value of 3 adds WHERE tipo ='3'.
            if (tiposubcadastro > 0)
            {
                cmdtxt += "WHERE tipo ='" + tiposubcadastro.ToString() + "'";
            }

            SqlConnection cn = new SqlConnection(strConexao);
            SqlCommand cmd = new SqlCommand(cmdtxt, cn);

            MySqlConnection mycn = new MySqlConnection(strConexao);
            MySqlCommand mycmd = new MySqlCommand(cmdtxt, mycn);

            DataTable dt;
            DataSet ds = new DataSet();
            // The finally block closes both connections whether or not the fill failed. Any
            // exception still propagates, so dt is only read after a successful fill.
            try
            {
            if (tipobase == 2)
            {
                mycmd.CommandText = cmdtxt;
                mycmd.Connection = mycn;
                mycn.Open();
                MySqlDataAdapter myda = new MySqlDataAdapter(mycmd);
                myda.Fill(ds);
                dt = ds.Tables[0];
                mycn.Close();
            }
            else
            {
                cmd.CommandText = cmdtxt;
                cmd.Connection = cn;
                cn.Open();
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(ds);
                dt = ds.Tables[0];
                cn.Close();
            }
            }
            finally
            {
                mycn.Close();
                cn.Close();
            }
            foreach (DataRow dr in dt.Rows)
            {
                string desc = dr["descricao"].ToString();
                string valor1 = dr["valor"].ToString();
                string valor2 = dr["valor2"].ToString();
                string campo = desc;
                if (exibecampovalores)
                {
                    if (valor1.Trim() != "")
                    {
                        campo += " - " + valor1;
                    }
                    if (valor2.Trim() != "")
                    {
                        campo += " - " + valor2;
                    }
                }
                retorno.Add(campo);
            }
                return retorno;
        }

        #endregion

        #region - RETORNA DADOS SUB-CADASTROS
        internal List<ItemSubCadastros> RetornadadosSubCadastros(int codigoSubCadastros, string stringbusca, int tiposubcadastro, int tipobase, string strConexao)
        {
            try
            {
                string cmdtxt = "SELECT * FROM subcadastros ";
                if (codigoSubCadastros > 0)
                {
                    cmdtxt += " WHERE codigo ='" + codigoSubCadastros.ToString() + "'";
                }
                else if (stringbusca != null && stringbusca.Trim() != "")
                {
                    if (cmdtxt.IndexOf("WHERE") > 0 && !FuncoesXm.IsNumeric(stringbusca) )
                    {
                        cmdtxt += " AND (descricao LIKE @busca";
                    }
                    else
                    {
                        cmdtxt += " WHERE (descricao LIKE @busca";
                    }
                    cmdtxt += " OR valor LIKE @busca";
                    cmdtxt += " OR valor2 LIKE @busca)";
                }
                // When no other filter was added, tipo is always added, even when it is 0. So code
                // 0, no search and type 0 query WHERE tipo = '0', not all rows. When a code or a
                // search is already present, a type of 0 adds nothing.
                if (cmdtxt.IndexOf("WHERE") > 0 && tiposubcadastro > 0)
                {
                    cmdtxt += " AND tipo = '" + tiposubcadastro.ToString()  + "'";
                }
                else if (cmdtxt.IndexOf("WHERE") < 0)
                {
                    cmdtxt += " WHERE tipo = '" + tiposubcadastro.ToString() + "'";
                }

                SqlConnection cn = new SqlConnection(strConexao);
                SqlCommand cmd = new SqlCommand(cmdtxt, cn);

                MySqlConnection mycn = new MySqlConnection(strConexao);
                MySqlCommand mycmd = new MySqlCommand(cmdtxt, mycn);

                // Both commands get @busca wrapped in % wildcards, so "ab" is sent as "%ab%" and a
                // null stringbusca becomes "%%".
                cmd.Parameters.AddWithValue("@busca", "%" + stringbusca + "%");
                mycmd.Parameters.AddWithValue("@busca", "%" + stringbusca + "%");

                DataTable dt;
                DataSet ds = new DataSet();
                if (tipobase == 2)
                {
                    mycmd.CommandText = cmdtxt;
                    mycmd.Connection = mycn;
                    mycn.Open();
                    MySqlDataAdapter myda = new MySqlDataAdapter(mycmd);
                    myda.Fill(ds);
                    dt = ds.Tables[0];
                    mycn.Close();
                }
                else
                {
                    cmd.CommandText = cmdtxt;
                    cmd.Connection = cn;
                    cn.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    da.Fill(ds);
                    dt = ds.Tables[0];
                    cn.Close();
                }
                List<ItemSubCadastros> listaitens = new List<ItemSubCadastros>();
                foreach (DataRow dr in dt.Rows)
                {
                    ItemSubCadastros itemsubcad = new ItemSubCadastros();
                    // codigo and tipo pass through ToString and Convert.ToInt32, so a NULL or
                    // non-numeric column throws. The catch then turns that into a null result for
                    // the whole call.
                    itemsubcad.codigo = Convert.ToInt32(dr["codigo"].ToString());
                    itemsubcad.tipo = Convert.ToInt32(dr["tipo"].ToString());
                    itemsubcad.descricao = dr["descricao"].ToString();
                    itemsubcad.valor = dr["valor"].ToString();
                    itemsubcad.valor2 = dr["valor2"].ToString();
                    listaitens.Add(itemsubcad);
                }
                return listaitens;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion

        #region - CARREGA APENAS CODIGOS SUBCADASTROS ########################

        /// <summary>
        /// Lists every codigo as an eight-character, zero-padded string. Returns null when the
        /// table is empty or when any step fails, so callers cannot tell those two cases apart.
        /// </summary>
        internal List<string> RetornalistadecodigoscadastradosSubCadastros(int tipobase, string strConexao)
        {
            try
            {
                string cmdtxt = "SELECT codigo FROM subcadastros ORDER BY codigo";

                SqlConnection cn = new SqlConnection(strConexao);
                SqlCommand cmd = new SqlCommand(cmdtxt, cn);

                MySqlConnection mycn = new MySqlConnection(strConexao);
                MySqlCommand mycmd = new MySqlCommand(cmdtxt, mycn);

                DataTable dt;
                DataSet ds = new DataSet();
                if (tipobase == 2)
                {
                    mycmd.CommandText = cmdtxt;
                    mycmd.Connection = mycn;
                    mycn.Open();
                    MySqlDataAdapter myda = new MySqlDataAdapter(mycmd);
                    myda.Fill(ds);
                    dt = ds.Tables[0];
                    mycn.Close();
                }
                else
                {
                    cmd.CommandText = cmdtxt;
                    cmd.Connection = cn;
                    cn.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    da.Fill(ds);
                    dt = ds.Tables[0];
                    cn.Close();
                }
                if (dt.Rows.Count == 0)
                {
                    return null;
                }

                List<string> lisCodigos = new List<string>();

                foreach (object o in dt.Rows)
                {
                    DataRow dr = (DataRow)o;
                    string codigo = dr["codigo"].ToString();
                    // The format "0000000#" pads to eight digits, so 42 becomes "00000042"; a code
                    // longer than eight digits keeps all its digits.
                    lisCodigos.Add(Convert.ToInt32(codigo).ToString("0000000#"));
                }
                // Codes of up to eight digits give strings of equal length, so the string sort
                // keeps the numeric order already set by the query's ORDER BY.
                lisCodigos.Sort();
                return lisCodigos;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
    }
}
