/*
 * Rejects a custom property update that lacks a property type id, reporting
 * invalid_custom_property_no_propertyTypeId.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Validators;

using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.CustomProperties;
using Selratia.Produce.ProductionAssessment.Domain.Enums;

using FluentValidation;

/// <summary>
/// Validator class for <see cref="CustomPropertyUpdDTO"/>.
/// </summary>
public sealed class CustomPropertyUpdDTOValidator : AbstractValidator<CustomPropertyUpdDTO>
{
    /// <summary>
    /// Constructor of <see cref="CustomPropertyUpdDTOValidator"/>.
    /// </summary>
    public CustomPropertyUpdDTOValidator()
    {
        // NotEmpty fails on null, on the type's default value and on empty strings or collections,
        // so an unset id is caught whatever its type.
        RuleFor(x => x.PropertyTypeId)
            .NotEmpty()
            .WithErrorCode("invalid_custom_property_no_propertyTypeId");
    }
}
