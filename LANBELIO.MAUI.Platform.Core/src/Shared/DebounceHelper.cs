/*
 * Drops calls for a key while an earlier call with that key is still running or in its trailing
 * delay.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace LANBELIO.MAUI.Platform.Core.Shared;

public static class DebounceHelper
{
    private static readonly ConcurrentDictionary<string, SemaphoreSlim> _locks = new();

    public static async Task ExecuteAsync(string key, Func<Task> action, TimeSpan delay = default)
    {
        var semaphore = _locks.GetOrAdd(key, _ => new SemaphoreSlim(1, 1));
        if (!await semaphore.WaitAsync(0))
            return;

        try
        {
            await action();
            // Holding the semaphore through this delay extends the window in which calls are
            // dropped; the default delay is zero.
            await Task.Delay(delay);
        }
        finally
        {
            semaphore.Release();
        }
    }
}
