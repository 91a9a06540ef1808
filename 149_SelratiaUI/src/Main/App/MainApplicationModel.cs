/*
 * Top-level application model for the main window. The constructor builds a cross-domain request
 * whitelist from fixed origins and from URLs in application state and user settings, creates and
 * initializes the default MainWindowModel, hooks measurement, spectrometer and metadata events,
 * and finally sets the culture. Each of the first three stages has its own try block, so a failure
 * there is logged and construction goes on. Incoming measurement events are forwarded to the
 * MainViewModel of the last focused window, if there is one. Dispose unhooks the same events
 * before disposing the base.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Principal;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.AppState;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.SpectroAbstraction.Dto;
using Selratia.Domain.SpectroAbstraction.Interfaces;
using Selratia.Domain.SpectroAbstraction.Interfaces.V2;
using Selratia.Domain.Tuples;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui.Main.ViewModels;
using ObriLin.Core;
using ObriLin.Core.Configuration;

namespace Selratia.Ui.Main.App
{
    /// <summary>
    /// Implements both listener interfaces so it can register with either the V1.1 API or the older
    /// delegate-based V1 API.
    /// </summary>
    public class MainApplicationModel : SelratiaApplicationModel, IMeasurementSubscriber, IMeasurementApiV1Dot1Listener
    {
        private readonly IObjectFactory objectFactory;
        private readonly IColibriLogger logger;
        /// <summary>
        /// Only IsWebCase is read, to choose the culture fallback when the user has none.
        /// </summary>
        private readonly IAppType appType;
        /// <summary>
        /// Kept so Dispose can unregister the handlers attached in the constructor.
        /// </summary>
        private readonly IMeasurementApiV1 measurementApi;

        public MainApplicationModel(IObjectFactory objectFactory, IColibriLogger logger, IMeasurementApiV1 measurementApi, IAppType appType) : base(objectFactory)
        {
            this.objectFactory = objectFactory;
            this.logger = logger;
            this.measurementApi = measurementApi;
            this.appType = appType;

            // Switches the base model to whitelist mode; the set filled below supplies the allowed
            // origins.
            CrossDomainRequestStrategy = CrossDomainRequestStrategy.Whitelist;
            // UnionWith merges the fixed origins into the existing set, keeping entries already
            // present and storing duplicates only once.
            CrossDomainRequestWhitelist.UnionWith(new List<string>()
            {
                "http://www.ramphastos.ramphastos",
                "https://app.powerbi.com",
                "http://app.powerbi.com",
                "https://api.powerbi.com",
                "http://embedded.powerbi.com",
                "http://powerbi.com",
                "https://wabi-west-europe-redirect.analysis.windows.net",
                "https://wabi-europe-north-b-redirect.analysis.windows.net",
                "https://dc.services.visualstudio.com",
                "https://webanalytics.localytics.com",
                "https://content.powerapps.com"
            });

            // Any exception while reading application state or user settings is only logged. The
            // whitelist keeps whatever was added before the throw.
            try
            {
                var appState = objectFactory.Create<IApplication>();

                // Only a rich-client application state carries these per-concern frontend and
                // backend URLs; other IApplication implementations add nothing here.
                if (appState is IApplicationRichClient applicationClient)
                {
                    CrossDomainRequestWhitelist.Add(applicationClient.ExternalUrlNewLibrary);
                    CrossDomainRequestWhitelist.Add(applicationClient.ExternalUrlColorHubFrontend);
                    CrossDomainRequestWhitelist.Add(applicationClient.ExternalUrlColorHubBackend);
                    CrossDomainRequestWhitelist.Add(applicationClient.ExternalUrlBrandAndDesignFrontend);
                    CrossDomainRequestWhitelist.Add(applicationClient.ExternalUrlBrandAndDesignBackend);
                    CrossDomainRequestWhitelist.Add(applicationClient.ExternalUrlPlatformServicesBackend);
                    CrossDomainRequestWhitelist.Add(applicationClient.ExternalUrlPlatformServicesFrontend);
                    CrossDomainRequestWhitelist.Add(applicationClient.ExternalUrlWebMatchingFrontend);
                    CrossDomainRequestWhitelist.Add(applicationClient.ExternalUrlWebMatchingBackend);
                    CrossDomainRequestWhitelist.Add(applicationClient.ExternalUrlColorantSetManagerFrontend);
                    CrossDomainRequestWhitelist.Add(applicationClient.ExternalUrlColorantSetManagerBackend);
                    CrossDomainRequestWhitelist.Add(applicationClient.ExternalUrlEvaluationFrontend);
                    CrossDomainRequestWhitelist.Add(applicationClient.ExternalUrlEvaluationBackend);

                    // ExternalUrlSettingsService is read from the base IApplication but added only
                    // in the rich-client case, because it sits inside this branch.
                    CrossDomainRequestWhitelist.Add(appState.ExternalUrlSettingsService);
                }

                // User settings are a second source. This list differs from the one above: it adds
                // sub-process and scientific-engine entries and leaves out the platform-services
                // frontend.
                var settingsDto = objectFactory.Create<IUserState>().GetSettingsDto();

                // A null settings object skips this block without error.
                if (settingsDto != null)
                {
                    CrossDomainRequestWhitelist.Add(settingsDto.ExternalUrlNewLibrary);
                    CrossDomainRequestWhitelist.Add(settingsDto.ExternalUrlColorHubFrontend);
                    CrossDomainRequestWhitelist.Add(settingsDto.ExternalUrlColorHubBackend);
                    CrossDomainRequestWhitelist.Add(settingsDto.ExternalUrlBrandAndDesignFrontend);
                    CrossDomainRequestWhitelist.Add(settingsDto.ExternalUrlBrandAndDesignBackend);
                    CrossDomainRequestWhitelist.Add(settingsDto.ExternalUrlPlatformServicesBackend);
                    CrossDomainRequestWhitelist.Add(settingsDto.ExternalUrlSubProcessFrontend);
                    CrossDomainRequestWhitelist.Add(settingsDto.ExternalUrlWebMatchingFrontend);
                    CrossDomainRequestWhitelist.Add(settingsDto.ExternalUrlWebMatchingBackend);
                    CrossDomainRequestWhitelist.Add(settingsDto.ExternalUrlColorantSetManagerBackend);
                    CrossDomainRequestWhitelist.Add(settingsDto.ExternalUrlColorantSetManagerFrontend);
                    CrossDomainRequestWhitelist.Add(settingsDto.ExternalUrlEvaluationFrontend);
                    CrossDomainRequestWhitelist.Add(settingsDto.ExternalUrlEvaluationBackend);
                    CrossDomainRequestWhitelist.Add(settingsDto.ExternalUrlScientificEngineBackend);
                }
            }
            catch (Exception e)
            {
                logger.Error("Could not add external concern url to white-list. No setting service running or configured?", e);
            }
            try
            {
                // Uses the base ObjectFactory property, not the injected field. If Create throws,
                // DefaultWindowModel stays unassigned; if DoInitialize throws, the model stays
                // assigned but uninitialized. Both cases are only logged.
                DefaultWindowModel = ObjectFactory.Create<MainWindowModel>();
                DefaultWindowModel.DoInitialize();
            }
            catch (Exception e)
            {
                logger.Error($"Failed to create {typeof(MainWindowModel)} from factory", e);
            }

            try
            {
                // A V1.1 API takes this model itself as listener and calls OnMeasurement. The
                // older API gets a delegate to TopLevelOnMeasurementReceived, which forwards to
                // the same method.
                if (measurementApi is IMeasurementApiV1Dot1 apiV1Dot1)
                {
                    // The parameterless unregister runs first, clearing any listener the API
                    // already holds before this model registers.
                    apiV1Dot1.UnregisterOnMeasurementHandler();
                    apiV1Dot1.RegisterOnMeasurementHandler(this);
                }
                else
                {
                    measurementApi.RegisterOnMeasurementHandler(this, TopLevelOnMeasurementReceived);
                }
                // Spectrometer and metadata handlers are registered the same way for both API
                // versions.
                measurementApi.RegisterOnSelectedSpectroChanged(this, OnSpectrometerChanged);
                measurementApi.RegisterOnMeasurementMetaDataChanged(this, OnMeasurementMetaDataChanged);
            }
            catch (Exception e)
            {
                logger.Error("Failed to register measurementApi event handlers", e);
            }

            // Runs after registration and outside the try blocks, so the culture is set even when
            // earlier stages failed.
            SetCultureInfoFromUserState();
        }

        /// <summary>
        /// Chooses the culture in priority order: the user's claims principal first, then null for
        /// web apps, and otherwise the default language's culture. Example: a desktop user whose
        /// principal yields no culture gets ColibriLanguage.Default().GetCultureInfo().
        /// </summary>
        public void SetCultureInfoFromUserState()
        {
            var currentCultureInfo = GetUserCultureInfoFromUserState();
            if (currentCultureInfo != null)
            {
                logger.DebugFormat("SetCultureInfoFromUserState -> {0}", currentCultureInfo.TwoLetterISOLanguageName);
                Culture = currentCultureInfo;
            }
            else if (appType.IsWebCase)
            {
                logger.Warn("The language has been changed to null after language change. We take the default from the browser.");
                // In the web case Culture is left null, so code that reads Culture afterwards must
                // handle null.
                Culture = null;
            }
            else
            {
                logger.Warn("The language has been changed to null after language change. We take the default culture info.");
                Culture = ColibriLanguage.Default().GetCultureInfo();
            }
            logger.DebugFormat("The culture is now set to '{0}'. Application model locale is '{1}'.", Culture, Locale);
        }

        /// <summary>
        /// The user-state culture wins over any suggestion. Otherwise the first non-null suggestion
        /// is taken. Example: with no user culture and suggestions [null, de-DE, en-US], Culture
        /// becomes de-DE.
        /// </summary>
        public override void OnCultureSuggested(Func<IList<CultureInfo>> cultureInfosGetter)
        {
            // A null getter falls back to the full SetCultureInfoFromUserState rules, including
            // the web and default cases.
            if (cultureInfosGetter == null)
            {
                logger.Warn("No culture infos suggested, do fallback.");
                SetCultureInfoFromUserState();
                return;
            }
            var currentCultureInfo = GetUserCultureInfoFromUserState();
            // The getter is invoked even when the user-state culture is used and the suggestions
            // are then ignored.
            var suggestedInfos = cultureInfosGetter.Invoke();
            if (currentCultureInfo != null)
            {
                Culture = currentCultureInfo;
                logger.DebugFormat("Taking culture '{0}' from user-state.", Culture);
                return;
            }
            // The loop returns on its first item, so it only ever takes the first non-null
            // suggestion.
            foreach (var langInfo in suggestedInfos.Where(langInfo => langInfo != null))
            {
                logger.DebugFormat("Suggested culture: '{0}'.", langInfo);
                Culture = langInfo;
                logger.DebugFormat("Taking culture '{0}' from suggestion.", Culture);
                return;
            }
            // Reached when the list is empty or every suggestion is null. Culture is then left
            // unchanged, unlike SetCultureInfoFromUserState, which assigns in every branch.
            logger.Warn("Could not find culture!");
        }

        /// <summary>
        /// Resolves a principal provider on each call and reads the culture from its principal;
        /// callers treat a null result as meaning the user has no culture.
        /// </summary>
        private CultureInfo GetUserCultureInfoFromUserState()
        {
            IColibriClaimsPrincipalProvider principalProvider = objectFactory.Create<IColibriClaimsPrincipalProvider>();
            IPrincipal claimsPrincipal = principalProvider.ClaimsPrincipal;
            return claimsPrincipal.TryGetCultureOrDefault();
        }

        #region INotifyer

        /// <summary>
        /// V1.1 listener callback and the final target of the V1 delegate. The source is passed as
        /// Unknown because this callback receives none.
        /// </summary>
        public void OnMeasurement(IReadOnlyCollection<IReadOnlySpectroMessage> spectroMessages)
        {
            TryGetRelevantMainViewModel()?.TopLevelOnMeasurementReceived(spectroMessages, SpectroPipelineSourceEnum.Unknown);
        }

        /// <summary>
        /// Adapter with the delegate signature the V1 API expects; it forwards to OnMeasurement so
        /// both API versions share one path.
        /// </summary>
        private void TopLevelOnMeasurementReceived(IReadOnlyCollection<IReadOnlySpectroMessage> readOnlySpectroMessages)
        {
            OnMeasurement(readOnlySpectroMessages);
        }

        private void OnSpectrometerChanged(WebSpectroDevice spectrometer)
        {
            TryGetRelevantMainViewModel()?.OnSpectrometerChanged(spectrometer);
        }

        private void OnMeasurementMetaDataChanged(MeasurementMetaData measurementMetaData)
        {
            TryGetRelevantMainViewModel()?.OnMeasurementMetaDataChanged(measurementMetaData);
        }

        /// <summary>
        /// Events reach only the MainViewModel of the last focused window. If that window is not a
        /// RamphastosWindowModel, or its root is a different view model, this returns null and the
        /// null-conditional callers drop the event.
        /// </summary>
        private MainViewModel TryGetRelevantMainViewModel()
        {
            if (LastFocusedWindowModel is RamphastosWindowModel lastFocusedWindowModel
                && lastFocusedWindowModel.RootViewModel is MainViewModel mainViewModel)
            {
                return mainViewModel;
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Unhooks the measurement, spectrometer and metadata handlers added in the constructor,
        /// then the V1.1 listener, before base disposal. The null-conditionals cover a null API.
        /// </summary>
        public override void Dispose()
        {
            measurementApi?.UnregisterOnMeasurementHandler(this);
            measurementApi?.UnRegisterOnSelectedSpectroChanged(this);
            measurementApi?.UnRegisterOnMeasurementMetaDataChanged(this);
            (measurementApi as IMeasurementApiV1Dot1)?.UnregisterOnMeasurementHandler();

            base.Dispose();
        }
    }
}
