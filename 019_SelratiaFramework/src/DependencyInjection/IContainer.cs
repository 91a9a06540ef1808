/*
 * Declares the registration side of the program's dependency injection container. Generic
 * overloads bind an interface to an implementation, or a class to itself, with or without a
 * LifeStyle. Their where clauses make the implementation assignable to the interface at compile
 * time. Creator overloads build the instance from a delegate, and one of them hands the delegate
 * an IObjectFactory for resolving other services.
 */
using System;

namespace Selratia.Framework.DependencyInjection
{
    /// <summary>
    /// Binding classes register their services through this; SimpleInjectorContainer and
    /// MicrosoftDependencyInjectionContainer implement it over Simple Injector and Microsoft's container.
    /// </summary>
    public interface IContainer : ISelratiaServiceCollection
    {
        void Register<TInterface, TImplementation>()
            where TInterface : class
            where TImplementation : class, TInterface;

        void Register<TInterface, TImplementation>(LifeStyle lifestyle)
            where TInterface : class
            where TImplementation : class, TInterface;

        void Register<TImplementation>() where TImplementation : class;

        void Register<TImplementation>(LifeStyle lifestyle) where TImplementation : class;

        void Register<TInterface>(LifeStyle lifestyle, Func<IObjectFactory, TInterface> creator) where TInterface : class;

        void Register<TInterface>(LifeStyle lifestyle, Func<TInterface> creator) where TInterface : class;

        /// <summary>
        /// The Type-based overloads take the pair at run time, so the compile-time assignability
        /// check of the generic forms does not apply.
        /// </summary>
        void Register(Type interfaceType, Type implementationType, LifeStyle lifestyle);

        void Register(Type interfaceType, Type implementationType);

        /// <summary>
        /// Conditional registrations take a predicate over IPredicateContext that decides when the
        /// implementation is used.
        /// </summary>
        void RegisterConditional(Type interfaceType, Type implementationType, LifeStyle lifeStyle,
            Predicate<IPredicateContext> predicate);

        void RegisterConditional<TInterface, TImplementation>(LifeStyle lifeStyle, Predicate<IPredicateContext> predicate)
            where TInterface : class
            where TImplementation : class, TInterface;

        void RegisterConditional<TInterface, TImplementation>(Predicate<IPredicateContext> predicate)
            where TInterface : class
            where TImplementation : class, TInterface;

        /// <summary>
        /// This property is write-only: callers can set it, but this interface offers no way to
        /// read it back.
        /// </summary>
        bool AllowOverrides { set; }
    }
}
