using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.Pagination;
using Selratia.ColorHub.Domain.ShadeAggregate;
using Selratia.ColorHub.Domain.Search;
using Selratia.ColorHub.DomainEx;
using Selratia.ColorHub.Dtos;
using Selratia.ColorHub.Infrastructure.Repositories;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.ColorHub.Services.Interfaces;

/// <summary>
/// Shade operations for collections, including paging, copying, renaming, search and conversion to
/// colour dtos.
/// </summary>
public interface IShadeService
{
    /// <summary>
    /// Renames one shade in a collection; the result is null when nothing is returned for that
    /// shade.
    /// </summary>
    Task<ShadeRgbDto?> UpdateShade(Guid collectionId, Guid shadeId, string name);
    /// <summary>
    /// The dictionary maps shade names to ids so the copies keep their names in the target
    /// collection.
    /// </summary>
    Task<IList<ShadeRgbDto>> CopyShadesToCollection(
        Guid collectionId,
        IDictionary<string, Guid> shades,
        CancellationToken ct);
    /// <summary>
    /// Infinite-scroll paging across all collections, built from summaries rather than full shade
    /// dtos.
    /// </summary>
    Task<InfiniteScrollPaginationResultDto<ShadeRgbSummaryDto>> GetAllShadesInCollectionsPaginated(
        InfiniteScrollPaginationFilteringDto dto);
    /// <summary>
    /// Returns a Rgb representation from all shades present on the database
    /// </summary>
    Task<IList<ShadeRgbDto>> GetAllShadesByCollectionId(Guid collectionId);
    /// <summary>
    /// Reports whether any name appears more than once in the collection.
    /// </summary>
    Task<bool> HasDuplicateShadeNames(Guid collectionId);
    /// <summary>
    /// Returns one page of the shades with duplicate names, plus the total across all pages for
    /// paging metadata.
    /// </summary>
    Task<(IList<ShadeRgbDto> Shades, int TotalCount)> GetDuplicateShadeNamesByCollectionPaginated(Guid collectionId,
        PaginationFilteringDto paginationFiltering);
    Task<IList<ShadeRgbDto>> GetAllShadesByParentId(Guid parentId);
    /// <summary>
    /// Gets shades from a collection with pagination
    /// </summary>
    /// <param name="collectionId">Collection ID</param>
    /// <param name="page">Page number (1-based)</param>
    /// <param name="pageSize">Number of items per page</param>
    /// <returns>Paginated list of ShadeRgbDto</returns>
    Task<IList<ShadeRgbDto>> GetShadesByCollectionPaginated(Guid collectionId, int page, int pageSize);
    /// <summary>
    /// Gets total shade count for a collection (used for pagination metadata)
    /// </summary>
    /// <param name="collectionId">Collection ID</param>
    /// <param name="searchString">Optional search string filter</param>
    /// <returns>Total count of shades</returns>
    Task<int> GetTotalShadesCount(Guid collectionId, string searchString = "");
    /// <summary>
    /// Gets a color from every shade from a certain collection without pagination
    /// </summary>
    /// <param name="collectionName">Collection name</param>
    /// <returns>list of color dtos</returns>
    Task<IList<PosShadeDto>> GetAllShadesByCollectionName(string collectionName);
    /// <summary>
    /// Lists source shades not yet in the target collection, so a transfer does not add them twice.
    /// </summary>
    Task<CollectionShadePaginationDto<ShadeRgbDto>> GetShadesAvailableForTransfer(Guid sourceCollectionId,
        Guid targetCollectionId,
        PaginationFilteringDto paginationFilteringDto);
    Task<(IList<ShadeRgbDto> shades, int totalCount)> GetShadesByCollectionAndSearchTermPaginated(Guid collectionId,
        PaginationFilteringDto pageFiltering);
    Task<(IList<ShadeRgbDto> shades, int totalCount)> GetShadesByCollectionWithFiltering(Guid collectionId,
        PaginationFilteringDto pageFiltering);
    Task<(IList<ShadeRgbDto> shades, int totalCount)> GetAllShadesWithFiltering(
        AllShadePaginationFilteringDto pageFiltering);
    /// <summary>
    /// Returns those source shade colour ids that the target collection already holds.
    /// </summary>
    Task<IList<Guid>> GetAlreadyExistingShadesFromCollection(Guid targetCollectionId,
        IList<Guid> sourceCollectionShadeColorIds);
    Task<IList<ShadeRgbDto>> GetAllShadesFromList(IList<Domain.ShadeAggregate.Shade> shades);
    Task<IList<ShadeRgbDto>> GetAllShadesWithColorAssignments(Guid colletionId, Guid productId);
    /// <summary>
    /// Copies the given shades into the collection; the token can stop the work midway.
    /// </summary>
    Task<IList<ShadeRgbDto>> CloneShades(IList<Guid> shadeToCloneId, Guid collectionId, CancellationToken ct);
    Task<IList<Domain.ShadeAggregate.Shade>> RemoveShadesByCollectionId(Guid collectionId);

