/*
 * Exposes correction-weighted tables as static properties that are built on demand. Each getter
 * makes a key from its own property name plus Suffix. It passes that key to
 * WeightingTableBuilder.GetOrBuild together with a lambda, which runs a LightTables spectrum
 * through From5NmFrom370 and then into a table builder for the 2° or 10° observer. The LED
 * properties go through Table6 and return Astm308Table6Entry. Sodium, UL30 and UV-cut D65 go
 * through NonStandardTable6 and return NonStandardTable6Entry. The class keeps no state of its
 * own, so any reuse between reads depends on GetOrBuild.
 */
using static Selratia.Compute.Services.Colorimetry.AstmE2022.TristimulusWeightingFactorsTableFactory;

namespace Selratia.Compute.Entities;

/// <summary>
/// Weighting tables with three-point bandpass correction (for uncorrected spectra), 10 nm from 360
/// to 780 nm, of the illuminants that have no such ASTM table: the LED series in the ASTM entry
/// layout, and sodium, UL30 and UV-cut D65 in the non-standard layout. Computed on first use from
/// the spectra in LightTables. The horizon light has no spectral data here, so its tables throw
/// NotSupportedException.
/// </summary>
public static class NonStandardTable6Data
{
    /// <summary>
    /// Every key here ends in this suffix. That keeps these keys apart from the "/NonStandard5"
    /// keys of NonStandardWeightingFactorsTables, which builds other tables from the same LiNa,
    /// LiUl30 and LiD65UvCut spectra. Changing the value gives every entry in this class a new key.
    /// </summary>
    private const string Suffix = "/NonStandard6";

