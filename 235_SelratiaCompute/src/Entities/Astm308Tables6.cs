/*
 * Holds two sets of table 6 entries. The 10 nm set is built by Table6 under the suffix "/6", and
 * the 20 nm set by Table6For20Nm under "/6/20". Each getter passes GetOrBuild a nameof-based key
 * and a lambda that runs the usual converter and then the table 6 builder. The converters are the
 * same as in the table 5 classes, so a given illuminant gets identical input from table 5 and
 * table 6. Only the builder decides whether bandpass correction is applied.
 */
using static Selratia.Compute.Services.Colorimetry.AstmE2022.TristimulusWeightingFactorsTableFactory;

namespace Selratia.Compute.Entities;

/// <summary>
/// ASTM E308-style table 6 weighting factors (with three-point bandpass correction, for uncorrected spectra) at 10 nm, 360 to 780 nm.
/// Names follow ASTM E308: E308, the illuminant, 31 (CIE 1931 2°) or 64 (CIE 1964 10°), and the
/// 10 nm interval. Each table is computed on first use (WeightingTableBuilder); D55 and the
/// fluorescent lamps F2, F7 and F11 from their 5 nm spectra. D75 has no spectral data here, so its
/// tables throw NotSupportedException.
/// </summary>
public static class Astm308Tables6
{
    /// <summary>
    /// Example: E308A3110 is keyed "E308A3110/6" here and "E308A3110/5" in Astm308Tables5.
    /// </summary>
    private const string Suffix = "/6";
    /// <summary>
    /// Within this class the property names already differ, 10 versus 20. Suffix20 keeps the 20 nm
    /// keys apart from Astm308Tables5For20Nm: "E308A3120/6/20" here, "E308A3120/5/20" there.
    /// </summary>
    private const string Suffix20 = "/6/20";

