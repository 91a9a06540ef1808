/*
 * Connects ObriLin's logging to the application's logging. SetLogger installs a
 * RamphastosLoggerProvider as the global LoggerProvider. From then on, each GetLogger call builds
 * a RamphastosLogger wrapping a logger obtained from the same object factory for the requested
 * type.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using ObriLin.Core;
using ObriLin.Core.Logging;
using System;

namespace Selratia.Ui.RamphConfig
{
    public class RamphastosLoggerConfiguration
    {
        private readonly IObjectFactory objectFactory;

        public RamphastosLoggerConfiguration(IObjectFactory objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        /// <summary>
        /// Replaces the LoggerProvider globally, so loggers ObriLin requests after this call come
        /// from the application's object factory.
        /// </summary>
        public void SetLogger()
        {
            ObriLin.Core.RamphastosConfig.LoggerProvider = new RamphastosLoggerProvider(objectFactory);
        }
    }

    public class RamphastosLoggerProvider : IRamphastosLoggerProvider
    {
        private readonly IObjectFactory objectFactory;

        public RamphastosLoggerProvider(IObjectFactory objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        /// <summary>
        /// Returns a new wrapper on every call, with no caching. For example,
        /// GetLogger(typeof(Foo)) closes RamphastosLogger&lt;&gt; to RamphastosLogger&lt;Foo&gt;
        /// and asks the factory for Foo's logger. It then constructs the wrapper through its
        /// single-argument constructor.
        /// </summary>
        public IRamphastosLogger GetLogger(Type type)
        {
            Type generyicType1 = typeof(RamphastosLogger<>).MakeGenericType(type);
            IColibriLogger logger = objectFactory.CreateLogger(type); 
             // Activator.CreateInstance picks the constructor that matches the one IColibriLogger
             // argument; the result is cast to the interface ObriLin expects.
             var s = (IRamphastosLogger)Activator.CreateInstance(generyicType1, logger);
            return s;
        }
    }

}
