using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Ponto_Digital_GPS.Models;
using System.Threading.Tasks;
using Xamarin.Essentials;
using System.Globalization;

namespace Ponto_Digital_GPS.ClassesBD
{
    class DadosQuadrantes
    {
        //INICIO MODO DE CADASTRO USUARIO
        internal int GravarQuadrante(ItemQuadrantes item, int tipobase, string strConexao, int codigousuario, string nomeusuario)
        {
            if (App.Globais.Premium == false)
            {
                return FuncoesDataBaseOffline.GravarQuadranteOFFLINE(item, App.Globais.ConexaoClienteCNPJ);
            }

            string query = "INSERT INTO quadrantes (datacadastro, identificacao, codusuario, latitude, longitude, distancia, status) VALUES (@datacadastro, @identificacao, @codusuario, @latitude, @longitude, @distancia, @status)";
            SqlConnection conBD = new SqlConnection(strConexao);
            SqlCommand comandoBD = new SqlCommand(query, conBD);

            MySqlConnection conMySQL = new MySqlConnection(strConexao);
            MySqlCommand comandoMySQL = new MySqlCommand(query, conMySQL);

            try
            {
                if (tipobase == 2) // MYSQL
                {
                    comandoMySQL.Parameters.AddWithValue("@datacadastro", item.datacadastro);
                    comandoMySQL.Parameters.AddWithValue("@identificacao", item.identificacao);
                    comandoMySQL.Parameters.AddWithValue("@codusuario", item.codusuario);
                    comandoMySQL.Parameters.AddWithValue("@latitude", item.latitude);
                    comandoMySQL.Parameters.AddWithValue("@longitude", item.longitude);
                    comandoMySQL.Parameters.AddWithValue("@distancia", item.distancia);
                    comandoMySQL.Parameters.AddWithValue("@status", item.status);

                    conMySQL.Open();
                    comandoMySQL.ExecuteNonQuery();
                    item.codigo = (int)comandoMySQL.LastInsertedId; // o código gerado, para excluir em seguida
                    conMySQL.Close();
                }
                else // SQL SERVER
                {
                    comandoBD.Parameters.AddWithValue("@datacadastro", item.datacadastro);
                    comandoBD.Parameters.AddWithValue("@identificacao", item.identificacao);
                    comandoBD.Parameters.AddWithValue("@codusuario", item.codusuario);
                    comandoBD.Parameters.AddWithValue("@latitude", item.latitude);
                    comandoBD.Parameters.AddWithValue("@longitude", item.longitude);
                    comandoBD.Parameters.AddWithValue("@distancia", item.distancia);
                    comandoBD.Parameters.AddWithValue("@status", item.status);

                    conBD.Open();
                    comandoBD.ExecuteNonQuery();
                    item.codigo = Convert.ToInt32(new SqlCommand("SELECT @@IDENTITY", conBD).ExecuteScalar());
                    conBD.Close();
                }

                return 1;
            }
            catch (Exception ex)
            {
                string err = ex.Message;
                return 0;
            }
            finally
            {
                conMySQL.Dispose();
                conBD.Dispose();
            }
        }
        //FIM MODO DE CADASTRO USUARIO

