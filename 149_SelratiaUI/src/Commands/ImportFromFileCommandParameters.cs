/*
 * Carries the target folder, its type, the dialog providers and whether the import came from the
 * tree or the grid into the import command. A single object supplies both the main view model and
 * the modal stack.
 */
using Selratia.Domain.Constants;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;
namespace Selratia.Ui.Commands;

public class ImportFromFileCommandParameters(
    Guid parentFolderOid,
    FolderType folderType,
    ICustomModalDialogProvider customModalDialogProvider,
    IModalStackProviderAndMainViewModel modalStackProviderAndMainViewModel,
    bool calledFromTreeButNotFromGrid) : IContextMenuParameters
{
    public IMainViewModel MainViewModel { get; } = modalStackProviderAndMainViewModel;

    public IModalStackProvider ModalStackProvider { get; } = modalStackProviderAndMainViewModel;

    public Guid ParentFolderOid { get; } = parentFolderOid;

    public FolderType FolderType { get; } = folderType;

    public ICustomModalDialogProvider CustomModalDialogProvider { get; } = customModalDialogProvider;

    public bool CalledFromTreeButNotFromGrid { get; } = calledFromTreeButNotFromGrid;

    /// <summary>
    /// This command shows neither a menu link nor a download.
    /// </summary>
    public MenuLink? MenuLink => null;

    public FileDownload? FileDownload => null;

    /// <summary>
    /// Builds a new upload description on each access, using the same folder-type filter lookup as
    /// CanImportFromFile to get the file ending.
    /// </summary>
    public FileUpload FileUpload => new(
        "ImportFromFileAsync",
        false,
        FileDialogFilter.TryGetFromFolderType(CalledFromTreeButNotFromGrid, FolderType).FileEnding);
}
