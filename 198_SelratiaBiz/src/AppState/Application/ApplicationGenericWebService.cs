/*
 * Application state for a web-service host. Startup runs the pre-login handler and then awaits
 * initialization of the status object. The database side holds at most one connection, kept in the
 * injected ApplicationBaseKeeper rather than on this instance. Whether another can be added is
 * read from that same slot, and the settings-service URL comes from configuration.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz.Controller;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Biz.AppState.Application
{
    public class ApplicationGenericWebService : ApplicationBase, IApplicationWebService
    {
        #region for Initialization Task

        private readonly IColibriStatusPoco statusPoco;
        private readonly IConfigurationManager configurationManager;
        private readonly ApplicationBaseKeeper applicationBaseKeeper;
        #endregion

        #region for Initialization and Startup
        private readonly IPreLoginHandler preLoginSequence;
        /// <summary>
        /// The pre-login handler is created from the factory once here, and that instance is reused
        /// on every StartUpAsync call.
        /// </summary>
        public ApplicationGenericWebService(IObjectFactory objectFactory, IColibriStatusPoco colibriStatusPoco, IConfigurationManager configurationManager, ApplicationBaseKeeper applicationBaseKeeper)
        {
            statusPoco = colibriStatusPoco;
            this.configurationManager = configurationManager;
            this.applicationBaseKeeper = applicationBaseKeeper;
            this.preLoginSequence = objectFactory.Create<IPreLoginHandler>();
        }

        #region dependencies

        public JwtOptionsDto JwtOptionsDto { get; set; }
        #endregion
        /// <summary>
        /// Pre-login processing is synchronous and finishes before the status initialization is
        /// awaited; unlike ApplicationLocalService, no connection is required to start.
        /// </summary>
        public override async Task StartUpAsync(CancellationToken ct = new CancellationToken())
        {
            preLoginSequence.Process(this);
            await statusPoco.AssureInitializationAsync(ct);
        }
        #endregion

        #region IApplicationWebService

        #region Database Connection

        /// <summary>
        /// Returns a new one-element array when the keeper holds a connection and an empty array
        /// otherwise, so callers never receive null.
        /// </summary>
        public override IReadOnlyCollection<IReadonlyColibriDbConnection> Connections
        {
            get
            {
                if (applicationBaseKeeper.Connection != null)
                    return new []{ applicationBaseKeeper.Connection };
                return new IReadonlyColibriDbConnection[] { };
            }
        }

        /// <summary>
        /// The first connection wins: once the keeper's slot is filled, later calls return false
        /// and leave it unchanged, even for the same connection. Passing null stores null, returns
        /// true and leaves the slot open.
        /// </summary>
        public override bool TryAddDbConnection(IReadonlyColibriDbConnection colibriDbConnection)
        {
            if (applicationBaseKeeper.Connection != null) return false;
            applicationBaseKeeper.Connection = colibriDbConnection;
            return true;
        }

        #endregion

        #region URLS

        public override string ExternalUrlSettingsService
        {
            get
            {
                // A missing setting yields an empty string, never null.
                return  configurationManager.GetSetting("SettingsServer_ApplicationUri") ?? "";
            }
        }
        #endregion
        /// <summary>
        /// True exactly while the keeper slot is empty, which is the same condition under which
        /// TryAddDbConnection succeeds.
        /// </summary>
        public override bool ExtensibleConnection => applicationBaseKeeper.Connection == null;
        public override void SetIsExtensibleToFalse()
        {
            // nothing
        }
        #endregion
    }
}
