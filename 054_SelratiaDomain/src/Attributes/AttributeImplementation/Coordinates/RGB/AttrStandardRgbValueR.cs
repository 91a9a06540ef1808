/*
 * Returns the R channel of the RGB result from AttrStandardRgbResult as an int.
 */
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.RGB;

public class AttrStandardRgbValueR : AttributeCore<int>, IJobMeasEvalAttr
{
    private AttrStandardRgbResult attrStandardRgbResult;
    protected override void InitDependencies()
    {
        attrStandardRgbResult = Context.GetOrCreateAttribute<AttrStandardRgbResult>();
        WatchDependencyChanges(attrStandardRgbResult);
    }

    protected override int CalculateValue()
    {
        // There is no null check, so a null Value throws here rather than giving a fallback.
        return attrStandardRgbResult.Value.R;
    }
}
