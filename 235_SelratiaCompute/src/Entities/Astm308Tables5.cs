/*
 * Each static property gives one weighting table for an illuminant and observer pair. Its getter
 * passes WeightingTableBuilder.GetOrBuild a key and a lambda. The lambda turns a source spectrum
 * into the builder's input with one of three converters, then calls Table5 with the observer. It
 * runs only when GetOrBuild invokes it. The key comes from nameof, so renaming a property changes
 * its key. At 10 nm, 360 to 780 nm spans (780 − 360) / 10 + 1 = 43 wavelengths.
 */
using static Selratia.Compute.Services.Colorimetry.AstmE2022.TristimulusWeightingFactorsTableFactory;

namespace Selratia.Compute.Entities;

/// <summary>
/// ASTM E308-style table 5 weighting factors (for bandpass-corrected spectra) at 10 nm, 360 to 780 nm.
/// Names follow ASTM E308: E308, the illuminant, 31 (CIE 1931 2°) or 64 (CIE 1964 10°), and the
/// 10 nm interval. Each table is computed on first use (WeightingTableBuilder); D55 and the
/// fluorescent lamps F2, F7 and F11 from their 5 nm spectra. D75 has no spectral data here, so its
/// tables throw NotSupportedException.
/// </summary>
public static class Astm308Tables5
{
    /// <summary>
    /// The suffix keeps these keys apart from Astm308Tables6, which uses the same property names.
    /// E308D653110 is looked up as "E308D653110/5" here and as "E308D653110/6" there. Giving both
    /// classes the same suffix would make their keys identical.
    /// </summary>
    private const string Suffix = "/5";

