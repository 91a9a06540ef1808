/*
 * Exposes Hunter b as a double, taken from the LabChDto that AttrSelreRelCh computes.
 */
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.Hunter;

/// <summary>
/// Hunter b, taken from the shared SelreRel value.
/// </summary>
public class AttrHunterB : AttributeCore<double>,IJobMeasEvalAttr
{
    private AttrSelreRelCh attrSelreRelCh = null!;
    protected override void InitDependencies()
    {
        attrSelreRelCh = Context.GetOrCreateAttribute<AttrSelreRelCh>();
        WatchDependencyChanges(attrSelreRelCh);
    }

    protected override double CalculateValue()
    {
        // AttrSelreRelCh gives null when the CIE coordinates or the white point are missing. In
        // that case this returns NaN instead of throwing.
        return attrSelreRelCh.Value?.b ?? double.NaN;
    }
}
