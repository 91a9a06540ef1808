/*
 * Exposes the DeltaHPrimeKm value of AttrDeltaE2000Result, not DeltaHPrime, as a limit-checked
 * compound double and watches only that result.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.E2000;

public class AttrDeltaE2000DeltaHPrimeSpectromagic : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private AttrDeltaE2000Result attrDeltaE2000Result = null!;

    protected override void InitDependencies()
    {
        attrDeltaE2000Result = Context.GetOrCreateAttribute<AttrDeltaE2000Result>();
        
        WatchDependencyChanges(attrDeltaE2000Result);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        // A missing result is passed on as NaN, unlike AttrDeltaE2000DeltaE, which returns an
        // empty compound in that case.
        var deltaHPrimeKm = attrDeltaE2000Result.Value?.DeltaHPrimeKm ?? double.NaN;

        return CalcDoubleResultCompound(deltaHPrimeKm);
    }
}
