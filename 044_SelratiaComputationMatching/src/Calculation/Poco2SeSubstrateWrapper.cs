/*
 * Turns a substrate under a spectrum condition into the engine's measured-substrate DTO by having
 * the factory build the substrate model and converting it.
 */
using Selratia.Compute.Abstractions.Enums;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Factories;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Computation.Matching.Calculation
{
    public class Poco2SeSubstrateWrapper: IPoco2SeSubstrateWrapper
    {
        private SubstrateFactory substrateFactory;

        public Poco2SeSubstrateWrapper(SubstrateFactory substrateFactory)
        {
            this.substrateFactory = substrateFactory;
        }

        /// <summary>
        /// Each call builds a fresh model through the factory and nothing is cached.
        /// </summary>
        public ColibriMeasuredSubstrateDto GetSubstrateDto(Substrate substrate, SpectrumCondition spectrumCondition)
        {
            return substrateFactory.Create(substrate, spectrumCondition).ToDto();
        }
    }
}
