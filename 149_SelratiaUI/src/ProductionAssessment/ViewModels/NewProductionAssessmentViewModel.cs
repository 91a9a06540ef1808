/*
 * View model for the production assessment route "PA". It builds the settings handed to an
 * externally hosted frontend. The backend URL comes from the user's settings DTO with trailing
 * separators trimmed, and it is combined with the platform id, the concern token and the current
 * session id into one injection DTO. That DTO is cached until TriggerSettingsChange clears it.
 * InitAsync creates a server session and stores its id in the session id provider, which SessionId
 * reads, so the payload carries that session only if InitAsync has finished before
 * InjectionDtoJson is first read. The class also owns one averaging child view model and disposes
 * the old one before building a new one.
 */
using Selratia.Domain.Interfaces.Concerns;
using Selratia.Domain.Constants;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Widgets.TargetOrSubstrateAveraging.ViewModels;
using System;
using Selratia.Framework.Interfaces;
using ObriLin.Core;
using ObriLin.Core.Routing;
using System.Threading.Tasks;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Framework.Abstractions.Dtos;

namespace Selratia.Ui.ProductionAssessment.ViewModels
{
    /// <summary>
    /// Ties the class to BaseRoute; GetRoute composes its full path from the same constant through
    /// Route.
    /// </summary>
    [RamphastosRouting(BaseRoute)]
    public class NewProductionAssessmentViewModel : ColibriViewModel, IRouting, IExternalSettingsInjectionProvider, IHasTargetOrSubstrateAveragingViewModel
    {
        private readonly ISessionService sessionService;
        private readonly ITargetOrSubstrateAveragingViewModelProvider targetOrSubstrateAveragingViewModelProvider;
        private readonly IColibriLogger logger;

        private readonly IUserState userState;
        private readonly IColibriSessionIdProvider colibriSessionIdProvider;
        private readonly IColibriPlatformProvider colibriPlatformProvider;

        /// <summary>
        /// Route is an alias of this value, so GetRoute yields Main, then RouteSeparator, then
        /// "PA".
        /// </summary>
        public const string BaseRoute = "PA";

        public const string Route = BaseRoute;

        private Selratia.Framework.Abstractions.Dtos.ExternalSettingsInjectionDto injectionDto;
        public NewProductionAssessmentViewModel(
            ISessionService sessionService,
            ITargetOrSubstrateAveragingViewModelProvider targetOrSubstrateAveragingViewModelProvider,
            IColibriLogger logger,
            IUserState userState,
            IColibriSessionIdProvider colibriSessionIdProvider,
            IColibriPlatformProvider  colibriPlatformProvider)
        {
            this.sessionService = sessionService;
            this.logger = logger;
            this.targetOrSubstrateAveragingViewModelProvider = targetOrSubstrateAveragingViewModelProvider;
            this.userState = userState;
            this.colibriSessionIdProvider = colibriSessionIdProvider;
            this.colibriPlatformProvider = colibriPlatformProvider;
        }

        public string GetRoute() =>
            RamphastosCharacters.Main + RamphastosCharacters.RouteSeparator + Route;

        /// <summary>
        /// Falls back to an empty string when there is no settings DTO or no frontend URL. TrimEnd
        /// removes every trailing separator, so a value ending in two separators loses both.
        /// </summary>
        public virtual string ExternalUrl
        {
            get
            {
                var dto = userState.GetSettingsDto();

                return dto?.ExternalUrlSubProcessFrontend != null ? dto.ExternalUrlSubProcessFrontend.TrimEnd(RamphastosCharacters.RouteSeparator) : "";
            }
        }
        /// <summary>
        /// Read on each access; the cached injection DTO keeps the value it had when it was built.
        /// </summary>
        public string PlatformId => colibriPlatformProvider.GetPlatformId();
        
        /// <summary>
        /// Wraps Main in the separator on both sides, unlike GetRoute, which has no leading
        /// separator.
        /// </summary>
        public string ColibriMain => RamphastosCharacters.RouteSeparator + RamphastosCharacters.Main + RamphastosCharacters.RouteSeparator;

        /// <summary>
        /// Same rules as ExternalUrl, applied to the platform services backend URL; this is the URL
        /// placed in the injection DTO.
        /// </summary>
        public string BackendUrl
        {
            get
            {
                var dto = userState.GetSettingsDto();

                return dto?.ExternalUrlPlatformServicesBackend != null ? dto.ExternalUrlPlatformServicesBackend.TrimEnd(RamphastosCharacters.RouteSeparator) : "";
            }
        }

        /// <summary>
        /// An empty string stands in when the user state holds no token, so the DTO never receives
        /// null here.
        /// </summary>
        public string RichClientAccessToken => userState.ConcernJwt ?? "";

        /// <summary>
        /// Holds whatever InitAsync last stored; before that it is whatever value the provider
        /// already has.
        /// </summary>
        public string SessionId => colibriSessionIdProvider.SessionId;

        /// <summary>
        /// Built on first read and cached. TriggerSettingsChange drops the cached value so the next
        /// read picks up the current URL, token and session.
        /// </summary>
        public string InjectionDtoJson => 
            injectionDto?.ToString() ?? 
            ((injectionDto = new ExternalSettingsInjectionDto("1", BackendUrl, PlatformId, ColibriMain, RichClientAccessToken, SessionId)).ToString());

        /// <summary>
        /// A failed session creation is shown and logged instead of thrown, and the provider's
        /// previous SessionId stays in place.
        /// </summary>
        public async Task InitAsync()
        {
            try
            {
                var sessionId = await sessionService.CreateSessionAsync(RamphastosCancellationToken);
                colibriSessionIdProvider.SessionId = sessionId;
            }
            catch (Exception ex)
            {
                ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.ColorMatch);
            }
        }

        /// <summary>
        /// This route has no child routes, so every lookup below it resolves to nothing.
        /// </summary>
        public override RamphastosViewModel ResolveRoutingChild(string baseRoute, params string[] routeArguments)
        {
            return null;
        }

        /// <summary>
        /// The change notification makes bound listeners read InjectionDtoJson again, and that read
        /// rebuilds the DTO from current values.
        /// </summary>
        public void TriggerSettingsChange()
        {
            injectionDto = null;
            OnPropertyChanged(nameof(InjectionDtoJson));
        }


        #region TargetOrSubstrateAveragingViewModel

        /// <summary>
        /// Stays null until CreateAndInitializeTargetOrSubstrateAveragingViewModel has been called.
        /// </summary>
        public TargetOrSubstrateAveragingViewModel TargetOrSubstrateAveragingViewModel => targetOrSubstrateAveragingViewModel;

        private TargetOrSubstrateAveragingViewModel targetOrSubstrateAveragingViewModel;
        /// <summary>
        /// Each call disposes the current child, or skips disposal on the first call, and then
        /// stores a fresh one. This keeps only one live instance. The minimum and maximum
        /// measurement counts pass through unchanged, and null is allowed for either.
        /// </summary>
        public void CreateAndInitializeTargetOrSubstrateAveragingViewModel(bool needsOverBlackMeasurement, int? minimumNumberOfMeasurements, int? maximumNumberOfMeasurements)
        {
            targetOrSubstrateAveragingViewModel?.Dispose();
            targetOrSubstrateAveragingViewModel = targetOrSubstrateAveragingViewModelProvider.CreateAndInitialize(needsOverBlackMeasurement, minimumNumberOfMeasurements, maximumNumberOfMeasurements);
        }

        #endregion
    }
}
