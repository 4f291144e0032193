// Stands in for the Xamarin.Forms Android platform (Xamarin.Forms.Platform.Android's Forms.Init):
// Device.PlatformServices, the main thread (Looper) and its timers, the system styles, and a ticker
// for animations. One thread runs everything: the command loop pumps this queue.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Ponto_Digital_GPS.Host
{
    /// <summary>The main thread: a queue of posted work and timers, pumped by the command loop.</summary>
    public class MainLoop : SynchronizationContext
    {
        readonly ConcurrentQueue<Action> fila = new ConcurrentQueue<Action>();
        readonly AutoResetEvent sinal = new AutoResetEvent(false);
        readonly List<(DateTime quando, TimeSpan intervalo, Func<bool> acao)> timers = new List<(DateTime, TimeSpan, Func<bool>)>();
        public readonly int ThreadId = Environment.CurrentManagedThreadId;
        public Action<Exception> OnError = e => Console.WriteLine("[erro] " + e);

        public bool IsMainThread => Environment.CurrentManagedThreadId == ThreadId;
        public void Enqueue(Action a) { fila.Enqueue(a); sinal.Set(); }
        public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));
        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsMainThread) { d(state); return; }
            using (var feito = new ManualResetEventSlim())
            {
                Enqueue(() => { try { d(state); } finally { feito.Set(); } });
                feito.Wait();
            }
        }
        public override SynchronizationContext CreateCopy() => this;

        public void StartTimer(TimeSpan intervalo, Func<bool> acao)
        {
            lock (timers) timers.Add((DateTime.UtcNow + intervalo, intervalo, acao));
            sinal.Set();
        }

        void Run(Action a) { try { a(); } catch (Exception e) { OnError(e); } }

        /// <summary>Runs posted work and due timers until the deadline; returns whether posted work ran.</summary>
        bool PumpUntil(DateTime limite)
        {
            bool trabalhou = false;
            while (true)
            {
                while (fila.TryDequeue(out var a)) { trabalhou = true; Run(a); }
                DateTime agora = DateTime.UtcNow, proximo = limite;
                List<(DateTime, TimeSpan, Func<bool>)> vencidos = new List<(DateTime, TimeSpan, Func<bool>)>();
                lock (timers)
                {
                    for (int i = timers.Count - 1; i >= 0; i--)
                        if (timers[i].quando <= agora) { vencidos.Insert(0, timers[i]); timers.RemoveAt(i); }
                        else if (timers[i].quando < proximo) proximo = timers[i].quando;
                }
                foreach (var (_, intervalo, acao) in vencidos)
                {
                    bool repete = false;
                    try { repete = acao(); } catch (Exception e) { OnError(e); }
                    if (repete) StartTimer(intervalo, acao);
                }
                if (vencidos.Count > 0 || !fila.IsEmpty) continue;
                if (agora >= limite) return trabalhou;
                var espera = proximo - agora;
                sinal.WaitOne(espera < TimeSpan.Zero ? TimeSpan.Zero : espera);
            }
        }

        /// <summary>`wait`: pump the loop for that long.</summary>
        public void Pump(TimeSpan duracao) => PumpUntil(DateTime.UtcNow + duracao);

        /// <summary>After a command: pump until no work is posted for a short while (at most `maximo`).</summary>
        public void Settle(int quietoMs = 200, int maximoMs = 10000)
        {
            var fim = DateTime.UtcNow.AddMilliseconds(maximoMs);
            while (PumpUntil(DateTime.UtcNow.AddMilliseconds(quietoMs)) && DateTime.UtcNow < fim) { }
        }
    }

    /// <summary>Stands in for Xamarin.Forms.Platform.Android.AndroidPlatformServices.</summary>
    public class PlatformServices : IPlatformServices
    {
        readonly MainLoop loop;
        readonly Action<string> print;
        readonly Action quit;
        public PlatformServices(MainLoop loop, Action<string> print, Action quit) { this.loop = loop; this.print = print; this.quit = quit; }

        public bool IsInvokeRequired => !loop.IsMainThread;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public void BeginInvokeOnMainThread(Action action) => loop.Enqueue(action);
        public void StartTimer(TimeSpan interval, Func<bool> callback) => loop.StartTimer(interval, callback);
        public Ticker CreateTicker() => new LoopTicker(loop);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) =>
            BitConverter.ToString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(input))).Replace("-", "").ToLowerInvariant();
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Medium => 18, NamedSize.Large => 22,
            NamedSize.Title => 24, NamedSize.Subtitle => 16, NamedSize.Header => 14, NamedSize.Caption => 12, _ => 14
        };
        public Color GetNamedColor(string name) => Color.Default;
        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var http = new HttpClient()) return new MemoryStream(await http.GetByteArrayAsync(uri, cancellationToken));
        }
        public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStore();
        public void OpenUriAction(Uri uri) => print("[abrir] " + uri);
        public void QuitApplication() => quit();
        // No native views: every view asks for a line of text's size.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(Math.Min(widthConstraint, 200), 20));
    }

    /// <summary>The app's isolated storage (UriImageSource's cache of web pictures): a folder under PONTO_HOME,
    /// looked up at each call, since the host may be restarted with another PONTO_HOME in one process.</summary>
    class IsolatedStore : IIsolatedStorageFile
    {
        static string Full(string path) => Path.Combine(HostSession.Home, "isolated", path);
        public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Full(path)); return Task.CompletedTask; }
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    /// <summary>Animation ticks (Choreographer) on the main loop, every 16 ms while enabled.</summary>
    class LoopTicker : Ticker
    {
        readonly MainLoop loop; int geracao;
        public LoopTicker(MainLoop loop) { this.loop = loop; }
        protected override void EnableTimer()
        {
            int g = ++geracao;
            loop.StartTimer(TimeSpan.FromMilliseconds(16), () => { if (g == geracao) SendSignals(16); return g == geracao; });
        }
        protected override void DisableTimer() => geracao++;
    }

    /// <summary>The system styles the Android platform hands Application (Device.Styles keys).</summary>
    public class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
