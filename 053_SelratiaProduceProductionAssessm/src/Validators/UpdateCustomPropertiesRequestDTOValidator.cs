/*
 * Checks an update request for custom properties by applying the inherited base rules, requiring a
 * non-empty property collection and validating each property with its own validator.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Validators;

using FluentValidation;
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.CustomProperties;

/// <summary>
/// Validator for <see cref="UpdateCustomPropertiesRequestDTO"/>.
/// </summary>
public sealed class UpdateCustomPropertiesRequestDTOValidator
    : AssessmentJobIdentifierValidator<UpdateCustomPropertiesRequestDTO>
{
    public UpdateCustomPropertiesRequestDTOValidator()
    {
        ConfigureBaseValidationRules();

        // NotEmpty fails both for a null collection and for one with zero items, reporting the
        // error code below.
        RuleFor(m => m.CustomProperties)
            .NotEmpty()
            .WithErrorCode("missing_custom_properties");

        // Each element is validated separately, and failures are reported per item index.
        RuleForEach(m => m.CustomProperties)
            .SetValidator(new CustomPropertyUpdDTOValidator());
    }
}
