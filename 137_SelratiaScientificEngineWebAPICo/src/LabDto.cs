/*
 * Record of the L, A and B components as doubles.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record LabDto
{
    public required double L { get; init; }
    public required double A { get; init; }
    public required double B { get; init; }
}
