using FluentValidation;

namespace Selratia.Compute.Abstractions.Common.Colorimetry;

/// <summary>
/// Internal, so it is run only from inside this assembly.
/// </summary>
internal class SpectrumDtoValidator : AbstractValidator<SpectrumDto>
{
    public SpectrumDtoValidator()
    {
        // Stop cascade skips the length check when the array is null, as in OpticalDataDtoValidator.
        // 43 samples cover 360 to 780 nm in 10 nm steps: (780 − 360) / 10 + 1 = 43.
        RuleFor(spectrum => spectrum.SpectralData).Cascade(CascadeMode.Stop)
            .NotNull()
            .Must(spectralData => spectralData.Length == 43)
            .WithMessage("Spectrum must have exactly 43 values (360...780nm) format according ASTM E308");
        // Zero passes this rule even though the message says "positive".
        RuleForEach(spectrum => spectrum.SpectralData)
            .GreaterThanOrEqualTo(0.0)
            .WithMessage("Spectral value must be positive.");
        // The upper bound of 200 is inclusive.
        RuleForEach(spectrum => spectrum.SpectralData)
            .LessThanOrEqualTo(200.0)
            .WithMessage("Spectral value must be less than 200.0");
        RuleFor(spectrum => spectrum.MeasurementConditions)
            .NotNull();
    }
}
