/*
 * Requires the sort key and direction to be defined enum members, reporting either failure as
 * invalid_sorting with the offending value in the message.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Validators;

using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;

using FluentValidation;

/// <summary>
/// Validator class for <see cref="ProductionAssessmentSortingInfoDTO"/>.
/// </summary>
public class ProductionAssessmentSortingInfoDTOValidator : AbstractValidator<ProductionAssessmentSortingInfoDTO>
{
    /// <summary>
    /// Constructor of <see cref="ProductionAssessmentSortingInfoDTOValidator"/>.
    /// </summary>
    public ProductionAssessmentSortingInfoDTOValidator()
    {
        // An integer cast to the enum that matches no declared member fails here, as does an
        // undefined direction below.
        RuleFor(x => x.Key)
            .IsInEnum()
            .WithMessage(x => $"Sort key: {x.Key}")
            .WithErrorCode("invalid_sorting");

        RuleFor(x => x.Direction)
            .IsInEnum()
            .WithMessage(x => $"Sort direction: {x.Direction}")
            .WithErrorCode("invalid_sorting");
    }
}
