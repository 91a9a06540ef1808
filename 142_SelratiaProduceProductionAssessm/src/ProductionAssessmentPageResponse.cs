/*
 * Wraps one page of data with paging metadata that the constructor derives from the total count,
 * page size and current page.
 */
using System;

namespace Selratia.Produce.ProductionAssessment.Domain;

public record ProductionAssessmentPageResponse<T>
{
    public ProductionAssessmentPageResponse(T data, int totalRecords, int pageSize, int currentPage)
    {
        // Rounds up, so 25 records at 10 per page gives ceil(2.5) = 3 pages. Zero records gives 0
        // pages without dividing.
        var totalPages = totalRecords > 0 ? (int)Math.Ceiling(totalRecords / (double)pageSize) : 0;

        Data = data;
        TotalRecords = totalRecords;
        TotalPages = totalPages;
        PageSize = pageSize;
        CurrentPage = currentPage;

        // Page 3 of 3, or any page when there are 0 pages, has a null NextPage; page 2 of 3 gets
        // 3.
        NextPage = currentPage >= totalPages ? null : currentPage + 1;
        // Only page 1 has a null PreviousPage; page 2 gets 1.
        PreviousPage = currentPage == 1 ? null : currentPage - 1;
    }

    public T Data { get; init; }
    public int TotalRecords { get; init; }
    public int TotalPages { get; init; }
    public int PageSize { get; init; }
    public int CurrentPage { get; init; }
    public int? NextPage { get; init; }
    public int? PreviousPage { get; init; }
}
