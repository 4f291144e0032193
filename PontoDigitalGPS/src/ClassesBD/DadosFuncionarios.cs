/*
 * Reads and writes the funcionarios table on two server engines, using MySqlConnector when
 * tipobase is 2 and System.Data.SqlClient for any other value. Several methods first check
 * App.Globais.Premium and, when it is false, hand the work to FuncoesDataBaseOffline keyed by
 * App.Globais.ConexaoClienteCNPJ. Each server call builds a command per engine, sets the SQL text,
 * binds parameters, opens, runs the command or fills a DataSet, closes, and converts the rows.
 * Most methods share the strInstrucao field as their SQL text. Failures come back in-band as null,
 * false, -1, 0, an "ERRO" string, or a list starting with "ERRO".
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Text.RegularExpressions;

using MySqlConnector;
using Xamarin.Forms.PlatformConfiguration;

namespace Ponto_Digital_GPS.ClassesBD
{
    /// <summary>
    /// Keeps no state besides strInstrucao. Every method receives the engine selector tipobase and
    /// the connection string as arguments rather than storing them, so one instance can serve calls
    /// against different databases one after another.
    /// </summary>
    class DadosFuncionarios
    {
        /// <summary>
        /// SQL text shared by most methods. Commands are constructed with whatever this held after
        /// the previous call. Each method then assigns its own statement here and copies it into
        /// CommandText before executing, so the stale text is never what runs. Two calls
        /// overlapping on the same instance would each write this field in turn.
        /// </summary>
        public string strInstrucao = string.Empty;

        //ATUALIZA DADOS FUNCIONARIOS
        public string AtualizarFuncionarios(Models.ItemFuncionarios funcionarios, int tipobase, string strConexao)
        {            
            //***************************************
            //SE O CADASTRO FOR LOCAL
            //***************************************
            if (!App.Globais.Premium)
            {
                // Returns text the caller must inspect. When App.Globais.Premium is false the
                // record goes to the local store, and the reply is the employee's codigo as text
                // (for example "17") on success or "0" on failure. On the server path it is "1" on
                // success, or a message starting with "ERRO:" when anything throws.
                if (FuncoesDataBaseOffline.AtualizarFuncionarioOFFLINE(funcionarios, App.Globais.ConexaoClienteCNPJ))
                {          
                    //retorna o codigo
                    return funcionarios.codigo.ToString();
                }
                else
                {
                    // The local path reports a failed write as "0". This differs from the "ERRO:"
                    // text produced by the server path, so callers have to test for both forms.
                    return "0";  
                }
            }


            //***************************************
            //SE O CADASTRO VIER DO SERVIDOR
            //***************************************


            SqlConnection cnSQLAD = new SqlConnection(strConexao);
            // A command is built for each engine from the same connection string. At this point
            // strInstrucao still holds the previous call's text; CommandText is reassigned inside
            // the try before anything executes.
            SqlCommand sqlcmdSQLAD = new SqlCommand(strInstrucao, cnSQLAD);

            // Creating the MySQL objects does not connect. Only the connection that matches
            // tipobase is opened below, so the other pair stays idle for the whole call.
            MySqlConnection cnMYAD = new MySqlConnection(strConexao);
            MySqlCommand mycmdMYSQLAD = new MySqlCommand(strInstrucao, cnMYAD);



            // The try covers assigning the statement, binding, opening and executing. The finally
            // at the end closes both connections whether the update succeeded or threw.
            try
            {
                // This short update writes only barras, nome, ativo, telefone, email, he04 and
                // cpf, and selects the row by codigo. AtualizarfuncionariosCompleto rewrites every
                // column.
                strInstrucao = "UPDATE funcionarios SET barras= @barras, nome = @nome,  ativo = @ativo, telefone = @telefone, email = @email , he04 = @he04, cpf = @cpf  Where codigo = @codigo";

                // tipobase 2 selects MySQL. 1, 0 or any other number goes to the SQL Server
                // branch.
                if (tipobase == 2)
                {
                    // CommandText is taken from strInstrucao after the assignment above, because
                    // the command was created with the earlier text.
                    mycmdMYSQLAD.CommandText = strInstrucao;
                    mycmdMYSQLAD.Connection = cnMYAD;

                    // Parameters are matched to placeholders by name, so the order of these calls
                    // does not have to follow the statement. @codigo is the value the WHERE clause
                    // uses to find the row.
                    mycmdMYSQLAD.Parameters.AddWithValue("@codigo", funcionarios.codigo);
                    mycmdMYSQLAD.Parameters.AddWithValue("@barras", funcionarios.barras);
                    mycmdMYSQLAD.Parameters.AddWithValue("@nome", funcionarios.nome);
                    mycmdMYSQLAD.Parameters.AddWithValue("@cpf", funcionarios.cpf);
                    mycmdMYSQLAD.Parameters.AddWithValue("@rg", funcionarios.rg);
                    mycmdMYSQLAD.Parameters.AddWithValue("@cargo", funcionarios.cargo);
                    mycmdMYSQLAD.Parameters.AddWithValue("@setor", funcionarios.setor);
                    mycmdMYSQLAD.Parameters.AddWithValue("@nascimento", funcionarios.nascimento);
                    mycmdMYSQLAD.Parameters.AddWithValue("@ctps", funcionarios.ctps);
                    mycmdMYSQLAD.Parameters.AddWithValue("@ativo", funcionarios.ativo);
                    mycmdMYSQLAD.Parameters.AddWithValue("@cep", funcionarios.cep);
                    mycmdMYSQLAD.Parameters.AddWithValue("@estado", funcionarios.estado);
                    mycmdMYSQLAD.Parameters.AddWithValue("@logradouro", funcionarios.logradouro);
                    mycmdMYSQLAD.Parameters.AddWithValue("@numero", funcionarios.numero);
                    mycmdMYSQLAD.Parameters.AddWithValue("@complemento", funcionarios.complemento);
                    mycmdMYSQLAD.Parameters.AddWithValue("@bairro", funcionarios.bairro);
                    mycmdMYSQLAD.Parameters.AddWithValue("@municipio", funcionarios.municipio);
                    mycmdMYSQLAD.Parameters.AddWithValue("@codmunicipio", funcionarios.codmunicipio);
                    mycmdMYSQLAD.Parameters.AddWithValue("@banco", funcionarios.banco);
                    mycmdMYSQLAD.Parameters.AddWithValue("@codigobanco", funcionarios.codigobanco);
                    mycmdMYSQLAD.Parameters.AddWithValue("@agencia", funcionarios.agencia);
                    mycmdMYSQLAD.Parameters.AddWithValue("@conta", funcionarios.conta);
                    mycmdMYSQLAD.Parameters.AddWithValue("@operacao", funcionarios.operacao);
                    mycmdMYSQLAD.Parameters.AddWithValue("@salario", funcionarios.salario);
                    mycmdMYSQLAD.Parameters.AddWithValue("@demitido", funcionarios.demitido);
                    mycmdMYSQLAD.Parameters.AddWithValue("@datademitido", funcionarios.datademitido);
                    mycmdMYSQLAD.Parameters.AddWithValue("@PIS", funcionarios.PIS);
                    mycmdMYSQLAD.Parameters.AddWithValue("@PASEP", funcionarios.PASEP);
                    mycmdMYSQLAD.Parameters.AddWithValue("@conjuge", funcionarios.conjuge);
                    mycmdMYSQLAD.Parameters.AddWithValue("@nascimento2", funcionarios.nascimento2);
                    mycmdMYSQLAD.Parameters.AddWithValue("@filhos", funcionarios.filhos);
                    mycmdMYSQLAD.Parameters.AddWithValue("@nomefilho", funcionarios.nomefilho);
                    mycmdMYSQLAD.Parameters.AddWithValue("@telefone", funcionarios.telefone);
                    mycmdMYSQLAD.Parameters.AddWithValue("@celular", funcionarios.celular);
                    mycmdMYSQLAD.Parameters.AddWithValue("@email", funcionarios.email);
                    mycmdMYSQLAD.Parameters.AddWithValue("@email2", funcionarios.email2);
                    mycmdMYSQLAD.Parameters.AddWithValue("@he01", funcionarios.he01);
                    mycmdMYSQLAD.Parameters.AddWithValue("@iniciohe01", funcionarios.iniciohe01);
                    mycmdMYSQLAD.Parameters.AddWithValue("@fimhe01", funcionarios.fimhe01);
                    mycmdMYSQLAD.Parameters.AddWithValue("@he02", funcionarios.he02);
                    mycmdMYSQLAD.Parameters.AddWithValue("@iniciohe02", funcionarios.iniciohe02);
                    mycmdMYSQLAD.Parameters.AddWithValue("@fimhe02", funcionarios.fimhe02);
                    mycmdMYSQLAD.Parameters.AddWithValue("@he03", funcionarios.he03);
                    mycmdMYSQLAD.Parameters.AddWithValue("@iniciohe03", funcionarios.iniciohe03);
                    mycmdMYSQLAD.Parameters.AddWithValue("@fimhe03", funcionarios.fimhe03);
                    mycmdMYSQLAD.Parameters.AddWithValue("@he04", funcionarios.he04);
                    mycmdMYSQLAD.Parameters.AddWithValue("@iniciohe04", funcionarios.iniciohe04);
                    mycmdMYSQLAD.Parameters.AddWithValue("@fimhe04", funcionarios.fimhe04);
                    mycmdMYSQLAD.Parameters.AddWithValue("@percentual01", funcionarios.percentual01);
                    mycmdMYSQLAD.Parameters.AddWithValue("@percentual02", funcionarios.percentual02);
                    mycmdMYSQLAD.Parameters.AddWithValue("@percentual03", funcionarios.percentual03);
                    mycmdMYSQLAD.Parameters.AddWithValue("@percentual04", funcionarios.percentual04);
                    mycmdMYSQLAD.Parameters.AddWithValue("@codexterno", funcionarios.codexterno);
                    mycmdMYSQLAD.Parameters.AddWithValue("@afastado", funcionarios.afastado);
                    mycmdMYSQLAD.Parameters.AddWithValue("@dataafastado", funcionarios.dataafastado);
                    mycmdMYSQLAD.Parameters.AddWithValue("@motivoafastado", funcionarios.motivoafastado);
                    mycmdMYSQLAD.Parameters.AddWithValue("@codempresa", funcionarios.codempresa);
                    mycmdMYSQLAD.Parameters.AddWithValue("@cargahoraria", funcionarios.cargahoraria);
                    mycmdMYSQLAD.Parameters.AddWithValue("@preassinalado", funcionarios.preassinalado);
                    mycmdMYSQLAD.Parameters.AddWithValue("@vale", funcionarios.vale);
                    mycmdMYSQLAD.Parameters.AddWithValue("@folga", funcionarios.folga);
                    mycmdMYSQLAD.Parameters.AddWithValue("@periculosidade", funcionarios.periculosidade);
                    mycmdMYSQLAD.Parameters.AddWithValue("@insalubridade", funcionarios.insalubridade);
                    mycmdMYSQLAD.Parameters.AddWithValue("@tiposalario", funcionarios.tiposalario);
                    mycmdMYSQLAD.Parameters.AddWithValue("@jornada", funcionarios.jornada);
                    mycmdMYSQLAD.Parameters.AddWithValue("@obs", funcionarios.obs);
                    mycmdMYSQLAD.Parameters.AddWithValue("@impressaodigital", funcionarios.impressaodigital);

                    // The connection is opened only after every parameter is bound and closed
                    // right after ExecuteNonQuery. The count of affected rows is not read, so a
                    // codigo that matches no row still leads to the "1" result.
                    cnMYAD.Open();
                    mycmdMYSQLAD.ExecuteNonQuery();
                    cnMYAD.Close();
                }
                else
                {
                    // The SQL Server branch takes the same statement text. SqlClient also binds
                    // parameters by name, so the @name placeholders work unchanged.
                    sqlcmdSQLAD.CommandText = strInstrucao;
                    sqlcmdSQLAD.Connection = cnSQLAD;

                    // Each value is the model property as it stands; AddWithValue infers the
                    // parameter type from the .NET type of that property.
                    sqlcmdSQLAD.Parameters.AddWithValue("@codigo", funcionarios.codigo);
                    sqlcmdSQLAD.Parameters.AddWithValue("@datacadastro", funcionarios.datacadastro);
                    sqlcmdSQLAD.Parameters.AddWithValue("@barras", funcionarios.barras);
                    sqlcmdSQLAD.Parameters.AddWithValue("@nome", funcionarios.nome);
                    sqlcmdSQLAD.Parameters.AddWithValue("@cpf", funcionarios.cpf);
                    sqlcmdSQLAD.Parameters.AddWithValue("@rg", funcionarios.rg);
                    sqlcmdSQLAD.Parameters.AddWithValue("@cargo", funcionarios.cargo);
                    sqlcmdSQLAD.Parameters.AddWithValue("@setor", funcionarios.setor);
                    sqlcmdSQLAD.Parameters.AddWithValue("@nascimento", funcionarios.nascimento);
                    sqlcmdSQLAD.Parameters.AddWithValue("@ctps", funcionarios.ctps);
                    sqlcmdSQLAD.Parameters.AddWithValue("@ativo", funcionarios.ativo);
                    sqlcmdSQLAD.Parameters.AddWithValue("@cep", funcionarios.cep);
                    sqlcmdSQLAD.Parameters.AddWithValue("@estado", funcionarios.estado);
                    sqlcmdSQLAD.Parameters.AddWithValue("@logradouro", funcionarios.logradouro);
                    sqlcmdSQLAD.Parameters.AddWithValue("@numero", funcionarios.numero);
                    sqlcmdSQLAD.Parameters.AddWithValue("@complemento", funcionarios.complemento);
                    sqlcmdSQLAD.Parameters.AddWithValue("@bairro", funcionarios.bairro);
                    sqlcmdSQLAD.Parameters.AddWithValue("@municipio", funcionarios.municipio);
                    sqlcmdSQLAD.Parameters.AddWithValue("@codmunicipio", funcionarios.codmunicipio);
                    sqlcmdSQLAD.Parameters.AddWithValue("@banco", funcionarios.banco);
                    sqlcmdSQLAD.Parameters.AddWithValue("@codigobanco", funcionarios.codigobanco);
                    sqlcmdSQLAD.Parameters.AddWithValue("@agencia", funcionarios.agencia);
                    sqlcmdSQLAD.Parameters.AddWithValue("@conta", funcionarios.conta);
                    sqlcmdSQLAD.Parameters.AddWithValue("@operacao", funcionarios.operacao);
                    sqlcmdSQLAD.Parameters.AddWithValue("@salario", funcionarios.salario);
                    sqlcmdSQLAD.Parameters.AddWithValue("@demitido", funcionarios.demitido);
                    sqlcmdSQLAD.Parameters.AddWithValue("@datademitido", funcionarios.datademitido);
                    sqlcmdSQLAD.Parameters.AddWithValue("@PIS", funcionarios.PIS);
                    sqlcmdSQLAD.Parameters.AddWithValue("@PASEP", funcionarios.PASEP);
                    sqlcmdSQLAD.Parameters.AddWithValue("@conjuge", funcionarios.conjuge);
                    sqlcmdSQLAD.Parameters.AddWithValue("@nascimento2", funcionarios.nascimento2);
                    sqlcmdSQLAD.Parameters.AddWithValue("@filhos", funcionarios.filhos);
                    sqlcmdSQLAD.Parameters.AddWithValue("@nomefilho", funcionarios.nomefilho);
                    sqlcmdSQLAD.Parameters.AddWithValue("@telefone", funcionarios.telefone);
                    sqlcmdSQLAD.Parameters.AddWithValue("@celular", funcionarios.celular);
                    sqlcmdSQLAD.Parameters.AddWithValue("@email", funcionarios.email);
                    sqlcmdSQLAD.Parameters.AddWithValue("@email2", funcionarios.email2);
                    sqlcmdSQLAD.Parameters.AddWithValue("@he01", funcionarios.he01);
                    sqlcmdSQLAD.Parameters.AddWithValue("@iniciohe01", funcionarios.iniciohe01);
                    sqlcmdSQLAD.Parameters.AddWithValue("@fimhe01", funcionarios.fimhe01);
                    sqlcmdSQLAD.Parameters.AddWithValue("@he02", funcionarios.he02);
                    sqlcmdSQLAD.Parameters.AddWithValue("@iniciohe02", funcionarios.iniciohe02);
                    sqlcmdSQLAD.Parameters.AddWithValue("@fimhe02", funcionarios.fimhe02);
                    sqlcmdSQLAD.Parameters.AddWithValue("@he03", funcionarios.he03);
                    sqlcmdSQLAD.Parameters.AddWithValue("@iniciohe03", funcionarios.iniciohe03);
                    sqlcmdSQLAD.Parameters.AddWithValue("@fimhe03", funcionarios.fimhe03);
                    sqlcmdSQLAD.Parameters.AddWithValue("@he04", funcionarios.he04);
                    sqlcmdSQLAD.Parameters.AddWithValue("@iniciohe04", funcionarios.iniciohe04);
                    sqlcmdSQLAD.Parameters.AddWithValue("@fimhe04", funcionarios.fimhe04);
                    sqlcmdSQLAD.Parameters.AddWithValue("@percentual01", funcionarios.percentual01);
                    sqlcmdSQLAD.Parameters.AddWithValue("@percentual02", funcionarios.percentual02);
                    sqlcmdSQLAD.Parameters.AddWithValue("@percentual03", funcionarios.percentual03);
                    sqlcmdSQLAD.Parameters.AddWithValue("@percentual04", funcionarios.percentual04);
                    sqlcmdSQLAD.Parameters.AddWithValue("@codexterno", funcionarios.codexterno);
                    sqlcmdSQLAD.Parameters.AddWithValue("@afastado", funcionarios.afastado);
                    sqlcmdSQLAD.Parameters.AddWithValue("@dataafastado", funcionarios.dataafastado);
                    sqlcmdSQLAD.Parameters.AddWithValue("@motivoafastado", funcionarios.motivoafastado);
                    sqlcmdSQLAD.Parameters.AddWithValue("@codempresa", funcionarios.codempresa);
                    sqlcmdSQLAD.Parameters.AddWithValue("@cargahoraria", funcionarios.cargahoraria);
                    sqlcmdSQLAD.Parameters.AddWithValue("@preassinalado", funcionarios.preassinalado);
                    sqlcmdSQLAD.Parameters.AddWithValue("@vale", funcionarios.vale);
                    sqlcmdSQLAD.Parameters.AddWithValue("@folga", funcionarios.folga);
                    sqlcmdSQLAD.Parameters.AddWithValue("@periculosidade", funcionarios.periculosidade);
                    sqlcmdSQLAD.Parameters.AddWithValue("@insalubridade", funcionarios.insalubridade);
                    sqlcmdSQLAD.Parameters.AddWithValue("@tiposalario", funcionarios.tiposalario);
                    sqlcmdSQLAD.Parameters.AddWithValue("@jornada", funcionarios.jornada);
                    sqlcmdSQLAD.Parameters.AddWithValue("@obs", funcionarios.obs);
                    sqlcmdSQLAD.Parameters.AddWithValue("@impressaodigital", funcionarios.impressaodigital);

                    // Open, execute and close run in the same order as on the MySQL branch.
                    cnSQLAD.Open();
                    sqlcmdSQLAD.ExecuteNonQuery();
                    cnSQLAD.Close();

                }

                // Success on either engine is reported as the literal "1", not the employee code
                // that the local path returns.
                return "1";

            }
            catch (Exception ex)
            {
                // Keeps the exception text so a shortened copy can travel back in the return
                // value.
                string a = ex.Message;
                // The message is cut only when it is longer than 101 characters, and then to its
                // first 100. A 150-character message yields 100 characters after the prefix, while
                // a 101-character one is returned whole.
                return "ERRO: tualizando Funcionario: " + (a.Length > 101 ? a.Substring(0, 100) : a);
            }
            finally
            {
                // Runs on every exit from the try, including the return statements and the catch,
                // so a connection opened before a failing ExecuteNonQuery is still closed.
                cnMYAD.Close();
                cnSQLAD.Close();
            }
        }

        //ATUALIZA DADOS FUNCIONARIOS
        public bool AtualizarfuncionariosCompleto(Models.ItemFuncionarios funcionarios, int tipobase, string strConexao)
        {
            //***************************************
            //SE O CADASTRO FOR LOCAL
            //***************************************
            if (!App.Globais.Premium)
            {
                // Same routing as AtualizarFuncionarios but with a bool result. When
                // App.Globais.Premium is false, the local call's own true or false is returned
                // directly. On the server path, true means the UPDATE ran without throwing.
                return FuncoesDataBaseOffline.AtualizarFuncionarioOFFLINE(funcionarios, App.Globais.ConexaoClienteCNPJ);
            }


            //***************************************
            //SE O CADASTRO VIER DO SERVIDOR
            //***************************************



            SqlConnection cnSQLAD = new SqlConnection(strConexao);
            // The commands are created before the statement is assigned; the text they start with
            // is replaced inside the try.
            SqlCommand sqlcmdSQLAD = new SqlCommand(strInstrucao, cnSQLAD);

            MySqlConnection cnMYAD = new MySqlConnection(strConexao);
            // As in the other methods, both connection objects come from strConexao, but only the
            // one chosen by tipobase is opened.
            MySqlCommand mycmdMYSQLAD = new MySqlCommand(strInstrucao, cnMYAD);



            // Any exception from assigning, binding, opening or executing becomes a false result;
            // the message is not passed back.
            try
            {
                // Writes every stored column of the row selected by codigo. Each @name in this
                // text needs a parameter with the same name below, or the engine rejects the
                // command.
                strInstrucao = "UPDATE funcionarios SET datacadastro = @datacadastro, barras= @barras, nome = @nome, cpf = @cpf, rg = @rg, cargo = @cargo, setor = @setor, nascimento = @nascimento, ctps = @ctps, ativo = @ativo, cep = @cep, estado = @estado, logradouro = @logradouro, numero = @numero, complemento = @complemento, bairro = @bairro, municipio = @municipio, codmunicipio = @codmunicipio, banco = @banco, codigobanco = @codigobanco, agencia = @agencia, conta = @conta, operacao = @operacao, salario = @salario, demitido = @demitido,  datademitido = @datademitido, PIS = @PIS, PASEP = @PASEP, conjuge = @conjuge, nascimento2 = @nascimento2, filhos = @filhos, nomefilho = @nomefilho, telefone = @telefone, celular = @celular, email = @email, email2 = @email2 , he01 = @he01, iniciohe01 = @iniciohe01, fimhe01 = @fimhe01,  he02 = @he02, iniciohe02 = @iniciohe02, fimhe02 = @fimhe02, he03 = @he03, iniciohe03 = @iniciohe03, fimhe03 = @fimhe03, he04 = @he04, iniciohe04 = @iniciohe04, fimhe04 = @fimhe04,  percentual01 = @percentual01, percentual02 = @percentual02, percentual03 = @percentual03, percentual04 = @percentual04, codexterno = @codexterno, afastado = @afastado, dataafastado = @dataafastado, motivoafastado = @motivoafastado, codempresa = @codempresa,        cargahoraria = @cargahoraria, preassinalado = @preassinalado, vale = @vale,  folga = @folga , periculosidade = @periculosidade , insalubridade = @insalubridade , tiposalario = @tiposalario, jornada = @jornada,   obs = @obs, impressaodigital = @impressaodigital  Where codigo = @codigo";
                
                // tipobase 2 runs the update through MySqlConnector; every other value uses
                // SqlClient.
                if (tipobase == 2)
                {
                    mycmdMYSQLAD.CommandText = strInstrucao;
                    mycmdMYSQLAD.Connection = cnMYAD;

                    // The bound values are the model's properties as they are. An empty or default
                    // field in the model overwrites what the row held before.
                    mycmdMYSQLAD.Parameters.AddWithValue("@codigo", funcionarios.codigo);
                    mycmdMYSQLAD.Parameters.AddWithValue("@datacadastro", funcionarios.datacadastro);
                    mycmdMYSQLAD.Parameters.AddWithValue("@barras", funcionarios.barras);
                    mycmdMYSQLAD.Parameters.AddWithValue("@nome", funcionarios.nome);
                    mycmdMYSQLAD.Parameters.AddWithValue("@cpf", funcionarios.cpf);
                    mycmdMYSQLAD.Parameters.AddWithValue("@rg", funcionarios.rg);
                    mycmdMYSQLAD.Parameters.AddWithValue("@cargo", funcionarios.cargo);
                    mycmdMYSQLAD.Parameters.AddWithValue("@setor", funcionarios.setor);
                    mycmdMYSQLAD.Parameters.AddWithValue("@nascimento", funcionarios.nascimento);
                    mycmdMYSQLAD.Parameters.AddWithValue("@ctps", funcionarios.ctps);
                    mycmdMYSQLAD.Parameters.AddWithValue("@ativo", funcionarios.ativo);
                    mycmdMYSQLAD.Parameters.AddWithValue("@cep", funcionarios.cep);
                    mycmdMYSQLAD.Parameters.AddWithValue("@estado", funcionarios.estado);
                    mycmdMYSQLAD.Parameters.AddWithValue("@logradouro", funcionarios.logradouro);
                    mycmdMYSQLAD.Parameters.AddWithValue("@numero", funcionarios.numero);
                    mycmdMYSQLAD.Parameters.AddWithValue("@complemento", funcionarios.complemento);
                    mycmdMYSQLAD.Parameters.AddWithValue("@bairro", funcionarios.bairro);
                    mycmdMYSQLAD.Parameters.AddWithValue("@municipio", funcionarios.municipio);
                    mycmdMYSQLAD.Parameters.AddWithValue("@codmunicipio", funcionarios.codmunicipio);
                    mycmdMYSQLAD.Parameters.AddWithValue("@banco", funcionarios.banco);
                    mycmdMYSQLAD.Parameters.AddWithValue("@codigobanco", funcionarios.codigobanco);
                    mycmdMYSQLAD.Parameters.AddWithValue("@agencia", funcionarios.agencia);
                    mycmdMYSQLAD.Parameters.AddWithValue("@conta", funcionarios.conta);
                    mycmdMYSQLAD.Parameters.AddWithValue("@operacao", funcionarios.operacao);
                    mycmdMYSQLAD.Parameters.AddWithValue("@salario", funcionarios.salario);
                    mycmdMYSQLAD.Parameters.AddWithValue("@demitido", funcionarios.demitido);
                    mycmdMYSQLAD.Parameters.AddWithValue("@datademitido", funcionarios.datademitido);
                    mycmdMYSQLAD.Parameters.AddWithValue("@PIS", funcionarios.PIS);
                    mycmdMYSQLAD.Parameters.AddWithValue("@PASEP", funcionarios.PASEP);
                    mycmdMYSQLAD.Parameters.AddWithValue("@conjuge", funcionarios.conjuge);
                    mycmdMYSQLAD.Parameters.AddWithValue("@nascimento2", funcionarios.nascimento2);
                    mycmdMYSQLAD.Parameters.AddWithValue("@filhos", funcionarios.filhos);
                    mycmdMYSQLAD.Parameters.AddWithValue("@nomefilho", funcionarios.nomefilho);
                    mycmdMYSQLAD.Parameters.AddWithValue("@telefone", funcionarios.telefone);
                    mycmdMYSQLAD.Parameters.AddWithValue("@celular", funcionarios.celular);
                    mycmdMYSQLAD.Parameters.AddWithValue("@email", funcionarios.email);
                    mycmdMYSQLAD.Parameters.AddWithValue("@email2", funcionarios.email2);
                    mycmdMYSQLAD.Parameters.AddWithValue("@he01", funcionarios.he01);
                    mycmdMYSQLAD.Parameters.AddWithValue("@iniciohe01", funcionarios.iniciohe01);
                    mycmdMYSQLAD.Parameters.AddWithValue("@fimhe01", funcionarios.fimhe01);
                    mycmdMYSQLAD.Parameters.AddWithValue("@he02", funcionarios.he02);
                    mycmdMYSQLAD.Parameters.AddWithValue("@iniciohe02", funcionarios.iniciohe02);
                    mycmdMYSQLAD.Parameters.AddWithValue("@fimhe02", funcionarios.fimhe02);
                    mycmdMYSQLAD.Parameters.AddWithValue("@he03", funcionarios.he03);
                    mycmdMYSQLAD.Parameters.AddWithValue("@iniciohe03", funcionarios.iniciohe03);
                    mycmdMYSQLAD.Parameters.AddWithValue("@fimhe03", funcionarios.fimhe03);
                    mycmdMYSQLAD.Parameters.AddWithValue("@he04", funcionarios.he04);
                    mycmdMYSQLAD.Parameters.AddWithValue("@iniciohe04", funcionarios.iniciohe04);
                    mycmdMYSQLAD.Parameters.AddWithValue("@fimhe04", funcionarios.fimhe04);
                    mycmdMYSQLAD.Parameters.AddWithValue("@percentual01", funcionarios.percentual01);
                    mycmdMYSQLAD.Parameters.AddWithValue("@percentual02", funcionarios.percentual02);
                    mycmdMYSQLAD.Parameters.AddWithValue("@percentual03", funcionarios.percentual03);
                    mycmdMYSQLAD.Parameters.AddWithValue("@percentual04", funcionarios.percentual04);
                    mycmdMYSQLAD.Parameters.AddWithValue("@codexterno", funcionarios.codexterno);
                    mycmdMYSQLAD.Parameters.AddWithValue("@afastado", funcionarios.afastado);
                    mycmdMYSQLAD.Parameters.AddWithValue("@dataafastado", funcionarios.dataafastado);
                    mycmdMYSQLAD.Parameters.AddWithValue("@motivoafastado", funcionarios.motivoafastado);
                    mycmdMYSQLAD.Parameters.AddWithValue("@codempresa", funcionarios.codempresa);
                    mycmdMYSQLAD.Parameters.AddWithValue("@cargahoraria", funcionarios.cargahoraria);
                    mycmdMYSQLAD.Parameters.AddWithValue("@preassinalado", funcionarios.preassinalado);
                    mycmdMYSQLAD.Parameters.AddWithValue("@vale", funcionarios.vale);
                    mycmdMYSQLAD.Parameters.AddWithValue("@folga", funcionarios.folga);
                    mycmdMYSQLAD.Parameters.AddWithValue("@periculosidade", funcionarios.periculosidade);
                    mycmdMYSQLAD.Parameters.AddWithValue("@insalubridade", funcionarios.insalubridade);
                    mycmdMYSQLAD.Parameters.AddWithValue("@tiposalario", funcionarios.tiposalario);
                    mycmdMYSQLAD.Parameters.AddWithValue("@jornada", funcionarios.jornada);
                    mycmdMYSQLAD.Parameters.AddWithValue("@obs", funcionarios.obs);
                    mycmdMYSQLAD.Parameters.AddWithValue("@impressaodigital", funcionarios.impressaodigital);

                    // Open, execute and close run in this order. ExecuteNonQuery's count of
                    // changed rows is ignored, so a codigo that matches no row still returns true.
                    cnMYAD.Open();
                    mycmdMYSQLAD.ExecuteNonQuery();
                    cnMYAD.Close();
                }
                else
                {
                    // The SQL Server branch binds the same names, so the two engines receive
                    // identical values.
                    sqlcmdSQLAD.CommandText = strInstrucao;
                    sqlcmdSQLAD.Connection = cnSQLAD;

                    sqlcmdSQLAD.Parameters.AddWithValue("@codigo", funcionarios.codigo);
                    sqlcmdSQLAD.Parameters.AddWithValue("@datacadastro", funcionarios.datacadastro);
                    sqlcmdSQLAD.Parameters.AddWithValue("@barras", funcionarios.barras);
                    sqlcmdSQLAD.Parameters.AddWithValue("@nome", funcionarios.nome);
                    sqlcmdSQLAD.Parameters.AddWithValue("@cpf", funcionarios.cpf);
                    sqlcmdSQLAD.Parameters.AddWithValue("@rg", funcionarios.rg);
                    sqlcmdSQLAD.Parameters.AddWithValue("@cargo", funcionarios.cargo);
                    sqlcmdSQLAD.Parameters.AddWithValue("@setor", funcionarios.setor);
                    sqlcmdSQLAD.Parameters.AddWithValue("@nascimento", funcionarios.nascimento);
                    sqlcmdSQLAD.Parameters.AddWithValue("@ctps", funcionarios.ctps);
                    sqlcmdSQLAD.Parameters.AddWithValue("@ativo", funcionarios.ativo);
                    sqlcmdSQLAD.Parameters.AddWithValue("@cep", funcionarios.cep);
                    sqlcmdSQLAD.Parameters.AddWithValue("@estado", funcionarios.estado);
                    sqlcmdSQLAD.Parameters.AddWithValue("@logradouro", funcionarios.logradouro);
                    sqlcmdSQLAD.Parameters.AddWithValue("@numero", funcionarios.numero);
                    sqlcmdSQLAD.Parameters.AddWithValue("@complemento", funcionarios.complemento);
                    sqlcmdSQLAD.Parameters.AddWithValue("@bairro", funcionarios.bairro);
                    sqlcmdSQLAD.Parameters.AddWithValue("@municipio", funcionarios.municipio);
                    sqlcmdSQLAD.Parameters.AddWithValue("@codmunicipio", funcionarios.codmunicipio);
                    sqlcmdSQLAD.Parameters.AddWithValue("@banco", funcionarios.banco);
                    sqlcmdSQLAD.Parameters.AddWithValue("@codigobanco", funcionarios.codigobanco);
                    sqlcmdSQLAD.Parameters.AddWithValue("@agencia", funcionarios.agencia);
                    sqlcmdSQLAD.Parameters.AddWithValue("@conta", funcionarios.conta);
                    sqlcmdSQLAD.Parameters.AddWithValue("@operacao", funcionarios.operacao);
                    sqlcmdSQLAD.Parameters.AddWithValue("@salario", funcionarios.salario);
                    sqlcmdSQLAD.Parameters.AddWithValue("@demitido", funcionarios.demitido);
                    sqlcmdSQLAD.Parameters.AddWithValue("@datademitido", funcionarios.datademitido);
                    sqlcmdSQLAD.Parameters.AddWithValue("@PIS", funcionarios.PIS);
                    sqlcmdSQLAD.Parameters.AddWithValue("@PASEP", funcionarios.PASEP);
                    sqlcmdSQLAD.Parameters.AddWithValue("@conjuge", funcionarios.conjuge);
                    sqlcmdSQLAD.Parameters.AddWithValue("@nascimento2", funcionarios.nascimento2);
                    sqlcmdSQLAD.Parameters.AddWithValue("@filhos", funcionarios.filhos);
                    sqlcmdSQLAD.Parameters.AddWithValue("@nomefilho", funcionarios.nomefilho);
                    sqlcmdSQLAD.Parameters.AddWithValue("@telefone", funcionarios.telefone);
                    sqlcmdSQLAD.Parameters.AddWithValue("@celular", funcionarios.celular);
                    sqlcmdSQLAD.Parameters.AddWithValue("@email", funcionarios.email);
                    sqlcmdSQLAD.Parameters.AddWithValue("@email2", funcionarios.email2);
                    sqlcmdSQLAD.Parameters.AddWithValue("@he01", funcionarios.he01);
                    sqlcmdSQLAD.Parameters.AddWithValue("@iniciohe01", funcionarios.iniciohe01);
                    sqlcmdSQLAD.Parameters.AddWithValue("@fimhe01", funcionarios.fimhe01);
                    sqlcmdSQLAD.Parameters.AddWithValue("@he02", funcionarios.he02);
                    sqlcmdSQLAD.Parameters.AddWithValue("@iniciohe02", funcionarios.iniciohe02);
                    sqlcmdSQLAD.Parameters.AddWithValue("@fimhe02", funcionarios.fimhe02);
                    sqlcmdSQLAD.Parameters.AddWithValue("@he03", funcionarios.he03);
                    sqlcmdSQLAD.Parameters.AddWithValue("@iniciohe03", funcionarios.iniciohe03);
                    sqlcmdSQLAD.Parameters.AddWithValue("@fimhe03", funcionarios.fimhe03);
                    sqlcmdSQLAD.Parameters.AddWithValue("@he04", funcionarios.he04);
                    sqlcmdSQLAD.Parameters.AddWithValue("@iniciohe04", funcionarios.iniciohe04);
                    sqlcmdSQLAD.Parameters.AddWithValue("@fimhe04", funcionarios.fimhe04);
                    sqlcmdSQLAD.Parameters.AddWithValue("@percentual01", funcionarios.percentual01);
                    sqlcmdSQLAD.Parameters.AddWithValue("@percentual02", funcionarios.percentual02);
                    sqlcmdSQLAD.Parameters.AddWithValue("@percentual03", funcionarios.percentual03);
                    sqlcmdSQLAD.Parameters.AddWithValue("@percentual04", funcionarios.percentual04);
                    sqlcmdSQLAD.Parameters.AddWithValue("@codexterno", funcionarios.codexterno);
                    sqlcmdSQLAD.Parameters.AddWithValue("@afastado", funcionarios.afastado);
                    sqlcmdSQLAD.Parameters.AddWithValue("@dataafastado", funcionarios.dataafastado);
                    sqlcmdSQLAD.Parameters.AddWithValue("@motivoafastado", funcionarios.motivoafastado);
                    sqlcmdSQLAD.Parameters.AddWithValue("@codempresa", funcionarios.codempresa);
                    sqlcmdSQLAD.Parameters.AddWithValue("@cargahoraria", funcionarios.cargahoraria);
                    sqlcmdSQLAD.Parameters.AddWithValue("@preassinalado", funcionarios.preassinalado);
                    sqlcmdSQLAD.Parameters.AddWithValue("@vale", funcionarios.vale);
                    sqlcmdSQLAD.Parameters.AddWithValue("@folga", funcionarios.folga);
                    sqlcmdSQLAD.Parameters.AddWithValue("@periculosidade", funcionarios.periculosidade);
                    sqlcmdSQLAD.Parameters.AddWithValue("@insalubridade", funcionarios.insalubridade);
                    sqlcmdSQLAD.Parameters.AddWithValue("@tiposalario", funcionarios.tiposalario);
                    sqlcmdSQLAD.Parameters.AddWithValue("@jornada", funcionarios.jornada);
                    sqlcmdSQLAD.Parameters.AddWithValue("@obs", funcionarios.obs);
                    sqlcmdSQLAD.Parameters.AddWithValue("@impressaodigital", funcionarios.impressaodigital);

                    // The connection is opened only after all parameters are in place and closed
                    // once the statement returns.
                    cnSQLAD.Open();
                    sqlcmdSQLAD.ExecuteNonQuery();
                    cnSQLAD.Close();
                }

                // true only says that no exception occurred.
                return true;

            }
            catch (Exception ex)
            {
                // The message is read but not returned, so callers learn only false.
                string a = ex.Message;
                return false;
            }
        }


        //ALTERA CODIGO DA CARGA HORARIA
        //ALTERA CODIGO DA CARGA HORARIA
        public bool AlteraCargaHorariaFuncionario(int codigofuncionario, int cargahoraria, int tipobase, string strconexao)
        {
            // The statement lives in a local variable, so this method leaves the shared
            // strInstrucao field untouched. It sets only cargahoraria for the row whose codigo
            // matches.
            string strinstrucao = "UPDATE funcionarios SET cargahoraria = @cargahoraria  Where codigo = @codigo";

            //***************************************
            //SE O CADASTRO FOR LOCAL
            //***************************************
            if (!App.Globais.Premium)
            {
                // When App.Globais.Premium is false the change is made in the local store, and
                // that call's bool is returned without contacting the server.
                return FuncoesDataBaseOffline.Atualizar_CargaHoraria_Funcionario_OFFLINE(codigofuncionario, cargahoraria, App.Globais.ConexaoClienteCNPJ);
            }


            //***************************************
            //SE O CADASTRO VIER DO SERVIDOR
            //***************************************


            SqlConnection cnSQLAD = new SqlConnection(strconexao);
            // Both commands start with the final text here, because the local statement is ready
            // before they are built.
            SqlCommand sqlcmdSQLAD = new SqlCommand(strinstrucao, cnSQLAD);

            MySqlConnection cnMYAD = new MySqlConnection(strconexao);
            MySqlCommand mycmdMYSQLAD = new MySqlCommand(strinstrucao, cnMYAD);




            // The int schedule code passes through the model, whose cargahoraria is text. For
            // example, 8 becomes "8" before binding, so the parameter is sent as a string.
            Models.ItemFuncionarios fun = new Models.ItemFuncionarios
            {
                codigo = codigofuncionario,
                cargahoraria = cargahoraria.ToString()
            };

            // Any exception from opening or executing becomes false.
            try
            {

                // tipobase 2 sends the update to MySQL; any other value sends it to SQL Server.
                if (tipobase == 2)
                {
                    mycmdMYSQLAD.CommandText = strinstrucao;
                    mycmdMYSQLAD.Connection = cnMYAD;

                    // @codigo selects the row and @cargahoraria carries the new code as text.
                    mycmdMYSQLAD.Parameters.AddWithValue("@codigo", fun.codigo);
                    mycmdMYSQLAD.Parameters.AddWithValue("@cargahoraria", fun.cargahoraria);

                    // The connection is open only for the single ExecuteNonQuery.
                    cnMYAD.Open();
                    mycmdMYSQLAD.ExecuteNonQuery();
                    cnMYAD.Close();
                }
                else
                {
                    // The same two parameters are bound on the SQL Server command.
                    sqlcmdSQLAD.CommandText = strinstrucao;
                    sqlcmdSQLAD.Connection = cnSQLAD;

                    sqlcmdSQLAD.Parameters.AddWithValue("@codigo", fun.codigo);
                    sqlcmdSQLAD.Parameters.AddWithValue("@cargahoraria", fun.cargahoraria);

                    // Opened, executed and closed in the same order as the MySQL branch.
                    cnSQLAD.Open();
                    sqlcmdSQLAD.ExecuteNonQuery();
                    cnSQLAD.Close();

                }

                // true means the UPDATE ran without an exception, even when no row had that
                // codigo.
                return true;

            }
            catch (Exception ex)
            {
                // The message is captured but not returned, so a failure is seen only as false.
                string a = ex.Message;
                return false;
            }
        }

        //ALTERA IMPRESSÃO DIGITAL FUNCIONARIOS
        //ALTERA IMPRESSÃO DIGITAL FUNCIONARIOS
        public string AlteraimpressaoDigitalFuncionario(int codigofuncionario, string impressaodigital, int tipobase, string strconexao)
        {
            // This method does not consult App.Globais.Premium, so it always writes to the server
            // named by strconexao. It returns "1" on success, or a shortened message starting with
            // "ERRO:".
            SqlConnection cnSQLAD = new SqlConnection(strconexao);
            SqlCommand sqlcmdSQLAD = new SqlCommand(strInstrucao, cnSQLAD);

            MySqlConnection cnMYAD = new MySqlConnection(strconexao);
            MySqlCommand mycmdMYSQLAD = new MySqlCommand(strInstrucao, cnMYAD);

            // The model object only carries the two arguments into the parameter calls below.
            Models.ItemFuncionarios fun = new Models.ItemFuncionarios
            {
                codigo = codigofuncionario,
                impressaodigital = impressaodigital
            };

            // Assigning the statement, binding and executing all sit in this try, so any failure
            // becomes the "ERRO:" text.
            try
            {
                // Only impressaodigital changes. codigo selects the row, and the rest of the
                // record is left as it was.
                strInstrucao = "UPDATE funcionarios SET impressaodigital = @impressaodigital  Where codigo = @codigo";

                // tipobase 2 selects MySQL; other values select SQL Server.
                if (tipobase == 2)
                {
                    mycmdMYSQLAD.CommandText = strInstrucao;
                    mycmdMYSQLAD.Connection = cnMYAD;

                    // The fingerprint text is bound as a parameter, so its characters are stored
                    // as data whatever they contain.
                    mycmdMYSQLAD.Parameters.AddWithValue("@codigo", fun.codigo);
                    mycmdMYSQLAD.Parameters.AddWithValue("@impressaodigital", fun.impressaodigital);

                    // The connection stays open only while the update runs.
                    cnMYAD.Open();
                    mycmdMYSQLAD.ExecuteNonQuery();
                    cnMYAD.Close();
                }
                else
                {
                    // The SQL Server branch copies the same statement from strInstrucao.
                    sqlcmdSQLAD.CommandText = strInstrucao;
                    sqlcmdSQLAD.Connection = cnSQLAD;

                    sqlcmdSQLAD.Parameters.AddWithValue("@codigo", fun.codigo);
                    sqlcmdSQLAD.Parameters.AddWithValue("@impressaodigital", fun.impressaodigital);

                    // Open, execute and close, as in the MySQL branch.
                    cnSQLAD.Open();
                    sqlcmdSQLAD.ExecuteNonQuery();
                    cnSQLAD.Close();

                }

                // "1" reports that the statement ran; it does not say whether a row with that
                // codigo existed.
                return "1";

            }
            catch (Exception ex)
            {
                string a = ex.Message;
                // Uses the same cut as AtualizarFuncionarios: a message longer than 101 characters
                // is reduced to its first 100.
                return "ERRO: Atualizando Impressão Digital Funcionário: " + (a.Length > 101 ? a.Substring(0, 100) : a);
            }
        }


        //CONSULTA FUNCIONARIO
        //CONSULTA FUNCIONARIO
        public DataTable Consultarfuncionarios(int tipobase, string strConexao)
        {
            // Returns a table holding only the codigo and nome columns of every employee, active
            // or not, in whatever order the server delivers. Returns null when anything fails.
            SqlConnection cnSQL = new SqlConnection(strConexao);
            SqlCommand sqlcmdSQL = new SqlCommand(strInstrucao, cnSQL);

            MySqlConnection cnMY = new MySqlConnection(strConexao);
            MySqlCommand mycmdMYSQL = new MySqlCommand(strInstrucao, cnMY);

            // The adapter fills this DataSet with a single result table, which is read below as
            // Tables[0].
            DataSet ds = new DataSet();

            try
            {
                // No WHERE and no ORDER BY, so inactive employees are included and the order is
                // unspecified.
                strInstrucao = "SELECT codigo, nome FROM funcionarios";

                if (tipobase == 2)
                {
                    mycmdMYSQL.CommandText = strInstrucao;
                    mycmdMYSQL.Connection = cnMY;

                    // The connection is opened before Fill. A data adapter leaves open a
                    // connection it finds open, so the explicit Close below is what releases it.
                    cnMY.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(mycmdMYSQL);
                    da.Fill(ds);
                    // The first and only table of the DataSet holds the query result.
                    DataTable dt = ds.Tables[0];
                    cnMY.Close();

                    // The DataTable stays usable after the connection closes, because Fill has
                    // already copied every row into memory.
                    return dt;
                }
                else
                {
                    sqlcmdSQL.CommandText = strInstrucao;
                    sqlcmdSQL.Connection = cnSQL;

                    // Same open, fill and close sequence on SQL Server.
                    cnSQL.Open();
                    SqlDataAdapter da = new SqlDataAdapter(sqlcmdSQL);
                    da.Fill(ds);
                    DataTable dt = ds.Tables[0];
                    cnSQL.Close();

                    return dt;
                }

            }
            catch (Exception)
            {

                // Any failure yields null, so callers must check before reading rows.
                return null;
            }
        }

        //EXCLUI FUNCIONARIO
        //EXCLUI FUNCIONARIO
        public bool Excluirfuncionarios(int codigo, int tipobase, string strConexao)
        {
            // Deletes the row whose codigo matches and returns true when the statement ran, or
            // false when any step threw. No App.Globais.Premium check is made here.
            try
            {




                SqlConnection cnSQL = new SqlConnection(strConexao);
                // Here the objects are built inside the try, so an exception while constructing
                // them also ends in false.
                SqlCommand sqlcmdSQL = new SqlCommand(strInstrucao, cnSQL);

                MySqlConnection cnMY = new MySqlConnection(strConexao);
                MySqlCommand mycmdMYSQL = new MySqlCommand(strInstrucao, cnMY);

                // The statement is assigned to the shared field after the commands exist and is
                // copied into CommandText in the chosen branch.
                strInstrucao = "DELETE FROM funcionarios WHERE codigo = @codigo";

                // tipobase 2 deletes through MySQL; other values through SQL Server.
                if (tipobase == 2)
                {

                    mycmdMYSQL.CommandText = strInstrucao;
                    mycmdMYSQL.Connection = cnMY;

                    // codigo is bound as an int parameter, so only the row with exactly that code
                    // is deleted.
                    mycmdMYSQL.Parameters.AddWithValue("@codigo", codigo);

                    // The connection is opened just for the delete and closed right after.
                    cnMY.Open();
                    mycmdMYSQL.ExecuteNonQuery();
                    cnMY.Close();
                }
                else
                {
                    // The SQL Server command receives the same statement and parameter.
                    sqlcmdSQL.CommandText = strInstrucao;
                    sqlcmdSQL.Connection = cnSQL;

                    sqlcmdSQL.Parameters.AddWithValue("@codigo", codigo);

                    cnSQL.Open();
                    // The number of deleted rows returned by ExecuteNonQuery is not examined.
                    sqlcmdSQL.ExecuteNonQuery();
                    cnSQL.Close();
                }
                // true does not mean a row was found. A codigo with no row deletes nothing and
                // still returns true.
                return true;
            }
            catch (Exception)
            {

                // Any exception becomes false, with no message kept.
                return false;
            }

        }


        //EXCLUI TODOS OS FUNCIONARIO
        //EXCLUI TODOS OS FUNCIONARIO
        public void ExcluirTodososfuncionarios(int tipobase, string strConexao)
        {


            // Empties the funcionarios table with an unfiltered DELETE. There is no try block, so
            // a connection or SQL error reaches the caller as an exception instead of a return
            // value.
            SqlConnection cnSQL = new SqlConnection(strConexao);
            SqlCommand sqlcmdSQL = new SqlCommand(strInstrucao, cnSQL);

            MySqlConnection cnMY = new MySqlConnection(strConexao);
            MySqlCommand mycmdMYSQL = new MySqlCommand(strInstrucao, cnMY);

            // No WHERE clause: every employee row of the connected database is removed.
            strInstrucao = "DELETE FROM funcionarios";

            // tipobase 2 runs the delete on MySQL, anything else on SQL Server.
            if (tipobase == 2)
            {

                mycmdMYSQL.CommandText = strInstrucao;
                mycmdMYSQL.Connection = cnMY;

                // The connection is opened only for the statement and closed once it returns.
                cnMY.Open();
                mycmdMYSQL.ExecuteNonQuery();
                cnMY.Close();
            }
            else
            {
                // The SQL Server branch takes the same text from the shared field.
                sqlcmdSQL.CommandText = strInstrucao;
                sqlcmdSQL.Connection = cnSQL;

                // If Open or ExecuteNonQuery throws here, Close is not reached and the exception
                // leaves the method.
                cnSQL.Open();
                sqlcmdSQL.ExecuteNonQuery();
                cnSQL.Close();
            }

        }

        //GRAVAR DADOS USUARIO
        //GRAVAR DADOS USUARIO
        public string Gravarfuncionarios(Models.ItemFuncionarios funcionarios, int tipobase, string strConexao)
        {

            //***********************************
            //SE FOR LOCAL
            //***********************************
            if (!App.Globais.Premium)
            {

                //PEGA ULTIMO CODIGO CADASTRADO DA TABELA
                int i = FuncoesDataBaseOffline.RetornaMaiorCodigo_Funcionario_Local(App.Globais.ConexaoClienteCNPJ);
                // Local path: the next code is one more than the highest existing one. For
                // example, a highest code of 41 gives 42, and a returned 0 gives 1 for the first
                // employee.
                i++;

                // The code is written into the caller's object, so after the call the passed
                // ItemFuncionarios carries the new codigo even if the local write then fails.
                funcionarios.codigo = i;

                // Success returns the new code as text. Failure returns a fixed message that
                // starts with "ERRO " followed by a space, unlike the "ERRO:" prefix of the server
                // path.
                if(FuncoesDataBaseOffline.GravarFuncionarioOFFLINE(funcionarios, App.Globais.ConexaoClienteCNPJ))
                {
                    return i.ToString();
                }
                else
                {
                    return "ERRO BASE LOCAL GRAVAR FUNCIONARIOS";
                }

            }
            //**************************************
            //CASO FOR NUVEM
            //**************************************

            SqlConnection cnSQL = new SqlConnection(strConexao);
            // The commands are created with the previous text of strInstrucao; the INSERT is
            // assigned inside the try.
            SqlCommand sqlcmdSQL = new SqlCommand(strInstrucao, cnSQL);

            MySqlConnection cnMY = new MySqlConnection(strConexao);
            MySqlCommand mycmdMYSQL = new MySqlCommand(strInstrucao, cnMY);

            // Everything from here on, including the follow-up query for the new code on SQL
            // Server, is inside one try. Any failure becomes a message starting with "ERRO:".
            try
            {

                // The INSERT names no columns, so its values must follow the table's column order
                // exactly, starting with codigo. Adding, removing or reordering a table column
                // requires editing this list. The first value is the bare word codigo, not a
                // parameter, followed by a comma and two spaces, and the SQL Server branch relies
                // on that exact text.
                strInstrucao = "INSERT INTO funcionarios VALUES(codigo,  @datacadastro, @barras,  @nome,  @cpf,  @rg,  @cargo,  @setor,  @nascimento, @ctps, @ativo, @cep, @estado, @logradouro, @numero, @complemento, @bairro, @municipio, @codmunicipio, @banco, @codigobanco, @agencia, @conta, @operacao, @salario, @demitido,  @datademitido, @PIS, @PASEP, @conjuge, @nascimento2, @filhos, @nomefilho, @telefone, @celular, @email, @email2 , @he01, @iniciohe01, @fimhe01, @he02, @iniciohe02, @fimhe02, @he03, @iniciohe03, @fimhe03, @he04, @iniciohe04, @fimhe04, @percentual01, @percentual02, @percentual03, @percentual04, @codexterno, @afastado, @dataafastado, @motivoafastado, @codempresa, @cargahoraria, @preassinalado,  @vale,   @folga ,  @periculosidade ,  @insalubridade, @tiposalario, @jornada,  @obs, @impressaodigital)";

                // tipobase 2 inserts through MySQL and reads the new code from the command; other
                // values insert through SQL Server and query for it.
                if (tipobase == 2)
                {
                    // MySQL receives the text unchanged, including the bare codigo as the first
                    // value.
                    mycmdMYSQL.CommandText = strInstrucao;
                    mycmdMYSQL.Connection = cnMY;

                    // No @codigo is bound, because the new code does not come from the model.
                    mycmdMYSQL.Parameters.AddWithValue("@datacadastro", funcionarios.datacadastro);
                    mycmdMYSQL.Parameters.AddWithValue("@barras", funcionarios.barras);
                    mycmdMYSQL.Parameters.AddWithValue("@nome", funcionarios.nome);
                    mycmdMYSQL.Parameters.AddWithValue("@cpf", funcionarios.cpf);
                    mycmdMYSQL.Parameters.AddWithValue("@rg", funcionarios.rg);
                    mycmdMYSQL.Parameters.AddWithValue("@cargo", funcionarios.cargo);
                    mycmdMYSQL.Parameters.AddWithValue("@setor", funcionarios.setor);
                    mycmdMYSQL.Parameters.AddWithValue("@nascimento", funcionarios.nascimento);
                    mycmdMYSQL.Parameters.AddWithValue("@ctps", funcionarios.ctps);
                    mycmdMYSQL.Parameters.AddWithValue("@ativo", funcionarios.ativo);
                    mycmdMYSQL.Parameters.AddWithValue("@cep", funcionarios.cep);
                    mycmdMYSQL.Parameters.AddWithValue("@estado", funcionarios.estado);
                    mycmdMYSQL.Parameters.AddWithValue("@logradouro", funcionarios.logradouro);
                    mycmdMYSQL.Parameters.AddWithValue("@numero", funcionarios.numero);
                    mycmdMYSQL.Parameters.AddWithValue("@complemento", funcionarios.complemento);
                    mycmdMYSQL.Parameters.AddWithValue("@bairro", funcionarios.bairro);
                    mycmdMYSQL.Parameters.AddWithValue("@municipio", funcionarios.municipio);
                    mycmdMYSQL.Parameters.AddWithValue("@codmunicipio", funcionarios.codmunicipio);
                    mycmdMYSQL.Parameters.AddWithValue("@banco", funcionarios.banco);
                    mycmdMYSQL.Parameters.AddWithValue("@codigobanco", funcionarios.codigobanco);
                    mycmdMYSQL.Parameters.AddWithValue("@agencia", funcionarios.agencia);
                    mycmdMYSQL.Parameters.AddWithValue("@conta", funcionarios.conta);
                    mycmdMYSQL.Parameters.AddWithValue("@operacao", funcionarios.operacao);
                    mycmdMYSQL.Parameters.AddWithValue("@salario", funcionarios.salario);
                    mycmdMYSQL.Parameters.AddWithValue("@demitido", funcionarios.demitido);
                    mycmdMYSQL.Parameters.AddWithValue("@datademitido", funcionarios.datademitido);
                    mycmdMYSQL.Parameters.AddWithValue("@PIS", funcionarios.PIS);
                    mycmdMYSQL.Parameters.AddWithValue("@PASEP", funcionarios.PASEP);
                    mycmdMYSQL.Parameters.AddWithValue("@conjuge", funcionarios.conjuge);
                    mycmdMYSQL.Parameters.AddWithValue("@nascimento2", funcionarios.nascimento2);
                    mycmdMYSQL.Parameters.AddWithValue("@filhos", funcionarios.filhos);
                    mycmdMYSQL.Parameters.AddWithValue("@nomefilho", funcionarios.nomefilho);
                    mycmdMYSQL.Parameters.AddWithValue("@telefone", funcionarios.telefone);
                    mycmdMYSQL.Parameters.AddWithValue("@celular", funcionarios.celular);
                    mycmdMYSQL.Parameters.AddWithValue("@email", funcionarios.email);
                    mycmdMYSQL.Parameters.AddWithValue("@email2", funcionarios.email2);
                    mycmdMYSQL.Parameters.AddWithValue("@he01", funcionarios.he01);
                    mycmdMYSQL.Parameters.AddWithValue("@iniciohe01", funcionarios.iniciohe01);
                    mycmdMYSQL.Parameters.AddWithValue("@fimhe01", funcionarios.fimhe01);
                    mycmdMYSQL.Parameters.AddWithValue("@he02", funcionarios.he02);
                    mycmdMYSQL.Parameters.AddWithValue("@iniciohe02", funcionarios.iniciohe02);
                    mycmdMYSQL.Parameters.AddWithValue("@fimhe02", funcionarios.fimhe02);
                    mycmdMYSQL.Parameters.AddWithValue("@he03", funcionarios.he03);
                    mycmdMYSQL.Parameters.AddWithValue("@iniciohe03", funcionarios.iniciohe03);
                    mycmdMYSQL.Parameters.AddWithValue("@fimhe03", funcionarios.fimhe03);
                    mycmdMYSQL.Parameters.AddWithValue("@he04", funcionarios.he04);
                    mycmdMYSQL.Parameters.AddWithValue("@iniciohe04", funcionarios.iniciohe04);
                    mycmdMYSQL.Parameters.AddWithValue("@fimhe04", funcionarios.fimhe04);
                    mycmdMYSQL.Parameters.AddWithValue("@percentual01", funcionarios.percentual01);
                    mycmdMYSQL.Parameters.AddWithValue("@percentual02", funcionarios.percentual02);
                    mycmdMYSQL.Parameters.AddWithValue("@percentual03", funcionarios.percentual03);
                    mycmdMYSQL.Parameters.AddWithValue("@percentual04", funcionarios.percentual04);
                    mycmdMYSQL.Parameters.AddWithValue("@codexterno", funcionarios.codexterno);
                    mycmdMYSQL.Parameters.AddWithValue("@afastado", funcionarios.afastado);
                    mycmdMYSQL.Parameters.AddWithValue("@dataafastado", funcionarios.dataafastado);
                    mycmdMYSQL.Parameters.AddWithValue("@motivoafastado", funcionarios.motivoafastado);
                    mycmdMYSQL.Parameters.AddWithValue("@codempresa", funcionarios.codempresa);
                    mycmdMYSQL.Parameters.AddWithValue("@cargahoraria", funcionarios.cargahoraria);
                    mycmdMYSQL.Parameters.AddWithValue("@preassinalado", funcionarios.preassinalado);
                    mycmdMYSQL.Parameters.AddWithValue("@vale", funcionarios.vale);
                    mycmdMYSQL.Parameters.AddWithValue("@folga", funcionarios.folga);
                    mycmdMYSQL.Parameters.AddWithValue("@periculosidade", funcionarios.periculosidade);
                    mycmdMYSQL.Parameters.AddWithValue("@insalubridade", funcionarios.insalubridade);
                    mycmdMYSQL.Parameters.AddWithValue("@tiposalario", funcionarios.tiposalario);
                    mycmdMYSQL.Parameters.AddWithValue("@jornada", funcionarios.jornada);
                    mycmdMYSQL.Parameters.AddWithValue("@obs", funcionarios.obs);
                    mycmdMYSQL.Parameters.AddWithValue("@impressaodigital", funcionarios.impressaodigital);

                    // The insert runs on a connection opened just for it.
                    cnMY.Open();
                    mycmdMYSQL.ExecuteNonQuery();
                    // LastInsertedId is read from the command after the connection closes. It
                    // holds the identity value MySQL reported for this insert, and it is converted
                    // to int and returned as text.
                    cnMY.Close();

                    //RECUPERA CODIGO CADASTRADO
                    int a = Convert.ToInt32(mycmdMYSQL.LastInsertedId);

                    //RETORNA O CODIGO CADASTRADO
                    return a.ToString();

                }
                else
                {
                    // For SQL Server the literal prefix "VALUES(codigo,  " is replaced with
                    // "VALUES(", which drops the bare codigo so the value list starts at
                    // @datacadastro. Replace needs an exact match, both spaces included. If the
                    // statement's spacing changes, nothing is replaced and the bare codigo stays
                    // in the command.
                    sqlcmdSQL.CommandText = strInstrucao.Replace("VALUES(codigo,  ", "VALUES(");
                    sqlcmdSQL.Connection = cnSQL;

                    // The same parameters as the MySQL branch are bound, again without @codigo.
                    sqlcmdSQL.Parameters.AddWithValue("@datacadastro", funcionarios.datacadastro);
                    sqlcmdSQL.Parameters.AddWithValue("@barras", funcionarios.barras);
                    sqlcmdSQL.Parameters.AddWithValue("@nome", funcionarios.nome);
                    sqlcmdSQL.Parameters.AddWithValue("@cpf", funcionarios.cpf);
                    sqlcmdSQL.Parameters.AddWithValue("@rg", funcionarios.rg);
                    sqlcmdSQL.Parameters.AddWithValue("@cargo", funcionarios.cargo);
                    sqlcmdSQL.Parameters.AddWithValue("@setor", funcionarios.setor);
                    sqlcmdSQL.Parameters.AddWithValue("@nascimento", funcionarios.nascimento);
                    sqlcmdSQL.Parameters.AddWithValue("@ctps", funcionarios.ctps);
                    sqlcmdSQL.Parameters.AddWithValue("@ativo", funcionarios.ativo);
                    sqlcmdSQL.Parameters.AddWithValue("@cep", funcionarios.cep);
                    sqlcmdSQL.Parameters.AddWithValue("@estado", funcionarios.estado);
                    sqlcmdSQL.Parameters.AddWithValue("@logradouro", funcionarios.logradouro);
                    sqlcmdSQL.Parameters.AddWithValue("@numero", funcionarios.numero);
                    sqlcmdSQL.Parameters.AddWithValue("@complemento", funcionarios.complemento);
                    sqlcmdSQL.Parameters.AddWithValue("@bairro", funcionarios.bairro);
                    sqlcmdSQL.Parameters.AddWithValue("@municipio", funcionarios.municipio);
                    sqlcmdSQL.Parameters.AddWithValue("@codmunicipio", funcionarios.codmunicipio);
                    sqlcmdSQL.Parameters.AddWithValue("@banco", funcionarios.banco);
                    sqlcmdSQL.Parameters.AddWithValue("@codigobanco", funcionarios.codigobanco);
                    sqlcmdSQL.Parameters.AddWithValue("@agencia", funcionarios.agencia);
                    sqlcmdSQL.Parameters.AddWithValue("@conta", funcionarios.conta);
                    sqlcmdSQL.Parameters.AddWithValue("@operacao", funcionarios.operacao);
                    sqlcmdSQL.Parameters.AddWithValue("@salario", funcionarios.salario);
                    sqlcmdSQL.Parameters.AddWithValue("@demitido", funcionarios.demitido);
                    sqlcmdSQL.Parameters.AddWithValue("@datademitido", funcionarios.datademitido);
                    sqlcmdSQL.Parameters.AddWithValue("@PIS", funcionarios.PIS);
                    sqlcmdSQL.Parameters.AddWithValue("@PASEP", funcionarios.PASEP);
                    sqlcmdSQL.Parameters.AddWithValue("@conjuge", funcionarios.conjuge);
                    sqlcmdSQL.Parameters.AddWithValue("@nascimento2", funcionarios.nascimento2);
                    sqlcmdSQL.Parameters.AddWithValue("@filhos", funcionarios.filhos);
                    sqlcmdSQL.Parameters.AddWithValue("@nomefilho", funcionarios.nomefilho);
                    sqlcmdSQL.Parameters.AddWithValue("@telefone", funcionarios.telefone);
                    sqlcmdSQL.Parameters.AddWithValue("@celular", funcionarios.celular);
                    sqlcmdSQL.Parameters.AddWithValue("@email", funcionarios.email);
                    sqlcmdSQL.Parameters.AddWithValue("@email2", funcionarios.email2);
                    sqlcmdSQL.Parameters.AddWithValue("@he01", funcionarios.he01);
                    sqlcmdSQL.Parameters.AddWithValue("@iniciohe01", funcionarios.iniciohe01);
                    sqlcmdSQL.Parameters.AddWithValue("@fimhe01", funcionarios.fimhe01);
                    sqlcmdSQL.Parameters.AddWithValue("@he02", funcionarios.he02);
                    sqlcmdSQL.Parameters.AddWithValue("@iniciohe02", funcionarios.iniciohe02);
                    sqlcmdSQL.Parameters.AddWithValue("@fimhe02", funcionarios.fimhe02);
                    sqlcmdSQL.Parameters.AddWithValue("@he03", funcionarios.he03);
                    sqlcmdSQL.Parameters.AddWithValue("@iniciohe03", funcionarios.iniciohe03);
                    sqlcmdSQL.Parameters.AddWithValue("@fimhe03", funcionarios.fimhe03);
                    sqlcmdSQL.Parameters.AddWithValue("@he04", funcionarios.he04);
                    sqlcmdSQL.Parameters.AddWithValue("@iniciohe04", funcionarios.iniciohe04);
                    sqlcmdSQL.Parameters.AddWithValue("@fimhe04", funcionarios.fimhe04);
                    sqlcmdSQL.Parameters.AddWithValue("@percentual01", funcionarios.percentual01);
                    sqlcmdSQL.Parameters.AddWithValue("@percentual02", funcionarios.percentual02);
                    sqlcmdSQL.Parameters.AddWithValue("@percentual03", funcionarios.percentual03);
                    sqlcmdSQL.Parameters.AddWithValue("@percentual04", funcionarios.percentual04);
                    sqlcmdSQL.Parameters.AddWithValue("@codexterno", funcionarios.codexterno);
                    sqlcmdSQL.Parameters.AddWithValue("@afastado", funcionarios.afastado);
                    sqlcmdSQL.Parameters.AddWithValue("@dataafastado", funcionarios.dataafastado);
                    sqlcmdSQL.Parameters.AddWithValue("@motivoafastado", funcionarios.motivoafastado);
                    sqlcmdSQL.Parameters.AddWithValue("@codempresa", funcionarios.codempresa);
                    sqlcmdSQL.Parameters.AddWithValue("@cargahoraria", funcionarios.cargahoraria);
                    sqlcmdSQL.Parameters.AddWithValue("@preassinalado", funcionarios.preassinalado);
                    sqlcmdSQL.Parameters.AddWithValue("@vale", funcionarios.vale);
                    sqlcmdSQL.Parameters.AddWithValue("@folga", funcionarios.folga);
                    sqlcmdSQL.Parameters.AddWithValue("@periculosidade", funcionarios.periculosidade);
                    sqlcmdSQL.Parameters.AddWithValue("@insalubridade", funcionarios.insalubridade);
                    sqlcmdSQL.Parameters.AddWithValue("@tiposalario", funcionarios.tiposalario);
                    sqlcmdSQL.Parameters.AddWithValue("@jornada", funcionarios.jornada);
                    sqlcmdSQL.Parameters.AddWithValue("@obs", funcionarios.obs);
                    sqlcmdSQL.Parameters.AddWithValue("@impressaodigital", funcionarios.impressaodigital);

                    // The connection is opened for the insert alone and closed before the code is
                    // looked up.
                    cnSQL.Open();
                    sqlcmdSQL.ExecuteNonQuery();
                    // The new code is then read by RetornaUltimoIDCadastrado, which opens its own
                    // connection and returns the highest codigo at that moment. The caller
                    // receives that number as text, for example "58".
                    cnSQL.Close();


                    //RECUPERA CODIGO CADASTRADO
                    int a = RetornaUltimoIDCadastrado(tipobase, strConexao);

                    //RETORNA O CODIGO CADASTRADO
                    return a.ToString();

                }





            }
            catch (Exception ex)
            {
                // The shortened message follows the same rule: it is cut to 100 characters only
                // when longer than 101. Callers can recognise a failure by the leading "ERRO:".
                return "ERRO: Não foi possível SALVAR o Funcionário! " + (ex.Message.Length > 101 ? ex.Message.Substring(0, 100) : ex.Message);
            }



        }

        //RETORNA ULTIMO CODIGO CADASTRADO
        //RETORNA ULTIMO CODIGO CADASTRADO
        public int RetornaUltimoIDCadastrado(int tipobase, string strConexao)
        {
            // Returns the highest codigo in the table; Gravarfuncionarios uses it as the code of
            // the row it just inserted on SQL Server. The statement is local, so strInstrucao is
            // untouched. There is no try, so errors reach the caller.
            string strInstrucaoSQL = "SELECT MAX(codigo) FROM funcionarios ";

            SqlConnection cnSQLRetUlt = new SqlConnection(strConexao);
            SqlCommand sqlcmdSQLRetUlt = new SqlCommand(strInstrucaoSQL, cnSQLRetUlt);

            MySqlConnection cnMYRetUlt = new MySqlConnection(strConexao);
            MySqlCommand mycmdMYSUILRetUlt = new MySqlCommand(strInstrucaoSQL, cnMYRetUlt);

            // Fill puts the single-column result into this DataSet.
            DataSet ds = new DataSet();

            // tipobase 2 queries MySQL; other values query SQL Server.
            if (tipobase == 2)
            {
                mycmdMYSUILRetUlt.CommandText = strInstrucaoSQL;
                mycmdMYSUILRetUlt.Connection = cnMYRetUlt;

                // The connection is opened before Fill and closed right after the rows are copied.
                cnMYRetUlt.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(mycmdMYSUILRetUlt);
                da.Fill(ds);
                DataTable dt = ds.Tables[0];
                cnMYRetUlt.Close();

                // MAX returns exactly one row, so the first pass through this loop returns. On an
                // empty table MAX gives NULL, whose text is empty, and Convert.ToInt32 on ""
                // throws FormatException.
                foreach (DataRow registro in dt.Rows)
                {

                    return Convert.ToInt32(registro[0].ToString());
                }
            }
            else
            {
                // The SQL Server branch uses the same local statement.
                sqlcmdSQLRetUlt.CommandText = strInstrucaoSQL;
                sqlcmdSQLRetUlt.Connection = cnSQLRetUlt;

                cnSQLRetUlt.Open();
                SqlDataAdapter da = new SqlDataAdapter(sqlcmdSQLRetUlt);
                da.Fill(ds);
                DataTable dt = ds.Tables[0];
                cnSQLRetUlt.Close();

                // As above, the first row's value is parsed and returned immediately.
                foreach (DataRow registro in dt.Rows)
                {

                    return Convert.ToInt32(registro[0].ToString());
                }
            }


            // Reached only when the result has no rows at all.
            return 0;

        }

        //CONSULTA PELA CPF IGUAIS
        //CONSULTA PELA CPF IGUAIS
        public int Verificaquantoscpfscadastrados(string  cpffuncionario, int tipobase, string strConexao)
        {

            // Counts rows whose cpf equals the given text exactly, so formatting matters:
            // "111.222.333-44" and "11122233344" are different values here. Returns 0 both when no
            // row matches and when anything throws.
            DataSet ds = new DataSet();


            SqlConnection cnSQL = new SqlConnection(strConexao);
            // The commands start with the previous statement; the SELECT is assigned inside the
            // try.
            SqlCommand sqlcmdSQL = new SqlCommand(strInstrucao, cnSQL);

            MySqlConnection cnMY = new MySqlConnection(strConexao);
            MySqlCommand mycmdMYSQL = new MySqlCommand(strInstrucao, cnMY);

            try
            {
                // Only codigo is selected, since the method needs just the number of rows.
                strInstrucao = "SELECT codigo FROM funcionarios where cpf = @cpf";

                if (tipobase == 2)
                {
                    mycmdMYSQL.CommandText = strInstrucao;
                    mycmdMYSQL.Connection = cnMY;
                    // A null cpf is bound as the empty string, so it counts rows whose cpf is
                    // empty, not rows where it is NULL.
                    mycmdMYSQL.Parameters.AddWithValue("@cpf", cpffuncionario ?? "");

                    // The connection is opened before Fill and closed once the rows are in memory.
                    cnMY.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(mycmdMYSQL);
                    da.Fill(ds);
                    DataTable dt = ds.Tables[0];
                    cnMY.Close();

                    // Every matching row is loaded only to be counted; two employees sharing a cpf
                    // give 2.
                    return dt.Rows.Count;
                }
                else
                {
                    sqlcmdSQL.CommandText = strInstrucao;
                    sqlcmdSQL.Connection = cnSQL;
                    // The SQL Server branch binds the same null-guarded value.
                    sqlcmdSQL.Parameters.AddWithValue("@cpf", cpffuncionario ?? "");

                    cnSQL.Open();
                    SqlDataAdapter da = new SqlDataAdapter(sqlcmdSQL);
                    da.Fill(ds);
                    DataTable dt = ds.Tables[0];
                    cnSQL.Close();

                    // Same count on SQL Server.
                    return dt.Rows.Count;
                }


            }
            catch (Exception)
            {

                // A failure also returns 0, the same value as no match.
                return 0;
            }
        }

        //CONSULTA SE EXISTE CADASTRO PELO CODIGO
        //CONSULTA SE EXISTE CADASTRO PELO CODIGO
        public string Verificasecodigofuncionariosexiste(string codigofuncionarios, int tipobase, string strConexao)
        {
            // Answers as text: "1" when a row with that codigo exists, "0" when none does, or
            // "ERRO: " plus a shortened message when the query fails.
            DataSet ds = new DataSet();



            SqlConnection cnSQL = new SqlConnection(strConexao);
            SqlCommand sqlcmdSQL = new SqlCommand(strInstrucao, cnSQL);

            MySqlConnection cnMY = new MySqlConnection(strConexao);
            MySqlCommand mycmdMYSQL = new MySqlCommand(strInstrucao, cnMY);

            try
            {
                // SELECT * loads the whole row, although only whether any row came back is used.
                strInstrucao = "SELECT * FROM funcionarios where codigo = @codigo";

                if (tipobase == 2)
                {
                    mycmdMYSQL.CommandText = strInstrucao;
                    mycmdMYSQL.Connection = cnMY;
                    // The code arrives as a string and is bound as text, with null turned into "".
                    // The server compares that value with the codigo column.
                    mycmdMYSQL.Parameters.AddWithValue("@codigo", codigofuncionarios ?? "");

                    // The connection is open only while the adapter fills the DataSet.
                    cnMY.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(mycmdMYSQL);
                    da.Fill(ds);
                    DataTable dt = ds.Tables[0];
                    cnMY.Close();

                    // Any number of matching rows above zero gives "1".
                    if (dt.Rows.Count == 0)
                    {
                        return "0";
                    }
                    else
                    {
                        return "1";
                    }
                }
                else
                {
                    sqlcmdSQL.CommandText = strInstrucao;
                    sqlcmdSQL.Connection = cnSQL;
                    // Same binding on SQL Server.
                    sqlcmdSQL.Parameters.AddWithValue("@codigo", codigofuncionarios ?? "");

                    cnSQL.Open();
                    SqlDataAdapter da = new SqlDataAdapter(sqlcmdSQL);
                    da.Fill(ds);
                    DataTable dt = ds.Tables[0];
                    cnSQL.Close();

                    // The same zero-or-more test decides the answer on SQL Server.
                    if (dt.Rows.Count == 0)
                    {
                        return "0";
                    }
                    else
                    {
                        return "1";
                    }
                }


            }
            catch (Exception ex)
            {
                    string nn = ex.Message;
                    // The message is cut to 100 characters only when longer than 101, as in the
                    // other methods.
                    return "ERRO: "+ (nn.Length > 101 ? nn.Substring(0, 100) : nn);
            }
        }

        //RETORNA DADOS DE UM FUNCIONARIO
        //RETORNA DADOS DE UM FUNCIONARIO
        internal List<Models.ItemFuncionarios>  RetornaDadosFuncionarios(int codigofuncionario, string stringbusca, string barras, string setor, bool somenteativos, int codigoempresa, int tipobase, string strConexao)
        {


            // Builds a list of ItemFuncionarios from at most one search criterion plus an optional
            // active filter, and returns null on any failure.
            try
            {
                //Caso seja local
                if (!App.Globais.Premium)
                {
                    // The local store is queried with the code, the search text and the company
                    // code; barras is not forwarded there. When codigo is 0 and setor is not
                    // blank, the local list is narrowed to employees whose setor equals it
                    // exactly, and a null local result is returned as null.
                    var locais = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(codigofuncionario, stringbusca, "", codigoempresa, false, App.Globais.ConexaoClienteCNPJ);
                    // a busca por setor (férias/justificativas coletivas) também filtra a base local
                    return locais != null && codigofuncionario == 0 && setor != null && setor.Trim() != "" ? locais.FindAll(f => f.setor == setor) : locais;
                }

                //***********************
                //Caso seja Nuvem
                //***********************

                string strinstrucao = "SELECT * FROM funcionarios ";

                // The criteria exclude each other and are checked in this order: codigo,
                // codempresa, barras, setor, search text. The first one that applies decides the
                // WHERE clause and the rest are ignored. Example: codigo 0, codigoempresa 3 and
                // barras "123" give WHERE codempresa = '3'.
                if (codigofuncionario > 0)
                {
                    // The integer goes into the text as a quoted literal, for example WHERE codigo
                    // = '15'.
                    strinstrucao = strinstrucao + " WHERE codigo = '" + codigofuncionario + "'";
                }
                else if (codigoempresa > 0)
                {
                    // The company code is written the same way, for example WHERE codempresa =
                    // '3'.
                    strinstrucao = strinstrucao + " WHERE codempresa = '" + codigoempresa + "'";
                }
                else if (barras.Trim() != "")
                {
                    // barras must not be null when this test is reached, because Trim on null
                    // throws and the catch then returns null.
                    strinstrucao = strinstrucao + " WHERE barras = @barras";
                }
                else if (setor.Trim() != "")
                {
                    // The same rule holds for setor, which is tested only when codigo, company and
                    // barras did not apply.
                    strinstrucao = strinstrucao + " WHERE setor = @setor";
                }
                else if (stringbusca != null && stringbusca.Trim() != "")
                {
                    // The search text is matched with LIKE against nome, municipio, bairro, PIS
                    // and CPF. The OR group is wrapped in parentheses so that a following AND on
                    // ativo applies to all of it.
                    if (strinstrucao.IndexOf("WHERE") > 0 && !FuncoesXm.IsNumeric(stringbusca))
                    {
                        strinstrucao = strinstrucao + " AND (nome LIKE @stringbusca";
                    }
                    else
                    {
                        strinstrucao = strinstrucao + " WHERE (nome LIKE @stringbusca";
                    }

                    // Each further column is joined with OR inside the open parenthesis.
                    strinstrucao = strinstrucao + " OR municipio LIKE @stringbusca";
                    strinstrucao = strinstrucao + " OR bairro LIKE @stringbusca";
                    strinstrucao = strinstrucao + " OR PIS LIKE @stringbusca";
                    // This closing parenthesis ends the OR group opened above.
                    strinstrucao = strinstrucao + " OR CPF LIKE @stringbusca)";


                }



                // The active filter is joined with AND when a WHERE was already written, and
                // starts one otherwise. IndexOf finds WHERE past position 0 because the text
                // begins with SELECT. Any ativo value other than '0' counts as active.
                if (somenteativos)
                {
                    if (strinstrucao.IndexOf("WHERE") > 0)
                    {
                        strinstrucao = strinstrucao + " AND ativo <> '0'";
                    }
                    else
                    {
                        strinstrucao = strinstrucao + " WHERE ativo <> '0'";
                    }
                }

                // Ordering by name is added only when no single code was asked for. It has to be
                // the last clause, after any WHERE.
                if (codigofuncionario == 0)
                {
                    strinstrucao = strinstrucao + " ORDER BY nome";
                }




                // The connections are built once the text is final, from the local strinstrucao
                // rather than the shared field.
                SqlConnection cnSQL = new SqlConnection(strConexao);
                SqlCommand sqlcmdSQL = new SqlCommand(strinstrucao, cnSQL);

                MySqlConnection cnMY = new MySqlConnection(strConexao);
                MySqlCommand mycmdMYSQL = new MySqlCommand(strinstrucao, cnMY);

                DataSet ds = new DataSet();

                if (tipobase == 2)
                {
                    mycmdMYSQL.CommandText = strinstrucao;
                    mycmdMYSQL.Connection = cnMY;
                    // All three parameters are bound every time, whichever placeholders the text
                    // uses. A null barras or setor becomes "". The search value is wrapped in %,
                    // so "silva" becomes "%silva%" and matches anywhere in a field; a null search
                    // text gives "%%".
                    mycmdMYSQL.Parameters.AddWithValue("@barras", barras ?? "");
                    mycmdMYSQL.Parameters.AddWithValue("@setor", setor ?? "");
                    mycmdMYSQL.Parameters.AddWithValue("@stringbusca", "%" + stringbusca + "%");

                    // The connection is opened for the fill and closed before the rows are mapped.
                    cnMY.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(mycmdMYSQL);
                    da.Fill(ds);
                    DataTable dt = ds.Tables[0];
                    cnMY.Close();



                    // Each result row becomes one ItemFuncionarios in the order the server
                    // returned them.
                    List<Models.ItemFuncionarios> lista = new List<Models.ItemFuncionarios>();
                    foreach (DataRow registro in dt.Rows)
                    {

                        Models.ItemFuncionarios ifun = new Models.ItemFuncionarios();

                        // codigo is read through its text and parsed, so it must hold an integer.
                        ifun.codigo = Convert.ToInt32(registro["codigo"].ToString());
                        ifun.datacadastro = registro["datacadastro"].ToString();
                        ifun.barras = registro["barras"].ToString();
                        ifun.nome = registro["nome"].ToString();
                        ifun.cpf = registro["cpf"].ToString();
                        ifun.rg = registro["rg"].ToString();
                        ifun.cargo = registro["cargo"].ToString();
                        ifun.setor = registro["setor"].ToString();
                        ifun.nascimento = registro["nascimento"].ToString();
                        ifun.ctps = registro["ctps"].ToString();
                        // ativo, afastado and vale go through Convert.ToBoolean on the raw value.
                        // A NULL there throws, and the whole call returns null.
                        ifun.ativo = Convert.ToBoolean(registro["ativo"]);
                        ifun.cep = registro["cep"].ToString();
                        ifun.estado = registro["estado"].ToString();
                        ifun.logradouro = registro["logradouro"].ToString();
                        ifun.numero = registro["numero"].ToString();
                        ifun.complemento = registro["complemento"].ToString();
                        ifun.bairro = registro["bairro"].ToString();
                        ifun.municipio = registro["municipio"].ToString();
                        ifun.codmunicipio = registro["codmunicipio"].ToString();
                        ifun.banco = registro["banco"].ToString();
                        ifun.codigobanco = registro["codigobanco"].ToString();
                        ifun.agencia = registro["agencia"].ToString();
                        ifun.conta = registro["conta"].ToString();
                        ifun.operacao = registro["operacao"].ToString();
                        ifun.salario = registro["salario"].ToString();

                        // Flag rule used here: an empty value (a NULL prints as empty) or "0"
                        // means false, and any other text means true. For example, "1" gives true.
                        string a1 = registro["demitido"].ToString();
                        if (a1 == null || a1 == "" || a1 == "0")
                        {
                            ifun.demitido = false;
                        }
                        else
                        {
                            ifun.demitido = true;
                        }

                        ifun.datademitido = registro["datademitido"].ToString();
                        ifun.PIS = registro["PIS"].ToString();
                        ifun.PASEP = registro["PASEP"].ToString();
                        ifun.conjuge = registro["conjuge"].ToString();
                        ifun.nascimento2 = registro["nascimento2"].ToString();
                        ifun.filhos = registro["filhos"].ToString();
                        ifun.nomefilho = registro["nomefilho"].ToString();
                        ifun.telefone = registro["telefone"].ToString();
                        ifun.celular = registro["celular"].ToString();
                        ifun.email = registro["email"].ToString();
                        ifun.email2 = registro["email2"].ToString();


                        // The he01 to he04 flags follow the same empty-or-"0" rule as demitido.
                        string a2 = registro["he01"].ToString();
                        if (a2 == null || a2 == "" || a2 == "0")
                        {
                            ifun.he01 = false;
                        }
                        else
                        {
                            ifun.he01 = true;
                        }

                        ifun.iniciohe01 = registro["iniciohe01"].ToString();
                        ifun.fimhe01 = registro["fimhe01"].ToString();


                        string a3 = registro["he02"].ToString();
                        if (a3 == null || a3 == "" || a3 == "0")
                        {
                            ifun.he02 = false;
                        }
                        else
                        {
                            ifun.he02 = true;
                        }


                        ifun.iniciohe02 = registro["iniciohe02"].ToString();
                        ifun.fimhe02 = registro["fimhe02"].ToString();

                        string a4 = registro["he03"].ToString();
                        if (a4 == null || a4 == "" || a4 == "0")
                        {
                            ifun.he03 = false;
                        }
                        else
                        {
                            ifun.he03 = true;
                        }

                        ifun.iniciohe03 = registro["iniciohe03"].ToString();
                        ifun.fimhe03 = registro["fimhe03"].ToString();

                        string a5 = registro["he04"].ToString();
                        if (a5 == null || a5 == "" || a5 == "0")
                        {
                            ifun.he04 = false;
                        }
                        else
                        {
                            ifun.he04 = true;
                        }



                        ifun.iniciohe04 = registro["iniciohe04"].ToString();
                        ifun.fimhe04 = registro["fimhe04"].ToString();
                        ifun.percentual01 = registro["percentual01"].ToString();
                        ifun.percentual02 = registro["percentual02"].ToString();
                        ifun.percentual03 = registro["percentual03"].ToString();
                        ifun.percentual04 = registro["percentual04"].ToString();
                        ifun.codexterno = registro["codexterno"].ToString();
                        // afastado uses Convert.ToBoolean on the raw value, unlike the text rule
                        // applied to the he flags.
                        ifun.afastado = Convert.ToBoolean(registro["afastado"]);
                        ifun.dataafastado = registro["dataafastado"].ToString();
                        ifun.motivoafastado = registro["motivoafastado"].ToString();
                        ifun.codempresa = registro["codempresa"].ToString();
                        ifun.cargahoraria = registro["cargahoraria"].ToString();
                        // preassinalado and tiposalario are converted from the raw value with
                        // Convert.ToInt32, so a NULL in either throws and the call ends in null.
                        ifun.preassinalado = Convert.ToInt32(registro["preassinalado"]);
                        ifun.vale = Convert.ToBoolean(registro["vale"]);


                        ifun.folga = registro["folga"].ToString();
                        ifun.periculosidade= registro["periculosidade"].ToString();
                        ifun.insalubridade = registro["insalubridade"].ToString();
                        ifun.tiposalario = Convert.ToInt32(registro["tiposalario"]);
                        ifun.jornada = registro["jornada"].ToString();
                        ifun.obs = registro["obs"].ToString();
                        ifun.impressaodigital = registro["impressaodigital"].ToString();

                        // The mapped item is added before the next row is read.
                        lista.Add(ifun);
                    }

                    // An empty result gives an empty list, not null; null is reserved for failures
                    // and for a null from the local store.
                    return lista;

                }
                else
                {
                    // On SQL Server the connection is opened before the parameters are bound. Fill
                    // then finds it open and leaves it for the Close below.
                    cnSQL.Open();
                    sqlcmdSQL.CommandText = strinstrucao;
                    sqlcmdSQL.Connection = cnSQL;
                    // The same three parameters, with the same null handling and % wrapping, are
                    // bound for SQL Server.
                    sqlcmdSQL.Parameters.AddWithValue("@barras", barras ?? "");
                    sqlcmdSQL.Parameters.AddWithValue("@setor", setor ?? "");
                    sqlcmdSQL.Parameters.AddWithValue("@stringbusca", "%" + stringbusca + "%");
                    SqlDataAdapter da = new SqlDataAdapter(sqlcmdSQL);
                    da.Fill(ds);
                    DataTable dt = ds.Tables[0];
                    cnSQL.Close();

                    List<Models.ItemFuncionarios> lista = new List<Models.ItemFuncionarios>();
                    // This mapping repeats the MySQL branch field by field, so a change to one has
                    // to be made in both.
                    foreach (DataRow registro in dt.Rows)
                    {

                        Models.ItemFuncionarios ifun = new Models.ItemFuncionarios();

                        ifun.codigo = Convert.ToInt32(registro["codigo"].ToString());
                        ifun.datacadastro = registro["datacadastro"].ToString();
                        ifun.barras = registro["barras"].ToString();
                        ifun.nome = registro["nome"].ToString();
                        ifun.cpf = registro["cpf"].ToString();
                        ifun.rg = registro["rg"].ToString();
                        ifun.cargo = registro["cargo"].ToString();
                        ifun.setor = registro["setor"].ToString();
                        ifun.nascimento = registro["nascimento"].ToString();
                        ifun.ctps = registro["ctps"].ToString();
                        ifun.ativo = Convert.ToBoolean(registro["ativo"]);
                        ifun.cep = registro["cep"].ToString();
                        ifun.estado = registro["estado"].ToString();
                        ifun.logradouro = registro["logradouro"].ToString();
                        ifun.numero = registro["numero"].ToString();
                        ifun.complemento = registro["complemento"].ToString();
                        ifun.bairro = registro["bairro"].ToString();
                        ifun.municipio = registro["municipio"].ToString();
                        ifun.codmunicipio = registro["codmunicipio"].ToString();
                        ifun.banco = registro["banco"].ToString();
                        ifun.codigobanco = registro["codigobanco"].ToString();
                        ifun.agencia = registro["agencia"].ToString();
                        ifun.conta = registro["conta"].ToString();
                        ifun.operacao = registro["operacao"].ToString();
                        ifun.salario = registro["salario"].ToString();

                        string a1 = registro["demitido"].ToString();
                        if (a1 == null || a1 == "" || a1 == "0")
                        {
                            ifun.demitido = false;
                        }
                        else
                        {
                            ifun.demitido = true;
                        }

                        ifun.datademitido = registro["datademitido"].ToString();
                        ifun.PIS = registro["PIS"].ToString();
                        ifun.PASEP = registro["PASEP"].ToString();
                        ifun.conjuge = registro["conjuge"].ToString();
                        ifun.nascimento2 = registro["nascimento2"].ToString();
                        ifun.filhos = registro["filhos"].ToString();
                        ifun.nomefilho = registro["nomefilho"].ToString();
                        ifun.telefone = registro["telefone"].ToString();
                        ifun.celular = registro["celular"].ToString();
                        ifun.email = registro["email"].ToString();
                        ifun.email2 = registro["email2"].ToString();


                        string a2 = registro["he01"].ToString();
                        if (a2 == null || a2 == "" || a2 == "0")
                        {
                            ifun.he01 = false;
                        }
                        else
                        {
                            ifun.he01 = true;
                        }

                        ifun.iniciohe01 = registro["iniciohe01"].ToString();
                        ifun.fimhe01 = registro["fimhe01"].ToString();


                        string a3 = registro["he02"].ToString();
                        if (a3 == null || a3 == "" || a3 == "0")
                        {
                            ifun.he02 = false;
                        }
                        else
                        {
                            ifun.he02 = true;
                        }


                        ifun.iniciohe02 = registro["iniciohe02"].ToString();
                        ifun.fimhe02 = registro["fimhe02"].ToString();

                        string a4 = registro["he03"].ToString();
                        if (a4 == null || a4 == "" || a4 == "0")
                        {
                            ifun.he03 = false;
                        }
                        else
                        {
                            ifun.he03 = true;
                        }

                        ifun.iniciohe03 = registro["iniciohe03"].ToString();
                        ifun.fimhe03 = registro["fimhe03"].ToString();

                        string a5 = registro["he04"].ToString();
                        if (a5 == null || a5 == "" || a5 == "0")
                        {
                            ifun.he04 = false;
                        }
                        else
                        {
                            ifun.he04 = true;
                        }



                        ifun.iniciohe04 = registro["iniciohe04"].ToString();
                        ifun.fimhe04 = registro["fimhe04"].ToString();
                        ifun.percentual01 = registro["percentual01"].ToString();
                        ifun.percentual02 = registro["percentual02"].ToString();
                        ifun.percentual03 = registro["percentual03"].ToString();
                        ifun.percentual04 = registro["percentual04"].ToString();
                        ifun.codexterno = registro["codexterno"].ToString();
                        ifun.afastado = Convert.ToBoolean(registro["afastado"]);
                        ifun.dataafastado = registro["dataafastado"].ToString();
                        ifun.motivoafastado = registro["motivoafastado"].ToString();
                        ifun.codempresa = registro["codempresa"].ToString();
                        ifun.cargahoraria = registro["cargahoraria"].ToString();
                        ifun.preassinalado = Convert.ToInt32(registro["preassinalado"]);
                        ifun.vale = Convert.ToBoolean(registro["vale"]);


                        ifun.folga = registro["folga"].ToString();
                        ifun.periculosidade = registro["periculosidade"].ToString();
                        ifun.insalubridade = registro["insalubridade"].ToString();
                        ifun.tiposalario = Convert.ToInt32(registro["tiposalario"]);
                        ifun.jornada = registro["jornada"].ToString();
                        ifun.obs = registro["obs"].ToString();
                        ifun.impressaodigital = registro["impressaodigital"].ToString();

                        lista.Add(ifun);


                    }

                    // Same empty-list and null rules as the MySQL branch.
                    return lista;
                }
            }
            catch (Exception ex)
            {

                // The message is kept in a local variable only; the caller receives null.
                string bb = ex.Message;
                return null;
            }


        }

        //RETORNA UM CONJUNTO DE DADOS DO FUNCIONARIO
        //RETORNA UM CONJUNTO DE DADOS DO FUNCIONARIO
        public List<string> Retornadadosfiltradosdefuncionarios(int opcaotipo, string stringtipo, string campoordena, string codempresa, int tipobase, string strConexao)
        {
            // Returns each matching employee as 68 consecutive strings in one flat list, in a
            // fixed order that differs from the table's: municipio and codmunicipio come before
            // bairro. Row k starts at index 68 × k, so the second employee's codigo is at index
            // 68. On failure the list is {"ERRO", message}.
            try
            {
                SqlConnection cnSQL = new SqlConnection(strConexao);
                // The commands start with the previous statement; the switch below assigns the new
                // one.
                SqlCommand sqlcmdSQL = new SqlCommand(strInstrucao, cnSQL);

                MySqlConnection cnMY = new MySqlConnection(strConexao);
                MySqlCommand mycmdMYSQL = new MySqlCommand(strInstrucao, cnMY);

                // The DataSet receives the single result table from Fill.
                DataSet ds = new DataSet();

                // An empty stringtipo turns any requested filter into option 4, the unfiltered
                // list that also includes inactive employees. A null stringtipo is not empty and
                // keeps the requested option.
                if (stringtipo == "")
                {
                    opcaotipo = 4;
                }

                // Cases 0 to 5 select the filter: all active; active in company stringtipo; active
                // with code stringtipo; active in setor stringtipo; everyone; and active in setor
                // stringtipo within company codempresa.
                switch (opcaotipo)
                {
                    case 0:
                        // Option 0 ignores stringtipo and lists every active employee.
                        strInstrucao = "SELECT * FROM funcionarios WHERE ativo <> '0' ";
                        break;
                    case 1:
                        // stringtipo is compared with codempresa here.
                        strInstrucao = "SELECT * FROM funcionarios WHERE codempresa = @stringtipo AND ativo <> '0'";
                        break;
                    case 2:
                        // stringtipo is compared with codigo; a non-numeric text simply finds no
                        // row or is rejected by the server.
                        strInstrucao = "SELECT * FROM funcionarios WHERE codigo = @stringtipo AND ativo <> '0'";
                        break;
                    case 3:
                        // Option 3 filters by exact setor.
                        strInstrucao = "SELECT * FROM funcionarios WHERE setor = @stringtipo AND ativo <> '0'";
                        break;
                    case 4:
                        // Option 4 has no WHERE, so active and inactive employees are both
                        // returned.
                        strInstrucao = "SELECT * FROM funcionarios ";
                        break;
                    case 5:
                        // Only this option uses @codempresa, together with setor.
                        strInstrucao = "SELECT * FROM funcionarios WHERE setor = @stringtipo AND codempresa = @codempresa AND ativo <> '0'";
                        break;
                }

                //Campo de ordenação aceito apenas como nome de coluna
                if (Regex.IsMatch(campoordena ?? "", @"^[A-Za-z0-9_., ]+$"))
                {
                    // The sort text is pasted into the SQL, so it is accepted only when made of
                    // letters, digits, underscore, dot, comma and space. "setor, nome" or "nome
                    // DESC" pass, while "nome;" or an empty or null value leaves the query
                    // unsorted.
                    strInstrucao = strInstrucao + " ORDER BY " + campoordena;
                }

                // tipobase 2 queries MySQL; other values query SQL Server.
                if (tipobase == 2)
                {
                    mycmdMYSQL.CommandText = strInstrucao;
                    mycmdMYSQL.Connection = cnMY;
                    // Both parameters are bound whatever the option, with null becoming "".
                    // stringtipo is passed as text even when compared with the numeric codigo or
                    // codempresa.
                    mycmdMYSQL.Parameters.AddWithValue("@stringtipo", stringtipo ?? "");
                    mycmdMYSQL.Parameters.AddWithValue("@codempresa", codempresa ?? "");

                    // The connection is opened for the fill and closed before the list is built.
                    cnMY.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(mycmdMYSQL);
                    da.Fill(ds);
                    DataTable dt = ds.Tables[0];
                    cnMY.Close();

                    // One list collects the fields of all rows back to back.
                    List<string> ll = new List<string>();

                    foreach (DataRow registro in dt.Rows)
                    {
                        // codigo comes first in each 68-entry block, so a caller finds it at index
                        // 68 × k.
                        ll.Add(registro["codigo"].ToString());
                        ll.Add(registro["datacadastro"].ToString());
                        ll.Add(registro["barras"].ToString());
                        ll.Add(registro["nome"].ToString());
                        ll.Add(registro["cpf"].ToString());
                        ll.Add(registro["rg"].ToString());
                        ll.Add(registro["cargo"].ToString());
                        ll.Add(registro["setor"].ToString());
                        ll.Add(registro["nascimento"].ToString());
                        ll.Add(registro["ctps"].ToString());

                        // Flag columns are written as "1" or "0": text "True", "1" or "-1" gives
                        // "1", and anything else, including "False", "0" or an empty NULL, gives
                        // "0". The single | evaluates all three comparisons but gives the same
                        // answer as ||.
                        string a0 = registro["ativo"].ToString();
                        if (a0 == "True" | a0 == "1" | a0 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }
                        // From here the order is cep, estado, logradouro, numero, complemento,
                        // municipio, codmunicipio, then bairro. Code that reads by index depends
                        // on this order.
                        ll.Add(registro["cep"].ToString());
                        ll.Add(registro["estado"].ToString());
                        ll.Add(registro["logradouro"].ToString());
                        ll.Add(registro["numero"].ToString());
                        ll.Add(registro["complemento"].ToString());
                        ll.Add(registro["municipio"].ToString());
                        ll.Add(registro["codmunicipio"].ToString());
                        ll.Add(registro["bairro"].ToString());
                        ll.Add(registro["banco"].ToString());
                        ll.Add(registro["codigobanco"].ToString());
                        ll.Add(registro["agencia"].ToString());
                        ll.Add(registro["conta"].ToString());
                        ll.Add(registro["operacao"].ToString());
                        ll.Add(registro["salario"].ToString());

                        // demitido follows the same "1"/"0" rule as ativo.
                        string a1 = registro["demitido"].ToString();
                        if (a1 == "True" | a1 == "1" | a1 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["datademitido"].ToString());
                        ll.Add(registro["PIS"].ToString());
                        ll.Add(registro["PASEP"].ToString());
                        ll.Add(registro["conjuge"].ToString());
                        ll.Add(registro["nascimento2"].ToString());
                        ll.Add(registro["filhos"].ToString());
                        ll.Add(registro["nomefilho"].ToString());
                        ll.Add(registro["telefone"].ToString());
                        ll.Add(registro["celular"].ToString());
                        ll.Add(registro["email"].ToString());
                        ll.Add(registro["email2"].ToString());


                        // The he01 to he04 flags each take one "1" or "0" entry, followed by their
                        // two time fields.
                        string a2 = registro["he01"].ToString();
                        if (a2 == "True" | a2 == "1" | a2 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["iniciohe01"].ToString());
                        ll.Add(registro["fimhe01"].ToString());

                        string a3 = registro["he02"].ToString();
                        if (a3 == "True" | a3 == "1" | a3 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["iniciohe02"].ToString());
                        ll.Add(registro["fimhe02"].ToString());


                        string a4 = registro["he03"].ToString();
                        if (a4 == "True" | a4 == "1" | a4 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["iniciohe03"].ToString());
                        ll.Add(registro["fimhe03"].ToString());


                        string a5 = registro["he04"].ToString();
                        if (a5 == "True" | a5 == "1" | a5 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["iniciohe04"].ToString());
                        ll.Add(registro["fimhe04"].ToString());
                        ll.Add(registro["percentual01"].ToString());
                        ll.Add(registro["percentual02"].ToString());
                        ll.Add(registro["percentual03"].ToString());
                        ll.Add(registro["percentual04"].ToString());
                        ll.Add(registro["codexterno"].ToString());

                        // afastado becomes "1" or "0" by the same rule.
                        string a6 = registro["afastado"].ToString();
                        if (a6 == "True" | a6 == "1" | a6 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }
                        ll.Add(registro["dataafastado"].ToString());
                        ll.Add(registro["motivoafastado"].ToString());
                        ll.Add(registro["codempresa"].ToString());
                        ll.Add(registro["cargahoraria"].ToString());
                        // preassinalado is copied as raw text, unlike the flags around it.
                        ll.Add(registro["preassinalado"].ToString());

                        string a7 = registro["vale"].ToString();
                        if (a7 == "True" | a7 == "1" | a7 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["folga"].ToString());
                        ll.Add(registro["periculosidade"].ToString());
                        ll.Add(registro["insalubridade"].ToString());
                        ll.Add(registro["tiposalario"].ToString());
                        ll.Add(registro["jornada"].ToString());
                        ll.Add(registro["obs"].ToString());
                        // impressaodigital is the 68th and last entry of each row.
                        ll.Add(registro["impressaodigital"].ToString());
                   

                        
                    }

                    // An empty result gives an empty list.
                    return ll;
                }
                else
                {
                    // On SQL Server the connection is opened before binding; Fill leaves it open
                    // and the Close below releases it.
                    cnSQL.Open();
                    sqlcmdSQL.CommandText = strInstrucao;
                    sqlcmdSQL.Connection = cnSQL;
                    sqlcmdSQL.Parameters.AddWithValue("@stringtipo", stringtipo ?? "");
                    sqlcmdSQL.Parameters.AddWithValue("@codempresa", codempresa ?? "");
                    SqlDataAdapter da = new SqlDataAdapter(sqlcmdSQL);
                    da.Fill(ds);
                    DataTable dt = ds.Tables[0];
                    cnSQL.Close();

                    List<string> ll = new List<string>();

                   
                    // This loop must produce the same 68 entries in the same order as the MySQL
                    // loop, since callers read both by position.
                    foreach (DataRow registro in dt.Rows)
                    {
                        ll.Add(registro["codigo"].ToString());
                        ll.Add(registro["datacadastro"].ToString());
                        ll.Add(registro["barras"].ToString());
                        ll.Add(registro["nome"].ToString());
                        ll.Add(registro["cpf"].ToString());
                        ll.Add(registro["rg"].ToString());
                        ll.Add(registro["cargo"].ToString());
                        ll.Add(registro["setor"].ToString());
                        ll.Add(registro["nascimento"].ToString());
                        ll.Add(registro["ctps"].ToString());

                        string a0 = registro["ativo"].ToString();
                        // Same flag rule, written with || instead of |.
                        if (a0 == "True" || a0 == "1" || a0 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }
                        ll.Add(registro["cep"].ToString());
                        ll.Add(registro["estado"].ToString());
                        ll.Add(registro["logradouro"].ToString());
                        ll.Add(registro["numero"].ToString());
                        ll.Add(registro["complemento"].ToString());
                        ll.Add(registro["municipio"].ToString());
                        ll.Add(registro["codmunicipio"].ToString());
                        ll.Add(registro["bairro"].ToString());
                        ll.Add(registro["banco"].ToString());
                        ll.Add(registro["codigobanco"].ToString());
                        ll.Add(registro["agencia"].ToString());
                        ll.Add(registro["conta"].ToString());
                        ll.Add(registro["operacao"].ToString());
                        ll.Add(registro["salario"].ToString());

                        string a1 = registro["demitido"].ToString();
                        if (a1 == "True" || a1 == "1" || a1 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["datademitido"].ToString());
                        ll.Add(registro["PIS"].ToString());
                        ll.Add(registro["PASEP"].ToString());
                        ll.Add(registro["conjuge"].ToString());
                        ll.Add(registro["nascimento2"].ToString());
                        ll.Add(registro["filhos"].ToString());
                        ll.Add(registro["nomefilho"].ToString());
                        ll.Add(registro["telefone"].ToString());
                        ll.Add(registro["celular"].ToString());
                        ll.Add(registro["email"].ToString());
                        ll.Add(registro["email2"].ToString());


                        string a2 = registro["he01"].ToString();
                        if (a2 == "True" || a2 == "1" || a2 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["iniciohe01"].ToString());
                        ll.Add(registro["fimhe01"].ToString());

                        string a3 = registro["he02"].ToString();
                        if (a3 == "True" || a3 == "1" || a3 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["iniciohe02"].ToString());
                        ll.Add(registro["fimhe02"].ToString());


                        string a4 = registro["he03"].ToString();
                        if (a4 == "True" || a4 == "1" || a4 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["iniciohe03"].ToString());
                        ll.Add(registro["fimhe03"].ToString());


                        string a5 = registro["he04"].ToString();
                        if (a5 == "True" || a5 == "1" || a5 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["iniciohe04"].ToString());
                        ll.Add(registro["fimhe04"].ToString());
                        ll.Add(registro["percentual01"].ToString());
                        ll.Add(registro["percentual02"].ToString());
                        ll.Add(registro["percentual03"].ToString());
                        ll.Add(registro["percentual04"].ToString());
                        ll.Add(registro["codexterno"].ToString());

                        string a6 = registro["afastado"].ToString();
                        if (a6 == "True" || a6 == "1" || a6 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }
                        ll.Add(registro["dataafastado"].ToString());
                        ll.Add(registro["motivoafastado"].ToString());
                        ll.Add(registro["codempresa"].ToString());
                        ll.Add(registro["cargahoraria"].ToString());
                        ll.Add(registro["preassinalado"].ToString());

                        string a7 = registro["vale"].ToString();
                        if (a7 == "True" || a7 == "1" || a7 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["folga"].ToString());
                        ll.Add(registro["periculosidade"].ToString());
                        ll.Add(registro["insalubridade"].ToString());
                        ll.Add(registro["tiposalario"].ToString());
                        ll.Add(registro["jornada"].ToString());
                        ll.Add(registro["obs"].ToString());
                        ll.Add(registro["impressaodigital"].ToString());



                    }

                    // The SQL Server result has the same layout as the MySQL one.
                    return ll;
                }


                
            }
            catch (Exception ex)
            {
                // A failure list has only two entries, so callers check for "ERRO" at index 0
                // before reading by position. A data row cannot start with it, because index 0
                // holds codigo.
                return new List<string>() { "ERRO", ex.Message};
            }

        }

        //LOCALIZAR FUNCIONÁRIO
        //LOCALIZAR FUNCIONÁRIO
        public List<string> Localizarfuncionarios(int tipobusca, string strbusca, int tipobase, string strConexao, bool somenteativos)
        {
            // Searches by one field chosen with tipobusca and returns seven strings per match:
            // nome, codigo, cargo, cpf, pis, barras, codempresa. Match k therefore starts at index
            // 7 × k. Errors come back as {"ERRO", message}.
            DataSet ds = new DataSet();
            DataTable dt;

            SqlConnection cnSQL = new SqlConnection(strConexao);
            SqlCommand sqlcmdSQL = new SqlCommand(strInstrucao, cnSQL);

            MySqlConnection cnMY = new MySqlConnection(strConexao);
            MySqlCommand mycmdMYSQL = new MySqlCommand(strInstrucao, cnMY);

            // The result list is created before the try, so the validation error below can be
            // returned in it.
            List<string> tt = new List<string>();

            try
            {
                // Options 0 nome, 2 barras, 3 cpf, 4 pis and 5 telefone use LIKE with the text
                // anywhere in the field; 1 codigo and 6 banco need an exact match.
                switch (tipobusca)
                {
                    case 0:
                        strInstrucao = "SELECT * FROM funcionarios where nome like @strbuscalike";
                        break;
                    case 1:
                        // A code search with non-numeric text stops before any connection is
                        // opened and returns {"ERRO", reason}.
                        if(!FuncoesXm.IsNumeric(strbusca))
                        {
                            tt.Add("ERRO");
                            tt.Add("Busca por Código deve ser Numérica");
                            return tt;
                        }
                        strInstrucao = "SELECT * FROM funcionarios where codigo = @strbusca";
                        break;
                    case 2:
                        strInstrucao = "SELECT *  FROM funcionarios where barras like @strbuscalike";
                        break;
                    case 3:
                        strInstrucao = "SELECT * FROM funcionarios where cpf like @strbuscalike";
                        break;
                    case 4:
                        strInstrucao = "SELECT * FROM funcionarios where pis like @strbuscalike";
                        break;
                    case 5:
                        strInstrucao = "SELECT * FROM funcionarios where telefone like @strbuscalike";
                        break;
                    case 6:
                        strInstrucao = "SELECT *  FROM funcionarios where banco = @strbusca";
                        break;
                }

                if (somenteativos)
                {
                        // Every case already has a WHERE, so the active filter can always be
                        // appended with AND.
                        strInstrucao = strInstrucao + " AND ativo <> '0'";
                }

                if (tipobase == 2)
                {
                    mycmdMYSQL.CommandText = strInstrucao;
                    mycmdMYSQL.Connection = cnMY;
                    // @strbusca carries the raw text for exact matches and @strbuscalike the
                    // %text% form. For example, "123" becomes "%123%", so under option 3 a cpf
                    // "00123" would match.
                    mycmdMYSQL.Parameters.AddWithValue("@strbusca", strbusca ?? "");
                    mycmdMYSQL.Parameters.AddWithValue("@strbuscalike", "%" + strbusca + "%");

                    // The connection is opened for the fill and closed before rows are read.
                    cnMY.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(mycmdMYSQL);
                    da.Fill(ds);
                    dt = ds.Tables[0];
                    cnMY.Close();
                }
                else
                {
                    sqlcmdSQL.CommandText = strInstrucao;
                    sqlcmdSQL.Connection = cnSQL;
                    // SQL Server receives the same pair of parameters.
                    sqlcmdSQL.Parameters.AddWithValue("@strbusca", strbusca ?? "");
                    sqlcmdSQL.Parameters.AddWithValue("@strbuscalike", "%" + strbusca + "%");

                    cnSQL.Open();
                    SqlDataAdapter da = new SqlDataAdapter(sqlcmdSQL);
                    da.Fill(ds);
                    dt = ds.Tables[0];
                    cnSQL.Close();
                }


                // Each match contributes seven entries in a fixed order, with nome first.
                foreach (DataRow registro in dt.Rows)
                {
                    tt.Add(registro["nome"].ToString());
                    tt.Add(registro["codigo"].ToString());
                    tt.Add(registro["cargo"].ToString());
                    tt.Add(registro["cpf"].ToString());
                    // DataRow lookup by name falls back to a case-insensitive match, so "pis"
                    // finds the PIS column.
                    tt.Add(registro["pis"].ToString());
                    tt.Add(registro["barras"].ToString());
                    tt.Add(registro["codempresa"].ToString());
                }
                // No match gives an empty list.
                return tt;

            }
            catch (Exception ex)
            {

                // Errors during the query come back in the same two-entry form as the validation
                // error.
                return new List<string>() { "ERRO", ex.Message };
            }

        }

        //RETORNA DADOS FUNCIONARIO VIA CPF
        //RETORNA DADOS FUNCIONARIO VIA CPF
        public List<string> Retornadadosfuncionariosviacpf(string cpf, int tipobase, string strConexao, string codigoignora)
        {

            // Looks up employees with exactly this cpf but returns only the first row found. The
            // result is {"NAOENCONTRADO", cpf} when nothing matches, {"ERRO", message, ""} on
            // failure, or the record as strings in the order used by
            // Retornadadosfiltradosdefuncionarios, with codigo included only in the case described
            // below.
            try
            {
                SqlConnection cnSQL = new SqlConnection(strConexao);
                SqlCommand sqlcmdSQL = new SqlCommand(strInstrucao, cnSQL);

                MySqlConnection cnMY = new MySqlConnection(strConexao);
                MySqlCommand mycmdMYSQL = new MySqlCommand(strInstrucao, cnMY);

                DataSet ds = new DataSet();


                // The cpf must match the stored text exactly, punctuation included.
                strInstrucao = "SELECT * FROM funcionarios where cpf = @cpf";
              

                if (tipobase == 2)
                {
                    mycmdMYSQL.CommandText = strInstrucao;
                    mycmdMYSQL.Connection = cnMY;
                    // A null cpf is bound as "".
                    mycmdMYSQL.Parameters.AddWithValue("@cpf", cpf ?? "");

                    // The connection is opened for the fill and closed before rows are read.
                    cnMY.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(mycmdMYSQL);
                    da.Fill(ds);
                    DataTable dt = ds.Tables[0];
                    cnMY.Close();


                    // With no rows, the answer repeats the cpf that was searched so the caller can
                    // show it.
                    if(dt.Rows.Count == 0)
                    {
                        return new List<string>() { "NAOENCONTRADO", cpf };
                    }

                    List<string> ll = new List<string>();

                    foreach (DataRow registro in dt.Rows)
                    {
                        // The row's code is read first to decide whether it is added to the list.
                        string codigoencontrado = registro["codigo"].ToString();

                        // codigo is added first only when codigoignora is non-empty and equals
                        // this row's code; otherwise the list starts at datacadastro. With
                        // codigoignora "7", a row coded 7 gives 68 entries and a row coded 9 gives
                        // 67.
                        if(codigoignora != "")
                        {
                            if(codigoignora == codigoencontrado)
                            {
                                ll.Add(registro["codigo"].ToString());
                                
                            }
                        }


                        // The remaining fields follow in the same order as the other flat lists,
                        // starting at datacadastro.
                        ll.Add(registro["datacadastro"].ToString());
                        ll.Add(registro["barras"].ToString());
                        ll.Add(registro["nome"].ToString());
                        ll.Add(registro["cpf"].ToString());
                        ll.Add(registro["rg"].ToString());
                        ll.Add(registro["cargo"].ToString());
                        ll.Add(registro["setor"].ToString());
                        ll.Add(registro["nascimento"].ToString());
                        ll.Add(registro["ctps"].ToString());

                        // Flags become "1" for text "True", "1" or "-1" and "0" otherwise.
                        string a0 = registro["ativo"].ToString();
                        if (a0 == "True" | a0 == "1" | a0 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }
                        ll.Add(registro["cep"].ToString());
                        ll.Add(registro["estado"].ToString());
                        ll.Add(registro["logradouro"].ToString());
                        ll.Add(registro["numero"].ToString());
                        ll.Add(registro["complemento"].ToString());
                        ll.Add(registro["municipio"].ToString());
                        ll.Add(registro["codmunicipio"].ToString());
                        ll.Add(registro["bairro"].ToString());
                        ll.Add(registro["banco"].ToString());
                        ll.Add(registro["codigobanco"].ToString());
                        ll.Add(registro["agencia"].ToString());
                        ll.Add(registro["conta"].ToString());
                        ll.Add(registro["operacao"].ToString());
                        ll.Add(registro["salario"].ToString());

                        string a1 = registro["demitido"].ToString();
                        if (a1 == "True" | a1 == "1" | a1 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["datademitido"].ToString());
                        ll.Add(registro["PIS"].ToString());
                        ll.Add(registro["PASEP"].ToString());
                        ll.Add(registro["conjuge"].ToString());
                        ll.Add(registro["nascimento2"].ToString());
                        ll.Add(registro["filhos"].ToString());
                        ll.Add(registro["nomefilho"].ToString());
                        ll.Add(registro["telefone"].ToString());
                        ll.Add(registro["celular"].ToString());
                        ll.Add(registro["email"].ToString());
                        ll.Add(registro["email2"].ToString());


                        string a2 = registro["he01"].ToString();
                        if (a2 == "True" | a2 == "1" | a2 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["iniciohe01"].ToString());
                        ll.Add(registro["fimhe01"].ToString());

                        string a3 = registro["he02"].ToString();
                        if (a3 == "True" | a3 == "1" | a3 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["iniciohe02"].ToString());
                        ll.Add(registro["fimhe02"].ToString());


                        string a4 = registro["he03"].ToString();
                        if (a4 == "True" | a4 == "1" | a4 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["iniciohe03"].ToString());
                        ll.Add(registro["fimhe03"].ToString());


                        string a5 = registro["he04"].ToString();
                        if (a5 == "True" | a5 == "1" | a5 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["iniciohe04"].ToString());
                        ll.Add(registro["fimhe04"].ToString());
                        ll.Add(registro["percentual01"].ToString());
                        ll.Add(registro["percentual02"].ToString());
                        ll.Add(registro["percentual03"].ToString());
                        ll.Add(registro["percentual04"].ToString());
                        ll.Add(registro["codexterno"].ToString());

                        string a6 = registro["afastado"].ToString();
                        if (a6 == "True" | a6 == "1" | a6 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }
                        ll.Add(registro["dataafastado"].ToString());
                        ll.Add(registro["motivoafastado"].ToString());
                        ll.Add(registro["codempresa"].ToString());
                        ll.Add(registro["cargahoraria"].ToString());
                        ll.Add(registro["preassinalado"].ToString());

                        string a7 = registro["vale"].ToString();
                        if (a7 == "True" | a7 == "1" | a7 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["folga"].ToString());
                        ll.Add(registro["periculosidade"].ToString());
                        ll.Add(registro["insalubridade"].ToString());
                        ll.Add(registro["tiposalario"].ToString());
                        ll.Add(registro["jornada"].ToString());
                        ll.Add(registro["obs"].ToString());
                        ll.Add(registro["impressaodigital"].ToString());


                        // Returning inside the loop stops at the first row, so other employees
                        // with the same cpf are not included.
                        return ll;
                    }

                    return new List<string>() { "NAOENCONTRADO", cpf };

                }
                else
                {
                    // On SQL Server the connection is opened before the parameter is bound; Fill
                    // leaves it open for the Close below.
                    cnSQL.Open();
                    sqlcmdSQL.CommandText = strInstrucao;
                    sqlcmdSQL.Connection = cnSQL;
                    sqlcmdSQL.Parameters.AddWithValue("@cpf", cpf ?? "");
                    SqlDataAdapter da = new SqlDataAdapter(sqlcmdSQL);
                    da.Fill(ds);
                    DataTable dt = ds.Tables[0];
                    cnSQL.Close();

                    // Same not-found answer on SQL Server.
                    if (dt.Rows.Count == 0)
                    {
                        return new List<string>() { "NAOENCONTRADO", cpf };
                    }



                    List<string> ll = new List<string>();

                    // The row mapping repeats the MySQL branch entry for entry.
                    foreach (DataRow registro in dt.Rows)
                    {
                        string codigoencontrado = registro["codigo"].ToString();

                        // Same rule for adding codigo: only when codigoignora is non-empty and
                        // equals the row's code.
                        if (codigoignora != "")
                        {
                            if (codigoignora == codigoencontrado)
                            {
                                ll.Add(registro["codigo"].ToString());

                            }
                        }

                        ll.Add(registro["datacadastro"].ToString());
                        ll.Add(registro["barras"].ToString());
                        ll.Add(registro["nome"].ToString());
                        ll.Add(registro["cpf"].ToString());
                        ll.Add(registro["rg"].ToString());
                        ll.Add(registro["cargo"].ToString());
                        ll.Add(registro["setor"].ToString());
                        ll.Add(registro["nascimento"].ToString());
                        ll.Add(registro["ctps"].ToString());

                        string a0 = registro["ativo"].ToString();
                        if (a0 == "True" || a0 == "1" || a0 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }
                        ll.Add(registro["cep"].ToString());
                        ll.Add(registro["estado"].ToString());
                        ll.Add(registro["logradouro"].ToString());
                        ll.Add(registro["numero"].ToString());
                        ll.Add(registro["complemento"].ToString());
                        ll.Add(registro["municipio"].ToString());
                        ll.Add(registro["codmunicipio"].ToString());
                        ll.Add(registro["bairro"].ToString());
                        ll.Add(registro["banco"].ToString());
                        ll.Add(registro["codigobanco"].ToString());
                        ll.Add(registro["agencia"].ToString());
                        ll.Add(registro["conta"].ToString());
                        ll.Add(registro["operacao"].ToString());
                        ll.Add(registro["salario"].ToString());

                        string a1 = registro["demitido"].ToString();
                        if (a1 == "True" || a1 == "1" || a1 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["datademitido"].ToString());
                        ll.Add(registro["PIS"].ToString());
                        ll.Add(registro["PASEP"].ToString());
                        ll.Add(registro["conjuge"].ToString());
                        ll.Add(registro["nascimento2"].ToString());
                        ll.Add(registro["filhos"].ToString());
                        ll.Add(registro["nomefilho"].ToString());
                        ll.Add(registro["telefone"].ToString());
                        ll.Add(registro["celular"].ToString());
                        ll.Add(registro["email"].ToString());
                        ll.Add(registro["email2"].ToString());


                        string a2 = registro["he01"].ToString();
                        if (a2 == "True" || a2 == "1" || a2 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["iniciohe01"].ToString());
                        ll.Add(registro["fimhe01"].ToString());


                        string a3 = registro["he02"].ToString();
                        if (a3 == "True" || a3 == "1" || a3 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["iniciohe02"].ToString());
                        ll.Add(registro["fimhe02"].ToString());


                        string a4 = registro["he03"].ToString();
                        if (a4 == "True" || a4 == "1" || a4 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["iniciohe03"].ToString());
                        ll.Add(registro["fimhe03"].ToString());


                        string a5 = registro["he04"].ToString();
                        if (a5 == "True" || a5 == "1" || a5 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["iniciohe04"].ToString());
                        ll.Add(registro["fimhe04"].ToString());
                        ll.Add(registro["percentual01"].ToString());
                        ll.Add(registro["percentual02"].ToString());
                        ll.Add(registro["percentual03"].ToString());
                        ll.Add(registro["percentual04"].ToString());
                        ll.Add(registro["codexterno"].ToString());

                        string a6 = registro["afastado"].ToString();
                        if (a6 == "True" || a6 == "1" || a6 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }
                        ll.Add(registro["dataafastado"].ToString());
                        ll.Add(registro["motivoafastado"].ToString());
                        ll.Add(registro["codempresa"].ToString());
                        ll.Add(registro["cargahoraria"].ToString());
                        ll.Add(registro["preassinalado"].ToString());

                        string a7 = registro["vale"].ToString();
                        if (a7 == "True" || a7 == "1" || a7 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["folga"].ToString());
                        ll.Add(registro["periculosidade"].ToString());
                        ll.Add(registro["insalubridade"].ToString());
                        ll.Add(registro["tiposalario"].ToString());
                        ll.Add(registro["jornada"].ToString());
                        ll.Add(registro["obs"].ToString());
                        ll.Add(registro["impressaodigital"].ToString());


                        // Only the first matching row is returned here as well.
                        return ll;
                    }

                    return new List<string>() { "NAOENCONTRADO", cpf };
                }



            }
            catch (Exception ex)
            {
                // The error list has three entries, the last one empty.
                return new List<string>() { "ERRO", ex.Message, "" };
            }

        }

        //RETORNA TOTAL DE FUNCIONARIOS CADASTRADOS
        //RETORNA TOTAL DE FUNCIONARIOS CADASTRADOS
        public int Retornatotalfuncionarioscadastrados(int tipobase, string strConexao)
        {
            // Returns the number of employees, 0 when the count comes back empty, and -1 when the
            // query fails or returns no row.
            DataTable dt;

            DataSet ds = new DataSet();

            SqlConnection cnSQL = new SqlConnection(strConexao);
            SqlCommand sqlcmdSQL = new SqlCommand(strInstrucao, cnSQL);

            MySqlConnection cnMY = new MySqlConnection(strConexao);
            MySqlCommand mycmdMYSQL = new MySqlCommand(strInstrucao, cnMY);

            try
            {
                // COUNT(codigo) counts rows whose codigo is not NULL.
                strInstrucao = "SELECT COUNT(codigo) FROM funcionarios";

                // tipobase 2 counts on MySQL; other values on SQL Server.
                if (tipobase == 2)
                {
                    mycmdMYSQL.CommandText = strInstrucao;
                    mycmdMYSQL.Connection = cnMY;

                    // The connection is open only while the adapter fills the DataSet.
                    cnMY.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(mycmdMYSQL);
                    da.Fill(ds);
                    dt = ds.Tables[0];
                    cnMY.Close();
                }
                else
                {
                    sqlcmdSQL.CommandText = strInstrucao;
                    sqlcmdSQL.Connection = cnSQL;

                    // Same open, fill and close on SQL Server.
                    cnSQL.Open();
                    SqlDataAdapter da = new SqlDataAdapter(sqlcmdSQL);
                    da.Fill(ds);
                    dt = ds.Tables[0];
                    cnSQL.Close();
                }


                // COUNT yields one row, so the first pass returns its value.
                foreach (DataRow registro in dt.Rows)
                {
                    // An empty value is reported as 0 rather than parsed.
                    if (registro[0].ToString() == "")
                    {
                        return 0;
                    }
                    return Convert.ToInt32(registro[0].ToString());
                }
                // Reached only when the result has no rows.
                return -1;

            }
            catch (Exception)
            {

                // -1 marks any exception, keeping it apart from a real count of 0.
                return -1;
            }

        }

        //RETORNA ULTIMO CODIGO CADASTRADO DE FUNCIONARIOS
        //RETORNA ULTIMO CODIGO CADASTRADO DE FUNCIONARIOS
        public int RetornaMaiorcodigoCadastradoFuncionarios(int tipobase, string strConexao)
        {
            //CHECAGEM PARA LOCAL

            if (!App.Globais.Premium)
            {
                // For the local store, dots, slashes and dashes are removed from the CNPJ before
                // it is passed, so "12.345/678-9" becomes "123456789". The other local calls in
                // this class pass it as stored.
                return FuncoesDataBaseOffline.RetornaMaiorCodigo_Funcionario_Local(App.Globais.ConexaoClienteCNPJ.Replace(".","").Replace("/","").Replace("-",""));
            }

            // dt is assigned in whichever branch runs and read after the if.
            DataTable dt;

            DataSet ds = new DataSet();


            SqlConnection cnSQL = new SqlConnection(strConexao);
            SqlCommand sqlcmdSQL = new SqlCommand(strInstrucao, cnSQL);

            MySqlConnection cnMY = new MySqlConnection(strConexao);
            MySqlCommand mycmdMYSQL = new MySqlCommand(strInstrucao, cnMY);

            try
            {
                // MAX gives the highest code regardless of whether the employee is active.
                strInstrucao = "SELECT max(codigo) FROM funcionarios";

                // tipobase 2 selects MySQL; other values select SQL Server.
                if (tipobase == 2)
                {
                    mycmdMYSQL.CommandText = strInstrucao;
                    mycmdMYSQL.Connection = cnMY;

                    // The connection is opened for the fill and closed before the value is read.
                    cnMY.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(mycmdMYSQL);
                    da.Fill(ds);
                    dt = ds.Tables[0];
                    cnMY.Close();
                }
                else
                {
                    sqlcmdSQL.CommandText = strInstrucao;
                    sqlcmdSQL.Connection = cnSQL;

                    // Same sequence on SQL Server.
                    cnSQL.Open();
                    SqlDataAdapter da = new SqlDataAdapter(sqlcmdSQL);
                    da.Fill(ds);
                    dt = ds.Tables[0];
                    cnSQL.Close();
                }


                // MAX over an empty table gives NULL, whose text is empty, so the method returns
                // 0. A caller adding 1 then gets 1 as the first code.
                foreach (DataRow registro in dt.Rows)
                {


                    if (registro[0].ToString() == "")
                    {
                        return 0;
                    }
                    return Convert.ToInt32(registro[0].ToString());
                }
                // Reached only when the result has no rows.
                return -1;

            }
            catch (Exception )
            {

                // -1 marks any failure.
                return -1;
            }

        }

        /// <summary>
        /// Returns codigo and fingerprint text in alternating order for active employees: each even
        /// index holds a code and the next odd index that employee's impressaodigital. Rows with a
        /// blank fingerprint are skipped. When the query finds no active employees the result is
        /// null, not an empty list, and failures also give null.
        /// </summary>
        public List<string> RetornalistaimpressoesativasFuncionarios(string codempresa, List<string> listasetores, bool filtrasetor, int tipobase, string strconexao)
        {
            // The DataSet receives the three selected columns.
            DataSet ds = new DataSet();

            SqlConnection cnSQL = new SqlConnection(strconexao);
            SqlCommand sqlcmdSQL = new SqlCommand(strInstrucao, cnSQL);

            MySqlConnection cnMY = new MySqlConnection(strconexao);
            MySqlCommand mycmdMYSQL = new MySqlCommand(strInstrucao, cnMY);

            try
            {
                List<string> ll = new List<string>();

                // An empty codempresa lists active employees of every company. Any other value,
                // including null, takes the filtered form, bound with @codempresa.
                if(codempresa == "")
                    strInstrucao = "SELECT codigo , impressaodigital, setor FROM funcionarios WHERE ativo <> '0'";
                else
                    strInstrucao = "SELECT codigo , impressaodigital, setor FROM funcionarios WHERE ativo <> '0' and codempresa = @codempresa";


                if (tipobase == 2)
                {
                    mycmdMYSQL.CommandText = strInstrucao;
                    mycmdMYSQL.Connection = cnMY;
                    // @codempresa is bound even when the text does not use it; null becomes "".
                    mycmdMYSQL.Parameters.AddWithValue("@codempresa", codempresa ?? "");

                    // The connection is opened for the fill and closed before the rows are
                    // scanned.
                    cnMY.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(mycmdMYSQL);
                    da.Fill(ds);
                    DataTable dt = ds.Tables[0];
                    cnMY.Close();

                    
                    // No active employee at all gives null.
                    if(dt.Rows.Count == 0)
                    {
                        return null;
                    }


                    foreach (DataRow registro in dt.Rows)
                    {
                        // The fingerprint text is read once and reused for the check and the add.
                        string idimpressao = registro["impressaodigital"].ToString();

                        if (idimpressao.Trim() != "")
                        {
                            // Without the setor filter, every active employee with a fingerprint
                            // is added.
                            if (!filtrasetor)
                            {
                                ll.Add(registro["codigo"].ToString());
                                ll.Add(idimpressao);
                            }
                            else
                            {
                                //Filtra Setores

                                //Procura no setor do funnionario
                                string SETORFUNC = registro["setor"].ToString();

                                //Busca na Lista
                                for (int i = 0; i <= listasetores.Count - 1; i++)
                                {
                                    // An employee is kept when its setor is not blank and contains
                                    // any list entry as a substring: setor "PRODUCAO 2" matches
                                    // entry "PRODUCAO". The break stops after the first hit, so
                                    // the pair is added only once. An empty entry matches every
                                    // non-blank setor, and listasetores must not be null when
                                    // filtrasetor is true, or the catch returns null.
                                    string itemsetor = listasetores[i];
                                    //Caso Encontre o Setor
                                    if (SETORFUNC.Trim() != "" && SETORFUNC.IndexOf(itemsetor) >= 0)
                                    {
                                        //Setor Encotrado
                                        ll.Add(registro["codigo"].ToString());
                                        // The code was added on the line above, so the pair stays
                                        // aligned with the code at the even index.
                                        ll.Add(idimpressao);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // If rows were found but none had a fingerprint or a matching setor, the list
                    // is empty rather than null.
                    return ll;
                }
                else
                {
                    // On SQL Server the connection is opened before binding, and Fill leaves it
                    // for the Close below.
                    cnSQL.Open();
                    sqlcmdSQL.CommandText = strInstrucao;
                    sqlcmdSQL.Connection = cnSQL;
                    sqlcmdSQL.Parameters.AddWithValue("@codempresa", codempresa ?? "");
                    SqlDataAdapter da = new SqlDataAdapter(sqlcmdSQL);
                    da.Fill(ds);
                    DataTable dt = ds.Tables[0];
                    cnSQL.Close();

                    // Same null answer for no active rows.
                    if (dt.Rows.Count == 0)
                    {
                        return null;
                    }

                    foreach (DataRow registro in dt.Rows)
                    {
                        string idimpressao = registro["impressaodigital"].ToString();

                        if (idimpressao.Trim() != "")
                        {
                            if (!filtrasetor)
                            {
                                ll.Add(registro["codigo"].ToString());
                                ll.Add(idimpressao);
                            }
                            else
                            {
                                //Filtra Setores

                                //Procura no setor do funnionario
                                string SETORFUNC = registro["setor"].ToString();

                                //Busca na Lista
                                for (int i = 0; i <= listasetores.Count - 1; i++)
                                {
                                    // Same substring match and single add per employee as in the
                                    // MySQL branch.
                                    string itemsetor = listasetores[i];
                                    //Caso Encontre o Setor
                                    if (SETORFUNC.Trim() != "" && SETORFUNC.IndexOf(itemsetor) >= 0)
                                    {
                                        //Setor Encotrado
                                        ll.Add(registro["codigo"].ToString());
                                        ll.Add(idimpressao);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // Same alternating code and fingerprint layout as the MySQL branch.
                    return ll;
                }




            }
            catch (Exception)
            {
                // Any exception gives null, the same answer as an empty result.
                return null;
            }
        }

        //CARREGA LISTA FUNCIONARIO PARA TRATAMENTO
        //CARREGA LISTA FUNCIONARIO PARA TRATAMENTO
        public Object Carregalistafuncionarios(string codigofuncionario, int tipobase, string strConexao, bool buscaporbarras, bool somenteativos)
        {
            // Returns a DataTable, typed as Object, holding full employee rows plus three empty
            // columns HTML, Inicio and Fim for the caller to fill. Returns null on failure.
            try
            {

                SqlConnection cnSQL = new SqlConnection(strConexao);
                // The commands start with the previous shared text; the statement chosen below
                // replaces it.
                SqlCommand sqlcmdSQL = new SqlCommand(strInstrucao, cnSQL);

                MySqlConnection cnMY = new MySqlConnection(strConexao);
                MySqlCommand mycmdMYSQL = new MySqlCommand(strInstrucao, cnMY);

                DataSet ds = new DataSet();

                // A non-empty numeric argument selects one employee, by codigo or, when
                // buscaporbarras is true, by barras. Anything else, such as "" or "abc", lists all
                // employees.
                if (codigofuncionario != "" & FuncoesXm.IsNumeric(codigofuncionario))
                {
                    if (buscaporbarras == false)
                    {
                        // The numeric text is bound as a parameter and compared with codigo.
                        strInstrucao = "SELECT * FROM funcionarios where codigo = @codigofuncionario ";
                    }
                    else
                    {
                        // The same text is compared with barras instead.
                        strInstrucao = "SELECT * FROM funcionarios where barras = @codigofuncionario ";
                    }

                    // The single-row query already has a WHERE, so ativo is joined with AND.
                    if (somenteativos)
                    {
                        strInstrucao = strInstrucao + " AND ativo <> '0'";
                    }
                }
                else
                {
                    strInstrucao = "SELECT * FROM funcionarios ";

                    if (somenteativos)
                    {
                        // The list form is sorted by nome only when somenteativos is true; without
                        // it there is no WHERE and no ORDER BY.
                        strInstrucao = strInstrucao + " WHERE ativo <> '0' ORDER BY nome";
                    }
                }

                

                if (tipobase == 2)
                {
                    mycmdMYSQL.CommandText = strInstrucao;
                    mycmdMYSQL.Connection = cnMY;
                    // @codigofuncionario is bound even for the unfiltered list, where the text
                    // does not use it.
                    mycmdMYSQL.Parameters.AddWithValue("@codigofuncionario", codigofuncionario ?? "");

                    // The connection is opened for the fill and closed before the columns are
                    // added.
                    cnMY.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(mycmdMYSQL);
                    da.Fill(ds);
                    DataTable dt = ds.Tables[0];
                    cnMY.Close();

                    //Coluna utilizadas para listar e abas selecionadas e iniciar preenchimento
                    DataColumn ColunaHTML = new DataColumn("HTML", typeof(string));
                    // Inicio and Fim are DateTime columns. Every existing row holds DBNull in
                    // HTML, Inicio and Fim until the caller sets them.
                    DataColumn ColunaInicio = new DataColumn("Inicio", typeof(DateTime));
                    DataColumn ColunaFim = new DataColumn("Fim", typeof(DateTime));

                    // The columns are added after Fill, so they are not part of the query and
                    // exist only in memory.
                    dt.Columns.Add(ColunaHTML);
                    dt.Columns.Add(ColunaInicio);
                    dt.Columns.Add(ColunaFim);

                    // The DataTable is returned as Object; callers cast it back.
                    return dt;
                }
                else
                {
                    // On SQL Server the connection is opened before binding, and Fill leaves it
                    // for the Close below.
                    cnSQL.Open();
                    sqlcmdSQL.CommandText = strInstrucao;
                    sqlcmdSQL.Connection = cnSQL;
                    sqlcmdSQL.Parameters.AddWithValue("@codigofuncionario", codigofuncionario ?? "");
                    SqlDataAdapter da = new SqlDataAdapter(sqlcmdSQL);
                    da.Fill(ds);
                    DataTable dt = ds.Tables[0];
                    cnSQL.Close();


                    //Coluna utilizadas para listar e abas selecionadas e iniciar preenchimento
                    DataColumn ColunaHTML = new DataColumn("HTML", typeof(string));
                    // The same three extra columns are added on this branch.
                    DataColumn ColunaInicio = new DataColumn("Inicio", typeof(DateTime));
                    DataColumn ColunaFim = new DataColumn("Fim", typeof(DateTime));

                    dt.Columns.Add(ColunaHTML);
                    dt.Columns.Add(ColunaInicio);
                    dt.Columns.Add(ColunaFim);

                    // Same Object-typed DataTable as the MySQL branch.
                    return dt;
                }

            }
            catch (Exception )
            {
                // Any failure returns null.
                return null;
            }
        }

        //RETORNA DADOS FUNCIONÁRIOS POR EMPRESA
        //RETORNA DADOS FUNCIONÁRIOS POR EMPRESA
        public List<string> Retornadadosfuncionariosporempresa(int codempresa, int tipobase, string strConexao, bool somenteativos)
        {

            // Uses the same 68-strings-per-row layout as Retornadadosfiltradosdefuncionarios, for
            // one company or for all. Failures give {"ERRO", message}.
            try
            {
                SqlConnection cnSQL = new SqlConnection(strConexao);
                SqlCommand sqlcmdSQL = new SqlCommand(strInstrucao, cnSQL);

                MySqlConnection cnMY = new MySqlConnection(strConexao);
                MySqlCommand mycmdMYSQL = new MySqlCommand(strInstrucao, cnMY);

                DataSet ds = new DataSet();


                // A codempresa above 0 filters by company and is written into the text as a quoted
                // literal such as '3'. Zero or less lists every company.
                if (codempresa > 0)
                {
                    strInstrucao = "SELECT * FROM funcionarios where codempresa = '" + codempresa + "' ";

                    if (somenteativos)
                    {
                        // The active filter and the name ordering come together and close the
                        // statement.
                        strInstrucao = strInstrucao + " AND ativo <> '0' ORDER BY nome";
                    }
                }
                else
                {
                    strInstrucao = "SELECT * FROM funcionarios ";

                    if (somenteativos)
                    {
                        // Without a company filter the active test starts the WHERE; otherwise
                        // there is no filter and no ordering.
                        strInstrucao = strInstrucao + " WHERE ativo <> '0' ORDER BY nome";
                    }
                }

                // No parameters are bound on either branch, since the company code is already in
                // the text.
                if (tipobase == 2)
                {
                    mycmdMYSQL.CommandText = strInstrucao;
                    mycmdMYSQL.Connection = cnMY;

                    // The connection is opened for the fill and closed before the list is built.
                    cnMY.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(mycmdMYSQL);
                    da.Fill(ds);
                    DataTable dt = ds.Tables[0];
                    cnMY.Close();

                    List<string> ll = new List<string>();


                    // Each employee adds 68 consecutive entries, starting with codigo.
                    foreach (DataRow registro in dt.Rows)
                    {
                        ll.Add(registro["codigo"].ToString());
                        ll.Add(registro["datacadastro"].ToString());
                        ll.Add(registro["barras"].ToString());
                        ll.Add(registro["nome"].ToString());
                        ll.Add(registro["cpf"].ToString());
                        ll.Add(registro["rg"].ToString());
                        ll.Add(registro["cargo"].ToString());
                        ll.Add(registro["setor"].ToString());
                        ll.Add(registro["nascimento"].ToString());
                        ll.Add(registro["ctps"].ToString());

                        string a0 = registro["ativo"].ToString();
                        // Flags become "1" for text "True", "1" or "-1" and "0" otherwise.
                        if (a0 == "True" | a0 == "1" | a0 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }
                        ll.Add(registro["cep"].ToString());
                        ll.Add(registro["estado"].ToString());
                        ll.Add(registro["logradouro"].ToString());
                        ll.Add(registro["numero"].ToString());
                        ll.Add(registro["complemento"].ToString());
                        ll.Add(registro["municipio"].ToString());
                        ll.Add(registro["codmunicipio"].ToString());
                        ll.Add(registro["bairro"].ToString());
                        ll.Add(registro["banco"].ToString());
                        ll.Add(registro["codigobanco"].ToString());
                        ll.Add(registro["agencia"].ToString());
                        ll.Add(registro["conta"].ToString());
                        ll.Add(registro["operacao"].ToString());
                        ll.Add(registro["salario"].ToString());

                        string a1 = registro["demitido"].ToString();
                        if (a1 == "True" | a1 == "1" | a1 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["datademitido"].ToString());
                        ll.Add(registro["PIS"].ToString());
                        ll.Add(registro["PASEP"].ToString());
                        ll.Add(registro["conjuge"].ToString());
                        ll.Add(registro["nascimento2"].ToString());
                        ll.Add(registro["filhos"].ToString());
                        ll.Add(registro["nomefilho"].ToString());
                        ll.Add(registro["telefone"].ToString());
                        ll.Add(registro["celular"].ToString());
                        ll.Add(registro["email"].ToString());
                        ll.Add(registro["email2"].ToString());


                        string a2 = registro["he01"].ToString();
                        if (a2 == "True" | a2 == "1" | a2 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["iniciohe01"].ToString());
                        ll.Add(registro["fimhe01"].ToString());

                        string a3 = registro["he02"].ToString();
                        if (a3 == "True" | a3 == "1" | a3 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["iniciohe02"].ToString());
                        ll.Add(registro["fimhe02"].ToString());


                        string a4 = registro["he03"].ToString();
                        if (a4 == "True" | a4 == "1" | a4 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["iniciohe03"].ToString());
                        ll.Add(registro["fimhe03"].ToString());


                        string a5 = registro["he04"].ToString();
                        if (a5 == "True" | a5 == "1" | a5 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["iniciohe04"].ToString());
                        ll.Add(registro["fimhe04"].ToString());
                        ll.Add(registro["percentual01"].ToString());
                        ll.Add(registro["percentual02"].ToString());
                        ll.Add(registro["percentual03"].ToString());
                        ll.Add(registro["percentual04"].ToString());
                        ll.Add(registro["codexterno"].ToString());

                        string a6 = registro["afastado"].ToString();
                        if (a6 == "True" | a6 == "1" | a6 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }
                        ll.Add(registro["dataafastado"].ToString());
                        ll.Add(registro["motivoafastado"].ToString());
                        ll.Add(registro["codempresa"].ToString());
                        ll.Add(registro["cargahoraria"].ToString());
                        ll.Add(registro["preassinalado"].ToString());

                        string a7 = registro["vale"].ToString();
                        if (a7 == "True" | a7 == "1" | a7 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["folga"].ToString());
                        ll.Add(registro["periculosidade"].ToString());
                        ll.Add(registro["insalubridade"].ToString());
                        ll.Add(registro["tiposalario"].ToString());
                        ll.Add(registro["jornada"].ToString());
                        ll.Add(registro["obs"].ToString());
                        ll.Add(registro["impressaodigital"].ToString());



                    }

                    return ll;
                }
                else
                {
                    // On SQL Server the connection is opened before the command text is set; Fill
                    // leaves it for the Close below.
                    cnSQL.Open();
                    sqlcmdSQL.CommandText = strInstrucao;
                    sqlcmdSQL.Connection = cnSQL;
                    SqlDataAdapter da = new SqlDataAdapter(sqlcmdSQL);
                    da.Fill(ds);
                    DataTable dt = ds.Tables[0];
                    cnSQL.Close();

                    List<string> ll = new List<string>();

                    

                    // This loop has to produce the same 68 entries in the same order as the MySQL
                    // loop.
                    foreach (DataRow registro in dt.Rows)
                    {
                        ll.Add(registro["codigo"].ToString());
                        ll.Add(registro["datacadastro"].ToString());
                        ll.Add(registro["barras"].ToString());
                        ll.Add(registro["nome"].ToString());
                        ll.Add(registro["cpf"].ToString());
                        ll.Add(registro["rg"].ToString());
                        ll.Add(registro["cargo"].ToString());
                        ll.Add(registro["setor"].ToString());
                        ll.Add(registro["nascimento"].ToString());
                        ll.Add(registro["ctps"].ToString());

                        string a0 = registro["ativo"].ToString();
                        if (a0 == "True" || a0 == "1" || a0 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }
                        ll.Add(registro["cep"].ToString());
                        ll.Add(registro["estado"].ToString());
                        ll.Add(registro["logradouro"].ToString());
                        ll.Add(registro["numero"].ToString());
                        ll.Add(registro["complemento"].ToString());
                        ll.Add(registro["municipio"].ToString());
                        ll.Add(registro["codmunicipio"].ToString());
                        ll.Add(registro["bairro"].ToString());
                        ll.Add(registro["banco"].ToString());
                        ll.Add(registro["codigobanco"].ToString());
                        ll.Add(registro["agencia"].ToString());
                        ll.Add(registro["conta"].ToString());
                        ll.Add(registro["operacao"].ToString());
                        ll.Add(registro["salario"].ToString());

                        string a1 = registro["demitido"].ToString();
                        if (a1 == "True" || a1 == "1" || a1 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["datademitido"].ToString());
                        ll.Add(registro["PIS"].ToString());
                        ll.Add(registro["PASEP"].ToString());
                        ll.Add(registro["conjuge"].ToString());
                        ll.Add(registro["nascimento2"].ToString());
                        ll.Add(registro["filhos"].ToString());
                        ll.Add(registro["nomefilho"].ToString());
                        ll.Add(registro["telefone"].ToString());
                        ll.Add(registro["celular"].ToString());
                        ll.Add(registro["email"].ToString());
                        ll.Add(registro["email2"].ToString());


                        string a2 = registro["he01"].ToString();
                        if (a2 == "True" || a2 == "1" || a2 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["iniciohe01"].ToString());
                        ll.Add(registro["fimhe01"].ToString());

                        string a3 = registro["he02"].ToString();
                        if (a3 == "True" || a3 == "1" || a3 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["iniciohe02"].ToString());
                        ll.Add(registro["fimhe02"].ToString());


                        string a4 = registro["he03"].ToString();
                        if (a4 == "True" || a4 == "1" || a4 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["iniciohe03"].ToString());
                        ll.Add(registro["fimhe03"].ToString());


                        string a5 = registro["he04"].ToString();
                        if (a5 == "True" || a5 == "1" || a5 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["iniciohe04"].ToString());
                        ll.Add(registro["fimhe04"].ToString());
                        ll.Add(registro["percentual01"].ToString());
                        ll.Add(registro["percentual02"].ToString());
                        ll.Add(registro["percentual03"].ToString());
                        ll.Add(registro["percentual04"].ToString());
                        ll.Add(registro["codexterno"].ToString());

                        string a6 = registro["afastado"].ToString();
                        if (a6 == "True" || a6 == "1" || a6 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }
                        ll.Add(registro["dataafastado"].ToString());
                        ll.Add(registro["motivoafastado"].ToString());
                        ll.Add(registro["codempresa"].ToString());
                        ll.Add(registro["cargahoraria"].ToString());
                        ll.Add(registro["preassinalado"].ToString());

                        string a7 = registro["vale"].ToString();
                        if (a7 == "True" || a7 == "1" || a7 == "-1")
                        {
                            ll.Add("1");
                        }
                        else
                        {
                            ll.Add("0");
                        }

                        ll.Add(registro["folga"].ToString());
                        ll.Add(registro["periculosidade"].ToString());
                        ll.Add(registro["insalubridade"].ToString());
                        ll.Add(registro["tiposalario"].ToString());
                        ll.Add(registro["jornada"].ToString());
                        ll.Add(registro["obs"].ToString());
                        ll.Add(registro["impressaodigital"].ToString());



                    }

                    // Same layout as the MySQL branch; an empty result gives an empty list.
                    return ll;
                }



            }
            catch (Exception ex)
            {
                // Callers check for "ERRO" at index 0 before reading by position.
                return new List<string>() { "ERRO", ex.Message };
            }

        }

        //LISTA FUNCIONARIOS
        //LISTA FUNCIONARIOS
        public List<Models.ItemFuncionarios> RetornaListadadosfuncionarios(int codigofuncionario, int codigoempresa, int tipobase, string strConexao, string buscaporbarras, bool somenteativos, string CPFFuncionario)
        {

            // An empty connection string returns null at once, before any object is built.
            if (strConexao == "")
            {
                return null;
            }


            try
            {
                // The commands are created inside the try, so an exception while building them
                // also ends in null.
                SqlConnection cnSQL = new SqlConnection(strConexao);
                SqlCommand sqlcmdSQL = new SqlCommand(strInstrucao, cnSQL);

                MySqlConnection cnMY = new MySqlConnection(strConexao);
                MySqlCommand mycmdMYSQL = new MySqlCommand(strInstrucao, cnMY);

                DataSet ds = new DataSet();

                // Base query: with a positive codigo, an empty buscaporbarras filters by that
                // code, while a non-empty one filters by barras and ignores the code. With codigo
                // 0 or less, a cpf that still has characters after removing punctuation and spaces
                // filters by cpf. Otherwise there is no filter.
                if (codigofuncionario > 0)
                {
                    if (buscaporbarras == "")
                    {
                        // The code goes into the text as a quoted literal such as '15'.
                        strInstrucao = "SELECT * FROM funcionarios WHERE codigo = '" + codigofuncionario + "' ";
                    }
                    else
                    {
                        // The barras text is bound as @buscaporbarras.
                        strInstrucao = "SELECT * FROM funcionarios WHERE barras = @buscaporbarras ";
                    }
                }
                else if(CPFFuncionario.Replace(".", "").Replace("-", "").Replace("/", "").Replace(" ", "").Trim() != "")
                {
                    // Punctuation is removed only for the emptiness test; the parameter receives
                    // CPFFuncionario as passed, so it must be formatted like the stored cpf.
                    // CPFFuncionario must not be null when codigo is 0 or less, or Replace throws
                    // and the catch returns null.
                    strInstrucao = "SELECT * FROM funcionarios WHERE cpf = @CPFFuncionario";
                }
                else
                {
                    strInstrucao = "SELECT * FROM funcionarios ";
                }




                // A company filter is combined with any earlier WHERE. Example: codigo 0, blank
                // cpf, codigoempresa 3 and somenteativos true build SELECT * FROM funcionarios
                // WHERE codempresa = '3' AND ativo <> '0' ORDER BY nome.
                if (codigoempresa > 0)
                {
                    // IndexOf finds WHERE past position 0 whenever a filter was written, because
                    // the text starts with SELECT.
                    if (strInstrucao.IndexOf("WHERE") > 0)
                    {
                        strInstrucao = strInstrucao + " AND codempresa = '" + codigoempresa + "'";
                    }
                    else
                    {
                        strInstrucao = strInstrucao + " WHERE codempresa = '" + codigoempresa + "'";
                    }
                }

                // Ordering by nome comes only with the active filter and closes the statement.
                if (somenteativos)
                {
                    if (strInstrucao.IndexOf("WHERE") > 0)
                    {
                        strInstrucao = strInstrucao + " AND ativo <> '0' ORDER BY nome";
                    }
                    else
                    {
                        strInstrucao = strInstrucao + " WHERE ativo <> '0' ORDER BY nome";
                    }
                }


                if (tipobase == 2)
                {
                    mycmdMYSQL.CommandText = strInstrucao;
                    mycmdMYSQL.Connection = cnMY;
                    // Both parameters are bound whatever the text uses, with null becoming "".
                    mycmdMYSQL.Parameters.AddWithValue("@buscaporbarras", buscaporbarras ?? "");
                    mycmdMYSQL.Parameters.AddWithValue("@CPFFuncionario", CPFFuncionario ?? "");

                    // The connection is opened for the fill and closed before rows are mapped.
                    cnMY.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(mycmdMYSQL);
                    da.Fill(ds);
                    DataTable dt = ds.Tables[0];
                    cnMY.Close();



                    // Each result row becomes one ItemFuncionarios in server order.
                    List<Models.ItemFuncionarios> lista = new List<Models.ItemFuncionarios>();
                    foreach (DataRow registro in dt.Rows)
                    {

                        Models.ItemFuncionarios ifun = new Models.ItemFuncionarios();

                        // codigo is parsed from its text, so it must hold an integer.
                        ifun.codigo = Convert.ToInt32(registro["codigo"].ToString());
                        ifun.datacadastro = registro["datacadastro"].ToString();
                        ifun.barras = registro["barras"].ToString();
                        ifun.nome = registro["nome"].ToString();
                        ifun.cpf = registro["cpf"].ToString();
                        ifun.rg = registro["rg"].ToString();
                        ifun.cargo = registro["cargo"].ToString();
                        ifun.setor = registro["setor"].ToString();
                        ifun.nascimento = registro["nascimento"].ToString();
                        ifun.ctps = registro["ctps"].ToString();

                        // The flags ativo, demitido, he01 to he04, afastado and vale are true only
                        // for text "True", "1" or "-1"; NULL or "0" give false.
                        string a0 = registro["ativo"].ToString();
                        if (a0 == "True" | a0 == "1" | a0 == "-1")
                        {
                            ifun.ativo = true;
                        }
                        else
                        {
                            ifun.ativo = false;
                        }

                        ifun.cep = registro["cep"].ToString();
                        ifun.estado = registro["estado"].ToString();
                        ifun.logradouro = registro["logradouro"].ToString();
                        ifun.numero = registro["numero"].ToString();
                        ifun.complemento = registro["complemento"].ToString();
                        ifun.municipio = registro["municipio"].ToString();
                        ifun.codmunicipio = registro["codmunicipio"].ToString();
                        ifun.bairro = registro["bairro"].ToString();
                        ifun.banco = registro["banco"].ToString();
                        ifun.codigobanco = registro["codigobanco"].ToString();
                        ifun.agencia = registro["agencia"].ToString();
                        ifun.conta = registro["conta"].ToString();
                        ifun.operacao = registro["operacao"].ToString();
                        ifun.salario = registro["salario"].ToString();

                        string a1 = registro["demitido"].ToString();
                        if (a1 == "True" | a1 == "1" | a1 == "-1")
                        {
                            ifun.demitido = true;
                        }
                        else
                        {
                            ifun.demitido = false;
                        }

                        ifun.datademitido = registro["datademitido"].ToString();
                        ifun.PIS = registro["PIS"].ToString();
                        ifun.PASEP = registro["PASEP"].ToString();
                        ifun.conjuge = registro["conjuge"].ToString();
                        ifun.nascimento2 = registro["nascimento2"].ToString();
                        ifun.filhos = registro["filhos"].ToString();
                        ifun.nomefilho = registro["nomefilho"].ToString();
                        ifun.telefone = registro["telefone"].ToString();
                        ifun.celular = registro["celular"].ToString();
                        ifun.email = registro["email"].ToString();
                        ifun.email2 = registro["email2"].ToString();


                        string a2 = registro["he01"].ToString();
                        if (a2 == "True" | a2 == "1" | a2 == "-1")
                        {
                            ifun.he01 = true;
                        }
                        else
                        {
                            ifun.he01 = false;
                        }

                        ifun.iniciohe01 = registro["iniciohe01"].ToString();
                        ifun.fimhe01 = registro["fimhe01"].ToString();


                        string a3 = registro["he02"].ToString();
                        if (a3 == "True" | a3 == "1" | a3 == "-1")
                        {
                            ifun.he02 = true;
                        }
                        else
                        {
                            ifun.he02 = false;
                        }


                        ifun.iniciohe02 = registro["iniciohe02"].ToString();
                        ifun.fimhe02 = registro["fimhe02"].ToString();

                        string a4 = registro["he03"].ToString();
                        if (a4 == "True" | a4 == "1" | a4 == "-1")
                        {
                            ifun.he03 = true;
                        }
                        else
                        {
                            ifun.he03 = false;
                        }

                        ifun.iniciohe03 = registro["iniciohe03"].ToString();
                        ifun.fimhe03 = registro["fimhe03"].ToString();

                        string a5 = registro["he04"].ToString();
                        if (a5 == "True" | a5 == "1" | a5 == "-1")
                        {
                            ifun.he04 = true;
                        }
                        else
                        {
                            ifun.he04 = false;
                        }



                        ifun.iniciohe04 = registro["iniciohe04"].ToString();
                        ifun.fimhe04 = registro["fimhe04"].ToString();
                        ifun.percentual01 = registro["percentual01"].ToString();
                        ifun.percentual02 = registro["percentual02"].ToString();
                        ifun.percentual03 = registro["percentual03"].ToString();
                        ifun.percentual04 = registro["percentual04"].ToString();
                        ifun.codexterno = registro["codexterno"].ToString();

                        string a6 = registro["afastado"].ToString();
                        if (a6 == "True" | a6 == "1" | a6 == "-1")
                        {
                            ifun.afastado = true;
                        }
                        else
                        {
                            ifun.afastado = false;
                        }

                        ifun.dataafastado = registro["dataafastado"].ToString();
                        ifun.motivoafastado = registro["motivoafastado"].ToString();
                        ifun.codempresa = registro["codempresa"].ToString();
                        ifun.cargahoraria = registro["cargahoraria"].ToString();
                        // preassinalado and tiposalario are parsed from text. An empty NULL makes
                        // Convert.ToInt32 throw, and the call returns null.
                        ifun.preassinalado = Convert.ToInt32(registro["preassinalado"].ToString());

                        string a7 = registro["vale"].ToString();
                        if (a7 == "True" | a7 == "1" | a7 == "-1")
                        {
                            ifun.vale = true;
                        }
                        else
                        {
                            ifun.vale = false;
                        }

                        ifun.folga = registro["folga"].ToString();
                        ifun.periculosidade = registro["periculosidade"].ToString();
                        ifun.insalubridade = registro["insalubridade"].ToString();
                        ifun.tiposalario = Convert.ToInt32(registro["tiposalario"].ToString());
                        ifun.jornada = registro["jornada"].ToString();
                        ifun.obs = registro["obs"].ToString();
                        ifun.impressaodigital = registro["impressaodigital"].ToString();

                        lista.Add(ifun);

                    }

                    // An empty result gives an empty list rather than null.
                    return lista;
                }
                else
                {
                    // On SQL Server the connection is opened before binding, and Fill leaves it
                    // for the Close below.
                    cnSQL.Open();
                    sqlcmdSQL.CommandText = strInstrucao;
                    sqlcmdSQL.Connection = cnSQL;
                    sqlcmdSQL.Parameters.AddWithValue("@buscaporbarras", buscaporbarras ?? "");
                    sqlcmdSQL.Parameters.AddWithValue("@CPFFuncionario", CPFFuncionario ?? "");
                    SqlDataAdapter da = new SqlDataAdapter(sqlcmdSQL);
                    da.Fill(ds);
                    DataTable dt = ds.Tables[0];
                    cnSQL.Close();

                    List<Models.ItemFuncionarios> lista = new List<Models.ItemFuncionarios>();
                    // This mapping repeats the MySQL branch field by field, using || in the flag
                    // tests.
                    foreach (DataRow registro in dt.Rows)
                    {

                        Models.ItemFuncionarios ifun = new Models.ItemFuncionarios();

                        ifun.codigo = Convert.ToInt32(registro["codigo"].ToString());
                        ifun.datacadastro = registro["datacadastro"].ToString();
                        ifun.barras = registro["barras"].ToString();
                        ifun.nome = registro["nome"].ToString();
                        ifun.cpf = registro["cpf"].ToString();
                        ifun.rg = registro["rg"].ToString();
                        ifun.cargo = registro["cargo"].ToString();
                        ifun.setor = registro["setor"].ToString();
                        ifun.nascimento = registro["nascimento"].ToString();
                        ifun.ctps = registro["ctps"].ToString();
               
                        string a0 = registro["ativo"].ToString();
                        if (a0 == "True" || a0 == "1" || a0 == "-1")
                        {
                            ifun.ativo = true;
                        }
                        else
                        {
                            ifun.ativo = false;
                        }
                        ifun.cep = registro["cep"].ToString();
                        ifun.estado = registro["estado"].ToString();
                        ifun.logradouro = registro["logradouro"].ToString();
                        ifun.numero = registro["numero"].ToString();
                        ifun.complemento = registro["complemento"].ToString();
                        ifun.municipio = registro["municipio"].ToString();
                        ifun.codmunicipio = registro["codmunicipio"].ToString();
                        ifun.bairro = registro["bairro"].ToString();
                        ifun.banco = registro["banco"].ToString();
                        ifun.codigobanco = registro["codigobanco"].ToString();
                        ifun.agencia = registro["agencia"].ToString();
                        ifun.conta = registro["conta"].ToString();
                        ifun.operacao = registro["operacao"].ToString();
                        ifun.salario = registro["salario"].ToString();

                        string a1 = registro["demitido"].ToString();
                        if (a1 == "True" || a1 == "1" || a1 == "-1")
                        {
                            ifun.demitido = true;
                        }
                        else
                        {
                            ifun.demitido = false;
                        }

                        ifun.datademitido = registro["datademitido"].ToString();
                        ifun.PIS = registro["PIS"].ToString();
                        ifun.PASEP = registro["PASEP"].ToString();
                        ifun.conjuge = registro["conjuge"].ToString();
                        ifun.nascimento2 = registro["nascimento2"].ToString();
                        ifun.filhos = registro["filhos"].ToString();
                        ifun.nomefilho = registro["nomefilho"].ToString();
                        ifun.telefone = registro["telefone"].ToString();
                        ifun.celular = registro["celular"].ToString();
                        ifun.email = registro["email"].ToString();
                        ifun.email2 = registro["email2"].ToString();


                        string a2 = registro["he01"].ToString();
                        if (a2 == "True" || a2 == "1" || a2 == "-1")
                        {
                            ifun.he01 = true;
                        }
                        else
                        {
                            ifun.he01 = false;
                        }

                        ifun.iniciohe01 = registro["iniciohe01"].ToString();
                        ifun.fimhe01 = registro["fimhe01"].ToString();


                        string a3 = registro["he02"].ToString();
                        if (a3 == "True" || a3 == "1" || a3 == "-1")
                        {
                            ifun.he02 = true;
                        }
                        else
                        {
                            ifun.he02 = false;
                        }


                        ifun.iniciohe02 = registro["iniciohe02"].ToString();
                        ifun.fimhe02 = registro["fimhe02"].ToString();

                        string a4 = registro["he03"].ToString();
                        if (a4 == "True" || a4 == "1" || a4 == "-1")
                        {
                            ifun.he03 = true;
                        }
                        else
                        {
                            ifun.he03 = false;
                        }

                        ifun.iniciohe03 = registro["iniciohe03"].ToString();
                        ifun.fimhe03 = registro["fimhe03"].ToString();

                        string a5 = registro["he04"].ToString();
                        if (a5 == "True" || a5 == "1" || a5 == "-1")
                        {
                            ifun.he04 = true;
                        }
                        else
                        {
                            ifun.he04 = false;
                        }



                        ifun.iniciohe04 = registro["iniciohe04"].ToString();
                        ifun.fimhe04 = registro["fimhe04"].ToString();
                        ifun.percentual01 = registro["percentual01"].ToString();
                        ifun.percentual02 = registro["percentual02"].ToString();
                        ifun.percentual03 = registro["percentual03"].ToString();
                        ifun.percentual04 = registro["percentual04"].ToString();
                        ifun.codexterno = registro["codexterno"].ToString();

                        string a6 = registro["afastado"].ToString();
                        if (a6 == "True" || a6 == "1" || a6 == "-1")
                        {
                            ifun.afastado = true;
                        }
                        else
                        {
                            ifun.afastado = false;
                        }

                        ifun.dataafastado = registro["dataafastado"].ToString();
                        ifun.motivoafastado = registro["motivoafastado"].ToString();
                        ifun.codempresa = registro["codempresa"].ToString();
                        ifun.cargahoraria = registro["cargahoraria"].ToString();
                        ifun.preassinalado = Convert.ToInt32(registro["preassinalado"].ToString());

                        string a7 = registro["vale"].ToString();
                        if (a7 == "True" || a7 == "1" || a7 == "-1")
                        {
                            ifun.vale = true;
                        }
                        else
                        {
                            ifun.vale = false;
                        }

                        ifun.folga = registro["folga"].ToString();
                        ifun.periculosidade = registro["periculosidade"].ToString();
                        ifun.insalubridade = registro["insalubridade"].ToString();
                        ifun.tiposalario = Convert.ToInt32(registro["tiposalario"].ToString());
                        ifun.jornada = registro["jornada"].ToString();
                        ifun.obs = registro["obs"].ToString();
                        ifun.impressaodigital = registro["impressaodigital"].ToString();

                        lista.Add(ifun);

                    }

                    // Same empty-list and null rules as the MySQL branch.
                    return lista;
                }



            }
            catch (Exception )
            {
                // Any exception, including a NULL in an integer column, gives null.
                return null;
            }

        }

        //RETORNA LISTA DOS CODIGOS CADASTRADOS
        //RETORNA LISTA DOS CODIGOS CADASTRADOS
        public List<string> RetornalistadecodigoscadastradosFuncionarios(int tipobase, string strConexao)
        {
            // Returns every codigo in ascending order as zero-padded text. Returns null when the
            // table is empty or the query fails.
            try
            {
                // The statement is local, so the shared field is untouched; ORDER BY keeps the
                // codes ascending.
                string strinstrucao = "SELECT codigo FROM funcionarios ORDER BY codigo ASC";

                SqlConnection cnSQL = new SqlConnection(strConexao);
                SqlCommand sqlcmdSQL = new SqlCommand(strinstrucao, cnSQL);

                MySqlConnection cnMY = new MySqlConnection(strConexao);
                MySqlCommand mycmdMYSQL = new MySqlCommand(strinstrucao, cnMY);

                DataSet ds = new DataSet();

                // tipobase 2 selects MySQL; other values select SQL Server.
                if (tipobase == 2)
                {
                    mycmdMYSQL.CommandText = strinstrucao;
                    mycmdMYSQL.Connection = cnMY;

                    // The connection is opened for the fill and closed before the codes are
                    // formatted.
                    cnMY.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(mycmdMYSQL);
                    da.Fill(ds);
                    DataTable dt = ds.Tables[0];
                    cnMY.Close();

                    // An empty table gives null, not an empty list.
                    if (dt.Rows.Count == 0)
                    {
                        return null;
                    }


                    List<string> ll = new List<string>();


                    foreach (DataRow registro in dt.Rows)
                    {


                        string z = registro["codigo"].ToString();
                        // The custom format pads to eight digits, so 42 becomes "00000042". A code
                        // with more than eight digits keeps all of them.
                        ll.Add(Convert.ToInt32(z).ToString("0000000#"));

                    }

                    return ll;
                }
                else
                {
                    // On SQL Server the connection is opened first, and Fill leaves it for the
                    // Close below.
                    cnSQL.Open();
                    sqlcmdSQL.CommandText = strinstrucao;
                    sqlcmdSQL.Connection = cnSQL;
                    SqlDataAdapter da = new SqlDataAdapter(sqlcmdSQL);
                    da.Fill(ds);
                    DataTable dt = ds.Tables[0];
                    cnSQL.Close();

                    if (dt.Rows.Count == 0)
                    {
                        return null;
                    }


                    List<string> ll = new List<string>();


                    foreach (DataRow registro in dt.Rows)
                    {


                        string z = registro["codigo"].ToString();
                        // Same eight-digit padding as the MySQL branch.
                        ll.Add(Convert.ToInt32(z).ToString("0000000#"));

                    }

                    return ll;
                }



            }
            catch (Exception ex)
            {
                // Any failure, including a non-numeric code, gives null.
                return null;
            }

        }

        //ALTERA CODIGO DE BARRAS DOS FUNCIONARIOS
        //ALTERA CODIGO DE BARRAS DOS FUNCIONARIOS
        internal bool AlteraCodigoDeBarrasFuncionario(int codigofuncionario, string codigobarras, int tipobase, string strconexao)
        {
            // Sets only barras for the row with this codigo, using a local statement rather than
            // the shared field. No App.Globais.Premium check is made, so it always targets the
            // server connection.
            string strinstrucao = "UPDATE funcionarios SET barras = @barras  Where codigo = @codigo";

            SqlConnection cnSQLAD = new SqlConnection(strconexao);
            SqlCommand sqlcmdSQLAD = new SqlCommand(strinstrucao, cnSQLAD);

            MySqlConnection cnMYAD = new MySqlConnection(strconexao);
            MySqlCommand mycmdMYSQLAD = new MySqlCommand(strinstrucao, cnMYAD);




            // The model object only carries the two arguments into the parameter calls.
            Models.ItemFuncionarios fun = new Models.ItemFuncionarios
            {
                codigo = codigofuncionario,
                barras = codigobarras
            };

            try
            {

                // tipobase 2 updates through MySQL; other values through SQL Server.
                if (tipobase == 2)
                {
                    mycmdMYSQLAD.CommandText = strinstrucao;
                    mycmdMYSQLAD.Connection = cnMYAD;

                    // The new barras value is bound as a parameter, so any characters in it are
                    // stored as data.
                    mycmdMYSQLAD.Parameters.AddWithValue("@codigo", fun.codigo);
                    mycmdMYSQLAD.Parameters.AddWithValue("@barras", fun.barras);

                    // The connection is open only for the update.
                    cnMYAD.Open();
                    mycmdMYSQLAD.ExecuteNonQuery();
                    cnMYAD.Close();
                }
                else
                {
                    sqlcmdSQLAD.CommandText = strinstrucao;
                    sqlcmdSQLAD.Connection = cnSQLAD;

                    // The same two parameters are bound on SQL Server.
                    sqlcmdSQLAD.Parameters.AddWithValue("@codigo", fun.codigo);
                    sqlcmdSQLAD.Parameters.AddWithValue("@barras", fun.barras);

                    // Open, execute and close, as in the MySQL branch.
                    cnSQLAD.Open();
                    sqlcmdSQLAD.ExecuteNonQuery();
                    cnSQLAD.Close();

                }

                // true whenever no exception occurred, even if no row has that codigo.
                return true;

            }
            catch (Exception ex)
            {
                // The message is captured but not returned; failures show only as false.
                string a = ex.Message;
                return false;
            }

        }
    }
}
