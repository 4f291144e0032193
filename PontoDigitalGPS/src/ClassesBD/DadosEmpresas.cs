/*
 * Reads, inserts, updates and deletes rows of the empresas table, against either a MySQL server or
 * a SQL Server database. Each method receives a connection string and a tipobase flag: 2 selects
 * the MySqlConnector path, and any other value selects System.Data.SqlClient. Both connection and
 * command objects are built from the same string, but only the selected pair is opened. Reads fill
 * a DataSet through a data adapter and copy each row into ItemEmpresas, or into zero-padded code
 * strings. After an insert, GravarEmpresas calls the code-listing method to find the code it
 * returns. Errors come back as null, as an "ERRO:" string or as an exception, depending on the
 * method.
 */
using MySqlConnector;
using Ponto_Digital_GPS.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Xamarin.Forms;

namespace Ponto_Digital_GPS.ClassesBD
{
    /// <summary>
    /// Keeps no state between calls, so every call opens and closes its own connection from the
    /// connection string passed in.
    /// </summary>
    internal class DadosEmpresas
    {
        /// <summary>
        /// Returns the companies matching the filters, or null when no row matches or any exception
        /// occurs, so callers cannot tell an empty table from a failed query. A codigoempresa of
        /// zero or less means no code filter, and somenteativos adds a filter on the ativo column.
        /// </summary>
        public List<ItemEmpresas> RetornaDadosEmpresas(int codigoempresa, bool somenteativos, int tipobase, string strConexao)
        {
            // When Premium is false, the call goes to the offline store keyed by the client CNPJ
            // connection, and somenteativos, tipobase and strConexao are ignored on that path.
            if (App.Globais.Premium == false)
                return FuncoesDataBaseOffline.RetornaDadosEmpresasOFFLINE(codigoempresa, App.Globais.ConexaoClienteCNPJ);

            // Declared outside the try, and null at first, so the finally block can dispose
            // whichever objects were actually built, even if construction throws.
            SqlConnection cn = null;
            MySqlConnection cn2 = null;
            try
            {
                // The trailing space lets the WHERE and AND clauses below be appended directly
                // without joining words.
                string strSQLString = "SELECT * FROM empresas ";

                // Both provider objects are built from the same string, so strConexao must be
                // valid syntax for both constructors, even though only the one chosen by tipobase
                // is opened.
                cn = new SqlConnection(strConexao);
                SqlCommand cmd = new SqlCommand(strSQLString, cn);
                cn2 = new MySqlConnection(strConexao);
                MySqlCommand cmd2 = new MySqlCommand(strSQLString, cn2);
                DataTable dtbTable;
                DataSet ds = new DataSet();
                // The @codigo parameter is added to both commands at once. The SQL text is only
                // assigned to the command further down, after every clause has been appended.
                if (codigoempresa > 0)
                {
                    strSQLString += " WHERE codigo = @codigo";
                    cmd.Parameters.AddWithValue("@codigo", codigoempresa);
                    cmd2.Parameters.AddWithValue("@codigo", codigoempresa);
                }

                // With codigoempresa 5 and somenteativos true, the text becomes "SELECT * FROM
                // empresas  WHERE codigo = @codigo AND ativo <> '0'". With codigoempresa 0, it
                // becomes "SELECT * FROM empresas  WHERE ativo <> '0'".
                if (somenteativos == true)
                {
                    // The base text starts with SELECT, so "WHERE" can only appear at a positive
                    // index if the code filter above was appended. The > 0 test therefore chooses
                    // between AND and WHERE.
                    if (strSQLString.IndexOf("WHERE") > 0)
                    {
                        strSQLString += " AND ativo <> '0'";
                    }
                    else
                    {
                        strSQLString += " WHERE ativo <> '0'";
                    }
                }

                // tipobase 2 selects MySQL. Every other value, including 0 or 1, falls to the SQL
                // Server branch.
                if (tipobase == 2)
                {
                    // The final SQL text is copied onto the command here, because the string grew
                    // after the command was constructed.
                    cmd2.CommandText = strSQLString;
                    cmd2.Connection = cn2;
                    cn2.Open();

                    MySqlDataAdapter _dataAdapter = new MySqlDataAdapter(cmd2);
                    _dataAdapter.Fill(ds);
                    // Only the first result table is read. The single SELECT produces exactly one
                    // table.
                    dtbTable = ds.Tables[0];
                    cn2.Close();
                }
                else
                {
                    // This is the same sequence as the MySQL branch, using the SqlClient types.
                    cmd.CommandText = strSQLString;
                    cmd.Connection = cn;
                    cn.Open();

                    SqlDataAdapter _dataAdapter = new SqlDataAdapter(cmd);
                    _dataAdapter.Fill(ds);
                    dtbTable = ds.Tables[0];
                    cn.Close();
                }

                List<ItemEmpresas> itemretorno = new List<ItemEmpresas>();

                // An empty result returns null instead of an empty list, the same value the catch
                // block returns.
                if (dtbTable.Rows.Count == 0)
                {
                    return (null);
                }

                // Each row becomes one ItemEmpresas. A column missing from the result raises an
                // exception, which ends in the catch and a null result.
                foreach (DataRow dtrow in dtbTable.Rows)
                {
                    ItemEmpresas item = new ItemEmpresas();
                    // The code column is parsed from its text form. A non-numeric or empty value
                    // throws, and the whole call then returns null.
                    item.codigo = Convert.ToInt32(dtrow["codigo"].ToString());
                    item.razaosocial = dtrow["razaosocial"].ToString();
                    item.datacadastro = dtrow["datacadastro"].ToString();
                    // Any text other than "0" counts as active. A DBNull value yields "" from
                    // ToString, so a null ativo column reads as true.
                    if (dtrow["ativo"].ToString() != "0")
                        item.ativo = true;
                    else
                        item.ativo = false;
                    // tipopessoa is collapsed to 0 or 1: any stored value other than "0", such as
                    // "2", becomes 1.
                    if (dtrow["tipopessoa"].ToString() != "0")
                        item.tipopessoa = 1;
                    else
                        item.tipopessoa = 0;
                    // The remaining columns are copied as their string forms, so DBNull values
                    // become empty strings and numeric columns keep their text representation.
                    item.fantasia = dtrow["fantasia"].ToString();
                    item.ie = dtrow["ie"].ToString();
                    item.im = dtrow["im"].ToString();
                    item.cnpj = dtrow["cnpj"].ToString();
                    item.responsavel = dtrow["responsavel"].ToString();
                    item.codexterno = dtrow["codexterno"].ToString();
                    item.cep = dtrow["cep"].ToString();
                    item.estado = dtrow["estado"].ToString();
                    item.logradouro = dtrow["logradouro"].ToString();
                    item.numero = dtrow["numero"].ToString();
                    item.complemento = dtrow["complemento"].ToString();
                    item.bairro = dtrow["bairro"].ToString();
                    item.municipio = dtrow["municipio"].ToString();
                    item.codmunicipio = dtrow["codmunicipio"].ToString();
                    item.cep1 = dtrow["cep1"].ToString();
                    item.estado1 = dtrow["estado1"].ToString();
                    item.logradouro1 = dtrow["logradouro1"].ToString();
                    item.numero1 = dtrow["numero1"].ToString();
                    item.complemento1 = dtrow["complemento1"].ToString();
                    item.bairro1 = dtrow["bairro1"].ToString();
                    item.municipio1 = dtrow["municipio1"].ToString();
                    item.codmunicipio1 = dtrow["codmunicipio1"].ToString();
                    item.tel3 = dtrow["tel3"].ToString();
                    item.tel2 = dtrow["tel2"].ToString();
                    item.tel1 = dtrow["tel1"].ToString();
                    item.tel = dtrow["tel"].ToString();
                    item.email2 = dtrow["email2"].ToString();
                    item.email1 = dtrow["email1"].ToString();
                    item.email = dtrow["email"].ToString();
                    item.fundacao = dtrow["fundacao"].ToString();
                    item.suframa = dtrow["suframa"].ToString();
                    item.pais = dtrow["pais"].ToString();
                    item.codpais = dtrow["codpais"].ToString();
                    item.banco = dtrow["banco"].ToString();
                    item.codbanco = dtrow["codbanco"].ToString();
                    item.agencia = dtrow["agencia"].ToString();
                    item.conta = dtrow["conta"].ToString();
                    item.operacao = dtrow["operacao"].ToString();
                    item.limcred = dtrow["limcred"].ToString();
                    // This uses the same rule as ativo: anything but "0", including a null column,
                    // sets simples to true.
                    if (dtrow["simples"].ToString() != "0")
                        item.simples = true;
                    else
                        item.simples = false;
                    item.obs = dtrow["obs"].ToString();
                    item.cep2 = dtrow["cep2"].ToString();
                    item.estado2 = dtrow["estado2"].ToString();
                    item.logradouro2 = dtrow["logradouro2"].ToString();
                    item.numero2 = dtrow["numero2"].ToString();
                    item.complemento2 = dtrow["complemento2"].ToString();
                    item.bairro2 = dtrow["bairro2"].ToString();
                    item.municipio2 = dtrow["municipio2"].ToString();
                    item.tel4 = dtrow["tel4"].ToString();
                    item.tel5 = dtrow["tel5"].ToString();
                    item.email3 = dtrow["email3"].ToString();
                    item.cei = dtrow["cei"].ToString();
                    item.arqfiscal = dtrow["arqfiscal"].ToString();
                    item.atividade = dtrow["atividade"].ToString();
                    item.nomecontador = dtrow["nomecontador"].ToString();
                    item.cpfcontador = dtrow["cpfcontador"].ToString();
                    item.crccontador = dtrow["crccontador"].ToString();
                    item.cnpjcontador = dtrow["cnpjcontador"].ToString();
                    item.pis = dtrow["pis"].ToString();
                    item.confins = dtrow["confins"].ToString();
                    item.icms = dtrow["icms"].ToString();
                    item.codrec = dtrow["codrec"].ToString();
                    item.csticms = dtrow["csticms"].ToString();
                    item.codcedente = dtrow["codcedente"].ToString();
                    item.digitoagencia = dtrow["digitoagencia"].ToString();
                    item.digitoconta = dtrow["digitoconta"].ToString();
                    item.digitocedente = dtrow["digitocedente"].ToString();
                    item.convenio = dtrow["convenio"].ToString();
                    item.chave = dtrow["chave"].ToString();
                    item.codmunicipio2 = dtrow["codmunicipio2"].ToString();

                    itemretorno.Add(item);
                }

                return itemretorno;
            }
            catch (Exception er)
            {
                string errorete = er.Message;
                // Any exception, from connecting, querying or converting a row, is turned into a
                // null return.
                return null;
            }
            finally
            {
                // Null-conditional disposal covers the case where construction failed before the
                // connection was assigned.
                cn?.Dispose();
                cn2?.Dispose();
            }
        }

