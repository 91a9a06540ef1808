/*
 * Takes basic pigments and substrate configurations, and refers to thickness definitions only
 * through their Guid identifiers rather than full DTOs.
 */
using System;
using System.Collections.Generic;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe
{
    /// <summary>
    /// The Guid list carries no thickness values, so DefaultThickness is the only numeric thickness
    /// this record holds.
    /// </summary>
    public record ColibriInkThicknessAndSubstrateCalibrationInputDto(
        Geometry Geometry, 
        List<ColibriInkCalibrationSampleDto> CalibrationSamples, 
        List<BasicPigmentDto> Components, 
        List<InkSubstrateConfigDto> SubstrateConfigs,
        List<Guid> ThicknessDefinitionIds,
        double DefaultThickness, 
        LightDto Light);
}
