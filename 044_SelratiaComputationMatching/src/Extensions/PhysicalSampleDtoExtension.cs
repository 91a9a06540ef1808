/*
 * Builds an engine batch input from a physical sample and a formulation, copying the sample's
 * concentration, pigment count and pigment field unchanged; the Colibri wrapper overload unwraps
 * its inner sample and delegates.
 */
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Extensions;

public static class PhysicalSampleDtoExtension
{
    public static BatchInputDto ToBatchInputDto(this ColibriPhysicalSampleDto physicalSampleDto,
        SampleFormulationDto sampleFormulationDto)
    {
        // Delegating keeps both overloads mapping identically.
        return physicalSampleDto.PhysicalSampleDto.ToBatchInputDto(sampleFormulationDto);
    }

    public static BatchInputDto ToBatchInputDto(this PhysicalSampleDto physicalSampleDto,
        SampleFormulationDto sampleFormulationDto)
    {
        return new BatchInputDto(
            formulation: sampleFormulationDto,
            concentration: physicalSampleDto.conc,
            number_of_pigments: physicalSampleDto.pigs,
            pig: physicalSampleDto.pig);
    }
}
