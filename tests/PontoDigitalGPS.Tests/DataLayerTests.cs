/*
 * Calls the data and helper classes directly, without the host. It covers holidays on the local
 * SQLite base, a punch and a holiday on a throwaway MariaDB base, the report helpers' time
 * arithmetic and fixed-width text, and the TripleDES round trip. The collection definition groups
 * the classes that change App.Globais so xUnit never runs them in parallel.
 */
using Xunit;
using Ponto_Digital_GPS;
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Models;

namespace PontoDigitalGPS.Tests;

// Tests that set App.Globais (Premium, connections) share this collection so they never run at once.
[CollectionDefinition("App.Globais", DisableParallelization = true)]
public class GlobaisCollection { }

[Collection("App.Globais")]
public class DataLayerTests
{
    [Fact]
    public void Free_mode_holiday_is_saved_and_read_back_from_the_local_SQLite_base()
    {
        // Keeps a PONTO_HOME an earlier test set, and makes a temporary one only when none is set,
        // so the local base has a folder.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PONTO_HOME")))
            Environment.SetEnvironmentVariable("PONTO_HOME", Directory.CreateTempSubdirectory("ponto").FullName);
        App.Globais.Premium = false;
        App.Globais.ConexaoClienteCNPJ = "11.222.333/0001-81";
        // The local database must be created before the data class can write to it.
        Assert.True(FuncoesDataBaseOffline.CriarBancoDeDados(App.Globais.ConexaoClienteCNPJ, true));

        var dados = new DadosFeriados();
        // The current tipobase and an empty connection string select the local base. The new code
        // comes back as a string and is converted for the read.
        string codigo = dados.Gravarferiado(new ItemFeriados { data = "25122026", repetir = true, motivo = "NATAL" }, App.Globais.tipobase, "");

        // Reading by the returned code gives exactly one row, the holiday just saved.
        var lido = dados.RetornaDadosFeriados(Convert.ToInt32(codigo), App.Globais.tipobase, "").Single();
        Assert.Equal("NATAL", lido.motivo);
        Assert.True(lido.repetir);
    }

    [Fact]
    public void Premium_punch_is_saved_and_found_in_its_period_on_the_customer_MariaDB()
    {
        using var baseteste = new BaseMariaDb();
        App.Globais.Premium = true; // the test begins behind the licence check
        App.Globais.tipobase = 2;
        App.Globais.ConexaoClienteCrypt = baseteste.Conexao;
        try
        {
            var dados = new DadosInseridos();
            string codigo = dados.Gravarinserido(new ItemInserido { data = "17/12/2026", hora = "08:02", codigofuncionario = 7, motivo = "-23.5:-46.6", origem = "79" }, 2, App.Globais.ConexaoClienteCrypt);
            // The base is new, so the first punch gets code 1.
            Assert.Equal("1", codigo);

            // The result is flat: each punch adds its six fields in order (code, date, time,
            // employee, motivo, origem), so one punch gives six strings.
            List<string> periodo = dados.Retornalistainseridosnoperiodo(new DateTime(2026, 12, 1), new DateTime(2026, 12, 31), 2, App.Globais.ConexaoClienteCrypt);
            Assert.Equal(new[] { "1", "17/12/2026", "08:02", "7", "-23.5:-46.6", "79" }, periodo);
            // The November period holds no punch, so the list is empty.
            Assert.Empty(dados.Retornalistainseridosnoperiodo(new DateTime(2026, 11, 1), new DateTime(2026, 11, 30), 2, App.Globais.ConexaoClienteCrypt));

            var feriados = new DadosFeriados();
            feriados.Gravarferiado(new ItemFeriados { data = "01052026", repetir = true, motivo = "TRABALHO" }, 2, App.Globais.ConexaoClienteCrypt);
            // On this new base, code 0 returns one holiday, with repetir still true.
            Assert.True(feriados.RetornaDadosFeriados(0, 2, App.Globais.ConexaoClienteCrypt).Single().repetir);
        }
        finally
        {
            App.Globais.Premium = false;
            App.Globais.ConexaoClienteCrypt = "";
        }
    }

