namespace Selratia.Computation.Colorimetry;

/// <summary>
/// Numbers of values of the spectrum formats that have ASTM E308 weighting tables:
/// 16 (400 to 700 nm at 20 nm), 31 (400 to 700 nm at 10 nm) and 36 (380 to 730 nm at 10 nm).
/// </summary>
public static class ColorimetricComputeConstants
{
    public const int SpectrumFormat16 = 16;
    public const int SpectrumFormat31 = 31;
    public const int SpectrumFormat36 = 36;
}
