/*
 * Reports the gap between the measured spot colour tone value and its target from the dot-gain
 * attributes, as a compound double for limit checks.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density
{
    public class AttrDeltaSpotColorToneValue : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrSpotColorToneValue attrSpotColorToneValue;
        private DotGain.AttrTargetSctv attrTargetSctv;

        protected override void InitDependencies()
        {
            attrSpotColorToneValue = Context.GetOrCreateAttribute<AttrSpotColorToneValue>();
            WatchDependencyChanges(attrSpotColorToneValue);

            attrTargetSctv = Context.GetOrCreateAttribute<DotGain.AttrTargetSctv>();
            WatchDependencyChanges(attrTargetSctv);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            var measured = attrSpotColorToneValue.Value.Value;
            var target = attrTargetSctv.Value;
            // The sign is kept, so a measured 42 against a target of 40 gives 2 and a measured 38
            // gives -2.
            var result = measured - target;
            return CalcDoubleResultCompound(result);
        }
    }
}
