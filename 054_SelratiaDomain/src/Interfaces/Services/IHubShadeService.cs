using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Tuples.ColorManager;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Shade access in the ColorHub, plus turning a shade into a local Standard sample.
/// </summary>
public interface IHubShadeService
{
    /// <summary>
    /// Retrieves all shades from a specific collection by its ID.
    /// </summary>
    /// <param name="collectionId">The ID of the collection containing the shades.</param>
    /// <returns>A read-only collection of shade previews.</returns>
    Task<IReadOnlyCollection<ShadePreview>> GetAllShades(
        Guid collectionId, CancellationToken ct = default);

    /// <summary>
    /// Retrieves the count of shades in a specific collection.
    /// </summary>
    /// <param name="collectionId">The ID of the collection to count shades in.</param>
    /// <param name="ct">The cancellation token to observe for cancellation requests.</param>
    /// <returns>The number of shades in the specified collection.</returns>
    Task<int> GetShadeCountForCollectionAsync(Guid collectionId, CancellationToken ct = default);

    /// <summary>
    /// Searches for shades based on the specified criteria.
    /// </summary>
    /// <param name="posShadeSearch">The search criteria including query text and search options.</param>
    /// <param name="ct">The cancellation token to observe for cancellation requests.</param>
    /// <returns>A read-only collection of PosShadeDto matching the search criteria.</returns>
    Task<IReadOnlyCollection<PosShadeDto>> SearchShades(PosShadeSearchDto posShadeSearch, CancellationToken ct = default);

    /// <summary>
    /// Retrieves a shade by its unique identifier.
    /// </summary>
    /// <param name="id">The unique identifier of the shade to retrieve.</param>
    /// <param name="ct">The cancellation token to observe for cancellation requests.</param>
    /// <returns>The PosShadeDto representing the requested shade.</returns>
    Task<PosShadeDto> GetShadeByIdAsync(Guid id, CancellationToken ct = default);

    /// <summary>
    /// Creates a standard sample from a shade DTO.
    /// </summary>
    /// <param name="posShadeDto">The shade DTO to convert to a standard sample.</param>
    /// <returns>A Standard sample created from the shade DTO.</returns>
    Standard CreateStandard(PosShadeDto posShadeDto);
}
