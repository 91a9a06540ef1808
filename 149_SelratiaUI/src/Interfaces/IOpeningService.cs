/*
 * Opens a library element for the main view model and returns a command result. One overload takes
 * a sender and selection event arguments; the other takes a preview element and an explicit folder
 * type. In both, the token is optional.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

using ObriLin.Core;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Interfaces;

public interface IOpeningService
{
    Task<ICommandResultBase> OpenElementAsync(IModalStackProviderAndMainViewModel mainViewModel, object sender, ElementSelectedEventArgs e,
        CancellationToken cancellationToken = default);

    Task<ICommandResultBase> OpenElementAsync(IModalStackProviderAndMainViewModel mainViewModel, IPreviewElement element, Selratia.Domain.Constants.FolderType folderType, CancellationToken cancellationToken = default);
}
