/*
 * Holds the mutable state behind ApplicationRichClient: ports for the locally hosted services, the
 * settings-server API key, requirement and running flags for sub-processes, and the tasks that
 * start them. ApplicationRichClient forwards its properties here one to one, so this state lives
 * as long as this object rather than any one client instance. Members are internal, so only code
 * in the same assembly reads or writes them directly.
 */
namespace Selratia.Biz.AppState.Application
{
    public class ApplicationRichClientKeeper
    {
        /// <summary>
        /// Required-service defaults: ColorHub and Brand and Design are needed and Matching and
        /// Evaluation are not; RequirescientificEngine is not set here and stays false.
        /// </summary>
        public ApplicationRichClientKeeper()
        {
            // defaults for client
            RequireColorHub = true;
            RequireBrandAndDesign = true;
            RequireMatching = false;
            RequireEvaluation = false;
        }

        //COLORHUB
        internal int ExternalPortColorHubFrontend { get; set; }
        /// <summary>
        /// Ports are 0 until assigned, and the client would then build a URL ending in ":0".
        /// </summary>
        internal int ExternalPortColorHubBackend { get; set; }

        //SETTING SERVICE
        internal int ExternalPortSettingsService { get; set; }

        //BRAND AND DESIGN
        internal int ExternalPortBrandAndDesignFrontend { get; set; }
        internal int ExternalPortBrandAndDesignBackend { get; set; }

        //PLATFORM SERVICES
        internal int ExternalPortPlatformServicesBackend { get; set; }
        internal int ExternalPortPlatformServicesFrontend { get; set; }

        //MATCHING
        internal int ExternalPortWebMatchingFrontend { get; set; }
        internal int ExternalPortWebMatchingBackend { get; set; }

        //COLORANTSETMANAGER
        internal int ExternalPortColorantSetManagerFrontend { get; set; }
        internal int ExternalPortColorantSetManagerBackend { get; set; }

        //EVALUATION
        internal int ExternalPortEvaluationFrontend { get; set; }
        internal int ExternalPortEvaluationBackend { get; set; }

        //SCIENTIFICENGINE
        internal int ExternalPortScientificEngineBackend { get; set; }

        //New Library
        internal int ExternalPortNewLibrary { get; set; }

        //PDF Creation
        internal int PdfCreationServicePort { get; set; }
        /// <summary>
        /// Null until ApplicationRichClient's constructor sets it when empty.
        /// </summary>
        internal string ApiKeyLocalSettingsServer { get; set; }

        /// <summary>
        /// Exise if the styling package should be created on shutdown
        /// </summary>
        internal bool PackageCreationOnShutdown { get; set; }

        /// <summary>
        /// Running flags all start false, so the client's readiness checks report false until each
        /// service is marked as running.
        /// </summary>
        internal bool SettingServiceRunning { get; set; }
        internal bool RequireColorHub { get; set; }
        internal bool ColorHubFrontendRunning { get; set; }
        internal bool ColorHubBackendRunning { get; set; }
        internal bool RequireBrandAndDesign { get; set; }
        internal bool RequireMatching { get; set; }
        internal bool RequireEvaluation { get; set; }
        internal bool RequirescientificEngine { get; set; }
        internal bool BrandAndDesignFrontendRunning { get; set; }
        internal bool BrandAndDesignBackendRunning { get; set; }
        internal bool EvaluationFrontendRunning { get; set; }
        internal bool EvaluationBackendRunning { get; set; }
        internal bool PlatformServicesBackendRunning { get; set; }
        internal bool PlatformServicesFrontendRunning { get; set; }
        /// <summary>
        /// Tasks are null until assigned, so readers must handle null.
        /// </summary>
        internal Task RequiredForLoginSubProcessTasks { get; set; }
        internal Task NotRequiredForLoginSubProcessTasks { get; set; }
        internal Task PlatformServicesFrontendTask { get; set; }
        internal Task BrandAndDesignFrontendTask { get; set; }
        internal Task ColorHubFrontendTask { get; set; }
        internal Task EvaluationFrontendTask { get; set; }





    }
}
