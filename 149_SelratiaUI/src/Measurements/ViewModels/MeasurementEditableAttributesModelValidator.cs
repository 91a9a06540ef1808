/*
 * Validation rules for a measurement's editable attributes. A name is required only when the
 * constructor flag says so. A thickness must be present and at least 1e-7 whenever the model
 * reports it must have one. Every property entry must be non-null, and any property whose type is
 * marked mandatory needs a non-empty value.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Tracking;
using Selratia.Domain.Tuples.Measurements;
using Selratia.Localization.Abstractions;
using FluentValidation;

namespace Selratia.Ui.Measurements.ViewModels
{
    public class MeasurementEditableAttributesModelValidator : AbstractValidator<MeasurementEditableAttributesModel>
    {
        public MeasurementEditableAttributesModelValidator(bool isMeasurementNameMandatory)
        {
            RuleFor(measurement => measurement.Name)
                .NotEmpty()
                .WithMessage(LiteralsResx.NameMustBeFilled)
                .When(_ => isMeasurementNameMandatory);

            // Example: with MustHaveThickness true, null and 0 fail while 1e-7 passes; with it
            // false, any value passes.
            RuleFor(measurement => measurement.Thickness)
                .NotNull()
                .GreaterThanOrEqualTo(1e-7)
                .WithMessage(LiteralsResx.ThicknessMustBeFilled)
                .When(measurement => measurement.MustHaveThickness);

            // A null Properties list skips this rule entirely.
            RuleFor(measurement => measurement.Properties)
                .ForEach(x => x.NotNull())
                .WithMessage(LiteralsResx.ThicknessMustBeFilled)
                .When(measurement => measurement.Properties != null);

            // A property with no Type counts as not mandatory, and the message uses an empty label
            // when Type is missing.
            RuleForEach(measurement => measurement.Properties).ChildRules(
                property => property.RuleFor(x => x.PropertyValue)
                        .NotEmpty()
                        .When(x => x.Type?.Mandatory ?? false)
                        .WithMessage(x => string.Format(LiteralsResx.MandatoryProperty0MustBeFilled, x.Type?.DisplayLabel() ?? "")));
        }
    }
}
