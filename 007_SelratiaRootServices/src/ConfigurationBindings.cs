/*
 * Registers the application configuration as a singleton read from appsettings.json in the working
 * directory.
 */
using System.Diagnostics.CodeAnalysis;
using Selratia.Framework.DependencyInjection;
using Microsoft.Extensions.Configuration;

namespace Selratia.Root.Services
{
    public class ConfigurationBindings : ColibriDiBindings
    {
        [ExcludeFromCodeCoverage]
        public override void Register( IContainer container )
        {
            container.Register<IConfiguration>( LifeStyle.Singleton, () => Configuration );
        }

        /// <summary>
        /// Each read of this property builds a new configuration. Because the file is optional, a
        /// missing appsettings.json gives an empty configuration instead of an error.
        /// </summary>
        public static IConfiguration Configuration => new ConfigurationBuilder()
                                                      .AddJsonFile( "appsettings.json", optional: true )
                                                      .Build();
    }
}
