/*
 * Registers IColibriLogger contextually, so each consumer gets a logger named after its own
 * implementation type. The production binding passes configuration through, while the test binding
 * ignores it. Both use the caller's lifestyle.
 */
using Selratia.Framework.Interfaces;
using Selratia.Root.Extensions;
using Microsoft.Extensions.Configuration;
using SimpleInjector;

namespace Selratia.Root.Services
{
    public static class RootServiceBindingsStatic
    {
        public static void DoServiceBindingsLogger( Container diContainer, IConfiguration configuration, Lifestyle lifestyle )
        {
            // Without this option, SimpleInjector throws if IColibriLogger is already registered.
            // With it, this registration replaces the earlier one.
            diContainer.Options.AllowOverridingRegistrations = true;
            diContainer.RegisterWithContext<IColibriLogger>( context => ColibriSimpleInjectorLoggerFactory.GetLogger( context, configuration ), lifestyle );
        }

        public static void DoServiceBindingsLoggerForTest( Container diContainer, IConfiguration configuration, Lifestyle lifestyle )
        {
            diContainer.Options.AllowOverridingRegistrations = true;
            diContainer.RegisterWithContext<IColibriLogger>( context => ColibriSimpleInjectorLoggerFactory.GetLogTesting( context ), lifestyle );
        }
    }
}
