using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Domain.Factory
{
    /// <summary>
    /// Provides a <typeparamref name="TEntity"/> instance which is initialized with a sequential GUID.
    /// </summary>
    /// <typeparam name="TEntity">The entity type.</typeparam>
    public static class EntityFactory<TEntity> where TEntity : ITrackable, IEntity<Guid>, new()
    {
        /// <summary>
        /// Creates a new entity marked as added and initialized with a sequential GUID.
        /// </summary>
        /// <returns>The new instance.</returns>
        public static TEntity GetEntity()
        {
            // Every entity starts in the Added tracking state with a sequential GUID as its key,
            // so callers need not set either.
            TEntity entity = new TEntity
            {
                TrackingState = TrackingState.Added,
                Oid = SequentialGuidCreator.NewGuid()
            };
            return entity;
        }

        /// <summary>
        /// Creates <paramref name="count"/> new entities, each marked as added and initialized with a sequential GUID.
        /// </summary>
        /// <returns>The new instances.</returns>
        public static TEntity[] GetEntities(int count)
        {
            // A negative count throws when the array is allocated; a count of zero returns an
            // empty array.
            TEntity[] entities = new TEntity[count];
            for (int i = 0; i < count; i++)
            {
                // Each element gets its own GUID from a separate call, so the ids in one batch are
                // distinct and follow creation order.
                entities[i] = GetEntity();
            }
            return entities;
        }
    }
}
