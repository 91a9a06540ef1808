/*
 * Supplies the settings that an embedded web matching frontend needs, and owns one target or
 * substrate averaging view model. InitAsync opens a session and stores its id in the shared
 * session id provider. The backend URL, platform id, token and session id are read afresh on each
 * access and bundled into InjectionDtoJson, which stays cached until TriggerSettingsChange clears
 * it. The ink match view models derive from this class and override ExternalUrl to pick their
 * page.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Extensions;
using Selratia.Framework.Abstractions.Dtos;
using Selratia.Framework.DependencyInjection;
using Selratia.Domain.Interfaces.Concerns;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Widgets.TargetOrSubstrateAveraging.ViewModels;
using ObriLin.Core.Routing;
using static Selratia.Domain.Constants.ColibriModule;

namespace Selratia.Ui.WebMatching.ViewModels;

[RamphastosRouting(BaseRoute)]
public class WebMatchingViewModel(
    IObjectFactory objectFactory,
    ISessionService sessionService,
    ITargetOrSubstrateAveragingViewModelProvider targetOrSubstrateAveragingViewModelProvider,
    IColibriLogger logger,
    IColibriSessionIdProvider colibriSessionIdProvider)
    : ColibriViewModel, IRouting, IExternalSettingsInjectionProvider, IHasTargetOrSubstrateAveragingViewModel
{
    public const string BaseRoute = "WEBM";
    public const string Route = BaseRoute;
    private ExternalSettingsInjectionDto? injectionDto;

    #region RamphastosOverride
    
    public string GetRoute()
    {
        // Yields Main, the route separator and "WEBM" joined in that order.
        return RamphastosCharacters.Main + RamphastosCharacters.RouteSeparator + Route;
    }
    
    public async Task InitAsync()
    {
        try
        {
            // A failure is shown and logged rather than rethrown, so the session id provider keeps
            // whatever id it held before.
            var sessionId = await sessionService.CreateSessionAsync(RamphastosCancellationToken);
            colibriSessionIdProvider.SessionId = sessionId;
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.UI, nameof(InitAsync));
        }
    }
    
    #endregion
    
    /// <summary>
    /// A trailing '/' is trimmed from the web matching backend URL, and missing settings or a
    /// missing URL give an empty string rather than null.
    /// </summary>
    public string BackendUrl =>
        objectFactory.Create<IUserState>()
            .GetSettingsDto()?
            .ExternalUrlWebMatchingBackend?.TrimEnd('/')
        ?? ""; 
    
    /// <summary>
    /// Wraps Main in route separators on both sides, unlike GetRoute.
    /// </summary>
    public string ColibriMain => RamphastosCharacters.RouteSeparator + RamphastosCharacters.Main + RamphastosCharacters.RouteSeparator;

    public string PlatformId => 
        objectFactory
            .Create<IColibriPlatformProvider>()
            .GetPlatformId();

    /// <summary>
    /// An absent token becomes an empty string.
    /// </summary>
    public string RichClientAccessToken => 
        objectFactory
            .Create<IUserState>()
            .ConcernJwt
        ?? "";

    /// <summary>
    /// Null when the user state has no settings or no frontend URL; derived view models append
    /// their page path to this value.
    /// </summary>
    public virtual string? ExternalUrl => 
        objectFactory
            .Create<IUserState>()
            .GetSettingsDto()?
            .ExternalUrlWebMatchingFrontend;

    public string? SessionId => colibriSessionIdProvider.SessionId;
    
    /// <summary>
    /// Built once and cached, so later changes to the token, URL or session id are not reflected
    /// here until TriggerSettingsChange clears the cache and re-raises the notification.
    /// </summary>
    public string InjectionDtoJson => (injectionDto ??= new ExternalSettingsInjectionDto(
        "1",
        BackendUrl,
        PlatformId,
        ColibriMain,
        RichClientAccessToken,
        SessionId
    )).ToString();
    
    
    public void TriggerSettingsChange()
    {
        injectionDto = null;
        OnPropertyChanged(nameof(InjectionDtoJson));
    }
    
    #region TargetOrSubstrateAveragingViewModel
    public TargetOrSubstrateAveragingViewModel? TargetOrSubstrateAveragingViewModel => targetOrSubstrateAveragingViewModel;
    private TargetOrSubstrateAveragingViewModel? targetOrSubstrateAveragingViewModel;
    /// <summary>
    /// Disposes any previous averaging view model before replacing it with a freshly created one,
    /// so a replaced instance is not left undisposed.
    /// </summary>
    public void CreateAndInitializeTargetOrSubstrateAveragingViewModel(bool needsOverBlackMeasurement, int? minimumNumberOfMeasurements, int? maximumNumberOfMeasurements)
    {
        targetOrSubstrateAveragingViewModel?.Dispose();
        targetOrSubstrateAveragingViewModel = targetOrSubstrateAveragingViewModelProvider.CreateAndInitialize(
            needsOverBlackMeasurement,
            minimumNumberOfMeasurements,
            maximumNumberOfMeasurements);
    }

    #endregion
    
}
