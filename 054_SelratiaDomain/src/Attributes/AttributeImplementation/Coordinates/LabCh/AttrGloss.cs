/*
 * Reads gloss directly from the typed context rather than from another attribute. It wraps the
 * value in a compound result through CalcDoubleResultCompound.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;

public class AttrGloss : LimitAttribute<AttrResultCompoundDouble>,IJobMeasEvalAttr
{
    /// <summary>
    /// Left empty because the value depends on no other attribute, so nothing is passed to
    /// WatchDependencyChanges.
    /// </summary>
    protected override void InitDependencies()
    {
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        // Requests the context as IHasGloss. A null Gloss becomes NaN before it is wrapped.
        var doubleValue = GetTypedContextWithCheck<IHasGloss>().Gloss ?? double.NaN;
        return CalcDoubleResultCompound(doubleValue);
    }
}