        /// <summary>
        /// Returns every company code as an 8-character zero-padded string in ascending order, or
        /// null when the table is empty or an exception occurs. GravarEmpresas relies on the last
        /// element being the highest code.
        /// </summary>
        public List<string> RetornalistadecodigoscadastradosEmpresas(int tipobase, string strConexao)
        {
            try
            {
                // The ORDER BY here and the Sort below both order the codes. The later string sort
                // decides the final order of the list.
                string strSQLString = "SELECT codigo FROM empresas ORDER BY codigo";

                SqlConnection cn = new SqlConnection(strConexao);
                SqlCommand cmd = new SqlCommand(strSQLString, cn);
                MySqlConnection cn2 = new MySqlConnection(strConexao);
                MySqlCommand cmd2 = new MySqlCommand(strSQLString, cn2);
                DataTable dtbTable;
                DataSet ds = new DataSet();
                // This uses the same provider choice as the other methods: 2 selects MySQL, and
                // anything else selects SQL Server.
                if (tipobase == 2)
                {
                    cmd2.CommandText = strSQLString;
                    cmd2.Connection = cn2;
                    cn2.Open();

                    MySqlDataAdapter _dataAdapter = new MySqlDataAdapter(cmd2);
                    _dataAdapter.Fill(ds);
                    dtbTable = ds.Tables[0];
                    cn2.Close();
                }
                else
                {
                    cmd.CommandText = strSQLString;
                    cmd.Connection = cn;
                    cn.Open();

                    SqlDataAdapter _dataAdapter = new SqlDataAdapter(cmd);
                    _dataAdapter.Fill(ds);
                    dtbTable = ds.Tables[0];
                    cn.Close();
                }

                // An empty table returns null. GravarEmpresas then indexes into that null list,
                // which throws and is caught there.
                if (dtbTable.Rows.Count == 0)
                {
                    return (null);
                }

                List<string> itemretorno = new List<string>();

                foreach (DataRow dtrow in dtbTable.Rows)
                {
                    // The code is read as text and then parsed, so a non-numeric value throws and
                    // the method returns null.
                    string item = dtrow["codigo"].ToString(); ;

                    // Format "0000000#" pads to eight digits: 42 becomes "00000042" and 7 becomes
                    // "00000007". This fixed width makes the ordinal string sort match numeric
                    // order for codes of up to eight digits.
                    itemretorno.Add(Convert.ToInt32(item).ToString("0000000#"));
                }

                // Sorts as strings. With the padding, "00000007" sorts before "00000042", just as
                // 7 comes before 42.
                itemretorno.Sort();

                return itemretorno;
            }
            catch (Exception er)
            {
                // Any failure, such as a connection error or a bad code value, yields null, the
                // same as an empty table.
                return null;
            }
        }

