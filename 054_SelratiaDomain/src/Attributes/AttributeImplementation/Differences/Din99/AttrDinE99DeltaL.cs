/*
 * Exposes the delta L component of the DIN99 difference as a limit-checked compound double. It
 * reads AttrDinE99Result from the same context and watches only that result.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Constants.Attributes;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Din99;

public class AttrDinE99DeltaL : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private AttrDinE99Result attrDinE99Result = null!;
    
    protected override void InitDependencies()
    {
        attrDinE99Result = Context.GetOrCreateAttribute<AttrDinE99Result>();
        
        WatchDependencyChanges(attrDinE99Result);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        // Without a DIN99 result, for instance when either LabCh99 is missing, the value passed on
        // is NaN.
        var deltaL99 = attrDinE99Result.Value?.DeltaL99 ?? double.NaN;

        return CalcDoubleResultCompound(deltaL99);
    }
}
