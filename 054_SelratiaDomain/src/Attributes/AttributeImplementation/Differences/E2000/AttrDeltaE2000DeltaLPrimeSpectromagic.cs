/*
 * Exposes the DeltaLPrimeKm value of AttrDeltaE2000Result, not DeltaLPrime, as a limit-checked
 * compound double and watches only that result.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.E2000;

public class AttrDeltaE2000DeltaLPrimeSpectromagic : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private AttrDeltaE2000Result attrDeltaE2000Result = null!;

    protected override void InitDependencies()
    {
        attrDeltaE2000Result = Context.GetOrCreateAttribute<AttrDeltaE2000Result>();
        
        WatchDependencyChanges(attrDeltaE2000Result);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        // A missing result becomes NaN, in contrast to AttrDeltaE2000DeltaE, which returns an
        // empty compound.
        var deltaLPrimeKm = attrDeltaE2000Result.Value?.DeltaLPrimeKm ?? double.NaN;

        return CalcDoubleResultCompound(deltaLPrimeKm);
    }
}
