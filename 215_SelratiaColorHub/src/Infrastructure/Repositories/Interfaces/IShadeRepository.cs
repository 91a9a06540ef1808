/*
 * Declares shade queries: per-collection listings and counts, duplicate-name checks, offset
 * paging, cursor-based infinite-scroll paging across collections, and lookups by color, id, source
 * id, name and search filter. Paged members come in two shapes, a tuple with a total count or an
 * InfiniteScrollPaginationResultDto.
 */
using Selratia.ColorHub.Abstractions.Dtos.Pagination;
using Selratia.ColorHub.Domain.ShadeAggregate;
using Selratia.ColorHub.Domain.Search;

namespace Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

public interface IShadeRepository : IBaseRepository<Shade>
{
    Task<IList<Shade>> GetAllShadesByCollection(Guid collectionId);
    Task<IList<Guid>> GetAllShadeColorIdsByCollection(Guid collectionId);
    Task<IList<Shade>> GetAllShadesByBrandItem(Guid brandItemId);
    /// <summary>
    /// Returns only a flag; the paginated member below returns the shades themselves.
    /// </summary>
    Task<bool> HasDuplicateShadeNames(Guid collectionId);

    /// <summary>
    /// Returns the requested page of shades with TotalCount, with paging and filtering carried in
    /// one PaginationFilteringDto.
    /// </summary>
    Task<(IList<Shade> Results, int TotalCount)> GetDuplicateShadeNamesByCollectionPaginated(
        Guid collectionId,
        PaginationFilteringDto paginationFiltering);

    /// <summary>
    /// Takes a target collection id and color ids from a source collection, and returns shades as a
    /// list.
    /// </summary>
    Task<IList<Shade>> GetAlreadyExistingShadesFromCollection(Guid targetCollectionId, IList<Guid> sourceCollectionShadeColorIds);

    /// <summary>
    /// Cursor-based variant: cursor and limit are nullable ints, and sorting comes as strings for
    /// the field and the order.
    /// </summary>
    Task<InfiniteScrollPaginationResultDto<Shade>> GetAllShadesInCollectionsPaginated(int? cursor, int? limit, string searchTerm, string sortBy, string sortOrder);
    Task<(IList<Shade> shades, int totalCount)> GetShadesByCollectionAndSearchTerm(Guid collectionId, PaginationFilteringDto pageFilteringDto);
    Task<IList<ShadeWithCollectionBrandDetails>> GetAllShadesByFilter(AllShadePaginationFilteringDto pageFiltering);
    /// <summary>
    /// searchString is optional, so callers counting a whole collection may leave it out.
    /// </summary>
    Task<int> GetTotalShadesCount(Guid collectionId, string searchString = "");
    /// <summary>
    /// Offset paging by plain page number and page size, without a search term or a total.
    /// </summary>
    Task<IList<Shade>> GetShadesByCollectionPaginated(Guid collectionId, int page, int pageSize);
    Task<IList<ShadeWithColor>> GetAllShadesWithColorAssignments(Guid collectionId, Guid productId);
    Task<IList<string>> GetAllShadeNamesByCollection(Guid collectionId);
    Task<IList<Shade>> GetAllShadesByColorIds(IList<Guid> colors);
    Task<IList<Shade>> GetAllShadesByColorId(Guid colorId);
    Task<IList<Shade>> FindByIds(IList<Guid> ids);
    Task<IList<Shade>> SearchByFilter(ShadeSearchFilter shadeSearchFilter);
    /// <summary>
    /// Takes color ids and returns a subset of Guids rather than shade entities.
    /// </summary>
    Task<IList<Guid>> GetUsedColors(IEnumerable<Guid> colorIds);
    Task<IList<Shade>> FindBySourceIds(IEnumerable<Guid> shadeSourceIds);
    Task<IList<Shade>> FindByNames(IEnumerable<string> shadeNames);
}
