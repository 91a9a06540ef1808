/*
 * Application state for a local service. Startup runs the pre-login handler, insists on a database
 * connection and then initializes a status object taken from the factory. A single connection
 * lives in the injected ApplicationBaseKeeper and can be set only once. Extensibility and the
 * exposed collection both follow from whether it is set. ApplicationEmeas derives from this class
 * and replaces its startup.
 */
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz.Controller;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Biz.AppState.Application
{
    public class ApplicationLocalService : ApplicationBase, IApplicationLocalService
    {

        readonly IObjectFactory busObjectFactory;
        readonly IConfigurationManager sm;
        readonly ApplicationBaseKeeper applicationBaseKeeper;
        /// <summary>
        /// Protected so derived classes such as ApplicationEmeas can run the same handler from
        /// their own startup.
        /// </summary>
        protected readonly IPreLoginHandler PreLoginSequence;

        public ApplicationLocalService(IObjectFactory objectFactory, IConfigurationManager configurationManager, ApplicationBaseKeeper applicationBaseKeeper)
        {
            busObjectFactory = objectFactory;
            sm = configurationManager;
            this.applicationBaseKeeper = applicationBaseKeeper;
            PreLoginSequence = busObjectFactory.Create<IPreLoginHandler>();
        }

        /// <summary>
        /// Runs the pre-login sequence, requires a database connection
        /// and assures the initialization of the status
        /// </summary>
        public override async Task StartUpAsync(CancellationToken ct = new CancellationToken())
        {
            PreLoginSequence.Process(this);
            
            // The check follows the pre-login step, so the handler still runs without a
            // connection, but the exception is thrown before any status initialization starts.
            if (applicationBaseKeeper.Connection == null)
            {
                throw new InvalidOperationException("Missing database connection!");
            }

            // The status object is created through the factory on each call rather than kept in a
            // field.
            await busObjectFactory.Create<IColibriStatusPoco>().AssureInitializationAsync(ct);
        }

        #region IApplicationLocalService


        #region Database Connection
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
        /// Same once-only rule as the web service: a filled slot makes later adds return false
        /// without replacing it.
        /// </summary>
        public override bool TryAddDbConnection(IReadonlyColibriDbConnection colibriDbConnection)
        {
            if (applicationBaseKeeper.Connection != null) return false;
            applicationBaseKeeper.Connection = colibriDbConnection;
            return true;
        }
        public override bool ExtensibleConnection => applicationBaseKeeper.Connection == null;
        public override void SetIsExtensibleToFalse()
        {
            // nothing
        }
        #endregion


        public override string ExternalUrlSettingsService
        {
            get
            {
                // Falls back to an empty string when the setting is absent.
                return  sm.GetSetting("SettingsServer_ApplicationUri") ?? "";
            }
        }



        #endregion
    }
}
