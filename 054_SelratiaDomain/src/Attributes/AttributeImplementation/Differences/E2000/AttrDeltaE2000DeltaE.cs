/*
 * Exposes the total delta E 2000 of AttrDeltaE2000Result as a limit-checked compound double and
 * watches only that result.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.E2000;

public class AttrDeltaE2000DeltaE : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private AttrDeltaE2000Result attrDeltaE2000Result = null!;

    protected override void InitDependencies()
    {
        attrDeltaE2000Result = Context.GetOrCreateAttribute<AttrDeltaE2000Result>();
        
        WatchDependencyChanges(attrDeltaE2000Result);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        var deltaE2000Cluster = attrDeltaE2000Result.Value;

        // A missing result gives an empty compound here, whereas the CMC, DIN99 and
        // prime-component attributes pass NaN to CalcDoubleResultCompound instead.
        if (deltaE2000Cluster is null)
        {
            return new AttrResultCompoundDouble();
        }

        var deltaE2000 = deltaE2000Cluster.DeltaE2000;

        return CalcDoubleResultCompound(deltaE2000);
    }
}
