/*
 * Translates the domain's color strength method enum into the compute enum of the same name, which
 * the alias keeps apart from it.
 */
using ComputeColorStrengthMethodEnum = Selratia.Compute.Abstractions.Enums.ColorStrengthMethodEnum;

namespace Selratia.Domain.Constants;

public static class ColorStrengthMethodEnumMapper
{
  /// <summary>
  /// Example: ColorStrengthMethodEnum.ColorDepthSelf maps to
  /// ComputeColorStrengthMethodEnum.ColorDepthSelf, and None maps to None rather than being
  /// rejected.
  /// </summary>
  public static ComputeColorStrengthMethodEnum Map(ColorStrengthMethodEnum methodEnum)
  {
    // Mapping goes by member name rather than by numeric cast, so the two enums may number their
    // members differently. A domain member missing from this switch throws
    // ArgumentOutOfRangeException, so new members need an arm here.
    return methodEnum switch
    {
      ColorStrengthMethodEnum.None => ComputeColorStrengthMethodEnum.None,
      ColorStrengthMethodEnum.ColorStrengthDin => ComputeColorStrengthMethodEnum.ColorStrengthDin,
      ColorStrengthMethodEnum.ColorStrengthColorDepth => ComputeColorStrengthMethodEnum.ColorStrengthColorDepth,
      ColorStrengthMethodEnum.ColorStrengthRalletec => ComputeColorStrengthMethodEnum.ColorStrengthRalletec,
      ColorStrengthMethodEnum.ColorStrengthLambdaMaxSwl => ComputeColorStrengthMethodEnum.ColorStrengthLambdaMaxSwl,
      ColorStrengthMethodEnum.ColorStrengthUserSwl => ComputeColorStrengthMethodEnum.ColorStrengthUserSwl,
      ColorStrengthMethodEnum.ColorStrengthX => ComputeColorStrengthMethodEnum.ColorStrengthX,
      ColorStrengthMethodEnum.ColorStrengthY => ComputeColorStrengthMethodEnum.ColorStrengthY,
      ColorStrengthMethodEnum.ColorStrengthZ => ComputeColorStrengthMethodEnum.ColorStrengthZ,
      ColorStrengthMethodEnum.ColorStrengthSum => ComputeColorStrengthMethodEnum.ColorStrengthSum,
      ColorStrengthMethodEnum.ColorStrengthWsum => ComputeColorStrengthMethodEnum.ColorStrengthWsum,
      ColorStrengthMethodEnum.ColorStrengthConcentrationThickness => ComputeColorStrengthMethodEnum.ColorStrengthConcentrationThickness,
      ColorStrengthMethodEnum.ColorDepthSelf => ComputeColorStrengthMethodEnum.ColorDepthSelf,
      _ => throw new ArgumentOutOfRangeException(nameof(methodEnum), methodEnum, null)
    };
  }
}
