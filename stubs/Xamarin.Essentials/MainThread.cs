// Stand-in for Xamarin.Essentials.MainThread. The host owns the one main thread (its command loop) and
// sets HostBeginInvoke to post there; without a host the action runs at once on the caller's thread.
using System;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        /// <summary>Host hook: posts an action to the host's main thread.</summary>
        public static Action<Action> HostBeginInvoke { get; set; }

        public static void BeginInvokeOnMainThread(Action action)
        {
            var postar = HostBeginInvoke;
            if (postar == null)
                action();
            else
                postar(action);
        }
    }
}
