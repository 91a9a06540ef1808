/*
 * Record bundling a formulation, a concentration array, a pigment count and a pig index array.
 */
namespace Selratia.ScientificEngine.Abstractions;

public record BatchInputDto(SampleFormulationDto formulation, double[] concentration, int number_of_pigments, int[] pig);
