/*
 * Exposes Hunter L as a double, taken from the LabChDto that AttrSelreRelCh computes.
 */
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.Hunter;

/// <summary>
/// Hunter L, taken from the shared SelreRel value.
/// </summary>
public class AttrHunterL : AttributeCore<double>,IJobMeasEvalAttr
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
        return attrSelreRelCh.Value?.L ?? double.NaN;
    }
}
