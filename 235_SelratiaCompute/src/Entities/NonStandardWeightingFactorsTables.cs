/*
 * Exposes correction-free weighting tables for sodium, UL30 and UV-cut D65 as static properties
 * that are built on demand. Each getter passes WeightingTableBuilder.GetOrBuild a key made of its
 * own name plus Suffix. It also passes a lambda that runs a LightTables spectrum through
 * From5NmFrom370 and builds a NonStandardTable5Entry for the 2° or 10° observer.
 */
using static Selratia.Compute.Services.Colorimetry.AstmE2022.TristimulusWeightingFactorsTableFactory;

namespace Selratia.Compute.Entities;

/// <summary>
/// Weighting tables without bandpass correction (for corrected spectra), 10 nm from 360 to 780 nm,
/// of sodium, UL30 and UV-cut D65, named like the ASTM tables (31 = 2°, 64 = 10°, 10 nm). Computed
/// on first use from the spectra in LightTables.
/// </summary>
public static class NonStandardWeightingFactorsTables
{
    /// <summary>
    /// Separates these keys from the "/NonStandard6" keys of NonStandardTable6Data, which builds
    /// from the same three spectra. The two sets stay apart even if a property name ever appears in
    /// both classes.
    /// </summary>
    private const string Suffix = "/NonStandard5";

    /// <summary>
    /// The key works out to "Na3110/NonStandard5". When adding an entry, keep the digits in the
    /// name consistent with the ObserverType passed, because no code here checks that pairing.
    /// </summary>
    public static NonStandardTable5Entry Na3110 => WeightingTableBuilder.GetOrBuild(nameof(Na3110) + Suffix, () => WeightingTableBuilder.NonStandardTable5(WeightingTableBuilder.From5NmFrom370(LightTables.LiNa), ObserverType.TwoDegree));
    public static NonStandardTable5Entry Na6410 => WeightingTableBuilder.GetOrBuild(nameof(Na6410) + Suffix, () => WeightingTableBuilder.NonStandardTable5(WeightingTableBuilder.From5NmFrom370(LightTables.LiNa), ObserverType.TenDegree));
    public static NonStandardTable5Entry Ul303110 => WeightingTableBuilder.GetOrBuild(nameof(Ul303110) + Suffix, () => WeightingTableBuilder.NonStandardTable5(WeightingTableBuilder.From5NmFrom370(LightTables.LiUl30), ObserverType.TwoDegree));
    public static NonStandardTable5Entry Ul306410 => WeightingTableBuilder.GetOrBuild(nameof(Ul306410) + Suffix, () => WeightingTableBuilder.NonStandardTable5(WeightingTableBuilder.From5NmFrom370(LightTables.LiUl30), ObserverType.TenDegree));
    public static NonStandardTable5Entry D65UvCut3110 => WeightingTableBuilder.GetOrBuild(nameof(D65UvCut3110) + Suffix, () => WeightingTableBuilder.NonStandardTable5(WeightingTableBuilder.From5NmFrom370(LightTables.LiD65UvCut), ObserverType.TwoDegree));
    public static NonStandardTable5Entry D65UvCut6410 => WeightingTableBuilder.GetOrBuild(nameof(D65UvCut6410) + Suffix, () => WeightingTableBuilder.NonStandardTable5(WeightingTableBuilder.From5NmFrom370(LightTables.LiD65UvCut), ObserverType.TenDegree));
}
