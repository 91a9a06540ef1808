/*
 * Immutable tolerance entry for one tolerance type and illuminant/observer pair, with optional
 * lower bounds and required upper bounds, each split into inner and outer.
 */
using Selratia.ColorHub.Domain.ColorAggregate;
using System;

namespace Selratia.ColorHub.Domain.ShadeAggregate
{
    public class ShadeTolerance : DomainObject
    {
        /// <summary>
        /// Chains to the parameterless base, so Id and the dates are not set here. No check orders
        /// the bounds, so an inner value above its outer one is accepted.
        /// </summary>
        public ShadeTolerance(
             Guid toleranceTypeId,
    IlluminantObserverEnum illuminantObserver,
    double? lowerOuterTolerance,
    double? lowerInnerTolerance,
    double upperInnerTolerance,
    double upperOuterTolerance)
        {
            ToleranceTypeId = toleranceTypeId;
            IlluminantObserver = illuminantObserver;
            LowerOuterTolerance = lowerOuterTolerance;
            LowerInnerTolerance = lowerInnerTolerance;
            UpperInnerTolerance = upperInnerTolerance;
            UpperOuterTolerance = upperOuterTolerance;
        }

        public Guid ToleranceTypeId { get; private set; } 
        public IlluminantObserverEnum IlluminantObserver { get; private set; } 
        public double? LowerOuterTolerance { get; private set; }
        public double? LowerInnerTolerance { get; private set; }
        public double UpperInnerTolerance { get; private set; }
        public double UpperOuterTolerance { get; private set; } 


    }
}
