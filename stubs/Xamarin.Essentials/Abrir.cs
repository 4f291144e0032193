// Stand-in for Xamarin.Essentials Launcher, Browser, Email and Share. A phone would hand these to
// another app; here each prints what would be opened or sent, as one line on standard output
// ("[open] ...", "[browser] ...", "[email] ...", "[share] ..."). A shared file is copied to
// PONTO_HOME/shared/ and that copy's path is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class OpenFileRequest
    {
        public string Title { get; set; }
        public ReadOnlyFile File { get; set; }
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri));

        public static Task OpenAsync(Uri uri)
        {
            if (uri == null)
                throw new ArgumentNullException(nameof(uri));
            Console.WriteLine($"[open] {uri.AbsoluteUri}");
            return Task.CompletedTask;
        }

        public static Task OpenAsync(OpenFileRequest request)
        {
            if (request?.File == null)
                throw new ArgumentNullException(nameof(request));
            Console.WriteLine($"[open] file={request.File.FullPath}");
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns true for every non-null URI here. The Xamarin.Essentials call returns false when
        /// no app on the device can open it.
        /// </summary>
        public static async Task<bool> TryOpenAsync(Uri uri)
        {
            if (uri == null)
                throw new ArgumentNullException(nameof(uri));
            await OpenAsync(uri);
            return true;
        }
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri)
        {
            Console.WriteLine($"[browser] {new Uri(uri).AbsoluteUri}");
            return Task.CompletedTask;
        }
    }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; } = new List<string>();
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            Console.WriteLine($"[email] to={string.Join(";", message?.To ?? new List<string>())} subject={Casa.Linha(message?.Subject)} body={Casa.Linha(message?.Body)}");
            return Task.CompletedTask;
        }
    }

    public abstract class ShareRequestBase
    {
        public string Title { get; set; }
    }

    public class ShareTextRequest : ShareRequestBase
    {
        public string Text { get; set; }
        public string Uri { get; set; }
    }

    public class ShareFileRequest : ShareRequestBase
    {
        public ShareFile File { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));
            if (string.IsNullOrEmpty(request.Text) && string.IsNullOrEmpty(request.Uri))
                throw new ArgumentException("Both the Text and Uri are invalid. Make sure to include at least one of them in the request.");
            Console.WriteLine($"[share] title={Casa.Linha(request.Title)} text={Casa.Linha(request.Text)} uri={request.Uri}");
            return Task.CompletedTask;
        }

        public static Task RequestAsync(ShareFileRequest request)
        {
            if (request?.File == null)
                throw new ArgumentException("File path was not specified.");
            var destino = Path.Combine(Casa.Pasta("shared"), request.File.FileName);
            if (!string.Equals(Path.GetFullPath(request.File.FullPath), Path.GetFullPath(destino), StringComparison.Ordinal))
                File.Copy(request.File.FullPath, destino, true);
            Console.WriteLine($"[share] title={Casa.Linha(request.Title)} file={destino}");
            return Task.CompletedTask;
        }
    }
}
