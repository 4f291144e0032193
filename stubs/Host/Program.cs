// Stands in for the Android head's MainActivity (PontoDigitalGPS.Droid): LoadApplication(new App()),
// then the screen and the device (camera scanner, NFC, fingerprint, camera, file picker) are the command
// loop's, through the hooks of stubs/Plugins and stubs/Xamarin.Essentials.
using System;
using System.Text;

namespace Ponto_Digital_GPS.Host
{
    public partial class HostSession
    {
        /// <summary>Starts Ponto Digital GPS in a session writing to `saida`.</summary>
        public static HostSession StartApp(System.IO.TextWriter saida)
        {
            var s = new HostSession(saida);
            // the phone's locale: the app reads and writes its dates as pt-BR text (dd/MM/yyyy)
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("pt-BR");
            // the app's web folder (photos, reports) on the local web stand-in (stubs/Web), PONTO_WEB_URL
            string web = Environment.GetEnvironmentVariable("PONTO_WEB_URL");
            if (!string.IsNullOrWhiteSpace(web))
            {
                web = web.TrimEnd('/') + "/";
                App.Globais.CaminhoWeb = web;
                App.Globais.CaminhoWebFotos = web + "fotos/";
                App.Globais.LinkErroNavegador = web + "erro.htm?";
            }
            s.Start(() => new App());
            return s;
        }

        System.Threading.Tasks.TaskCompletionSource<string> escolhaArquivo;

        /// <summary>Xamarin.Essentials' main thread is this loop; its file picker waits for `answer PATH`.</summary>
        partial void InstallHooks()
        {
            Xamarin.Essentials.MainThread.HostBeginInvoke = Loop.Enqueue;
            Xamarin.Essentials.FilePicker.HostPick = titulo =>
            {
                escolhaArquivo = new System.Threading.Tasks.TaskCompletionSource<string>(System.Threading.Tasks.TaskCreationOptions.RunContinuationsAsynchronously);
                Print($"[escolher arquivo] {titulo} (answer CAMINHO)");
                return escolhaArquivo.Task;
            };
        }

        partial void AnswerStub(string texto, ref bool usado)
        {
            if (escolhaArquivo == null) return;
            escolhaArquivo.TrySetResult(texto);
            escolhaArquivo = null;
            usado = true;
        }

        partial void StubInput(string cmd, string arg)
        {
            switch (cmd)
            {
                case "scan":
                    if (!ZXing.Net.Mobile.Forms.ZXingScannerView.HostScan(arg)) Print("[scan] nenhum leitor aberto");
                    break;
                case "nfc":
                    if (!Plugin.NFC.CrossNFC.HostTagRead(arg) && leitoresNfc.Count == 0) Print("[nfc] nenhum leitor ativo");
                    break;
                case "finger":
                    if (!respondidoBiometria) Plugin.Fingerprint.CrossFingerprint.HostFinger(arg.Trim().ToLowerInvariant() == "ok");
                    break;
                case "photo":
                    Xamarin.Essentials.MediaPicker.NextPhotoPath = arg;
                    break;
            }
        }

        static int Main()
        {
            Console.OutputEncoding = Encoding.UTF8;
            var s = StartApp(Console.Out);
            s.RunAll(Console.In);
            return 0;
        }
    }
}
