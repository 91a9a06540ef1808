/*
 * Defines the UV filter settings as a closed set, each pairing an SDK MeasCondUv value with a
 * string id, a cut-off wavelength, a display label and the instruments that offer it. Instances
 * register in an id table and an enum table when constructed. Many entries have empty
 * compatibility lists, so they never appear in CompatibleElements. They can still be reached
 * through FromIdOrDefault and FromMeasCondUv.
 */
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Localization.Abstractions;
using Konicaminolta;

namespace KonicaMinoltaCmSdk;

public class MeasurementConditionUv
{
  private readonly Func<string> literalDelegate;
  private readonly List<InstrumentType> compatibility;

  public string Id { get; }
  public MeasCondUv MeasCondUv { get; }
  /// <summary>
  /// CutOff is 0 for None and Uv100, and 400 or 420 for the cut entries. None of the lookups here
  /// use it.
  /// </summary>
  public int CutOff { get; }

  /// <summary>
  /// Only the static fields below create instances. A repeated id or MeasCondUv makes Add throw
  /// during type initialization.
  /// </summary>
  private MeasurementConditionUv(
    Func<string> literalDelegate,
    MeasCondUv measCondUv,
    string id,
    int cutOff,
    List<InstrumentType> compatibility)
  {
    this.literalDelegate = literalDelegate;
    MeasCondUv = measCondUv;
    Id = id;
    CutOff = cutOff;
    this.compatibility = compatibility;

    AllElementsDictionary.Add(Id, this);
    AllElementsDictionaryByMeasCondUv.Add(MeasCondUv, this);
  }

  public static List<MeasurementConditionUv> CompatibleElements(InstrumentType instrumentType)
  {
    // For Cm36dG this yields Uv100 plus the four Uv100Cut entries at 400 and 420, including the
    // Low variants. For Cm26d it yields Uv100 and UvCut400.
    return AllElementsDictionary.Values.Where(e => e.compatibility.Contains(instrumentType)).ToList();
  }

  /// <summary>
  /// Both tables must stay above the instance fields, since static initializers run in text order
  /// and the constructor writes into them.
  /// </summary>
  private static readonly Dictionary<string, MeasurementConditionUv> AllElementsDictionary = new();
  private static readonly Dictionary<MeasCondUv, MeasurementConditionUv> AllElementsDictionaryByMeasCondUv = new();

  public static readonly MeasurementConditionUv None = new(() => SpectroLiteralsResx.UvNone,
    MeasCondUv.None, "None", 0, []);

  public static readonly MeasurementConditionUv Uv100 =
    new(() => SpectroLiteralsResx.Uv100, MeasCondUv.Uv100, "999", 0,
      [
        InstrumentType.KonicaMinoltaCm26d,
        InstrumentType.KonicaMinoltaCm26dG,
        InstrumentType.KonicaMinoltaCm36dG,
        InstrumentType.KONICA_MINOLTA_CM_3700APlus
      ]);

  public static readonly MeasurementConditionUv UvCut400 =
    new(() => SpectroLiteralsResx.UvCut400, MeasCondUv.UvCut400, "040", 400,
      [InstrumentType.KonicaMinoltaCm26d, InstrumentType.KonicaMinoltaCm26dG]);

  /// <summary>
  /// Some entries use a fixed string instead of a resource property, so their ToString text does
  /// not change with the resource language.
  /// </summary>
  public static readonly MeasurementConditionUv UvCut420 =
    new(() => "UvCut420", MeasCondUv.UvCut420, "042", 420, []);

  public static readonly MeasurementConditionUv UvCut400N =
    new(() => SpectroLiteralsResx.UvCut400N, MeasCondUv.UvCut400N, "040N", 400, []);

  public static readonly MeasurementConditionUv UvCut400L =
    new(() => "UvCut400L", MeasCondUv.UvCut400L, "040L", 400, []);

  public static readonly MeasurementConditionUv UvCut420N =
    new(() => "UvCut420N", MeasCondUv.UvCut420N, "042N", 420, []);

  public static readonly MeasurementConditionUv UvCut420L =
    new(() => "UvCut420L", MeasCondUv.UvCut420L, "042L", 420, []);

  public static readonly MeasurementConditionUv Uv100Cut400 =
    new(() => SpectroLiteralsResx.Uv100Cut400, MeasCondUv.Uv100Cut400, "100C40", 400,
      [InstrumentType.KonicaMinoltaCm36dG]);

  public static readonly MeasurementConditionUv Uv100Cut420 =
    new(() => SpectroLiteralsResx.Uv100Cut420, MeasCondUv.Uv100Cut420, "100C42", 420,
      [InstrumentType.KonicaMinoltaCm36dG]);

  public static readonly MeasurementConditionUv Uv100Cut400N =
    new(() => SpectroLiteralsResx.Uv100Cut400N, MeasCondUv.Uv100Cut400N, "100C40N", 400, []);

  public static readonly MeasurementConditionUv Uv100Cut400L =
    new(() => SpectroLiteralsResx.Uv100Cut400L, MeasCondUv.Uv100Cut400L, "100C40L", 400, []);

  public static readonly MeasurementConditionUv Uv100Cut420N =
    new(() => SpectroLiteralsResx.Uv100Cut420N, MeasCondUv.Uv100Cut420N, "100C42N", 420, []);

  public static readonly MeasurementConditionUv Uv100Cut420L =
    new(() => SpectroLiteralsResx.Uv100Cut420L, MeasCondUv.Uv100Cut420L, "100C42L", 420, []);

  public static readonly MeasurementConditionUv UvCut400Low =
    new(() => "UvCut400Low", MeasCondUv.UvCut400Low, "040Low", 400, []);

  public static readonly MeasurementConditionUv UvCut420Low =
    new(() => "UvCut420Low", MeasCondUv.UvCut420Low, "042Low", 420, []);

  public static readonly MeasurementConditionUv Uv100Cut400Low =
    new(() => SpectroLiteralsResx.Uv100Cut400Low, MeasCondUv.Uv100Cut400Low, "100C40Low", 400,
      [InstrumentType.KonicaMinoltaCm36dG]);

  public static readonly MeasurementConditionUv Uv100Cut420Low =
    new(() => SpectroLiteralsResx.Uv100Cut420Low, MeasCondUv.Uv100Cut420Low, "100C42Low", 420,
      [InstrumentType.KonicaMinoltaCm36dG]);

  public override string ToString()
  {
    return literalDelegate();
  }

  public static MeasurementConditionUv FromIdOrDefault(string id, InstrumentType instrumentType)
  {
    // A known id is returned whatever the instrument supports, and only a miss consults Default.
    // So an unknown id with Cm25CG yields null.
    return AllElementsDictionary.ContainsKey(id) ? AllElementsDictionary[id] : Default(instrumentType);
  }

  public static MeasurementConditionUv FromMeasCondUv(MeasCondUv measCondUv)
  {
    // Returns null for an unregistered value rather than falling back to a default.
    return AllElementsDictionaryByMeasCondUv.ContainsKey(measCondUv)
      ? AllElementsDictionaryByMeasCondUv[measCondUv]
      : null;
  }

  public static MeasurementConditionUv Default(InstrumentType instrumentType)
  {
    // Only the instruments listed for Uv100 get a default: Cm26d, Cm26dG, Cm36dG and 3700APlus.
    // All others get null.
    return Uv100.compatibility.Contains(instrumentType) ? Uv100 : null;
  }
}
