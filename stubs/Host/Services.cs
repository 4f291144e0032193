// Stands in for the platform services the Android head (PontoDigitalGPS.Droid) hands the shared code
// through DependencyService: IMessage (Toast), ICloseApplication (FinishAffinity), IAuthenticator and
// IFaceIDAuthenticator (BiometricPrompt: follows `finger ok|fail`), IInAppPurchaseService and
// IInAppSignInService (Google Play billing: no purchase is ever made here, so it answers unpaid and has
// no store price), IFileService (files under PONTO_HOME), IPdfService (Debian's chromium headless
// --print-to-pdf) and INFCReader (follows `nfc SERIAL`).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Ponto_Digital_GPS.Models;
using Xamarin.Forms;

namespace Ponto_Digital_GPS.Host
{
    public partial class HostSession
    {
        /// <summary>PONTO_HOME: app data and Preferences (default ~/.pontodigitalgps).</summary>
        public static string Home
        {
            get
            {
                var h = Environment.GetEnvironmentVariable("PONTO_HOME");
                if (string.IsNullOrEmpty(h))
                {
                    h = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".pontodigitalgps");
                    Environment.SetEnvironmentVariable("PONTO_HOME", h);
                }
                Directory.CreateDirectory(h);
                return h;
            }
        }

        readonly List<TaskCompletionSource<bool>> biometria = new List<TaskCompletionSource<bool>>();
        bool respondidoBiometria;
        internal readonly List<NfcReader> leitoresNfc = new List<NfcReader>();

        void RegisterStandIns()
        {
            _ = Home;
            DependencyService.RegisterSingleton<IMessage>(new Toast(this));
            DependencyService.RegisterSingleton<ICloseApplication>(new CloseApplication(this));
            DependencyService.RegisterSingleton<IAuthenticator>(new Authenticator(this));
            DependencyService.RegisterSingleton<IFaceIDAuthenticator>(new Authenticator(this));
            DependencyService.RegisterSingleton<IInAppPurchaseService>(new Billing(this));
            DependencyService.RegisterSingleton<IInAppSignInService>(new Billing(this));
            DependencyService.RegisterSingleton<IFileService>(new FileService(this));
            DependencyService.RegisterSingleton<IPdfService>(new PdfService(this));
            DependencyService.Register<INFCReader, NfcReader>();
            InstallHooks();
        }

        /// <summary>A biometric prompt: waits for `finger ok|fail` (the real head gives up after 10 s).</summary>
        internal Task<bool> AskFinger(string motivo)
        {
            var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            biometria.Add(tcs);
            Print($"[biometria] {motivo} (responda: finger ok|fail)");
            Device.StartTimer(TimeSpan.FromSeconds(10), () => { if (biometria.Remove(tcs)) { Print("[biometria] tempo esgotado"); tcs.TrySetResult(false); } return false; });
            return tcs.Task;
        }

        /// <summary>Device inputs: the host's own services first, then the hooks of stubs/Plugins and stubs/Xamarin.Essentials.</summary>
        void DeviceInput(string cmd, string arg)
        {
            switch (cmd)
            {
                case "finger":   // the head's own prompt first; with none open it is the fingerprint plugin's
                    respondidoBiometria = biometria.Count > 0;
                    foreach (var t in biometria.ToArray()) { biometria.Remove(t); t.TrySetResult(arg.Trim().ToLowerInvariant() == "ok"); }
                    break;
                case "nfc":
                    foreach (var r in leitoresNfc.ToArray()) r.Read(arg);
                    break;
            }
            StubInput(cmd, arg);
        }

        partial void InstallHooks();
        partial void StubInput(string cmd, string arg);
        partial void AnswerStub(string texto, ref bool usado);

