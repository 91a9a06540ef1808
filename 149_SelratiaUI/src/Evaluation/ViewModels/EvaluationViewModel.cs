/*
 * Backs the evaluation screens by opening a backend session and exposing, as one JSON string, the
 * settings an external evaluation frontend needs. InitAsync creates the session and stores its id
 * in the shared session id provider, or else shows and logs the error. The backend URL, platform
 * id, token and frontend URL properties resolve their services anew on every read.
 * InjectionDtoJson, by contrast, caches its DTO until TriggerSettingsChange clears it. The class
 * also owns one averaging view model at a time and disposes the previous one before creating the
 * next.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Concerns;
using Selratia.Framework.Abstractions.Dtos;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Widgets.TargetOrSubstrateAveraging.ViewModels;
using ObriLin.Core.Routing;

namespace Selratia.Ui.Evaluation.ViewModels;

[RamphastosRouting(BaseRoute)]
public class EvaluationViewModel : ColibriViewModel, IRouting, IExternalSettingsInjectionProvider, IHasTargetOrSubstrateAveragingViewModel
{
    private readonly IObjectFactory objectFactory;
    private readonly ISessionService sessionService;
    private readonly IColibriLogger logger;
    private readonly IColibriSessionIdProvider colibriSessionIdProvider;
    private readonly ITargetOrSubstrateAveragingViewModelProvider targetOrSubstrateAveragingViewModelProvider;

    private ExternalSettingsInjectionDto injectionDto = default!;
    private TargetOrSubstrateAveragingViewModel targetOrSubstrateAveragingViewModel = default!;
    
    /// <summary>
    /// BaseRoute feeds the routing attribute, while Route builds the path returned by GetRoute.
    /// </summary>
    public const string BaseRoute = "evaluation";
    public const string Route = "evaluation";
    
    public EvaluationViewModel(IObjectFactory objectFactory,
        ISessionService sessionService,
        IColibriLogger logger,
        IColibriSessionIdProvider colibriSessionIdProvider,
        ITargetOrSubstrateAveragingViewModelProvider targetOrSubstrateAveragingViewModelProvider)
    {
        this.objectFactory = objectFactory;
        this.sessionService = sessionService;
        this.logger = logger;
        this.colibriSessionIdProvider = colibriSessionIdProvider;
        this.targetOrSubstrateAveragingViewModelProvider = targetOrSubstrateAveragingViewModelProvider;
    }

    public string GetRoute()
    {
        // Always yields "main/evaluation". The method is not virtual, so the dashboard, jobs and
        // template manager subclasses return this same path despite their own routing attributes.
        return $"main/{Route}";
    }


    public async Task InitAsync()
    {
        try
        {
            string sessionId = await sessionService.CreateSessionAsync(RamphastosCancellationToken);
            colibriSessionIdProvider.SessionId = sessionId;
        }
        catch (Exception e)
        {
            // The exception is not rethrown. If session creation fails, the provider keeps
            // whatever SessionId it held before.
            ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.Evaluation);
        }
    }

    /// <summary>
    /// Trailing slashes are trimmed, so a URL ending in "/api/" becomes one ending in "/api". A
    /// missing settings DTO or URL yields an empty string, never null.
    /// </summary>
    public string BackendUrl => objectFactory.Create<IUserState>().GetSettingsDto()?.ExternalUrlEvaluationBackend?.TrimEnd('/') ?? "";
    
    public string ColibriMain => "/main/";

    public string PlatformId => objectFactory.Create<IColibriPlatformProvider>().GetPlatformId();
    
    /// <summary>
    /// A missing JWT becomes an empty string, so the injection DTO always receives a string.
    /// </summary>
    public string RichClientAccessToken => objectFactory.Create<IUserState>().ConcernJwt ?? "";
    
    /// <summary>
    /// Virtual so each subclass can append its own path. It returns null when the settings DTO or
    /// the frontend URL is missing.
    /// </summary>
    public virtual string? ExternalUrl => objectFactory.Create<IUserState>().GetSettingsDto()?.ExternalUrlEvaluationFrontend;
    public string SessionId => colibriSessionIdProvider.SessionId;
    
    /// <summary>
    /// Built once and cached; TriggerSettingsChange clears the cache so that the next read reflects
    /// the current backend URL, token and session id.
    /// </summary>
    public string InjectionDtoJson => 
        (injectionDto ??= new ExternalSettingsInjectionDto("1", BackendUrl, PlatformId, ColibriMain, RichClientAccessToken, SessionId)).ToString();

    /// <summary>
    /// Stays null until CreateAndInitializeTargetOrSubstrateAveragingViewModel has run.
    /// </summary>
    public TargetOrSubstrateAveragingViewModel TargetOrSubstrateAveragingViewModel => targetOrSubstrateAveragingViewModel;

    public void TriggerSettingsChange()
    {
        injectionDto = null!;
        // The cache is cleared before the change is raised, so a listener that reads
        // InjectionDtoJson in response builds a fresh DTO.
        OnPropertyChanged(nameof(InjectionDtoJson));
    }

    public void CreateAndInitializeTargetOrSubstrateAveragingViewModel(bool needsOverBlackMeasurement, int? minimumNumberOfMeasurements = null, int? maximumNumberOfMeasurements = null)
    {
        // Disposes the previous instance before replacing it; on the first call the field is null
        // and ?. skips the disposal.
        targetOrSubstrateAveragingViewModel?.Dispose();
        targetOrSubstrateAveragingViewModel = targetOrSubstrateAveragingViewModelProvider.CreateAndInitialize(needsOverBlackMeasurement, minimumNumberOfMeasurements, maximumNumberOfMeasurements);
    }
}
