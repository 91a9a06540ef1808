using static Selratia.Compute.Services.Colorimetry.AstmE2022.TristimulusWeightingFactorsTableFactory;

namespace Selratia.Compute.Entities;

/// <summary>
/// ASTM E308-style table 6 weighting factors (with three-point bandpass correction, for uncorrected spectra) at 10 nm, 360 to 780 nm.
/// Names follow ASTM E308: E308, the illuminant, 31 (CIE 1931 2°) or 64 (CIE 1964 10°), and the
/// 10 nm interval. Each table is computed on first use (WeightingTableBuilder). D55 and D75 have no
/// spectral data here, and the fluorescent lamps F2, F7 and F11 cannot be built from 10 nm data
/// (their narrow emission lines fall between the samples), so those tables throw
/// NotSupportedException.
/// </summary>
public static class Astm308Tables6
{
    private const string Suffix = "/6";
    private const string Suffix20 = "/6/20";

    public static Astm308Table6Entry E308A3110 => WeightingTableBuilder.GetOrBuild(nameof(E308A3110) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.A), ObserverType.TwoDegree));
    public static Astm308Table6Entry E308A6410 => WeightingTableBuilder.GetOrBuild(nameof(E308A6410) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.A), ObserverType.TenDegree));
    public static Astm308Table6Entry E308C3110 => WeightingTableBuilder.GetOrBuild(nameof(E308C3110) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.C), ObserverType.TwoDegree));
    public static Astm308Table6Entry E308C6410 => WeightingTableBuilder.GetOrBuild(nameof(E308C6410) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.C), ObserverType.TenDegree));
    public static Astm308Table6Entry E308D503110 => WeightingTableBuilder.GetOrBuild(nameof(E308D503110) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D50), ObserverType.TwoDegree));
    public static Astm308Table6Entry E308D506410 => WeightingTableBuilder.GetOrBuild(nameof(E308D506410) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D50), ObserverType.TenDegree));
    public static Astm308Table6Entry E308D553110 => throw WeightingTableBuilder.NoSpectrum("D55");
    public static Astm308Table6Entry E308D556410 => throw WeightingTableBuilder.NoSpectrum("D55");
    public static Astm308Table6Entry E308D653110 => WeightingTableBuilder.GetOrBuild(nameof(E308D653110) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D65), ObserverType.TwoDegree));
    public static Astm308Table6Entry E308D656410 => WeightingTableBuilder.GetOrBuild(nameof(E308D656410) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D65), ObserverType.TenDegree));
    public static Astm308Table6Entry E308D753110 => throw WeightingTableBuilder.NoSpectrum("D75");
    public static Astm308Table6Entry E308D756410 => throw WeightingTableBuilder.NoSpectrum("D75");
    public static Astm308Table6Entry E308F23110 => throw WeightingTableBuilder.NoSpectrum("F2");
    public static Astm308Table6Entry E308F26410 => throw WeightingTableBuilder.NoSpectrum("F2");
    public static Astm308Table6Entry E308F73110 => throw WeightingTableBuilder.NoSpectrum("F7");
    public static Astm308Table6Entry E308F76410 => throw WeightingTableBuilder.NoSpectrum("F7");
    public static Astm308Table6Entry E308F113110 => throw WeightingTableBuilder.NoSpectrum("F11");
    public static Astm308Table6Entry E308F116410 => throw WeightingTableBuilder.NoSpectrum("F11");

    // 20 nm interval (360 to 780 nm); rows carry the checksum and white point after the weights.
    public static Astm308Table6Entry E308A3120 => WeightingTableBuilder.GetOrBuild(nameof(E308A3120) + Suffix20, () => WeightingTableBuilder.Table6For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.A), ObserverType.TwoDegree));
    public static Astm308Table6Entry E308A6420 => WeightingTableBuilder.GetOrBuild(nameof(E308A6420) + Suffix20, () => WeightingTableBuilder.Table6For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.A), ObserverType.TenDegree));
    public static Astm308Table6Entry E308C3120 => WeightingTableBuilder.GetOrBuild(nameof(E308C3120) + Suffix20, () => WeightingTableBuilder.Table6For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.C), ObserverType.TwoDegree));
    public static Astm308Table6Entry E308C6420 => WeightingTableBuilder.GetOrBuild(nameof(E308C6420) + Suffix20, () => WeightingTableBuilder.Table6For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.C), ObserverType.TenDegree));
    public static Astm308Table6Entry E308D503120 => WeightingTableBuilder.GetOrBuild(nameof(E308D503120) + Suffix20, () => WeightingTableBuilder.Table6For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D50), ObserverType.TwoDegree));
    public static Astm308Table6Entry E308D506420 => WeightingTableBuilder.GetOrBuild(nameof(E308D506420) + Suffix20, () => WeightingTableBuilder.Table6For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D50), ObserverType.TenDegree));
    public static Astm308Table6Entry E308D553120 => throw WeightingTableBuilder.NoSpectrum("D55");
    public static Astm308Table6Entry E308D556420 => throw WeightingTableBuilder.NoSpectrum("D55");
    public static Astm308Table6Entry E308D653120 => WeightingTableBuilder.GetOrBuild(nameof(E308D653120) + Suffix20, () => WeightingTableBuilder.Table6For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D65), ObserverType.TwoDegree));
    public static Astm308Table6Entry E308D656420 => WeightingTableBuilder.GetOrBuild(nameof(E308D656420) + Suffix20, () => WeightingTableBuilder.Table6For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D65), ObserverType.TenDegree));
    public static Astm308Table6Entry E308D753120 => throw WeightingTableBuilder.NoSpectrum("D75");
    public static Astm308Table6Entry E308D756420 => throw WeightingTableBuilder.NoSpectrum("D75");
    public static Astm308Table6Entry E308F23120 => throw WeightingTableBuilder.NoSpectrum("F2");
    public static Astm308Table6Entry E308F26420 => throw WeightingTableBuilder.NoSpectrum("F2");
    public static Astm308Table6Entry E308F73120 => throw WeightingTableBuilder.NoSpectrum("F7");
    public static Astm308Table6Entry E308F76420 => throw WeightingTableBuilder.NoSpectrum("F7");
    public static Astm308Table6Entry E308F113120 => throw WeightingTableBuilder.NoSpectrum("F11");
    public static Astm308Table6Entry E308F116420 => throw WeightingTableBuilder.NoSpectrum("F11");
}
