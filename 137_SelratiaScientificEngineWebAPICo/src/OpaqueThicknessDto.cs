namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <summary>
/// An opaque measurement where we don't have enough information about the wet thickness.
/// </summary>
public record OpaqueThicknessDto : IThickness;
