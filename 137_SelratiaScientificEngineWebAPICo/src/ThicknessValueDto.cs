namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <summary>
/// A wet thickness value in μm.
/// </summary>
public record ThicknessValueDto : IThickness
{
    /// <summary>
    /// Micrometres; no range check here, so zero or negative values pass deserialization.
    /// </summary>
    public required double Value { get; init; }
}
