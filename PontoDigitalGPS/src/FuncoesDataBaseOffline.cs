/*
 * Keeps one SQLite database per company on the device and offers static lookups, searches,
 * inserts, updates and deletes over its tables of employees, companies, schedules, holidays,
 * vacations, justifications, punches, geofence areas and settings. No state is shared between
 * calls. Every database access rebuilds the file path from the CNPJ and opens and disposes its own
 * connection. CriarBancoDeDados has to create the file first. After that, readers answer null, 0
 * or false for a missing file, a blank CNPJ or a SQLite error. New codes come from MAX(codigo)+1,
 * and punch times are kept as date and time text that period queries parse back.
 */
using Ponto_Digital_GPS.Models;
using SQLite;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Ponto_Digital_GPS
{
    /// <summary>
    /// Declares no fields, so calls share nothing but the database file on disk; every member is
    /// static and needs no instance.
    /// </summary>
    class FuncoesDataBaseOffline
    {
        /// <summary>
        /// Creates the company database and all its tables, or declines when one already exists. If
        /// the file exists and excluibaseanterior is false, it returns false and leaves the file
        /// untouched. With true, it first renames the old file to a timestamped backup and then
        /// creates the tables in whatever file is at dbPath. It returns true once every table
        /// exists, and false after showing the SQLite error message.
        /// </summary>
        public static bool CriarBancoDeDados(string CNPJ, bool excluibaseanterior)
        {
            var basePath = FileSystem.AppDataDirectory;
            // Strips dots, slashes and hyphens so a formatted CNPJ becomes digits only. For
            // example, "11.222.333/0001-44" gives "11222333000144" and the file
            // "cadastros11222333000144.db". The writers below also call Trim, so a CNPJ with
            // surrounding spaces maps to a different name here than there.
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            // The backup name adds the current local time as day, month, four-digit year, hour and
            // minute before ".bkp". Two recreations within the same minute therefore want the same
            // backup name, and File.Move throws when the target already exists.
            var BackupdbPath = Path.Combine(basePath, "cadastros" + CNPJ + "_" + DateTime.Now.ToString("ddMMyyyyHHmm") + ".bkp");
            if (File.Exists(dbPath))
            {
                if (excluibaseanterior == true)
                {
                    try
                    {
                        // Renaming keeps the previous data as the backup. Any error here, such as
                        // a file in use or a backup name already taken, is swallowed, and table
                        // creation then goes on against whatever file is still at dbPath.
                        File.Move(dbPath, BackupdbPath);
                        File.Delete(dbPath);                        
                    }
                    catch (Exception) { }
                }
                else
                {
                    // A false result here means the database was already present and was kept. By
                    // the return value alone, callers cannot tell this case apart from a SQLite
                    // failure further down.
                    return false;
                }
            }

            try
            {
                // Opening the connection creates the file when it does not exist, and the using
                // block closes it before returning. storeDateTimeAsTicks: true matches every other
                // connection in this class, so DateTime columns written anywhere are read back
                // with the same encoding.
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    // sqlite-net's CreateTable creates the table for each mapped type when it is
                    // missing. When the table already exists, it adds any columns the type has
                    // gained and keeps the rows. Nineteen types are created in this block.
                    conexao.CreateTable<ItemFuncionarios>();
                    conexao.CreateTable<ItemEmpresas>();
                    conexao.CreateTable<ClassesBD.DadosOffline.FuncionariosObj>();
                    conexao.CreateTable<ItemSubCadastros>();
                    conexao.CreateTable<ItemFerias>();
                    conexao.CreateTable<ItemPreAssinalados>();
                    conexao.CreateTable<ItemJustificativas>();
                    conexao.CreateTable<ItemHorarios>();
                    conexao.CreateTable<ItemCargaporMes>();
                    conexao.CreateTable<ItemCargaHoraria>();
                    conexao.CreateTable<ItemFeriados>();
                    conexao.CreateTable<ItemDesconsiderado>();
                    conexao.CreateTable<ItemBancodeHoras>();
                    conexao.CreateTable<ItemUsuarios>();
                    conexao.CreateTable<ItemInserido>();
                    conexao.CreateTable<ItemAssinaturas>();
                    conexao.CreateTable<ItemMarcacoes>();
                    conexao.CreateTable<ItemQuadrantes>();
                    conexao.CreateTable<ItemConfiguracoes>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                // ShortAlert comes from the platform implementation of IMessage registered with
                // DependencyService. Only SQLiteException is caught here; other exception types
                // reach the caller.
                DependencyService.Get<IMessage>().ShortAlert(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Returns the user whose codigo equals codigousuario when that value is positive, and
        /// otherwise every row of ItemUsuarios. It returns null when the file is absent, the CNPJ
        /// is blank or SQLite reports an error. An empty list means the query ran and found
        /// nothing.
        /// </summary>
        internal static List<ItemUsuarios> RetornaDadosUsuariosOFFLINE(int codigousuario, string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            // A null CNPJ throws NullReferenceException at this first Replace, before any of the
            // guards below. Only RetornaDadosQuadrantesOFFLINE and
            // EstaDentroDeAlgumQuadranteAsync_OFFLINE use ?. to turn a null CNPJ into a null or
            // false result instead.
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    if (codigousuario > 0)
                    {
                        // The ? placeholder binds codigousuario as a parameter, so the number is
                        // never written into the SQL text.
                        return conexao.Query<ItemUsuarios>("SELECT * FROM ItemUsuarios Where codigo=?", codigousuario);
                    }
                    else
                    {
                        // With no positive code, the statement has no WHERE and returns every
                        // user.
                        return conexao.Query<ItemUsuarios>("SELECT * FROM ItemUsuarios ", "0");
                    }
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Applies exactly one filter, tried in this order: positive codigofuncionario, positive
        /// codigoempresa, non-blank StringBusca, non-empty barras, somenteativos, then no filter.
        /// Once an earlier filter applies, later arguments are ignored. For example, codigoempresa
        /// 3 with somenteativos true still returns that company's inactive employees.
        /// Atualizar_CargaHoraria_Funcionario_OFFLINE and RetornaCodFuncionarioViaNFC_OFFLINE pass
        /// 0, "" and false for the filters they do not want.
        /// </summary>
        internal static List<ItemFuncionarios> RetornaDadosFuncionariosOFFLINE(int codigofuncionario, string StringBusca, string barras,int codigoempresa, bool somenteativos, string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    if (codigofuncionario > 0)
                    {
                        // The code is compared as quoted text. SQLite applies the column's numeric
                        // affinity to the literal, so '42' still matches a numeric codigo of 42.
                        return conexao.Query<ItemFuncionarios>("SELECT * FROM ItemFuncionarios Where codigo ='" + codigofuncionario.ToString() + "'", codigofuncionario);
                    }

                    if (codigoempresa > 0)
                    {
                        return conexao.Query<ItemFuncionarios>("SELECT * FROM ItemFuncionarios Where codempresa=?", codigoempresa);
                    }

                    if (StringBusca != null && StringBusca.Trim() != "")
                    {
                        // Wrapping the term in % lets LIKE match it anywhere in the column.
                        // SQLite's LIKE ignores case only for ASCII letters, so "silva" finds "Da
                        // Silva", but accented letters must match case exactly.
                        string termo = "%" + StringBusca + "%";
                        string StrSQL = "SELECT * FROM ItemFuncionarios ";
                        StrSQL += " WHERE nome LIKE ?";
                        StrSQL += " OR municipio LIKE ?";
                        StrSQL += " OR bairro LIKE ?";
                        StrSQL += " OR PIS LIKE ?";
                        StrSQL += " OR CPF LIKE ?";
                        // The same term is passed five times because each ? binds by position, one
                        // per column in the OR chain.
                        return conexao.Query<ItemFuncionarios>(StrSQL, termo, termo, termo, termo, termo);
                    }

                    // Reached only when the three earlier filters are absent. A null barras also
                    // enters this branch, and barras=NULL matches no row, so the result is an
                    // empty list.
                    if(barras != "")
                    {
                        return conexao.Query<ItemFuncionarios>("SELECT * FROM ItemFuncionarios WHERE barras=?", barras);
                    }

                    if (somenteativos == true)
                    {
                        // ativo <> 0 treats any non-zero flag as active. A NULL ativo is left out
                        // because a comparison with NULL is never true.
                        return conexao.Query<ItemFuncionarios>("SELECT * FROM ItemFuncionarios WHERE ativo <> 0");
                    }

                    return conexao.Query<ItemFuncionarios>("SELECT * FROM ItemFuncionarios ", "0");
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Searches companies. Text that FuncoesXm.IsNumeric accepts is treated as an exact codigo;
        /// any other text is matched with LIKE against razaosocial, cnpj and responsavel.
        /// parametros only grows in the LIKE branch, so the numeric branch runs with an empty
        /// argument array.
        /// </summary>
        internal static List<ItemEmpresas> RetornaDadosBuscaEmpresas(string textobusca, string CNPJ, bool somenteativos)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    string StrSQL = "SELECT * FROM ItemEmpresas ";
                    List<object> parametros = new List<object>();
                    if (FuncoesXm.IsNumeric(textobusca) == true)
                    {
                        // Convert.ToInt32 normalises the text, so "007" searches codigo '7'. If
                        // IsNumeric accepts text that Int32 cannot hold, Convert.ToInt32 throws,
                        // and the SQLiteException handler does not catch it.
                        StrSQL = StrSQL + " WHERE codigo ='" + Convert.ToInt32(textobusca).ToString() + "'";
                    }
                    else
                    {
                        string termo = "%" + textobusca + "%";
                        StrSQL = StrSQL + " WHERE razaosocial LIKE ?";
                        StrSQL = StrSQL + " OR cnpj LIKE ? ";
                        StrSQL = StrSQL + " OR responsavel LIKE ? ";
                        parametros.Add(termo);
                        parametros.Add(termo);
                        parametros.Add(termo);
                    }

                    if (somenteativos == true)
                    {
                        // The active condition is appended after the whole WHERE clause built
                        // above.
                        StrSQL = StrSQL + " AND ativo <> '0'";
                    }

                    return conexao.Query<ItemEmpresas>(StrSQL, parametros.ToArray());
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Returns the company with the given positive codigo, or every company when codigoempresa
        /// is 0 or negative. It returns null for a missing file, a blank CNPJ or a SQLite error.
        /// </summary>
        internal static List<ItemEmpresas> RetornaDadosEmpresasOFFLINE(int codigoempresa, string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    if (codigoempresa > 0)
                    {
                        return conexao.Query<ItemEmpresas>("SELECT * FROM ItemEmpresas Where codigo=?", codigoempresa);
                    }
                    else
                    {
                        return conexao.Query<ItemEmpresas>("SELECT * FROM ItemEmpresas ", "0");
                    }
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }

        /// <summary>
        /// Employee search for lists. Empty text means no WHERE at all, numeric text means an exact
        /// codigo, and any other text is matched with LIKE on nome only. somenteativos either joins
        /// the existing WHERE with AND or opens the WHERE itself.
        /// </summary>
        internal static List<ItemFuncionarios> RetornaDadosBuscaFuncionarios(string textobusca, string CNPJ, bool somenteativos)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    string StrSQL = "SELECT * FROM ItemFuncionarios ";
                    List<object> parametros = new List<object>();
                    if (textobusca != "" && FuncoesXm.IsNumeric(textobusca) == true)
                    {
                        StrSQL = StrSQL + " WHERE codigo ='" + Convert.ToInt32(textobusca).ToString() + "'";
                    }
                    else if (textobusca != "")
                    {
                        StrSQL = StrSQL + " WHERE nome LIKE ?";
                        parametros.Add("%" + textobusca + "%");
                    }
                    if (somenteativos == true)
                    {
                        // IndexOf returns -1 when no WHERE was added, so "> 0" picks AND only when
                        // a filter exists. Trace: with textobusca "", the query becomes the base
                        // SELECT plus " WHERE ativo = '1'". With "ana", it becomes "... WHERE nome
                        // LIKE ? AND ativo = '1'".
                        if (StrSQL.IndexOf("WHERE") > 0)
                        {
                            // This test compares with '1' exactly, while
                            // RetornaDadosFuncionariosOFFLINE uses ativo <> 0. A value such as 2
                            // therefore counts as active there but not here.
                            StrSQL = StrSQL + " AND ativo = '1'";
                        }
                        else
                        {
                            StrSQL = StrSQL + " WHERE ativo = '1'";
                        }
                    }

                    return conexao.Query<ItemFuncionarios>(StrSQL, parametros.ToArray());
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Follows the same pattern as RetornaDadosBuscaFuncionarios but for users, and has no
        /// empty-text case. An empty textobusca takes the LIKE branch with "%%", which matches
        /// every non-null nome. The WHERE is therefore always present, and somenteativos can always
        /// join with AND.
        /// </summary>
        internal static List<ItemUsuarios> RetornaDadosBuscaUsuarios(string textobusca, string CNPJ, bool somenteativos)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    string StrSQL = "SELECT * FROM ItemUsuarios ";
                    List<object> parametros = new List<object>();
                    if (textobusca != "" && FuncoesXm.IsNumeric(textobusca) == true)
                    {
                        StrSQL = StrSQL + " WHERE codigo ='" + Convert.ToInt32(textobusca).ToString() + "'";
                    }
                    else
                    {
                        StrSQL = StrSQL + " WHERE nome LIKE ?";
                        parametros.Add("%" + textobusca + "%");
                    }

                    if (somenteativos == true)
                    {
                        StrSQL = StrSQL + " AND ativo <> '0'";
                    }
                    return conexao.Query<ItemUsuarios>(StrSQL, parametros.ToArray());
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Turns every local employee code into an eight-digit, zero-padded string: codigo 42
        /// becomes "00000042", and longer codes are written in full. It returns null when the code
        /// query returns null, and an empty list when the table is empty.
        /// </summary>
        internal static List<string> RetornalistadecodigoscadastradosFuncionarios(string CNPJ)
        {
            List<string> ListaCodigos = new List<string>();
            List<ItemFuncionarios> dados = RetornaCodigosFuncionariosOFFLINE(CNPJ);
            if (dados == null)
            {
                return null;
            }
            for (int i= 0; i<dados.Count; i++)
            {
                ListaCodigos.Add(dados[i].codigo.ToString("0000000#"));
            }
            return ListaCodigos;
        }
        /// <summary>
        /// Selects only codigo, in ascending order, so each returned ItemFuncionarios carries just
        /// the code and keeps default values in every other property.
        /// </summary>
        internal static List<ItemFuncionarios> RetornaCodigosFuncionariosOFFLINE(string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    return conexao.Query<ItemFuncionarios>("SELECT codigo FROM ItemFuncionarios ORDER BY codigo ASC", "");
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Returns the highest employee codigo in the local table, with no file check. Opening the
        /// connection creates an empty file when none exists, and the query then fails on the
        /// missing table. That error, like any other, is rethrown. An empty table gives MAX = NULL,
        /// which ExecuteScalar&lt;int&gt; returns as 0.
        /// </summary>
        internal static int RetornaMaiorCodigo_Funcionario_Local(string CNPJCLIENTE)
        {
            try
            {
                var BasePath = FileSystem.AppDataDirectory;
                var CNPJ = CNPJCLIENTE.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
                var dbPath = Path.Combine(BasePath, "cadastros" + CNPJ + ".db");
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    int ultimocodigo = conexao.ExecuteScalar<int>("SELECT MAX(codigo) FROM ItemFuncionarios");
                    return ultimocodigo;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Does the same as the employee version but for ItemInserido, and returns -1 on any
        /// failure instead of throwing. GravarPontoInserido_OFFLINE adds one to this result: a MAX
        /// of 41 gives the new punch 42, and a failure gives it codigo 0.
        /// </summary>
        internal static int RetornaMaiorCodigo_PontoInserido_Local(string CNPJCLIENTE)
        {
            try
            {
                var BasePath = FileSystem.AppDataDirectory;
                var CNPJ = CNPJCLIENTE.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
                var dbPath = Path.Combine(BasePath, "cadastros" + CNPJ + ".db");
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    int ultimocodigo = conexao.ExecuteScalar<int>("SELECT MAX(codigo) FROM ItemInserido");
                    return ultimocodigo;
                }
            }
            catch (Exception)
            {
                return -1;
            }
        }
        /// <summary>
        /// Returns the highest cargahoraria value in the monthly table, not the highest codigo. The
        /// SQL writes ItemCargaPorMes with a capital P, but SQLite table names are
        /// case-insensitive, so this reaches the same table the other methods call ItemCargaporMes.
        /// Errors are rethrown.
        /// </summary>
        internal static int RetornaMaiorCodigo_CargaPorMes_Local(string CNPJCLIENTE)
        {
            try
            {
                var BasePath = FileSystem.AppDataDirectory;
                var CNPJ = CNPJCLIENTE.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
                var dbPath = Path.Combine(BasePath, "cadastros" + CNPJ + ".db");
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    int ultimocodigo = conexao.ExecuteScalar<int>("SELECT MAX(cargahoraria) FROM ItemCargaPorMes");
                    return ultimocodigo;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Inserts one employee row exactly as given, codigo included. It returns true on success
        /// and false on any exception, such as a constraint violation; the message is kept only in
        /// a local variable.
        /// </summary>
        public static bool GravarFuncionarioOFFLINE(ItemFuncionarios dadosdocliente , string CNPJ)
        {                       
            var BasePath = FileSystem.AppDataDirectory;
            var CNPJ2 = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
            try
            {
                var dbPath = Path.Combine(BasePath, "cadastros" + CNPJ2 + ".db");
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    conexao.Insert(dadosdocliente);
                    return true;
                }
            }
            catch (Exception ex)
            {
                string msgerro = ex.Message;
                return false;
            }          
        }
        /// <summary>
        /// Reads rows of the CargapormesObj table for one year and one cargahoraria. ano is written
        /// into the SQL as an integer literal, while codigocarga is bound through ?.
        /// </summary>
        internal static List<ClassesBD.DadosCargaporMes.CargapormesObj> RetornadadosCargaHorariapormesAnual_OFFLINE(int codigocarga, int ano, List<string> listadados , string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    return conexao.Query<ClassesBD.DadosCargaporMes.CargapormesObj>("SELECT * FROM CargapormesObj WHERE ano = " + ano.ToString() + " AND cargahoraria =?", codigocarga);
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Deletes the employee with the given codigo. Query&lt;bool&gt; runs the DELETE and reads
        /// no rows, so the result is true whenever the statement executes, even if no row had that
        /// code. ExcluirPorCodigo_OFFLINE reports whether a row was actually removed.
        /// </summary>
        internal static bool ExcluirFuncionarioOFFLINE(int codigofuncionario, string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return false;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return false;
            }
            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    conexao.Query<bool>("DELETE FROM ItemFuncionarios WHERE codigo=?", codigofuncionario);
                    return true;
                }
            }
            catch (SQLiteException)
            {
                return false;
            }
        }        
        /// <summary>
        /// Loads the employee by code, overwrites cargahoraria with the new code as text, and
        /// writes the whole row back, so the other columns keep the values just read. It returns
        /// false when the employee is not found or the update throws.
        /// </summary>
        public static bool Atualizar_CargaHoraria_Funcionario_OFFLINE(int codigofuncionario, int codigocargahoraria, string CNPJ)
        {
            List<ItemFuncionarios> dados = new List<ItemFuncionarios>();
            dados = RetornaDadosFuncionariosOFFLINE(codigofuncionario, "", "", 0, false, CNPJ);
            if (dados == null || dados.Count == 0)
            {
                return false;
            }     
            ItemFuncionarios itemparaatualizar = new ItemFuncionarios();
            itemparaatualizar = dados[0];
            itemparaatualizar.cargahoraria = codigocargahoraria.ToString();
            var BasePath = FileSystem.AppDataDirectory;
            var CNPJ2 = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
            try
            {
                var dbPath = Path.Combine(BasePath, "cadastros" + CNPJ2 + ".db");
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    // sqlite-net's Update finds the row through the type's primary key and
                    // rewrites every mapped column.
                    conexao.Update(itemparaatualizar);
                    return true;
                }
            }
            catch (Exception ex)
            {
                string msgerro = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Writes all mapped columns of the given object over the row with the same primary key.
        /// Update reports no error when no row has that key, so the method still returns true in
        /// that case.
        /// </summary>
        public static bool AtualizarFuncionarioOFFLINE(ItemFuncionarios dadosdofuncionario, string CNPJ)
        {
            var BasePath = FileSystem.AppDataDirectory;
            var CNPJ2 = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
            try
            {
                var dbPath = Path.Combine(BasePath, "cadastros" + CNPJ2 + ".db");
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    conexao.Update(dadosdofuncionario);
                    return true;
                }
            }
            catch (Exception ex)
            {
                string msgerro = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Deletes one vacation row by codigo. Like the other Query&lt;bool&gt; deletes, it returns
        /// true whether or not a row matched, and false only for a missing file, a blank CNPJ or a
        /// SQLite error.
        /// </summary>
        internal static bool ExcluirFeriasOFFLINE(int codigoferias, string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return false;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return false;
            }
            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    conexao.Query<bool>("DELETE FROM ItemFerias WHERE codigo=?", codigoferias);
                    return true;
                }
            }
            catch (SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Lists every local vacation code as an eight-digit, zero-padded string; for example,
        /// codigo 7 becomes "00000007". A null from the code query is passed through.
        /// </summary>
        internal static List<string> RetornalistadecodigoscadastradosFerias(string CNPJ)
        {
            List<string> ListaCodigos = new List<string>();
            List<ItemFerias> dados = RetornaCodigosFeriasOFFLINE(CNPJ);
            if (dados == null)
            {
                return null;
            }
            for (int i = 0; i < dados.Count; i++)
            {
                ListaCodigos.Add(dados[i].codigo.ToString("0000000#"));
            }
            return ListaCodigos;
        }
        /// <summary>
        /// Only codigo is selected, in ascending order, so the other properties of each returned
        /// object keep their defaults.
        /// </summary>
        private static List<ItemFerias> RetornaCodigosFeriasOFFLINE(string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {

                    return conexao.Query<ItemFerias>("SELECT codigo FROM ItemFerias ORDER BY codigo ASC", "");
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Filters vacations by positive codigo first, then by obs equal to stringbusca, and
        /// otherwise returns all rows. The obs test is an exact match, not LIKE. A null stringbusca
        /// is not "" and so takes the obs branch, where obs=NULL matches nothing.
        /// </summary>
        internal static List<ItemFerias> RetornaDadosFeriasOFFLINE(int codigoferias, string stringbusca, string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    if (codigoferias > 0)
                    {
                        return conexao.Query<ItemFerias>("SELECT * FROM ItemFerias Where codigo=?", codigoferias);
                    }

                    if (stringbusca != "")
                    {
                        return conexao.Query<ItemFerias>("SELECT * FROM ItemFerias WHERE obs=?", stringbusca);
                    }

                    return conexao.Query<ItemFerias>("SELECT * FROM ItemFerias ", "0");
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Numeric text finds one vacation by codigo. Any other text, including "", is matched with
        /// LIKE against obs or nomefuncionario. The pattern is added twice because the two
        /// placeholders bind by position. An empty text yields "%%", which matches every row whose
        /// obs or nomefuncionario is not null.
        /// </summary>
        internal static List<ItemFerias> RetornaDadosBuscaFerias(string textobusca, string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    string StrSQL = "SELECT * FROM ItemFerias ";
                    List<object> parametros = new List<object>();
                    if (textobusca != "" && FuncoesXm.IsNumeric(textobusca) == true)
                    {
                        StrSQL = StrSQL + " WHERE codigo ='" + Convert.ToInt32(textobusca).ToString() + "'";
                    }
                    else
                    {
                        StrSQL = StrSQL + " WHERE obs LIKE ?  OR nomefuncionario LIKE ?";
                        parametros.Add("%" + textobusca + "%");
                        parametros.Add("%" + textobusca + "%");
                    }
                    return conexao.Query<ItemFerias>(StrSQL, parametros.ToArray());
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Looks up justifications with the same precedence as RetornaDadosFeriasOFFLINE: positive
        /// codigo, then obs exactly equal to stringbusca, then every row.
        /// </summary>
        internal static List<ItemJustificativas> RetornaDadosJustificativasOFFLINE(int codigojustificativa, string stringbusca, string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    if (codigojustificativa > 0)
                    {
                        return conexao.Query<ItemJustificativas>("SELECT * FROM ItemJustificativas Where codigo=?", codigojustificativa);
                    }

                    if (stringbusca != "")
                    {
                        return conexao.Query<ItemJustificativas>("SELECT * FROM ItemJustificativas WHERE obs=?", stringbusca);
                    }

                    return conexao.Query<ItemJustificativas>("SELECT * FROM ItemJustificativas ", "0");
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Numeric text finds one justification by codigo. Other text is matched with LIKE against
        /// descricao or nomefuncionario, with the pattern bound once per placeholder.
        /// </summary>
        internal static List<ItemJustificativas> RetornaDadosBuscaJustificativas(string textobusca, string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    string StrSQL = "SELECT * FROM ItemJustificativas ";
                    List<object> parametros = new List<object>();
                    if (textobusca != "" && FuncoesXm.IsNumeric(textobusca) == true)
                    {
                        StrSQL = StrSQL + " WHERE codigo ='" + Convert.ToInt32(textobusca).ToString() + "'";
                    }
                    else
                    {
                        StrSQL = StrSQL + " WHERE descricao LIKE ?  OR nomefuncionario LIKE ?";
                        parametros.Add("%" + textobusca + "%");
                        parametros.Add("%" + textobusca + "%");
                    }
                    return conexao.Query<ItemJustificativas>(StrSQL, parametros.ToArray());
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Deletes the justification with the given codigo. It returns true whenever the statement
        /// runs, whether or not a row existed.
        /// </summary>
        internal static bool ExcluirJustificativasOFFLINE(int codigojustificativa, string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return false;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return false;
            }
            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    conexao.Query<bool>("DELETE FROM ItemJustificativas WHERE codigo=?", codigojustificativa);
                    return true;
                }
            }
            catch (SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Returns the eight-digit, zero-padded codes of every justification in ascending order, or
        /// null when the underlying query returned null.
        /// </summary>
        internal static List<string> RetornalistadecodigoscadastradosJustificativas(string CNPJ)
        {
            List<string> ListaCodigos = new List<string>();
            List<ItemJustificativas> dados = RetornaCodigosJustificativasOFFLINE(CNPJ);
            if (dados == null)
            {
                return null;
            }
            for (int i = 0; i < dados.Count; i++)
            {
                ListaCodigos.Add(dados[i].codigo.ToString("0000000#"));
            }
            return ListaCodigos;
        }
        /// <summary>
        /// Selects codigo alone, so every other property of the returned objects stays at its
        /// default.
        /// </summary>
        private static List<ItemJustificativas> RetornaCodigosJustificativasOFFLINE(string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {

                    return conexao.Query<ItemJustificativas>("SELECT codigo FROM ItemJustificativas ORDER BY codigo ASC", "");
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Uses three exclusive filters. Non-empty numeric text is an exact codigo. Otherwise, a
        /// positive tiposubcadastro selects by tipo and ignores the text. Otherwise, descricao is
        /// matched with LIKE. PreencheComboSubCadastros_OFFLINE passes "", so its tipo decides the
        /// result; with tipo 0 it gets "%%", which returns every row with a non-null descricao.
        /// </summary>
        internal static List<ItemSubCadastros> RetornaDadosBuscaSubCadastros(string textobusca, int tiposubcadastro, string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    string StrSQL = "SELECT * FROM ItemSubCadastros ";
                    List<object> parametros = new List<object>();
                    if (textobusca != "" && FuncoesXm.IsNumeric(textobusca) == true)
                    {
                        StrSQL = StrSQL + " WHERE codigo ='" + Convert.ToInt32(textobusca).ToString() + "'";
                    }
                    else if (tiposubcadastro > 0)
                    {
                        // The type number is written into the SQL as quoted text, so no parameter
                        // is added for this branch.
                        StrSQL = StrSQL + " WHERE tipo = '" + tiposubcadastro.ToString() + "'";
                    }
                    else
                    {
                        StrSQL = StrSQL + " WHERE descricao LIKE ?";
                        parametros.Add("%" + textobusca + "%");
                    }

                    return conexao.Query<ItemSubCadastros>(StrSQL, parametros.ToArray());
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Applies filters in this order: positive codigo, then positive tipo, then obs exactly
        /// equal to stringbusca, then every row.
        /// </summary>
        internal static List<ItemSubCadastros> RetornaDadosSubCadastrosOFFLINE(int codigosubcadastro, string stringbusca, int tiposubcadastro, string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    if (codigosubcadastro > 0)
                    {
                        return conexao.Query<ItemSubCadastros>("SELECT * FROM ItemSubCadastros Where codigo=?", codigosubcadastro);
                    }

                    if (tiposubcadastro > 0)
                    {
                        return conexao.Query<ItemSubCadastros>("SELECT * FROM ItemSubCadastros Where tipo=?", tiposubcadastro);
                    }

                    if (stringbusca != "")
                    {
                        return conexao.Query<ItemSubCadastros>("SELECT * FROM ItemSubCadastros WHERE obs=?", stringbusca);
                    }

                    return conexao.Query<ItemSubCadastros>("SELECT * FROM ItemSubCadastros ", codigosubcadastro);
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Deletes one sub-record by codigo and returns true whenever the statement runs.
        /// </summary>
        internal static bool ExcluirSubCadastrosOFFLINE(int codigosubcadastro, string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return false;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return false;
            }
            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    conexao.Query<bool>("DELETE FROM ItemSubCadastros WHERE codigo=?", codigosubcadastro);
                    return true;
                }
            }
            catch (SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Returns the eight-digit, zero-padded sub-record codes; for example, 315 becomes
        /// "00000315".
        /// </summary>
        internal static List<string> RetornalistadecodigoscadastradosSubCadastros(string CNPJ)
        {
            List<string> ListaCodigos = new List<string>();
            List<ItemSubCadastros> dados = RetornaCodigosSubCadastrosOFFLINE(CNPJ);
            if (dados == null)
            {
                return null;
            }
            for (int i = 0; i < dados.Count; i++)
            {
                ListaCodigos.Add(dados[i].codigo.ToString("0000000#"));
            }
            return ListaCodigos;
        }
        private static List<ItemSubCadastros> RetornaCodigosSubCadastrosOFFLINE(string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {

                    return conexao.Query<ItemSubCadastros>("SELECT codigo FROM ItemSubCadastros ORDER BY codigo ASC", "");
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Returns every monthly row of one workload code across all months and years. The code is
        /// written as quoted text, so 0 finds the rows whose cargahoraria is 0.
        /// </summary>
        internal static List<ItemCargaporMes> RetornaDadosBuscaCargaHoraria(int codigocargahoraria, string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    string StrSQL = "SELECT * FROM ItemCargaporMes ";
                    StrSQL = StrSQL + " WHERE cargahoraria ='" + codigocargahoraria.ToString() + "'";
                    return conexao.Query<ItemCargaporMes>(StrSQL, "0");
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Returns the eight-digit, zero-padded schedule codes in ascending order, or null when the
        /// schedule query fails.
        /// </summary>
        internal static List<string> RetornalistadecodigoscadastradosHorarios(string CNPJ)
        {
            List<string> ListaCodigos = new List<string>();
            List<ItemHorarios> dados = RetornaCodigosHorariosOFFLINE(CNPJ);
            if (dados == null)
            {
                return null;
            }
            for (int i = 0; i < dados.Count; i++)
            {
                ListaCodigos.Add(dados[i].codigo.ToString("0000000#"));
            }
            return ListaCodigos;
        }
        internal static List<ItemHorarios> RetornaCodigosHorariosOFFLINE(string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {

                    return conexao.Query<ItemHorarios>("SELECT codigo FROM ItemHorarios ORDER BY codigo ASC", "");
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Returns the highest schedule codigo, or 0 for an empty table; errors are rethrown.
        /// </summary>
        internal static int RetornaMaiorCodigo_Horario_Local(string CNPJCLIENTE)
        {
            try
            {
                var BasePath = FileSystem.AppDataDirectory;
                var CNPJ = CNPJCLIENTE.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
                var dbPath = Path.Combine(BasePath, "cadastros" + CNPJ + ".db");
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    int ultimocodigo = conexao.ExecuteScalar<int>("SELECT MAX(codigo) FROM ItemHorarios");
                    return ultimocodigo;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Inserts a schedule row as given, codigo included. It returns false on any exception.
        /// </summary>
        internal static bool GravarHorarioOFFLINE(ItemHorarios horarios , string CNPJ)
        {
            var BasePath = FileSystem.AppDataDirectory;
            var CNPJ2 = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
            try
            {
                var dbPath = Path.Combine(BasePath, "cadastros" + CNPJ2 + ".db");
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    conexao.Insert(horarios);
                    return true;
                }
            }
            catch (Exception ex)
            {
                string msgerro = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// A positive codigo filters by code. Otherwise, a non-empty CH filters by that exact
        /// value. Otherwise, every schedule is returned. parametros stays empty unless the CH
        /// branch runs.
        /// </summary>
        internal static List<ItemHorarios> RetornaDadosBuscaHorarios(int codigo, string CH , string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    string StrSQL = "SELECT * FROM ItemHorarios ";
                    List<object> parametros = new List<object>();
                    if (codigo > 0)
                    {
                        StrSQL = StrSQL + " WHERE codigo ='" + codigo.ToString() + "'";
                    }
                    else if (CH != "")
                    {
                        StrSQL = StrSQL + " WHERE CH =?";
                        parametros.Add(CH);
                    }
                    return conexao.Query<ItemHorarios>(StrSQL, parametros.ToArray());
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Returns the monthly schedule rows for one workload code and one month and year. The code
        /// is written into the SQL, while mes and ano are bound in that order.
        /// </summary>
        internal static List<ItemCargaporMes> Retorna_EscalaGerada_OFFLINE(int codigocargahoraria, string mes, string ano , string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    string StrSQL = "SELECT * FROM ItemCargaporMes WHERE cargahoraria = '" + codigocargahoraria.ToString() + "' AND mes =? AND ano =?";
                    return conexao.Query<ItemCargaporMes>(StrSQL, mes, ano);
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Builds display strings for a picker from the sub-records of one tipo. Each item is
        /// descricao alone, or, when exibecampovalores is set, descricao followed by " - valor" and
        /// " - valor2" for whichever are non-blank. For example, "Turno A", "08:00" and "" give
        /// "Turno A - 08:00". The method returns null, never an empty list, when no sub-record
        /// matches.
        /// </summary>
        internal static IList PreencheComboSubCadastros_OFFLINE(int tiposubcadastro, bool exibecampovalores, string CNPJ)
        {
            IList _ListaQuadrantes = new System.Collections.ArrayList();
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            // RetornaDadosBuscaSubCadastros strips the CNPJ again; stripping already-clean digits
            // leaves them unchanged.
            List<ItemSubCadastros> dados = RetornaDadosBuscaSubCadastros("", tiposubcadastro, CNPJ);
            if (dados == null || dados.Count == 0)
            {
                return null;
            }
            for (int i = 0; i < dados.Count; i++)
            {
                // A null descricao, valor or valor2 makes ToString throw NullReferenceException
                // here, and this method does not catch it.
                string val1 = dados[i].descricao.ToString();
                string val2 = dados[i].valor.ToString();
                string val3 = dados[i].valor2.ToString();
                string ItemString_Exibe_ComboBox = val1;
                if (exibecampovalores == true)
                {
                    if (val2.Trim() != "")
                    {
                        ItemString_Exibe_ComboBox = ItemString_Exibe_ComboBox + " - " + val2;
                    }
                    if (val3.Trim() != "")
                    {
                        ItemString_Exibe_ComboBox = ItemString_Exibe_ComboBox + " - " + val3;
                    }
                }

                _ListaQuadrantes.Add(ItemString_Exibe_ComboBox);
            }

            return _ListaQuadrantes;
        }
        /// <summary>
        /// Returns every ItemDesconsiderado row in ascending codigo order; the SQL contains no date
        /// condition.
        /// </summary>
        internal static List<ItemDesconsiderado> RetornaListaDesconsideradosnoPeriodo(DateTime datainicio, DateTime datafim, string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }
            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    return conexao.Query<ItemDesconsiderado>("SELECT * FROM ItemDesconsiderado ORDER BY codigo ASC", "");
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Records one manual punch. It takes MAX(codigo)+1 as the new code and stores the
        /// timestamp both as the DateTime datahora and as date and time text. It returns the new
        /// code, or -1 when the insert fails. Seconds are dropped from hora, so 14:05:37 is saved
        /// as "14:05".
        /// </summary>
        internal static int GravarPontoInserido_OFFLINE(DateTime datahoramarcacao , int codigofuncionario, string motivo, string origem, string CNPJ)
        {      
            var CNPJ2 = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
            // CNPJ2 is already stripped and trimmed, so the helper's own normalisation leaves it
            // as it is and both steps open the same file.
            int codmarcacao = RetornaMaiorCodigo_PontoInserido_Local(CNPJ2);
            codmarcacao++;
            // In these format strings, '/' and ':' are the current culture's date and time
            // separators. The readers parse with InvariantCulture and "dd/MM/yyyy HH:mm:ss", and
            // RetornaDadosInseridos_por_periodo_OFFLINE replaces '.' with '/' before parsing.
            // These formats must stay in step with those readers.
            ItemInserido itemparagravar = new ItemInserido()
            {
                codigo = codmarcacao,
                codigofuncionario = codigofuncionario,
                datahora = datahoramarcacao,
                data = datahoramarcacao.ToString("dd/MM/yyyy"),
                hora = datahoramarcacao.ToString("HH:mm"),
                motivo = motivo,
                origem = origem
            };
            var BasePath = FileSystem.AppDataDirectory;           
            try
            {
                var dbPath = Path.Combine(BasePath, "cadastros" + CNPJ2 + ".db");
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    conexao.Insert(itemparagravar);
                    return codmarcacao;
                }
            }
            catch (Exception ex)
            {
                string msgerro = ex.Message;
                return -1;
            }
        }
        // deletes the row of one code from a local table (ItemInserido, ItemDesconsiderado)
        internal static bool ExcluirPorCodigo_OFFLINE(string tabela, int codigo, string CNPJ)
        {
            var BasePath = FileSystem.AppDataDirectory;
            var CNPJ2 = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
            try
            {
                var dbPath = Path.Combine(BasePath, "cadastros" + CNPJ2 + ".db");
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    // tabela is joined into the SQL, so it must be the exact table name. Execute
                    // returns the number of deleted rows, so the result is true only when a row
                    // with that codigo existed.
                    return conexao.Execute("DELETE FROM " + tabela + " WHERE codigo=?", codigo) > 0;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Returns true when at least one monthly row exists for the workload, month and year. It
        /// returns false when there is none, and also for a missing file, a blank CNPJ or a SQLite
        /// error, so false alone does not prove absence.
        /// </summary>
        internal static bool VerificaSeExisteEscalaGerada_OFFLINE(int codigocargahoraria, string mes, string ano, string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return false;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return false;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    string StrSQL = "SELECT * FROM ItemCargaporMes ";
                    StrSQL = StrSQL + " WHERE cargahoraria ='" + codigocargahoraria.ToString() + "'";
                    StrSQL = StrSQL + " AND mes =? AND ano=?";
                    List<ItemCargaporMes> dados = conexao.Query<ItemCargaporMes>(StrSQL, mes, ano);
                    if (dados.Count == 0)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            catch (SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Rewrites the monthly row that shares the object's primary key, and returns true unless
        /// Update throws.
        /// </summary>
        internal static bool Atualizarcargapormes_OFFLINE(ItemCargaporMes itemCargaporMes, string CNPJ)
        {
            var BasePath = FileSystem.AppDataDirectory;
            var CNPJ2 = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
            try
            {
                var dbPath = Path.Combine(BasePath, "cadastros" + CNPJ2 + ".db");
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    conexao.Update(itemCargaporMes);
                    return true;
                }
            }
            catch (Exception ex)
            {
                string msgerro = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Inserts one monthly schedule row, returning false on any exception.
        /// </summary>
        internal static bool GravarCargaporMes_OFFLINE(ItemCargaporMes itemCargaporMes, string CNPJ)
        {
            var BasePath = FileSystem.AppDataDirectory;
            var CNPJ2 = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
            try
            {
                var dbPath = Path.Combine(BasePath, "cadastros" + CNPJ2 + ".db");
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    conexao.Insert(itemCargaporMes);
                    return true;
                }
            }
            catch (Exception ex)
            {
                string msgerro = ex.Message;
                return false;
            }
        }
        // cabeçalho da carga horária (tabela cargahorarias do Premium), lido por RetornaDadosCargaHorarias_OFFLINE
        internal static bool GravarCargaHoraria_OFFLINE(int codigo, string nome, string CNPJ)
        {
            var dbPath = Path.Combine(FileSystem.AppDataDirectory, "cadastros" + CNPJ.Replace(".", "").Replace("/", "").Replace("-", "").Trim() + ".db");
            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    conexao.CreateTable<ItemCargaHoraria>();   // bases criadas antes desta tabela
                    // datacadastro is stored as text in the current culture's dd/MM/yyyy form, and
                    // every new header is created active with ativo 1. The caller supplies codigo.
                    conexao.Insert(new ItemCargaHoraria { codigo = codigo, datacadastro = DateTime.Now.ToString("dd/MM/yyyy"), nome = nome, ativo = 1 });
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Loads the employee by code, replaces barras and writes the whole row back.
        /// RetornaCodFuncionarioViaNFC_OFFLINE later finds employees through this field. The method
        /// returns false when the employee is missing or the update throws.
        /// </summary>
        internal static bool AlteraCodigoDeBarrasFuncionario_OFFLINE(int codigofuncionario, string codigobarras, string CNPJ)
        {
            List<ItemFuncionarios> dados = new List<ItemFuncionarios>();
            dados = RetornaDadosFuncionariosOFFLINE(codigofuncionario, "", "", 0, false, CNPJ);
            if (dados == null || dados.Count == 0)
            {
                return false;
            }
            ItemFuncionarios itemparaatualizar = new ItemFuncionarios();
            itemparaatualizar = dados[0];
            itemparaatualizar.barras = codigobarras;
            var BasePath = FileSystem.AppDataDirectory;
            var CNPJ2 = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
            try
            {
                var dbPath = Path.Combine(BasePath, "cadastros" + CNPJ2 + ".db");
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    conexao.Update(itemparaatualizar);
                    return true;
                }
            }
            catch (Exception ex)
            {
                string msgerro = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Inserts one sub-record as given, returning false on any exception.
        /// </summary>
        public static bool GravarSubCadastroOFFLINE(ItemSubCadastros subcadastros , string CNPJ)
        {
            var BasePath = FileSystem.AppDataDirectory;
            var CNPJ2 = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
            try
            {
                var dbPath = Path.Combine(BasePath, "cadastros" + CNPJ2 + ".db");
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    conexao.Insert(subcadastros);
                    return true;
                }
            }
            catch (Exception ex)
            {
                string msgerro = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Returns the highest sub-record codigo; errors are rethrown.
        /// </summary>
        internal static int RetornaMaiorCodigo_SubCadastro_Local(string CNPJCLIENTE)
        {
            try
            {
                var BasePath = FileSystem.AppDataDirectory;
                var CNPJ = CNPJCLIENTE.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
                var dbPath = Path.Combine(BasePath, "cadastros" + CNPJ + ".db");
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    int ultimocodigo = conexao.ExecuteScalar<int>("SELECT MAX(codigo) FROM ItemSubCadastros");
                    return ultimocodigo;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Filters by positive codigohorario, then by exact CH, and otherwise returns all
        /// schedules. A null CH is not "" and queries CH=NULL, which matches nothing.
        /// </summary>
        internal static List<ItemHorarios> RetornaDadosHorarios_OFFLINE(int codigohorario, string CH, string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    if (codigohorario > 0)
                    {
                        return conexao.Query<ItemHorarios>("SELECT * FROM ItemHorarios Where codigo=?", codigohorario);
                    }

                    if (CH != "")
                    {
                        return conexao.Query<ItemHorarios>("SELECT * FROM ItemHorarios WHERE CH=?", CH);
                    }
                    return conexao.Query<ItemHorarios>("SELECT * FROM ItemHorarios ", "0");
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }    
        /// <summary>
        /// A positive codigoferiado returns that holiday; otherwise every holiday is returned.
        /// </summary>
        internal static List<ItemFeriados> RetornaDadosFeriados_OFFLINE(int codigoferiado, string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    if (codigoferiado > 0)
                    {
                        return conexao.Query<ItemFeriados>("SELECT * FROM ItemFeriados Where codigo=?", codigoferiado);
                    }

                    return conexao.Query<ItemFeriados>("SELECT * FROM ItemFeriados ", "0");
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// A positive code returns that pre-marked entry; otherwise every row of ItemPreAssinalados
        /// is returned.
        /// </summary>
        internal static List<ItemPreAssinalados> RetornaDadosPreAssinalados_OFFLINE(int codigopreassinalado , string CNPJ)
        {           
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    if (codigopreassinalado > 0)
                    {
                        return conexao.Query<ItemPreAssinalados>("SELECT * FROM ItemPreAssinalados Where codigo=?", codigopreassinalado);
                    }

                    return conexao.Query<ItemPreAssinalados>("SELECT * FROM ItemPreAssinalados ", "0");
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Chooses the SQL before touching the file. Code 0 with empty mes and ano returns every
        /// row. A positive code alone, with ano only, or with mes and ano narrows by those values.
        /// Code 0 with ano only filters by ano. Any other combination with code 0 falls to the last
        /// branch, which still compares cargahoraria with '0'. For example, (0, "5", "A") looks
        /// only at rows whose cargahoraria is 0.
        /// </summary>
        internal static List<ItemCargaporMes> RetornaDadosCargaporMes_OFFLINE(int codigocargahoraria, string mes, string ano, string CNPJ)
        {
            string StrSQL;
            object[] parametros = new object[0];
            if (codigocargahoraria == 0 && mes =="" && ano =="")
            {
                StrSQL = "SELECT * FROM ItemCargaporMes";
            }
            else if (codigocargahoraria > 0)
            {
                if (mes == "" && ano == "")
                {
                    StrSQL = "SELECT * FROM ItemCargaporMes WHERE cargahoraria ='" + codigocargahoraria.ToString() +  "'";
                }
                else if (mes == "" && ano != "")
                {
                    StrSQL = "SELECT * FROM ItemCargaporMes WHERE cargahoraria ='" + codigocargahoraria.ToString() + "' AND ano =?";
                    parametros = new object[] { ano };
                }
                else
                {
                    // Also reached when mes is set but ano is "". In that case ano is bound as an
                    // empty string and only rows with an empty ano can match.
                    StrSQL = "SELECT * FROM ItemCargaporMes WHERE cargahoraria ='" + codigocargahoraria.ToString() + "' AND mes =? AND ano =?";
                    parametros = new object[] { mes, ano };
                }

            }
            else
            {
                if (mes == "" && ano != "")
                {
                    StrSQL = "SELECT * FROM ItemCargaporMes WHERE ano =?";
                    parametros = new object[] { ano };
                }
                else
                {
                    StrSQL = "SELECT * FROM ItemCargaporMes WHERE cargahoraria ='" + codigocargahoraria.ToString() + "' AND mes =? AND ano =?";
                    parametros = new object[] { mes, ano };
                }
            }

            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }
            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    // parametros is an empty array in the unfiltered and code-only cases, and then
                    // no value is bound.
                    return conexao.Query<ItemCargaporMes>(StrSQL, parametros);                    
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Reads ItemJustificativas, the same table as the justification helpers above: one row for
        /// a positive codigo, otherwise all rows.
        /// </summary>
        internal static List<ItemJustificativas> RetornaDadosApresentacoes_OFFLINE(int codigo, string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    if (codigo > 0)
                    {
                        return conexao.Query<ItemJustificativas>("SELECT * FROM ItemJustificativas Where codigo=?", codigo);
                    }

                    return conexao.Query<ItemJustificativas>("SELECT * FROM ItemJustificativas ", "0");
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Applies filters in this order: positive codigo, then positive codigofuncionario (matched
        /// against the codfuncionario column), then every bank-of-hours row.
        /// </summary>
        internal static List<ItemBancodeHoras> RetornaDadosBancodeHoras_OFFLINE(int codigo, int codigofuncionario, string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }
            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    if (codigo > 0)
                    {
                        return conexao.Query<ItemBancodeHoras>("SELECT * FROM ItemBancodeHoras Where codigo=?", codigo);
                    }

                    if (codigofuncionario > 0)
                    {
                        return conexao.Query<ItemBancodeHoras>("SELECT * FROM ItemBancodeHoras WHERE codfuncionario=?", codigofuncionario);
                    }

                    return conexao.Query<ItemBancodeHoras>("SELECT * FROM ItemBancodeHoras ", "0");
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Looks for a manual punch by the same employee at the same date and minute, using the
        /// text formats GravarPontoInserido_OFFLINE writes. It returns the codigo of the first
        /// match, or 0 when none exists, the file is missing, the CNPJ is blank or SQLite fails.
        /// Because seconds are not stored, two punches within one minute count as the same one.
        /// </summary>
        internal static int VerificaseMarcacaoInseridosExiste_OFFLINE(int codigofuncionario, DateTime dataehora, string CNPJ)
        {
            string stringdata = dataehora.ToString("dd/MM/yyyy");
            string stringhora = dataehora.ToString("HH:mm");
            string StrSQL = "SELECT codigo FROM ItemInserido where data = '" + stringdata + "' and hora ='" + stringhora + "' and codigofuncionario ='" + codigofuncionario.ToString() + "'";
                        var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return 0;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return 0;
            }
            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    // Every condition is already written into StrSQL, so the "0" argument has no
                    // placeholder to bind to.
                    List<ItemInserido> dados = conexao.Query<ItemInserido>(StrSQL, "0");
                    if (dados != null && dados.Count > 0)
                    {
                        return dados[0].codigo;
                    }

                    return 0;
                }
            }
            catch (SQLiteException)
            {
                return 0;
            }
        }
        /// <summary>
        /// Builds ItemMarcacao entries from local manual punches. Every ItemInserido row is read
        /// and its data and hora are parsed back into a DateTime. Rows inside the window from
        /// datainicio to the last second of datafim's day get the employee's name and CPF,
        /// coordinates taken from motivo and, when ProcessarEndereco is set, an address. The result
        /// is empty when nothing falls inside, and null for a missing file, a blank CNPJ or a
        /// SQLite error.
        /// </summary>
        internal static async Task<List<ItemMarcacao>> RetornadadosmarcacoesPorPeriodo_OFFLINEAsync(int codigofuncionario, bool filtraperiodo, DateTime datainicio, DateTime datafim, string CNPJ, bool ProcessarEndereco)
        {
            List<ItemMarcacao> listadados = new List<ItemMarcacao>();
            string StrSQL;
            if (codigofuncionario == 0)
            {
                StrSQL = "SELECT * FROM ItemInserido";
            }
            else
            {
                StrSQL = "SELECT * FROM ItemInserido WHERE codigofuncionario = '" + codigofuncionario.ToString() + "'";
            }

            if (filtraperiodo == true)
            {
                string StrDataInicio = datainicio.ToString("yyyy-MM-dd") + " 00:00:00";
                string StrDataFim = datafim.ToString("yyyy-MM-dd") + " 23:59:59";
                if (StrSQL.Contains("WHERE"))
                {
                    StrSQL = StrSQL + " AND data BETWEEN '" + StrDataInicio + "' AND '" + StrDataFim + "'";
                }
                else
                {
                    StrSQL = StrSQL + " WHERE data BETWEEN '" + StrDataInicio + "' AND '" + StrDataFim + "'";
                }
            }
            
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }
            try
            {
                ClassesBD.DadosFuncionarios DadosdosFuncionarios = new ClassesBD.DadosFuncionarios();
                List<ItemFuncionarios> listadadosfuncionarios = new List<ItemFuncionarios>();
                // The employee list comes from ClassesBD.DadosFuncionarios using
                // App.Globais.tipobase and App.Globais.ConexaoClienteCrypt, not from this local
                // database. It is loaded once, before the loop, so each row's name and CPF are
                // looked up in memory.
                listadadosfuncionarios = DadosdosFuncionarios.RetornaDadosFuncionarios(0, "", "","", false, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                DateTime DataInicial = datainicio;
                // Moves the end to one second before the next day. A datafim at 00:00 on day D
                // becomes 23:59:59 on day D, so the whole last day is included. A datafim that
                // already carries a time of day pushes the end into the following day by that
                // amount.
                DateTime DataFinal = datafim.AddDays(1).AddSeconds(-1);
                string StrTemporaria1 = DataInicial.ToString("yyyy-MM-dd HH:mm:ss");
                string StrTemporaria2 = DataFinal.ToString("yyyy-MM-dd HH:mm:ss");



                string StrTemporaria3 = "SELECT * FROM ItemInserido";
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    // The rows actually read are the whole table, selected by StrTemporaria3; the
                    // loop below keeps or drops each row by comparing parsed timestamps with the
                    // window.
                    List<ItemInserido> listaitemInseridos = conexao.Query<ItemInserido>(StrTemporaria3, "0");
                    if (listaitemInseridos != null && listaitemInseridos.Count > 0)
                    {
                        for (int i = 0; i < listaitemInseridos.Count; i++)
                        {
                            string StringDataHoraCompleta = listaitemInseridos[i].data.ToString() + " " + listaitemInseridos[i].hora.ToString() + ":00";
                            // data and hora are joined with ":00" for seconds and parsed with
                            // InvariantCulture, so they must look like "dd/MM/yyyy" and "HH:mm"
                            // with '/' and ':'. A row in any other shape throws FormatException,
                            // which the SQLiteException handler does not catch, so the whole call
                            // fails.
                            var dataehoraconvertida = DateTime.ParseExact(StringDataHoraCompleta, "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                           
                            if (dataehoraconvertida >= DataInicial && dataehoraconvertida <= DataFinal)
                            {
                                ItemMarcacao lista = new ItemMarcacao();
                                lista.codigo = listaitemInseridos[i].codigo;
                                int codigofun = listaitemInseridos[i].codigofuncionario;
                                lista.codfuncionario = codigofun;                                
                                // RetornaNomeFuncionarionaLista and RetornaCPFFuncionarionaLista
                                // search the preloaded list by employee code.
                                lista.nome = FuncoesXm.RetornaNomeFuncionarionaLista(codigofun, listadadosfuncionarios);
                                lista.cpf = FuncoesXm.RetornaCPFFuncionarionaLista(codigofun, listadadosfuncionarios);
                                string stringdata = listaitemInseridos[i].data;
                                string stringhora = listaitemInseridos[i].hora;
                                string StringDataHoraConvertida = stringdata + " " + stringhora + ":00";
                                // Repeats the parse above to fill dataehora with the punch's date
                                // and minute.
                                DateTime dataehoraparastart = DateTime.ParseExact(StringDataHoraConvertida, "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                                lista.dataehora = dataehoraparastart;
                                lista.latitude = "";
                                lista.longitude = "";
                                lista.obs = "";
                                lista.urlmapa = "";
                                string motivo = listaitemInseridos[i].motivo;

                                // motivo holds coordinates as "latitude:longitude", split at the
                                // first colon. For example, "-1,5:-2,25" gives latitude "-1,5" and
                                // longitude "-2,25", and urlmapa uses them with commas turned into
                                // dots. If motivo has no colon or starts with one, the empty
                                // coordinate and link fields set above remain. A null motivo
                                // throws at Trim.
                                if (motivo.Trim() != "")
                                {
                                    int posc = motivo.IndexOf(":");
                                    if (posc > 0)
                                    {
                                        string latitude = motivo.Substring(0, posc);
                                        string longitude = motivo.Substring(posc + 1);
                                        string urlmapa = "https://maps.example/plataformaX/geolocalor.htm?" + latitude.Replace(",",".") + "=" + longitude.Replace(",", ".");
                                        lista.latitude = latitude;
                                        lista.longitude = longitude;
                                        if(ProcessarEndereco == true)
                                        {
                                            // Each address lookup is awaited in turn, so with
                                            // ProcessarEndereco on, the call takes one lookup per
                                            // matching row that has coordinates.
                                            lista.obs = await FuncoesXm.RetornaEnderecoGPS(latitude, longitude);
                                        }
                                        else
                                        {
                                            lista.obs = "";
                                        }
                                        
                                        lista.urlmapa = urlmapa;
                                    }
                                }

                                // Convert.ToInt32 needs origem to hold an integer value or numeric
                                // text; other text throws FormatException.
                                lista.origem = Convert.ToInt32(listaitemInseridos[i].origem);
                                listadados.Add(lista);                         
                            }
                        }
                    }
                }

                return listadados;
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Returns the highest justification codigo; errors are rethrown.
        /// </summary>
        internal static int RetornaMaiorCodigo_Justificativa_Local(string CNPJCLIENTE)
        {
            try
            {
                var BasePath = FileSystem.AppDataDirectory;
                var CNPJ = CNPJCLIENTE.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
                var dbPath = Path.Combine(BasePath, "cadastros" + CNPJ + ".db");
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    int ultimocodigo = conexao.ExecuteScalar<int>("SELECT MAX(codigo) FROM ItemJustificativas");
                    return ultimocodigo;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Inserts one justification as given, returning false on any exception.
        /// </summary>
        internal static bool GravarJustificativaOFFLINE(ItemJustificativas apresentacoes, string CNPJ)
        {
            var BasePath = FileSystem.AppDataDirectory;
            var CNPJ2 = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "").Trim();

            try
            {
                var dbPath = Path.Combine(BasePath, "cadastros" + CNPJ2 + ".db");
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    conexao.Insert(apresentacoes);
                    return true;
                }
            }
            catch (Exception ex)
            {
                string msgerro = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Returns the highest holiday codigo; errors are rethrown.
        /// </summary>
        internal static int RetornaMaiorCodigo_Feriado_Local(string CNPJCLIENTE)
        {
            try
            {
                var BasePath = FileSystem.AppDataDirectory;
                var CNPJ = CNPJCLIENTE.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
                var dbPath = Path.Combine(BasePath, "cadastros" + CNPJ + ".db");
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    int ultimocodigo = conexao.ExecuteScalar<int>("SELECT MAX(codigo) FROM ItemFeriados");
                    return ultimocodigo;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Inserts one holiday as given, returning false on any exception.
        /// </summary>
        internal static bool GravarFeriadoOFFLINE(ItemFeriados feriados, string CNPJ)
        {
            var BasePath = FileSystem.AppDataDirectory;
            var CNPJ2 = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
            try
            {
                var dbPath = Path.Combine(BasePath, "cadastros" + CNPJ2 + ".db");
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    conexao.Insert(feriados);
                    return true;
                }
            }
            catch (Exception ex)
            {
                string msgerro = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Deletes a holiday by codigo and returns true whenever the DELETE runs.
        /// </summary>
        internal static bool ExcluirFeriado_OFFLINE(int codigoFeriado, string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return false;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return false;
            }
            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    conexao.Query<bool>("DELETE FROM ItemFeriados WHERE codigo=?", codigoFeriado);
                    return true;
                }
            }
            catch (SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Returns the highest vacation codigo; errors are rethrown.
        /// </summary>
        internal static int RetornaMaiorCodigo_Ferias_Local(string CNPJCLIENTE)
        {
            try
            {
                var BasePath = FileSystem.AppDataDirectory;
                var CNPJ = CNPJCLIENTE.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
                var dbPath = Path.Combine(BasePath, "cadastros" + CNPJ + ".db");
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    int ultimocodigo = conexao.ExecuteScalar<int>("SELECT MAX(codigo) FROM ItemFerias");
                    return ultimocodigo;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Inserts one vacation as given, returning false on any exception.
        /// </summary>
        internal static bool GravarFerias_OFFLINE(ItemFerias ferias, string CNPJ)
        {
            var BasePath = FileSystem.AppDataDirectory;
            var CNPJ2 = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
            try
            {
                var dbPath = Path.Combine(BasePath, "cadastros" + CNPJ2 + ".db");
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    conexao.Insert(ferias);
                    return true;
                }
            }
            catch (Exception ex)
            {
                string msgerro = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Deletes the vacation with the given codigo, with the same results as
        /// ExcluirFeriasOFFLINE.
        /// </summary>
        internal static bool ExcluirFerias_OFFLINE(int codigoFerias, string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return false;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return false;
            }
            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    conexao.Query<bool>("DELETE FROM ItemFerias WHERE codigo=?", codigoFerias);
                    return true;
                }
            }
            catch (SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Deletes one geofence area by codigo and returns true whenever the statement runs.
        /// </summary>
        internal static bool ExcluirQuadrante_OFFLINE(int codigoQuadrante, string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return false;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return false;
            }
            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    conexao.Query<bool>("DELETE FROM ItemQuadrantes WHERE codigo=?", codigoQuadrante);
                    return true;
                }
            }
            catch (SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Deletes one schedule by codigo and returns true whenever the statement runs.
        /// </summary>
        internal static bool ExcluirHorario_OFFLINE(int codigoHorario, string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return false;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return false;
            }
            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    conexao.Query<bool>("DELETE FROM ItemHorarios WHERE codigo=?", codigoHorario);
                    return true;
                }
            }
            catch (SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// A string-list version of RetornadadosmarcacoesPorPeriodo_OFFLINEAsync, with the same
        /// full-table read and time-window test but no enrichment. Each matching punch adds six
        /// consecutive strings: codigo, data, hora, codigofuncionario, motivo and origem. Punch k
        /// therefore sits at indices 6k to 6k+5, and the number of punches is Count / 6.
        /// </summary>
        internal static List<string> RetornadadosmarcacoesPorPeriodo_OFFLINE(int codigofuncionario, bool filtraperiodo, DateTime datainicio, DateTime datafim, string CNPJ)
        {           
            string StrSQL;
            if (codigofuncionario == 0)
            {
                StrSQL = "SELECT * FROM ItemInserido";
            }
            else
            {
                StrSQL = "SELECT * FROM ItemInserido WHERE codigofuncionario = '" + codigofuncionario.ToString() + "'";
            }

            if (filtraperiodo == true)
            {
                string StrDataInicio = datainicio.ToString("yyyy-MM-dd") + " 00:00:00";
                string StrDataFim = datafim.ToString("yyyy-MM-dd") + " 23:59:59";
                if (StrSQL.Contains("WHERE"))
                {
                    StrSQL = StrSQL + " AND data BETWEEN '" + StrDataInicio + "' AND '" + StrDataFim + "'";
                }
                else
                {
                    StrSQL = StrSQL + " WHERE data BETWEEN '" + StrDataInicio + "' AND '" + StrDataFim + "'";
                }
            }

            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }
            try
            {
                ClassesBD.DadosFuncionarios DadosdosFuncionarios = new ClassesBD.DadosFuncionarios();
                List<ItemFuncionarios> listadadosfuncionarios = new List<ItemFuncionarios>();
                listadadosfuncionarios = DadosdosFuncionarios.RetornaDadosFuncionarios(0, "", "", "", false, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                DateTime DataInicial = datainicio;
                DateTime DataFinal = datafim.AddDays(1).AddSeconds(-1);
                string StrTemporaria1 = DataInicial.ToString("yyyy-MM-dd HH:mm:ss");
                string StrTemporaria2 = DataFinal.ToString("yyyy-MM-dd HH:mm:ss");

                string StrTemporaria3 = "SELECT * FROM ItemInserido";
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    // As in the async version, the whole table is read and the window test happens
                    // in memory.
                    List<ItemInserido> listaitemInseridos = conexao.Query<ItemInserido>(StrTemporaria3, "0");
                    List<string> listadados = new List<string>();
                    if (listaitemInseridos != null && listaitemInseridos.Count > 0)
                    {
                        for (int i = 0; i < listaitemInseridos.Count; i++)
                        {
                            string StringDataHoraCompleta = listaitemInseridos[i].data.ToString() + " " + listaitemInseridos[i].hora.ToString() + ":00";
                            var dataehoraconvertida = DateTime.ParseExact(StringDataHoraCompleta, "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                            if (dataehoraconvertida >= DataInicial && dataehoraconvertida <= DataFinal)
                            {
                                // The order of these six Adds is the record layout callers index
                                // into; reordering them shifts every field for every reader.
                                listadados.Add(listaitemInseridos[i].codigo.ToString());
                                listadados.Add(listaitemInseridos[i].data.ToString());
                                listadados.Add(listaitemInseridos[i].hora.ToString());
                                listadados.Add(listaitemInseridos[i].codigofuncionario.ToString());
                                listadados.Add(listaitemInseridos[i].motivo.ToString());
                                listadados.Add(listaitemInseridos[i].origem.ToString());
                            }
                        }
                    }

                    return listadados;
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Finds the employee whose barras equals the NFC text by passing it as the barras filter
        /// with every earlier filter off. It returns that employee's codigo (the first when several
        /// share the value), or -1 when none match or the lookup returns null. An empty nfc skips
        /// the barras filter, so the first of all employees is returned.
        /// </summary>
        internal static int RetornaCodFuncionarioViaNFC_OFFLINE(string nfc, string CNPJ)
        {
            List<ItemFuncionarios> itemf = new List<ItemFuncionarios>();
            itemf = RetornaDadosFuncionariosOFFLINE(0, "", nfc, 0, false, CNPJ);
            if (itemf == null || itemf.Count == 0)
            {
                return -1;
            }
            return itemf[0].codigo;
        }
        /// <summary>
        /// Returns every manual punch of one employee, or of all employees when codigofuncionario
        /// is 0; the code is written into the SQL as quoted text.
        /// </summary>
        internal static List<ItemInserido> RetornadadosInseridos_OFFLINE(int codigofuncionario, string CNPJ)
        {
            string StrSQL;
            if (codigofuncionario == 0)
            {
                StrSQL = "SELECT * FROM ItemInserido";
            }
            else
            {
                StrSQL = "SELECT * FROM ItemInserido WHERE codigofuncionario = '" + codigofuncionario.ToString() + "'";
            }
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }
            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    return conexao.Query<ItemInserido>(StrSQL, "0");                    
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Filters by date only, in memory. It reads all punches and keeps those whose data, after
        /// '.' is turned into '/', falls between the dates of datainicio and datafim inclusive.
        /// Times are ignored, so a datafim at 09:00 still includes that whole day.
        /// </summary>
        internal static List<ItemInserido> RetornaDadosInseridos_por_periodo_OFFLINE(DateTime datainicio, DateTime datafim, string CNPJ)
        {
            List<ItemInserido> dados = RetornadadosInseridos_OFFLINE(0, CNPJ);
            if (dados == null)
            {
                return null;
            }
            // The date is parsed twice per item. A data in any other shape makes ParseExact throw
            // out of FindAll, and nothing here catches it.
            return dados.FindAll(item => DateTime.ParseExact(item.data.Replace(".", "/"), "dd/MM/yyyy", CultureInfo.InvariantCulture) >= datainicio.Date
                && DateTime.ParseExact(item.data.Replace(".", "/"), "dd/MM/yyyy", CultureInfo.InvariantCulture) <= datafim.Date);
        }
        /// <summary>
        /// Deletes every manual punch. Afterwards MAX(codigo) is 0 again, so
        /// GravarPontoInserido_OFFLINE restarts numbering at 1.
        /// </summary>
        internal static bool ResetarMarcacoes_OFFLINE(string CNPJ)
        {
            string StrSQL = "DELETE FROM ItemInserido";
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return false;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return false;
            }
            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    conexao.Query<bool>(StrSQL, "0");
                    return true;
                }
            }
            catch (SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Counts rows with a non-null codigo. A result of 0 also stands for a missing file, a
        /// blank CNPJ or a SQLite error.
        /// </summary>
        internal static int RetornaTotalFuncionarios_OFFLINE(string CNPJ)
        {
            string StrSQL = "SELECT COUNT(codigo) FROM ItemFuncionarios";
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return 0;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return 0;
            }
            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    int total = conexao.ExecuteScalar<int>(StrSQL);

                    return total;
                }
            }
            catch (SQLiteException)
            {
                return 0;
            }
        }
        /// <summary>
        /// Replaces the local employee table with the active employees returned by
        /// ClassesBD.DadosFuncionarios. A null or empty result returns false before anything local
        /// changes. Otherwise the rows are deleted, the sequence entry removed, and the table
        /// dropped and recreated from the ItemFuncionarios mapping. Each employee is then inserted,
        /// and the method returns true only when every insert succeeded. A partial failure leaves
        /// only the inserted employees locally.
        /// </summary>
        internal static bool Sincronizar_Funcionarios_OFFLINE(string CNPJ)
        {
            ClassesBD.DadosFuncionarios DadosdosFuncionarios = new ClassesBD.DadosFuncionarios();
            List<ItemFuncionarios> dados = new List<ItemFuncionarios>();
            dados = DadosdosFuncionarios.RetornaDadosFuncionarios(0, "", "","", true, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            if (dados == null || dados.Count == 0)
            {
                return false;
            }
            // These four steps run in this order and their results are not checked. Dropping and
            // recreating makes the table follow the current shape of ItemFuncionarios, and
            // removing the sqlite_sequence entry restarts any AUTOINCREMENT counter.
            ResetarFuncionarios_OFFLINE(CNPJ);
            ReiniciarContagemTabelaFuncionarios(CNPJ);
            DeletarTabelaFuncionarios(CNPJ);
            CriarTabelaFuncionarios(CNPJ);
            int gravados = 0;
            for (int i = 0; i < dados.Count; i++)
            {
                try
                {
                    // A false result leaves gravados short of dados.Count, which makes the method
                    // return false at the end.
                    if (GravarFuncionarioOFFLINE(dados[i], CNPJ))
                    {
                        gravados++;
                    }
                }
                catch (Exception ex)
                {
                    DependencyService.Get<IMessage>().ShortAlert("Não foi Possível Sincronizar Funcionários: " + ex.Message);
                }
            }
            if (gravados == dados.Count)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Creates ItemFuncionarios from the class mapping if it is missing. Errors are ignored
        /// here and only show later, when the inserts fail.
        /// </summary>
        private static void CriarTabelaFuncionarios(string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return;
            }
            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    conexao.CreateTable<ItemFuncionarios>();
                }
            }
            catch (SQLiteException)
            {                
            }
        }
        /// <summary>
        /// Drops ItemFuncionarios when present; with IF EXISTS, an absent table is not an error. It
        /// returns Execute's result, or 0 for a missing file, a blank CNPJ or a SQLite error.
        /// </summary>
        private static int DeletarTabelaFuncionarios(string CNPJ)
        {
            string StrSQL = "DROP TABLE IF EXISTS ItemFuncionarios";
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return 0;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return 0;
            }
            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    return conexao.Execute(StrSQL);                   
                }
            }
            catch (SQLiteException)
            {
                return 0;
            }
        }
        /// <summary>
        /// Removes the entry SQLite keeps in sqlite_sequence for AUTOINCREMENT tables. A DELETE
        /// produces no result row, so ExecuteScalar&lt;bool&gt; gives false even when it worked.
        /// When the database has no AUTOINCREMENT table, sqlite_sequence does not exist, the
        /// statement raises SQLiteException, and the result is also false.
        /// </summary>
        private static bool ReiniciarContagemTabelaFuncionarios(string CNPJ)
        {
            string StrSQL = "DELETE FROM sqlite_sequence WHERE name = 'ItemFuncionarios'";
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return false;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return false;
            }
            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                   return conexao.ExecuteScalar<bool>(StrSQL);                    
                }
            }
            catch (SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Deletes every employee row. The bool comes from ExecuteScalar on a DELETE, which yields
        /// no row, so it is false when the statement succeeds.
        /// </summary>
        internal static bool ResetarFuncionarios_OFFLINE(string CNPJ)
        {
            string StrSQL = "DELETE FROM ItemFuncionarios";
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return false;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return false;
            }
            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {

                    return conexao.ExecuteScalar<bool>(StrSQL);                    
                }
            }
            catch (SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Returns one day's punches as flat strings, six per punch, in the same order as
        /// RetornadadosmarcacoesPorPeriodo_OFFLINE. The day is matched as "dd/MM/yyyy" text in the
        /// current culture, the same way GravarPontoInserido_OFFLINE writes it. codigofuncionario 0
        /// means every employee. The list is empty when there are no punches, and null for a
        /// missing file, a blank CNPJ or a SQLite error.
        /// </summary>
        internal static List<string> RetornaListaInseridosnaData_OFFLINE(int codigofuncionario, DateTime dataconsulta, string CNPJ)
        {
            string stringdataconsulta = dataconsulta.ToString("dd/MM/yyyy");
            string StrSQL;
            if (codigofuncionario == 0)
            {
                StrSQL = "SELECT * FROM ItemInserido WHERE data='" + stringdataconsulta + "'";
            }
            else
            {
                StrSQL = "SELECT * FROM ItemInserido WHERE codigofuncionario = '" + codigofuncionario.ToString() + "' AND data='" + stringdataconsulta + "'";
            }
            List<ItemInserido> dados = new List<ItemInserido>();
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }
            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    dados = conexao.Query<ItemInserido>(StrSQL, "0");                    
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
            List<string> Lista = new List<string>();
            for (int i=0; i <dados.Count; i++)
            {
                Lista.Add(dados[i].codigo.ToString());
                Lista.Add(dados[i].data.ToString());
                Lista.Add(dados[i].hora.ToString());
                Lista.Add(dados[i].codigofuncionario.ToString());
                Lista.Add(dados[i].motivo.ToString());
                Lista.Add(dados[i].origem.ToString());
            }
            return Lista;
        }
        /// <summary>
        /// Returns one day's disregarded entries as objects, matched by the date text, for one
        /// employee or for all employees when codigofuncionario is 0.
        /// </summary>
        internal static List<ItemDesconsiderado> RetornaListaDesconsideradosnaData_OFFLINE(int codigofuncionario, DateTime dataconsulta, string CNPJ)
        {
            string stringdataconsulta = dataconsulta.ToString("dd/MM/yyyy");
            string StrSQL;
            if (codigofuncionario == 0)
            {
                StrSQL = "SELECT * FROM ItemDesconsiderado WHERE data='" + stringdataconsulta + "'";
            }
            else
            {
                StrSQL = "SELECT * FROM ItemDesconsiderado WHERE codigofuncionario = '" + codigofuncionario.ToString() + "' AND data='" + stringdataconsulta + "'";
            }
            List<ItemDesconsiderado> dados = new List<ItemDesconsiderado>();
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }
            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    return conexao.Query<ItemDesconsiderado>(StrSQL, "0");                    
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }        
        /// <summary>
        /// Returns the highest ItemDesconsiderado codigo; errors are rethrown.
        /// </summary>
        internal static int RetornaMaiorCodigo_PontoDesconsiderado_Local(string CNPJCLIENTE)
        {
            try
            {
                var BasePath = FileSystem.AppDataDirectory;
                var CNPJ = CNPJCLIENTE.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
                var dbPath = Path.Combine(BasePath, "cadastros" + CNPJ + ".db");
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    int ultimocodigo = conexao.ExecuteScalar<int>("SELECT MAX(codigo) FROM ItemDesconsiderado");
                    return ultimocodigo;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Returns true when a disregarded entry exists for that employee at the same date text and
        /// minute. false also covers a missing file, a blank CNPJ and SQLite errors.
        /// </summary>
        internal static bool VerificaseDataeHoraforamDesconsiderados_OFFLINE(int codigofuncionario, DateTime dataehora, string CNPJ)
        {
            string stringdata = dataehora.ToString("dd/MM/yyyy");
            string stringhora = dataehora.ToString("HH:mm");
            string StrSQL = "SELECT codigo FROM ItemDesconsiderado where data = '" + stringdata + "' and hora ='" + stringhora + "' and codigofuncionario ='" + codigofuncionario.ToString() + "'";
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return false;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return false;
            }
            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    List<ItemDesconsiderado> dados = conexao.Query<ItemDesconsiderado>(StrSQL, "0");
                    if (dados != null && dados.Count > 0)
                    {
                        return true;
                    }

                    return false;
                }
            }
            catch (SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Inserts one disregarded entry and returns its codigo as text, or the exception message
        /// on failure, so callers must tell the two apart (for example with int.TryParse).
        /// sqlite-net writes a generated key back into the object on Insert when the key is
        /// auto-increment; otherwise codigo is whatever the caller set.
        /// </summary>
        internal static string GravarPontoDesconsiderado_OFFLINE(ItemDesconsiderado desconsiderados, string CNPJ)
        {
            var BasePath = FileSystem.AppDataDirectory;
            var CNPJ2 = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
            try
            {
                var dbPath = Path.Combine(BasePath, "cadastros" + CNPJ2 + ".db");
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    conexao.Insert(desconsiderados);
                    int cod = desconsiderados.codigo;
                    return cod.ToString();
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
        /// <summary>
        /// A positive codigo returns that signature row; otherwise all rows are returned, highest
        /// codigo first.
        /// </summary>
        internal static List<ItemAssinaturas> RetornaDadosAssinaturas_OFFLINE(int codigo, string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    if (codigo > 0)
                    {
                        return conexao.Query<ItemAssinaturas>("SELECT * FROM ItemAssinaturas Where codigo=?", codigo);
                    }
                    return conexao.Query<ItemAssinaturas>("SELECT * FROM ItemAssinaturas ORDER BY codigo DESC ", "0");
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Returns geofence areas as an ObservableCollection: one area for a positive codigo,
        /// otherwise all of them, highest codigo first. A null or blank CNPJ gives null before any
        /// path is built, and a missing file or SQLite error also gives null.
        /// </summary>
        internal static ObservableCollection<ItemQuadrantes> RetornaDadosQuadrantesOFFLINE(int codigo, int status, string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ?.Replace(".", "").Replace("/", "").Replace("-", "");
            if (string.IsNullOrWhiteSpace(CNPJ))
                return null;

            string dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (!File.Exists(dbPath))
                return null;

            try
            {
                using (SQLiteConnection conexao = new SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    List<ItemQuadrantes> lista;

                    if (codigo > 0)
                    {
                        lista = conexao.Query<ItemQuadrantes>("SELECT * FROM ItemQuadrantes WHERE codigo=?", codigo);
                    }
                    else
                    {
                        lista = conexao.Query<ItemQuadrantes>("SELECT * FROM ItemQuadrantes ORDER BY codigo DESC");
                    }

                    // Converte a lista diretamente em ObservableCollection
                    return new ObservableCollection<ItemQuadrantes>(lista);
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Adds a geofence area. It stamps the current time and status 1, which
        /// EstaDentroDeAlgumQuadranteAsync_OFFLINE requires, sets codigo to MAX(codigo)+1 and
        /// inserts the item. It returns the new code (1 for an empty table, 8 after 7), or 0 when
        /// the insert fails. The item is changed in place even when the insert then fails.
        /// </summary>
        internal static int GravarQuadranteOFFLINE(ItemQuadrantes item, string CNPJ)
        {
            item.datacadastro = DateTime.Now;
            item.status = 1;
            var basePath = FileSystem.AppDataDirectory;
            var CNPJ2 = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ2 + ".db");

            // Obtém o último código para incrementar manualmente
            int novoCodigo = 0;
            // This lookup sits outside the try, so an error while reading the maximum, such as a
            // missing table, throws to the caller instead of returning 0.
            using (SQLiteConnection conexao = new SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
            {
                novoCodigo = conexao.ExecuteScalar<int>("SELECT MAX(codigo) FROM ItemQuadrantes");
            }

            novoCodigo++;

            try
            {
                // Define o novo código no item
                item.codigo = novoCodigo;                

                // Insere no banco
                using (SQLiteConnection conexao = new SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    conexao.Insert(item);
                }

                return novoCodigo;
            }
            catch (Exception ex)
            {
                string msgerro = ex.Message;
                return 0;
            }
        }
        /// <summary>
        /// Tells whether the given position lies within the radius of any active area. Coordinates
        /// are stored as text and parsed after ',' is replaced with '.', and distancia is compared
        /// in metres. It returns true at the first area close enough. It returns false when none
        /// is, when the CNPJ is blank, when the file is missing, or on any exception, including
        /// unparsable coordinates. The method contains no await and completes synchronously.
        /// </summary>
        internal static async Task<bool> EstaDentroDeAlgumQuadranteAsync_OFFLINE(string CNPJ, double latitudeAtual, double longitudeAtual)
        {
            List<ItemQuadrantes> listaquadrantesencontrados = new List<ItemQuadrantes>();
            try
            {
                var basePath = FileSystem.AppDataDirectory;
                CNPJ = CNPJ?.Replace(".", "").Replace("/", "").Replace("-", "");

                if (string.IsNullOrWhiteSpace(CNPJ))
                    return false;

                string dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
                if (!File.Exists(dbPath))
                    return false;

                using (var conexao = new SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {                    
                    // Only three columns are read, so the other properties of each ItemQuadrantes
                    // stay at their defaults.
                    listaquadrantesencontrados = conexao.Query<ItemQuadrantes>("SELECT latitude, longitude, distancia FROM ItemQuadrantes WHERE status = 1").ToList();
                }

                foreach (var q in listaquadrantesencontrados)
                {
                    double latQuad = double.Parse(q.latitude.Replace(",", "."), CultureInfo.InvariantCulture);
                    double lonQuad = double.Parse(q.longitude.Replace(",", "."), CultureInfo.InvariantCulture);

                    // CalculateDistance returns kilometres, scaled here to metres. For example,
                    // 0.12 km becomes 120, which lies inside an area whose distancia is 150.
                    var distancia = Xamarin.Essentials.Location.CalculateDistance(latitudeAtual, longitudeAtual, latQuad, lonQuad, DistanceUnits.Kilometers) * 1000;

                    if (distancia <= q.distancia)
                        return true;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Returns every stored setting row, or null for a missing file, a blank CNPJ or a SQLite
        /// error.
        /// </summary>
        internal static List<ItemConfiguracoes> RetornaListaConfiguracoesOFFLINE(string CNPJCLIENTE)
        {
             var basePath = FileSystem.AppDataDirectory;
            var CNPJ = CNPJCLIENTE.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    return conexao.Query<ItemConfiguracoes>("SELECT * FROM ItemConfiguracoes", "");
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Removes all setting rows, with no file check. If the file is absent, the connection
        /// creates it, DeleteAll then fails on the missing table, and the method returns false.
        /// </summary>
        internal static bool LimparConfiguraCoes_Local(string CNPJCLIENTE)
        {
            var BasePath = FileSystem.AppDataDirectory;
            var CNPJ = CNPJCLIENTE.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
            var dbPath = Path.Combine(BasePath, "cadastros" + CNPJ + ".db");
            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    conexao.DeleteAll<ItemConfiguracoes>();
                    return true;
                }
            }
            catch (Exception ex)
            {
                string msgerro = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Inserts one setting row and never replaces an existing one, so refreshing the settings
        /// means calling LimparConfiguraCoes_Local first.
        /// </summary>
        internal static bool GravarConfiguracaoOFFLINE(ItemConfiguracoes configuracoes, string CNPJCLIENTE)
        {
            var BasePath = FileSystem.AppDataDirectory;
            var CNPJ = CNPJCLIENTE.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
            try
            {
                var dbPath = Path.Combine(BasePath, "cadastros" + CNPJ + ".db");
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    conexao.Insert(configuracoes);
                    return true;
                }
            }
            catch (Exception ex)
            {
                string msgerro = ex.Message;
                return false;
            }
        }       

        /// <summary>
        /// Returns the eight-digit, zero-padded codes of every workload header, read through
        /// RetornaDadosCargaHorarias_OFFLINE with no filter.
        /// </summary>
        internal static List<string> RetornalistadecodigoscadastradosCargaHoraria(string CNPJ)
        {
            List<string> ListaCodigos = new List<string>();
            List<ItemCargaHoraria> dados = RetornaDadosCargaHorarias_OFFLINE (0, "",CNPJ);
            if (dados == null)
            {
                return null;
            }
            for (int i = 0; i < dados.Count; i++)
            {
                ListaCodigos.Add(dados[i].codigo.ToString("0000000#"));
            }
            return ListaCodigos;
        }
        /// <summary>
        /// A positive code filters by codigo. Otherwise, a non-empty descricaocarga is matched with
        /// LIKE against descricao. Otherwise, every header is returned.
        /// </summary>
        internal static List<ItemCargaHoraria> RetornaDadosCargaHorarias_OFFLINE(int codigocargahoraria, string descricaocarga, string CNPJ)
        {
            var basePath = FileSystem.AppDataDirectory;
            CNPJ = CNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            var dbPath = Path.Combine(basePath, "cadastros" + CNPJ + ".db");
            if (File.Exists(dbPath) == false)
            {
                return null;
            }

            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return null;
            }

            try
            {
                using (SQLite.SQLiteConnection conexao = new SQLite.SQLiteConnection(dbPath, storeDateTimeAsTicks: true))
                {
                    string StrSQL = "SELECT * FROM ItemCargaHoraria ";
                    List<object> parametros = new List<object>();
                    if (codigocargahoraria > 0)
                    {
                        StrSQL = StrSQL + " WHERE codigo ='" + codigocargahoraria.ToString() + "'";                        
                    }
                    else if(!string.IsNullOrEmpty(descricaocarga))
                    {
                        StrSQL = StrSQL + " WHERE descricao LIKE ?";
                        parametros.Add("%" + descricaocarga + "%");
                    }

                    return conexao.Query<ItemCargaHoraria>(StrSQL, parametros.ToArray());
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }
    }
}
