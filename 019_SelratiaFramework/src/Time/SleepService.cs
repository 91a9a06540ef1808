/*
 * Provides delays that end early and quietly on cancellation. A cancelled wait writes a line to
 * the console and returns normally instead of throwing, so callers cannot tell it apart from a
 * completed wait. Two helpers wrap fixed waits of 300 milliseconds and 4 seconds.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Framework.Time;

public static class SleepService
{
    public static async Task WaitAsync(TimeSpan waitTime, CancellationToken cancellationToken)
    {
        try
        {
            await Task.Delay(waitTime, cancellationToken).ConfigureAwait(false);
        }
        catch (TaskCanceledException)
        {
            Console.WriteLine("Task canceled.");
        }
    }

    public static async Task WaitForLoadingAnimationAsync(CancellationToken cancellationToken) =>
        await WaitAsync(TimeSpan.FromMilliseconds(300), cancellationToken).ConfigureAwait(false);

    public static async Task WaitForModalDialogAnimationAsync(CancellationToken cancellationToken) =>
        await WaitAsync(TimeSpan.FromSeconds(4), cancellationToken).ConfigureAwait(false);
}
