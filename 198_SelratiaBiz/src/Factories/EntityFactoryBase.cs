/*
 * Supplies the creation path shared by all entity factories. The parameterless Create draws a Guid
 * from SequentialGuidCreator and passes it to CreateT(Guid), which builds the entity with new()
 * and sets Oid and tracking state in a single initializer. Subclasses call the protected wrappers,
 * while the static internal versions let other code in the assembly build entities without a
 * factory instance.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Biz.Factories
{
    /// <summary>
    /// Base for entity factories: every created entity gets an Oid and TrackingState.Added, so it is
    /// treated as a new record.
    /// </summary>
    public class EntityFactoryBase<T> : EntityFactoryBase, IEntityFactoryBase<T> where T : ITrackable, IEntity<Guid>, new()
    {
        protected T Create(Guid oid)
        {
            return CreateT(oid);
        }

        protected T Create()
        {
            return CreateT();
        }

        internal static T CreateT(Guid oid)
        {
            var t = new T
            {
                Oid = oid,
                TrackingState = TrackingState.Added
            };
            return t;
        }

        internal static T CreateT()
        {
            T t = CreateT(SequentialGuidCreator.NewGuid());
            return t;
        }

        /// <summary>
        /// Forwards to the static check, so generic and non-generic code share one null test that
        /// throws ArgumentNullException carrying the given argument name.
        /// </summary>
        protected internal void NullCheck(object? obj, string argumentName)
        {
            EntityFactoryBase.NullCheckS(obj, argumentName);
        }
    }

    public class EntityFactoryBase
    {
    
        internal static void NullCheckS(object? obj, string argumentName)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(argumentName);
            }
        }

        /// <summary>
        /// This non-generic helper only calls new(), so its result gets neither an Oid nor a
        /// tracking state.
        /// </summary>
        internal static T Create<T>() where T : new()
        {
            return new T();
        }
    }
}
