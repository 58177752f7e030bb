// SolnerexLibrary (written from the Scage callers): runs an action on a dispatcher's thread.
using System;
using System.Threading;
using System.Windows.Threading;

namespace SolnerexLibrary.Threading;

public static class DispatcherHelper
{
    /// <summary>
    /// Runs the action synchronously on the dispatcher's thread: directly when already on it,
    /// otherwise through Dispatcher.Invoke, so the action has finished when this returns.
    /// </summary>
    public static void SafeInvoke(Dispatcher dispatcher, Action action, CancellationToken token = default,
        DispatcherPriority priority = DispatcherPriority.Normal)
    {
        if (dispatcher.CheckAccess())
            action();
        else
            dispatcher.Invoke(action, priority, token);
    }
}
