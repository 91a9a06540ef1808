/*
 * Holds a scale number, with optional lighter, darker and hue-significance flags and a ΔH value.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry;

public class SolvotiaColorScaleResultDto
{
    public SolvotiaColorScaleResultDto(int solvotiaColorScale, bool isLighter, bool isDarker,
        bool isHueDifferenceSignificant, double deltaH)
    {
        SolvotiaColorScale = solvotiaColorScale;
        IsLighter = isLighter;
        IsDarker = isDarker;
        IsHueDifferenceSignificant = isHueDifferenceSignificant;
        DeltaH = deltaH;
    }

    /// <summary>
    /// The scale-only constructor leaves the three flags false and DeltaH at 0, the type defaults,
    /// so readers see those values rather than computed ones.
    /// </summary>
    public SolvotiaColorScaleResultDto(int solvotiaColorScale)
    {
        SolvotiaColorScale = solvotiaColorScale;
    }

    public int SolvotiaColorScale { get; }
    public bool IsLighter { get; }
    public bool IsDarker { get; }
    public bool IsHueDifferenceSignificant { get; }
    public double DeltaH { get; }
}
