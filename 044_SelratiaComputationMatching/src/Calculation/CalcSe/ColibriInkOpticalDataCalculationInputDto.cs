/*
 * Bundles geometry, calibration samples, pigment and substrate configurations, thickness
 * definitions, a default thickness and light into one positional record.
 */
using System.Collections.Generic;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe
{
    /// <summary>
    /// Record equality compares these lists by reference, so two instances whose lists hold equal
    /// items still differ.
    /// </summary>
    public record ColibriInkOpticalDataCalculationInputDto(
        Geometry Geometry, 
        List<ColibriInkCalibrationSampleDto> CalibrationSamples, 
        List<PigmentConfigDto> Components, 
        List<InkSubstrateConfigDto> SubstrateConfigs,
        List<ThicknessDefinitionDto> ThicknessDefinitions,
        double DefaultThickness, 
        LightDto Light);
}
