// Stands in for Plugin.Fingerprint (+ .Abstractions; package Plugin.Fingerprint, not served here).
// There is no sensor: the host's `finger ok|fail` command calls CrossFingerprint.HostFinger(bool),
// which answers the open authentication, or is kept for the next one.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint.Abstractions
{
    public class AuthenticationRequestConfiguration
    {
        public AuthenticationRequestConfiguration(string title, string reason)
        {
            Title = title;
            Reason = reason;
        }

        public string Title { get; }
        public string Reason { get; }
    }

    public enum FingerprintAuthenticationResultStatus
    {
        Unknown,
        Succeeded,
        Failed,
        Canceled
    }

    public class FingerprintAuthenticationResult
    {
        public FingerprintAuthenticationResultStatus Status { get; set; }
        public bool Authenticated => Status == FingerprintAuthenticationResultStatus.Succeeded;
    }

    public interface IFingerprint
    {
        Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false);
        Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default);
    }
}

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        static readonly FingerprintImplementation atual = new FingerprintImplementation();

        public static IFingerprint Current => atual;

        /// <summary>
        /// Host hook for the `finger ok|fail` command: answers the authentication that is waiting,
        /// or, when none is, is kept as the answer of the next one.
        /// </summary>
        public static void HostFinger(bool ok) => atual.Responder(ok);
    }

    class FingerprintImplementation : IFingerprint
    {
        readonly object trava = new object();
        TaskCompletionSource<bool> aguardando;
        bool? proxima;

        /// <summary>
        /// Always answers true and ignores allowAlternativeAuthentication, unlike the plugin, which
        /// reports whether the device can really authenticate, so callers that check it first
        /// always go on to AuthenticateAsync here.
        /// </summary>
        public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false) => Task.FromResult(true);

        /// <summary>
        /// No system prompt appears here: the console line is the only sign, and the result stays
        /// pending until HostFinger is called or the token is canceled, so it never times out on
        /// its own.
        /// </summary>
        public async Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default)
        {
            Task<bool> resposta;
            lock (trava)
            {
                if (proxima.HasValue)
                {
                    resposta = Task.FromResult(proxima.Value);
                    proxima = null;
                }
                else
                {
                    aguardando = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                    resposta = aguardando.Task;
                    Console.WriteLine($"[fingerprint] {authRequestConfig?.Title}: {authRequestConfig?.Reason} (waiting for finger ok|fail)");
                }
            }
            using (cancellationToken.Register(() => { lock (trava) aguardando?.TrySetCanceled(); }))
            {
                try
                {
                    bool ok = await resposta;
                    return new FingerprintAuthenticationResult { Status = ok ? FingerprintAuthenticationResultStatus.Succeeded : FingerprintAuthenticationResultStatus.Failed };
                }
                catch (TaskCanceledException)
                {
                    return new FingerprintAuthenticationResult { Status = FingerprintAuthenticationResultStatus.Canceled };
                }
            }
        }

        internal void Responder(bool ok)
        {
            lock (trava)
            {
                if (aguardando != null)
                {
                    var t = aguardando;
                    aguardando = null;
                    t.TrySetResult(ok);
                }
                else
                    proxima = ok;
            }
        }
    }
}
