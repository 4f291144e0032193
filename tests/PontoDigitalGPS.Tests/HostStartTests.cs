using System.IO;
using Ponto_Digital_GPS.Host;
using Xunit;

// App.Globais, Preferences and Xamarin.Forms are process-wide: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PontoDigitalGPS.Tests
{
    /// <summary>The start: the host runs App, shows AboutPage's mode choice, and a tap opens free mode's sign-up.</summary>
    public class HostStartTests
    {
        [Fact]
        public void PrimeiroUsoMostraModosEModoGratuitoAbreCadastro()
        {
            System.Environment.SetEnvironmentVariable("PONTO_HOME", Directory.CreateTempSubdirectory("ponto-host").FullName);
            var saida = new StringWriter();
            var host = HostSession.StartApp(saida);

            host.Run("show");
            var tela = saida.ToString();
            Assert.Contains("== AboutPage \"PONTO DIGITAL\"", tela);
            Assert.Contains("#CmdModogratis Button [MODO GRATUITO]", tela);
            Assert.Contains("#CmdModoPremium Button [LOGIN MODO PREMIUM]", tela);

            host.Run("tap CmdModogratis");
            Assert.Contains("[tela] CadastroModoGratuito", saida.ToString().Substring(tela.Length));
        }
    }
}
