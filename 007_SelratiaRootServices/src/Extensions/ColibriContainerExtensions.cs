using System;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Root.Extensions
{
    public static class ColibriContainerExtensions
    {
        /// <summary>
        /// Registers <typeparamref name="TService"/> through a factory that gets the container's
        /// object factory, so it can choose its implementation when the service is resolved.
        /// </summary>
        public static void ColibriRegisterWithContext<TService>(this IContainer container, Func<IObjectFactory, TService> creator, LifeStyle lifestyle)
            where TService : class
        {
            if (container == null) throw new ArgumentNullException(nameof(container));
            container.Register(lifestyle, creator);
        }
    }
}
