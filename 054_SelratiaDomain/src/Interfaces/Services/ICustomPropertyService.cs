using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Tracking;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Service that processes custom properties of entities.
/// </summary>
public interface ICustomPropertyService
{
    /// <summary>
    /// Loads the custom properties of the entity.
    /// </summary>
    /// <typeparam name="TEntity">The type of the entityies.</typeparam>
    /// <param name="entity">The entity for which the custom properties shall be loaded from the database.</param>
    /// <param name="excludePrivateCustomProperties">True to exclude private custom properties.</param>
    /// <param name="cancellationToken">Cancellation token that can be used to cancel the operation.</param>
    /// <returns>Entity with loaded custom properties.</returns>
    Task<TEntity> LoadCustomPropertyAsync<TEntity>(TEntity entity, bool excludePrivateCustomProperties,
        CancellationToken cancellationToken = default)
        where TEntity : ModelBase, IHasReadableOid<Guid>;

    /// <summary>
    /// Async load of custom properties of an entity. They are loaded into the CustomPropertiesAsString
    /// field of the entity.
    /// </summary>
    /// <typeparam name="TEntity">A type that implements IHasCustomPropertiesAsString.</typeparam>
    /// <param name="entities">Entities to load the custom properties for.</param>
    /// <param name="excludePrivateCustomProperties">True to exculde private custom properties from the loaded custom properties.</param>
    /// <param name="cancellationToken">Token to cancel the operation.</param>
    /// <returns>The task.</returns>
    Task<List<TEntity>> LoadCustomPropertiesAsync<TEntity>(IReadOnlyCollection<TEntity> entities,
        bool excludePrivateCustomProperties, CancellationToken cancellationToken = default)
        where TEntity : IHasReadableOid<Guid>;

    /// <summary>
    /// Load of custom properties of an entity.
    /// </summary>
    /// <typeparam name="TEntity">A type that implements IHasCustomPropertiesAsString.</typeparam>
    /// <param name="entities">Entities to load the custom properties for.</param>
    /// <param name="properties">Custom properties of all entities.</param>
    /// <returns>Entities loaded with custom properties.</returns>
    List<TEntity> LoadCustomProperties<TEntity>(
        IReadOnlyCollection<TEntity> entities, IReadOnlyCollection<DomainCustomProperty> properties)
        where TEntity : IHasCustomPropertiesAsString;

    /// <summary>
    /// Async save of custom properties stored in a dictionary per entity.
    /// Deletes custom properties that are no longer present. May not be used to
    /// delete all custom properties.
    /// </summary>
    /// <remarks>
    /// The functionality can be used to synchronize database tables of <see cref="TEntity"/> with tables
    /// like <see cref="SampleAggregate.CustomProperty"/>, as the <see cref="ICustomPropertyService"/> also
    /// creates <see cref="ColibriCustomProperty"/>s (e.g. of type <see cref="SampleAggregate.FileCustomProperty"/>)
    /// that directly save/update <see cref="Obnemex.UIProcess.Persistence.DataContainer.persistence.SampleAggregate.CustomProperty"/>
    /// in the database. 
    /// </remarks>
    /// <param name="entities">Entities to save the custom properties for.</param>
    /// <param name="cancellationToken">Token to cancel the operation.</param>
    /// <typeparam name="TEntity">A domain model type with readable oid.</typeparam>
    /// <returns>Number of tuples affected with the save operation, debatable.</returns>
    Task<int> SaveCustomPropertiesDictionaryAsync<TEntity>(IReadOnlyCollection<TEntity> entities,
        CancellationToken cancellationToken)
        where TEntity : ModelBase, IHasReadableOid<Guid>;

    /// <summary>
    /// Determines whether the specified type has custom properties.
    /// </summary>
    /// <param name="type">Type to check for custom properties.</param>
    /// <returns></returns>
    bool HasCustomProperties(Type type);
}
