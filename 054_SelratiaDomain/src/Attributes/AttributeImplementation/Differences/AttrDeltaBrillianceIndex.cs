/*
 * Reports NaN on every calculation and registers no dependencies, so no other attribute is
 * watched.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences;

public class AttrDeltaBrillianceIndex : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    #region Overrides of AttributeBase

    protected override void InitDependencies()
    {
        
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        // The NaN is still wrapped by CalcDoubleResultCompound, so consumers receive a compound
        // result rather than a bare double.
        return CalcDoubleResultCompound(double.NaN);
    }

    #endregion
}
