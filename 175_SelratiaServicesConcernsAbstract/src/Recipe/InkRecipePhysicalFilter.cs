/*
 * Maps a physical filter string onto the spectrometer's combined filter enum.
 */
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Services.Concerns.Abstractions.DTOs.Recipe;

public static class InkRecipePhysicalFilter
{
  /// <summary>
  /// Matching is exact and case-sensitive: null or "" give Undefined, and any other text, such as
  /// "m1" or " M1", throws ArgumentOutOfRangeException.
  /// </summary>
  public static FilterTypeCombined ToFilterTypeCombined(string? physicalFilter) =>
    physicalFilter switch
    {
      null => FilterTypeCombined.Undefined,
      "" => FilterTypeCombined.Undefined,
      "M0" => FilterTypeCombined.M0,
      "M1" => FilterTypeCombined.M1,
      "M2" => FilterTypeCombined.M2,
      "M3" => FilterTypeCombined.M3,
      _ => throw new ArgumentOutOfRangeException($"Unknown filter type: {physicalFilter}")
    };
}
