using System.Threading;

namespace Selratia.Framework.Interfaces
{
    /// <summary>
    /// Reads and writes the text clipboard; the desktop uses the system one, the servers the user's.
    /// </summary>
    public interface IColibriClipboardService
    {
        void WriteToClipboard(string clipboardEntry);

        string GetTextFromClipboard(CancellationToken cancellationToken = default);

        void ClearClipboard();
    }
}
