using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Attributes.AttributeImplementation.Differences.Assessment;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Computation.Colorimetry.Implementations;

/// <summary>
/// Colour assessments for the domain interface: the compute layer's calculator judges the
/// difference and the domain's literals describe it.
/// </summary>
public class ColorAssessmentCalculator : IColorAssessmentCalculator
{
    private readonly Compute.Services.Colorimetry.ColorAssessmentCalculator calculator = new();

    public string LAssessment(IDeltaELabCHResult colorDiff) => calculator.LAssessment(colorDiff.ToCompute()).ToLiteral();

    public string AAssessment(IDeltaELabCHResult colorDiff) => calculator.AAssessment(colorDiff.ToCompute()).ToLiteral();

    public string BAssessment(IDeltaELabCHResult colorDiff) => calculator.BAssessment(colorDiff.ToCompute()).ToLiteral();

    public string CAssessment(IDeltaELabCHResult colorDiff) => calculator.CAssessment(colorDiff.ToCompute()).ToLiteral();

    /// <summary>
    /// Only the hue angle of the standard is used, which does not depend on the illuminant and
    /// observer the coordinate is labelled with.
    /// </summary>
    public string HAssessment(IDeltaELabCHResult colorDiff, IColorCoordLabCh standardCoord, bool shortString)
    {
        var compute = colorDiff.ToCompute();
        return calculator.HAssessment(compute, standardCoord.ToLabChDto(IlluminantObserver.D65Two)).ToLiteral(compute.DeltaH, shortString);
    }
}
