/*
 * Fluent options object whose methods return the same instance for chaining. Most methods write
 * straight into the static RamphastosConfig or RamphastosWebConfig, so their effect is global and
 * applies as soon as they are called. AddControllers is the only setting kept on the instance.
 */
using Microsoft.Extensions.DependencyInjection;
using ObriLin.Core;
using ObriLin.Web.Session;
using ObriLin.Web.Session.SessionProviders;

namespace ObriLin.Web.Configuration
{
    /// <summary>
    /// An instance of this class gets passed to the main configuration function <see cref="DependencyInjectionConfiguration.EnableBelvanoWeb"/>.
    /// This object allows configuration for the belvano web components, that exceeds simple settings in the current <see cref="RamphastosConfig"/>.
    /// (e.g. setting a different <see cref="ISessionProvider"/>.
    /// </summary>
    public class BelvanoWebOptions
    {
        public BelvanoWebOptions EnableAngularDebugInfo()
        {
            RamphastosConfig.EnableAngularDebugInfo = false;
            return this;
        }
        /// <summary>
        /// If enabled, the server offers debug operations at the BelvanoDebugController.
        /// </summary>
        /// <returns>BelvanoWebOptions</returns>
        public BelvanoWebOptions EnableDebugController()
        {
            RamphastosWebConfig.EnableDebugController = true;
            return this;
        }

        /// <summary>
        /// True unless NotAddControllers is called; being internal, it is read only within this
        /// assembly.
        /// </summary>
        internal bool AddControllers = true;

        public BelvanoWebOptions NotAddControllers()
        {
            AddControllers = false;
            return this;
        }
    }
}
