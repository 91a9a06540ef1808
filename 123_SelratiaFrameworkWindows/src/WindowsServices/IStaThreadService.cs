namespace Selratia.Framework.Windows.WindowsServices;

/// <summary>
/// Runs work on a single-threaded apartment thread, as the Windows clipboard needs.
/// </summary>
public interface IStaThreadService
{
    bool RunAsStaThread(Action goForIt, CancellationToken cancellationToken = default);
}
