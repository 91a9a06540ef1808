using Selratia.Domain.Commands;
using Selratia.Ui.Main.Models;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;


namespace Selratia.Ui.Interfaces;

/// <summary>
///     A service that is used to access and perform all commands that are needed by the UI.
/// </summary>
public interface IMainMenuService
{
    /// <summary>
    ///     Creates the Menubar with its Icons and Commands.
    /// </summary>
    IList<MenuNode> CreateMenu();

    /// <summary>
    /// Resolves the command type and runs it against the main view model.
    /// </summary>
    Task<ICommandResultBase> ExecuteMainMenuCommandAsync<T>(IModalStackProviderAndMainViewModel mainViewModel, CancellationToken cancellationToken)
        where T : class, IMainMenuCommand;
    /// <summary>
    /// Opens the entity named by the parameters using the given command type.
    /// </summary>
    Task<ICommandResultBase> ExecuteOpenEntityAsync<T>(IOpenEntityCommandParameters parameters, CancellationToken cancellationToken)
        where T : class, IOpenEntityCommand;
}
