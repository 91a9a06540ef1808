/*
 * Registers the calculation worker's services in the container and defines the small private
 * classes that some of those registrations point to. Register turns overrides on for the span of
 * its registrations, so each binding here replaces any earlier one for the same service. A
 * constructor flag picks which queue family all four queue interfaces come from: the Colibri
 * in-memory classes or the NetMq ones. The user state and the claims principal provider read and
 * write one static principal, so a value set through either is seen by the other. The database
 * connection string is cached in a static field after its first successful read.
 */
using System;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.AspNet;
using Selratia.Biz.AppState;
using Selratia.Biz.AppState.Application;
using Selratia.Biz.AppState.Connection;
using Selratia.Biz.AppState.PreLogin.Handlers;
using Selratia.Biz.AppState.PreLogin.Sequences;
using Selratia.Biz.ColibriTaskBizServices;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz.Controller;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.WinForms.Interfaces.Services;
using Selratia.Domain.WinForms.Windows.Services;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.LocalApp;
using Selratia.Services.Legacy.CalcNode;
using Selratia.Services.Legacy.CalcNetMq;
using Selratia.Services.Legacy.CalcServer;
using Selratia.Services.Legacy.CalcWorker;
using Selratia.Services.Legacy.ServiceBus;
using Selratia.Services.SettingsServer;
using Selratia.Services.Auth;
using Selratia.Services.Http;
using Selratia.Services.Time;
using Selratia.Startup.Common;
using Selratia.Startup.Common.Abstractions;
using Selratia.Domain.SpectroAbstraction.Interfaces;

namespace Selratia.Startup.CalculationWorker;

public class CalculationWorkerBindings : ColibriDiBindings
{
    /// <summary>
    /// Set once by the caller; true binds the Colibri in-memory queue classes, false the NetMq
    /// ones.
    /// </summary>
    private readonly bool forceColibriInMemoryQueue;

    public CalculationWorkerBindings(bool forceColibriInMemoryQueue)
    {
        this.forceColibriInMemoryQueue = forceColibriInMemoryQueue;
    }
    public override void Register(IContainer container)
    {
        // Overrides are allowed only while this method registers, so these bindings win over those
        // of bindings classes applied before this one; turning them off at the end restores the
        // stricter rule for anything registered afterwards.
        container.AllowOverrides = true;
        container.Register<IAppType>(LifeStyle.Singleton, () => AppType.CalculationWorker);
        container.Register<ApplicationBaseKeeper>(LifeStyle.Singleton);
        container.Register<IApplication, ApplicationCalculationWorkerService>(LifeStyle.Singleton);
        container.Register<IApplicationLocalService, ApplicationCalculationWorkerService>(LifeStyle.Singleton);
        container.Register<IPreLoginHandler, PreLoginSequenceForCalculationWorker>(LifeStyle.Singleton);
        container.Register<LicensePreLoginHandler>(LifeStyle.Singleton);
        container.Register<CommandLinePreLoginHandler>(LifeStyle.Singleton);
        container.Register<SqlConnectionConfigFilePreLoginHandler>(LifeStyle.Singleton);
        container.Register<IConnectionCheckPreLoginHandler, ConnectionCheckPreLoginHandler>(LifeStyle.Singleton);
        // CalculationWorkerMain casts the resolved service back to
        // CalcWorkerApplicationLifetimeIdProvider to set the lifetime id, so this binding must
        // keep that class or start-up throws.
        container.Register<IApplicationLifetimeIdProvider, CalcWorkerApplicationLifetimeIdProvider>(LifeStyle.Singleton);
        container.Register<ISettingsServiceClientService, RichClientSettingsServiceClientService>(LifeStyle.Singleton);
        container.Register<UserStateKeeper>(LifeStyle.Singleton);
        container.Register<UserDbConnectionKeeper>(LifeStyle.Singleton);
        container.Register<IUserDbConnection, UserDbConnectionSettingsServerBasedLocalService>(LifeStyle.Singleton);
        // Both branches bind the same four queue interfaces, so other code never depends on the
        // transport; mixing classes from the two families is not one of the two cases this
        // supports.
        if (forceColibriInMemoryQueue)
        {
            container.Register<IQueueHelper, ColibriQueueHelper>(LifeStyle.Singleton);
            container.Register<IQueueService, ColibriQueueService>(LifeStyle.Singleton);
            container.Register<IQueueOfficer, ColibriQueueOfficer>(LifeStyle.Singleton);
            container.Register<IQueueWorker, ColibriQueueWorker>(LifeStyle.Singleton);
        }
        else
        {
            container.Register<IQueueService, NetMqQueueService>(LifeStyle.Singleton);
            container.Register<IQueueHelper, NetMqQueueHelper>(LifeStyle.Singleton);
            container.Register<IQueueOfficer, NetMqQueueOfficer>(LifeStyle.Singleton);
            container.Register<IQueueWorker, NetMqQueueWorker>(LifeStyle.Singleton);
        }
        container.Register<IQueueStatusService, LocalQueueStatusService>(LifeStyle.Singleton);
        container.Register<IServerStatusService, LocalServerStatusService>(LifeStyle.Singleton);
        container.Register<IRecipeCalculationTaskLoadSaveService, LocalRecipeCalculationTaskLoadSaveService>(LifeStyle.Singleton);
        container.Register<ICalcServerSettingsProvider, ColibriCalcServerSettingsProvider>(LifeStyle.Singleton);
        container.Register<ICalcNodeSettingsProvider, ColibriCalcNodeSettingsProvider>(LifeStyle.Singleton);
        container.Register<IDateTimeAdapter, SystemDateTimeAdapter>(LifeStyle.Singleton);
        container.Register<IDispatcher, SelratiaNotDispatcher>(LifeStyle.Singleton);
        container.Register<IMeasurementApiV1, Selratia.LocalApp.DummyMeasurementApiV1>(LifeStyle.Singleton);
        container.Register<IJwtOptionsProvider, SelratiaJwtOptionsProvider>(LifeStyle.Singleton);
        container.Register<IDbConnectionProvider, CalculationWorkerDbConnectionProvider>(LifeStyle.Singleton);
        // CalculationWorkerMain sets the platform id on this singleton from the --platform
        // argument before the application starts up.
        container.Register<IColibriPlatformProvider, CalculationWorkerPlatformProvider>(LifeStyle.Singleton);
        // This provider and CalculationWorkerUserState share one static principal, so a login that
        // sets either one updates both.
        container.Register<IColibriClaimsPrincipalProvider, CalculationWorkerClaimsPrincipalProvider>(LifeStyle.Singleton);
        container.Register<IUserState, CalculationWorkerUserState>(LifeStyle.Singleton);
        // No lifestyle is given for these two, so they take the container's default.
        container.Register<IConfigurationManager, AppSettingsJsonConfigManager>();
        container.Register<IFileService, FileService>();
        container.AllowOverrides = false;
    }

