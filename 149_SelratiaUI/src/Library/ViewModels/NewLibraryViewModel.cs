/*
 * Exposes a routed view model whose only data is the external URL of the new library, read from
 * the current user's settings on each access through the user state obtained from the factory.
 */
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.DependencyInjection;
using ObriLin.Core.Routing;

namespace Selratia.Ui.Library.ViewModels;

[RamphastosRouting(Route)]
public class NewLibraryViewModel : ColibriViewModel
{
    private readonly IObjectFactory objectFactory;
    /// <summary>
    /// BaseRoute holds the same value as Route, but only Route feeds the routing attribute and
    /// BuildRoute.
    /// </summary>
    public const string BaseRoute = "lib";
    public const string Route = "lib";

    public NewLibraryViewModel(IObjectFactory objectFactory)
    {
        this.objectFactory = objectFactory;
    }


    public static string BuildRoute() => ColibriRoutes.BuildRoute(NewLibraryViewModel.Route);

    public string ExternalUrl => this.objectFactory.Create<IUserState>().GetSettingsDto().ExternalUrlNewLibrary;
}
