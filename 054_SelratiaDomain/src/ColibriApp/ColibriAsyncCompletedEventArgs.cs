namespace Selratia.Domain.ColibriApp;

/// <summary>
/// Event args of a finished update: the error, if any, and whether it was cancelled.
/// </summary>
public class ColibriAsyncCompletedEventArgs
{
    public Exception? Error { get; init; }
    public bool Cancelled { get; init; }
}
