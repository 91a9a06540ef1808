/*
 * Base class for object factories: subclasses supply object creation and binding lookup, while
 * logger creation is shared here through an optional factory delegate set by SetLoggerFactory.
 */
using System;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Logging;

namespace Selratia.Framework.DependencyInjection
{
    public abstract class ObjectFactoryCore : IObjectFactory
    {
        private Func<Type, IColibriLogger> loggerFactoryMethod;

        #region IObjectFactory Members

        public abstract T Create<T>()
            where T : class;

        public abstract T Create<T>(Type targetType)
            where T : class;

        public abstract object Create(Type targetType);

        public abstract Type GetBinding(Type serviceType);

        #endregion

        public IColibriLogger CreateLogger(Type type)
        {
            // The delegate receives the type the logger is for.
            if (this.loggerFactoryMethod != null)
            {
                return this.loggerFactoryMethod(type);
            }

            // Without a delegate, each call returns a new ConsoleLogger.
            return new ConsoleLogger(); //use an empty logger, just as an gracious fall back
        }

        public IColibriLogger CreateLogger<T>()
            where T : class
        {
            if (this.loggerFactoryMethod != null)
            {
                // Behaves the same as CreateLogger(typeof(T)).
                return this.loggerFactoryMethod(typeof(T));
            }

            return new ConsoleLogger(); //use an empty logger, just as an gracious fall back
        }

        public void SetLoggerFactory(Func<Type, IColibriLogger> loggerCreator)
        {
            // The delegate is replaced, not chained, and passing null restores the ConsoleLogger
            // fallback.
            this.loggerFactoryMethod = loggerCreator;
        }
    }
}
