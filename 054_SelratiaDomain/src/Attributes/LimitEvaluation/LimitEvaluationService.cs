/*
 * Computes a limit index for a sample against a target: both spectra are turned into CIE
 * coordinates for the given illuminant and observer, and a colour difference chosen by the limit's
 * attribute type is passed to limit.Evaluate. Only DeltaE and DeltaE2000 limits are handled; any
 * other type gives null.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.Differences.E2000;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Constants.Attributes;

namespace Selratia.Domain.Attributes.LimitEvaluation
{
    public class LimitEvaluationService
    {
        private readonly IDeltaE2000Calculator deltaE2000Calculator;
        private readonly ICieCoordinateCalculator cieCoordinateCalculator;
        private readonly IDeltaECalculator deltaECalculator;

        public LimitEvaluationService(IDeltaE2000Calculator deltaE2000Calculator,
            ICieCoordinateCalculator cieCoordinateCalculator,
            IDeltaECalculator deltaECalculator)
        {
            this.deltaE2000Calculator = deltaE2000Calculator;
            this.cieCoordinateCalculator = cieCoordinateCalculator;
            this.deltaECalculator = deltaECalculator;
        }
        
        public int? Evaluate(
            AttributeContext context,
            IJobLimit limit,
            ColibriSpectrumDto targetSpectrum,
            ColibriSpectrumDto sampleSpectrum,
            IlluminantObserver illuminantObserver)
        {

            // Both conversions run before the type check, so they also run when the result is
            // null.
            var actualCieCoordinates = cieCoordinateCalculator.CalculateFromSpectrum(sampleSpectrum.SpectrumDto, illuminantObserver);
            var targetCieCoordinates = cieCoordinateCalculator.CalculateFromSpectrum(targetSpectrum.SpectrumDto, illuminantObserver);

            var attributeType = AttributeType.GetAttributeType(limit.AttributeTypeOid);
            // Compared by reference against the static AttributeType instances.
            if(ReferenceEquals(attributeType, AttributeType.DeltaE))
            {
                // This calculator takes the sample coordinates first, while the DeltaE2000 call
                // below takes the target first.
                var deltaEResult = deltaECalculator.Calculate(actualCieCoordinates, targetCieCoordinates);
                // The index written by Evaluate is returned as is and may be null.
                limit.Evaluate(deltaEResult.DeltaE, out var deltaE);
                return deltaE;
            }
            if (ReferenceEquals(attributeType, AttributeType.DeltaE2000DeltaE))
            {
                // The DeltaE2000 weighting factors come from that attribute's parameters in this
                // context, so results follow the job configuration. Without parameters the
                // CIEDE2000 reference weighting factors of 1 are used.
                var e2000Attr = context.GetOrCreateAttribute<AttrDeltaE2000Result>();
                var e2000Param = e2000Attr.GetParameter<ParametersDeltaE2000>(e2000Attr);
                var deltaE2000Result = deltaE2000Calculator.Calculate(targetCieCoordinates, actualCieCoordinates, e2000Param?.DeltaE2000Kl ?? 1, e2000Param?.DeltaE2000Kc ?? 1, e2000Param?.DeltaE2000Kh ?? 1);
                limit.Evaluate(deltaE2000Result.DeltaE2000, out var deltaE);
                return deltaE;
            }
            
            // Limits of other attribute types yield no index.
            return null;
        }
    }
}
