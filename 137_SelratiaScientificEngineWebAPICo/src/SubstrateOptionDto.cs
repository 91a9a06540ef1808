/*
 * Pairs a substrate id with its name; both must be set.
 */
using System;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record SubstrateOptionDto
{
    public required Guid Id { get; init; }
    public required string Name { get; init; }
}
