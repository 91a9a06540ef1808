/*
 * Exposes the delta a component of the DIN99 difference as a limit-checked compound double. It
 * takes the value from AttrDinE99Result in the same context and watches only that result.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Constants.Attributes;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Din99;

public class AttrDinE99DeltaA : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private AttrDinE99Result attrDinE99Result = null!;
    
    protected override void InitDependencies()
    {
        attrDinE99Result = Context.GetOrCreateAttribute<AttrDinE99Result>();
        
        WatchDependencyChanges(attrDinE99Result);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        // A null DIN99 result, for example while no target context is known yet, gives NaN.
        var deltaA99 = attrDinE99Result.Value?.DeltaA99 ?? double.NaN;

        return CalcDoubleResultCompound(deltaA99);
    }
}
