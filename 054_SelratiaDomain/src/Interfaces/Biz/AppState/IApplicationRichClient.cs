/*
 * Extends the application contract with per-service details for a rich client: settable external
 * ports, read-only external URLs, running and required flags, and Task handles for sub-process
 * work. Each service has a port with a setter but a URL with only a getter.
 */
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Biz.AppState;

public interface IApplicationRichClient : IApplication
{
    int ExternalPortNewLibrary { get; set; }
    int ExternalPortColorHubFrontend { get; set; }
    int ExternalPortColorHubBackend { get; set; }
    int ExternalPortSettingsService { get; set; }
    int ExternalPortBrandAndDesignFrontend { get; set; }
    int ExternalPortBrandAndDesignBackend { get; set; }
    int ExternalPortPlatformServicesBackend { get; set; }
    int ExternalPortPlatformServicesFrontend { get; set; }
    int ExternalPortWebMatchingBackend { get; set; }
    int ExternalPortScientificEngineBackend { get; set; }
    int ExternalPortWebMatchingFrontend { get; set; }
    int ExternalPortColorantSetManagerFrontend { get; set; }
    int ExternalPortColorantSetManagerBackend { get; set; }
    int ExternalPortEvaluationBackend { get; set; }
    int ExternalPortEvaluationFrontend { get; set; }

    string ExternalUrlBrandAndDesignFrontend { get; }
    string ExternalUrlBrandAndDesignBackend { get; }
    string ExternalUrlColorHubFrontend { get; }
    string ExternalUrlColorHubBackend { get; }
    string ExternalUrlPlatformServicesBackend { get; }
    string ExternalUrlPlatformServicesFrontend { get; }
    string ExternalUrlWebMatchingFrontend { get; }
    string ExternalUrlWebMatchingBackend { get; }
    string ExternalUrlColorantSetManagerFrontend { get; }
    string ExternalUrlColorantSetManagerBackend { get; }
    string ExternalUrlEvaluationFrontend { get; }
    string ExternalUrlEvaluationBackend { get; }
    string ExternalUrlScientificEngineBackend { get; }
    string ExternalUrlNewLibrary { get; }

    string PdfCreationServiceUrl { get; }

    string ApiKeyLocalSettingsServer { get; set; }

    /// <summary>
    /// Running flags and Require flags are all settable, so the code that starts or observes each
    /// service updates them directly.
    /// </summary>
    bool SettingServiceRunning { get; set; }
    bool RequireColorHub { get; set; }
    bool ColorHubFrontendRunning { get; set; }
    bool ColorHubBackendRunning { get; set; }
    bool RequireBrandAndDesign { get; set; }
    bool RequireMatching { get; set; }
    bool RequireEvaluation { get; set; }
    bool RequirescientificEngine { get; set; }
    bool BrandAndDesignFrontendRunning { get; set; }
    bool BrandAndDesignBackendRunning { get; set; }
    bool PlatformServicesBackendRunning { get; set; }
    bool PlatformServicesFrontendRunning { get; set; }
    bool EvaluationFrontendRunning { get; set; }
    bool EvaluationBackendRunning { get; set; }
    /// <summary>
    /// These two summaries are read-only, unlike the individual running flags, so callers cannot
    /// force them directly.
    /// </summary>
    bool AllRequiredForLoginSubProcessTasksRunning { get; }
    bool AllNotRequiredForLoginSubProcessTasksRunning { get; }

    /// <summary>
    /// Settable Task handles for two groups of sub-process work, split by whether login needs them;
    /// a caller can await either group.
    /// </summary>
    Task RequiredForLoginSubProcessTasks { get; set; }
    Task NotRequiredForLoginSubProcessTasks { get; set; }

    /// <summary>
    /// Per-frontend Task handles, settable so the code that starts each frontend can store its work
    /// for later awaiting.
    /// </summary>
    Task PlatformServicesFrontendTask { get; set; }
    Task BrandAndDesignFrontendTask { get; set; }
    Task ColorHubFrontendTask { get; set; }
    Task EvaluationFrontendTask { get; set; }
}
