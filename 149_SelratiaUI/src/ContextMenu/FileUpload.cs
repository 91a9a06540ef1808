/*
 * Immutable holder for an upload target, a Multiple flag and an optional Accept string that is
 * null when omitted.
 */
namespace Selratia.Ui.ContextMenu;

public class FileUpload
{
    public FileUpload(string uploadTarget, bool multiple, string? accept = null)
    {
        UploadTarget = uploadTarget;
        Multiple = multiple;
        Accept = accept;
    }

    public string UploadTarget { get; }
    public bool Multiple { get; }
    public string? Accept { get; }
}
