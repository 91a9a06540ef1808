/*
 * Holds the context-menu data for the recipe hub commands: the selected items, the folder Oid and
 * type, and a toast provider that may also act as the modal stack.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.Architecture;
using Selratia.Ui.Modal;
using Selratia.Ui.Toastr;

namespace Selratia.Ui.Commands;

public class PushRecipeToHubCommandParameters : ContextMenuParameters
{
    public PushRecipeToHubCommandParameters(IReadOnlyCollection<IPreviewElement> items, Guid folderOid, FolderType folderType, IToastProvider toastProvider)
    {
        Check.ArgumentNullCheck(items, nameof(items));

        Items = items;
        FolderOid = folderOid;
        FolderType = folderType;
        ToastProvider = toastProvider;
        // The modal stack is not passed in separately. It is the toast provider itself when that
        // object implements IModalStackProvider, and null otherwise.
        ModalStackProvider = toastProvider as IModalStackProvider;
    }

    public IReadOnlyCollection<IPreviewElement> Items { get; }
    public Guid FolderOid { get; }
    public FolderType FolderType { get; }

    public IToastProvider ToastProvider { get; }

    public IModalStackProvider? ModalStackProvider { get; }
}
