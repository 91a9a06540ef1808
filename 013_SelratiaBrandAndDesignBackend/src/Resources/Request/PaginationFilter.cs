namespace Selratia.BrandAndDesign.Backend.Resources.Request;

/// <summary>
/// Paging of a list request, bound from the query (pageSize, pageNumber). Without them a page
/// holds 50 rows and the first page is given, as in SearchService.
/// </summary>
public class PaginationFilter
{
    public int PageSize { get; set; } = 50;
    public int PageNumber { get; set; } = 1;
}