    /// <summary>
    /// A, C, D50 and D65 all go through From10Nm. The names end in 31 for ObserverType.TwoDegree
    /// and 64 for ObserverType.TenDegree, and each name must stay paired with the matching
    /// argument.
    /// </summary>
    public static Astm308Table5Entry E308A3110 => WeightingTableBuilder.GetOrBuild(nameof(E308A3110) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.A), ObserverType.TwoDegree));
    /// <summary>
    /// Same spectrum as E308A3110, with only the observer changed. It has its own key,
    /// "E308A6410/5", so it is built on its own.
    /// </summary>
    public static Astm308Table5Entry E308A6410 => WeightingTableBuilder.GetOrBuild(nameof(E308A6410) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.A), ObserverType.TenDegree));
    public static Astm308Table5Entry E308C3110 => WeightingTableBuilder.GetOrBuild(nameof(E308C3110) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.C), ObserverType.TwoDegree));
    public static Astm308Table5Entry E308C6410 => WeightingTableBuilder.GetOrBuild(nameof(E308C6410) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.C), ObserverType.TenDegree));
    /// <summary>
    /// D50 uses the 10 nm converter like A and C.
    /// </summary>
    public static Astm308Table5Entry E308D503110 => WeightingTableBuilder.GetOrBuild(nameof(E308D503110) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D50), ObserverType.TwoDegree));
    public static Astm308Table5Entry E308D506410 => WeightingTableBuilder.GetOrBuild(nameof(E308D506410) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D50), ObserverType.TenDegree));
    /// <summary>
    /// D55 switches to From5NmFrom380, unlike the 10 nm illuminants above. A new row should use the
    /// same converter as the other rows that read the same source table.
    /// </summary>
    public static Astm308Table5Entry E308D553110 => WeightingTableBuilder.GetOrBuild(nameof(E308D553110) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.D55), ObserverType.TwoDegree));
    public static Astm308Table5Entry E308D556410 => WeightingTableBuilder.GetOrBuild(nameof(E308D556410) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.D55), ObserverType.TenDegree));
    /// <summary>
    /// D65 again uses From10Nm.
    /// </summary>
    public static Astm308Table5Entry E308D653110 => WeightingTableBuilder.GetOrBuild(nameof(E308D653110) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D65), ObserverType.TwoDegree));
    public static Astm308Table5Entry E308D656410 => WeightingTableBuilder.GetOrBuild(nameof(E308D656410) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From10Nm(StandardIlluminantSpectra.D65), ObserverType.TenDegree));
    /// <summary>
    /// This getter never calls GetOrBuild, so no D75 table is built and every read throws again.
    /// Code that reads each property in turn must expect this exception.
    /// </summary>
    public static Astm308Table5Entry E308D753110 => throw WeightingTableBuilder.NoSpectrum("D75");
    /// <summary>
    /// The 10° D75 table throws in the same way on every read.
    /// </summary>
    public static Astm308Table5Entry E308D756410 => throw WeightingTableBuilder.NoSpectrum("D75");
    /// <summary>
    /// F2, F7 and F11 use From5NmFrom380, the same converter as D55.
    /// </summary>
    public static Astm308Table5Entry E308F23110 => WeightingTableBuilder.GetOrBuild(nameof(E308F23110) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.F2), ObserverType.TwoDegree));
    public static Astm308Table5Entry E308F26410 => WeightingTableBuilder.GetOrBuild(nameof(E308F26410) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.F2), ObserverType.TenDegree));
    /// <summary>
    /// F7, with the 2° observer first and then the 10° observer.
    /// </summary>
    public static Astm308Table5Entry E308F73110 => WeightingTableBuilder.GetOrBuild(nameof(E308F73110) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.F7), ObserverType.TwoDegree));
    public static Astm308Table5Entry E308F76410 => WeightingTableBuilder.GetOrBuild(nameof(E308F76410) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.F7), ObserverType.TenDegree));
    /// <summary>
    /// F11 is the last StandardIlluminantSpectra entry. From here on the rows read LightTables.
    /// </summary>
    public static Astm308Table5Entry E308F113110 => WeightingTableBuilder.GetOrBuild(nameof(E308F113110) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.F11), ObserverType.TwoDegree));
    public static Astm308Table5Entry E308F116410 => WeightingTableBuilder.GetOrBuild(nameof(E308F116410) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From5NmFrom380(StandardIlluminantSpectra.F11), ObserverType.TenDegree));

    /// <summary>
    /// The LED rows read LightTables instead of StandardIlluminantSpectra and convert with
    /// From5NmFrom370. Within this class they are the only rows that use that converter.
    /// Astm308Tables5For20Nm has no LED counterparts to these rows.
    /// </summary>
    public static Astm308Table5Entry E308LEDB13110 => WeightingTableBuilder.GetOrBuild(nameof(E308LEDB13110) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From5NmFrom370(LightTables.LedB1), ObserverType.TwoDegree));
    public static Astm308Table5Entry E308LEDB16410 => WeightingTableBuilder.GetOrBuild(nameof(E308LEDB16410) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From5NmFrom370(LightTables.LedB1), ObserverType.TenDegree));
    /// <summary>
    /// LedB2 follows the same pattern, giving keys "E308LEDB23110/5" and "E308LEDB26410/5".
    /// </summary>
    public static Astm308Table5Entry E308LEDB23110 => WeightingTableBuilder.GetOrBuild(nameof(E308LEDB23110) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From5NmFrom370(LightTables.LedB2), ObserverType.TwoDegree));
    public static Astm308Table5Entry E308LEDB26410 => WeightingTableBuilder.GetOrBuild(nameof(E308LEDB26410) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From5NmFrom370(LightTables.LedB2), ObserverType.TenDegree));
    public static Astm308Table5Entry E308LEDB33110 => WeightingTableBuilder.GetOrBuild(nameof(E308LEDB33110) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From5NmFrom370(LightTables.LedB3), ObserverType.TwoDegree));
    public static Astm308Table5Entry E308LEDB36410 => WeightingTableBuilder.GetOrBuild(nameof(E308LEDB36410) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From5NmFrom370(LightTables.LedB3), ObserverType.TenDegree));
    /// <summary>
    /// LedB4 has the same 2°/10° pair as the other B-series lights.
    /// </summary>
    public static Astm308Table5Entry E308LEDB43110 => WeightingTableBuilder.GetOrBuild(nameof(E308LEDB43110) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From5NmFrom370(LightTables.LedB4), ObserverType.TwoDegree));
    public static Astm308Table5Entry E308LEDB46410 => WeightingTableBuilder.GetOrBuild(nameof(E308LEDB46410) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From5NmFrom370(LightTables.LedB4), ObserverType.TenDegree));
    public static Astm308Table5Entry E308LEDB53110 => WeightingTableBuilder.GetOrBuild(nameof(E308LEDB53110) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From5NmFrom370(LightTables.LedB5), ObserverType.TwoDegree));
    public static Astm308Table5Entry E308LEDB56410 => WeightingTableBuilder.GetOrBuild(nameof(E308LEDB56410) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From5NmFrom370(LightTables.LedB5), ObserverType.TenDegree));
    /// <summary>
    /// LEDBH1 is named after LightTables.LedBh1. Its key, "E308LEDBH13110/5", comes from that name.
    /// </summary>
    public static Astm308Table5Entry E308LEDBH13110 => WeightingTableBuilder.GetOrBuild(nameof(E308LEDBH13110) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From5NmFrom370(LightTables.LedBh1), ObserverType.TwoDegree));
    public static Astm308Table5Entry E308LEDBH16410 => WeightingTableBuilder.GetOrBuild(nameof(E308LEDBH16410) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From5NmFrom370(LightTables.LedBh1), ObserverType.TenDegree));
    /// <summary>
    /// LEDRGB1 uses LedRgb1 with the same 370-based converter.
    /// </summary>
    public static Astm308Table5Entry E308LEDRGB13110 => WeightingTableBuilder.GetOrBuild(nameof(E308LEDRGB13110) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From5NmFrom370(LightTables.LedRgb1), ObserverType.TwoDegree));
    public static Astm308Table5Entry E308LEDRGB16410 => WeightingTableBuilder.GetOrBuild(nameof(E308LEDRGB16410) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From5NmFrom370(LightTables.LedRgb1), ObserverType.TenDegree));
    /// <summary>
    /// LEDV1 and LEDV2 come last, still built with From5NmFrom370.
    /// </summary>
    public static Astm308Table5Entry E308LEDV13110 => WeightingTableBuilder.GetOrBuild(nameof(E308LEDV13110) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From5NmFrom370(LightTables.LedV1), ObserverType.TwoDegree));
    public static Astm308Table5Entry E308LEDV16410 => WeightingTableBuilder.GetOrBuild(nameof(E308LEDV16410) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From5NmFrom370(LightTables.LedV1), ObserverType.TenDegree));
    public static Astm308Table5Entry E308LEDV23110 => WeightingTableBuilder.GetOrBuild(nameof(E308LEDV23110) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From5NmFrom370(LightTables.LedV2), ObserverType.TwoDegree));
    /// <summary>
    /// Last row. A new light needs both a 31 and a 64 property, each with its own nameof-based key.
    /// </summary>
    public static Astm308Table5Entry E308LEDV26410 => WeightingTableBuilder.GetOrBuild(nameof(E308LEDV26410) + Suffix, () => WeightingTableBuilder.Table5(WeightingTableBuilder.From5NmFrom370(LightTables.LedV2), ObserverType.TenDegree));
}
