namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <summary>
/// DTO for an aggregated summary of discovered calibration samples from workflow structure.
/// </summary>
public record CalibrationSampleSummaryDto
{
  /// <summary>
  /// Gets the ID of the ingredient set these measurements are optimized for.
  /// </summary>
  public required string IngredientSetId { get; init; }

  /// <summary>
  /// Gets the timestamp when the sample was last updated.
  /// </summary>
  public DateTime LastUpdated { get; init; }

  /// <summary>
  /// Gets the total number of discovered measurements used for calibration.
  /// </summary>
  public int TotalSampleCount { get; init; }

  /// <summary>
  /// Gets the ordered list of ingredients discovered from the workflow structure.
  /// </summary>
  public required string[] Ingredients { get; init; }

  /// <summary>
  /// Gets the ordered list of thicknesses discovered from the workflow structure.
  /// </summary>
  public required string[] Thicknesses { get; init; }

  /// <summary>
  /// Gets the ordered list of tags discovered from the workflow structure (transmittance spectras).
  /// </summary>
  public required string[] Tags { get; init; }

  /// <summary>
  /// Gets the substrate regions from the tagger group.
  /// </summary>
  public required SubstrateRegionDescriptorDto[] SubstrateRegions { get; init; }

  /// <summary>
  /// Gets the available spectrum conditions.
  /// </summary>
  public required IdentifiedSpectrumConditionDto[] SpectrumConditions { get; init; }

  /// <summary>
  /// Gets the available spectrum condition filters.
  /// </summary>
  public required IdentifiedSpectrumConditionFilterDto[] SpectrumConditionFilters { get; init; }

  /// <summary>
  /// Gets the thickness property names mapping.
  /// </summary>
  public required Dictionary<string, string> ThicknessNames { get; init; }

  /// <summary>
  /// Gets a jagged array representing all discovered recipes (ingredient combinations) as index sequences.
  /// Each jagged array entry corresponds to a unique recipe, and contains array of indices referencing the Ingredients array.
  /// </summary>
  public required int[][] Recipes { get; init; }

  /// <summary>
  /// Gets a jagged array representing all discovered tag sets as index sequences.
  /// Each jagged array entry corresponds to a unique tag combination, and contains array of indices referencing the Tags array.
  /// </summary>
  public required int[][] TagSets { get; init; }

  /// <summary>
  /// Gets a jagged array representing the complete spectrum condition and filter structure: [condition][filter][spectra indices].
  /// Contains arrays of indices referencing the 3-dimensional measurement scheme data.
  /// </summary>
  public required int[][][] MeasurementStructures { get; init; }

  /// <summary>
  /// Gets a jagged array representing all discovered counts referencing the 3-dimensional measurement scheme data: [thickness][tag][recipe].
  /// Each value is a measurement ID from the 3-dimensional measurement scheme data, or -1 for missing entries.
  /// </summary>
  public required int[][] Counts { get; init; }
}
