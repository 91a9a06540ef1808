/*
 * Exposes the link, upload and download entries that a context menu item carries.
 */
namespace Selratia.Ui.ContextMenu
{
    public interface IContextMenuItem
    {
        MenuLink MenuLink { get; }
        FileUpload FileUpload { get; }
        FileDownload FileDownload { get; }
    }
}
