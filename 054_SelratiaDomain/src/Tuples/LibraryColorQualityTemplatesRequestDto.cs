/*
 * Search, paging and sorting request. SearchTerm starts null, the page numbers start at 0, and the
 * sort enums start at their zero value.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Tuples;

public class LibraryColorQualityTemplatesRequestDto
{
    public string SearchTerm { get; set; } = null!;
    public int PageSize { get; set; }
    public int PageNumber { get; set; }
    public ColorQualitySortingKeyEnum SortKey { get; set; }
    public SortingDirectionEnum SortDirection { get; set; }
}
