using static Selratia.Compute.Services.Colorimetry.AstmE2022.TristimulusWeightingFactorsTableFactory;

namespace Selratia.Compute.Entities;

/// <summary>
/// ASTM E308-style table 5 weighting factors (no bandpass correction, for corrected spectra) at
/// 20 nm, 360 to 780 nm, built by WeightingTableBuilder the ASTM E2022 way like the 10 nm tables
/// of Astm308Tables5. Each row holds the 22 weights followed by the channel's checksum and white
/// point. D55 and D75 have no spectral data here, and the fluorescent lamps F2, F7 and F11 cannot
/// be built from 10 nm data, so those tables throw NotSupportedException.
/// </summary>
public static class Astm308Tables5For20Nm
{
    private const string Suffix = "/5/20";

    public static Astm308Table5Entry E308A3120 => WeightingTableBuilder.GetOrBuild(nameof(E308A3120) + Suffix, () => WeightingTableBuilder.Table5For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.A), ObserverType.TwoDegree));
    public static Astm308Table5Entry E308A6420 => WeightingTableBuilder.GetOrBuild(nameof(E308A6420) + Suffix, () => WeightingTableBuilder.Table5For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.A), ObserverType.TenDegree));
    public static Astm308Table5Entry E308C3120 => WeightingTableBuilder.GetOrBuild(nameof(E308C3120) + Suffix, () => WeightingTableBuilder.Table5For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.C), ObserverType.TwoDegree));
    public static Astm308Table5Entry E308C6420 => WeightingTableBuilder.GetOrBuild(nameof(E308C6420) + Suffix, () => WeightingTableBuilder.Table5For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.C), ObserverType.TenDegree));
    public static Astm308Table5Entry E308D503120 => WeightingTableBuilder.GetOrBuild(nameof(E308D503120) + Suffix, () => WeightingTableBuilder.Table5For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D50), ObserverType.TwoDegree));
    public static Astm308Table5Entry E308D506420 => WeightingTableBuilder.GetOrBuild(nameof(E308D506420) + Suffix, () => WeightingTableBuilder.Table5For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D50), ObserverType.TenDegree));
    public static Astm308Table5Entry E308D553120 => throw WeightingTableBuilder.NoSpectrum("D55");
    public static Astm308Table5Entry E308D556420 => throw WeightingTableBuilder.NoSpectrum("D55");
    public static Astm308Table5Entry E308D653120 => WeightingTableBuilder.GetOrBuild(nameof(E308D653120) + Suffix, () => WeightingTableBuilder.Table5For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D65), ObserverType.TwoDegree));
    public static Astm308Table5Entry E308D656420 => WeightingTableBuilder.GetOrBuild(nameof(E308D656420) + Suffix, () => WeightingTableBuilder.Table5For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D65), ObserverType.TenDegree));
    public static Astm308Table5Entry E308D753120 => throw WeightingTableBuilder.NoSpectrum("D75");
    public static Astm308Table5Entry E308D756420 => throw WeightingTableBuilder.NoSpectrum("D75");
    public static Astm308Table5Entry E308F23120 => throw WeightingTableBuilder.NoSpectrum("F2");
    public static Astm308Table5Entry E308F26420 => throw WeightingTableBuilder.NoSpectrum("F2");
    public static Astm308Table5Entry E308F73120 => throw WeightingTableBuilder.NoSpectrum("F7");
    public static Astm308Table5Entry E308F76420 => throw WeightingTableBuilder.NoSpectrum("F7");
    public static Astm308Table5Entry E308F113120 => throw WeightingTableBuilder.NoSpectrum("F11");
    public static Astm308Table5Entry E308F116420 => throw WeightingTableBuilder.NoSpectrum("F11");
}
