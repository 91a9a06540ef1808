using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

/// <summary>
///     Colibri DTO representing a basic pigment configuration with static optical data.
/// </summary>
/// <param name="Config">The static configuration of the pigment.</param>
/// <param name="OpticalData">The optical characterization of the pigment.</param>
public record ColibriBasicPigmentDto(PigmentConfigDto Config, ColibriPigmentOpticalDataDto OpticalData);
