// Stands in for Forms9Patch (package Forms9Patch, not served here): HTML to PDF/PNG is done by Debian's
// chromium in headless mode; Toast and Sharing print what the phone would show. Files go under
// PONTO_HOME (default ~/.pontodigitalgps): cache/ for made files, shared/ for shared ones.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Forms9Patch
{
    /// <summary>The outcome of ToPdfAsync/ToPngAsync: the file's path, or the error text when IsError.</summary>
    public class ToFileResult
    {
        public ToFileResult(bool isError, string result)
        {
            IsError = isError;
            Result = result;
        }

        public bool IsError { get; }
        public string Result { get; }
    }

    static class Chromium
    {
        internal static string PastaHome()
        {
            var home = Environment.GetEnvironmentVariable("PONTO_HOME");
            if (string.IsNullOrWhiteSpace(home))
                home = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".pontodigitalgps");
            return home;
        }

        internal static string Pasta(string nome)
        {
            var pasta = Path.Combine(PastaHome(), nome);
            Directory.CreateDirectory(pasta);
            return pasta;
        }

        static string Executavel()
        {
            foreach (var nome in new[] { "chromium", "chromium-browser" })
                foreach (var dir in (Environment.GetEnvironmentVariable("PATH") ?? "/usr/bin").Split(Path.PathSeparator))
                {
                    var caminho = Path.Combine(dir, nome);
                    if (File.Exists(caminho))
                        return caminho;
                }
            return null;
        }

        /// <summary>Writes the HTML to a temp file and has chromium turn it into fileName (+ extension).</summary>
        internal static async Task<ToFileResult> Converter(string html, string fileName, string extensao, string opcao, params string[] extras)
        {
            var exe = Executavel();
            if (exe == null)
                return new ToFileResult(true, "chromium not installed");
            var destino = Path.Combine(Pasta("cache"), fileName + extensao);
            var temp = Path.Combine(Path.GetTempPath(), "f9p-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(temp);
            try
            {
                var arquivoHtml = Path.Combine(temp, "page.html");
                File.WriteAllText(arquivoHtml, html ?? string.Empty);
                if (File.Exists(destino))
                    File.Delete(destino);
                var psi = new ProcessStartInfo(exe)
                {
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false
                };
                foreach (var a in new[] { "--headless", "--no-sandbox", "--disable-gpu", "--no-pdf-header-footer",
                                          "--user-data-dir=" + Path.Combine(temp, "profile"), opcao + "=" + destino,
                                          new Uri(arquivoHtml).AbsoluteUri })
                    psi.ArgumentList.Add(a);
                foreach (var a in extras)
                    psi.ArgumentList.Insert(0, a);
                using (var p = Process.Start(psi))
                {
                    var saida = p.StandardOutput.ReadToEndAsync();
                    var erro = p.StandardError.ReadToEndAsync();
                    var fim = p.WaitForExitAsync();
                    if (await Task.WhenAny(fim, Task.Delay(TimeSpan.FromSeconds(90))) != fim)
                    {
                        p.Kill(true);
                        return new ToFileResult(true, "chromium timed out");
                    }
                    if (p.ExitCode != 0 || !File.Exists(destino))
                        return new ToFileResult(true, "chromium failed: " + (await erro).Trim());
                }
                return new ToFileResult(false, destino);
            }
            catch (Exception ex)
            {
                return new ToFileResult(true, ex.Message);
            }
            finally
            {
                try { Directory.Delete(temp, true); } catch { }
            }
        }
    }

    public static class ToPdfService
    {
        /// <summary>
        /// The page is rendered by an external headless chromium instead of the phone's web view,
        /// and when no chromium or chromium-browser is found on PATH the result is an error and no
        /// file is made.
        /// </summary>
        public static Task<ToFileResult> ToPdfAsync(this string html, string fileName)
            => Chromium.Converter(html, fileName, ".pdf", "--print-to-pdf");
    }

    public static class ToPngService
    {
        /// <summary>
        /// The window size fixes the capture at 1080 by 1920 pixels, so the PNG holds only that
        /// area however long the page is.
        /// </summary>
        public static Task<ToFileResult> ToPngAsync(this string html, string fileName)
            => Chromium.Converter(html, fileName, ".png", "--screenshot", "--window-size=1080,1920");
    }

    /// <summary>A short message popup; the stand-in prints it when created.</summary>
    public class Toast : IDisposable
    {
        public static Toast Create(string title, string text)
        {
            Console.WriteLine($"[toast] {title}: {text}");
            return new Toast();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>The anchor a share sheet pops up from.</summary>
    public class Segment : BindableObject
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(Segment), null);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
    }

    public class MimeItemCollection
    {
        internal readonly List<(string Mime, string Caminho)> Itens = new List<(string, string)>();

        public void AddBytesFromFile(string mimeType, string path) => Itens.Add((mimeType, path));
    }

    public static class Sharing
    {
        /// <summary>Each file is copied to PONTO_HOME/shared/ and its path printed.</summary>
        public static void Share(MimeItemCollection mimeItemCollection, Segment target)
        {
            // The target is not used and nothing opens on screen; File.Copy overwrites any earlier
            // shared file of the same name in shared/.
            foreach (var (mime, caminho) in mimeItemCollection.Itens)
            {
                var destino = Path.Combine(Chromium.Pasta("shared"), Path.GetFileName(caminho));
                File.Copy(caminho, destino, true);
                Console.WriteLine($"[share] file={destino} mime={mime}");
            }
        }
    }
}
