/*
 * Exposes the total DIN99 delta E as a limit-checked compound double. It reads AttrDinE99Result
 * from the same context and watches only that result.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Din99;

public class AttrDinE99DeltaE : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private AttrDinE99Result attrDinE99Result = null!;
    
    protected override void InitDependencies()
    {
        attrDinE99Result = Context.GetOrCreateAttribute<AttrDinE99Result>();
        
        WatchDependencyChanges(attrDinE99Result);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        // A null DIN99 result becomes NaN rather than an empty compound.
        var deltaE99 = attrDinE99Result.Value?.DeltaE99 ?? double.NaN;

        return CalcDoubleResultCompound(deltaE99);
    }
}
