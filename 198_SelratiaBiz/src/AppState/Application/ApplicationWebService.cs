/*
 * Holds application state for the web service, with its single database connection kept in a
 * shared ApplicationBaseKeeper and its settings read from the configuration manager. Startup runs
 * the pre-login handler once against this instance and completes synchronously. Only one
 * connection can be registered: once it is set, TryAddDbConnection returns false and
 * ExtensibleConnection becomes false.
 */
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz.Controller;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Domain.Extensions;

namespace Selratia.Biz.AppState.Application
{
    public class ApplicationWebService : ApplicationBase, IApplicationWebService, IApplicationCustomBranding
    {
        private IConfigurationManager _configuration;
        private readonly ApplicationBaseKeeper _applicationBaseKeeper;
        private readonly IPreLoginHandler preLoginSequence;

        public ApplicationWebService(
            IObjectFactory objectFactory,
            IConfigurationManager configurationManager,
            ApplicationBaseKeeper applicationBaseKeeper)
        {
            _configuration = configurationManager;
            _applicationBaseKeeper = applicationBaseKeeper;
            // The handler is created here, so StartUpAsync needs no further setup before calling
            // it.
            preLoginSequence = objectFactory.Create<IPreLoginHandler>();
        }

        public override Task StartUpAsync(CancellationToken ct = default)
        {
            preLoginSequence.Process(this);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Yields an empty collection or the one connection held by the keeper.
        /// </summary>
        public override IReadOnlyCollection<IReadonlyColibriDbConnection> Connections => _applicationBaseKeeper.Connection is not null
            ? [_applicationBaseKeeper.Connection]
            : [];

        /// <summary>
        /// The first registration wins: a second call keeps the stored connection and returns
        /// false.
        /// </summary>
        public override bool TryAddDbConnection(IReadonlyColibriDbConnection selratiaDbConnection)
        {
            if (_applicationBaseKeeper.Connection is not null)
            {
                return false;
            }
            _applicationBaseKeeper.Connection = selratiaDbConnection;
            return true;
        }

        public override bool ExtensibleConnection => _applicationBaseKeeper.Connection is null;

        public override void SetIsExtensibleToFalse()
        {
            // not needed for the web service nothing to do here
        }
        
        /// <summary>
        /// A missing setting gives an empty string instead of null.
        /// </summary>
        public override string ExternalUrlSettingsService => _configuration.GetSetting("SettingsServer_ApplicationUri")??"";

        public string CustomBrandingPackagePath => _configuration.GetSetting("CustomBrandingPackagePath");

        /// <summary>
        /// False is passed as the default value.
        /// </summary>
        public bool UseCustomBranding => _configuration.GetSettingAsBool("UseCustomBranding",false);
    }
}
