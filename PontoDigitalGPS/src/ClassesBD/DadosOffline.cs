/*
 * Stores time-clock punches, employee records and settings offline, in SQLite files named
 * "cadastros" plus the CNPJ digits under the app data folder, in a shared config.db, and partly in
 * Xamarin.Essentials Preferences. Every database method opens its own SQLiteConnection in a using
 * block, so no connection is shared between calls. The insert methods look for "such" in the
 * exception message, as in SQLite's "no such table", then create the tables and call themselves
 * again. Punches are written with Tratado false and read back either as objects or as a flat
 * string list. Separately, any code can flag a punch as handled. The Mono methods ignore any CNPJ
 * and use one fixed file name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Ponto_Digital_GPS.ViewModels;
using Xamarin.Essentials;
using System.IO;
using System.Security.Cryptography;

namespace Ponto_Digital_GPS.ClassesBD
{
    public class DadosOffline
    {
        /// <summary>
        /// Scans the list and converts each entry with Convert.ToInt32, so a non-numeric entry
        /// throws FormatException. A null list gives false.
        /// </summary>
        private bool Verificasecodigoexistenalistaoffline(int codigofuncionario, List<string> listadadosfuncionariosOffline)
        {
            if (listadadosfuncionariosOffline == null) { return false; }

            for (int f = 0; f < listadadosfuncionariosOffline.Count; f++)
            {
                int codigoaux = Convert.ToInt32(listadadosfuncionariosOffline[f]);
                if (codigofuncionario == codigoaux)
                {
                    return true; //codigo já existe
                }
            }
            return false; //codigo não existe
        }


        /// <summary>
        /// Base folder for every database file built below, with Path.Combine.
        /// </summary>
        private readonly string pasta = FileSystem.AppDataDirectory;
        public string strInstrucao = string.Empty;

        #region MODELS LOCAIS
        /// <summary>
        /// One punch record. Codigo is an auto-increment primary key, so the database generates its
        /// values.
        /// </summary>
        [Table("InseridosObj")]
        public class InseridosObj
        {
            [PrimaryKey, AutoIncrement]
            public int Codigo { get; set; }
            public string Data { get; set; }
            public string Hora { get; set; }
            public int Codigofuncionario { get; set; }
            public string Motivo { get; set; }
            public string Origem { get; set; }
            public bool Tratado { get; set; }

        }

        /// <summary>
        /// Has no primary key, so every Insert adds a new row and Codigo may repeat.
        /// </summary>
        [Table("ConfiguracoesObj")]
        public class ConfiguracoesObj
        {
            public int Codigo { get; set; }
            public string Texto01 { get; set; }
            public string Texto02 { get; set; }
            public bool Opcao { get; set; }
            public string Valor { get; set; }
        }
        /// <summary>
        /// Has no primary key either; AlteraFuncionarioOffline updates every row that shares a
        /// Codigo.
        /// </summary>
        [Table("FuncionariosObj")]
        public class FuncionariosObj
        {
            public int Codigo { get; set; }
            public string Nome { get; set; }
            public string Codigobarras { get; set; }
            public string PIS { get; set; }
            public string Foto { get; set; }
        }
        #endregion



        #region INTERAÇÃO DOS FUNCIONARIOS OFFLINE
        /// <summary>
        /// The CNPJ is stripped of '.', '/' and '-' and trimmed, so "11.111.111/0001-11" maps to
        /// cadastros11111111000111.db. Returns "1" on success, which callers test as numeric. On
        /// failure it returns error text, with the message cut to 100 characters when it is over
        /// 101.
        /// </summary>
        public string GravarFuncionarioOFFLINE(FuncionariosObj funcionario, string CNPJ)
        {
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
            try
            {
                using (var db = new SQLiteConnection(Path.Combine(pasta, "cadastros" + CNPJ + ".db")))
                {
                    db.Insert(funcionario);
                    return "1";
                }
            }
            catch (Exception exc)
            {
                string aux = exc.Message;
                // IndexOf must be above zero, so "such" only counts when it is not at the start of
                // the message. A hit means the table is missing: the schema is created and the
                // insert is retried.
                if (aux.IndexOf("such") > 0)
                {
                    CriarBancoDeDados(CNPJ);
                    return GravarFuncionarioOFFLINE(funcionario, CNPJ);
                }
                return "ERRO: Não foi possível SALVAR Funcionário OFFLINE!" + (aux.Length > 101 ? aux.Substring(0, 100) : aux);
            }
        }

        /// <summary>
        /// Creates all four tables used by the per-CNPJ file. CreateTable leaves an existing table
        /// in place, so calling this again does not wipe data. Only SQLiteException gives false;
        /// other exceptions reach the caller.
        /// </summary>
        public bool CriarBancoDeDados(string CNPJ)
        {
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            try
            {
                using (var db = new SQLiteConnection(Path.Combine(pasta, "cadastros" + CNPJ + ".db")))
                {
                    db.CreateTable<FuncionariosObj>();
                    db.CreateTable<InseridosObj>();
                    db.CreateTable<ConfiguracoesObj>();
                    db.CreateTable<Ponto_Digital_GPS.Models.ItemHorarios>();
                    return true;
                }
            }
            catch (SQLiteException)
            {
                return false;
            }
        }


        #endregion

        #region INTERAÇÃO DO PONTOS INSERIDOS OFFLINE
        /// <summary>
        /// Same insert-or-create-then-retry pattern as GravarFuncionarioOFFLINE, for punch rows.
        /// </summary>
        public string GravarinseridoOFFLINE(InseridosObj inseridos, string CNPJ)
        {
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            try
            {
                using (var db = new SQLiteConnection(Path.Combine(pasta, "cadastros" + CNPJ + ".db")))
                {
                    db.Insert(inseridos);
                    return "1";
                }
            }
            catch (Exception exc) 
            {
                string aux = exc.Message;
                if (aux.IndexOf("such") > 0)
                {
                    CriarBancoDeDados(CNPJ);
                    return GravarinseridoOFFLINE(inseridos, CNPJ);
                }
                return "ERRO: Não foi possível SALVAR inserido OFFLINE!" + (aux.Length > 101 ? aux.Substring(1, 100) : aux);
            }
        }
        /// <summary>
        /// Flattens punches into six strings per row, in the order Codigo, Data, Hora,
        /// Codigofuncionario, Motivo, Origem. Row i therefore starts at index 6*i; two kept rows
        /// give 12 strings. A null result from RetornaDadosOffline gives an empty list.
        /// </summary>
        public List<string> RetornalistaDadosOffline(string CNPJ, bool somentenaotratados)
        {            
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            DadosOffline dadosoffline = new DadosOffline();           

            // Passing 0 asks RetornaDadosOffline for all rows; filtering is done in the loop
            // below.
            List<DadosOffline.InseridosObj> dadosinseridos = dadosoffline.RetornaDadosOffline(CNPJ, 0);

            List <string> dadospontoinseriditoffline = new List<string>();

            if (dadosinseridos != null)                
                for (int c = 0; c < dadosinseridos.Count; c++)
                {
                    bool podegravar = true;
                    bool aux_tratado = dadosinseridos[c].Tratado;                    
                    // Handled rows are dropped only when somentenaotratados is true; otherwise
                    // every row is kept.
                    if (aux_tratado) { if (somentenaotratados) { podegravar = false; } }

                    if (podegravar)
                    {
                        int vai = dadosinseridos[c].Codigo;
                        dadospontoinseriditoffline.Add(Convert.ToString(vai));
                        dadospontoinseriditoffline.Add(dadosinseridos[c].Data);
                        dadospontoinseriditoffline.Add(dadosinseridos[c].Hora);
                        dadospontoinseriditoffline.Add(Convert.ToString(dadosinseridos[c].Codigofuncionario));
                        dadospontoinseriditoffline.Add(dadosinseridos[c].Motivo);
                        dadospontoinseriditoffline.Add(dadosinseridos[c].Origem);
                    }
                }

            return dadospontoinseriditoffline;
        }
        /// <summary>
        /// With code 0 it loads every punch. With any other code it runs a parameterised lookup,
        /// giving a list of zero or one row. A SQLiteException, such as a missing table, gives
        /// null, so callers must check for null.
        /// </summary>
        public List<DadosOffline.InseridosObj> RetornaDadosOffline(string CNPJ, int codigoinserido)
        {
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");

            try
            {
                using (var db = new SQLiteConnection(Path.Combine(pasta, "cadastros" + CNPJ + ".db")))
                {
                    if (codigoinserido == 0) //carrega todos
                    {return db.Table<DadosOffline.InseridosObj>().ToList(); }
                    else //carrega somente um
                    {return db.Query<DadosOffline.InseridosObj>("SELECT * FROM InseridosObj Where Codigo=?", codigoinserido);  }                    
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }

        public List<DadosOffline.InseridosObj> RetornaMaiorcodigoCadastradoinseridosOffline(string CNPJ)
        {
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            try
            {
                using (var db = new SQLiteConnection(Path.Combine(pasta, "cadastros" + CNPJ + ".db")))
                {
                    // MAX is aliased to Codigo so sqlite-net can map the single result row into
                    // the object. Only Codigo is filled; the other fields keep their defaults.
                    return db.Query<DadosOffline.InseridosObj>("SELECT MAX(codigo) AS Codigo FROM InseridosObj"); 
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        public List<DadosOffline.FuncionariosObj> RetornaMaiorcodigoCadastradoFuncionarios_OFFLINE(string CNPJ)
        {
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            try
            {
                using (var db = new SQLiteConnection(Path.Combine(pasta, "cadastros" + CNPJ + ".db")))
                {
                    // Same MAX-into-Codigo mapping as the punch query above, for the employees
                    // table.
                    return db.Query<DadosOffline.FuncionariosObj>("SELECT MAX(codigo) AS Codigo FROM FuncionariosObj");
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Builds a punch and stores it through GravarinseridoOFFLINE. It returns true only when
        /// that call returns a numeric string, i.e. "1". Any exception, for example a null data,
        /// gives false.
        /// </summary>
        public bool GravarPontoInseridoOffline(string data, string hora, int codigo, int codigofuncionario, string motivo, string origem, string CNPJ)
        {
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");            
            DadosOffline dadosoffline = new DadosOffline();
            DadosOffline.InseridosObj cadastroinserido = new DadosOffline.InseridosObj();

            try
            {
                // A blank date takes both date and time from the clock, replacing any hora that
                // was passed in.
                if (data.Trim() == "")
                {
                    data = DateTime.Now.ToString("dd/MM/yyyy");
                    hora = DateTime.Now.ToString("HH:mm");
                }
                // Dotted dates become slashed, so dd.MM.yyyy is stored as dd/MM/yyyy, the same
                // form as generated dates.
                data = data.Replace(".", "/");
                cadastroinserido.Codigo = codigo;
                cadastroinserido.Codigofuncionario = codigofuncionario;
                cadastroinserido.Data = data;
                cadastroinserido.Hora = hora;
                cadastroinserido.Motivo = motivo;
                cadastroinserido.Origem = origem;
                cadastroinserido.Tratado = false;  //O padrão é falso, pois ao sincronizar isso elimina
                if (FuncoesXm.IsNumeric(dadosoffline.GravarinseridoOFFLINE(cadastroinserido, CNPJ)))
                {
                    return true;
                }
                else
                    return false;
            }
            catch (Exception)
            {return false;}
        }

        /// <summary>
        /// Flags a single punch as handled by its Codigo. The UPDATE runs through Query and returns
        /// true even when no row matches the code.
        /// </summary>
        public bool AlterarStatusPontoOffline(string CNPJ, int codigooffline)
        {
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            try
            {
                using (var db = new SQLiteConnection(Path.Combine(pasta, "cadastros" + CNPJ + ".db")))
                {
                    db.Query<DadosOffline.InseridosObj>("UPDATE InseridosObj set tratado=true Where Codigo=?", codigooffline);
                    return true;
                }
            }
            catch (SQLiteException)
            { return false; }

        }

        #endregion

        #region INTERAÇÃO DAS CONFIGURACOES OFFLINE

        /// <summary>
        /// Creates the tables before inserting, so the "such" retry below is only a second path for
        /// a missing table.
        /// </summary>
        public string GravarConfiguracaoOFFLINE(ConfiguracoesObj configuracoes, string CNPJ)
        {
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
            CriarBancoDeDados(CNPJ);
            try
            {
                using (var db = new SQLiteConnection(Path.Combine(pasta, "cadastros" + CNPJ + ".db")))
                {
                    db.Insert(configuracoes);
                    return "1";
                }
            }
            catch (Exception exc)
            {
                string aux = exc.Message;
                if (aux.IndexOf("such") > 0)
                {
                    CriarBancoDeDados(CNPJ);
                    return GravarConfiguracaoOFFLINE(configuracoes, App.Globais.ConexaoClienteCNPJ);
                }
                return "ERRO: Não foi possível SALVAR inserido OFFLINE!" + (aux.Length > 101 ? aux.Substring(1, 100) : aux);
            }
        }

        #endregion

        #region INTERAÇÃO DOS FUNCIONARIOS OFFLINE

        /// <summary>
        /// Overwrites barcode, name, PIS and photo on every row whose codigo matches. It reports
        /// true even when nothing matched. Only SQLiteException is caught and turned into false.
        /// </summary>
        public bool AlteraFuncionarioOffline(FuncionariosObj funcionarios, string CNPJ)
        {
            try
            {
                CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
                using (var db = new SQLiteConnection(Path.Combine(pasta, "cadastros" + CNPJ + ".db")))
                {
                    db.Query<FuncionariosObj>("UPDATE FuncionariosObj set codigobarras =?, nome =?, PIS =?, foto =?  Where codigo =? ", funcionarios.Codigobarras,funcionarios.Nome, funcionarios.PIS, funcionarios.Foto, funcionarios.Codigo);
                    return true;
                }
            }
            catch (SQLiteException)
            { return false; }

        }

        #endregion

        public string RetornaCNPJemUsoOffline()
        {
            // Preferences.Get returns the empty-string default when the key is absent, so the
            // result is empty text rather than null.
            string CNPJ = Preferences.Get("CNPJTexto01", string.Empty);//Retorna a CNPJ inserido na caixa de Configuração CNPJ
            if (CNPJ != null)
            { return CNPJ; }
            else
            { return null; }
        }

        #region INTERAÇÃO DAS CONFIGURACOES GERAL OFFLINE
        /// <summary>
        /// General settings go to config.db, which is shared across all CNPJs. A missing table is
        /// handled by CriarBancoDeDados_GERAL and a retry, as in the per-CNPJ inserts.
        /// </summary>
        public string GravarConfiguracao_GERAL_OFFLINE(ConfiguracoesObj configuracoes)
        {
            try
            {
                using (var db = new SQLiteConnection(Path.Combine(pasta, "config.db")))
                {
                    db.Insert(configuracoes);
                    return "1";
                }
            }
            catch (Exception exc)
            {
                string aux = exc.Message;
                if (aux.IndexOf("such") > 0)
                {
                    CriarBancoDeDados_GERAL();
                    return GravarConfiguracao_GERAL_OFFLINE(configuracoes);
                }
                return "ERRO: Não foi possível SALVAR Configuração Geral OFFLINE!" + (aux.Length > 101 ? aux.Substring(1, 100) : aux);
            }
        }

        /// <summary>
        /// Does not touch the database; it writes four Preferences keys and always returns true.
        /// Opcao is stored as "True" or "False" text.
        /// </summary>
        public bool AlteraConfiguracao_GERAL_Offline(ConfiguracoesObj configuracoes)
        {
            Preferences.Set("CONFIGURACOESValornumerico", configuracoes.Valor);
            Preferences.Set("CONFIGURACOESValorboolean", Convert.ToString(configuracoes.Opcao));
            Preferences.Set("CONFIGURACOESTexto01", configuracoes.Texto01);
            Preferences.Set("CONFIGURACOESTexto02", configuracoes.Texto02);

            return true;
        }

        /// <summary>
        /// Only ConfiguracoesObj is created in config.db; the other tables live in the per-CNPJ
        /// files.
        /// </summary>
        public bool CriarBancoDeDados_GERAL()
        {
            try
            {
                using (var db = new SQLiteConnection(Path.Combine(pasta, "config.db")))
                {
                    db.CreateTable<ConfiguracoesObj>();
                    return true;
                }
            }
            catch (SQLiteException)
            {
                return false;
            }
        }

        // configuração local por seção (COLETA, OPCOES ...): guardada nas Preferences como seção + campo
        public static Models.ItemConfiguracaoXML CarregarXMLConfiguracao(string secao)
        {
            // Returns null only when both keys are absent; if just one exists, the other comes
            // back empty. For section "COLETA" the keys read are "COLETATEXTO01" and
            // "COLETATEXTO02".
            if (!Preferences.ContainsKey(secao + "TEXTO01") && !Preferences.ContainsKey(secao + "TEXTO02"))
            { return null; }
            return new Models.ItemConfiguracaoXML
            {
                Texto01 = Preferences.Get(secao + "TEXTO01", string.Empty),
                Texto02 = Preferences.Get(secao + "TEXTO02", string.Empty)
            };
        }

        /// <summary>
        /// The key is section plus field with no separator. A value is readable by
        /// CarregarXMLConfiguracao only when the field is exactly "TEXTO01" or "TEXTO02".
        /// </summary>
        public static void GravarConfiguracaoXMLOffline(string secao, string campo, string valor)
        {
            Preferences.Set(secao + campo, valor);
        }

        #endregion
    
        #region INTERAÇÃO DO PONTOS INSERIDOS OFFLINE PARA USUARIO_MONO

        /// <summary>
        /// The CNPJ argument is overwritten with a fixed constant, so every call writes to the same
        /// file whatever it is given. Date and time are formatted from datahora as dd/MM/yyyy and
        /// HH:mm, matching the text form used by GravarPontoInseridoOffline.
        /// </summary>
        public bool GravarPontoInseridoOfflineUsuarioMono(DateTime datahora, int codigo, int codigofuncionario, string motivo, string origem, string CNPJ)
        {
            CNPJ = "00000000000000";
            
            DadosOffline dadosoffline = new DadosOffline();
            DadosOffline.InseridosObj cadastroinserido = new DadosOffline.InseridosObj();
            try
            {
                cadastroinserido.Codigo = codigo;
                cadastroinserido.Codigofuncionario = codigofuncionario;
                cadastroinserido.Data = datahora.ToString("dd/MM/yyyy");
                cadastroinserido.Hora = datahora.ToString("HH:mm");
                cadastroinserido.Motivo = motivo;
                cadastroinserido.Origem = origem;
                cadastroinserido.Tratado = false;  //O padrão é false, pois ao sincronizar isso elimina
                if (FuncoesXm.IsNumeric(dadosoffline.GravarinseridoOFFLINE(cadastroinserido, CNPJ)))
                {
                    return true;
                }
                else
                    return false;
            }
            catch (Exception)
            { return false; }

        }

        /// <summary>
        /// Reads every employee from the same fixed-CNPJ file used by
        /// GravarPontoInseridoOfflineUsuarioMono. It returns null on SQLiteException, such as when
        /// the table has not been created yet.
        /// </summary>
        public List<DadosOffline.FuncionariosObj> RetornadadosFuncionariosOFFLINEMono()
        {            
            string CNPJ = "00000000000000";
            try
            {
                using (var db = new SQLiteConnection(Path.Combine(pasta, "cadastros" + CNPJ + ".db")))
                {
                    return db.Query<DadosOffline.FuncionariosObj>("SELECT * FROM FuncionariosObj");
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }


        #endregion

    }
}
