namespace Selratia.Domain.ColibriApp;

/// <summary>
/// Placeholder event args with no data.
/// </summary>
public class ColibriAsyncCompletedEventArgs
{
}
