/*
 * Cursor-based paging options, with filters keyed by string; every member defaults to null, so any
 * of them may be left out.
 */
namespace Selvera.Evaluation.Application.Dtos.Requests;

public record PaginationRequestDto(
    int? PageSize = null,
    string Cursor = null,
    Dictionary<string, FilterParamsDto> FilterParams = null,
    SortParamsDto SortParams = null
    );
