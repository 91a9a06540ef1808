/*
 * Requires page and page size to be at least one, reporting both under invalid_pagination with a
 * message naming the field and its value.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Validators;

using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;

using FluentValidation;

/// <summary>
/// Validator class for <see cref="ProductionAssessmentPaginationInfoDTO"/>.
/// </summary>
public class ProductionAssessmentPaginationInfoDTOValidator : AbstractValidator<ProductionAssessmentPaginationInfoDTO>
{
    /// <summary>
    /// Constructor of <see cref="ProductionAssessmentPaginationInfoDTOValidator"/>.
    /// </summary>
    public ProductionAssessmentPaginationInfoDTOValidator()
    {
        // No upper bound is set; for example Size 0 fails with message "Size: 0", while Size 5000
        // passes.
        RuleFor(x => x.Size)
            .GreaterThanOrEqualTo(1)
            .WithMessage(x => $"Size: {x.Size}")
            .WithErrorCode("invalid_pagination");

        RuleFor(x => x.Page)
            .GreaterThanOrEqualTo(1)
            .WithMessage(x => $"Page: {x.Page}")
            .WithErrorCode("invalid_pagination");
    }
}
