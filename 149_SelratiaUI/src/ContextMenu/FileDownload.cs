/*
 * Immutable holder for a download target string that is set once in the constructor.
 */
namespace Selratia.Ui.ContextMenu;

public class FileDownload
{
    public FileDownload(string downloadTarget)
    {
        DownloadTarget = downloadTarget;
    }

    public string DownloadTarget { get; }
}