    /// <summary>
    /// Each row gives two times and their sum. For example, 23:30 plus 01:45 is 25:15, which comes
    /// out as one day and 01:15.
    /// </summary>
    [Theory]
    [InlineData("08:00:00", "04:30:00", "12:30:00")]
    [InlineData("23:30:00", "01:45:00", "1.01:15:00")]  // past 24 h: TimeSpan form, the callers convert it
    [InlineData("25:15:00", "00:45:00", "1.02:00:00")]  // reads totals already over 24 h
    [InlineData("00:00:00:00", "02:10", "02:10:00")]     // BancodeHoras appends ":00" to a full time
    public void Somahoras_adds_time_strings(string a, string b, string soma) => Assert.Equal(soma, FuncoesXm.Somahoras(a, b));

    [Fact]
    public void Report_time_arithmetic_and_fiscal_fields()
    {
        // Turns the day form back into total hours: one day and 01:15 is 24 + 1 = 25 hours. The
        // sign carries over, so minus one day and 02:00 gives -26.
        Assert.Equal("25:15:00", FuncoesXm.Convertetempototalemhoras("1.01:15:00"));
        Assert.Equal("-26:00:00", FuncoesXm.Convertetempototalemhoras("-1.02:00:00"));
        // Diferencadehoras gives hh:mm of the first minus the second, which may be negative or
        // above 24; Difhoras gives hh:mm:ss of the second minus the first.
        Assert.Equal("01:30", FuncoesXm.Diferencadehoras("08:00:00", "06:30:00"));
        Assert.Equal("-01:30", FuncoesXm.Diferencadehoras("06:30:00", "08:00:00"));
        Assert.Equal("30:00", FuncoesXm.Diferencadehoras("40:00:00", "10:00:00"));
        Assert.Equal("09:30:00", FuncoesXm.Difhoras("08:00:00", "17:30:00"));
        Assert.Equal("-01:00:00", FuncoesXm.Difhoras("09:00:00", "08:00:00"));
        // Two work periods added: 4 h plus 4 h 30 is 08:30.
        Assert.Equal("08:30:00", FuncoesXm.TempoTotalAserTrabalhadoCh("08:00", "12:00", "13:00", "17:30"));
        // Periods crossing midnight still count forward: 22:00 to 02:00 is 4 h, and 03:00 to 07:00
        // is 4 h.
        Assert.Equal("08:00:00", FuncoesXm.Retornasomasertrabalhadach(new ItemHorarios { entrada01 = "22:00", saida01 = "02:00", entrada02 = "03:00", saida02 = "07:00" }));
        // 2 h 15 is 2 × 60 + 15 = 135 minutes.
        Assert.Equal(135, FuncoesXm.ConverteHoraParaMinutos("02:15"));
        // Width 5 pads 12 to 00012, and text longer than the width is cut to it, ABCDEF becoming
        // ABC.
        Assert.Equal("00012", FuncoesXm.Espacoaesquerda("12", 5, "0"));
        Assert.Equal("AB  ", FuncoesXm.Espacoadireita("AB", 4, " "));
        Assert.Equal("ABC", FuncoesXm.Espacoadireita("ABCDEF", 3, " "));
        Assert.Equal("00012", FuncoesXm.Espacoadireita("12", 5, "0"));   // either helper: numbers zero-filled left,
        Assert.Equal("AB  ", FuncoesXm.Espacoaesquerda("AB", 4, " "));   // text blank-filled right (AFD/AEJ layout)
        Assert.Equal("2189", FuncoesXm.RetornaCRC16String("123456789")); // CRC-16/KERMIT check value
    }

    [Fact]
    public void TripleDES_round_trip_and_undecryptable_values_give_empty()
    {
        string cifrado = ClsTripleDES.Encrypt("123");
        Assert.NotEqual("123", cifrado);
        // Text encrypted by ClsTripleDES is decrypted here by Crypto, so the two classes must
        // agree.
        Assert.Equal("123", Crypto.Decrypt(cifrado));
        Assert.Equal("", ClsTripleDES.Decrypt("AAAAAAAAAAA="));
        Assert.Equal("", ClsTripleDES.Decrypt("not base64!"));
    }
}
