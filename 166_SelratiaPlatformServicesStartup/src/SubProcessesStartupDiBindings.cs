/*
 * Registers the services of the platform services process in the container, each with a transient,
 * scoped or singleton lifetime. It also defines the claims principal provider bound here, which
 * reads the current principal from the injected principal provider.
 */
using System.Security.Claims;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.AspNetCore.Domain.Services;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Auth.Adapters.Facades;
using Selratia.AspNet;
using Selratia.Biz.AppState;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.SpectroAbstraction.Interfaces;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Web.Services;
using Selratia.Startup.Common;
using Selratia.Startup.Common.Abstractions;

namespace Selratia.PlatformServices.Startup
{
    /// <summary>
    /// Depenency bindings for Service process
    /// </summary>
    public class SubProcessesStartupDiBindings : ColibriDiBindings
    {
        /// <summary>
        /// Registers service dependencies.
        /// </summary>
        /// <param name="container"></param>
        public override void Register(IContainer container)
        {
            container.Register<IColibriPrincipalProvider, HttpRequestColibriPrincipalProvider>(LifeStyle.Transient);

            container.Register<IColibriLogger, AspNetColibriLogger>(LifeStyle.Scoped);
            // The same logger type is registered a second time, under the singleton interface.
            container.Register<IColibriLoggerSingleton, AspNetColibriLogger>(LifeStyle.Singleton);

            container.Register<IJwtTokenReader, JwtTokenReader>(LifeStyle.Scoped);
            container.Register<IJwtTokenFactory, JwtTokenFactory>(LifeStyle.Scoped);

            container.Register<IWebPlatformSpectroRestClientService, DummyWebPlatformSpectroRestClientService>(LifeStyle.Transient);
            container.Register<Selratia.Domain.Interfaces.Services.IConfigurationManager, AppSettingsJsonConfigManager>(LifeStyle.Transient);

            // The app type comes from a factory returning the fixed PlatformServices value.
            container.Register<IAppType>(LifeStyle.Singleton, () => AppType.PlatformServices);

            container.Register<ILicenseManager, LicenseManagerWeb>(LifeStyle.Singleton);

            container.Register<Selratia.Auth.Abstractions.ExternalApiV1.Interfaces.IJwtOptionsProvider, SettingsServicePlatformJwtOptionsProvider>(LifeStyle.Singleton);

            // Transient, so each resolution creates a new provider and a value set on one instance
            // stays with it.
            container.Register<IColibriClaimsPrincipalProvider, PlatformColibriClaimsPrincipalProvider>(LifeStyle.Transient);
        }

        /// <summary>
        /// Implementation of IColibriClaimsPrincipalProvider for Platform Services.
        /// </summary>
        public class PlatformColibriClaimsPrincipalProvider(IColibriPrincipalProvider colibriPrincipalProvider) : SelratiaClaimsPrincipalProviderBase
        {
#pragma warning disable CS0414
            /// <summary>
            /// Holds the principal last assigned through the setter, wrapped in a private record.
            /// </summary>
            PlatformServicePrincipal? platformServicePrincipal;
#pragma warning restore CS0414

            /// <summary>
            /// The getter asks the injected provider on every read and returns null for a null
            /// provider or a result that is not a ClaimsPrincipal; it does not consult the stored
            /// field.
            /// </summary>
            public override ClaimsPrincipal? ClaimsPrincipal
            {
                get
                {
                    var principal = colibriPrincipalProvider?.GetClaimsPrincipal();
                    return principal as ClaimsPrincipal;
                }
                set => this.platformServicePrincipal=new PlatformServicePrincipal(value);
            }

            /// <summary>
            /// Wraps the assigned principal, which may be null.
            /// </summary>
            private record PlatformServicePrincipal(ClaimsPrincipal? ClaimsPrincipal);
        }
    }
}
