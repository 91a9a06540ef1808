/*
 * Holds one page of custom property enum items with paging totals; NextPage and PreviousPage may
 * be null.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public record CustomPropertyValuesResponseDto(IEnumerable<CustomPropertyEnumItemDto> Data, int TotalRecords, int TotalPages, int PageSize, int CurrentPage, int? NextPage, int? PreviousPage);
