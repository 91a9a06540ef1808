/*
 * Immutable bundle that groups one ink ingredient set with the substrates, thickness
 * configurations and calibration samples exported alongside it.
 */
using Selratia.ScientificEngine.WebAPI.Contracts;

namespace Selratia.Computation.Matching.Ink;

public record IngredientSetExportData(
    InkIngredientSetDto IngredientSet,
    List<SubstrateDto> Substrates,
    List<ThicknessConfigurationDto> ThicknessConfigurations,
    List<CalibrationSampleDto> CalibrationSamples
);
