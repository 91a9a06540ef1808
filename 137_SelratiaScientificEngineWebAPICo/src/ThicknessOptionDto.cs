/*
 * Pairs a thickness option id with its name; both must be set.
 */
using System;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record ThicknessOptionDto
{
    public required Guid Id { get; init; }
    public required string Name { get; init; }
}
