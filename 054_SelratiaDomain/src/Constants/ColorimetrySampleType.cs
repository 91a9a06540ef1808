/*
 * Describes a fixed set of colorimetry sample types, each carrying its enum code, a localization
 * key suffix, a Saunderson flag and a sample kind. Lookups by code scan ALL_TYPES and fall back to
 * DEFAULT (FULLSHADE) for null or unmatched input, except the OrNull variant, which keeps null.
 * FromSeSampleKind maps a sample kind back to a type, but several types share Opaque, so that
 * mapping is not a round trip.
 */
using System.Diagnostics;
using Selratia.Domain.Abstractions;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

public class ColorimetrySampleType
{
  /// <summary>
  /// Only WHITE_REDUCTION sets the Saunderson flag.
  /// </summary>
  public static readonly ColorimetrySampleType WHITE_REDUCTION = new(COLORIMETRY_SAMPLE_TYPE.WHITE_REDUCTION, nameof(WHITE_REDUCTION), true, SeSampleKind.Opaque);
  public static readonly ColorimetrySampleType TRANSPARENT_INK = new(COLORIMETRY_SAMPLE_TYPE.TRANSPARENT_INK, nameof(TRANSPARENT_INK), false, SeSampleKind.TransparentInk);
  public static readonly ColorimetrySampleType TRANSMISSION = new(COLORIMETRY_SAMPLE_TYPE.TRANSMISSION, nameof(TRANSMISSION), false, SeSampleKind.Transmission);
  public static readonly ColorimetrySampleType FULLSHADE = new(COLORIMETRY_SAMPLE_TYPE.FULLSHADE, nameof(FULLSHADE), false, SeSampleKind.Opaque);
  public static readonly ColorimetrySampleType TEXTILE_PAPER = new(COLORIMETRY_SAMPLE_TYPE.TEXTILE_PAPER, nameof(TEXTILE_PAPER), false, SeSampleKind.Opaque);

  /// <summary>
  /// Must come after FULLSHADE: static initializers run in textual order, so placing it earlier
  /// would make it null.
  /// </summary>
  public static readonly ColorimetrySampleType DEFAULT = FULLSHADE;

  public static readonly ColorimetrySampleType[] ALL_TYPES = [WHITE_REDUCTION, TRANSPARENT_INK, TRANSMISSION, FULLSHADE, TEXTILE_PAPER];

  private readonly COLORIMETRY_SAMPLE_TYPE code;
  private readonly string name;
  private readonly bool doSaunderson;
  private readonly SeSampleKind sampleKind;

  private ColorimetrySampleType(COLORIMETRY_SAMPLE_TYPE code, string name, bool doSaunderson, SeSampleKind sampleKind)
  {
    this.code = code;
    this.name = name;
    this.doSaunderson = doSaunderson;
    this.sampleKind = sampleKind;
  }

  [ModelProperty(PropertyAlias = "DoSa")]

  public bool DoSaunderson { [DebuggerStepThrough] get => doSaunderson; }

  [ModelProperty(PropertyAlias = "SeSaKi")]
  public SeSampleKind SE_SampleKind { [DebuggerStepThrough] get => sampleKind; }

  /// <summary>
  /// The stored name is used as a key suffix; for example, FULLSHADE looks up
  /// "ColorimetrySampleType.FULLSHADE", and the lookup runs again on every read.
  /// </summary>
  [ModelProperty(PropertyAlias = "Na")]
  public string Name => Literals.Instance.GetLiteral("ColorimetrySampleType." + name);

  [ModelProperty(PropertyAlias = "Co")]
  public COLORIMETRY_SAMPLE_TYPE Code { [DebuggerStepThrough] get => code; }

  public override string ToString() => Name;
  public COLORIMETRY_SAMPLE_TYPE GetEnum() 
  {
    // Negative codes are rejected with a general Exception.
    if ((int)code < 0) 
    {
      throw new Exception($"Cannot convert code {code} to COLORIMETRY_SAMPLE_TYPE");
    }
    return code;
  }

  /// <summary>
  /// Behaves the same as GetColorimetrySampleTypeOrDefault.
  /// </summary>
  public static ColorimetrySampleType GetColorimetrySampleType(COLORIMETRY_SAMPLE_TYPE? code) 
  {
    if (!code.HasValue)
      return DEFAULT;
    
    return GetColorimetrySampleType(code.Value);
  }

  public static ColorimetrySampleType FromSeSampleKind(SeSampleKind? seSampleKind)
  {
    if (!seSampleKind.HasValue)
      return DEFAULT;

    // WHITE_REDUCTION and TEXTILE_PAPER also carry Opaque, but Opaque always maps to FULLSHADE.
    return seSampleKind.Value switch
    {
      SeSampleKind.Opaque => FULLSHADE,
      SeSampleKind.TransparentInk => TRANSPARENT_INK,
      SeSampleKind.Transmission => TRANSMISSION,
      _ => throw new ArgumentOutOfRangeException(nameof(seSampleKind), seSampleKind.Value, "Unknown SE sample kind")
    };
  }

  /// <summary>
  /// Returns null only for null input; a non-null code with no matching type still yields DEFAULT.
  /// </summary>
  public static ColorimetrySampleType? GetColorimetrySampleTypeOrNull(COLORIMETRY_SAMPLE_TYPE? code) 
  {
    if (!code.HasValue)
      return null;
    
    return GetColorimetrySampleType(code.Value);
  }

  public static ColorimetrySampleType GetColorimetrySampleTypeOrDefault(COLORIMETRY_SAMPLE_TYPE? code) 
  {
    if (!code.HasValue)
      return DEFAULT;
    
    return GetColorimetrySampleType(code.Value);
  }

  /// <summary>
  /// Unmatched codes return DEFAULT, not null and not an exception.
  /// </summary>
  public static ColorimetrySampleType GetColorimetrySampleType(COLORIMETRY_SAMPLE_TYPE code)
  {
    foreach (var type in ALL_TYPES) 
    {
      if (code == type.Code) 
      {
        return type;
      }
    }
    return DEFAULT;
  }
  
}
