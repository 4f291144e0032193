using MySqlConnector;
using Ponto_Digital_GPS.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Xamarin.Forms;

namespace Ponto_Digital_GPS.ClassesBD
{
    class DadosFerias
    {
        public string strInstrucao = string.Empty;

        public List<ItemFerias> Retornadadosferias(int codigoferias, string stringbusca, int tipobase, string strConexao)
        {

            if (!App.Globais.Premium)
            {
                return FuncoesDataBaseOffline.RetornaDadosFeriasOFFLINE(codigoferias, stringbusca, App.Globais.ConexaoClienteCNPJ);
            }


            try
            {

                //Cria conexão com o banco MSSQL
                SqlConnection conexaoSQL = new SqlConnection(strConexao);
                // Cria Query SQL 
                SqlCommand consultaSQL = new SqlCommand(strInstrucao, conexaoSQL);


                //Cria conexão com o banco MySQL
                MySqlConnection conexaoSQLite = new MySqlConnection(strConexao);
                //Cria Query MySQL
                MySqlCommand consultaSQLite = new MySqlCommand(strInstrucao, conexaoSQLite);




                //cria uma tabela em memoria para armazenar dados da tabela ferias
                DataTable dt;
                DataSet ds = new DataSet();

                if (codigoferias > 0)
                {

                    strInstrucao = "SELECT * FROM ferias WHERE codigo ='" + codigoferias.ToString() + "'";

                }
                else
                {
                    if (stringbusca != null && stringbusca.Trim() != "")
                    {
                        strInstrucao = "SELECT * FROM ferias";

                        if (strInstrucao.IndexOf("WHERE") > 0 && !FuncoesXm.IsNumeric(stringbusca))
                        {
                            strInstrucao = strInstrucao + " AND obs LIKE @busca";
                        }
                        else
                        {
                            strInstrucao = strInstrucao + " WHERE obs LIKE @busca";
                        }



                        strInstrucao = strInstrucao + " OR inicio LIKE @busca";
                        strInstrucao = strInstrucao + " OR fim LIKE @busca";
                        strInstrucao = strInstrucao + " OR codfuncionario IN (SELECT codigo FROM funcionarios WHERE nome LIKE @busca)";

                        consultaSQL.Parameters.AddWithValue("@busca", "%" + stringbusca + "%");
                        consultaSQLite.Parameters.AddWithValue("@busca", "%" + stringbusca + "%");

                    }
                    else
                    {
                        strInstrucao = "SELECT * FROM ferias";
                    }
                }



                if (tipobase == 2)
                {
                    consultaSQLite.CommandText = strInstrucao;
                    consultaSQLite.Connection = conexaoSQLite;
                    conexaoSQLite.Open();
                    //cria um adpatador SQL
                    MySqlDataAdapter daSQLite = new MySqlDataAdapter(consultaSQLite);
                    //Preenche a tabela em memoria ds
                    daSQLite.Fill(ds);

                    dt = ds.Tables[0];

                    //fecha conexão com o banco MySQL 
                    conexaoSQLite.Close();

                }
                else
                {
                    consultaSQL.CommandText = strInstrucao;
                    consultaSQL.Connection = conexaoSQL;
                    conexaoSQL.Open();
                    //cria um adpatador SQL
                    SqlDataAdapter da = new SqlDataAdapter(consultaSQL);
                    //Preenche a tabela em memoria ds
                    da.Fill(ds);

                    dt = ds.Tables[0];

                    //fecha conexão com o banco MSSQL S1
                    conexaoSQL.Close();

                }

                List<ItemFerias> listaferias = new List<ItemFerias>();
                //percorre os itens na tabela
                foreach (DataRow dr in dt.Rows)
                {


                    ItemFerias _ferias = new ItemFerias();
                    _ferias.codigo = Convert.ToInt32(dr["codigo"].ToString());
                    _ferias.codfuncionario = Convert.ToInt32(dr["codfuncionario"].ToString());

                    //XAMARIN FORMS COM O ANDROID NÃO CONVERTA DATA

                    string inicio = dr["inicio"].ToString();
                    string fim = dr["fim"].ToString();

                    inicio = inicio.Substring(0, 2) + "/" +
                                inicio.Substring(2, 2) + "/" +
                                inicio.Substring(4, 4);

                    fim = fim.Substring(0, 2) + "/" +
                               fim.Substring(2, 2) + "/" +
                               fim.Substring(4, 4);


                    _ferias.inicio = inicio;
                    _ferias.fim = fim;

                    _ferias.obs = dr["obs"].ToString();

                    string tipo = dr["tipo"].ToString();
                    _ferias.tipo = tipo;

                    _ferias.datacadastro = dr["datacadastro"].ToString();

                    try
                    {
                        _ferias.codusuario = dr["codusuario"].ToString();
                        _ferias.hash = dr["hash"].ToString();
                    }
                    catch (Exception)
                    {
                        DependencyService.Get<IMessage>().ShortAlert("Requer Atualização na tabela FERIAS");
                        return null;
                    }

                    //adiciona item na lista
                    listaferias.Add(_ferias);

                }


                //retorna a lista já preenchida
                return listaferias;


            }
            catch (Exception ex)
            {
                return null;

            }


        }

