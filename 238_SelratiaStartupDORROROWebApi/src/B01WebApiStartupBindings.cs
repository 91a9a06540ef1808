/*
 * Registers the services this web API host supplies to the container; Startup adds this module
 * after all the framework binding modules. Most are singletons, but IUserState is scoped, so each
 * scope gets its own user state, and IApplicationHelper is transient. ApplicationWebService backs
 * both IApplication and IApplicationWebService, and B01WebApiDbConnectionProvider reads its
 * connection string from IApplication. Configuration comes from AppSettingsJsonConfigManager, and
 * the application type is fixed to WebProject.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Auth.Adapters.Facades;
using Selratia.DORRORO.Colibri.Biz.AppState.PreLogin.Handlers;
using Selratia.DORRORO.Colibri.Biz.AppState.PreLogin.Sequences;
using Selratia.DORRORO.Colibri.Services.ApplicationUtils;
using Selratia.DORRORO.Selratia.Services.WebApi;
using Selratia.Biz.AppState.Application;
using Selratia.Biz.AppState.Connection;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Biz.AppState.PreLogin.Sequences;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Web.Services;
using Selratia.AspNet;
using Selratia.Services.Auth;
using Selratia.Services.Time;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.SpectroAbstraction.Interfaces;
using Selratia.Biz.AppState;
using Selratia.Domain.Interfaces.Biz.Controller;
using Selratia.Framework.Architecture;

namespace Selratia.Startup.DORRORO.WebApi;

public class B01WebApiStartupBindings : ColibriDiBindings
{
    public override void Register(IContainer container)
    {
        container.Register<IDbConnectionProvider, B01WebApiDbConnectionProvider>(LifeStyle.Singleton);
        container.Register<IColibriClaimsPrincipalProvider, B01WebApiClaimsPrincipalProvider>(LifeStyle.Singleton);
        container.Register<ILicenseManager, LicenseManagerWeb>(LifeStyle.Singleton);
        container.Register<IJwtTokenReader, JwtTokenReader>(LifeStyle.Singleton);

        container.Register<IJwtOptionsProvider, SelratiaJwtOptionsProvider>(LifeStyle.Singleton);
        container.Register<IColibriJwtService, SelratiaJwtService>(LifeStyle.Singleton);
        // Registered as a concrete type as well as under IColibriJwtService, so it can also be
        // requested directly by its class.
        container.Register<SelratiaJwtService>(LifeStyle.Singleton);
        container.Register<SelratiaJwtServiceKeeper>(LifeStyle.Singleton);

        container.Register<Domain.Interfaces.Services.IConfigurationManager, AppSettingsJsonConfigManager>(LifeStyle.Singleton);

        // A factory delegate supplies the value, so IAppType always resolves to
        // AppType.WebProject.
        container.Register<global::Selratia.Startup.Common.Abstractions.IAppType>(LifeStyle.Singleton, () => global::Selratia.Startup.Common.AppType.WebProject);
        container.Register<ApplicationBaseKeeper>(LifeStyle.Singleton);
        container.Register<IApplication, ApplicationWebService>(LifeStyle.Singleton);
        container.Register<IApplicationWebService, ApplicationWebService>(LifeStyle.Singleton);
        container.Register<IDateTimeAdapter, SystemDateTimeAdapter>(LifeStyle.Singleton);

        container.Register<UserStateKeeper>(LifeStyle.Singleton);
        // UserStateKeeper is a singleton while IUserState is scoped, so the two have different
        // lifetimes; a singleton that captured an IUserState would keep one scope's instance.
        container.Register<IUserState, UserStateBase>(LifeStyle.Scoped);

        container.Register<UserDbConnectionKeeper>(LifeStyle.Singleton);
        container.Register<IUserDbConnection, UserDbConnectionCoreWebApplication>(LifeStyle.Singleton);

        container.Register<IDispatcher, SelratiaNotDispatcher>(LifeStyle.Singleton);

        container.Register<IConfigReader, DummyConfigReader>(LifeStyle.Singleton);
        container.Register<IDbConnectionFileRepository, DummyDbConnectionFileRepository>(LifeStyle.Singleton);

        // Transient, so each resolution creates a new helper.
        container.Register<IApplicationHelper, EvmeriaControlApplicationHelper>(LifeStyle.Transient);

        // Pre-login handling is bound to the DORRORO sequence; B01SqlConnectionPreLoginHandler is
        // registered as a concrete singleton next to it.
        container.Register<IPreLoginHandler, PreLoginSequenceForDORRORO>(LifeStyle.Singleton);
        container.Register<B01SqlConnectionPreLoginHandler>(LifeStyle.Singleton);

        container.Register<IMeasurementApiV1, DummyMeasurementApiV1>(LifeStyle.Singleton);

        // Registered as a concrete singleton; UseB01UserLoggedInHandler is what adds this type to
        // the request pipeline.
        container.Register<RequireB01UserLoggedInHandler>(LifeStyle.Singleton);
    }
}
