/*
 * Cursor-based query options: an optional cursor, limit, search term, sort field and sort order,
 * each left null when not supplied.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.Pagination;

public class InfiniteScrollPaginationFilteringDto(
    int? cursor,
    int? limit,
    string? searchTerm,
    string? sortBy,
    string? sortOrder)
{
    public int? Cursor { get; set; } = cursor;
    public int? Limit { get; set; } = limit;
    public string? SearchTerm { get; set; } = searchTerm;
    public string? SortBy { get; set; } = sortBy;
    public string? SortOrder { get; set; } = sortOrder;
}
