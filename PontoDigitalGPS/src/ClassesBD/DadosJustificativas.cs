/*
 * Reads, searches, inserts, updates and deletes rows of the apresentacoes table. Each statement
 * goes to MySQL through MySqlConnector when tipobase is 2, and to SQL Server through SqlClient for
 * any other value. Every method builds both a MySQL and a SQL Server connection and command from
 * the same connection string, uses only the pair tipobase selects, opens it, runs a parameterized
 * statement and closes it. Reads are filled into a DataSet and mapped from its first DataTable
 * into ItemJustificativas objects, flat string lists or single codes. Most failures come back as
 * values, such as null, false, -1 or text starting with "ERRO", rather than as exceptions.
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
    /// Keeps no connection between calls, because each method opens and closes its own; the public
    /// strInstrucao field is the only state that carries from one call to the next.
    /// </summary>
    class DadosJustificativas
    {
        /// <summary>
        /// Shared SQL text. The read, search, delete and code-list methods overwrite it before
        /// running, update and insert build a local string instead, and RetornaUltimoIDCadastrado
        /// shadows it with a local, so after a call it holds the last statement one of the
        /// overwriting methods built.
        /// </summary>
        public string strInstrucao = string.Empty;
        /// <summary>
        /// Returns one justification by code, the rows matching a free-text search, or the whole
        /// table, checked in that order; any failure yields null instead of a list.
        /// </summary>
        public List<ItemJustificativas> RetornadadosJustificativas(string codigoJustificativas, string stringbusca, int tipobase, string strConexao)
        {
            try
            {
                // Commands are created with whatever strInstrucao held before this call; the text
                // that actually runs is assigned to CommandText further down.
                var conexaosql = new SqlConnection(strConexao);
                var sqlComand = new SqlCommand(strInstrucao, conexaosql);
                var conexao = new MySqlConnection(strConexao);
                var comand = new MySqlCommand(strInstrucao, conexao);
                DataTable dt;
                var ds = new DataSet();








                // A null code also enters this branch, since null is not equal to ""; the
                // parameter below then binds "" through the ?? fallback.
                if (codigoJustificativas != "")
                {
                    strInstrucao = "SELECT * FROM apresentacoes WHERE codigo = @codigojustificativa";
                }
                else if (stringbusca != null && stringbusca.Trim() != "")
                {
                    strInstrucao = "SELECT * FROM apresentacoes";
                    // The base text just assigned contains no WHERE, so IndexOf returns -1 and the
                    // else branch runs, opening the WHERE clause with the description test.
                    if (strInstrucao.IndexOf("WHERE") > 0 && !FuncoesXm.IsNumeric(stringbusca))
                    {
                        strInstrucao = strInstrucao + " AND descricao LIKE @busca";
                    }
                    else
                    {
                        strInstrucao = strInstrucao + " WHERE descricao LIKE @busca";
                    }
                    // The finished search matches a row when any one of descricao, datainicio,
                    // datafim or nomefuncionario contains the search text; for stringbusca "ana"
                    // every LIKE compares against "%ana%".
                    strInstrucao = strInstrucao + " OR datainicio LIKE @busca";
                    strInstrucao = strInstrucao + " OR datafim LIKE @busca";
                    strInstrucao = strInstrucao + " OR nomefuncionario LIKE @busca";

                }
                else
                {
                    strInstrucao = "SELECT * FROM apresentacoes";
                }



                // 2 selects MySQL and every other value selects SQL Server; the same branching
                // repeats in every method below.
                if (tipobase == 2)
                {
                    comand.CommandText = strInstrucao;
                    comand.Connection = conexao;
                    // Both parameters are added whatever query was chosen, so a statement that
                    // names only one of them still carries the other; a null stringbusca becomes
                    // "%%", which matches any non-null value.
                    comand.Parameters.AddWithValue("@codigojustificativa", codigoJustificativas ?? "");
                    comand.Parameters.AddWithValue("@busca", "%" + stringbusca + "%");
                    conexao.Open();

                    var adapater = new MySqlDataAdapter(comand);
                    adapater.Fill(ds);
                    // The statement returns a single result set, so the first table holds all
                    // matching rows.
                    dt = ds.Tables[0];
                    conexao.Close();
                }
                else
                {
                    sqlComand.CommandText = strInstrucao;
                    sqlComand.Connection = conexaosql;
                    sqlComand.Parameters.AddWithValue("@codigojustificativa", codigoJustificativas ?? "");
                    sqlComand.Parameters.AddWithValue("@busca", "%" + stringbusca + "%");
                    conexaosql.Open();

                    var adapater = new SqlDataAdapter(sqlComand);
                    adapater.Fill(ds);
                    dt = ds.Tables[0];
                    conexaosql.Close();
                }



                var lista = new List<ItemJustificativas>();

                foreach (DataRow linha in dt.Rows)
                {

                    var linhaLista = new ItemJustificativas();

                    // Numeric columns go through ToString and Convert.ToInt32, so a NULL value
                    // becomes "" and throws FormatException; the catch then discards the whole
                    // list and returns null.
                    linhaLista.codigo = Convert.ToInt32(linha["codigo"].ToString());
                    linhaLista.datacadastro = linha["datacadastro"].ToString();
                    linhaLista.codfuncionario = linha["codfuncionario"].ToString();
                    linhaLista.descricao = linha["descricao"].ToString();
                    linhaLista.tipo = Convert.ToInt32(linha["tipo"].ToString());
                    linhaLista.opcaotipo = Convert.ToInt32(linha["opcaotipo"].ToString());
                    linhaLista.motivoopcao = linha["motivoopcao"].ToString();
                    linhaLista.datainicio = linha["datainicio"].ToString();
                    linhaLista.datafim = linha["datafim"].ToString();
                    // The raw column value is converted without ToString, so a NULL here throws
                    // InvalidCastException and likewise turns the whole result into null.
                    linhaLista.marcacoesefetuadas = Convert.ToBoolean(linha["marcacoesefetuadas"]);
                    linhaLista.funcionariologado = linha["funcionariologado"].ToString();
                    linhaLista.nomefuncionario = linha["nomefuncionario"].ToString();

                    lista.Add(linhaLista);
                }
                return lista;
            }
            catch (Exception ex)
            {
                // Connection, SQL and conversion errors all end here; callers tell a failure
                // (null) apart from no matches (an empty list).
                return null;
            }

        }
        /// <summary>
        /// Overwrites every column except codigo and datacadastro of the row whose codigo equals
        /// the item's codigo, returning "1" on success or an error text.
        /// </summary>
        public string AtualizarJustificativas(ItemJustificativas apresentacoes, int tipobase, string strConexao)
        {

            // The update runs the local instrucao text, so the shared strInstrucao field is left
            // unchanged by this method.
            var conexaosql = new SqlConnection(strConexao);
            var sqlComand = new SqlCommand(strInstrucao, conexaosql);
            var conexao = new MySqlConnection(strConexao);
            var comand = new MySqlCommand(strInstrucao, conexao);

            try
            {
                // Monta instrução sql
                string instrucao =
                "UPDATE apresentacoes SET " +
                "codfuncionario = @codfuncionario , " +
                "descricao = @descricao , " +
                "tipo = @tipo ,  " +
                "opcaotipo = @opcaotipo , " +
                "   motivoopcao = @motivoopcao, " +
                "datainicio =@datainicio , " +
                "datafim = @datafim, " +
                "marcacoesefetuadas = @marcacoesefetuadas , " +
                "funcionariologado = @funcionariologado, " +
                "nomefuncionario = @nomefuncionario " +
                " Where codigo = @codigo";

                if (tipobase == 2)
                {
                    comand.CommandText = instrucao;
                    comand.Connection = conexao;
                    comand.Parameters.AddWithValue("@codigo", apresentacoes.codigo);
                    comand.Parameters.AddWithValue("@codfuncionario", apresentacoes.codfuncionario);
                    comand.Parameters.AddWithValue("@descricao", apresentacoes.descricao);
                    comand.Parameters.AddWithValue("@tipo", apresentacoes.tipo);
                    comand.Parameters.AddWithValue("@opcaotipo", apresentacoes.opcaotipo);
                    comand.Parameters.AddWithValue("@motivoopcao", apresentacoes.motivoopcao);
                    comand.Parameters.AddWithValue("@datainicio", apresentacoes.datainicio);
                    comand.Parameters.AddWithValue("@datafim", apresentacoes.datafim);
                    comand.Parameters.AddWithValue("@marcacoesefetuadas", apresentacoes.marcacoesefetuadas);
                    // The logged-in user's code from App.Globais is stored, not the item's own
                    // funcionariologado value.
                    comand.Parameters.AddWithValue("@funcionariologado", App.Globais.CodigoUsuarioLogado);
                    comand.Parameters.AddWithValue("@nomefuncionario", apresentacoes.nomefuncionario);

                    // Abre conexao 

                    conexao.Open();

                    // Executa o MySQLQuery

                    comand.ExecuteNonQuery();

                    // Fecha Conexao

                    conexao.Close();
                }
                else
                {
                    sqlComand.CommandText = instrucao;
                    sqlComand.Connection = conexaosql;
                    sqlComand.Parameters.AddWithValue("@codigo", apresentacoes.codigo);
                    sqlComand.Parameters.AddWithValue("@codfuncionario", apresentacoes.codfuncionario);
                    sqlComand.Parameters.AddWithValue("@descricao", apresentacoes.descricao);
                    sqlComand.Parameters.AddWithValue("@tipo", apresentacoes.tipo);
                    sqlComand.Parameters.AddWithValue("@opcaotipo", apresentacoes.opcaotipo);
                    sqlComand.Parameters.AddWithValue("@motivoopcao", apresentacoes.motivoopcao);
                    sqlComand.Parameters.AddWithValue("@datainicio", apresentacoes.datainicio);
                    sqlComand.Parameters.AddWithValue("@datafim", apresentacoes.datafim);
                    sqlComand.Parameters.AddWithValue("@marcacoesefetuadas", apresentacoes.marcacoesefetuadas);
                    // Same rule as the MySQL branch: funcionariologado always comes from the
                    // global logged-in user.
                    sqlComand.Parameters.AddWithValue("@funcionariologado", App.Globais.CodigoUsuarioLogado);
                    sqlComand.Parameters.AddWithValue("@nomefuncionario", apresentacoes.nomefuncionario);

                    // Abre conexao 

                    conexaosql.Open();

                    // Executa o SQLQuery
                    sqlComand.ExecuteNonQuery();

                    // Fecha Conexao
                    conexaosql.Close();

                }


                // "1" is returned whenever ExecuteNonQuery does not throw; its affected-row count
                // is discarded, so an update that matched no codigo also returns "1".
                return "1";
            }
            catch (Exception ex)
            {
                // Callers detect failure by the "ERRO" prefix; the exception message is appended
                // as is.
                String retorno = ex.Message;
                return "ERRO: Atualizando Usuário: " + retorno;
            }

        }

        /// <summary>
        /// Deletes the row with the given codigo and returns true when the statement runs without
        /// an exception.
        /// </summary>
        public bool ExcluirJustificativa(int codigo, int tipobase, string strConexao)
        {
            var conexaosql = new SqlConnection(strConexao);
            var sqlComand = new SqlCommand(strInstrucao, conexaosql);


            var conexao = new MySqlConnection(strConexao);
            var comand = new MySqlCommand(strInstrucao, conexao);
            // The field is overwritten after the commands were built, which is why both branches
            // assign CommandText again before executing.
            strInstrucao = "DELETE FROM apresentacoes WHERE codigo = @codigo";
            try
            {
                if (tipobase == 2)
                {
                    comand.CommandText = strInstrucao;
                    comand.Connection = conexao;
                    comand.Parameters.AddWithValue("@codigo", codigo);

                    // Abre conexao
                    conexao.Open();

                    // Executa o MySQLQuery

                    comand.ExecuteNonQuery();

                    // Fecha Conexao
                    conexao.Close();
                    // True does not mean a row was removed: a codigo with no row also returns
                    // true, because the affected-row count is not read.
                    return true;
                }
                else
                {
                    sqlComand.CommandText = strInstrucao;
                    sqlComand.Connection = conexaosql;
                    sqlComand.Parameters.AddWithValue("@codigo", codigo);

                    // Abre conexao
                    conexaosql.Open();

                    // Executa o SQLQuery
                    sqlComand.ExecuteNonQuery();

                    // Fecha Conexao
                    conexaosql.Close();
                    return true;
                }

            }
            catch (Exception ex)
            {
                // Any exception, including a failed Open, is reported only as false; the message
                // is not kept.
                return false;
            }

        }
        /// <summary>
        /// Inserts a justification and returns the new code as text, or an error text; non-Premium
        /// installs write to the local offline store instead of the server database.
        /// </summary>
        public string GravarJustificativas(ItemJustificativas apresentacoes, int tipobase, string strConexao, string codigousuario, string nomeusuario)
        {
            // This branch sits outside the try below, so exceptions raised by the offline store
            // reach the caller.
            if (!App.Globais.Premium)//MODO_OFF
            {
                // The new code is the highest local code plus one, for example 41 becomes 42, and
                // it is written back into the caller's ItemJustificativas object before saving.
                var codigonovaJustificativa = FuncoesDataBaseOffline.RetornaMaiorCodigo_Justificativa_Local(App.Globais.ConexaoClienteCNPJ);
                codigonovaJustificativa++;
                apresentacoes.codigo = codigonovaJustificativa;

                var cadOFFLINE = FuncoesDataBaseOffline.GravarJustificativaOFFLINE(apresentacoes, App.Globais.ConexaoClienteCNPJ);

                if (cadOFFLINE)
                {
                    return codigonovaJustificativa.ToString();
                }
                else
                {
                    // A false result from the offline save becomes this fixed text, with no
                    // exception detail.
                    return "ERRO BASE LOCAL AO GRAVAR JUSTIFICATIVA";
                }
            }

            var conexaosql = new SqlConnection(strConexao);
            var sqlComand = new SqlCommand(strInstrucao, conexaosql);
            var conexao = new MySqlConnection(strConexao);
            var comand = new MySqlCommand(strInstrucao, conexao);

            try
            {


                // VALUES is positional with no column list, so the entries must follow the table's
                // column order exactly; the first slot is the bare word codigo, not a parameter,
                // so the caller's codigo is never sent.
                string instrucao =

                 "INSERT INTO apresentacoes VALUES" +

                 "(" +
                 "codigo, " +

                 " @datacadastro, " +
                 "@codfuncionario ," +
                 "@descricao , " +
                 "@tipo ," +
                 "@opcaotipo , " +

                 " @motivoopcao, " +
                 "@datainicio , " +
                 "@datafim, " +

                 " @marcacoesefetuadas , " +

                 " @funcionariologado, " +
                 "@nomefuncionario " +

                 ")";



                if (tipobase == 2)
                {
                    // MySQL receives the text unchanged, with codigo still in the first slot of
                    // the VALUES list.
                    comand.CommandText = instrucao;
                    comand.Connection = conexao;
                    comand.Parameters.AddWithValue("@datacadastro", apresentacoes.datacadastro);
                    comand.Parameters.AddWithValue("@codfuncionario", apresentacoes.codfuncionario);
                    comand.Parameters.AddWithValue("@descricao", apresentacoes.descricao);
                    comand.Parameters.AddWithValue("@tipo", apresentacoes.tipo);
                    comand.Parameters.AddWithValue("@opcaotipo", apresentacoes.opcaotipo);
                    comand.Parameters.AddWithValue("@motivoopcao", apresentacoes.motivoopcao);
                    comand.Parameters.AddWithValue("@datainicio", apresentacoes.datainicio);
                    comand.Parameters.AddWithValue("@datafim", apresentacoes.datafim);
                    comand.Parameters.AddWithValue("@marcacoesefetuadas", apresentacoes.marcacoesefetuadas);
                    comand.Parameters.AddWithValue("@funcionariologado", App.Globais.CodigoUsuarioLogado);
                    comand.Parameters.AddWithValue("@nomefuncionario", apresentacoes.nomefuncionario);

                    // Abre conexao

                    conexao.Open();

                    // Executa o MySQLQuery

                    comand.ExecuteNonQuery();

                    // Fecha Conexao

                    conexao.Close();
                }
                else
                {
                    // For SQL Server the first slot is cut out: "VALUES(codigo,  @datacadastro,
                    // ..." becomes "VALUES( @datacadastro, ...", so the list starts at
                    // datacadastro and the table supplies codigo itself.
                    sqlComand.CommandText = instrucao.Replace("(codigo, ", "(");
                    sqlComand.Connection = conexaosql;
                    sqlComand.Parameters.AddWithValue("@datacadastro", apresentacoes.datacadastro);
                    sqlComand.Parameters.AddWithValue("@codfuncionario", apresentacoes.codfuncionario);
                    sqlComand.Parameters.AddWithValue("@descricao", apresentacoes.descricao);
                    sqlComand.Parameters.AddWithValue("@tipo", apresentacoes.tipo);
                    sqlComand.Parameters.AddWithValue("@opcaotipo", apresentacoes.opcaotipo);
                    sqlComand.Parameters.AddWithValue("@motivoopcao", apresentacoes.motivoopcao);
                    sqlComand.Parameters.AddWithValue("@datainicio", apresentacoes.datainicio);
                    sqlComand.Parameters.AddWithValue("@datafim", apresentacoes.datafim);
                    sqlComand.Parameters.AddWithValue("@marcacoesefetuadas", apresentacoes.marcacoesefetuadas);
                    sqlComand.Parameters.AddWithValue("@funcionariologado", App.Globais.CodigoUsuarioLogado);
                    sqlComand.Parameters.AddWithValue("@nomefuncionario", apresentacoes.nomefuncionario);


                    // Abre conexao 

                    conexaosql.Open();

                    // Executa o SQLQuery
                    sqlComand.ExecuteNonQuery();

                    // Fecha Conexao
                    conexaosql.Close();
                }


                // The new code is read back with a separate query on a fresh connection as the
                // highest codigo present after the insert; exceptions from it are caught below and
                // returned as error text.
                int codigonova = this.RetornaUltimoIDCadastrado(tipobase, strConexao);

                return codigonova.ToString();
            }
            catch (Exception ex)
            {
                // Error texts start with "ERRO" so callers can tell them from the numeric code
                // returned on success.
                String retorno = ex.Message;
                return "ERRO: Não foi possível SALVAR JUSTIFICATIVA! " + retorno;
            }

        }

        /// <summary>
        /// Returns MAX(codigo) from apresentacoes; it has no try, so connection and conversion
        /// errors propagate to the caller.
        /// </summary>
        public int RetornaUltimoIDCadastrado(int tipobase, string strConexao)
        {
            // A local variable with the field's name, so this method never changes the shared
            // strInstrucao.
            string strInstrucao = "SELECT MAX(codigo) FROM apresentacoes ";

            var conexaosql = new SqlConnection(strConexao);
            var sqlComand = new SqlCommand(strInstrucao, conexaosql);
            var conexao = new MySqlConnection(strConexao);
            var comand = new MySqlCommand(strInstrucao, conexao);
            DataTable dt;
            var ds = new DataSet();
            if (tipobase == 2)
            {
                comand.CommandText = strInstrucao;
                comand.Connection = conexao;
                conexao.Open();

                var adapater = new MySqlDataAdapter(comand);
                adapater.Fill(ds);
                dt = ds.Tables[0];
                conexao.Close();
            }
            else
            {
                sqlComand.CommandText = strInstrucao;
                sqlComand.Connection = conexaosql;
                conexaosql.Open();

                var adapater = new SqlDataAdapter(sqlComand);
                adapater.Fill(ds);
                dt = ds.Tables[0];
                conexaosql.Close();
            }

            // MAX always yields one row; on an empty table its value is NULL, ToString gives ""
            // and Convert.ToInt32 throws FormatException.
            foreach (DataRow linha in dt.Rows)
            {
                return Convert.ToInt32(linha[0].ToString());
            }
            return 0;
        }
        /// <summary>
        /// Returns the highest codigo, 0 when the table is empty, or -1 on any error; for codes 3
        /// and 7 it returns 7.
        /// </summary>
        public int RetornaMaiorcodigoCadastradoJustificativas(int tipobase, string strConexao)
        {
            DataTable dt;
            var ds = new DataSet();
            var conexaosql = new SqlConnection(strConexao);
            var sqlComand = new SqlCommand(strInstrucao, conexaosql);
            var conexao = new MySqlConnection(strConexao);
            var comand = new MySqlCommand(strInstrucao, conexao);
            try
            {

                // Overwrites the shared field; the commands above were built with its earlier
                // value and get this text through CommandText.
                strInstrucao = "SELECT max(codigo) FROM apresentacoes";
                if (tipobase == 2)
                {
                    comand.CommandText = strInstrucao;
                    comand.Connection = conexao;
                    conexao.Open();

                    var adapater = new MySqlDataAdapter(comand);
                    adapater.Fill(ds);
                    dt = ds.Tables[0];
                    conexao.Close();
                }
                else
                {
                    sqlComand.CommandText = strInstrucao;
                    sqlComand.Connection = conexaosql;
                    conexaosql.Open();

                    var adapater = new SqlDataAdapter(sqlComand);
                    adapater.Fill(ds);
                    dt = ds.Tables[0];
                    conexaosql.Close();
                }
                foreach (DataRow linha in dt.Rows)
                {
                    // MAX over an empty table returns NULL, which ToString turns into "", so that
                    // case maps to 0 instead of throwing.
                    if (linha[0].ToString() == "")
                    {
                        return 0;
                    }
                    return Convert.ToInt32(linha[0].ToString());
                }
                // Reached only when the result has no rows; it uses the same -1 as the error path.
                return -1;

            }
            catch (Exception ex)
            {
                return -1;
            }

        }

        /// <summary>
        /// Reports whether a row with the given codigo exists: "1" if at least one, "0" if none, or
        /// "ERRO: " plus the exception message.
        /// </summary>
        public string VerificasecodigoJustificativasexiste(string codigoJustificativas, int tipobase, string strConexao)
        {
            DataTable dt;
            var ds = new DataSet();
            var conexaosql = new SqlConnection(strConexao);
            var sqlComand = new SqlCommand(strInstrucao, conexaosql);
            var conexao = new MySqlConnection(strConexao);
            var comand = new MySqlCommand(strInstrucao, conexao);
            try
            {
                strInstrucao = "SELECT * FROM apresentacoes where codigo = @codigojustificativa";
                if (tipobase == 2)
                {

                    comand.CommandText = strInstrucao;
                    comand.Connection = conexao;
                    // The code is bound as a string and compared with the codigo column by the
                    // database; a null argument binds "" instead.
                    comand.Parameters.AddWithValue("@codigojustificativa", codigoJustificativas ?? "");
                    conexao.Open();

                    var adapater = new MySqlDataAdapter(comand);
                    adapater.Fill(ds);
                    dt = ds.Tables[0];
                    conexao.Close();
                }
                else
                {
                    sqlComand.CommandText = strInstrucao;
                    sqlComand.Connection = conexaosql;
                    sqlComand.Parameters.AddWithValue("@codigojustificativa", codigoJustificativas ?? "");
                    conexaosql.Open();

                    var adapater = new SqlDataAdapter(sqlComand);
                    adapater.Fill(ds);
                    dt = ds.Tables[0];
                    conexaosql.Close();
                }


                // Only the row count matters; the row contents are not read.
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
                String retorno = ex.Message;
                return "ERRO: " + retorno;
            }
        }
        /// <summary>
        /// Searches by the field tipobusca selects and returns a flat list of strings, or the two
        /// entries "ERRO" and a message when a code search is not numeric.
        /// </summary>
        public List<string> LocalizarJustificativas(int tipobusca, string strbusca, int tipobase, string strConexao, bool somenteativos)
        {
            var ds = new DataSet();
            DataTable dt;
            var conexaosql = new SqlConnection(strConexao);
            var sqlComand = new SqlCommand(strInstrucao, conexaosql);
            var conexao = new MySqlConnection(strConexao);
            var comand = new MySqlCommand(strInstrucao, conexao);
            var dadosJustificativas = new List<string>();







            // 0 and 3 match a substring of descricao or datainicio, while 1 and 2 match codigo or
            // codfuncionario exactly.
            switch (tipobusca)
            {
                case 0:
                    strInstrucao = "SELECT * FROM apresentacoes where descricao like @strbuscalike";
                    break;
                case 1:
                    // Validation happens before any connection is made; callers recognise the
                    // failure by "ERRO" as the first entry and the message as the second.
                    if (!FuncoesXm.IsNumeric(strbusca))
                    {
                        dadosJustificativas.Add("ERRO");
                        dadosJustificativas.Add("Busca por Código deve ser Numérica");
                        return dadosJustificativas;
                    }
                    strInstrucao = "SELECT * FROM apresentacoes where codigo = @strbusca";
                    break;
                case 2:
                    strInstrucao = "SELECT * FROM apresentacoes where codfuncionario = @strbusca";
                    break;
                case 3:
                    strInstrucao = "SELECT * FROM apresentacoes where datainicio like @strbuscalike";
                    break;
                // Cases 4 and 5, and any value with no case, leave strInstrucao as the previous
                // call on this instance left it, so the query run depends on that earlier call.
                case 4:
                    break;
                case 5:
                    break;
            }

            // The filter is appended as an AND, so it relies on the chosen statement already
            // having a WHERE clause; it accepts only rows whose ativo is '1'.
            if (somenteativos == true)
            {
                strInstrucao += " AND ativo ='1'";
            }

            if (tipobase == 2)
            {
                comand.CommandText = strInstrucao;
                comand.Connection = conexao;
                // Both the exact and the LIKE parameter are always added; each query uses only one
                // of them.
                comand.Parameters.AddWithValue("@strbusca", strbusca ?? "");
                comand.Parameters.AddWithValue("@strbuscalike", "%" + strbusca + "%");
                conexao.Open();

                var adapater = new MySqlDataAdapter(comand);
                adapater.Fill(ds);
                dt = ds.Tables[0];
                conexao.Close();
            }
            else
            {
                sqlComand.CommandText = strInstrucao;
                sqlComand.Connection = conexaosql;
                sqlComand.Parameters.AddWithValue("@strbusca", strbusca ?? "");
                sqlComand.Parameters.AddWithValue("@strbuscalike", "%" + strbusca + "%");
                conexaosql.Open();

                var adapater = new SqlDataAdapter(sqlComand);
                adapater.Fill(ds);
                dt = ds.Tables[0];
                conexaosql.Close();
            }

            // Each row adds four entries in a fixed order (descricao, codigo, codfuncionario,
            // datainicio), so two matching rows give eight entries and row i starts at index 4*i.
            foreach (DataRow linha in dt.Rows)
            {

                dadosJustificativas.Add(linha["descricao"].ToString());
                dadosJustificativas.Add(linha["codigo"].ToString());
                dadosJustificativas.Add(linha["codfuncionario"].ToString());
                dadosJustificativas.Add(linha["datainicio"].ToString());

            }

            return dadosJustificativas;
        }
        /// <summary>
        /// Returns every codigo in apresentacoes as zero-padded text, or null when the table is
        /// empty or anything fails.
        /// </summary>
        internal List<string> RetornalistadecodigoscadastradosJustificativas(int tipobase, string strConexao)
        {
            var conexaosql = new SqlConnection(strConexao);
            var sqlComand = new SqlCommand(strInstrucao, conexaosql);
            var conexao = new MySqlConnection(strConexao);
            var comand = new MySqlCommand(strInstrucao, conexao);
            DataTable dt;
            var ds = new DataSet();
            try
            {
                strInstrucao = "SELECT codigo FROM apresentacoes ";



                if (tipobase == 2)
                {
                    comand.CommandText = strInstrucao;
                    comand.Connection = conexao;

                    conexao.Open();

                    var adapater = new MySqlDataAdapter(comand);
                    adapater.Fill(ds);
                    dt = ds.Tables[0];
                    conexao.Close();
                }
                else
                {
                    sqlComand.CommandText = strInstrucao;
                    sqlComand.Connection = conexaosql;
                    conexaosql.Open();

                    var adapater = new SqlDataAdapter(sqlComand);
                    adapater.Fill(ds);
                    dt = ds.Tables[0];
                    conexaosql.Close();
                }


                // An empty table gives null, not an empty list, so callers handle the same null as
                // on error.
                if (dt.Rows.Count == 0)
                {
                    return null;
                }
                else
                {
                    var lista = new List<string>();

                    foreach (DataRow linha in dt.Rows)
                    {
                        var linhaLista = linha["codigo"].ToString();

                        // Custom format "0000000#" pads to eight digits, so 42 becomes "00000042";
                        // longer codes such as 123456789 print in full.
                        lista.Add(Convert.ToInt32(linhaLista).ToString("0000000#"));
                    }
                    return lista;

                }
            }
            catch (Exception ex)
            {
                // Connection, query and conversion failures all collapse into null, the same value
                // as an empty table.
                return null;
            }
        }
    }
}
