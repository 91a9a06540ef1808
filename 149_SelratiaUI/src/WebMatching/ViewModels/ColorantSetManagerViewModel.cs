/*
 * Colorant set manager view model for the ingredient-set page. ExternalUrl appends
 * "ingredient-set-manager-ingredient-set" directly to the configured frontend URL with no
 * separator added, and stays null when no frontend URL is set. Sessions, routing and injection
 * settings come from the base class.
 */
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Concerns;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Interfaces;
using ObriLin.Core.Routing;

namespace Selratia.Ui.WebMatching.ViewModels;


[RamphastosRouting("ingredient-set-manager-ingredient-set")]
public class ColorantSetManagerViewModel(
    IObjectFactory objectFactory,
    ISessionService sessionService,
    ITargetOrSubstrateAveragingViewModelProvider targetOrSubstrateAveragingViewModelProvider,
    IColibriLogger logger,
    IColibriSessionIdProvider colibriSessionIdProvider)
    : ColorantSetManagerBaseViewModel(objectFactory, sessionService, targetOrSubstrateAveragingViewModelProvider, logger, colibriSessionIdProvider)
{
    public override string? ExternalUrl => base.ExternalUrl == null
        ? null
        : base.ExternalUrl + "ingredient-set-manager-ingredient-set";

}
