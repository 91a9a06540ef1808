using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.DORRORO.Colibri.Biz.AppState.PreLogin.Handlers;
using Selratia.DORRORO.Colibri.Biz.AppState.PreLogin.Sequences;
using Selratia.DORRORO.Colibri.Domain.Interfaces;
using Selratia.DORRORO.Colibri.Services.ApplicationUtils;
using Selratia.DORRORO.Selratia.Services.WebApi;
using Selratia.Biz.AppState;
using Selratia.Biz.AppState.Application;
using Selratia.Biz.AppState.Connection;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz.Controller;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.SpectroAbstraction.Interfaces;
using Selratia.LocalApp;
using Selratia.Services.Auth;
using Selratia.Services.Configuration;
using Selratia.Services.Http;
using Selratia.Services.SettingsServer;
using Selratia.Services.Time;
using Selratia.Startup.Common;
using Selratia.Startup.Common.Abstractions;

namespace Selratia.Startup.DORRORO.WindowsService
{
    /// <summary>
    /// Registers the bindings the web API host uses when it runs inside the Windows service,
    /// replacing those of other binding sets where the same service is registered.
    /// </summary>
    public class B01WindowsServiceBindings : ColibriDiBindings
    {
        public override void Register(IContainer container)
        {
            // Overrides must be allowed before registering, because several services below are
            // already bound by earlier binding sets and would otherwise be rejected as duplicates.
            container.AllowOverrides = true;

            // Local licensing bindings (ILicenseKeeper, IDataApi, custom JwtServiceKeeper etc.)
            // The local licensing is needed for the JwtService that gets used by the distribution service
            // for verification of the signature.
            LocalLicensingBindings localLicensingBindings = new();
            // The local licensing bindings go first, so that any of them also bound further down
            // is replaced by the later registration.
            localLicensingBindings.Register(container);
            
            // We need this in the multiplexer/Connection provider
            container.Register<IAppType>(LifeStyle.Singleton, () => AppType.WindowsService);

            
            // Api-Login
            // We might need to change the provider type for the console depending on what connection target we know.
            // In the login handlers, we might be able to change the connection string to a different database.
            container.Register<IDbConnectionProvider, B01WindowsServiceDbConnectionProvider>(
                LifeStyle.Singleton);
            
            // Settings-Server login:
            container.Register<Selratia.Auth.Abstractions.InternalApiV1.Interfaces.IJwtTokenReader, 
                Selratia.Auth.Adapters.Facades.JwtTokenReader>(
                LifeStyle.Singleton);
            container.Register<IJwtOptionsProvider, SelratiaJwtOptionsProvider>(LifeStyle.Singleton);
            container.Register<IColibriJwtService, SelratiaJwtService>(LifeStyle.Singleton);
            // The concrete type gets its own singleton registration next to the interface, so code
            // that asks for the class directly still gets a container-managed instance.
            container.Register<SelratiaJwtService>(LifeStyle.Singleton);
            container.Register<SelratiaJwtServiceKeeper>(LifeStyle.Transient);
            container.Register<IConfigurationManager, LocalConfigurationManager>(LifeStyle.Singleton);
            
            // Application-service: (user-db login, connecting to a specific user-db work with this user-db)
            container.Register<ApplicationBaseKeeper>(LifeStyle.Transient);
            // The same implementation is registered under two interfaces; whether both resolve to
            // one shared instance depends on the container and is not set here.
            container.Register<IApplication, ApplicationLocalService>(LifeStyle.Singleton);
            container.Register<IApplicationLocalService, ApplicationLocalService>(
                LifeStyle.Singleton);
            container.Register<IDateTimeAdapter, SystemDateTimeAdapter>(LifeStyle.Singleton);
            
            // UserState-service: (Login to a given user-db environment)
            container.Register<UserStateKeeper>(LifeStyle.Transient);
            container.Register<IUserState, UserStateLocale>(LifeStyle.Singleton);            
            
            // (Connecting to a specific system-db as Keeper, is not really a service)
            container.Register<UserDbConnectionKeeper>(LifeStyle.Transient);
            container.Register<IUserDbConnection, UserDbConnectionLocalService>(LifeStyle.Singleton);
            container.Register<IDispatcher, SelratiaNotDispatcher>(LifeStyle.Transient);
            
            // When the local app gets used in the distribution service
            // (like the desktop app has a user-db on their machine that gets automatically connected,
            // the distribution service does not have that, and the files and folders from other users are duplicates
            // of the distribution service db client file/folder.
            // So reading and writing the db-connection must be disabled in our case here.
            // But this disables the user to connect to a new system-db by changing xml settings or user names.
            // So in the Pre-Login handlers, the special connections must directly be registered.
            container.Register<IConfigReader, DummyDbConfigReader>(LifeStyle.Transient);
            // The dummy config reader and connection file repository keep this service from
            // reading or writing stored db connections, so connections come only from the
            // pre-login handlers.
            container.Register<IDbConnectionFileRepository, DummyDbConnectionFileRepository>(LifeStyle.Transient);
            container.Register<IApplicationHelper, EvmeriaControlApplicationHelper>(LifeStyle.Transient);
            // This pre-login sequence runs the service's own setup before login; the SQL handler
            // below is registered as a concrete singleton for it to resolve.
            container.Register<IPreLoginHandler, PreLoginSequenceForDORRORO>(LifeStyle.Singleton);
            container.Register<B01SqlConnectionPreLoginHandler>(
                       LifeStyle.Singleton);
            
            // We need to have a dummy here
            container.Register<IMeasurementApiV1, DummyMeasurementApiV1>(LifeStyle.Transient);
            
            
            // Settings-Server:
            container.Register<ISettingsServiceClientService, RichClientSettingsServiceClientService>(
            LifeStyle.Singleton);   

            // One instance holds the current principal for the whole process, because it is
            // registered as a singleton.
            container.Register<IColibriClaimsPrincipalProvider, B01WindowsServiceClaimsPrincipalProvider>(
                LifeStyle.Singleton);
            
            // Middle-ware for the evaluation of 'B001UserLoggedIn' attribute:
            container.Register<RequireB01UserLoggedInHandler>(LifeStyle.Singleton);
            
        }
    }
}
