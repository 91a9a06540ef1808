
namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <summary>
/// Substrate with its regions, returned by the read endpoints.
/// </summary>
public record SubstrateDto
{
    /// <summary>
    /// Unique identifier for the substrate.
    /// </summary>
    public required Guid Id { get; init; }

    /// <summary>
    /// Display name for the substrate.
    /// </summary>
    public required string Name { get; init; }

    /// <summary>
    /// Regions of the substrate.
    /// </summary>
    public IReadOnlyList<SubstrateRegionDto> Regions { get; init; } = [];
}
