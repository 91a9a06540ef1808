/*
 * Exposes the total delta E of the adjusted CMC result as a limit-checked compound double, read
 * from AttrAdjustedCmcResult, which is the one dependency it watches.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Constants.Attributes;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Cmc;

public class AttrAdjustedCmcDeltaE : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private AttrAdjustedCmcResult attrCmcResult = null!;

    protected override void InitDependencies()
    {
        attrCmcResult = Context.GetOrCreateAttribute<AttrAdjustedCmcResult>();
        
        WatchDependencyChanges(attrCmcResult);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        // If there is no adjusted result, NaN is passed to CalcDoubleResultCompound rather than an
        // empty compound being returned.
        var deltaE = attrCmcResult.Value?.DeltaE ?? double.NaN;

        return CalcDoubleResultCompound(deltaE);
    }
}
