/*
 * Carries what the product push command needs from the context menu: the selected items and folder
 * type, used by CanExecute, plus the main view model, modal stack and message box, used for
 * toasts, the naming dialog and name errors.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.Architecture;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;
using ObriLin.Core.MessageBox;

namespace Selratia.Ui.Commands;

public class PushProductToHubCommandParameters : ContextMenuParameters
{
    public PushProductToHubCommandParameters(IReadOnlyCollection<IPreviewElement> items, FolderType folderType, IMainViewModel mainViewModel,
        IModalStackProvider? modalStackProvider, RamphastosMessageBox ramphastosNameExistsMessageBox)
    {
        // Only items goes through the null check. The other references, including the nullable
        // modal stack provider, are stored as given.
        Check.ArgumentNullCheck(items, nameof(items));

        Items = items;
        FolderType = folderType;
        MainViewModel = mainViewModel;
        ModalStackProvider = modalStackProvider;
        this.RamphastosNameExistsMessageBox = ramphastosNameExistsMessageBox;
    }

    public IReadOnlyCollection<IPreviewElement> Items { get; }
    public RamphastosMessageBox RamphastosNameExistsMessageBox { get; }
    public FolderType FolderType { get; }
    public IMainViewModel MainViewModel { get; }
    public IModalStackProvider? ModalStackProvider { get; }
}
