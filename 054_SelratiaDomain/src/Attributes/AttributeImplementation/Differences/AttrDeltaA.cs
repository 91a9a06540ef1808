/*
 * Exposes the DeltaA component of this context's AttrDeltaELabCh result as a compound double;
 * InitDependencies must run before CalculateValue.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences;

public class AttrDeltaA : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private AttrDeltaELabCh attrDeltaELabCh;

    #region Overrides of AttributeBase

    protected override void InitDependencies()
    {
        attrDeltaELabCh = Context.GetOrCreateAttribute<AttrDeltaELabCh>();
        WatchDependencyChanges(attrDeltaELabCh);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        // There is no null guard here; the shown failure paths of AttrDeltaELabCh return a
        // NaN-based result rather than null.
        var deltaA = attrDeltaELabCh.Value.DeltaA;
        return CalcDoubleResultCompound(deltaA);
    }

    #endregion
}
