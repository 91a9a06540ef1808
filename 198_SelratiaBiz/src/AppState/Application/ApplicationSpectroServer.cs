/*
 * Application state with no database. Startup runs only the pre-login handler, connections are
 * empty and can neither be added nor extended, and the settings-service URL is read from
 * configuration with an empty-string fallback.
 */
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Biz.Controller;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Biz.AppState.Application
{
    public class ApplicationSpectroServer : ApplicationBase, IApplicationSpectroServer
    {
        #region Members

        private readonly IConfigurationManager sm;
        private readonly IPreLoginHandler preLoginSequence;

        public ApplicationSpectroServer(IObjectFactory objectFactory, IConfigurationManager configurationManager)
        {
            sm = configurationManager;
            this.preLoginSequence = objectFactory.Create<IPreLoginHandler>();
        }

        #endregion

        /// <summary>
        /// Returns an already-completed task, so any failure in the handler surfaces as a
        /// synchronous exception from this call.
        /// </summary>
        public override Task StartUpAsync(CancellationToken ct = new CancellationToken())
        {
            preLoginSequence.Process(this);
            return Task.CompletedTask;
        }

        #region IApplication

        #region Database Connection

        /// <summary>
        /// Array.Empty returns a shared empty array, so reading this allocates nothing.
        /// </summary>
        public override IReadOnlyCollection<IReadonlyColibriDbConnection> Connections => Array.Empty<IReadonlyColibriDbConnection>();

        /// <summary>
        /// Refuses every connection, consistent with ExtensibleConnection being false.
        /// </summary>
        public override bool TryAddDbConnection(IReadonlyColibriDbConnection colibriDbConnection)
        {
            return false;
        }

        #endregion

        #region URLS
        public override string ExternalUrlSettingsService
        {
            get
            {
                // A missing setting yields an empty string, never null.
                return  sm.GetSetting("SettingsServer_ApplicationUri") ?? "";
            }
        }
        #endregion

        public override bool ExtensibleConnection => false;
        public override void SetIsExtensibleToFalse()
        {
            // nothing
        }
        #endregion


    }
}
