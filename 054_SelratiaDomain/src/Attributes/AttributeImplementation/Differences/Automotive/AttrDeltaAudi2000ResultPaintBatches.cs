/*
 * Fixes the shared delta calculation to the paint-batches weighting. CalculateValue passes false,
 * so GetParams in the base sets kL, kC and kH all to 1.0 before the delta calculator runs. All
 * inputs and fallbacks come from the base.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;
using Selratia.Domain.Attributes.AttributeImplementation._Spectrum;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Automotive
{
    public class AttrDeltaAudi2000ResultPaintBatches : AttrDeltaAudi2000Result
    {
        public AttrDeltaAudi2000ResultPaintBatches(IDeltaAudi2000Calculator deltaAudi2000Calculator, ICieCoordinateCalculator cieCoordinateCalculator, ColibriSpectrumDtoCalculator colibriSpectrumDtoCalculator) : base(deltaAudi2000Calculator, cieCoordinateCalculator, colibriSpectrumDtoCalculator)
        {
        }
        protected override IDeltaAudi2000 CalculateValue()
        {
            return CalculateValue(false);
        }
    }
}
