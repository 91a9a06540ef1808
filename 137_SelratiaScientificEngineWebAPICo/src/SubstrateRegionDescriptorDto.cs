using System.Diagnostics.CodeAnalysis;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <param name="Id">The id of this <see cref = "Contracts.SubstrateRegionDto">object</see>.</param>
/// <param name="SubstrateId">The id of the <see cref = "InkSubstrateDto">substrate</see> of which the ensured <see cref = "SubstrateRegionDto">region</see> is part of.</param>
/// <param name="SubstrateName">The name of the substrate.</param>
/// <param name="Role">The ensured <see cref = "SubstrateRegionDto">region's</see> ensured <see cref = "SubstrateRegionRole">role</see>.</param>
public record SubstrateRegionDescriptorDto
{
    /// <summary>
    /// The required members must all be set in an object initializer or construction fails to
    /// compile.
    /// </summary>
    public required Guid Id { get; init; }

    public required Guid SubstrateId { get; init; }

    /// <summary>
    /// Required only means it must be assigned; a null or empty name is still accepted here.
    /// </summary>
    public required string SubstrateName { get; init; }

    public required SubstrateRegionRole Role { get; init; }
}
