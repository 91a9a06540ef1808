/*
 * Bundles one light with two spectra, a and b, as a single immutable input record.
 */
namespace Selratia.ScientificEngine.Abstractions;

public record CalcDeltaEInputDto(LightDto light, double[] spectrum_a, double[] spectrum_b)
{
}
