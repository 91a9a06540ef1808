/*
 * Generic page of results holding the page number, page size, total item count and that page's
 * items, all settable.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.Pagination;

public class PaginationResultDto<T>(int page, int pageSize, int totalItems, IList<T> items)
{
    public int Page { get; set; } = page;
    public int PageSize { get; set; } = pageSize;
    public int TotalItems { get; set; } = totalItems;
    public IList<T> Items { get; set; } = items;
}
