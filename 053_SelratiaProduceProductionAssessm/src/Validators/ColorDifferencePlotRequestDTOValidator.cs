namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Validators;

using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.ColorDifferencePlot;
using Selratia.Produce.ProductionAssessment.Domain.Enums;

using FluentValidation;

/// <summary>
/// Request dto validator for color difference plot endpoints.
/// </summary>
public sealed class ColorDifferencePlotRequestDTOValidator : AbstractValidator<ColorDifferencePlotRequestDTO>
{
    /// <summary>
    /// Constructor of <see cref="ColorDifferencePlotRequestDTOValidator"/>.
    /// </summary>
    public ColorDifferencePlotRequestDTOValidator()
    {
        // NotNull keeps the nested identifier validator from running on nothing; without it a null
        // identifier would pass silently.
        RuleFor(x => x.Identifier)
            .NotNull()
            .SetValidator(new AssessmentIdentifierDTOValidator());
    }
}
