/*
 * One infinite-scroll page: the items fetched and a total count.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.Pagination;

public class InfiniteScrollPaginationResultDto<T>(IList<T> items, int totalCount)
{
    public IList<T> Items { get; } = items;
    public int TotalCount { get; } = totalCount;
}
