namespace Selratia.ScientificEngine.WebAPI.Contracts.InkMatchCalibration;
/// <summary>
/// Represents the reflectance measurement format.
/// </summary>
public record SpectrumFormatDto
{
    /// <summary>
    /// Gets the start wavelength.
    /// </summary>
    public required int StartWavelength { get; init; }
    /// <summary>
    /// Gets the wavelength step size.
    /// </summary>
    public required int StepSize { get; init; }
    /// <summary>
    /// Gets the measurement geometry.
    /// </summary>
    public Geometry? Geometry { get; init; }
    /// <summary>
    /// Gets the spectrum condition.
    /// </summary>
    public SpectrumConditionDto SpectrumCondition { get; init; }
}
