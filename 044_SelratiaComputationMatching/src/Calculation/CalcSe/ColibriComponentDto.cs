/*
 * Immutable record pairing a pigment's configuration with its optical data as one component.
 */
using Selratia.Compute.Abstractions;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record ColibriComponentDto(
    PigmentConfigDto Config,
    ColibriPigmentOpticalDataDto OpticalData
);