        //INICIO MODO EXCLUIR QUADRANTE
        internal bool ExcluirQuadrante(ItemQuadrantes item, int tipobase, string strConexao)
        {
            if (App.Globais.Premium == false)
            {
                return FuncoesDataBaseOffline.ExcluirQuadrante_OFFLINE(item.codigo, App.Globais.ConexaoClienteCNPJ);
            }

            String query = "DELETE FROM quadrantes WHERE codigo = @codigo";
            SqlConnection conBD = new SqlConnection(strConexao);
            SqlCommand comandoBD = new SqlCommand(query, conBD);

            MySqlConnection conMySQL = new MySqlConnection(strConexao);
            MySqlCommand comandoMySQL = new MySqlCommand(query, conMySQL);

            try
            {
                if (tipobase == 2) // MYSQL
                {
                    comandoMySQL.Parameters.AddWithValue("@codigo", item.codigo);

                    conMySQL.Open();
                    comandoMySQL.ExecuteNonQuery();
                    conMySQL.Close();
                }
                else // SQL SERVER
                {
                    comandoBD.Parameters.AddWithValue("@codigo", item.codigo);

                    conBD.Open();
                    comandoBD.ExecuteNonQuery();
                    conBD.Close();
                }

                return true; // Retorna 'true' se a exclusão foi bem-sucedida
            }
            catch (Exception)
            {
                return false; // Retorna 'false' se ocorrer um erro
            }
            finally
            {
                conMySQL.Dispose();
                conBD.Dispose();
            }
        }
        //FIM MODO EXCLUIR QUADRANTE

        // Verifica se a posição atual está dentro de QUALQUER um dos quadrantes cadastrados com status = 1
        internal static async Task<bool> EstaDentroDeAlgumQuadranteAsync(int tipobase, string strConexao, double latitudeAtual, double longitudeAtual)
        {
            // Verificar se é versão premium
            if (App.Globais.Premium == false)
            {
                // Para versão offline, usar a função que retorna bool diretamente
                return await FuncoesDataBaseOffline.EstaDentroDeAlgumQuadranteAsync_OFFLINE(App.Globais.ConexaoClienteCNPJ, latitudeAtual, longitudeAtual);
            }

            // Lista para armazenar os dados dos quadrantes com status = 1 do banco de dados premium
            List<ItemQuadrantes> quadrantesBanco = new List<ItemQuadrantes>();

            try
            {
                string query = "SELECT latitude, longitude, distancia FROM quadrantes WHERE status = 1";

                // Determinar qual provedor de banco de dados usar
                if (tipobase == 2) // MYSQL
                {
                    using (MySqlConnection con = new MySqlConnection(strConexao))
                    {
                        await con.OpenAsync();
                        using (MySqlCommand cmd = new MySqlCommand(query, con))
                        {
                            using (MySqlDataReader reader = await cmd.ExecuteReaderAsync())
                            {
                                while (await reader.ReadAsync())
                                {
                                    // Acessar os dados da linha atual usando o nome da coluna
                                    quadrantesBanco.Add(new ItemQuadrantes
                                    {
                                        latitude = reader.GetString("latitude"),
                                        longitude = reader.GetString("longitude"),
                                        distancia = reader.GetDouble("distancia")
                                    });
                                }
                            }
                        }
                    }
                }
                else // SQL SERVER
                {
                    using (SqlConnection con = new SqlConnection(strConexao))
                    {
                        await con.OpenAsync();
                        using (SqlCommand cmd = new SqlCommand(query, con))
                        {
                            using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                            {
                                while (await reader.ReadAsync())
                                {
                                    // Acessar os dados da linha atual usando o nome da coluna
                                    quadrantesBanco.Add(new ItemQuadrantes
                                    {
                                        latitude = reader.GetString(reader.GetOrdinal("latitude")),
                                        longitude = reader.GetString(reader.GetOrdinal("longitude")),
                                        distancia = reader.GetDouble(reader.GetOrdinal("distancia"))
                                    });
                                }
                            }
                        }
                    }
                }

                // Iterar sobre todos os quadrantes obtidos do banco de dados e verificar se a posição atual está dentro de algum deles
                foreach (var quadranteDoBanco in quadrantesBanco)
                {
                    // Converte as coordenadas do quadrante para double, garantindo o uso do ponto decimal
                    double latQuadranteBanco = double.Parse(quadranteDoBanco.latitude.Replace(",", "."), CultureInfo.InvariantCulture);
                    double lonQuadranteBanco = double.Parse(quadranteDoBanco.longitude.Replace(",", "."), CultureInfo.InvariantCulture);

                    // Calcular a distância entre a posição atual e o quadrante do banco de dados usando Xamarin.Essentials Location.CalculateDistance
                    // DistanceUnits.Kilometers resulta em km; multiplicar por 1000 para obter metros.
                    double distanciaAtual = Location.CalculateDistance(latitudeAtual, longitudeAtual, latQuadranteBanco, lonQuadranteBanco, DistanceUnits.Kilometers) * 1000;

                    // Verificar se a distância atual é menor ou igual à distância máxima permitida para este quadrante específico
                    if (distanciaAtual <= quadranteDoBanco.distancia)
                    {
                        // Se estiver dentro de um quadrante, retorna true
                        return true;
                    }
                }

                // Se o loop terminar e a posição atual não estiver dentro de NENHUM dos quadrantes lidos, retorna false
                return false;
            }
            catch (Exception)
            {
                // Se ocorrer um erro, assumir que não está dentro de nenhum para ser exigente.
                return false; // Retorna false em caso de erro de verificação
            }
        }

