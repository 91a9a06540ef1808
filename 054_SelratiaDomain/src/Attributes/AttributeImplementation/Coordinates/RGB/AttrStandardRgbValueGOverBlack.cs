/*
 * Returns the G channel of the over-black RGB result from AttrStandardRgbResultOverBlack as an
 * int.
 */
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.RGB;

public class AttrStandardRgbValueGOverBlack : AttributeCore<int>,IJobMeasEvalAttr
{
    private AttrStandardRgbResultOverBlack attrStandardRgbResultOverBlack = null!;
    protected override void InitDependencies()
    {
        attrStandardRgbResultOverBlack = Context.GetOrCreateAttribute<AttrStandardRgbResultOverBlack>();
        WatchDependencyChanges(attrStandardRgbResultOverBlack);
    }

    protected override int CalculateValue()
    {
        // There is no null check, so a null Value throws here. The packed variant instead logs and
        // returns -1.
        return attrStandardRgbResultOverBlack.Value.G;
    }
}