        public string Atualizarferias(ItemFerias ferias, int tipobase, string strConexao)
        {
            //Cria conexão com o banco MSSQL
            SqlConnection conexaoSQL = new SqlConnection(strConexao);
            // Cria Query SQL 
            SqlCommand consultaSQL = new SqlCommand(strInstrucao, conexaoSQL);


            //Cria conexão com o banco MySQL
            MySqlConnection conexaoSQLite = new MySqlConnection(strConexao);
            //Cria Query MySQL
            MySqlCommand consultaSQLite = new MySqlCommand(strInstrucao, conexaoSQLite);

            //UPDATE

            try
            {

                strInstrucao = "UPDATE ferias SET codfuncionario = @codfuncionario , inicio = @inicio , fim = @fim , obs = @obs ,  tipo = @tipo , datacadastro = @datacadastro, codusuario = @codusuario,  hash = @hash " +
                                " Where codigo = @codigo";

                if (tipobase == 2)
                {

                    consultaSQLite.CommandText = strInstrucao;
                    consultaSQLite.Connection = conexaoSQLite;
                    consultaSQLite.Parameters.AddWithValue("@codigo", ferias.codigo);
                    consultaSQLite.Parameters.AddWithValue("@codfuncionario", ferias.codfuncionario);
                    consultaSQLite.Parameters.AddWithValue("@inicio", ferias.inicio);
                    consultaSQLite.Parameters.AddWithValue("@fim", ferias.fim);
                    consultaSQLite.Parameters.AddWithValue("@obs", ferias.obs);
                    consultaSQLite.Parameters.AddWithValue("@tipo", ferias.tipo);
                    consultaSQLite.Parameters.AddWithValue("@datacadastro", ferias.datacadastro);
                    consultaSQLite.Parameters.AddWithValue("@codusuario", ferias.codusuario);
                    consultaSQLite.Parameters.AddWithValue("@hash", ferias.hash);

                    //abre conexão com banco MySQL
                    conexaoSQLite.Open();
                    //Executa query SQL de atualização
                    consultaSQLite.ExecuteNonQuery();
                    //fecha conexão com o banco MySQL
                    conexaoSQLite.Close();

                }
                else
                {
                    consultaSQL.CommandText = strInstrucao;
                    consultaSQL.Connection = conexaoSQL;
                    consultaSQL.Parameters.AddWithValue("@codigo", ferias.codigo);
                    consultaSQL.Parameters.AddWithValue("@codfuncionario", ferias.codfuncionario);
                    consultaSQL.Parameters.AddWithValue("@inicio", ferias.inicio);
                    consultaSQL.Parameters.AddWithValue("@fim", ferias.fim);
                    consultaSQL.Parameters.AddWithValue("@obs", ferias.obs);
                    consultaSQL.Parameters.AddWithValue("@tipo", ferias.tipo);
                    consultaSQL.Parameters.AddWithValue("@datacadastro", ferias.datacadastro);
                    consultaSQL.Parameters.AddWithValue("@codusuario", ferias.codusuario);
                    consultaSQL.Parameters.AddWithValue("@hash", ferias.hash);

                    //abre conexão com banco MSSQL S1
                    conexaoSQL.Open();
                    //Executa query SQL de atualização
                    consultaSQL.ExecuteNonQuery();
                    //fecha conexão com o banco MSSQL S1
                    conexaoSQL.Close();
                }

                return "1";
            }
            catch (Exception ex)
            {
                string a = ex.Message;
                return "ERRO: Atualizando Usuário: " + a;
            }
        }

