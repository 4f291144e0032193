/*
 * Reads and writes rows of the MySQL table marcacoes (time-clock punches) through MySqlConnector.
 * Each method opens its own connection from the given connection string. Each one builds its SQL
 * and runs it only when tipobase is 2; for any other tipobase, reads return empty results or
 * sentinel values and writes are skipped. Database and conversion errors are caught inside every
 * method except the three that navigate by codigo. Callers get null, false, -2 or a string
 * beginning with "ERRO:" instead of an exception. Gravarmarcacoes chains into
 * RetornaMaiorcodigoCadastradomarcacoes to report the codigo of what it just inserted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Xamarin.Forms;
using Ponto_Digital_GPS.Models;

namespace Ponto_Digital_GPS.ClassesBD
{
    class DadosMarcacoes
    {

        /// <summary>
        /// Returns the punches that match one filter, in priority order: a nonzero codigomarcacoes,
        /// else a nonempty cpfapoiador, else a substring of the fantasia column. Each row becomes
        /// an ItemMarcacoes with only codigo, datacadastro, nome, cpf, idlideranca and sha256
        /// filled. The method returns null when anything throws.
        /// </summary>
        internal List<ItemMarcacoes> Retornadadosmarcacoes(int codigomarcacoes, string cpfapoiador, string partedonome, int tipobase, string strConexao, bool somenteativos)
        {
            try
            {


                string SQL = "";

                MySqlConnector.MySqlConnection cnn = new MySqlConnector.MySqlConnection(strConexao);

                // The command starts with empty text. The parameters added below stay attached to
                // it when CommandText is set just before execution.
                MySqlConnector.MySqlCommand cmdmysql = new MySqlConnector.MySqlCommand(SQL, cnn);

                DataTable dt = new DataTable();
                DataSet ds = new DataSet();




                // When codigomarcacoes is 0, a nonempty cpf wins over partedonome; partedonome is
                // used only when cpfapoiador is exactly "".
                if (codigomarcacoes == 0)
                {
                    if (cpfapoiador != "")
                    {
                        SQL = "SELECT * FROM marcacoes WHERE cpf = @cpf";
                        cmdmysql.Parameters.AddWithValue("@cpf", cpfapoiador);
                    }
                    else
                    {
                        SQL = "SELECT * FROM marcacoes WHERE fantasia LIKE @partedonome";
                        // The wildcards make this a contains search: partedonome "Ana" becomes the
                        // pattern %Ana%. A null partedonome yields %%, which matches every
                        // non-null fantasia.
                        cmdmysql.Parameters.AddWithValue("@partedonome", "%" + partedonome + "%");
                    }




                }
                else
                {
                    // When a codigo is given, the name and cpf arguments are ignored.
                    SQL = "SELECT * FROM marcacoes where codigo = '" + codigomarcacoes + "'";
                }


                // Appending with AND works because every branch above already ends in a WHERE
                // clause.
                if (somenteativos == true)
                {
                    SQL = SQL + " AND ativo = '1'";
                }

                // For any tipobase other than 2 nothing is queried, dt stays an empty table, and
                // the method returns an empty list rather than null.
                if (tipobase == 2)
                {
                    cmdmysql.CommandText = SQL;

                    cmdmysql.Connection = cnn;

                    cnn.Open();

                    try
                    {
                        // The adapter fills a new table into the empty DataSet, so Tables[0] is
                        // this query's result.
                        new MySqlConnector.MySqlDataAdapter(cmdmysql).Fill(ds);

                        dt = ds.Tables[0];
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }




                List <ItemMarcacoes> ListaG = new List<ItemMarcacoes>();

                foreach (DataRow dr in dt.Rows)
                {
                    ItemMarcacoes linha2 = new ItemMarcacoes();


                    // A NULL column turns into "", which Convert.ToInt32 rejects with a
                    // FormatException. One row with a NULL codigo or idlideranca therefore makes
                    // the whole call return null.
                    linha2.codigo = Convert.ToInt32(dr["codigo"].ToString());
                    // The date is rendered to text and parsed back with the current culture, so
                    // both conversions use the same format.
                    linha2.datacadastro = Convert.ToDateTime(dr["datacadastro"].ToString());
                    linha2.nome = dr["nome"].ToString();
                    linha2.cpf = dr["cpf"].ToString();
                    linha2.idlideranca = Convert.ToInt32(dr["idlideranca"].ToString());
                    linha2.sha256 = dr["sha256"].ToString();
                    


                    ListaG.Add(linha2);
                }

                return ListaG;


            }





            catch (Exception e)
            {
                string Mensagem = e.Message;

                // Callers cannot tell a failed query apart from a bad row; both give null.
                return null;
            }



        }



        /// <summary>
        /// Returns true when at least one row has the given email, and false when none does.
        /// </summary>
        internal bool Verificaseemailmarcacoesexiste(string emailmarcacoes, int tipobase, string strConexao)
        {

            string SQL = "SELECT * FROM marcacoes where email = @email";

            
            


            DataTable dt = new DataTable();

            DataSet ds = new DataSet();

            MySqlConnector.MySqlConnection cnn = new MySqlConnector.MySqlConnection(strConexao);

            MySqlConnector.MySqlCommand cmdmysql = new MySqlConnector.MySqlCommand(SQL, cnn);

            cmdmysql.Parameters.AddWithValue("@email", emailmarcacoes);




            try
            {



                // When tipobase is not 2, dt stays empty and the answer is false.
                if (tipobase == 2)
                {
                    cmdmysql.CommandText = SQL;

                    cmdmysql.Connection = cnn;

                    cnn.Open();

                    new MySqlConnector.MySqlDataAdapter(cmdmysql).Fill(ds);

                    dt = ds.Tables[0];


                    cnn.Close();
                }




                // Any number of matches counts as existing; duplicates are not reported
                // separately.
                if (dt.Rows.Count == 0)
                {

                    return false;


                }
                else
                {

                    return true;
                }






            }


            catch (Exception e)
            {
                string Mensagem = e.Message;

                // On failure the user sees a short connection alert through the platform IMessage
                // service. The method still returns false, the same value as "email not found".
                DependencyService.Get<IMessage>().ShortAlert("Verifique sua conexão!");

                return false;
            }

        }





        /// <summary>
        /// Inserts one punch and returns the new codigo as text. It returns "-1" when tipobase is
        /// not 2, or an "ERRO: ..." message when the insert or the lookup throws.
        /// </summary>
        public string Gravarmarcacoes(ItemMarcacoes marcacoes, int tipobase, string strConexao)
        {



            try
            {





                // With no column list, the values are matched by position. Their order must follow
                // the table's column order, starting with the codigo column.
                string SQL = "INSERT INTO marcacoes VALUES(codigo, @datacadastro , @cpf , @idapoaidor , @idlideranca , @nome , @dataehora , @latitude , @longitude , @origem , @ip , @obs , @sha256 , @status )";
                    

                MySqlConnector.MySqlConnection cnn = new MySqlConnector.MySqlConnection(strConexao);

                MySqlConnector.MySqlCommand cmdmysql = new MySqlConnector.MySqlCommand(SQL, cnn);



                if (tipobase == 2)
                {
                    cmdmysql.CommandText = SQL;

                    cmdmysql.Connection = cnn;

                    // Parameter names must match the placeholders exactly, including the spelling
                    // @idapoaidor.
                    cmdmysql.Parameters.AddWithValue("@datacadastro", marcacoes.datacadastro);
                    cmdmysql.Parameters.AddWithValue("@cpf", marcacoes.cpf);
                    cmdmysql.Parameters.AddWithValue("@idapoaidor", marcacoes.idapoaidor);
                    cmdmysql.Parameters.AddWithValue("@idlideranca", marcacoes.idlideranca);
                    cmdmysql.Parameters.AddWithValue("@nome", marcacoes.nome);
                    cmdmysql.Parameters.AddWithValue("@dataehora", marcacoes.dataehora);
                    cmdmysql.Parameters.AddWithValue("@latitude", marcacoes.latitude);
                    cmdmysql.Parameters.AddWithValue("@longitude", marcacoes.longitude);
                    cmdmysql.Parameters.AddWithValue("@origem", marcacoes.origem);
                    cmdmysql.Parameters.AddWithValue("@ip", marcacoes.ip);
                    cmdmysql.Parameters.AddWithValue("@obs", marcacoes.obs);


                    // The sha256 column gets idlideranca, then datacadastro as 14 digits
                    // (ddMMyyyyHHmmss) in brackets, then the cpf. For idlideranca 7 that gives
                    // 7[<14 digits>]<cpf>.
                    string sha256decriptado = marcacoes.idlideranca + "[" + marcacoes.datacadastro.ToString("ddMMyyyyHHmmss") + "]" + marcacoes.cpf;

                    // The stored value is that text passed through ClsTripleDES.Encrypt, not a
                    // SHA-256 digest.
                    sha256decriptado = ClsTripleDES.Encrypt(sha256decriptado);

                    cmdmysql.Parameters.AddWithValue("@sha256", sha256decriptado);

                    cmdmysql.Parameters.AddWithValue("@status", marcacoes.status);


                    cnn.Open();

                    cmdmysql.ExecuteNonQuery();

                    cnn.Close();

                }

                // Reports the highest codigo stored for this cpf. This is the new row as long as
                // codigo grows with each insert. When tipobase is not 2 nothing was inserted and
                // the lookup returns -1.
                return Convert.ToString(RetornaIDmarcacoesViaCPF(marcacoes.cpf, tipobase, strConexao));

            }
            catch (Exception eerrmarcacoes)
            {
                string Mensagem = eerrmarcacoes.Message;
                // Callers detect failure by the "ERRO:" prefix, since success returns a number as
                // text.
                return "ERRO: Não foi possível SALVAR marcação! " + Mensagem;
            }

        }

        /// <summary>
        /// Delegates to the max-codigo lookup filtered by cpf, so it returns 0 when the cpf has no
        /// rows, -1 when not queried and -2 on error.
        /// </summary>
        private int RetornaIDmarcacoesViaCPF(string cpf, int tipobase, string strConexao)
        {
            return RetornaMaiorcodigoCadastradomarcacoes(cpf, tipobase, strConexao);
        }

        /// <summary>
        /// Answers with a string: "1" when a row with this codigo exists, "0" when none does or
        /// tipobase is not 2, and "ERRO: " plus the message on failure.
        /// </summary>
        public string Verificasecodigomarcacoesexiste(string codigomarcacoes, int tipobase, string strConexao)
        {

            string SQL = "SELECT * FROM marcacoes where codigo = @codigo";

            
            


            DataTable dt = new DataTable();

            DataSet ds = new DataSet();

            MySqlConnector.MySqlConnection cnn = new MySqlConnector.MySqlConnection(strConexao);

            MySqlConnector.MySqlCommand cmdmysql = new MySqlConnector.MySqlCommand(SQL, cnn);

            cmdmysql.Parameters.AddWithValue("@codigo", codigomarcacoes);




            try
            {



                if (tipobase == 2)
                {
                    cmdmysql.CommandText = SQL;

                    cmdmysql.Connection = cnn;

                    cnn.Open();

                    new MySqlConnector.MySqlDataAdapter(cmdmysql).Fill(ds);

                    dt = ds.Tables[0];


                    cnn.Close();
                }




                // "0" also covers the case where no query ran, because dt is then the empty table
                // created above.
                if (dt.Rows.Count == 0)
                {

                    return "0";

                }
                else
                {

                    return "1";
                }






            }


            catch (Exception e)
            {
                string Mensagem = e.Message;

                return "ERRO: " + Mensagem;
            }

        }


        /// <summary>
        /// Updates the row whose codigo matches marcacoes.codigo and reports success as a bool.
        /// </summary>
        public bool AlteraDadosmarcacoes(ItemMarcacoes marcacoes, int tipobase, string strConexao)
        {

            string SQL = "UPDATE marcacoes " +

              "SET nome =@nome, " +
              "cpf = @cpf, " +
              "rg = @rg, " +
              "cnh = @cnh, " +
              "nascimento = @nascimento, " +
              "cep = @cep, " +
              "estado = @estado, " +
              "logradouro = @logradouro, " +
              "municipio = @municipio, " +
              "bairro = @bairro, " +
              "numero = @numero, " +
              "complemento = @complemento, " +
              "telefone = @telefone, " +
              "whatsapp = @whatsapp, " +
              "email = @email, " +
              "facebook = @facebook, " +
              "instagram = @instagram, " +
              "observacoes = @observacoes, " +
              "funcao = @funcao, " +
              "idlideranca = @idlideranca, " +
              "idcliente = @idcliente, " +
              "ativo = @ativo, " +
              "nomelideranca = @nomelideranca " +
              " Where codigo = @codigo";

            MySqlConnector.MySqlConnection cnn = new MySqlConnector.MySqlConnection(strConexao);

            MySqlConnector.MySqlCommand cmdmysql = new MySqlConnector.MySqlCommand(SQL, cnn);



            try
            {



                // For any other tipobase no update runs, but the method still returns true.
                if (tipobase == 2)
                {
                    cmdmysql.CommandText = SQL;

                    cmdmysql.Connection = cnn;

                    cmdmysql.Parameters.AddWithValue("@codigo", marcacoes.codigo);
                    cmdmysql.Parameters.AddWithValue("@nome", marcacoes.nome);
                    cmdmysql.Parameters.AddWithValue("@cpf", marcacoes.cpf);





                    cnn.Open();

                    cmdmysql.ExecuteNonQuery();

                    cnn.Close();

                }

                // True means the statement ran without throwing; it does not mean a row matched
                // the codigo.
                return true;

            }
            catch (Exception eerrmarcacoes)
            {
                string Mensagem = eerrmarcacoes.Message;
                // Every failure, whether connection, SQL or a missing parameter, collapses to
                // false.
                return false;
            }

        }


        /// <summary>
        /// Returns fully mapped punches filtered by codigo, by idapoiador, or both, optionally
        /// within a date range. It returns null when both ids are 0 or anything throws, and an
        /// empty list when tipobase is not 2.
        /// </summary>
        internal List<ItemMarcacoes> RetornadadosmarcacoesPorPeriodo(int codigomarcacoes, int idusuariomono,bool filtraperiodo, DateTime datainicio, DateTime datafim, int tipobase, string strConexao)
        {
            try
            {


                string SQL = "";

                MySqlConnector.MySqlConnection cnn = new MySqlConnector.MySqlConnection(strConexao);

                MySqlConnector.MySqlCommand cmdmysql = new MySqlConnector.MySqlCommand(SQL, cnn);

                DataTable dt = new DataTable();
                DataSet ds = new DataSet();







                // At least one of codigomarcacoes or idusuariomono must be nonzero; otherwise the
                // method returns null before touching the database.
                if ((codigomarcacoes == 0) && (idusuariomono == 0))
                {

                    return null;

                }

                // Only a positive codigo builds the base query. When both codigo and idusuariomono
                // are given, the two conditions are combined with AND.
                if (codigomarcacoes > 0)
                {
                    SQL = "SELECT * FROM marcacoes WHERE codigo = '" + codigomarcacoes + "'";
                }



                if (idusuariomono > 0)
                {
                    // IndexOf returns -1 when there is no WHERE and a positive index otherwise,
                    // since WHERE always follows SELECT. A codigo filter is therefore extended
                    // rather than replaced.
                    if (SQL.IndexOf("WHERE")>0)
                    {
                        SQL = SQL + " AND idapoiador ='" + idusuariomono + "' ";
                    }
                    else
                    {
                        SQL = "SELECT * FROM marcacoes WHERE idapoiador = '" + idusuariomono + "'";
                    }
                }


                // The range covers whole days: the start date is moved to midnight and the end
                // date to 23:59:59. Times of day in datainicio and datafim are ignored.
                if (filtraperiodo == true)
                {
                    // The format "0#" pads to two digits, so month 3 and day 5 become "-03-05".
                    // The result is the yyyy-MM-dd form MySQL expects.
                    string datainicioSQL = datainicio.Year + "-" + datainicio.Month.ToString("0#") + "-" + datainicio.Day.ToString("0#") + " 00:00:00";

                    string datafimSQL = datafim.Year + "-" + datafim.Month.ToString("0#") + "-" + datafim.Day.ToString("0#") + " 23:59:59";


                    if (SQL.IndexOf("WHERE") > 0)
                    {
                        // The dates go into the SQL as quoted text after the id filters.
                        SQL = SQL + " AND dataehora between '" + datainicioSQL + "' and ' " + datafimSQL + "'" ;
                    }
                    else
                    {
                        SQL = SQL + " WHERE dataehora between '" + datainicioSQL + "' and ' " + datafimSQL + "'";
                    }


                }


                



                // As in the other reads, only tipobase 2 queries; otherwise dt is the empty table
                // and the loop adds nothing.
                if (tipobase == 2)
                {
                    cmdmysql.CommandText = SQL;

                    cmdmysql.Connection = cnn;

                    cnn.Open();

                    new MySqlConnector.MySqlDataAdapter(cmdmysql).Fill(ds);

                    dt = ds.Tables[0];


                    cnn.Close();
                }




                List<ItemMarcacoes> ListaG = new List<ItemMarcacoes>();

                // Unlike Retornadadosmarcacoes, this mapping fills every punch field. A NULL in
                // any integer or date column throws, and the caller gets null.
                foreach (DataRow dr in dt.Rows)
                {
                    ItemMarcacoes linha2 = new ItemMarcacoes();

                    linha2.codigo = Convert.ToInt32(dr["codigo"].ToString());
                    linha2.datacadastro = Convert.ToDateTime(dr["datacadastro"].ToString());
                    linha2.nome = dr["nome"].ToString();
                    linha2.cpf = dr["cpf"].ToString();
                    linha2.idlideranca = Convert.ToInt32(dr["idlideranca"].ToString());
                    // The table column is idapoiador, while the model property is spelled
                    // idapoaidor.
                    linha2.idapoaidor = Convert.ToInt32(dr["idapoiador"].ToString());
                    linha2.dataehora = Convert.ToDateTime(dr["dataehora"].ToString());
                    linha2.latitude = dr["latitude"].ToString();
                    linha2.longitude = dr["longitude"].ToString();
                    linha2.origem = Convert.ToInt32(dr["origem"].ToString());
                    linha2.ip = dr["ip"].ToString();
                    linha2.obs = dr["obs"].ToString();
                    linha2.status = Convert.ToInt32(dr["status"].ToString());
                    linha2.sha256 = dr["sha256"].ToString();







                    ListaG.Add(linha2);
                }

                return ListaG;


            }





            catch (Exception e)
            {
                string Mensagem = e.Message;

                // A null here can mean either missing ids or a failure, because both paths return
                // null.
                return null;
            }



        }


        

        /// <summary>
        /// Deletes the row with this codigo. It returns true only when tipobase is 2 and the DELETE
        /// ran without an exception, even if no row matched.
        /// </summary>
        public bool Excluirmarcacoes(int codigo, int tipobase, string strConexao)
        {

            try
            {
                string SQL = "DELETE FROM marcacoes WHERE codigo = @codigo";


                MySqlConnector.MySqlConnection cnn = new MySqlConnector.MySqlConnection(strConexao);

                MySqlConnector.MySqlCommand cmdmysql = new MySqlConnector.MySqlCommand(SQL, cnn);

                if (tipobase == 2)
                {
                    cmdmysql.CommandText = SQL;

                    cmdmysql.Connection = cnn;
                    cmdmysql.Parameters.AddWithValue("@codigo", codigo);

                    cnn.Open();

                    cmdmysql.ExecuteNonQuery();

                    cnn.Close();

                    return true;
                }
                else

                {
                    // Other tipobase values delete nothing and report false.
                    return false;
                }
            }
            catch (Exception e)
            {
                string Mensagem = e.Message;
                return false;
            }

        }


        /// <summary>
        /// Returns the highest codigo in the table, or the highest for one cpf when cpf is
        /// nonempty. The result is 0 when there are no matching rows, -1 when tipobase is not 2 and
        /// -2 on any error.
        /// </summary>
        public int RetornaMaiorcodigoCadastradomarcacoes(string cpf, int tipobase, string strConexao)
        {
            string SQL = "SELECT max(codigo) FROM marcacoes";

            // An empty cpf means no filter. The @cpf parameter is still added below, whether or
            // not the text uses it.
            if (cpf != "")
            { 
                SQL = "SELECT max(codigo) FROM marcacoes WHERE cpf = @cpf"; 
            }

            DataSet ds = new DataSet();

            MySqlConnector.MySqlConnection cnn = new MySqlConnector.MySqlConnection(strConexao);

            MySqlConnector.MySqlCommand cmdmysql = new MySqlConnector.MySqlCommand(SQL, cnn);

            cmdmysql.Parameters.AddWithValue("@cpf", cpf);


            try
            {

                if (tipobase == 2)
                {

                    cmdmysql.CommandText = SQL;

                    cmdmysql.Connection = cnn;

                    cnn.Open();

                    new MySqlConnector.MySqlDataAdapter(cmdmysql).Fill(ds);

                    DataTable dt = ds.Tables[0];


                    cnn.Close();

                    foreach (DataRow dr in dt.Rows)
                    {
                        // MAX over no rows yields one row holding NULL, which prints as "". For
                        // example, a cpf with no punches gives 0.
                        if (dr[0].ToString() == "")
                        {
                            return 0;
                        }
                        else
                        {
                            return Convert.ToInt32(dr[0].ToString());
                        }
                    }
                }

                // Reached only without a query, because an aggregate query always returns exactly
                // one row and the loop returns on it.
                return -1;



            }

            catch (Exception e)
            {
                string Mensagem = e.Message;
                // Callers can tell an error (-2) apart from "not queried" (-1) and "none" (0).
                return -2;
            }








        }


        /// <summary>
        /// Finds the codigo just below codigoatual: the largest one smaller than it. It returns 0
        /// when none is smaller, -1 when tipobase is not 2 and -2 on error. For codes 3, 8 and 12
        /// with codigoatual 12, it returns 8.
        /// </summary>
        internal int RetornaCodigoAnteriorCadastradomarcacoes(int codigoatual, int tipobase, string strConexao)
        {
            // codigoatual is written into the SQL as quoted text; MySQL compares it with codigo as
            // a number.
            string SQL = "SELECT max(codigo) FROM marcacoes WHERE codigo <'" + codigoatual + "'";

            DataSet ds = new DataSet();

            MySqlConnector.MySqlConnection cnn = new MySqlConnector.MySqlConnection(strConexao);

            MySqlConnector.MySqlCommand cmdmysql = new MySqlConnector.MySqlCommand(SQL, cnn);


            try
            {

                if (tipobase == 2)
                {

                    cmdmysql.CommandText = SQL;

                    cmdmysql.Connection = cnn;

                    cnn.Open();

                    new MySqlConnector.MySqlDataAdapter(cmdmysql).Fill(ds);

                    DataTable dt = ds.Tables[0];


                    cnn.Close();

                    foreach (DataRow dr in dt.Rows)
                    {
                        // An empty result means codigoatual is already the smallest, for example
                        // the first row.
                        if (dr[0].ToString() == "")
                        {
                            return 0;
                        }
                        else
                        {
                            return Convert.ToInt32(dr[0].ToString());
                        }
                    }
                }

                return -1;



            }

            catch (Exception e)
            {
                string Mensagem = e.Message;
                return -2;
            }



        }
        /// <summary>
        /// Mirror of the previous lookup: it returns the smallest codigo above codigoatual, 0 at
        /// the end of the table, -1 when tipobase is not 2 and -2 on error. For codes 3, 8 and 12
        /// with codigoatual 3, it returns 8.
        /// </summary>
        internal int RetornaCodigoPosteriorCadastradomarcacoes(int codigoatual, int tipobase, string strConexao)
        {
            // The alias only names the single result column; the code reads it by position.
            string SQL = "SELECT min(codigo) AS codigo FROM marcacoes "+

            " WHERE codigo > '" + codigoatual + "'";





            DataSet ds = new DataSet();

            MySqlConnector.MySqlConnection cnn = new MySqlConnector.MySqlConnection(strConexao);

            MySqlConnector.MySqlCommand cmdmysql = new MySqlConnector.MySqlCommand(SQL, cnn);


            try
            {

                if (tipobase == 2)
                {

                    cmdmysql.CommandText = SQL;

                    cmdmysql.Connection = cnn;

                    cnn.Open();

                    new MySqlConnector.MySqlDataAdapter(cmdmysql).Fill(ds);

                    DataTable dt = ds.Tables[0];


                    cnn.Close();

                    foreach (DataRow dr in dt.Rows)
                    {
                        if (dr[0].ToString() == "")
                        {
                            return 0;
                        }
                        else
                        {
                            return Convert.ToInt32(dr[0].ToString());
                        }
                    }
                }

                return -1;



            }

            catch (Exception e)
            {
                string Mensagem = e.Message;
                return -2;
            }



        }

    }
}
