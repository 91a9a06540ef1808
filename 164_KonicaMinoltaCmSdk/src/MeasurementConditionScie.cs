/*
 * Defines the specular-component measurement settings as a closed set, keyed by an integer id and
 * by the SDK MeasCondScie value, each with a localized label and its supported instruments.
 * Construction adds every instance to a public ordered list and to two lookup tables. Callers
 * resolve stored ids with a fallback to Default, or map device values back through
 * FromMeasCondScie.
 */
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Localization.Abstractions;
using Konicaminolta;

namespace KonicaMinoltaCmSdk;

public class MeasurementConditionScie
{
  private readonly Func<string> literalDelegate;
  private readonly List<InstrumentType> compatibility;

  public int Id { get; }
  public MeasCondScie MeasCondScie { get; }

  /// <summary>
  /// Adding to AllElements and both tables here means a repeated id or MeasCondScie throws while
  /// the type initializes.
  /// </summary>
  private MeasurementConditionScie(
    int id,
    Func<string> literalDelegate,
    MeasCondScie measCondScie,
    List<InstrumentType> compatibility)
  {
    Id = id;
    this.literalDelegate = literalDelegate;
    MeasCondScie = measCondScie;
    this.compatibility = compatibility;

    AllElements.Add(this);
    AllElementsDictionary.Add(Id, this);
    AllElementsDictionaryByMeasCondScie.Add(MeasCondScie, this);
  }

  public static List<MeasurementConditionScie> CompatibleElements(InstrumentType instrumentType)
  {
    return AllElementsDictionary.Values.Where(e => e.compatibility.Contains(instrumentType)).ToList();
  }

  /// <summary>
  /// Holds all four instances in declaration order, None first. CompatibleElements omits None
  /// because its list is empty. This field must stay above the instance fields so it exists when
  /// the constructor runs.
  /// </summary>
  public static readonly List<MeasurementConditionScie> AllElements = new();
  private static readonly Dictionary<int, MeasurementConditionScie> AllElementsDictionary = new();

  private static readonly Dictionary<MeasCondScie, MeasurementConditionScie> AllElementsDictionaryByMeasCondScie =
    new();

  /// <summary>
  /// Id -1 keeps None apart from the three measuring settings, which are numbered 0 to 2.
  /// </summary>
  public static readonly MeasurementConditionScie None = new(-1, () => SpectroLiteralsResx.NONE,
    MeasCondScie.None, []);

  public static readonly MeasurementConditionScie SciSce = new(2, () => SpectroLiteralsResx.SPECULAR_BOTH,
    MeasCondScie.ScieSce,
    [
      InstrumentType.KonicaMinoltaCm26d,
      InstrumentType.KonicaMinoltaCm26dG,
      InstrumentType.KonicaMinoltaCm25d,
      InstrumentType.KonicaMinoltaCm23d,
      InstrumentType.KonicaMinoltaCm36d,
      InstrumentType.KonicaMinoltaCm36dG,
      InstrumentType.KONICA_MINOLTA_CM_3700APlus
    ]);

  public static readonly MeasurementConditionScie Sci = new(0, () => SpectroLiteralsResx.SPECULAR_SPIN,
    MeasCondScie.Scie,
    [
      InstrumentType.KonicaMinoltaCm26d,
      InstrumentType.KonicaMinoltaCm26dG,
      InstrumentType.KonicaMinoltaCm25d,
      InstrumentType.KonicaMinoltaCm23d,
      InstrumentType.KonicaMinoltaCm36d,
      InstrumentType.KonicaMinoltaCm36dG,
      InstrumentType.KONICA_MINOLTA_CM_3700APlus
    ]);

  public static readonly MeasurementConditionScie Sce = new(1, () => SpectroLiteralsResx.SPECULAR_SPEX,
    MeasCondScie.Sce,
    [
      InstrumentType.KonicaMinoltaCm26d,
      InstrumentType.KonicaMinoltaCm26dG,
      InstrumentType.KonicaMinoltaCm25d,
      InstrumentType.KonicaMinoltaCm23d,
      InstrumentType.KonicaMinoltaCm36d,
      InstrumentType.KonicaMinoltaCm36dG,
      InstrumentType.KONICA_MINOLTA_CM_3700APlus
    ]);

  public override string ToString()
  {
    return literalDelegate();
  }

  public static MeasurementConditionScie FromIdOrDefault(int id, InstrumentType instrumentType)
  {
    // For example, id 5 with Cm26d is not registered and falls back to Sci, while id -1 returns
    // None for any instrument.
    return AllElementsDictionary.ContainsKey(id) ? AllElementsDictionary[id] : Default(instrumentType);
  }

  public static MeasurementConditionScie FromMeasCondScie(MeasCondScie measCondScie)
  {
    // Returns null for an unregistered value, not a default.
    return AllElementsDictionaryByMeasCondScie.ContainsKey(measCondScie)
      ? AllElementsDictionaryByMeasCondScie[measCondScie]
      : null;
  }

  public static MeasurementConditionScie Default(InstrumentType instrumentType)
  {
    // Sci is the only default; instruments outside its list, such as Cm25CG, get null.
    return Sci.compatibility.Contains(instrumentType) ? Sci : null;
  }
}