        public bool Excluirferia(int codigo, int tipobase, string strConexao)
        {
            //Cria conexão com o banco MSSQL
            SqlConnection conexaoSQL = new SqlConnection(strConexao);
            // Cria Query SQL 
            SqlCommand consultaSQL = new SqlCommand(strInstrucao, conexaoSQL);


            //Cria conexão com o banco MySQL
            MySqlConnection conexaoSQLite = new MySqlConnection(strConexao);
            //Cria Query MySQL
            MySqlCommand consultaSQLite = new MySqlCommand(strInstrucao, conexaoSQLite);

            strInstrucao = "DELETE FROM ferias WHERE codigo = @codigo" ;

            try
            {



                if (tipobase == 2)
                {

                    consultaSQLite.CommandText = strInstrucao;
                    consultaSQLite.Connection = conexaoSQLite;
                    consultaSQLite.Parameters.AddWithValue("@codigo", codigo);

                    //abre conexão com banco MySQL
                    conexaoSQLite.Open();
                    //Executa query SQL de exclusão
                    consultaSQLite.ExecuteNonQuery();
                    //fecha conexão com o banco MySQL
                    conexaoSQLite.Close();

                    return true;

                }
                else
                {
                    consultaSQL.CommandText = strInstrucao;
                    consultaSQL.Connection = conexaoSQL;

                    consultaSQL.Parameters.AddWithValue("@codigo", codigo);


                    //abre conexão com banco MSSQL S1
                    conexaoSQL.Open();
                    //Executa query SQL de exclusão
                    consultaSQL.ExecuteNonQuery();
                    //fecha conexão com o banco MSSQL S1
                    conexaoSQL.Close();

                    return true;
                }



            }
            catch (Exception ex)
            {
                return false;

            }


        }

