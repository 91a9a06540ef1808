using System.Diagnostics.CodeAnalysis;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <param name="Id">The id of this <see cref = "SubstrateRegionDto">object</see>.</param>
/// <param name="Role">The ensured <see cref = "SubstrateRegionDto">region's</see> ensured <see cref = "SubstrateRegionRole">role</see>.</param>
/// <param name="Type">An <see cref = "InkSubstrateDto">ink substrate's</see> ensured <see cref = "InkSubstrateType">type</see>.</param>
/// <param name="Measurements">The <see cref = "SubstrateMeasurementDto">measurements</see> considered part of the ensured <see cref = "SubstrateRegionDto">region </see>.</param>
public record SubstrateRegionDto
{
    /// <summary>
    /// Unlike the descriptor, this carries the region type and its measurements but no substrate id
    /// or name.
    /// </summary>
    public required Guid Id { get; init; }

    public required SubstrateRegionRole Role { get; init; }

    public required InkSubstrateType Type { get; init; }

    /// <summary>
    /// Defaults to an empty list, so a region created without measurements never holds null here.
    /// </summary>
    public IReadOnlyList<SubstrateMeasurementDto> Measurements { get; init; } = [];
}
