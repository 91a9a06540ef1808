/*
 * Requests one property type's values, optionally narrowed by a search term; PropertyTypeId is
 * required, and Page and PageSize default to 1 and 10 and are declared to be at least 1.
 */
using System.ComponentModel.DataAnnotations;

namespace Selvera.Evaluation.Application.Dtos.Requests;

public record GetCustomPropertyValuesRequestDto(
    [Required] string PropertyTypeId,
    string SearchTerm = null,
    [Range(1, int.MaxValue)] int PageSize = 10,
    [Range(1, int.MaxValue)] int Page = 1);
