/*
 * Computes the distance in the a,b plane between this measurement's AttrLabCh and the AttrLabCh
 * found in the target context. Both the local AttrLabCh and AttrTargetContext are watched.
 */
using System;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using JetBrains.Annotations;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences;

[UsedImplicitly]
public class AttrDeltaCh : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private AttrLabCh attrLabCh;
    private AttrTargetContext attrTargetContext;

    protected override void InitDependencies()
    {
        attrLabCh = Context.GetOrCreateAttribute<AttrLabCh>();
        WatchDependencyChanges(attrLabCh);

        attrTargetContext = Context.GetOrCreateAttribute<AttrTargetContext>();
        WatchDependencyChanges(attrTargetContext);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        // The target's AttrLabCh is fetched on each calculation, so it follows whichever context
        // AttrTargetContext currently holds.
        var labChTarget = attrTargetContext.Value.GetOrCreateAttribute<AttrLabCh>();

        // When the target yields this very instance, the measurement would be compared with
        // itself, so NaN is returned instead of 0.
        if (labChTarget == attrLabCh)
        {
            return CalcDoubleResultCompound(double.NaN);
        }

        var aMeas = attrLabCh.Value.a;
        var bMeas = attrLabCh.Value.b;

        var aTarg = labChTarget.Value.a;
        var bTarg = labChTarget.Value.b;

        // This is the Euclidean distance of the a and b differences: for example, measured (3, 4)
        // against target (0, 0) gives 5.
        return CalcDoubleResultCompound(Math.Sqrt(Math.Pow(aMeas - aTarg, 2) + Math.Pow(bMeas - bTarg, 2)));
    }
}