        /// <summary>
        /// Grava a empresa
        /// </summary>
        public string GravarEmpresas(ItemEmpresas empresas, int tipobase, string strConexao)
        {
            // The INSERT has no column list, so the VALUES order must match the physical column
            // order of the empresas table. Parameters are bound by name, so the order of the
            // AddWithValue calls below does not matter.
            string strSQLString = "INSERT INTO empresas VALUES(@codigo, @razaosocial , @cnpj,  @datacadastro, @tipopessoa,  @ativo, @fantasia, @ie, @im, @responsavel, @codexterno, @cep, @estado, @logradouro,  @numero, @complemento, @bairro, @municipio, @codmunicipio, @cep1, @estado1, @logradouro1, @numero1, @complemento1, @bairro1, @municipio1, @codmunicipio1, @tel, @tel1,  @tel2, @tel3, @email2, @email1, @email, @fundacao, @suframa, @pais, @codpais, @banco, @codbanco, @agencia, @conta, @operacao, @limcred,  @simples, @obs, @cep2 ,  @estado2,  @logradouro2,  @numero2, @complemento2,  @bairro2, @municipio2,  @codmunicipio2, @tel4, @tel5, @email3, @cei, @arqfiscal, @atividade, @nomecontador, @cpfcontador, @crccontador, @cnpjcontador, @pis,  @confins,  @icms, @codrec, @csticms, @codcedente, @digitoagencia, @digitoconta, @digitocedente, @convenio,  @chave)";

            // These objects are created outside the try, so the finally block can dispose both
            // connections. An exception thrown here, before the try, is not caught by this method.
            SqlConnection cn = new SqlConnection(strConexao);
            SqlCommand cmd = new SqlCommand(strSQLString, cn);
            MySqlConnection cn2 = new MySqlConnection(strConexao);
            MySqlCommand cmd2 = new MySqlCommand(strSQLString, cn2);
            try
            {
                // Every placeholder in the INSERT needs a matching parameter. A missing name makes
                // the provider throw, and the method returns the error string.
                if (tipobase == 2)
                {
                    cmd2.CommandText = strSQLString;
                    cmd2.Connection = cn2;
                    // Values are passed with their .NET types: codigo and tipopessoa are ints,
                    // ativo and simples are bools, and the rest are whatever ItemEmpresas holds.
                    cmd2.Parameters.AddWithValue("@codigo", empresas.codigo);
                    cmd2.Parameters.AddWithValue("@razaosocial", empresas.razaosocial);
                    cmd2.Parameters.AddWithValue("@cnpj", empresas.cnpj);
                    cmd2.Parameters.AddWithValue("@datacadastro", empresas.datacadastro);
                    cmd2.Parameters.AddWithValue("@tipopessoa", empresas.tipopessoa);
                    cmd2.Parameters.AddWithValue("@ativo", empresas.ativo);
                    cmd2.Parameters.AddWithValue("@fantasia", empresas.fantasia);
                    cmd2.Parameters.AddWithValue("@ie", empresas.ie);
                    cmd2.Parameters.AddWithValue("@im", empresas.im);
                    cmd2.Parameters.AddWithValue("@responsavel", empresas.responsavel);
                    cmd2.Parameters.AddWithValue("@codexterno", empresas.codexterno);
                    cmd2.Parameters.AddWithValue("@cep", empresas.cep);
                    cmd2.Parameters.AddWithValue("@estado", empresas.estado);
                    cmd2.Parameters.AddWithValue("@logradouro", empresas.logradouro);
                    cmd2.Parameters.AddWithValue("@numero", empresas.numero);
                    cmd2.Parameters.AddWithValue("@complemento", empresas.complemento);
                    cmd2.Parameters.AddWithValue("@bairro", empresas.bairro);
                    cmd2.Parameters.AddWithValue("@municipio", empresas.municipio);
                    cmd2.Parameters.AddWithValue("@codmunicipio", empresas.codmunicipio);
                    cmd2.Parameters.AddWithValue("@cep1", empresas.cep1);
                    cmd2.Parameters.AddWithValue("@estado1", empresas.estado1);
                    cmd2.Parameters.AddWithValue("@logradouro1", empresas.logradouro1);
                    cmd2.Parameters.AddWithValue("@numero1", empresas.numero1);
                    cmd2.Parameters.AddWithValue("@complemento1", empresas.complemento1);
                    cmd2.Parameters.AddWithValue("@bairro1", empresas.bairro1);
                    cmd2.Parameters.AddWithValue("@municipio1", empresas.municipio1);
                    cmd2.Parameters.AddWithValue("@codmunicipio1", empresas.codmunicipio1);
                    cmd2.Parameters.AddWithValue("@tel3", empresas.tel3);
                    cmd2.Parameters.AddWithValue("@tel2", empresas.tel2);
                    cmd2.Parameters.AddWithValue("@tel1", empresas.tel1);
                    cmd2.Parameters.AddWithValue("@tel", empresas.tel);
                    cmd2.Parameters.AddWithValue("@email2", empresas.email2);
                    cmd2.Parameters.AddWithValue("@email1", empresas.email1);
                    cmd2.Parameters.AddWithValue("@email", empresas.email);
                    cmd2.Parameters.AddWithValue("@fundacao", empresas.fundacao);
                    cmd2.Parameters.AddWithValue("@suframa", empresas.suframa);
                    cmd2.Parameters.AddWithValue("@pais", empresas.pais);
                    cmd2.Parameters.AddWithValue("@codpais", empresas.codpais);
                    cmd2.Parameters.AddWithValue("@banco", empresas.banco);
                    cmd2.Parameters.AddWithValue("@codbanco", empresas.codbanco);
                    cmd2.Parameters.AddWithValue("@agencia", empresas.agencia);
                    cmd2.Parameters.AddWithValue("@conta", empresas.conta);
                    cmd2.Parameters.AddWithValue("@operacao", empresas.operacao);
                    cmd2.Parameters.AddWithValue("@limcred", empresas.limcred);
                    cmd2.Parameters.AddWithValue("@simples", empresas.simples);
                    cmd2.Parameters.AddWithValue("@obs", empresas.obs);
                    cmd2.Parameters.AddWithValue("@cep2", empresas.cep2);
                    cmd2.Parameters.AddWithValue("@estado2", empresas.estado2);
                    cmd2.Parameters.AddWithValue("@logradouro2", empresas.logradouro2);
                    cmd2.Parameters.AddWithValue("@numero2", empresas.numero2);
                    cmd2.Parameters.AddWithValue("@complemento2", empresas.complemento2);
                    cmd2.Parameters.AddWithValue("@bairro2", empresas.bairro2);
                    cmd2.Parameters.AddWithValue("@municipio2", empresas.municipio2);
                    cmd2.Parameters.AddWithValue("@codmunicipio2", empresas.codmunicipio2);
                    cmd2.Parameters.AddWithValue("@tel4", empresas.tel4);
                    cmd2.Parameters.AddWithValue("@tel5", empresas.tel5);
                    cmd2.Parameters.AddWithValue("@email3", empresas.email3);
                    cmd2.Parameters.AddWithValue("@cei", empresas.cei);
                    cmd2.Parameters.AddWithValue("@arqfiscal", empresas.arqfiscal);
                    cmd2.Parameters.AddWithValue("@atividade", empresas.atividade);
                    cmd2.Parameters.AddWithValue("@nomecontador", empresas.nomecontador);
                    cmd2.Parameters.AddWithValue("@cpfcontador", empresas.cpfcontador);
                    cmd2.Parameters.AddWithValue("@crccontador", empresas.crccontador);
                    cmd2.Parameters.AddWithValue("@cnpjcontador", empresas.cnpjcontador);
                    cmd2.Parameters.AddWithValue("@pis", empresas.pis);
                    cmd2.Parameters.AddWithValue("@confins", empresas.confins);
                    cmd2.Parameters.AddWithValue("@icms", empresas.icms);
                    cmd2.Parameters.AddWithValue("@codrec", empresas.codrec);
                    cmd2.Parameters.AddWithValue("@csticms", empresas.csticms);
                    cmd2.Parameters.AddWithValue("@codcedente", empresas.codcedente);
                    cmd2.Parameters.AddWithValue("@digitoagencia", empresas.digitoagencia);
                    cmd2.Parameters.AddWithValue("@digitoconta", empresas.digitoconta);
                    cmd2.Parameters.AddWithValue("@digitocedente", empresas.digitocedente);
                    cmd2.Parameters.AddWithValue("@convenio", empresas.convenio);
                    cmd2.Parameters.AddWithValue("@chave", empresas.chave);
                    // The connection opens only after all parameters are bound, and it closes
                    // right after the single execution.
                    cn2.Open();
                    cmd2.ExecuteNonQuery();
                    cn2.Close();
                }
                else
                {
                    // This SQL Server branch binds the same 75 parameters as the MySQL branch.
                    cmd.CommandText = strSQLString;
                    cmd.Connection = cn;
                    cmd.Parameters.AddWithValue("@codigo", empresas.codigo);
                    cmd.Parameters.AddWithValue("@razaosocial", empresas.razaosocial);
                    cmd.Parameters.AddWithValue("@cnpj", empresas.cnpj);
                    cmd.Parameters.AddWithValue("@datacadastro", empresas.datacadastro);
                    cmd.Parameters.AddWithValue("@tipopessoa", empresas.tipopessoa);
                    cmd.Parameters.AddWithValue("@ativo", empresas.ativo);
                    cmd.Parameters.AddWithValue("@fantasia", empresas.fantasia);
                    cmd.Parameters.AddWithValue("@ie", empresas.ie);
                    cmd.Parameters.AddWithValue("@im", empresas.im);
                    cmd.Parameters.AddWithValue("@responsavel", empresas.responsavel);
                    cmd.Parameters.AddWithValue("@codexterno", empresas.codexterno);
                    cmd.Parameters.AddWithValue("@cep", empresas.cep);
                    cmd.Parameters.AddWithValue("@estado", empresas.estado);
                    cmd.Parameters.AddWithValue("@logradouro", empresas.logradouro);
                    cmd.Parameters.AddWithValue("@numero", empresas.numero);
                    cmd.Parameters.AddWithValue("@complemento", empresas.complemento);
                    cmd.Parameters.AddWithValue("@bairro", empresas.bairro);
                    cmd.Parameters.AddWithValue("@municipio", empresas.municipio);
                    cmd.Parameters.AddWithValue("@codmunicipio", empresas.codmunicipio);
                    cmd.Parameters.AddWithValue("@cep1", empresas.cep1);
                    cmd.Parameters.AddWithValue("@estado1", empresas.estado1);
                    cmd.Parameters.AddWithValue("@logradouro1", empresas.logradouro1);
                    cmd.Parameters.AddWithValue("@numero1", empresas.numero1);
                    cmd.Parameters.AddWithValue("@complemento1", empresas.complemento1);
                    cmd.Parameters.AddWithValue("@bairro1", empresas.bairro1);
                    cmd.Parameters.AddWithValue("@municipio1", empresas.municipio1);
                    cmd.Parameters.AddWithValue("@codmunicipio1", empresas.codmunicipio1);
                    cmd.Parameters.AddWithValue("@tel3", empresas.tel3);
                    cmd.Parameters.AddWithValue("@tel2", empresas.tel2);
                    cmd.Parameters.AddWithValue("@tel1", empresas.tel1);
                    cmd.Parameters.AddWithValue("@tel", empresas.tel);
                    cmd.Parameters.AddWithValue("@email2", empresas.email2);
                    cmd.Parameters.AddWithValue("@email1", empresas.email1);
                    cmd.Parameters.AddWithValue("@email", empresas.email);
                    cmd.Parameters.AddWithValue("@fundacao", empresas.fundacao);
                    cmd.Parameters.AddWithValue("@suframa", empresas.suframa);
                    cmd.Parameters.AddWithValue("@pais", empresas.pais);
                    cmd.Parameters.AddWithValue("@codpais", empresas.codpais);
                    cmd.Parameters.AddWithValue("@banco", empresas.banco);
                    cmd.Parameters.AddWithValue("@codbanco", empresas.codbanco);
                    cmd.Parameters.AddWithValue("@agencia", empresas.agencia);
                    cmd.Parameters.AddWithValue("@conta", empresas.conta);
                    cmd.Parameters.AddWithValue("@operacao", empresas.operacao);
                    cmd.Parameters.AddWithValue("@limcred", empresas.limcred);
                    cmd.Parameters.AddWithValue("@simples", empresas.simples);
                    cmd.Parameters.AddWithValue("@obs", empresas.obs);
                    cmd.Parameters.AddWithValue("@cep2", empresas.cep2);
                    cmd.Parameters.AddWithValue("@estado2", empresas.estado2);
                    cmd.Parameters.AddWithValue("@logradouro2", empresas.logradouro2);
                    cmd.Parameters.AddWithValue("@numero2", empresas.numero2);
                    cmd.Parameters.AddWithValue("@complemento2", empresas.complemento2);
                    cmd.Parameters.AddWithValue("@bairro2", empresas.bairro2);
                    cmd.Parameters.AddWithValue("@municipio2", empresas.municipio2);
                    cmd.Parameters.AddWithValue("@codmunicipio2", empresas.codmunicipio2);
                    cmd.Parameters.AddWithValue("@tel4", empresas.tel4);
                    cmd.Parameters.AddWithValue("@tel5", empresas.tel5);
                    cmd.Parameters.AddWithValue("@email3", empresas.email3);
                    cmd.Parameters.AddWithValue("@cei", empresas.cei);
                    cmd.Parameters.AddWithValue("@arqfiscal", empresas.arqfiscal);
                    cmd.Parameters.AddWithValue("@atividade", empresas.atividade);
                    cmd.Parameters.AddWithValue("@nomecontador", empresas.nomecontador);
                    cmd.Parameters.AddWithValue("@cpfcontador", empresas.cpfcontador);
                    cmd.Parameters.AddWithValue("@crccontador", empresas.crccontador);
                    cmd.Parameters.AddWithValue("@cnpjcontador", empresas.cnpjcontador);
                    cmd.Parameters.AddWithValue("@pis", empresas.pis);
                    cmd.Parameters.AddWithValue("@confins", empresas.confins);
                    cmd.Parameters.AddWithValue("@icms", empresas.icms);
                    cmd.Parameters.AddWithValue("@codrec", empresas.codrec);
                    cmd.Parameters.AddWithValue("@csticms", empresas.csticms);
                    cmd.Parameters.AddWithValue("@codcedente", empresas.codcedente);
                    cmd.Parameters.AddWithValue("@digitoagencia", empresas.digitoagencia);
                    cmd.Parameters.AddWithValue("@digitoconta", empresas.digitoconta);
                    cmd.Parameters.AddWithValue("@digitocedente", empresas.digitocedente);
                    cmd.Parameters.AddWithValue("@convenio", empresas.convenio);
                    cmd.Parameters.AddWithValue("@chave", empresas.chave);
                    cn.Open();
                    cmd.ExecuteNonQuery();
                    cn.Close();
                }
                //RETORNA O CODIGO CADASTRADO (o maior da lista de códigos)
                List<string> codigos = RetornalistadecodigoscadastradosEmpresas(tipobase, strConexao);
                // The highest code is reported as the new record's code. For example, the list
                // "00000003", "00000017" yields "17". This reads the whole table again after the
                // insert, so it returns the maximum code present, whichever row holds it.
                return Convert.ToInt32(codigos[codigos.Count - 1]).ToString();
            }
            catch (Exception er)
            {
                string errorete = er.Message;
                // Failures are returned as text starting with "ERRO:", so callers must check the
                // string rather than catch an exception. A null code list from the lookup also
                // lands here.
                return "ERRO: Não foi possível SALVAR usuário! " + errorete;
            }
            finally
            {
                // Both connections are disposed whether the insert succeeded or not. The one not
                // used by tipobase was never opened.
                cn.Dispose();
                cn2.Dispose();
            }
        }

