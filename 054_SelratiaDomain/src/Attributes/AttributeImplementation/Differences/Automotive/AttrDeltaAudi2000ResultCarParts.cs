/*
 * Fixes the shared delta calculation to the car-parts weighting. CalculateValue passes true, so
 * GetParams in the base uses kL 2.0, kC 1.8 and kH 1.2 before the delta calculator runs. All
 * inputs and fallbacks come from the base.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;
using Selratia.Domain.Attributes.AttributeImplementation._Spectrum;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Automotive
{
    public class AttrDeltaAudi2000ResultCarParts : AttrDeltaAudi2000Result
    {
        public AttrDeltaAudi2000ResultCarParts(IDeltaAudi2000Calculator deltaAudi2000Calculator, ICieCoordinateCalculator cieCoordinateCalculator, ColibriSpectrumDtoCalculator colibriSpectrumDtoCalculator) : base(deltaAudi2000Calculator, cieCoordinateCalculator, colibriSpectrumDtoCalculator)
        {
        }

        protected override IDeltaAudi2000 CalculateValue()
        {
            return CalculateValue(true);
        }
    }
}
