/*
 * Exposes the total delta E of AttrCmcResult as a limit-checked compound double. That CMC result,
 * fetched or created in the same context, is the single dependency watched.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Constants.Attributes;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Cmc;

public class AttrCmcDeltaE : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private AttrCmcResult attrCmcResult = null!;

    protected override void InitDependencies()
    {
        attrCmcResult = Context.GetOrCreateAttribute<AttrCmcResult>();
        
        WatchDependencyChanges(attrCmcResult);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        // A null CMC result becomes NaN before it reaches CalcDoubleResultCompound.
        var deltaE = attrCmcResult.Value?.DeltaE ?? double.NaN;

        return CalcDoubleResultCompound(deltaE);
    }
}
