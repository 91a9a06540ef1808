namespace Selratia.Compute.Abstractions.Common.Colorimetry;

/// <summary>
/// Holds only the scale value; nothing here checks the 1 to 26 range.
/// </summary>
public class AlphaColorScaleResultDto(int alphaColorScale)
{
    /// <summary>
    /// Alpha color scale value 1-26
    /// </summary>
    public int AlphaColorScale { get; } = alphaColorScale;
}
