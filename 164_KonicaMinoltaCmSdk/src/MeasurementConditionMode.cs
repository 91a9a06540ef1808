/*
 * Defines the fixed set of measurement condition modes, each tying an SDK MeasCondMode to a string
 * id and the instruments that accept it. Instances register in an id table and an enum table when
 * constructed. Callers then list the modes for an instrument, resolve stored ids with a fallback
 * to Default, or map device values back through FromMeasCondMode.
 */
using Selratia.Spectrometer.Abstractions.Constants;
using Konicaminolta;

namespace KonicaMinoltaCmSdk;

public class MeasurementConditionMode
{
  private readonly List<InstrumentType> compatibility;

  public MeasCondMode MeasCondMode { get; }
  public string Id { get; }

  /// <summary>
  /// Only the static fields below create instances. A repeated id or MeasCondMode makes the Add
  /// calls throw during type initialization.
  /// </summary>
  private MeasurementConditionMode(
    MeasCondMode measCondMode,
    string id,
    List<InstrumentType> compatibility)
  {
    Id = id;
    MeasCondMode = measCondMode;
    this.compatibility = compatibility;

    AllElementsDictionary.Add(Id, this);
    AllElementsDictionaryByMeasCondMode.Add(MeasCondMode, this);
  }

  public static List<MeasurementConditionMode> CompatibleElements(InstrumentType instrumentType)
  {
    return AllElementsDictionary.Values.Where(e => e.compatibility.Contains(instrumentType)).ToList();
  }

  /// <summary>
  /// Both tables must stay above the instance fields, since static initializers run in text order
  /// and the constructor fills them.
  /// </summary>
  private static readonly Dictionary<string, MeasurementConditionMode> AllElementsDictionary = new();

  private static readonly Dictionary<MeasCondMode, MeasurementConditionMode> AllElementsDictionaryByMeasCondMode =
    new();

  public static readonly MeasurementConditionMode ColorAndGloss =
    new(MeasCondMode.ColorAndGloss,
      "ColorAndGloss",
      [
        InstrumentType.KonicaMinoltaCm25CG,
        InstrumentType.KonicaMinoltaCm26dG,
        InstrumentType.KonicaMinoltaCm36dG
      ]);

  public static readonly MeasurementConditionMode ColorOnly =
    new(MeasCondMode.ColorOnly,
      "ColorOnly",
      [
        InstrumentType.KonicaMinoltaCm25CG,
        InstrumentType.KonicaMinoltaCm26d,
        InstrumentType.KonicaMinoltaCm26dG,
        InstrumentType.KonicaMinoltaCm25d,
        InstrumentType.KonicaMinoltaCm23d,
        InstrumentType.KonicaMinoltaCm36dG,
        InstrumentType.KONICA_MINOLTA_CM_3700APlus
      ]);

  public static readonly MeasurementConditionMode GlossOnly =
    new(MeasCondMode.GlossOnly,
      "GlossOnly",
      [
        InstrumentType.KonicaMinoltaCm25CG,
        InstrumentType.KonicaMinoltaCm26dG
      ]);

  public static readonly MeasurementConditionMode Opacity =
    new(MeasCondMode.Opacity,
      "Opacity",
      [
        InstrumentType.KonicaMinoltaCm26d,
        InstrumentType.KonicaMinoltaCm26dG,
        InstrumentType.KonicaMinoltaCm25d,
        InstrumentType.KonicaMinoltaCm23d
      ]);

  public override string ToString()
  {
    // The id doubles as the display text; this class has no localized label.
    return Id;
  }

  public bool IncludeAGlossMeasurement()
  {
    // Comparing references is enough because the private constructor allows only the four static
    // instances.
    return this == ColorAndGloss || this == GlossOnly;
  }

  public static MeasurementConditionMode FromIdOrDefault(string id, InstrumentType instrumentType)
  {
    // An unknown id falls back to Default for the instrument, which can itself be null.
    return AllElementsDictionary.ContainsKey(id) ? AllElementsDictionary[id] : Default(instrumentType);
  }

  public static MeasurementConditionMode FromMeasCondMode(MeasCondMode measCondMode)
  {
    // This returns null rather than a default for an unregistered value, so callers must check the
    // result.
    return AllElementsDictionaryByMeasCondMode.ContainsKey(measCondMode)
      ? AllElementsDictionaryByMeasCondMode[measCondMode]
      : null;
  }

  public static MeasurementConditionMode Default(InstrumentType instrumentType)
  {
    // Cm25CG gives ColorAndGloss and Cm23d gives ColorOnly. Cm36d is in neither list, so it gives
    // null.
    if (ColorAndGloss.compatibility.Contains(instrumentType))
    {
      return ColorAndGloss;
    }

    return ColorOnly.compatibility.Contains(instrumentType) ? ColorOnly : null;
  }
  
  public static MeasurementConditionMode DefaultAccordingToGlossEnabledState(InstrumentType instrumentType, bool glossEnabled)
  {
    // This works like Default except that gloss can be switched off. Cm26dG with glossEnabled
    // false gives ColorOnly, and with true gives ColorAndGloss.
    if (glossEnabled && ColorAndGloss.compatibility.Contains(instrumentType))
    {
      return ColorAndGloss;
    }

    return ColorOnly.compatibility.Contains(instrumentType) ? ColorOnly : null;
  }
}
