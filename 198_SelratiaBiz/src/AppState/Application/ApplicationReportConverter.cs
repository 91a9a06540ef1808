/*
 * Application state that needs no startup work, no database and no external services. Startup
 * completes at once, connections are empty and refused, and URLs are empty. Only the live-edit,
 * branding, service-bus and last-path values are plain settable properties.
 */
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Tuples;

namespace Selratia.Biz.AppState.Application
{
    public class ApplicationReportConverter: IApplicationReportService
    {
        public Task StartUpAsync(CancellationToken ct = new CancellationToken())
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// An empty collection expression; because TryAddDbConnection returns false, it never gains
        /// an entry.
        /// </summary>
        public IReadOnlyCollection<IReadonlyColibriDbConnection> Connections => [];

        public bool TryAddDbConnection(IReadonlyColibriDbConnection colibriDbConnection)
        {
            return false;
        }

        /// <summary>
        /// False, matching the refusal in TryAddDbConnection.
        /// </summary>
        public bool ExtensibleConnection => false;

        public void SetIsExtensibleToFalse()
        {
        }

        public bool LiveEditModeEnabled { get; set; }

        public string LiveEditPath { get; set; }

        public string CustomBrandingPackagePath { get; set; }

        public bool UseCustomBranding { get; set; }

        public string ServiceBusConnectionString { get; set; }

        // no urls required
        public string ExternalUrlNewLibrary => "";
        public string ExternalUrlColorHubFrontend => "";
        public string ExternalUrlColorHubBackend => "";
        public string ExternalUrlLastPath { get; set; }
        public string ExternalUrlSettingsService => "";
        /// <summary>
        /// Null rather than an empty object, so callers must check before use.
        /// </summary>
        public SettingsServerSettingsDto LocalApplicationSettingsDto => null;
        public string ExternalUrlBrandAndDesignFrontend => "";
        public string ExternalUrlBrandAndDesignBackend => "";
    }
}
