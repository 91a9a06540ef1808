/*
 * Validates a custom property values request by reusing the lookup search rules, then requiring a
 * property type id and allowing only the property value sort key.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Validators;

using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.CustomProperties;
using Selratia.Produce.ProductionAssessment.Domain.Enums;

using FluentValidation;

/// <summary>
/// Request dto validator for custom properties of <see cref="CustomPropertyValuesRequestDTO"/>.
/// </summary>
public class CustomPropertyValuesRequestDTOValidator : AbstractValidator<CustomPropertyValuesRequestDTO>
{
    /// <summary>
    /// Constructor of <see cref="CustomPropertyValuesRequestDTOValidator"/>.
    /// </summary>
    public CustomPropertyValuesRequestDTOValidator()
    {
        // Include merges those rules, so Sorting must be non-null with a defined key and
        // direction.
        Include(new LookupSearchRequestDTOValidator());

        RuleFor(x => x.PropertyTypeId)
            .NotEmpty()
            .WithErrorCode("invalid_custom_property_no_propertyTypeId");

        // Guards Sorting.Key against a null Sorting, which the included NotNull rule already
        // reports.
        When(x => x.Sorting is not null, () =>
        {
            RuleFor(x => x.Sorting.Key)
                .Equal(ProductionAssessmentSortingKeyEnum.PropertyValue)
                .WithErrorCode("invalid_sorting");
        });
    }
}
