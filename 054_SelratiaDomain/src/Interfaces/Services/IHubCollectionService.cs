using Selratia.Domain.Tuples.ColorManager;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Provides methods to manage and retrieve collection data from the ColorHub.
/// </summary>
public interface IHubCollectionService
{
    
    /// <summary>
    /// Asynchronously retrieves a read-only collection of collection previews.
    /// </summary>
    /// <returns>A task that represents the asynchronous operation, containing a collection of collection previews.</returns>
    Task<IReadOnlyCollection<CollectionPreview>> GetCollections(CancellationToken ct = default);


    /// <summary>
    /// Asynchronously searches for collections based on the provided search text and inclusion criteria.
    /// </summary>
    /// <param name="searchText">The text to search for within the collections.</param>
    /// <param name="includeEmptyCollections">Determines whether empty collections should be included in the search results.</param>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>A task that represents the asynchronous operation, containing a read-only collection of collection previews that match the search criteria.</returns>
    Task<IReadOnlyCollection<CollectionPreview>> SearchCollectionAsync(string searchText, bool includeEmptyCollections, CancellationToken ct);
    
    /// <summary>
    /// Asynchronously checks if a collection with the specified name exists.
    /// </summary>
    /// <param name="name">The name of the collection to check for existence.</param>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>A task that represents the asynchronous operation, containing a boolean value indicating whether the collection exists.</returns>
    Task<bool> CollectionNameExistsAsync(string name, CancellationToken ct);
}