    /// <summary>
    /// Same From10Nm input as the table 5 A row. Only Table6 in place of Table5 changes the result.
    /// </summary>
    public static Astm308Table6Entry E308A3110 => WeightingTableBuilder.GetOrBuild(nameof(E308A3110) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.A), ObserverType.TwoDegree));
    public static Astm308Table6Entry E308A6410 => WeightingTableBuilder.GetOrBuild(nameof(E308A6410) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.A), ObserverType.TenDegree));
    /// <summary>
    /// C uses the 10 nm converter, one row for each observer.
    /// </summary>
    public static Astm308Table6Entry E308C3110 => WeightingTableBuilder.GetOrBuild(nameof(E308C3110) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.C), ObserverType.TwoDegree));
    public static Astm308Table6Entry E308C6410 => WeightingTableBuilder.GetOrBuild(nameof(E308C6410) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.C), ObserverType.TenDegree));
    /// <summary>
    /// D50 follows the same pattern, keyed "E308D503110/6" and "E308D506410/6".
    /// </summary>
    public static Astm308Table6Entry E308D503110 => WeightingTableBuilder.GetOrBuild(nameof(E308D503110) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D50), ObserverType.TwoDegree));
    public static Astm308Table6Entry E308D506410 => WeightingTableBuilder.GetOrBuild(nameof(E308D506410) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D50), ObserverType.TenDegree));
    /// <summary>
    /// D55 is built from From5NmFrom380, as it is in every table class.
    /// </summary>
    public static Astm308Table6Entry E308D553110 => WeightingTableBuilder.GetOrBuild(nameof(E308D553110) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.D55), ObserverType.TwoDegree));
    public static Astm308Table6Entry E308D556410 => WeightingTableBuilder.GetOrBuild(nameof(E308D556410) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.D55), ObserverType.TenDegree));
    /// <summary>
    /// D65 uses From10Nm, with the 2° row first.
    /// </summary>
    public static Astm308Table6Entry E308D653110 => WeightingTableBuilder.GetOrBuild(nameof(E308D653110) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D65), ObserverType.TwoDegree));
    public static Astm308Table6Entry E308D656410 => WeightingTableBuilder.GetOrBuild(nameof(E308D656410) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D65), ObserverType.TenDegree));
    /// <summary>
    /// D75 throws before any key is formed, so each read throws again.
    /// </summary>
    public static Astm308Table6Entry E308D753110 => throw WeightingTableBuilder.NoSpectrum("D75");
    /// <summary>
    /// The 10° D75 table throws in the same way.
    /// </summary>
    public static Astm308Table6Entry E308D756410 => throw WeightingTableBuilder.NoSpectrum("D75");
    /// <summary>
    /// The fluorescent rows use From5NmFrom380, like D55.
    /// </summary>
    public static Astm308Table6Entry E308F23110 => WeightingTableBuilder.GetOrBuild(nameof(E308F23110) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.F2), ObserverType.TwoDegree));
    public static Astm308Table6Entry E308F26410 => WeightingTableBuilder.GetOrBuild(nameof(E308F26410) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.F2), ObserverType.TenDegree));
    /// <summary>
    /// F7, keyed "E308F73110/6" and "E308F76410/6".
    /// </summary>
    public static Astm308Table6Entry E308F73110 => WeightingTableBuilder.GetOrBuild(nameof(E308F73110) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.F7), ObserverType.TwoDegree));
    public static Astm308Table6Entry E308F76410 => WeightingTableBuilder.GetOrBuild(nameof(E308F76410) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.F7), ObserverType.TenDegree));
    public static Astm308Table6Entry E308F113110 => WeightingTableBuilder.GetOrBuild(nameof(E308F113110) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.F11), ObserverType.TwoDegree));
    /// <summary>
    /// Last 10 nm row. The 20 nm rows below switch both the builder and the suffix, and both have
    /// to change together.
    /// </summary>
    public static Astm308Table6Entry E308F116410 => WeightingTableBuilder.GetOrBuild(nameof(E308F116410) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.F11), ObserverType.TenDegree));

    // 20 nm interval (360 to 780 nm); rows carry the checksum and white point after the weights.
    public static Astm308Table6Entry E308A3120 => WeightingTableBuilder.GetOrBuild(nameof(E308A3120) + Suffix20, () => WeightingTableBuilder.Table6For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.A), ObserverType.TwoDegree));
    /// <summary>
    /// The 20 nm rows use Table6For20Nm with Suffix20. Using Suffix here would give "E308A6420/6",
    /// which still would not collide, but it would break the "/6/20" pattern the other 20 nm keys
    /// follow.
    /// </summary>
    public static Astm308Table6Entry E308A6420 => WeightingTableBuilder.GetOrBuild(nameof(E308A6420) + Suffix20, () => WeightingTableBuilder.Table6For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.A), ObserverType.TenDegree));
    public static Astm308Table6Entry E308C3120 => WeightingTableBuilder.GetOrBuild(nameof(E308C3120) + Suffix20, () => WeightingTableBuilder.Table6For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.C), ObserverType.TwoDegree));
    public static Astm308Table6Entry E308C6420 => WeightingTableBuilder.GetOrBuild(nameof(E308C6420) + Suffix20, () => WeightingTableBuilder.Table6For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.C), ObserverType.TenDegree));
    /// <summary>
    /// D50 at 20 nm, from the same From10Nm output as its 10 nm row.
    /// </summary>
    public static Astm308Table6Entry E308D503120 => WeightingTableBuilder.GetOrBuild(nameof(E308D503120) + Suffix20, () => WeightingTableBuilder.Table6For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D50), ObserverType.TwoDegree));
    public static Astm308Table6Entry E308D506420 => WeightingTableBuilder.GetOrBuild(nameof(E308D506420) + Suffix20, () => WeightingTableBuilder.Table6For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D50), ObserverType.TenDegree));
    /// <summary>
    /// D55 again uses From5NmFrom380.
    /// </summary>
    public static Astm308Table6Entry E308D553120 => WeightingTableBuilder.GetOrBuild(nameof(E308D553120) + Suffix20, () => WeightingTableBuilder.Table6For20Nm(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.D55), ObserverType.TwoDegree));
    public static Astm308Table6Entry E308D556420 => WeightingTableBuilder.GetOrBuild(nameof(E308D556420) + Suffix20, () => WeightingTableBuilder.Table6For20Nm(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.D55), ObserverType.TenDegree));
    /// <summary>
    /// D65 at 20 nm, for both observers.
    /// </summary>
    public static Astm308Table6Entry E308D653120 => WeightingTableBuilder.GetOrBuild(nameof(E308D653120) + Suffix20, () => WeightingTableBuilder.Table6For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D65), ObserverType.TwoDegree));
    public static Astm308Table6Entry E308D656420 => WeightingTableBuilder.GetOrBuild(nameof(E308D656420) + Suffix20, () => WeightingTableBuilder.Table6For20Nm(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D65), ObserverType.TenDegree));
    /// <summary>
    /// The 20 nm D75 tables throw just like the 10 nm ones.
    /// </summary>
    public static Astm308Table6Entry E308D753120 => throw WeightingTableBuilder.NoSpectrum("D75");
    /// <summary>
    /// The 10° 20 nm D75 table also throws on every read.
    /// </summary>
    public static Astm308Table6Entry E308D756420 => throw WeightingTableBuilder.NoSpectrum("D75");
    /// <summary>
    /// F2 with the 5 nm converter, keyed "E308F23120/6/20".
    /// </summary>
    public static Astm308Table6Entry E308F23120 => WeightingTableBuilder.GetOrBuild(nameof(E308F23120) + Suffix20, () => WeightingTableBuilder.Table6For20Nm(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.F2), ObserverType.TwoDegree));
    public static Astm308Table6Entry E308F26420 => WeightingTableBuilder.GetOrBuild(nameof(E308F26420) + Suffix20, () => WeightingTableBuilder.Table6For20Nm(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.F2), ObserverType.TenDegree));
    /// <summary>
    /// F7 follows the same pattern at 20 nm.
    /// </summary>
    public static Astm308Table6Entry E308F73120 => WeightingTableBuilder.GetOrBuild(nameof(E308F73120) + Suffix20, () => WeightingTableBuilder.Table6For20Nm(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.F7), ObserverType.TwoDegree));
    public static Astm308Table6Entry E308F76420 => WeightingTableBuilder.GetOrBuild(nameof(E308F76420) + Suffix20, () => WeightingTableBuilder.Table6For20Nm(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.F7), ObserverType.TenDegree));
    public static Astm308Table6Entry E308F113120 => WeightingTableBuilder.GetOrBuild(nameof(E308F113120) + Suffix20, () => WeightingTableBuilder.Table6For20Nm(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.F11), ObserverType.TwoDegree));
    /// <summary>
    /// Last row: F11 with the 10° observer at 20 nm. There are no LED rows in this class.
    /// </summary>
    public static Astm308Table6Entry E308F116420 => WeightingTableBuilder.GetOrBuild(nameof(E308F116420) + Suffix20, () => WeightingTableBuilder.Table6For20Nm(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.F11), ObserverType.TenDegree));
}
