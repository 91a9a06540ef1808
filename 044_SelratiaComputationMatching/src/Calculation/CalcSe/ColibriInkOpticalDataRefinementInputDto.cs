/*
 * Holds the same kinds of inputs as the calculation record, but with basic pigment and substrate
 * DTOs instead of configuration DTOs.
 */
using System.Collections.Generic;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe
{
    /// <summary>
    /// Positional parameters become init-only properties, yet the lists they hold can still be
    /// changed in place.
    /// </summary>
    public record ColibriInkOpticalDataRefinementInputDto(
        Geometry Geometry, 
        List<ColibriInkCalibrationSampleDto> CalibrationSamples, 
        List<BasicPigmentDto> Components, 
        List<InkSubstrateDto> Substrates,
        List<ThicknessDefinitionDto> ThicknessDefinitions,
        double DefaultThickness, 
        LightDto Light);
}
