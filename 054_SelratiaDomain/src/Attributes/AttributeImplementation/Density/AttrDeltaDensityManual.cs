/*
 * Measures how far the computed density lies from a manually entered density, as an absolute
 * difference for the limit check. The measured side comes from AttrDensity in this context, and
 * the manual side comes from AttrDensityManual in the context held by AttrTargetContext.
 */
using System;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density
{
    public class AttrDeltaDensityManual : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrDensity attrDensity;
        private AttrTargetContext attrTargetContext;

        /// <summary>
        /// Both dependencies are required, so a missing one throws here during initialisation
        /// instead of yielding NaN later.
        /// </summary>
        protected override void InitDependencies()
        {
            attrDensity = Context.GetOrCreateAttribute<AttrDensity>();
            if (attrDensity == null)
            {
                throw new Exception("Could not find AttrDensityResult!");
            }
            WatchDependencyChanges(attrDensity);

            attrTargetContext = Context.GetOrCreateAttribute<AttrTargetContext>();
            if (attrTargetContext == null)
            {
                throw new Exception("Could not find AttrTargetContext!");
            }
            WatchDependencyChanges(attrTargetContext);

        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            var attrDensityManual = attrTargetContext.Value?.GetOrCreateAttribute<AttrDensityManual>();
            // The result is NaN when there is no target context, no manual attribute, no measured
            // density or no manual entry.
            if (attrDensityManual == null || attrDensity?.Value == null || !attrDensityManual.Value.HasValue)
            {
                return CalcDoubleResultCompound(double.NaN);
            }

            // The difference is unsigned: measured 1.40 against manual 1.52 gives 0.12, and so
            // does 1.64 against 1.52.
            var result = Math.Abs(attrDensity.Value.Value - attrDensityManual.Value.Value);
            return CalcDoubleResultCompound(result);
        }
    }
}