        /// <summary>
        /// Atualiza a empresa
        /// </summary>
        public string AtualizarEmpresas(ItemEmpresas empresas, int tipobase, string strConexao)
        {
            // Only these fifteen columns are changed. All other columns of the row, including the
            // addresses with suffixes 1 and 2, the bank data and the tax data, keep their stored
            // values. The row is chosen by codigo.
            string strSQLString = "UPDATE empresas SET razaosocial = @razaosocial , cnpj = @cnpj, tipopessoa = @tipopessoa, ativo = @ativo,  fantasia = @fantasia, ie = @ie, cep = @cep, estado = @estado, logradouro = @logradouro, numero = @numero, complemento = @complemento, bairro = @bairro, municipio = @municipio, tel = @tel,email = @email  Where codigo = @codigo";

            SqlConnection cn = new SqlConnection(strConexao);
            SqlCommand cmd = new SqlCommand(strSQLString, cn);
            MySqlConnection cn2 = new MySqlConnection(strConexao);
            MySqlCommand cmd2 = new MySqlCommand(strSQLString, cn2);
            try
            {
                // This method returns "1" on success and an "ERRO:" string on failure. It returns
                // "1" even when no row has the given codigo.
                if (tipobase == 2)
                {
                    cmd2.CommandText = strSQLString;
                    cmd2.Connection = cn2;
                    cmd2.Parameters.AddWithValue("@codigo", empresas.codigo);
                    cmd2.Parameters.AddWithValue("@razaosocial", empresas.razaosocial);
                    cmd2.Parameters.AddWithValue("@cnpj", empresas.cnpj);
                    cmd2.Parameters.AddWithValue("@tipopessoa", empresas.tipopessoa);
                    cmd2.Parameters.AddWithValue("@ativo", empresas.ativo);
                    cmd2.Parameters.AddWithValue("@fantasia", empresas.fantasia);
                    cmd2.Parameters.AddWithValue("@ie", empresas.ie);
                    cmd2.Parameters.AddWithValue("@cep", empresas.cep);
                    cmd2.Parameters.AddWithValue("@estado", empresas.estado);
                    cmd2.Parameters.AddWithValue("@logradouro", empresas.logradouro);
                    cmd2.Parameters.AddWithValue("@numero", empresas.numero);
                    cmd2.Parameters.AddWithValue("@complemento", empresas.complemento);
                    cmd2.Parameters.AddWithValue("@bairro", empresas.bairro);
                    cmd2.Parameters.AddWithValue("@municipio", empresas.municipio);
                    cmd2.Parameters.AddWithValue("@tel", empresas.tel);
                    cmd2.Parameters.AddWithValue("@email", empresas.email);

                    cn2.Open();
                    cmd2.ExecuteNonQuery();
                    cn2.Close();

                    // The return inside the branch means nothing after the if/else runs on
                    // success.
                    return "1";
                }
                else
                {
                    cmd.CommandText = strSQLString;
                    cmd.Connection = cn;
                    cmd.Parameters.AddWithValue("@codigo", empresas.codigo);
                    cmd.Parameters.AddWithValue("@razaosocial", empresas.razaosocial);
                    cmd.Parameters.AddWithValue("@cnpj", empresas.cnpj);
                    cmd.Parameters.AddWithValue("@tipopessoa", empresas.tipopessoa);
                    cmd.Parameters.AddWithValue("@ativo", empresas.ativo);
                    cmd.Parameters.AddWithValue("@fantasia", empresas.fantasia);
                    cmd.Parameters.AddWithValue("@ie", empresas.ie);
                    cmd.Parameters.AddWithValue("@cep", empresas.cep);
                    cmd.Parameters.AddWithValue("@estado", empresas.estado);
                    cmd.Parameters.AddWithValue("@logradouro", empresas.logradouro);
                    cmd.Parameters.AddWithValue("@numero", empresas.numero);
                    cmd.Parameters.AddWithValue("@complemento", empresas.complemento);
                    cmd.Parameters.AddWithValue("@bairro", empresas.bairro);
                    cmd.Parameters.AddWithValue("@municipio", empresas.municipio);
                    cmd.Parameters.AddWithValue("@tel", empresas.tel);
                    cmd.Parameters.AddWithValue("@email", empresas.email);

                    cn.Open();
                    cmd.ExecuteNonQuery();
                    cn.Close();

                    cn.Open();
                    cmd.ExecuteNonQuery();
                    cn.Close();

                    return "1";
                }
            }
            catch (Exception er)
            {
                string errorete = er.Message;
                // Any exception from opening the connection or executing the command becomes an
                // "ERRO: Atualizando empresa:" message instead of propagating.
                return "ERRO: Atualizando empresa: " + errorete;
            }
        }

