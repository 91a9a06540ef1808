/*
 * IContextMenuCommand is contravariant in its parameter type, which must implement
 * IContextMenuParameters; those parameters carry the same link, upload and download members as
 * IContextMenuItem, and CanExecute takes that same type.
 */
using Selratia.Domain.Commands;
using Selratia.Ui.ContextMenu;

namespace Selratia.Ui.Interfaces
{
    public interface IContextMenuCommand<in T> :IContextMenuBaseCommand, IBaseCommandAsyncWithBaseResult<T>
        where T : IContextMenuParameters
    {
        bool CanExecute(T contextMenuParameters);
    }

    public interface IContextMenuParameters
    {
        MenuLink MenuLink { get; }
        FileUpload FileUpload { get; }
        FileDownload FileDownload { get; }
    }
}
