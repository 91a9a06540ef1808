/*
 * Exposes the illuminant name from the color inconstancy result as a string attribute.
 * InitDependencies gets AttrColorInconstancyResult and registers it with WatchDependencyChanges.
 */
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.ColorInconstancy;

public class AttrColorInconstancyIlluminant : AttributeCore<string>,IJobMeasEvalAttr
{
    AttrColorInconstancyResult attrColorInconstancyResult;
    protected override void InitDependencies()
    {
        attrColorInconstancyResult = Context.GetOrCreateAttribute<AttrColorInconstancyResult>();
        WatchDependencyChanges(attrColorInconstancyResult);
    }

    protected override string CalculateValue()
    {
        // Yields null when the result has no ColorInconstancyIlluminant, but Value itself is
        // dereferenced directly, so a null Value throws.
        return attrColorInconstancyResult.Value.ColorInconstancyIlluminant?.Illuminant;
    }
}