        /// <summary>`answer` with no alert open goes to the stand-ins that wait for a typed answer (file picker).</summary>
        void AnswerOther(string texto)
        {
            bool usado = false;
            AnswerStub(texto, ref usado);
            if (!usado) Print("[answer] nenhum alerta aberto");
        }
    }

    class Toast : IMessage
    {
        readonly HostSession s; public Toast(HostSession s) { this.s = s; }
        public void LongAlert(string message) => s.Print("[toast] " + message);
        public void ShortAlert(string message) => s.Print("[toast] " + message);
    }

    class CloseApplication : ICloseApplication
    {
        readonly HostSession s; public CloseApplication(HostSession s) { this.s = s; }
        public void CloseApp() { s.Closed = true; s.Print("[app encerrado]"); }
    }

    class Authenticator : IAuthenticator, IFaceIDAuthenticator
    {
        readonly HostSession s; public Authenticator(HostSession s) { this.s = s; }
        public Task<bool> AuthenticateAsync(string reason) => s.AskFinger(reason);
        async Task<(bool Success, string Error)> IFaceIDAuthenticator.AuthenticateAsync()
            => await s.AskFinger("Face ID") ? (true, null) : (false, "Autenticação falhou");
    }

    /// <summary>Google Play billing: nothing is bought here, so no subscription is active and no price is known.</summary>
    class Billing : IInAppPurchaseService, IInAppSignInService
    {
        readonly HostSession s; public Billing(HostSession s) { this.s = s; }
        public Task<bool> PurchaseSubscriptionAsync(string productId)
        { s.Print($"[loja] compra de {productId}: não paga"); return Task.FromResult(false); }
        public Task<bool> CheckSubscriptionStatusAsync(string productId, string IdPagamento) => Task.FromResult(false);
        public Task<ItemPrecoApp> GetAppPriceAsync(string productId) => Task.FromResult<ItemPrecoApp>(null);
        public Task<string> SignInWithAppleAsync() => Task.FromResult<string>(null);
    }

    /// <summary>Reads and writes real files; relative paths are under PONTO_HOME. Save answers "OK" + the full path.</summary>
    class FileService : IFileService
    {
        readonly HostSession s; public FileService(HostSession s) { this.s = s; }
        static string Caminho(string p) => Path.Combine(HostSession.Home, p ?? "");
        public Task<string> ReadTextFromFile(string filePath) => Task.FromResult(File.ReadAllText(Caminho(filePath)));
        public Task<string> SaveTextToFile(string conteudo, string filePath)
        {
            try
            {
                var c = Caminho(filePath);
                Directory.CreateDirectory(Path.GetDirectoryName(c));
                File.WriteAllText(c, conteudo);
                s.Print("[arquivo] " + c);
                return Task.FromResult("OK" + c);
            }
            catch (Exception e) { return Task.FromResult(e.Message); }
        }
    }

    /// <summary>HTML to PDF through chromium headless.</summary>
    class PdfService : IPdfService
    {
        readonly HostSession s; public PdfService(HostSession s) { this.s = s; }
        public byte[] GeneratePdfFromHtml(string html)
        {
            var dir = Directory.CreateTempSubdirectory("ponto-pdf").FullName;
            string entrada = Path.Combine(dir, "relatorio.html"), saida = Path.Combine(dir, "relatorio.pdf");
            File.WriteAllText(entrada, html);
            var psi = new ProcessStartInfo("chromium", $"--headless --no-sandbox --disable-gpu --no-pdf-header-footer --print-to-pdf=\"{saida}\" \"file://{entrada}\"")
            { RedirectStandardError = true, RedirectStandardOutput = true };
            using (var p = Process.Start(psi)) { p.StandardError.ReadToEnd(); p.WaitForExit(60000); }
            var bytes = File.Exists(saida) ? File.ReadAllBytes(saida) : null;
            s.Print($"[pdf] {bytes?.Length ?? 0} bytes");
            Directory.Delete(dir, true);
            return bytes;
        }
    }

    /// <summary>An NFC reader: after StartReading, `nfc SERIAL` raises NFCSerialRead.</summary>
    class NfcReader : INFCReader
    {
        public event EventHandler<string> NFCSerialRead;
        public void StartReading()
        {
            var s = HostSession.Current;
            if (!s.leitoresNfc.Contains(this)) s.leitoresNfc.Add(this);
            s.Print("[nfc] aproxime o cartão (nfc SERIAL)");
        }
        internal void Read(string serial) => NFCSerialRead?.Invoke(this, serial);
    }
}
