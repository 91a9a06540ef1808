/*
 * Exposes the CMY spread from AttrSpreadResult as a limit-checked result. The empty spread result,
 * or a pure-black target, gives NaN here.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density;

public class AttrToneSpread : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr {
    private AttrSpreadResult attrSpreadResult = null!;

    protected override void InitDependencies() {
        attrSpreadResult = Context.GetOrCreateAttribute<AttrSpreadResult>();
        WatchDependencyChanges( attrSpreadResult );
    }

    protected override AttrResultCompoundDouble CalculateValue() {
        double cmySpread = attrSpreadResult.Value.CmySpread;
        return CalcDoubleResultCompound( cmySpread );
    }
}
