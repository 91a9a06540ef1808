namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <summary>
/// DTO for Color coordinates with illuminant/observer and geometry properties.
/// </summary>
public record ColorDto(LabChDto Coordinates, IlluminantObserverEnum IlluminantObserver, Geometry Geometry);
