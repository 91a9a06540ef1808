/*
 * A tolerance definition: the attribute it applies to, two illuminant/observer settings, a
 * spectrum evaluation mode and indexed limits.
 */
using Selratia.Produce.ProductionAssessment.Abstractions.Enum;

namespace Selratia.Produce.ProductionAssessment.Abstractions.Dto;

public class ToleranceDto
{
    // Hardcoded because we do not know better.
    private static readonly Guid deltaEAttributeOidForBackwardsCompatibility =
        Guid.Parse("8C8F21E5-DAD2-4223-ABE7-61E1BFBCCA26");

    /// <summary>
    /// Fills every property: the static attribute id, an empty limits array rather than null,
    /// D65Ten for both illuminant/observer slots, and Default evaluation. Code that creates one
    /// with new ToleranceDto() and sets only some properties keeps these values for the rest.
    /// </summary>
    public ToleranceDto() : this(
        deltaEAttributeOidForBackwardsCompatibility,
        Array.Empty<ToleranceLimitDto>(),
        IlluminantObserverType.D65Ten,
        IlluminantObserverType.D65Ten,
        SpectrumEvaluationType.Default)
    { }

    /// <summary>
    /// Stores the arguments as given; the limits array is assigned, not copied, so later changes to
    /// the caller's array show up here.
    /// </summary>
    public ToleranceDto(
        Guid toleranceAttributeOid,
        ToleranceLimitDto[] limits,
        IlluminantObserverType illuminantObserver1,
        IlluminantObserverType illuminantObserver2,
        SpectrumEvaluationType spectrumEvaluation)
    {
        Limits = limits;
        IlluminantObserver1 = illuminantObserver1;
        IlluminantObserver2 = illuminantObserver2;
        SpectrumEvaluation = spectrumEvaluation;
        ToleranceAttributeOid = toleranceAttributeOid;
    }

    public Guid ToleranceAttributeOid { get; set; }
    public IlluminantObserverType IlluminantObserver1 { get; set; }
    public IlluminantObserverType IlluminantObserver2 { get; set; }
    public SpectrumEvaluationType SpectrumEvaluation { get; set; }
    public ToleranceLimitDto[] Limits { get; set; }
}
