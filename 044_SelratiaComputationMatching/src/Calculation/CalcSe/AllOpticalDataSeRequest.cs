/*
 * Immutable request that carries the optical data calculation input.
 */
namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record AllOpticalDataSeRequest(ColibriOpticalDataCalculationInputDto OpticalDataCalculationInput);
