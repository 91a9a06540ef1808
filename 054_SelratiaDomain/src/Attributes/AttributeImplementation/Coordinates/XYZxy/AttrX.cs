/*
 * Exposes the tristimulus X of AttrXYZxy as a limit-checked compound result, recalculated whenever
 * AttrXYZxy changes.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;

public class AttrX : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr {
    private AttrXYZxy attrXyZxy = null!;

    protected override void InitDependencies() {
        attrXyZxy = Context.GetOrCreateAttribute<AttrXYZxy>();
        WatchDependencyChanges( attrXyZxy );
    }

    protected override AttrResultCompoundDouble CalculateValue() {
        // Missing coordinates give NaN, which still goes through CalcDoubleResultCompound.
        double x = attrXyZxy.Value?.X ?? double.NaN;
        return CalcDoubleResultCompound( x );
    }
}
