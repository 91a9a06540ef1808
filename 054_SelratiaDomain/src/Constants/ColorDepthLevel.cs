/*
 * Wraps the color depth enum in a fixed set of named instances with display text and maps them to
 * the compute layer's enum. Lookup by enum or int scans ALL_COLOR_DEPTH and returns null when
 * nothing matches, while ToCompute throws for an unmapped code.
 */
using System.Diagnostics;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Localization.Abstractions;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Domain.Constants;

public class ColorDepthLevel : IColorDepthLevel
{
  // Static methods

  public static ColorDepthLevel? GetColorDepth(COLOR_DEPTH_LEVEL code)
  {
    // Linear scan over six entries; for example, COLOR_DEPTH_LEVEL._9 returns _9.
    foreach (var colorDepthLevel in ALL_COLOR_DEPTH)
    {
      if (colorDepthLevel.GetEnumValue() == code)
        return colorDepthLevel;
    }

    return null;
  }

  public static ColorDepthLevel? GetColorDepth(int code)
  {
    // The cast is unchecked, so an int that matches no member yields null from the scan rather
    // than an exception.
    return GetColorDepth((COLOR_DEPTH_LEVEL)code);
  }

  // Enum values
  public static readonly ColorDepthLevel AUTO = new(COLOR_DEPTH_LEVEL.AUTO, "Auto");
  public static readonly ColorDepthLevel _1 = new(COLOR_DEPTH_LEVEL._1, "1/1");
  public static readonly ColorDepthLevel _3 = new(COLOR_DEPTH_LEVEL._3, "1/3");
  public static readonly ColorDepthLevel _9 = new(COLOR_DEPTH_LEVEL._9, "1/9");
  public static readonly ColorDepthLevel _25 = new(COLOR_DEPTH_LEVEL._25, "1/25");
  public static readonly ColorDepthLevel _200 = new(COLOR_DEPTH_LEVEL._200, "1/200");

  public static readonly ColorDepthLevel DEFAULT = AUTO;
  /// <summary>
  /// Declared after the instances, so the array holds initialized references, not nulls.
  /// </summary>
  public static readonly ColorDepthLevel[] ALL_COLOR_DEPTH = [AUTO, _1, _3, _9, _25, _200];
  /// <summary>
  /// A separate copy of the array: changing the list does not change ALL_COLOR_DEPTH.
  /// </summary>
  public static readonly IList<ColorDepthLevel> ALL_COLOR_DEPTH_LIST = new List<ColorDepthLevel>(ALL_COLOR_DEPTH);

  // Instance

  private readonly COLOR_DEPTH_LEVEL code;
  private readonly string name;

  private ColorDepthLevel(COLOR_DEPTH_LEVEL code, string name)
  {
    this.code = code;
    this.name = name;
  }

  [DebuggerStepThrough]
  public COLOR_DEPTH_LEVEL GetEnumValue() => code;
  public int Code { [DebuggerStepThrough] get => (int)code; }
  public string Name { [DebuggerStepThrough] get => name; }

  public override string ToString()
  {
    // Only AUTO's name goes through localization; fraction labels such as "1/25" are shown as they
    // are.
    return code == COLOR_DEPTH_LEVEL.AUTO
      ? Literals.Instance.GetLiteral(Name)
      : Name;
  }

  public ColorDepthEnum ToCompute()
  {
    return code switch
    {
      COLOR_DEPTH_LEVEL.AUTO => ColorDepthEnum.AUTO,
      COLOR_DEPTH_LEVEL._1 => ColorDepthEnum._1,
      COLOR_DEPTH_LEVEL._3 => ColorDepthEnum._3,
      COLOR_DEPTH_LEVEL._9 => ColorDepthEnum._9,
      COLOR_DEPTH_LEVEL._25 => ColorDepthEnum._25,
      COLOR_DEPTH_LEVEL._200 => ColorDepthEnum._200,
      _ => throw new ArgumentOutOfRangeException(nameof(code), code, "Unknown color depth")
    };
  }
}
