/*
 * Turns domain lights into scientific-engine light DTOs: DomainLight2SeLightDto maps each light,
 * keeping list order, through GetLightDto, which hands the target data-point count, the light's
 * observer and illuminant, and the bandpass state to LightDtoFactory.
 */
using Selratia.Computation.Matching.Factories;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.ScientificEngine.Abstractions;
using BandpassCorrectedState = Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Computation.Matching.Calculation
{
    public class Poco2SeLightWrapper : IPoco2SeLightWrapper
    {
        public List<LightDto> DomainLight2SeLightDto(List<Light> lights, int targetNumberOfDataPoints, BandpassCorrectedState bandpassCorrectedState)
        {
            return lights.Select(l => GetLightDto(l, targetNumberOfDataPoints, bandpassCorrectedState)).ToList();
        }

        public LightDto GetLightDto(Light light, int targetNumberOfDataPoints, BandpassCorrectedState bandpassCorrectedState)
        {
            // The bandpass state is converted to its Specify form first and then to the
            // spectrometer form, which is the type this factory call takes.
            return LightDtoFactory.CreateFromLightCalculationParameter(targetNumberOfDataPoints, 
                light.Observer, light.Illuminant, bandpassCorrectedState.ConvertToSpecify().ConvertToSpectrometer());
        }
    }
}
