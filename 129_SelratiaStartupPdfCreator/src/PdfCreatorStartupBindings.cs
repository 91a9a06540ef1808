/*
 * Registers the PDF creator's own service implementations with the shared container.
 * SimpleInjectorContainerFactory adds this set after the auth, domain, service and biz binding
 * sets, and it enables overriding registrations there. The set chooses web-service variants of the
 * application, pre-login and user-database types. It uses dummy readers for database
 * configuration, connection files and local service settings. It also registers the JWT reading
 * and issuing services and PdfCreatorPlatformProvider, so token reading works with the "local"
 * platform id.
 */
using Selratia.AspNet;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Auth.Adapters.Facades;
using Selratia.Biz.AppState;
using Selratia.Biz.AppState.Application;
using Selratia.Biz.AppState.Connection;
using Selratia.Biz.AppState.PreLogin.Sequences;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz.Controller;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Web.Services;
using Selratia.Services.Auth;
using Selratia.Services.Database;
using Selratia.Services.Interfaces;
using Selratia.Services.Time;
using Selratia.Startup.Common;
using Selratia.Startup.Common.Abstractions;
using Selratia.Startup.PdfCreator.Overrides;

namespace Selratia.Startup.PdfCreator
{
    public class PdfCreatorStartupBindings : ColibriDiBindings
    {
        public override void Register(IContainer container)
        {
            container.Register<ILicenseManager, LicenseManagerWeb>(LifeStyle.Scoped);
            // AppType is registered through a factory delegate, so every resolution yields
            // AppType.PdfCreator.
            container.Register<IAppType>(LifeStyle.Scoped, () => AppType.PdfCreator);

            container.Register<ApplicationBaseKeeper>(LifeStyle.Scoped);
            container.Register<IApplication, ApplicationWebService>(LifeStyle.Singleton);
            container.Register<IApplicationWebService, ApplicationWebService>(LifeStyle.Singleton);
            container.Register<IPreLoginHandler, PreLoginSequenceForWebServices>(LifeStyle.Singleton);
            container.Register<IDateTimeAdapter, SystemDateTimeAdapter>(LifeStyle.Scoped);
            container.Register<UserDbConnectionKeeper>(LifeStyle.Scoped);
            container.Register<IUserDbConnection, UserDbConnectionCoreWebApplication>(LifeStyle.Singleton);
            container.Register<IDispatcher, SelratiaNotDispatcher>(LifeStyle.Scoped);
            container.Register<IConfigReader,DummyDbConfigReader>(LifeStyle.Scoped);

            // PdfCreatorMiddleWare resolves this reader through DiContainer for every request that
            // has a token. Because it is scoped, each of those DiContainer scopes gets its own
            // instance.
            container.Register<IJwtTokenReader,JwtTokenReader>(LifeStyle.Scoped);
            container.Register<IJwtOptionsProvider, SelratiaJwtOptionsProvider>(LifeStyle.Scoped);
            container.Register<IColibriJwtService, SelratiaJwtService>(LifeStyle.Scoped);

            // The concrete SelratiaJwtService is registered by its class as well, so it can be
            // resolved directly and not only through IColibriJwtService.
            container.Register<SelratiaJwtService>(LifeStyle.Scoped);
            container.Register<SelratiaJwtServiceKeeper>(LifeStyle.Scoped);

            container.Register<IConfigurationManager,AppSettingsJsonConfigManager>(LifeStyle.Scoped);

            container.Register<IJwtTokenFactory, JwtTokenFactory>(LifeStyle.Singleton);

            container.Register<IDbConnectionFileRepository,DummyDbConnectionFileRepository>(LifeStyle.Scoped);

            container.Register<IDbConnectionProvider,PdfCreationDbConnectionProvider>(LifeStyle.Scoped);

            container.Register<UserStateKeeper>(LifeStyle.Scoped);
            container.Register<IUserState,PdfCreationUserState>(LifeStyle.Singleton);


            container.Register<ILocalServiceSettingsReadService, DummyServiceSettingsReadService>(LifeStyle.Scoped);

            // Supplies the "local" platform id that the middleware passes to the token reader.
            container.Register<IColibriPlatformProvider, PdfCreatorPlatformProvider>(LifeStyle.Scoped);
            // No lifestyle is given here, so the container's default lifestyle applies to this
            // registration.
            container.Register<ICheckConnectionDefaultConfigurationProvider,CheckConnectionDefaultConfigurationProviderForWeb>();
        }
    }
}
