namespace Selvera.Evaluation.Application.Dtos;

/// <summary>
/// Represents additional measurement parameters.
/// </summary>
/// <param name="OverBlackAndWhite">Mark if measurements shall be performed based on black/white backings.</param>
/// <param name="Averaging">Mark if averaging shall be used.</param>
/// <param name="RequiredAverageNumber">The required number of measurements for averaging.</param>
public record JobMeasurementSettingsDto(bool OverBlackAndWhite, bool Averaging, int? RequiredAverageNumber);
