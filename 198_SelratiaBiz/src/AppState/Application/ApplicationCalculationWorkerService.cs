/*
 * Application that keeps at most one database connection, stored in the injected
 * ApplicationBaseKeeper so other holders of that keeper see the same connection. The first
 * successful TryAddDbConnection fills the slot and later calls are refused. Extensibility is
 * derived from whether the slot is empty. Startup runs the pre-login handler built in the
 * constructor, then creates a status object through the factory and awaits its initialization.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz.Controller;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Biz.AppState.Application
{
    public class ApplicationCalculationWorkerService : ApplicationBase, IApplicationLocalService
    {
        private IObjectFactory objectFactory;
        private IConfigurationManager configurationManager;
        private ApplicationBaseKeeper applicationBaseKeeper;
        /// <summary>
        /// Created once per instance by the object factory and reused on every StartUpAsync call.
        /// </summary>
        protected readonly IPreLoginHandler PreLoginSequence;

        public ApplicationCalculationWorkerService(IObjectFactory objectFactory, IConfigurationManager configurationManager, ApplicationBaseKeeper applicationBaseKeeper)
        {
            this.objectFactory = objectFactory;
            this.configurationManager = configurationManager;
            this.applicationBaseKeeper = applicationBaseKeeper;
            PreLoginSequence = this.objectFactory.Create<IPreLoginHandler>();
        }

        public override async Task StartUpAsync(CancellationToken ct = default)
        {
            PreLoginSequence.Process(this);

            var computeStatusInformationService = objectFactory.Create<IColibriStatusPoco>();
            await computeStatusInformationService.AssureInitializationAsync(ct);
        }

        /// <summary>
        /// Builds a fresh array on each read: one element when a connection is stored, otherwise an
        /// empty array.
        /// </summary>
        public override IReadOnlyCollection<IReadonlyColibriDbConnection> Connections => applicationBaseKeeper.Connection != null ? new[] { applicationBaseKeeper.Connection } : new IReadonlyColibriDbConnection[0];

        public override bool TryAddDbConnection(IReadonlyColibriDbConnection colibriDbConnection)
        {
            // Only an empty slot accepts a connection. A null argument leaves the slot empty and
            // still returns true.
            if (applicationBaseKeeper.Connection != null)
            {
                return false;
            }

            applicationBaseKeeper.Connection = colibriDbConnection;
            return true;
        }

        public override bool ExtensibleConnection => applicationBaseKeeper.Connection == null;
        /// <summary>
        /// Intentionally does nothing, because ExtensibleConnection is computed from the stored
        /// connection rather than held as a flag.
        /// </summary>
        public override void SetIsExtensibleToFalse() { }

        /// <summary>
        /// A missing setting yields an empty string, never null.
        /// </summary>
        public override string ExternalUrlSettingsService => configurationManager.GetSetting("SettingsServer_ApplicationUri") ?? "";
    }
}