        /// <summary>
        /// Exclui a empresa
        /// </summary>
        public bool ExcluirEmpresas(int codigo, int tipobase, string strConexao)
        {
            // Deletes the row with the given codigo. Unlike the other methods, this one has no
            // catch block, so connection and command errors reach the caller as exceptions.
            string strSQLString = "DELETE FROM empresas WHERE codigo = @codigo";

            SqlConnection cn = new SqlConnection(strConexao);
            SqlCommand cmd = new SqlCommand(strSQLString, cn);
            MySqlConnection cn2 = new MySqlConnection(strConexao);
            MySqlCommand cmd2 = new MySqlCommand(strSQLString, cn2);

            // As in the rest of the class, tipobase 2 selects MySQL and any other value selects
            // SQL Server.
            if (tipobase == 2)
            {
                cmd2.CommandText = strSQLString;
                cmd2.Connection = cn2;
                cmd2.Parameters.AddWithValue("@codigo", codigo);

                // Open is outside the try, so a failed open throws straight to the caller, and
                // Close is only attempted once the connection is open.
                cn2.Open();
                try
                {
                    cmd2.ExecuteNonQuery();
                }
                finally
                {
                    cn2.Close();
                }

                // Returns true whenever execution did not throw, including when no row matched the
                // codigo.
                return true;
            }
            else
            {
                // This branch mirrors the MySQL branch, with the same parameter and the same open,
                // execute and close order.
                cmd.CommandText = strSQLString;
                cmd.Connection = cn;
                cmd.Parameters.AddWithValue("@codigo", codigo);

                cn.Open();
                try
                {
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    cn.Close();
                }

                // This is the same result rule as the MySQL branch: true after any delete that did
                // not throw, with no check of the affected row count.
                return true;
            }
        }
    }
}
