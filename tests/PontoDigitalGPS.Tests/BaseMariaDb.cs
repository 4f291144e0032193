/*
 * Gives each test its own empty MariaDB database. The constructor reads the server's connection
 * string from the environment, creates a randomly named database and runs the schema script in it.
 * Dispose drops that database over the bare server connection.
 */
using Xunit;
using MySqlConnector;

namespace PontoDigitalGPS.Tests;

// A fresh customer database on the MariaDB server that .ci/run starts (PONTO_TEST_MYSQL), made
// from PontoDigitalGPS/sql/schema.sql; dropped on Dispose.
public sealed class BaseMariaDb : IDisposable
{
    public string Conexao { get; }
    private readonly string servidor;
    private readonly string nome = "ponto_teste_" + Guid.NewGuid().ToString("N").Substring(0, 12);

    public BaseMariaDb()
    {
        servidor = Environment.GetEnvironmentVariable("PONTO_TEST_MYSQL");
        Assert.False(string.IsNullOrEmpty(servidor), "PONTO_TEST_MYSQL is not set (the tests run through .ci/run)");
        Executar(servidor, "CREATE DATABASE " + nome);
        Conexao = servidor + ";Database=" + nome;
        Executar(Conexao, File.ReadAllText(Schema()));
    }

    private static string Schema()
    {
        // Walks up from the test binary's folder, one parent at a time, until a folder holds the
        // script, so the tests find it however deep the build output sits.
        for (var pasta = new DirectoryInfo(AppContext.BaseDirectory); pasta != null; pasta = pasta.Parent)
        {
            string caminho = Path.Combine(pasta.FullName, "PontoDigitalGPS", "sql", "schema.sql");
            if (File.Exists(caminho)) return caminho;
        }
        throw new FileNotFoundException("PontoDigitalGPS/sql/schema.sql");
    }

    private static void Executar(string conexao, string sql)
    {
        using var con = new MySqlConnection(conexao);
        con.Open();
        using var cmd = new MySqlCommand(sql, con);
        cmd.ExecuteNonQuery();
    }

    public void Dispose() => Executar(servidor, "DROP DATABASE IF EXISTS " + nome);
}
