/*
 * Defines a closed set of measurement areas, each pairing an SDK MeasArea value with a string id,
 * a localized label and the instruments that support it. Each instance registers itself in two
 * static tables as it is built. Callers use those tables to list the areas for an instrument, and
 * to turn a stored id or a device value back into an instance, falling back to Default.
 */
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Localization.Abstractions;
using Konicaminolta;

namespace KonicaMinoltaCmSdk;

public class MeasurementArea
{
  private readonly Func<string> literalDelegate;
  private readonly List<InstrumentType> compatibility;

  public string Id { get; }
  public MeasArea MeasArea { get; }

  /// <summary>
  /// The constructor is private, so the static fields below are the only instances. Registering
  /// here means a repeated id or MeasArea makes Add throw while the type initializes.
  /// </summary>
  private MeasurementArea(
    Func<string> literalDelegate,
    MeasArea measArea,
    string id,
    List<InstrumentType> compatibility)
  {
    this.literalDelegate = literalDelegate;
    MeasArea = measArea;
    Id = id;
    this.compatibility = compatibility;

    AllElementsDictionary.Add(Id, this);
    AllElementsDictionaryByMeasArea.Add(MeasArea, this);
  }

  public static List<MeasurementArea> CompatibleElements(InstrumentType instrumentType)
  {
    // Areas with an empty compatibility list, AreaNone and AreaMoving, never appear here; for
    // Cm26d the result holds Mav and Sav.
    return AllElementsDictionary.Values.Where(e => e.compatibility.Contains(instrumentType)).ToList();
  }

  /// <summary>
  /// These tables must stay declared above the instance fields, because static initializers run in
  /// text order and the constructor writes into them.
  /// </summary>
  private static readonly Dictionary<string, MeasurementArea> AllElementsDictionary = new();
  private static readonly Dictionary<MeasArea, MeasurementArea> AllElementsDictionaryByMeasArea = new();

  public static readonly MeasurementArea Auto = new (() => SpectroLiteralsResx.AUTO,
    Konicaminolta.MeasArea.Auto, "Auto",
    [
      InstrumentType.KonicaMinoltaCm36d,
      InstrumentType.KonicaMinoltaCm36dG,
      InstrumentType.KONICA_MINOLTA_CM_3700APlus
    ]);

  public static readonly MeasurementArea Lav = new (() => SpectroLiteralsResx.Lav, Konicaminolta.MeasArea.Lav, "LAV",
    [
      InstrumentType.KonicaMinoltaCm36d,
      InstrumentType.KonicaMinoltaCm36dG,
      InstrumentType.KONICA_MINOLTA_CM_3700APlus
    ]);

  public static readonly MeasurementArea LMav = new (() => SpectroLiteralsResx.LMav, Konicaminolta.MeasArea.LMav, "LMAV",
    [
      InstrumentType.KonicaMinoltaCm36dG,
      InstrumentType.KONICA_MINOLTA_CM_3700APlus
    ]);
  
  public static readonly MeasurementArea Mav = new (() => SpectroLiteralsResx.Mav, Konicaminolta.MeasArea.Mav, "MAV",
    [
      InstrumentType.KonicaMinoltaCm25CG,
      InstrumentType.KonicaMinoltaCm26d,
      InstrumentType.KonicaMinoltaCm26dG,
      InstrumentType.KonicaMinoltaCm36d,
      InstrumentType.KonicaMinoltaCm36dG,
      InstrumentType.KONICA_MINOLTA_CM_3700APlus
    ]);

  public static readonly MeasurementArea Sav = new (() => SpectroLiteralsResx.Sav, Konicaminolta.MeasArea.Sav, "SAV",
    [
      InstrumentType.KonicaMinoltaCm25CG,
      InstrumentType.KonicaMinoltaCm26d,
      InstrumentType.KonicaMinoltaCm26dG,
      InstrumentType.KonicaMinoltaCm36d,
      InstrumentType.KonicaMinoltaCm36dG,
      InstrumentType.KONICA_MINOLTA_CM_3700APlus
    ]);

  public static readonly MeasurementArea AreaNone =
    new (() => SpectroLiteralsResx.AreaNone, MeasArea.None, "None", []);

  public static readonly MeasurementArea AreaMoving =
    new (() => SpectroLiteralsResx.AreaMoving, MeasArea.Moving, "Moving", []);

  public override string ToString()
  {
    // The label is read through the delegate on each call rather than stored, so it reflects what
    // the resource property returns at that moment.
    return literalDelegate();
  }

  public static MeasurementArea FromIdOrDefault(string id, InstrumentType instrumentType)
  {
    // A known id is returned even if instrumentType does not support it, since the instrument only
    // picks the fallback. A null id throws from ContainsKey.
    return AllElementsDictionary.ContainsKey(id) ? AllElementsDictionary[id] : Default(instrumentType);
  }

  public static MeasurementArea FromMeasAreaOrDefault(MeasArea measArea, InstrumentType instrumentType)
  {
    return AllElementsDictionaryByMeasArea.ContainsKey(measArea) ? AllElementsDictionaryByMeasArea[measArea] : Default(instrumentType);
  }

  public static MeasurementArea Default(InstrumentType instrumentType)
  {
    // Auto is preferred, then Mav. Cm36d gives Auto, Cm25CG gives Mav, and Cm23d, which is in
    // neither list, gives null.
    if (Auto.compatibility.Contains(instrumentType))
    {
      return Auto;
    }

    return Mav.compatibility.Contains(instrumentType) ? Mav : null;
  }
}
