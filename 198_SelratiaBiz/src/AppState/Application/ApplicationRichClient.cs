/*
 * Desktop client's application state. Database connections go through IDbConnectionController.
 * Ports, the settings-server API key, required-service flags, running flags and sub-process tasks
 * are read and written straight through to ApplicationRichClientKeeper. Every service URL is built
 * on demand from a local-host prefix plus the current port, so a port change shows up on the next
 * read. Startup clears the connection list, runs the pre-login handler and logs connection status,
 * and two readiness properties combine the running flags with the requirement flags.
 */
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz.Controller;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Biz.AppState.Application
{
    /// <summary>
    /// The live-edit and branding interfaces are answered from configuration, not from the keeper.
    /// </summary>
    public class ApplicationRichClient : ApplicationBase, IApplicationRichClient, IApplicationLiveEdit, IApplicationCustomBranding // IApplicationLiveEdit, IApplicationCustomBranding: used by the desktop start
    {
        #region Members

        readonly IPreLoginHandler preLoginSequence;
        /// <summary>
        /// Owns the connection list; adding, listing and extensibility all delegate to it, unlike
        /// the web and local services, which keep one connection in a keeper.
        /// </summary>
        readonly IDbConnectionController dbConnectionController;
        readonly IColibriLoggerSingleton logger;
        /// <summary>
        /// Backing store for every port, flag and task property below; this class keeps none of
        /// that state itself.
        /// </summary>
        private readonly ApplicationRichClientKeeper applicationRichClientKeeper;
        private readonly IConfigurationManager configurationManager;

        public ApplicationRichClient(IObjectFactory objectFactory, IDbConnectionController dbConnectionController, IColibriLoggerSingleton logger, ISecureRandom secureRandom, IConfigurationManager configurationManager, ApplicationRichClientKeeper applicationRichClientKeeper)
        {
            preLoginSequence = objectFactory.Create<IPreLoginHandler>();
            this.dbConnectionController = dbConnectionController;
            this.logger = logger;
            this.configurationManager = configurationManager;
            // Must be assigned before the API key check below, because ApiKeyLocalSettingsServer
            // reads and writes through the keeper; reading it earlier would dereference a null
            // keeper.
            this.applicationRichClientKeeper = applicationRichClientKeeper;
            // A key is produced only when the keeper holds none, so an existing key in the keeper
            // is kept and configuration is not consulted.
            if (string.IsNullOrEmpty(ApiKeyLocalSettingsServer))
            {
                string apikey = configurationManager.GetSetting("LocalSettingServiceApiKey");
                // A non-blank setting is used as is; a missing or whitespace-only setting falls
                // back to secureRandom.RandomBytesBase64(16).
                ApiKeyLocalSettingsServer = string.IsNullOrWhiteSpace(apikey) ? secureRandom.RandomBytesBase64(16) : apikey;
            }
        }

        #endregion

        #region IApplication

        public override Task StartUpAsync(CancellationToken ct = new CancellationToken())
        {
            // Clearing first drops connections from an earlier start, so the pre-login handler and
            // the status log see only connections added from here on.
            dbConnectionController.ClearConnectionList();
            preLoginSequence.Process(this);

            // Logging Status
            LogDbConnectionsStatus(logger);

            // Already-completed task, so any exception from the steps above surfaces directly from
            // this call.
            return Task.CompletedTask;
        }

        #endregion

        #region Database Connection

        public override bool TryAddDbConnection(IReadonlyColibriDbConnection colibriDbConnection)
        {
            // The controller decides acceptance; this class adds no limit of its own.
            return dbConnectionController.TryAddConnection(colibriDbConnection);
        }

        #endregion

        #region IApplicationRichClient

        //##########################################PORTS#################################################
        //New Library
        public int ExternalPortNewLibrary { get { return applicationRichClientKeeper.ExternalPortNewLibrary; } set { applicationRichClientKeeper.ExternalPortNewLibrary = value; } }
        /// <summary>
        /// Example: port 5000 gives the local-host prefix followed by "5000"; an unset port gives
        /// the prefix followed by "0".
        /// </summary>
        public string ExternalUrlNewLibrary { get { return "http://localhost:" + ExternalPortNewLibrary; } }

        //PDF Creation
        public int PdfCreationServicePort { get { return applicationRichClientKeeper.PdfCreationServicePort; } set { applicationRichClientKeeper.PdfCreationServicePort = value; } }
        /// <summary>
        /// Same pattern as the library URL, built from PdfCreationServicePort on each read.
        /// </summary>
        public string PdfCreationServiceUrl { get { return "http://localhost:" + PdfCreationServicePort; } }
        /// <summary>
        /// Reads and writes the keeper's key, which the constructor fills when empty.
        /// </summary>
        public string ApiKeyLocalSettingsServer { get { return applicationRichClientKeeper.ApiKeyLocalSettingsServer; } set { applicationRichClientKeeper.ApiKeyLocalSettingsServer = value; } }

        //COLORHUB
        public int ExternalPortColorHubFrontend { get { return applicationRichClientKeeper.ExternalPortColorHubFrontend; } set { applicationRichClientKeeper.ExternalPortColorHubFrontend = value; } }
        public int ExternalPortColorHubBackend { get { return applicationRichClientKeeper.ExternalPortColorHubBackend; } set { applicationRichClientKeeper.ExternalPortColorHubBackend = value; } }

        //SETTING SERVICE
        public int ExternalPortSettingsService { get { return applicationRichClientKeeper.ExternalPortSettingsService; } set { applicationRichClientKeeper.ExternalPortSettingsService = value; } }

        //BRAND AND DESIGN
        public int ExternalPortBrandAndDesignFrontend { get { return applicationRichClientKeeper.ExternalPortBrandAndDesignFrontend; } set { applicationRichClientKeeper.ExternalPortBrandAndDesignFrontend = value; } }
        public int ExternalPortBrandAndDesignBackend { get { return applicationRichClientKeeper.ExternalPortBrandAndDesignBackend; } set { applicationRichClientKeeper.ExternalPortBrandAndDesignBackend = value; } }

        //PLATFORM SERVICES
        public int ExternalPortPlatformServicesBackend { get { return applicationRichClientKeeper.ExternalPortPlatformServicesBackend; } set { applicationRichClientKeeper.ExternalPortPlatformServicesBackend = value; } }
        public int ExternalPortPlatformServicesFrontend { get { return applicationRichClientKeeper.ExternalPortPlatformServicesFrontend; } set { applicationRichClientKeeper.ExternalPortPlatformServicesFrontend = value; } }

        //MATCHING
        public int ExternalPortWebMatchingFrontend { get { return applicationRichClientKeeper.ExternalPortWebMatchingFrontend; } set { applicationRichClientKeeper.ExternalPortWebMatchingFrontend = value; } }
        public int ExternalPortWebMatchingBackend { get { return applicationRichClientKeeper.ExternalPortWebMatchingBackend; } set { applicationRichClientKeeper.ExternalPortWebMatchingBackend = value; } }

        //COLORANTSETMANAGER
        public int ExternalPortColorantSetManagerFrontend { get { return applicationRichClientKeeper.ExternalPortColorantSetManagerFrontend; } set { applicationRichClientKeeper.ExternalPortColorantSetManagerFrontend = value; } }
        public int ExternalPortColorantSetManagerBackend { get { return applicationRichClientKeeper.ExternalPortColorantSetManagerBackend; } set { applicationRichClientKeeper.ExternalPortColorantSetManagerBackend = value; } }

        //EVALUATION
        public int ExternalPortEvaluationFrontend { get { return applicationRichClientKeeper.ExternalPortEvaluationFrontend; } set { applicationRichClientKeeper.ExternalPortEvaluationFrontend = value; } }
        public int ExternalPortEvaluationBackend { get { return applicationRichClientKeeper.ExternalPortEvaluationBackend; } set { applicationRichClientKeeper.ExternalPortEvaluationBackend = value; } }

        //SCIENTIFICENGINE
        public int ExternalPortScientificEngineBackend { get { return applicationRichClientKeeper.ExternalPortScientificEngineBackend; } set { applicationRichClientKeeper.ExternalPortScientificEngineBackend = value; } }

        //####################################URLs################################################
        //SETTING SERVICE
        public override string ExternalUrlSettingsService => "http://localhost:" + ExternalPortSettingsService;

        //BRAND AND DESIGN
        public string ExternalUrlBrandAndDesignFrontend => "http://localhost:" + ExternalPortBrandAndDesignFrontend;
        /// <summary>
        /// These URLs are recomputed on every read and never cached, so they follow the keeper's
        /// current ports.
        /// </summary>
        public string ExternalUrlBrandAndDesignBackend => "http://localhost:" + ExternalPortBrandAndDesignBackend;

        //COLORHUB
        public string ExternalUrlColorHubFrontend => "http://localhost:" + ExternalPortColorHubFrontend;
        public string ExternalUrlColorHubBackend => "http://localhost:" + ExternalPortColorHubBackend;

        //PLATFORM SERVICES
        public string ExternalUrlPlatformServicesBackend => "http://localhost:" + ExternalPortPlatformServicesBackend;
        public string ExternalUrlPlatformServicesFrontend => "http://localhost:" + ExternalPortPlatformServicesFrontend;

        //MATCHING
        public string ExternalUrlWebMatchingFrontend => "http://localhost:" + ExternalPortWebMatchingFrontend;
        public string ExternalUrlWebMatchingBackend => "http://localhost:" + ExternalPortWebMatchingBackend;

        //COLORANTSETMANAGER
        public string ExternalUrlColorantSetManagerFrontend => "http://localhost:" + ExternalPortColorantSetManagerFrontend;
        public string ExternalUrlColorantSetManagerBackend => "http://localhost:" + ExternalPortColorantSetManagerBackend;

        //EVALUATION
        public string ExternalUrlEvaluationFrontend => "http://localhost:" + ExternalPortEvaluationFrontend;
        public string ExternalUrlEvaluationBackend => "http://localhost:" + ExternalPortEvaluationBackend;

        //SCIENTIFICENGINE
        public string ExternalUrlScientificEngineBackend => "http://localhost:" + ExternalPortScientificEngineBackend;

        #region dbconnection

        /// <summary>
        /// Extensibility is the controller's state, and SetIsExtensibleToFalse forwards to it,
        /// unlike the keeper-based services, where that call does nothing.
        /// </summary>
        public override bool ExtensibleConnection => dbConnectionController.IsExtensible;
        public override void SetIsExtensibleToFalse()
        {
            dbConnectionController.SetIsExtensibleToFalse();      
        }

        /// <summary>
        /// Copies the controller's connections into a new List and skips null entries, so callers
        /// get a separate list that they cannot use to change the controller's.
        /// </summary>
        public override IReadOnlyCollection<IReadonlyColibriDbConnection> Connections => new List<IReadonlyColibriDbConnection>(dbConnectionController.Connections.Where(i => i != null));

        #endregion

        #region LiveEditAndCustomBranding

        /// <summary>
        /// Constant false, so LiveEditModeEnabled depends only on the configuration setting.
        /// </summary>
        public bool LiveEditModeWithAllFiles
        {
            get
            {
                return false;
            }
        }

        public bool LiveEditModeEnabled
        {
            get
            {
                // The setting defaults to false when absent.
                return LiveEditModeWithAllFiles || configurationManager.GetSettingAsBool("LiveEditModeEnabled", false);
            }
        }

        public string LiveEditPath
        {
            get
            {
                return configurationManager.GetSetting("LiveEditPath");
            }
        }
        public string CustomBrandingPackagePath => configurationManager.GetSetting("CustomBrandingPackagePath");
        /// <summary>
        /// The branding and package-creation values are reread from configuration on each access;
        /// nothing is cached here.
        /// </summary>
        public bool UseCustomBranding => configurationManager.GetSettingAsBool("UseCustomBranding", false);
        public bool PackageCreationOnShutdown => configurationManager.GetSettingAsBool("StylingPackageCreationOnShutdown", false);

        #endregion

        #region ProcessTracker

        /// <summary>
        /// Process-tracker flags are pass-throughs to the keeper; requirement flags start from the
        /// keeper's defaults and running flags start false.
        /// </summary>
        public bool SettingServiceRunning { get { return applicationRichClientKeeper.SettingServiceRunning; } set { applicationRichClientKeeper.SettingServiceRunning = value; } }

        public bool RequireColorHub { get { return applicationRichClientKeeper.RequireColorHub; } set { applicationRichClientKeeper.RequireColorHub = value; } }
        public bool ColorHubFrontendRunning { get { return applicationRichClientKeeper.ColorHubFrontendRunning; } set { applicationRichClientKeeper.ColorHubFrontendRunning = value; } }
        public bool ColorHubBackendRunning { get { return applicationRichClientKeeper.ColorHubBackendRunning; } set { applicationRichClientKeeper.ColorHubBackendRunning = value; } }

        public bool RequireBrandAndDesign { get { return applicationRichClientKeeper.RequireBrandAndDesign; } set { applicationRichClientKeeper.RequireBrandAndDesign = value; } }

        public bool RequireMatching { get { return applicationRichClientKeeper.RequireMatching; } set { applicationRichClientKeeper.RequireMatching = value; } }


        public bool RequireEvaluation { get { return applicationRichClientKeeper.RequireEvaluation; } set { applicationRichClientKeeper.RequireEvaluation = value; } }
        public bool RequirescientificEngine { get { return applicationRichClientKeeper.RequirescientificEngine; } set { applicationRichClientKeeper.RequirescientificEngine = value; } }

        public bool BrandAndDesignFrontendRunning { get { return applicationRichClientKeeper.BrandAndDesignFrontendRunning; } set { applicationRichClientKeeper.BrandAndDesignFrontendRunning = value; } }
        public bool BrandAndDesignBackendRunning { get { return applicationRichClientKeeper.BrandAndDesignBackendRunning; } set { applicationRichClientKeeper.BrandAndDesignBackendRunning = value; } }


        public bool EvaluationFrontendRunning { get { return applicationRichClientKeeper.EvaluationFrontendRunning; } set { applicationRichClientKeeper.EvaluationFrontendRunning = value; } }
        public bool EvaluationBackendRunning { get { return applicationRichClientKeeper.EvaluationBackendRunning; } set { applicationRichClientKeeper.EvaluationBackendRunning = value; } }


        public bool PlatformServicesBackendRunning { get { return applicationRichClientKeeper.PlatformServicesBackendRunning; } set { applicationRichClientKeeper.PlatformServicesBackendRunning = value; } }
        public bool PlatformServicesFrontendRunning { get { return applicationRichClientKeeper.PlatformServicesFrontendRunning; } set { applicationRichClientKeeper.PlatformServicesFrontendRunning = value; } }

        /// <summary>
        /// Readiness for login requires the settings service and the platform-services backend to
        /// be running. The ColorHub, Brand and Design and Evaluation backends count only when their
        /// Require flag is set. RequireMatching and RequirescientificEngine are not read here. With
        /// the keeper defaults, this becomes true once the settings service, the platform backend,
        /// the ColorHub backend and the Brand and Design backend are all marked running.
        /// </summary>
        public bool AllRequiredForLoginSubProcessTasksRunning
        {
            get
            {
                if (!SettingServiceRunning) return false;
                if (!PlatformServicesBackendRunning) return false;
                // The requirement is tested first, so the running flag of a service that is not
                // required is never evaluated.
                if (RequireColorHub && !ColorHubBackendRunning) return false;

                if (RequireBrandAndDesign && !BrandAndDesignBackendRunning) return false;
                if (RequireEvaluation && !EvaluationBackendRunning) return false;

                return true;
            }
        }

        /// <summary>
        /// Same rule for frontends: the platform-services frontend always counts and the others
        /// only when required; the settings service has no frontend check here. Example: with
        /// RequireEvaluation false, EvaluationFrontendRunning is ignored.
        /// </summary>
        public bool AllNotRequiredForLoginSubProcessTasksRunning
        {
            get
            {
                if (!PlatformServicesFrontendRunning) return false;
                if (RequireColorHub && !ColorHubFrontendRunning) return false;

                if (RequireBrandAndDesign && !BrandAndDesignFrontendRunning) return false;
                if (RequireEvaluation && !EvaluationFrontendRunning) return false;

                return true;
            }
        }


        /// <summary>
        /// Task slots are stored in the keeper and stay null until something assigns them.
        /// </summary>
        public Task RequiredForLoginSubProcessTasks
        {
            get => applicationRichClientKeeper.RequiredForLoginSubProcessTasks;
            set => applicationRichClientKeeper.RequiredForLoginSubProcessTasks = value;
        }

        public Task NotRequiredForLoginSubProcessTasks
        {
            get => applicationRichClientKeeper.NotRequiredForLoginSubProcessTasks;
            set => applicationRichClientKeeper.NotRequiredForLoginSubProcessTasks = value;
        }

        /// <summary>
        /// Per-frontend tasks, also kept in the keeper and null until set.
        /// </summary>
        public Task PlatformServicesFrontendTask { get { return applicationRichClientKeeper.PlatformServicesFrontendTask; } set { applicationRichClientKeeper.PlatformServicesFrontendTask = value; } }
        public Task BrandAndDesignFrontendTask { get { return applicationRichClientKeeper.BrandAndDesignFrontendTask; } set { applicationRichClientKeeper.BrandAndDesignFrontendTask = value; } }
        public Task ColorHubFrontendTask { get { return applicationRichClientKeeper.ColorHubFrontendTask; } set { applicationRichClientKeeper.ColorHubFrontendTask = value; } }
        public Task EvaluationFrontendTask { get { return applicationRichClientKeeper.EvaluationFrontendTask; } set { applicationRichClientKeeper.EvaluationFrontendTask = value; } }

        #endregion

        #endregion

    }
}
