using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Linq.Expressions;
using SimpleInjector;

namespace Selratia.Root.Extensions
{
    /// <summary>
    /// The consumer a context-based registration is injected into: the class being constructed,
    /// null when the service is resolved directly from the container.
    /// </summary>
    public sealed class DependencyContext
    {
        public static readonly DependencyContext Root = new DependencyContext( null );

        public DependencyContext( Type? implementationType )
        {
            ImplementationType = implementationType;
        }

        public Type? ImplementationType { get; }
    }

    public static class ContextDependentExtensions
    {
        /// <summary>
        /// Registers <typeparamref name="TService"/> through a factory that learns which class it is
        /// injected into. Resolved directly, the factory gets <see cref="DependencyContext.Root"/>;
        /// injected into a constructor, it gets that class, with one registration of the given
        /// lifestyle per consuming class.
        /// </summary>
        public static void RegisterWithContext<TService>( this Container container, Func<DependencyContext, TService> contextBasedFactory, Lifestyle lifestyle )
            where TService : class
        {
            if( container == null ) throw new ArgumentNullException( nameof(container) );
            if( contextBasedFactory == null ) throw new ArgumentNullException( nameof(contextBasedFactory) );

            container.Register<TService>( () => contextBasedFactory( DependencyContext.Root ), lifestyle );

            var perConsumer = new ConcurrentDictionary<Type, Registration>();

            container.ExpressionBuilding += ( sender, e ) =>
            {
                if( !( e.Expression is NewExpression newExpression ) || newExpression.Constructor == null ) return;

                var parameters = newExpression.Constructor.GetParameters();
                if( parameters.All( p => p.ParameterType != typeof(TService) ) ) return;

                var consumerType = newExpression.Constructor.DeclaringType!;
                var registration = perConsumer.GetOrAdd( consumerType, t => lifestyle.CreateRegistration(
                    () => contextBasedFactory( new DependencyContext( t ) ), container ) );

                var arguments = newExpression.Arguments
                    .Select( ( argument, i ) => parameters[ i ].ParameterType == typeof(TService)
                        ? registration.BuildExpression()
                        : argument );

                e.Expression = newExpression.Update( arguments );
            };
        }
    }
}
