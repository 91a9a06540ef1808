/*
 * Holds the context-menu data for the standard hub commands: the selection and folder type and Oid
 * for CanExecute, and the main view model, modal stack and toast provider that the service uses to
 * interact with the user.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.Architecture;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;
using Selratia.Ui.Toastr;

namespace Selratia.Ui.Commands;

public class PushStandardToHubCommandParameters : ContextMenuParameters
{
    public PushStandardToHubCommandParameters(IReadOnlyCollection<IPreviewElement> items, FolderType folderType, IMainViewModel mainViewModel,
        IModalStackProvider? modalStackProvider, Guid folderOid, IToastProvider toastProvider)
    {
        // Only items goes through the null check. The nullable modal stack provider and the other
        // references are stored as given.
        Check.ArgumentNullCheck(items, nameof(items));

        Items = items;
        FolderType = folderType;
        MainViewModel = mainViewModel;
        ModalStackProvider = modalStackProvider;
        FolderOid = folderOid;
        ToastProvider = toastProvider;
    }

    public IReadOnlyCollection<IPreviewElement> Items { get; }
    public FolderType FolderType { get; }
    public IMainViewModel MainViewModel { get; }
    public IModalStackProvider? ModalStackProvider { get; }

    public IToastProvider ToastProvider { get; }

    public Guid FolderOid { get; }
}
