/*
 * Immutable bundle of calibration samples together with the substrates and thickness
 * configurations they are exported with.
 */
using Selratia.ScientificEngine.WebAPI.Contracts;

namespace Selratia.Computation.Matching.Ink;

public record KnownSamplesExportData(
     List<CalibrationSampleDto> CalibrationSamples,
     List<SubstrateDto> Substrates,
     List<ThicknessConfigurationDto> ThicknessConfigurations
 );
