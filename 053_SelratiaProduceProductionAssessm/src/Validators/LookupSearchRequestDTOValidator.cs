/*
 * Validates a lookup search request: search term, pagination and sorting must all be present, and
 * pagination and sorting are each checked by their own validators.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Validators;

using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.LookupSearch;
using Selratia.Produce.ProductionAssessment.Domain.Enums;

using FluentValidation;

/// <summary>
/// Request dto validator for lookup search endpoints.
/// </summary>
public class LookupSearchRequestDTOValidator : AbstractValidator<LookupSearchRequestDTO>
{
    /// <summary>
    /// Constructor of <see cref="LookupSearchRequestDTOValidator"/>.
    /// </summary>
    public LookupSearchRequestDTOValidator()
    {
        // Only null is rejected; an empty search term passes.
        RuleFor(x => x.SearchTerm)
            .NotNull();

        // A null value fails NotNull and the child validator is skipped.
        RuleFor(x => x.Pagination)
            .NotNull()
            .SetValidator(new ProductionAssessmentPaginationInfoDTOValidator());

        RuleFor(x => x.Sorting)
            .NotNull()
            .SetValidator(new ProductionAssessmentSortingInfoDTOValidator());
    }
}
