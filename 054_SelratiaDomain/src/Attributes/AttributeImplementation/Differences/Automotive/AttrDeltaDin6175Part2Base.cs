/*
 * Computes one delta value between the target LabCh and the measured LabCh at the configured
 * aspecular angle, using the injected effect-delta calculator. Subclasses supply only the Paintout
 * flag, which is passed to the calculator unchanged. Any missing input, evaluation in the linked
 * job-measurement context itself, or a null from the calculator gives a default
 * AttrResultCompoundDouble.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;
using Selratia.Domain.Attributes.AttributeImplementation.Info;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Automotive
{
    public abstract class AttrDeltaDin6175Part2Base : LimitAttribute<AttrResultCompoundDouble>
    {
        private readonly IDeltaEEffCalculator deltaEEffCalculator;

        protected AttrDeltaDin6175Part2Base(IDeltaEEffCalculator deltaEEffCalculator)
        {
            this.deltaEEffCalculator = deltaEEffCalculator;
        }
        #region Dependencies

        private AttrTargetLabCh attrTargetLabCh;
        private AttrLabCh attrLabCh;
        private AttrParameterAspecularAngle attrParameterAspecularAngle;

        protected override void InitDependencies()
        {
            attrTargetLabCh = Context.GetOrCreateAttribute<AttrTargetLabCh>();
            WatchDependencyChanges(attrTargetLabCh);
            attrLabCh = Context.GetOrCreateAttribute<AttrLabCh>();
            WatchDependencyChanges(attrLabCh);
            attrParameterAspecularAngle = Context.GetOrCreateAttribute<AttrParameterAspecularAngle>();
            WatchDependencyChanges(attrParameterAspecularAngle);
        }
        #endregion

        protected override AttrResultCompoundDouble CalculateValue()
        {
            // In the linked job-measurement evaluation context itself no comparison is made, and
            // the default compound is returned.
            if (Context ==
                Context.GetLinkedContext<JobMeasEvalAttributeContext>()) return new AttrResultCompoundDouble();

            var targetLabCh = attrTargetLabCh.Value;
            var attributeLabCh = attrLabCh.Value;
            if (targetLabCh == null || attributeLabCh == null)
                return new AttrResultCompoundDouble();
            var value = attrParameterAspecularAngle.Value;
            // The type pattern matches only a non-null double, which is then wrapped. Otherwise
            // execution falls through to the default compound.
            if (deltaEEffCalculator.Calculate(targetLabCh, attributeLabCh, value, Paintout) is double result)
                return CalcDoubleResultCompound(result);
            return new AttrResultCompoundDouble();

        }

        /// <summary>
        /// Each concrete subclass fixes this flag; its only use is as the last argument to the
        /// calculator.
        /// </summary>
        protected abstract bool Paintout { get; }
    }

}
