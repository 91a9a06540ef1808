/*
 * Registers ColibriDotNetLogger as the singleton ILogger for three auth components, so their log
 * output reaches the wrapped Colibri logger.
 */
using Selratia.Framework.DependencyInjection;

namespace Selratia.LocalApp
{
    using Auth.Adapters.Facades;
    using Auth.AspNetCore.Domain.Services;
    using Microsoft.Extensions.Logging;

    public class LocalAppBindings:ColibriDiBindings
    {
        public override void Register(IContainer container)
        {
            // Provide explicit loggers for internal Colibri components used by External tools.
            container.Register<ILogger<HttpRequestColibriPrincipalProvider>, ColibriDotNetLogger>(LifeStyle.Singleton);
            container.Register<ILogger<HttpRequestColibriPlatformProvider>, ColibriDotNetLogger>(LifeStyle.Singleton);
            // The logger also implements ILogger for the reader and exporter types, but these
            // bindings register only the three auth services.
            container.Register<ILogger<JwtTokenReader>, ColibriDotNetLogger>(LifeStyle.Singleton);
        }
    }
}