    /// <summary>
    /// The key works out to "LedB1Two/NonStandard6". Because nameof tracks the property name,
    /// renaming a property changes its key. Each property pairs one spectrum with one observer, so
    /// a copied line must update the name, the spectrum and the ObserverType together. Otherwise a
    /// key would describe a table built from different inputs.
    /// </summary>
    public static Astm308Table6Entry LedB1Two => WeightingTableBuilder.GetOrBuild(nameof(LedB1Two) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From5NmFrom370(LightTables.LedB1), ObserverType.TwoDegree));
    /// <summary>
    /// Same spectrum as LedB1Two but built with ObserverType.TenDegree. The key differs only by Ten
    /// in place of Two, so the two observers never share a cached table.
    /// </summary>
    public static Astm308Table6Entry LedB1Ten => WeightingTableBuilder.GetOrBuild(nameof(LedB1Ten) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From5NmFrom370(LightTables.LedB1), ObserverType.TenDegree));
    public static Astm308Table6Entry LedB2Two => WeightingTableBuilder.GetOrBuild(nameof(LedB2Two) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From5NmFrom370(LightTables.LedB2), ObserverType.TwoDegree));
    public static Astm308Table6Entry LedB2Ten => WeightingTableBuilder.GetOrBuild(nameof(LedB2Ten) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From5NmFrom370(LightTables.LedB2), ObserverType.TenDegree));
    public static Astm308Table6Entry LedB3Two => WeightingTableBuilder.GetOrBuild(nameof(LedB3Two) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From5NmFrom370(LightTables.LedB3), ObserverType.TwoDegree));
    public static Astm308Table6Entry LedB3Ten => WeightingTableBuilder.GetOrBuild(nameof(LedB3Ten) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From5NmFrom370(LightTables.LedB3), ObserverType.TenDegree));
    public static Astm308Table6Entry LedB4Two => WeightingTableBuilder.GetOrBuild(nameof(LedB4Two) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From5NmFrom370(LightTables.LedB4), ObserverType.TwoDegree));
    public static Astm308Table6Entry LedB4Ten => WeightingTableBuilder.GetOrBuild(nameof(LedB4Ten) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From5NmFrom370(LightTables.LedB4), ObserverType.TenDegree));
    public static Astm308Table6Entry LedB5Two => WeightingTableBuilder.GetOrBuild(nameof(LedB5Two) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From5NmFrom370(LightTables.LedB5), ObserverType.TwoDegree));
    public static Astm308Table6Entry LedB5Ten => WeightingTableBuilder.GetOrBuild(nameof(LedB5Ten) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From5NmFrom370(LightTables.LedB5), ObserverType.TenDegree));
    public static Astm308Table6Entry LedBh1Two => WeightingTableBuilder.GetOrBuild(nameof(LedBh1Two) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From5NmFrom370(LightTables.LedBh1), ObserverType.TwoDegree));
    public static Astm308Table6Entry LedBh1Ten => WeightingTableBuilder.GetOrBuild(nameof(LedBh1Ten) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From5NmFrom370(LightTables.LedBh1), ObserverType.TenDegree));
    /// <summary>
    /// LedRgb1 follows the same builder path as the B-series entries. Only the LightTables spectrum
    /// and the key change, so the result has the same Astm308Table6Entry shape.
    /// </summary>
    public static Astm308Table6Entry LedRgb1Two => WeightingTableBuilder.GetOrBuild(nameof(LedRgb1Two) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From5NmFrom370(LightTables.LedRgb1), ObserverType.TwoDegree));
    public static Astm308Table6Entry LedRgb1Ten => WeightingTableBuilder.GetOrBuild(nameof(LedRgb1Ten) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From5NmFrom370(LightTables.LedRgb1), ObserverType.TenDegree));
    /// <summary>
    /// Every LED property calls Table6. Switching one to NonStandardTable6 would change the entry
    /// type it produces, so the declared return type would have to change with it.
    /// </summary>
    public static Astm308Table6Entry LedV1Two => WeightingTableBuilder.GetOrBuild(nameof(LedV1Two) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From5NmFrom370(LightTables.LedV1), ObserverType.TwoDegree));
    public static Astm308Table6Entry LedV1Ten => WeightingTableBuilder.GetOrBuild(nameof(LedV1Ten) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From5NmFrom370(LightTables.LedV1), ObserverType.TenDegree));
    public static Astm308Table6Entry LedV2Two => WeightingTableBuilder.GetOrBuild(nameof(LedV2Two) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From5NmFrom370(LightTables.LedV2), ObserverType.TwoDegree));
    public static Astm308Table6Entry LedV2Ten => WeightingTableBuilder.GetOrBuild(nameof(LedV2Ten) + Suffix, () => WeightingTableBuilder.Table6(WeightingTableBuilder.From5NmFrom370(LightTables.LedV2), ObserverType.TenDegree));

    /// <summary>
    /// From here on the getters call NonStandardTable6 and return NonStandardTable6Entry rather
    /// than Astm308Table6Entry. The spectrum property is LightTables.LiNa, with the Li prefix that
    /// the LED spectra do not have.
    /// </summary>
    public static NonStandardTable6Entry NaTwo => WeightingTableBuilder.GetOrBuild(nameof(NaTwo) + Suffix, () => WeightingTableBuilder.NonStandardTable6(WeightingTableBuilder.From5NmFrom370(LightTables.LiNa), ObserverType.TwoDegree));
    /// <summary>
    /// Same LiNa spectrum as NaTwo. The keys differ only in Two or Ten, so each observer gets its
    /// own table.
    /// </summary>
    public static NonStandardTable6Entry NaTen => WeightingTableBuilder.GetOrBuild(nameof(NaTen) + Suffix, () => WeightingTableBuilder.NonStandardTable6(WeightingTableBuilder.From5NmFrom370(LightTables.LiNa), ObserverType.TenDegree));
    public static NonStandardTable6Entry Ul30Two => WeightingTableBuilder.GetOrBuild(nameof(Ul30Two) + Suffix, () => WeightingTableBuilder.NonStandardTable6(WeightingTableBuilder.From5NmFrom370(LightTables.LiUl30), ObserverType.TwoDegree));
    public static NonStandardTable6Entry Ul30Ten => WeightingTableBuilder.GetOrBuild(nameof(Ul30Ten) + Suffix, () => WeightingTableBuilder.NonStandardTable6(WeightingTableBuilder.From5NmFrom370(LightTables.LiUl30), ObserverType.TenDegree));
    /// <summary>
    /// Uses the LiD65UvCut spectrum, as the D65UvCut entries of NonStandardWeightingFactorsTables
    /// do. This class builds with NonStandardTable6 under its own suffix, so the two results stay
    /// separate.
    /// </summary>
    public static NonStandardTable6Entry D65UvCutTwo => WeightingTableBuilder.GetOrBuild(nameof(D65UvCutTwo) + Suffix, () => WeightingTableBuilder.NonStandardTable6(WeightingTableBuilder.From5NmFrom370(LightTables.LiD65UvCut), ObserverType.TwoDegree));
    public static NonStandardTable6Entry D65UvCutTen => WeightingTableBuilder.GetOrBuild(nameof(D65UvCutTen) + Suffix, () => WeightingTableBuilder.NonStandardTable6(WeightingTableBuilder.From5NmFrom370(LightTables.LiD65UvCut), ObserverType.TenDegree));

    /// <summary>
    /// This getter throws instead of building. Nothing reaches GetOrBuild and nothing is cached, so
    /// every read calls NoSpectrum("Horizon") again and throws the exception it returns. Code that
    /// reads every property of this class, for example by reflection, must expect this.
    /// </summary>
    public static NonStandardTable6Entry HorizonObs31For10Nm => throw WeightingTableBuilder.NoSpectrum("Horizon");
    /// <summary>
    /// Behaves like HorizonObs31For10Nm. Both pass the same "Horizon" argument, so the argument
    /// alone does not tell which observer was asked for.
    /// </summary>
    public static NonStandardTable6Entry HorizonObs64For10Nm => throw WeightingTableBuilder.NoSpectrum("Horizon");
}