    /// <summary>
    /// User state whose Principal is not stored in the base class but in
    /// CalculationWorkerClaimsPrincipalProvider's static field, so reading it here and reading
    /// ClaimsPrincipal from the provider give the same object.
    /// </summary>
    private class CalculationWorkerUserState : UserStateBase
    {
        public CalculationWorkerUserState(IColibriLoggerSingleton logger, 
            ILocalServiceSettingsReadService localServiceSettingsReadService, 
            IWebApiDbAccessSettingsReadService webApiDbAccessSettingsReadService, 
            IObjectFactory objectFactory, 
            IConfigurationManager configurationManager, 
            IAadb2cConfiguration aadb2CConfiguration, 
            IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider, 
            IUserDbConnection userDbConnection, 
            UserStateKeeper userStateKeeper) : base(logger, 
            localServiceSettingsReadService, 
            webApiDbAccessSettingsReadService, 
            objectFactory, 
            configurationManager, 
            aadb2CConfiguration, 
            colibriClaimsPrincipalProvider, 
            userDbConnection, 
            userStateKeeper)
        {
        }
            
        public override ClaimsPrincipal Principal
        {
            get => CalculationWorkerClaimsPrincipalProvider.principal;
            set => CalculationWorkerClaimsPrincipalProvider.principal = value;
        }
    }

    /// <summary>
    /// Backed by a static field that is null until something sets it; every instance sees the same
    /// value, including through CalculationWorkerUserState.Principal.
    /// </summary>
    private class CalculationWorkerClaimsPrincipalProvider : IColibriClaimsPrincipalProvider
    {
        internal static ClaimsPrincipal? principal = null;
        public ClaimsPrincipal? ClaimsPrincipal 
        {
            get => principal;
            set => principal = value;
        }
    }

    /// <summary>
    /// Reads the connection string through a local settings read service created for each attempt,
    /// then serves it from a static cache shared by all instances.
    /// </summary>
    private class CalculationWorkerDbConnectionProvider : IDbConnectionProvider
    {
        private readonly IObjectFactory objectFactory;

        public CalculationWorkerDbConnectionProvider(IObjectFactory objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        /// <summary>
        /// Empty means not loaded yet; once filled it is never cleared, so a changed setting is
        /// only picked up by a new process.
        /// </summary>
        private static string connectionString = "";

        public async Task<string> GetConnectionStringAsync(CancellationToken ct = default)
        {
            if (!string.IsNullOrEmpty(connectionString))
                return connectionString;
            // A null settings result and a result whose ConnectionString is null both end up as
            // null here.
            var tmp = (await objectFactory.Create<ILocalConnectionStringSettingsReadService>().GetDbConnectionOrNullAsync(ct).ConfigureAwait(false))?.ConnectionString;
            // A failed read leaves the cache empty, so the next call tries the settings service
            // again.
            if (tmp == null)
                throw new Exception("No db connection string found.");
            connectionString = tmp;
            return connectionString;
        }
    }

    /// <summary>
    /// Holds the platform id handed in at start-up; GetPlatformId returns the last value passed to
    /// SetPlatformId.
    /// </summary>
    private class CalculationWorkerPlatformProvider : IColibriPlatformProvider
    {
        private string? platform;
        public string GetPlatformId()
        {
            return platform!;
        }

        public void SetPlatformId(string platformId)
        {
            platform = platformId;
        }
    }
}
