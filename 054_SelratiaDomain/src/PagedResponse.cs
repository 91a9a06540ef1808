/*
 * Carries one page of results with total count, page size and page number.
 */
namespace Selratia.Domain;

public record PagedResponse<T>(T Results, int TotalCount, int PageSize, int PageNumber);
