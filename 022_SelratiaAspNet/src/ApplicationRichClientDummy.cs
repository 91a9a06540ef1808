/*
 * Implements IApplicationRichClient with fixed answers and no background work: it holds no
 * database connections, refuses new ones, reports its read-only external URLs as empty strings and
 * its aggregate running checks as false. Properties with setters are plain auto-properties that
 * keep whatever is assigned and trigger nothing, so flags, ports, URLs and tasks stay at their
 * defaults until a caller sets them.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Tuples;

namespace Selratia.AspNet {
  public class ApplicationRichClientDummy : IApplicationRichClient {

    /// <summary>
    /// Returns an already completed task, so awaiting start-up finishes at once and starts no
    /// sub-process.
    /// </summary>
    public Task StartUpAsync(CancellationToken ct = default) {
      return Task.CompletedTask;
    }

    public IReadOnlyCollection<IReadonlyColibriDbConnection> Connections {
      get {
        // Builds a new empty array on each read, so connections passed to TryAddDbConnection never
        // show up here.
        return new IReadonlyColibriDbConnection[0];
      }
    }

    /// <summary>
    /// Always rejects the connection and keeps no reference to it.
    /// </summary>
    public bool TryAddDbConnection(IReadonlyColibriDbConnection colibriDbConnection) {
      return false;
    }

    public bool ExtensibleConnection {
      get {
        return false;
      }
    }

    /// <summary>
    /// Has nothing to change, since ExtensibleConnection is already fixed at false.
    /// </summary>
    public void SetIsExtensibleToFalse() { }

    public bool LiveEditModeEnabled { get; set; }
    public string LiveEditPath { get; set; }
    public string CustomBrandingPackagePath { get; set; }
    public bool UseCustomBranding { get; set; }
    public string ServiceBusConnectionString { get; set; }

    public string ExternalUrlScientificEngineBackend { get; set; }

    /// <summary>
    /// These read-only URL getters return empty strings, not null, so string calls on them do not
    /// throw, and they have no setters to change the value.
    /// </summary>
    public string ExternalUrlNewLibrary {
      get {
        return "";
      }
    }

    public string PdfCreationServiceUrl {
      get {
        return "";
      }
    }

    public string ExternalUrlColorHubFrontend {
      get {
        return "";
      }
    }

    public string ExternalUrlColorHubBackend {
      get {
        return "";
      }
    }

    public string ExternalUrlPlatformServicesBackend {
      get {
        return "";
      }
    }

    public string ExternalUrlPlatformServicesFrontend {
      get {
        return "";
      }
    }

    public string ExternalUrlWebMatchingBackend {
      get {
        return "";
      }
    }

    public string ExternalUrlColorantSetManagerFrontend {
      get {
        return "";
      }
    }

    public string ExternalUrlColorantSetManagerBackend {
      get {
        return "";
      }
    }

    public string ExternalUrlWebMatchingFrontend {
      get {
        return "";
      }
    }

    public string ExternalUrlEvaluationFrontend {
      get {
        return "";
      }
    }

    public string ExternalUrlEvaluationBackend {
      get {
        return "";
      }
    }

    public string ExternalUrlSettingsService {
      get {
        return "";
      }
    }

    public SettingsServerSettingsDto LocalApplicationSettingsDto { get { throw new System.NotImplementedException(); } }
    /// <summary>
    /// Starts as an empty string, so a read before any assignment does not yield null.
    /// </summary>
    public string ApiKeyLocalSettingsServer { get; set; } = "";
    /// <summary>
    /// Port properties start at 0 until assigned.
    /// </summary>
    public int ExternalPortPlatformServicesBackend { get; set; }
    public int ExternalPortPlatformServicesFrontend { get; set; }
    public int ExternalPortWebMatchingBackend { get; set; }
    public int ExternalPortScientificEngineBackend { get; set; }
    public int ExternalPortWebMatchingFrontend { get; set; }
    public int ExternalPortColorantSetManagerFrontend { get; set; }
    public int ExternalPortColorantSetManagerBackend { get; set; }
    public int ExternalPortEvaluationBackend { get; set; }
    public int ExternalPortEvaluationFrontend { get; set; }

    public string ExternalUrlBrandAndDesignFrontend {
      get {
        return "";
      }
    }

    public string ExternalUrlBrandAndDesignBackend {
      get {
        return "";
      }
    }

    public bool PackageCreationOnShutdown { get; set; }

    /// <summary>
    /// Always reads false; the setter discards the assigned value.
    /// </summary>
    public bool LiveEditModeWithAllFiles { get { return false; } set { } }
    public int ExternalPortNewLibrary { get; set; }
    public int ExternalPortColorHubFrontend { get; set; }
    public int ExternalPortColorHubBackend { get; set; }
    public int ExternalPortSettingsService { get; set; }
    public int ExternalPortBrandAndDesignFrontend { get; set; }
    public int ExternalPortBrandAndDesignBackend { get; set; }

    /// <summary>
    /// The Require and Running flags are independent booleans, and none of them feeds another
    /// property.
    /// </summary>
    public bool SettingServiceRunning { get; set; }

    public bool RequireColorHub { get; set; }

    public bool ColorHubFrontendRunning { get; set; }

    public bool ColorHubBackendRunning { get; set; }

    public bool RequireBrandAndDesign { get; set; }

    public bool RequireMatching { get; set; }

    public bool RequireEvaluation { get; set; }

    public bool RequirescientificEngine { get; set; }

    public bool BrandAndDesignFrontendRunning { get; set; }

    public bool BrandAndDesignBackendRunning { get; set; }

    public bool EvaluationFrontendRunning { get; set; }

    public bool EvaluationBackendRunning { get; set; }

    public bool PlatformServicesBackendRunning { get; set; }

    public bool PlatformServicesFrontendRunning { get; set; }

    /// <summary>
    /// Both aggregates stay false whatever the individual Running flags hold: setting every one of
    /// them to true still leaves these false.
    /// </summary>
    public bool AllRequiredForLoginSubProcessTasksRunning {
      get {
        return false;
      }
    }

    public bool AllNotRequiredForLoginSubProcessTasksRunning {
      get {
        return false;
      }
    }

    /// <summary>
    /// Task properties start as null; awaiting one before it is assigned throws a
    /// NullReferenceException.
    /// </summary>
    public Task RequiredForLoginSubProcessTasks { get; set; }
    public Task NotRequiredForLoginSubProcessTasks { get; set; }
    public Task PlatformServicesFrontendTask { get; set; }
    public Task BrandAndDesignFrontendTask { get; set; }
    public Task ColorHubFrontendTask { get; set; }
    public Task EvaluationFrontendTask { get; set; }
  }
}