        public string Gravarferias(ItemFerias ferias, int tipobase, string strConexao, string codigousuario, string nomeusuario)
        {

            //VERIFICA SE CLIENTE É FREE OU PREMIUM
            if (!App.Globais.Premium)
            {
                int codigoferias = FuncoesDataBaseOffline.RetornaMaiorCodigo_Ferias_Local(App.Globais.ConexaoClienteCNPJ);
                codigoferias++;
                ferias.codigo = codigoferias;

                if (FuncoesDataBaseOffline.GravarFerias_OFFLINE(ferias, App.Globais.ConexaoClienteCNPJ))
                {
                    return codigoferias.ToString();
                }
                else
                {
                    return "ERRO BASE LOCAL GRAVAR FERIAS";
                }
            }


            //Cria conexão com o banco MSSQL
            SqlConnection conexaoSQL = new SqlConnection(strConexao);
            // Cria Query SQL 
            SqlCommand consultaSQL = new SqlCommand(strInstrucao, conexaoSQL);


            //Cria conexão com o banco MySQL
            MySqlConnection conexaoSQLite = new MySqlConnection(strConexao);
            //Cria Query MySQL
            MySqlCommand consultaSQLite = new MySqlCommand(strInstrucao, conexaoSQLite);

            //INSERT



            try
            {
                strInstrucao = "INSERT INTO ferias VALUES(@codigo,  @codfuncionario, @inicio ,@fim , @obs ,@tipo , @datacadastro, @codusuario,  @hash  )";



                //CRIA HASH CRIPTOGRAFANDO O CODIGO DO FUNCIONARIO COM O INICIO E FIM DAS FÉRIAS E O CODIGO DO USUARIO
                string key = Crypto.Encrypt(ferias.codfuncionario + "[" + ferias.inicio + "|" + ferias.fim + "]" + codigousuario);


                if (tipobase == 2)
                {

                    consultaSQLite.CommandText = strInstrucao;
                    consultaSQLite.Connection = conexaoSQLite;

                    consultaSQLite.Parameters.AddWithValue("@codigo", ferias.codigo);
                    consultaSQLite.Parameters.AddWithValue("@codfuncionario", ferias.codfuncionario);
                    consultaSQLite.Parameters.AddWithValue("@inicio", ferias.inicio);
                    consultaSQLite.Parameters.AddWithValue("@fim", ferias.fim);
                    consultaSQLite.Parameters.AddWithValue("@obs", ferias.obs);
                    consultaSQLite.Parameters.AddWithValue("@tipo", ferias.tipo);
                    consultaSQLite.Parameters.AddWithValue("@datacadastro", ferias.datacadastro);
                    consultaSQLite.Parameters.AddWithValue("@codusuario", ferias.codusuario);
                    consultaSQLite.Parameters.AddWithValue("@hash", key);


                    //abre conexão com banco MySQL
                    conexaoSQLite.Open();
                    //Executa query SQL de inserção
                    consultaSQLite.ExecuteNonQuery();
                    //fecha conexão com o banco MySQL
                    conexaoSQLite.Close();
                }
                else
                {
                    consultaSQL.CommandText = strInstrucao;
                    consultaSQL.Connection = conexaoSQL;

                    consultaSQL.Parameters.AddWithValue("@codigo", ferias.codigo);
                    consultaSQL.Parameters.AddWithValue("@codfuncionario", ferias.codfuncionario);
                    consultaSQL.Parameters.AddWithValue("@inicio", ferias.inicio);
                    consultaSQL.Parameters.AddWithValue("@fim", ferias.fim);
                    consultaSQL.Parameters.AddWithValue("@obs", ferias.obs);
                    consultaSQL.Parameters.AddWithValue("@tipo", ferias.tipo);
                    consultaSQL.Parameters.AddWithValue("@datacadastro", ferias.datacadastro);
                    consultaSQL.Parameters.AddWithValue("@codusuario", ferias.codusuario);
                    consultaSQL.Parameters.AddWithValue("@hash", key);


                    //abre conexão com banco MSSQL S1
                    conexaoSQL.Open();
                    //Executa query SQL de inserção
                    consultaSQL.ExecuteNonQuery();
                    //fecha conexão com o banco MSSQL S1
                    conexaoSQL.Close();
                }

                return RetornaUltimoIDCadastrado(tipobase, strConexao).ToString();
            }
            catch (Exception ex)
            {
                string a = ex.Message;
                return "ERRO: Não foi possível SALVAR férias! " + a;
            }
        }
        public int RetornaUltimoIDCadastrado(int tipobase, string strConexao)
        {
            string sqlseguinte = "SELECT MAX(codigo) FROM ferias ";

            //Cria conexão com o banco MSSQL
            SqlConnection conexaoSQL = new SqlConnection(strConexao);
            // Cria Query SQL 
            SqlCommand consultaSQL = new SqlCommand(sqlseguinte, conexaoSQL);


            //Cria conexão com o banco MySQL
            MySqlConnection conexaoSQLite = new MySqlConnection(strConexao);
            //Cria Query MySQL
            MySqlCommand consultaSQLite = new MySqlCommand(sqlseguinte, conexaoSQLite);

            //cria uma tabela em memoria para armazenar dados da tabela no Adapter
            DataTable dt;
            DataSet ds = new DataSet();


            if (tipobase == 2)
            {
                consultaSQLite.CommandText = sqlseguinte;
                consultaSQLite.Connection = conexaoSQLite;
                conexaoSQLite.Open();

                //cria um adpatador SQL
                MySqlDataAdapter da = new MySqlDataAdapter(consultaSQLite);
                //Preenche a tabela em memoria ds
                da.Fill(ds);

                dt = ds.Tables[0];

                //fecha conexão com o banco MySQL 
                conexaoSQLite.Close();

            }
            else
            {
                consultaSQL.CommandText = sqlseguinte;
                consultaSQL.Connection = conexaoSQL;
                conexaoSQL.Open();

                //cria um adpatador SQL
                SqlDataAdapter da = new SqlDataAdapter(consultaSQL);
                //Preenche a tabela em memoria ds
                da.Fill(ds);

                dt = ds.Tables[0];

                //fecha conexão com o banco MSSQL S1
                conexaoSQL.Close();

            }

            //percorre os itens na tabela
            foreach (DataRow dr in dt.Rows)
            {

                return Convert.ToInt32(dr[0].ToString());

            }

            return 0;

        }
        public int RetornaMaiorcodigoCadastradoferias(int tipobase, string strConexao)
        {

            DataTable dt;
            DataSet ds = new DataSet();


            //Cria conexão com o banco MSSQL
            SqlConnection conexaoSQL = new SqlConnection(strConexao);
            // Cria Query SQL 
            SqlCommand consultaSQL = new SqlCommand(strInstrucao, conexaoSQL);


            //Cria conexão com o banco MySQL
            MySqlConnection conexaoSQLite = new MySqlConnection(strConexao);
            //Cria Query MySQL
            MySqlCommand consultaSQLite = new MySqlCommand(strInstrucao, conexaoSQLite);


            try
            {
                strInstrucao = "SELECT max(codigo) FROM ferias";

                if (tipobase == 2)
                {
                    consultaSQLite.CommandText = strInstrucao;
                    consultaSQLite.Connection = conexaoSQLite;
                    conexaoSQLite.Open();
                    //cria um adpatador SQL
                    MySqlDataAdapter da = new MySqlDataAdapter(consultaSQLite);
                    //Preenche a tabela em memoria ds
                    da.Fill(ds);

                    dt = ds.Tables[0];

                    //fecha conexão com o banco MySQL 
                    conexaoSQLite.Close();

                }
                else
                {
                    consultaSQL.CommandText = strInstrucao;
                    consultaSQL.Connection = conexaoSQL;
                    conexaoSQL.Open();
                    //cria um adpatador SQL
                    SqlDataAdapter da = new SqlDataAdapter(consultaSQL);
                    //Preenche a tabela em memoria ds
                    da.Fill(ds);

                    dt = ds.Tables[0];

                    //fecha conexão com o banco MSSQL S1
                    conexaoSQL.Close();

                }

                //percorre os itens na tabela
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

                return -1;


            }
            catch (Exception ex)
            {
                return -1;
            }



        }
        public string Verificasecodigoferiasexiste(string codigoferias, int tipobase, string strConexao)
        {

            DataTable dt;
            DataSet ds = new DataSet();


            //Cria conexão com o banco MSSQL
            SqlConnection conexaoSQL = new SqlConnection(strConexao);
            // Cria Query SQL 
            SqlCommand consultaSQL = new SqlCommand(strInstrucao, conexaoSQL);


            //Cria conexão com o banco MySQL
            MySqlConnection conexaoSQLite = new MySqlConnection(strConexao);
            //Cria Query MySQL
            MySqlCommand consultaSQLite = new MySqlCommand(strInstrucao, conexaoSQLite);


            try
            {
                strInstrucao = "SELECT * FROM ferias where codigo = @codigo";
                consultaSQL.Parameters.AddWithValue("@codigo", codigoferias ?? "");
                consultaSQLite.Parameters.AddWithValue("@codigo", codigoferias ?? "");

                if (tipobase == 2)
                {
                    consultaSQLite.CommandText = strInstrucao;
                    consultaSQLite.Connection = conexaoSQLite;
                    conexaoSQLite.Open();
                    //cria um adpatador SQL
                    MySqlDataAdapter da = new MySqlDataAdapter(consultaSQLite);
                    //Preenche a tabela em memoria ds
                    da.Fill(ds);

                    dt = ds.Tables[0];

                    //fecha conexão com o banco MySQL 
                    conexaoSQLite.Close();

                }
                else
                {
                    consultaSQL.CommandText = strInstrucao;
                    consultaSQL.Connection = conexaoSQL;
                    conexaoSQL.Open();
                    //cria um adpatador SQL
                    SqlDataAdapter da = new SqlDataAdapter(consultaSQL);
                    //Preenche a tabela em memoria ds
                    da.Fill(ds);

                    dt = ds.Tables[0];

                    //fecha conexão com o banco MSSQL S1
                    conexaoSQL.Close();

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
            catch (Exception ex)
            {

                string a = ex.Message;

                return "ERRO: " + a;
            }

        }

        public List<ItemFerias> Retornadadosferiasporfuncionario(int codigofuncionario, int tipobase, string strConexao)
        {

            if (!App.Globais.Premium)
            {
                return null;
            }


            try
            {

                //Cria conexão com o banco MSSQL
                SqlConnection conexaoSQL = new SqlConnection(strConexao);
                // Cria Query SQL 
                SqlCommand consultaSQL = new SqlCommand(strInstrucao, conexaoSQL);


                //Cria conexão com o banco MySQL
                MySqlConnection conexaoSQLite = new MySqlConnection(strConexao);
                //Cria Query MySQL
                MySqlCommand consultaSQLite = new MySqlCommand(strInstrucao, conexaoSQLite);




                //cria uma tabela em memoria para armazenar dados da tabela ferias
                DataTable dt;
                DataSet ds = new DataSet();


                strInstrucao = "SELECT * FROM ferias WHERE codfuncionario ='" + codigofuncionario.ToString() + "'";




                if (tipobase == 2)
                {
                    consultaSQLite.CommandText = strInstrucao;
                    consultaSQLite.Connection = conexaoSQLite;
                    conexaoSQLite.Open();
                    //cria um adpatador SQL
                    MySqlDataAdapter daSQLite = new MySqlDataAdapter(consultaSQLite);
                    //Preenche a tabela em memoria ds
                    daSQLite.Fill(ds);

                    dt = ds.Tables[0];

                    //fecha conexão com o banco MySQL 
                    conexaoSQLite.Close();

                }
                else
                {
                    consultaSQL.CommandText = strInstrucao;
                    consultaSQL.Connection = conexaoSQL;
                    conexaoSQL.Open();
                    //cria um adpatador SQL
                    SqlDataAdapter da = new SqlDataAdapter(consultaSQL);
                    //Preenche a tabela em memoria ds
                    da.Fill(ds);

                    dt = ds.Tables[0];

                    //fecha conexão com o banco MSSQL S1
                    conexaoSQL.Close();

                }

                List<ItemFerias> listaferias = new List<ItemFerias>();
                //percorre os itens na tabela
                foreach (DataRow dr in dt.Rows)
                {


                    ItemFerias _ferias = new ItemFerias();
                    _ferias.codigo = Convert.ToInt32(dr["codigo"].ToString());
                    _ferias.codfuncionario = Convert.ToInt32(dr["codfuncionario"].ToString());

                    //XAMARIN FORMS COM O ANDROID NÃO CONVERTA DATA

                    string inicio = dr["inicio"].ToString();
                    string fim = dr["fim"].ToString();

                    inicio = inicio.Substring(0, 2) + "/" +
                                inicio.Substring(2, 2) + "/" +
                                inicio.Substring(4, 4);

                    fim = fim.Substring(0, 2) + "/" +
                               fim.Substring(2, 2) + "/" +
                               fim.Substring(4, 4);


                    _ferias.inicio = inicio;
                    _ferias.fim = fim;

                    _ferias.obs = dr["obs"].ToString();

                    string tipo = dr["tipo"].ToString();
                    _ferias.tipo = tipo;

                    _ferias.datacadastro = dr["datacadastro"].ToString();

                    //adiciona item na lista
                    listaferias.Add(_ferias);

                }


                //retorna a lista já preenchida
                return listaferias;


            }
            catch (Exception ex)
            {
                return null;

            }


        }
        public List<string> Localizarferias(int tipobusca, string strbusca, int tipobase, string strConexao, bool somenteativos)
        {
            DataSet ds = new DataSet();
            DataTable dt;

            //Cria conexão com o banco MSSQL
            SqlConnection conexaoSQL = new SqlConnection(strConexao);
            // Cria Query SQL 
            SqlCommand consultaSQL = new SqlCommand(strInstrucao, conexaoSQL);


            //Cria conexão com o banco MySQL
            MySqlConnection conexaoSQLite = new MySqlConnection(strConexao);
            //Cria Query MySQL
            MySqlCommand consultaSQLite = new MySqlCommand(strInstrucao, conexaoSQLite);


            List<string> lstretorno = new List<string>();

            switch (tipobusca)
            {
                //OBSERVAÇÃO
                case 0:
                    strInstrucao = "SELECT * FROM ferias where obs like @busca";
                    consultaSQL.Parameters.AddWithValue("@busca", "%" + strbusca + "%");
                    consultaSQLite.Parameters.AddWithValue("@busca", "%" + strbusca + "%");
                    break;
                //CODIGO
                case 1:
                    if (!FuncoesXm.IsNumeric(strbusca))
                    {                       
                        lstretorno.Add("ERRO");
                        lstretorno.Add("Busca por Código deve ser Numérica");
                        return lstretorno;
                    }

                    strInstrucao = "SELECT * FROM ferias where codigo = @busca";
                    consultaSQL.Parameters.AddWithValue("@busca", strbusca ?? "");
                    consultaSQLite.Parameters.AddWithValue("@busca", strbusca ?? "");
                    break;

                //CODIGO FUNCIONARIO
                case 2:
                    strInstrucao = "SELECT * FROM ferias where codfuncionario = @busca";
                    consultaSQL.Parameters.AddWithValue("@busca", strbusca ?? "");
                    consultaSQLite.Parameters.AddWithValue("@busca", strbusca ?? "");
                    break;

                //INICIO
                case 3:
                    strInstrucao = "SELECT * FROM ferias where inicio like @busca";
                    consultaSQL.Parameters.AddWithValue("@busca", "%" + strbusca + "%");
                    consultaSQLite.Parameters.AddWithValue("@busca", "%" + strbusca + "%");
                    break;

                //FIM
                case 4:

                    break;

                //TIPO
                case 5:

                    break;

            }





            if (somenteativos)
            {
                strInstrucao = strInstrucao + " AND ativo ='1'";
            }

            if (tipobase == 2)
            {
                consultaSQLite.CommandText = strInstrucao;
                consultaSQLite.Connection = conexaoSQLite;
                conexaoSQLite.Open();
                //cria um adpatador SQL
                MySqlDataAdapter da = new MySqlDataAdapter(consultaSQLite);
                //Preenche a tabela em memoria ds
                da.Fill(ds);

                dt = ds.Tables[0];

                //fecha conexão com o banco MySQL 
                conexaoSQLite.Close();

            }
            else
            {
                consultaSQL.CommandText = strInstrucao;
                consultaSQL.Connection = conexaoSQL;
                conexaoSQL.Open();
                //cria um adpatador SQL
                SqlDataAdapter da = new SqlDataAdapter(consultaSQL);
                //Preenche a tabela em memoria ds
                da.Fill(ds);

                dt = ds.Tables[0];

                //fecha conexão com o banco MSSQL S1
                conexaoSQL.Close();

            }

            //percorre os itens na tabela
            foreach (DataRow dr in dt.Rows)
            {
                lstretorno.Add(dr["obs"].ToString());
                lstretorno.Add(dr["codigo"].ToString());
                lstretorno.Add(dr["codfuncionario"].ToString());
                lstretorno.Add(dr["inicio"].ToString());



            }
            return lstretorno;
        }

        internal List<String> RetornalistadecodigoscadastradosFerias(int tipobase, string strConexao)
        {
            try
            {

                //Cria conexão com o banco MSSQL
                SqlConnection conexaoSQL = new SqlConnection(strConexao);
                // Cria Query SQL 
                SqlCommand consultaSQL = new SqlCommand(strInstrucao, conexaoSQL);


                //Cria conexão com o banco MySQL
                MySqlConnection conexaoSQLite = new MySqlConnection(strConexao);
                //Cria Query MySQL
                MySqlCommand consultaSQLite = new MySqlCommand(strInstrucao, conexaoSQLite);




                //cria uma tabela em memoria para armazenar dados da tabela ferias
                DataTable dt;
                DataSet ds = new DataSet();


                strInstrucao = "SELECT codigo FROM ferias ";



                if (tipobase == 2)
                {
                    consultaSQLite.CommandText = strInstrucao;
                    consultaSQLite.Connection = conexaoSQLite;
                    conexaoSQLite.Open();
                    //cria um adpatador SQL
                    MySqlDataAdapter daSQLite = new MySqlDataAdapter(consultaSQLite);
                    //Preenche a tabela em memoria ds
                    daSQLite.Fill(ds);

                    dt = ds.Tables[0];

                    //fecha conexão com o banco MySQL 
                    conexaoSQLite.Close();

                }
                else
                {
                    consultaSQL.CommandText = strInstrucao;
                    consultaSQL.Connection = conexaoSQL;
                    conexaoSQL.Open();
                    //cria um adpatador SQL
                    SqlDataAdapter da = new SqlDataAdapter(consultaSQL);
                    //Preenche a tabela em memoria ds
                    da.Fill(ds);

                    dt = ds.Tables[0];

                    //fecha conexão com o banco MSSQL S1
                    conexaoSQL.Close();

                }

                if (dt.Rows.Count == 0)
                {
                    //Caso Banco esteja vazio retorna Null
                    return null;

                }
                else
                {
                    List<String> refLista = new List<String>();
                    //percorre os itens na tabela
                    foreach (DataRow dr in dt.Rows)
                    {
                        string retorno = dr["codigo"].ToString();

                        refLista.Add(Convert.ToInt32(retorno).ToString("0000000#"));


                    }

                    //retorna a lista já preenchida
                    return refLista;
                }




            }
            catch (Exception ex)
            {
                return null;

            }

        }
    }
}
