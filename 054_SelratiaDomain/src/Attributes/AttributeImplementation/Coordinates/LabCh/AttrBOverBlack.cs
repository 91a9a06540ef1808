/*
 * Exposes the b component of the over-black LabCh value from AttrLabChOverBlack as a plain double,
 * without a compound result.
 */
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;

public class AttrBOverBlack : AttributeCore<double>,IJobMeasEvalAttr
{
    private AttrLabChOverBlack attrLabChOverBlack;

    protected override void InitDependencies()
    {
        attrLabChOverBlack = Context.GetOrCreateAttribute<AttrLabChOverBlack>();
        WatchDependencyChanges(attrLabChOverBlack);
    }

    protected override double CalculateValue()
    {
        // Gives NaN when AttrLabChOverBlack has no value, for example when its XYZ or illuminant
        // input is missing.
        return attrLabChOverBlack.Value?.b ?? double.NaN;
    }
}
