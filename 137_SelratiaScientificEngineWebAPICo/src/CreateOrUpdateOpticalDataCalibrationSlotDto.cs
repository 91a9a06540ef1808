namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <summary>
/// DTO for creating or updating an optical data calibration slot.
/// </summary>
public record CreateOrUpdateOpticalDataCalibrationSlotDto
{
  /// <summary>
  /// Gets the unique identifier (null for new slots).
  /// </summary>
  public Guid? Oid { get; init; }

  /// <summary>
  /// Gets the name of the slot.
  /// </summary>
  public required string Name { get; init; }

  /// <summary>
  /// Gets the ID of the ingredient set for allowed ingredient combinations.
  /// </summary>
  public required Guid IngredientSetId { get; init; }
}
