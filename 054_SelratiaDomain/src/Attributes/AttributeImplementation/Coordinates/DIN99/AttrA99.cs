/*
 * Projects the a component out of the DIN99 LabCh value that AttrLabCh99 computes, adding no logic
 * of its own.
 */
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.DIN99;

public class AttrA99 : AttributeCore<double>,IJobMeasEvalAttr
{
    private AttrLabCh99 attrLabCh99 = null!;

    protected override void InitDependencies()
    {
        attrLabCh99 = Context.GetOrCreateAttribute<AttrLabCh99>();
        WatchDependencyChanges(attrLabCh99);
    }

    protected override double CalculateValue()
    {
        // Value is read without a null check, so a missing LabCh99 result throws rather than
        // giving NaN.
        return attrLabCh99.Value.a;
    }
}