        public ObservableCollection<ItemQuadrantes> Retornadadosquadrantes(int codigoQuadrantes, int status, int tipobase, string strConexao)
        {
            String query = "SELECT * FROM quadrantes";
            if (codigoQuadrantes > 0)
            {
                query = "SELECT * FROM quadrantes WHERE codigo ='" + codigoQuadrantes.ToString() + "'";
            }

            if (status > 0)
            {
                if (query.IndexOf("WHERE") > 0)
                {
                    query = query + " AND status ='" + status.ToString() + "'";
                }
                else
                {
                    query = query + " WHERE status ='" + status.ToString() + "'";
                }
            }

            if (App.Globais.Premium == false)
            {
                return FuncoesDataBaseOffline.RetornaDadosQuadrantesOFFLINE(codigoQuadrantes, status, App.Globais.ConexaoClienteCNPJ);
            }


            try
            {
                SqlConnection conBD = new SqlConnection(strConexao);
                SqlCommand comandoBD = new SqlCommand(query, conBD);
                MySqlConnection conMySQL = new MySqlConnection(strConexao);
                MySqlCommand comandoMySQL = new MySqlCommand(query, conMySQL);

                DataTable tb;
                DataSet ds = new DataSet();

                if (tipobase == 2)
                {
                    comandoMySQL.CommandText = query;
                    comandoMySQL.Connection = conMySQL;
                    conMySQL.Open();
                    try
                    {
                        MySqlDataAdapter da = new MySqlDataAdapter(comandoMySQL);
                        da.Fill(ds);
                        tb = ds.Tables[0];
                    }
                    finally
                    {
                        conMySQL.Close();
                    }
                }
                else
                {
                    comandoBD.CommandText = query;
                    comandoBD.Connection = conBD;
                    conBD.Open();
                    SqlDataAdapter da = new SqlDataAdapter(comandoBD);
                    da.Fill(ds);
                    tb = ds.Tables[0];
                    conBD.Close();
                }

                ObservableCollection<ItemQuadrantes> Gridquadrantes = new ObservableCollection<ItemQuadrantes>();
                foreach (DataRow dr in tb.Rows)
                {
                    ItemQuadrantes dm = new ItemQuadrantes();
                    dm.codigo = Convert.ToInt32(dr["codigo"].ToString());
                    dm.datacadastro = Convert.ToDateTime(dr["datacadastro"].ToString());
                    dm.identificacao = dr["identificacao"].ToString();
                    dm.codusuario = Convert.ToInt32(dr["codusuario"].ToString());
                    dm.latitude = dr["latitude"].ToString();
                    dm.longitude = dr["longitude"].ToString();
                    dm.distancia = Convert.ToDouble(dr["distancia"].ToString());
                    dm.status = Convert.ToInt32(dr["status"].ToString());
                    Gridquadrantes.Add(dm);
                }
                return Gridquadrantes;

            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
