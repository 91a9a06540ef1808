/*
 * Routing contract: resolves a child view model for a base route and its arguments, and handles
 * library and folder selection from route arguments. All three methods are synchronous and take a
 * cancellation token.
 */
using ObriLin.Core;

using System.Threading;

namespace Selratia.Ui.Interfaces;

public interface IMainRoutingService
{
    RamphastosViewModel ResolveRoutingChild(IModalStackProviderAndMainViewModel mainViewModel, string baseRoute,
        CancellationToken cancellationToken, params string[] routeArguments);

    void HandleLibrarySelect(IModalStackProviderAndMainViewModel mainViewModel, CancellationToken cancellationToken, params string[] routeArguments);
    void HandleFolderSelect(IModalStackProviderAndMainViewModel mainViewModel, CancellationToken cancellationToken, params string[] routeArguments);
}
