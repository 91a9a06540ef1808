/*
 * Exposes the blue channel of the standard RGB result as an integer, recomputed when that result
 * changes. A missing upstream input gives 0, because the RGB attribute returns black instead of
 * null.
 */
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.RGB;

public class AttrStandardRgbValueB : AttributeCore<int>, IJobMeasEvalAttr
{
    private AttrStandardRgbResult attrStandardRgbResult;

    protected override void InitDependencies()
    {
        attrStandardRgbResult = Context.GetOrCreateAttribute<AttrStandardRgbResult>();
        WatchDependencyChanges(attrStandardRgbResult);
    }

    protected override int CalculateValue() => attrStandardRgbResult.Value.B;
}
