/*
 * Record pairing an integer rc array with a double sd array.
 */
namespace Selratia.ScientificEngine.Abstractions;

public record FitQualityDto(int[] rc, double[] sd);