    /// <summary>
    /// Renames and deletes in one call; the result is wrapped as an MVC action result for the
    /// controller.
    /// </summary>
    Task<ActionResult<UpdatedShades>> UpdateShadesInCollection(Guid collectionId,
        IDictionary<Guid, string> newNamesDictionary, IList<Guid> toDelete);
    Task<IList<Domain.ShadeAggregate.Shade>> GetAllShadesByColorIds(IList<Guid> colors);

    /// <summary>
    /// Builds the CSV text of the aliases of one collection alias.
    /// </summary>
    Task<string> GetShadeAliasCsv(Guid collectionAliasId);

    /// <summary>
    /// Stores a Csv of a certain CollectionAliasId for a limited time frame
    /// </summary>
    Task<OneTimeLink> CreateSecretForCollection(Guid collectionAliasId);

    /// <summary>
    /// Kept for existing callers; new code should use the transactional save below.
    /// </summary>
    [Obsolete($"Use {nameof(SaveShadesAndColors)}.")]
    Task SaveAllShadesAndColors(IList<ShadeRgbDto> shades);

    /// <summary>
    /// Kept for existing callers; new code should use the delete that also removes colours.
    /// </summary>
    [Obsolete($"Use {nameof(DeleteShadesAndColors)}.")]
    Task DeleteShades(IList<Guid> shadesToDelete);

    /// <summary>
    /// Deletes shades and their colors.
    /// </summary>
    Task DeleteShadesAndColors(IEnumerable<Guid> shadeIds);

    /// <summary>
    /// Saves shades and colors in a transactional scope.
    /// </summary>
    Task SaveShadesAndColors(
        IList<Domain.ShadeAggregate.Shade> shades,
        IList<Domain.ColorAggregate.Color> colors);

    /// <summary>
    /// Get Shades from database with filters of collection, searchString and matching (exact or contains)
    /// </summary>
    /// <param name="shadeSearchFilter">ShadeSearchFilter to query the database</param>
    /// <returns>list of ShadeRgbDto</returns>
    Task<IList<PosShadeDto>> FindShades(ShadeSearchFilter shadeSearchFilter);

    /// <summary>
    /// When no illuminant-observer is given, the default combination is used for the RGB values.
    /// </summary>
    Task<IList<ShadeRgbDto>> ShadesToShadeRgbDto(IList<Domain.ShadeAggregate.Shade> shades, Domain.ColorAggregate.IlluminantObserverEnum? illuminantObserver = null);

    /// <summary>
    /// Pairs shade dtos with colour dtos; the single overload below does the same for one pair.
    /// </summary>
    IList<PosShadeDto> ShadesToPosShadeRgbDto(IList<ShadeRgbDto> shades, IList<Selratia.ColorHub.Abstractions.Dtos.ColorDto> colors);

    PosShadeDto ShadesToPosShadeRgbDto(ShadeRgbDto shade, Selratia.ColorHub.Abstractions.Dtos.ColorDto color);

    /// <summary>
    /// update shade with given id and return its updated value.
    /// </summary>
    /// <param name="shadeId">shade Id</param>
    /// <param name="newSku">new SKU-number</param>
    Task<PosShadeDto> UpdateShade(Guid shadeId, string newSku);

    /// <summary>
    /// returns whole shade with given id from the database
    /// </summary>
    /// <param name="shadeId"> shade Id</param>
    Task<PosShadeDto> GetShadeById(Guid shadeId);

    /// <summary>
    /// returns all shades that are in the list with their colors
    /// </summary>
    Task<IList<ShadeRgbDto>> GetShadesByIds(IList<Guid> shadeIds);

    /// <summary>
    /// returns all shades that are in the list with their colors
    /// </summary>
    Task<IList<PosShadeDto>> GetShadeBySourceId(IEnumerable<Guid> sourceIds);

    /// <summary>
    /// Freetextsearch for shades name
    /// </summary>
    /// <param name="names">text</param>
    /// <returns>shadelist with places</returns>
    Task<IList<PosShadeDto>> GetShadesByName(IEnumerable<string> names);

    /// <summary>
    /// Unpacks shade colors.
    /// </summary>
    Task<ShadeRgbDto> ToShadeWithColorAsync(
        Domain.ShadeAggregate.Shade shade, Selratia.ColorHub.Dtos.ColorDto color);

    /// <summary>
    /// Converts a collection of shades to a list of dtos, using the provided colors dictionary for optimal
    /// performance.
    /// </summary>
    Task<IList<ShadeRgbDto>> ToShadesWithColorBatchAsync(IList<Domain.ShadeAggregate.Shade> shades,
        IDictionary<Guid, Domain.ColorAggregate.Color> colorsById);

    /// <summary>
    /// Recalculates all shades base with the new illuminant-observer combination. 
    /// </summary>
    Task RecalculateShadesForIlluminantObserver(Domain.ColorAggregate.IlluminantObserverEnum illuminantObserverEnum);

    /// <summary>
    /// Gets all shades by a broad filter, including with good coverage of colors and collections-brands. 
    /// </summary>
    Task<IList<ShadeWithCollectionBrandDetails>> GetAllShadesByFilter(
        AllShadePaginationFilteringDto filter);
}
