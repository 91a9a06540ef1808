using System;
using Selratia.Framework.Interfaces;

namespace Selratia.Framework.DependencyInjection
{
    /// <summary>
    /// Resolves services from the container the program built, and hands out loggers.
    /// </summary>
    public interface IObjectFactory
    {
        T Create<T>() where T : class;

        T Create<T>(Type targetType) where T : class;

        object Create(Type targetType);

        Type GetBinding(Type serviceType);

        IColibriLogger CreateLogger(Type type);

        IColibriLogger CreateLogger<T>() where T : class;

        void SetLoggerFactory(Func<Type, IColibriLogger> loggerCreator);
    }
}
