/*
 * Page result that adds an ExistingShadeIds list of Guids to the standard page, size, total and
 * items fields.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.Pagination;

public class CollectionShadePaginationDto<T>(int page, int pageSize, int totalItems, IList<T> items, IList<Guid> existingShadeIds)
    : PaginationResultDto<T>(page, pageSize, totalItems, items)
{
    public IList<Guid> ExistingShadeIds { get; set; } = existingShadeIds;
}
