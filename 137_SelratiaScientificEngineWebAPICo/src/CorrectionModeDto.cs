using System.Text.Json.Serialization;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <summary>
/// Specifies the mode used for prediction or ingredient correction operations.
/// </summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "correctionModeType")]
[JsonDerivedType(typeof(MinimalAddition), "minimalAddition")]
[JsonDerivedType(typeof(FromScratch), "fromScratch")]
public abstract record CorrectionModeDto
{
  /// <summary>
  /// The private constructor closes the hierarchy: only the nested records can derive, so every
  /// instance maps to a "correctionModeType" discriminator registered above and System.Text.Json
  /// can always serialize and deserialize it.
  /// </summary>
  private CorrectionModeDto()
  {
  }

  /// <summary>
  /// Specifies correction mode when maintaining the existing proportions of a mixture by adding more ingredients instead of adjusting the existing ones.
  /// </summary>
  public record MinimalAddition : CorrectionModeDto;

  /// <summary>
  /// Uses feedback loop for correction mode.
  /// </summary>
  public record FromScratch : CorrectionModeDto
  {
    /// <summary>
    /// Gets the target amount for feedback loop correction mode.
    /// </summary>
    public required TargetAmountDto TargetAmount { get; init; }
  }
}
