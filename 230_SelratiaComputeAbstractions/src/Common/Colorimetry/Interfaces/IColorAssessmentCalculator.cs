using Selratia.Compute.Abstractions.Enums.Assessment;

namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

/// <summary>
/// Each assessment turns one component of the difference into a qualitative rating.
/// </summary>
public interface IColorAssessmentCalculator
{
    /// <summary>
    /// ISO 3664:2020 and ISO 12647-4:2024 
    /// Subjective assessment of ΔL in terms of lightness shifts.
    /// </summary>
    ColorLAssessmentDto LAssessment(DeltaELabCHResultDto colorDiff);


    /// <summary>
    /// ISO 3664:2020 and ISO 12647-4:2024 Subjective assessment of Δa in terms of redness-greenness (a*-shifts).
    /// </summary>
    ColorAAssessmentDto AAssessment(DeltaELabCHResultDto colorDiff);

    /// <summary>
    /// ISO 3664:2020 and ISO 12647-4:2024 Subjective assessment of Δb in terms of yellowness-blueness (b*-shifts)
    /// </summary>
    ColorBAssessmentDto BAssessment(DeltaELabCHResultDto colorDiff);

    /// <summary>
    /// ISO 3664:2020 and ISO 12647-4:2024 Subjective assessment of ΔC in terms of chroma shifts
    /// </summary>
    ColorCAssessmentDto CAssessment(DeltaELabCHResultDto colorDiff);

    /// <summary>
    /// ISO 3664:2020 and ISO 12647-4:2024
    /// </summary>
    ColorHAssessmentDto HAssessment(DeltaELabCHResultDto colorDiff, IHasLabCh standardCoord);
}
