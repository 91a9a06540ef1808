/*
 * Holds colour differences, a grey-scale value and an attribute type. Empty sets every number to
 * NaN and the attribute to DeltaE. Record equality uses double.Equals, so two Empty values compare
 * equal.
 */
using Selratia.Domain.Constants.Attributes;

namespace Selratia.Domain.Tuples
{
    public record ExposedPredictionDeltaCoordinates(double DeltaE, double DeltaL, double DeltaA, double DeltaB, double DeltaC, double DeltaH, double GreyScaleIso105A05, AttributeType AttributeType)
    {
        public static ExposedPredictionDeltaCoordinates Empty()
        {
            return new ExposedPredictionDeltaCoordinates(double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, AttributeType.DeltaE);
        }
    }
}
