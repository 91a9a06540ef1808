/*
 * Translates between spectrometer geometry types, the production assessment spectrum evaluation
 * enum, specular types and the compute attribute evaluation kind. It also picks the matching
 * over-white spectrum from assessment spectral data. All conversions are stateless switches that
 * throw on any value they do not list. ToSpecularType and MapToSpecularType return the same result
 * for every input.
 */
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Produce.ProductionAssessment.Client.Mappers;

public static class SpectrumEvaluationMapper
{
    /// <summary>
    /// Only D8Sci and D8Sce have a counterpart. WildCard fails with InvalidOperationException and
    /// any other geometry fails with ArgumentOutOfRangeException, so Default is never produced
    /// here.
    /// </summary>
    public static SpectrumEvaluationTypeEnum ToProductionAssessmentSpectrumEvaluationTypeEnum(this GeometryTypeEnum geometryTypeEnum)
    {
        return geometryTypeEnum switch
        {
            // this version's members (the arms that stood here named another version's)
            GeometryTypeEnum.D8Sci => SpectrumEvaluationTypeEnum.D8Sci,
            GeometryTypeEnum.D8Sce => SpectrumEvaluationTypeEnum.D8Sce,
            GeometryTypeEnum.WildCard => throw new InvalidOperationException("Spectrum Evaluation Type not supported here"),
            _ => throw new ArgumentOutOfRangeException(nameof(geometryTypeEnum), geometryTypeEnum, null)
        };
    }

    public static IReadOnlyCollection<double>? GetSpectrumOverWhiteFor(this IAssessmentSpectralDataOverWhite spectralData,
        SpectrumEvaluationTypeEnum spectrumEvaluation)
    {
        // Only a wildcard condition combined with D8Sce selects the second spectrum. For example,
        // WildCard with D8Sce reads index 1, while WildCard with D8Sci, or any non-wildcard
        // condition, reads index 0.
        var isSpectrumOverWhiteSpex = spectralData.ConditionOverWhite.GeometryType == GeometryTypeEnum.WildCard && spectrumEvaluation == SpectrumEvaluationTypeEnum.D8Sce;
        var spectrumOverWhite = spectralData.SpectraOverWhite.ElementAtOrDefault(isSpectrumOverWhiteSpex ? 1 : 0);
        // A missing index, such as index 1 on a one-element list, returns null, and so does an
        // empty spectrum; an empty collection is never returned.
        return spectrumOverWhite is not null && spectrumOverWhite.Count > 0 ? spectrumOverWhite : null;
    }
    
    public static SpecularType ToSpecularType(this SpectrumEvaluationTypeEnum spectrumEvaluationTypeEnum)
    {
        return spectrumEvaluationTypeEnum switch
        {
            SpectrumEvaluationTypeEnum.Default => SpecularType.Wildcard,
            SpectrumEvaluationTypeEnum.D8Sci => SpecularType.SPIN,
            SpectrumEvaluationTypeEnum.D8Sce => SpecularType.SPEX,
            _ => throw new ArgumentOutOfRangeException(nameof(spectrumEvaluationTypeEnum), spectrumEvaluationTypeEnum, null)
        };
    }

    public static SpectrumEvaluationKind Map(SpectrumEvaluationTypeEnum spectrumEvaluationType)
    {
        return spectrumEvaluationType switch
        {
            SpectrumEvaluationTypeEnum.Default => SpectrumEvaluationKind.Default,
            SpectrumEvaluationTypeEnum.D8Sci => SpectrumEvaluationKind.D8Sci,
            SpectrumEvaluationTypeEnum.D8Sce => SpectrumEvaluationKind.D8Sce,
            _ => throw new ArgumentOutOfRangeException(nameof(spectrumEvaluationType), spectrumEvaluationType, null)
        };
    }
    
    /// <summary>
    /// Non-extension form of ToSpecularType with the same three arms, so callers can use either.
    /// </summary>
    public static SpecularType MapToSpecularType(SpectrumEvaluationTypeEnum spectrumEvaluationType)
    {
        return spectrumEvaluationType switch
        {
            SpectrumEvaluationTypeEnum.Default => SpecularType.Wildcard,
            SpectrumEvaluationTypeEnum.D8Sci => SpecularType.SPIN,
            SpectrumEvaluationTypeEnum.D8Sce => SpecularType.SPEX,
            _ => throw new ArgumentOutOfRangeException(nameof(spectrumEvaluationType), spectrumEvaluationType, null)
        };
    }
}
