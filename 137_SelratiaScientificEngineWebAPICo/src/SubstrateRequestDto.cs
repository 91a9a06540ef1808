
namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <summary>
/// Request body for creating or updating a substrate; Regions defaults to an empty list when
/// omitted, so it is never null.
/// </summary>
public record CreateOrUpdateSubstrateDto
{
    /// <summary>
    /// Display name for the substrate.
    /// </summary>
    public required string Name { get; init; }

    /// <summary>
    /// Ordered list of regions.
    /// </summary>
    public IReadOnlyList<NewSubstrateRegionDto> Regions { get; init; } = [];
}

/// <summary>
/// Request body for creating a substrate with a required type.
/// </summary>
public record NewSubstrateDto
{
    /// <summary>
    /// Display name for the substrate.
    /// </summary>
    public required string Name { get; init; }

    /// <summary>
    /// Type of substrate.
    /// </summary>
    public required InkSubstrateType Type { get; init; }
}
