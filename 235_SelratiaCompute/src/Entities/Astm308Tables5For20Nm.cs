/*
 * Builds 20 nm table 5 entries the same way as the 10 nm class. Each getter passes GetOrBuild a
 * nameof-based key and a lambda. The lambda feeds the same converter output as the matching 10 nm
 * row into Table5For20Nm instead of Table5. Since the inputs are the same, the move to 20 nm steps
 * happens in Table5For20Nm. That gives (780 − 360) / 20 + 1 = 22 weights per row. There are no LED
 * rows in this class.
 */
using static Selratia.Compute.Services.Colorimetry.AstmE2022.TristimulusWeightingFactorsTableFactory;

namespace Selratia.Compute.Entities;

/// <summary>
/// ASTM E308-style table 5 weighting factors (no bandpass correction, for corrected spectra) at
/// 20 nm, 360 to 780 nm, built by WeightingTableBuilder the ASTM E2022 way like the 10 nm tables
/// of Astm308Tables5. Each row holds the 22 weights followed by the channel's checksum and white
/// point. D75 has no spectral data here, so its tables throw NotSupportedException.
/// </summary>
public static class Astm308Tables5For20Nm
{
    /// <summary>
    /// The suffix separates these keys from the table 6 20 nm keys. E308A3120 is "E308A3120/5/20"
    /// here and "E308A3120/6/20" in Astm308Tables6.
    /// </summary>
    private const string Suffix = "/5/20";

    /// <summary>
    /// A, C, D50 and D65 go through From10Nm, the same converter their 10 nm table 5 rows use.
    /// </summary>
    public static Astm308Table5Entry E308A3120 => WeightingTableBuilder.GetOrBuild(nameof(E308A3120) + Suffix, () => WeightingTableBuilder.Table5For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.A), ObserverType.TwoDegree));
    /// <summary>
    /// The 10° A table uses the same spectrum with ObserverType.TenDegree. Its key is
    /// "E308A6420/5/20".
    /// </summary>
    public static Astm308Table5Entry E308A6420 => WeightingTableBuilder.GetOrBuild(nameof(E308A6420) + Suffix, () => WeightingTableBuilder.Table5For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.A), ObserverType.TenDegree));
    public static Astm308Table5Entry E308C3120 => WeightingTableBuilder.GetOrBuild(nameof(E308C3120) + Suffix, () => WeightingTableBuilder.Table5For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.C), ObserverType.TwoDegree));
    public static Astm308Table5Entry E308C6420 => WeightingTableBuilder.GetOrBuild(nameof(E308C6420) + Suffix, () => WeightingTableBuilder.Table5For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.C), ObserverType.TenDegree));
    /// <summary>
    /// D50 at 20 nm, built from the same 10 nm converter output as E308D503110.
    /// </summary>
    public static Astm308Table5Entry E308D503120 => WeightingTableBuilder.GetOrBuild(nameof(E308D503120) + Suffix, () => WeightingTableBuilder.Table5For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D50), ObserverType.TwoDegree));
    public static Astm308Table5Entry E308D506420 => WeightingTableBuilder.GetOrBuild(nameof(E308D506420) + Suffix, () => WeightingTableBuilder.Table5For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D50), ObserverType.TenDegree));
    /// <summary>
    /// D55 uses From5NmFrom380, just as it does for the 10 nm tables.
    /// </summary>
    public static Astm308Table5Entry E308D553120 => WeightingTableBuilder.GetOrBuild(nameof(E308D553120) + Suffix, () => WeightingTableBuilder.Table5For20Nm(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.D55), ObserverType.TwoDegree));
    public static Astm308Table5Entry E308D556420 => WeightingTableBuilder.GetOrBuild(nameof(E308D556420) + Suffix, () => WeightingTableBuilder.Table5For20Nm(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.D55), ObserverType.TenDegree));
    /// <summary>
    /// D65 at 20 nm, for both observers.
    /// </summary>
    public static Astm308Table5Entry E308D653120 => WeightingTableBuilder.GetOrBuild(nameof(E308D653120) + Suffix, () => WeightingTableBuilder.Table5For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D65), ObserverType.TwoDegree));
    public static Astm308Table5Entry E308D656420 => WeightingTableBuilder.GetOrBuild(nameof(E308D656420) + Suffix, () => WeightingTableBuilder.Table5For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D65), ObserverType.TenDegree));
    /// <summary>
    /// Here too, D75 never reaches GetOrBuild, so every read throws and nothing is built.
    /// </summary>
    public static Astm308Table5Entry E308D753120 => throw WeightingTableBuilder.NoSpectrum("D75");
    public static Astm308Table5Entry E308D756420 => throw WeightingTableBuilder.NoSpectrum("D75");
    /// <summary>
    /// F2, F7 and F11 take From5NmFrom380 like D55.
    /// </summary>
    public static Astm308Table5Entry E308F23120 => WeightingTableBuilder.GetOrBuild(nameof(E308F23120) + Suffix, () => WeightingTableBuilder.Table5For20Nm(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.F2), ObserverType.TwoDegree));
    public static Astm308Table5Entry E308F26420 => WeightingTableBuilder.GetOrBuild(nameof(E308F26420) + Suffix, () => WeightingTableBuilder.Table5For20Nm(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.F2), ObserverType.TenDegree));
    public static Astm308Table5Entry E308F73120 => WeightingTableBuilder.GetOrBuild(nameof(E308F73120) + Suffix, () => WeightingTableBuilder.Table5For20Nm(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.F7), ObserverType.TwoDegree));
    public static Astm308Table5Entry E308F76420 => WeightingTableBuilder.GetOrBuild(nameof(E308F76420) + Suffix, () => WeightingTableBuilder.Table5For20Nm(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.F7), ObserverType.TenDegree));
    public static Astm308Table5Entry E308F113120 => WeightingTableBuilder.GetOrBuild(nameof(E308F113120) + Suffix, () => WeightingTableBuilder.Table5For20Nm(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.F11), ObserverType.TwoDegree));
    /// <summary>
    /// Last row: F11 with the 10° observer, key "E308F116420/5/20".
    /// </summary>
    public static Astm308Table5Entry E308F116420 => WeightingTableBuilder.GetOrBuild(nameof(E308F116420) + Suffix, () => WeightingTableBuilder.Table5For20Nm(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.F11), ObserverType.TenDegree));
}
