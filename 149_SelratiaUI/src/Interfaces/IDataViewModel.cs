/*
 * A view model contract that tracks the currently selected library folder, switches or refreshes
 * it asynchronously, shows or hides a loading state, and imports or exports FileLoadResult values.
 * Both SetFolderAsync overloads accept null, and cancelContextMenuCommands defaults to true.
 */
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using ObriLin.Core.Files;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Interfaces;

public interface IDataViewModel
{
    void ShowLoading(string? message = null);
    void ShowNotLoading();
    LibraryFolder? CurrentSelectedFolder { get; }
    Task<IPreviewFolder?> CurrentSelectedFolderLoadForNavigation(CancellationToken ct);
    Task SetFolderAsync(LibraryFolder? folder, bool cancelContextMenuCommands = true);
    Task SetFolderAsync(IPreviewFolder? folder, bool cancelContextMenuCommands = true);
    Task RefreshFolderAsync(IPreviewFolder folder, CancellationToken ct);
    Task ImportFromFileAsync(IList<FileLoadResult> files);
    Task<FileLoadResult> ExportToFileAsync();
}
