/*
 * Paged search options with a search term, sort settings, a product id kept as a string, and
 * optional min and max bounds on CIE L, a and b.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.Pagination;

public class PaginationFilteringDto
{
    public string SearchTerm { get; set; } = string.Empty;
    /// <summary>
    /// Page defaults to 1 and PageSize to 10, with no range check here.
    /// </summary>
    public int Page { get; set; } = 1;
    public int PageSize { get; set; } = 10;
    public string SortField { get; set; } = string.Empty;
    public string SortOrder { get; set; } = string.Empty;
    public string ProductId { get; set; } = string.Empty;
    public double? CielMin { get; set; }
    public double? CielMax { get; set; }
    public double? CieaMin { get; set; }
    public double? CieaMax { get; set; }
    public double? CiebMin { get; set; }
    public double? CiebMax { get; set; }
}
