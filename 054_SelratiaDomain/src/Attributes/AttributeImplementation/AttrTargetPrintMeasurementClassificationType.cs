/*
 * Derives the print measurement classification of the current target from the print metadata
 * attribute of the target context, recalculating whenever the watched AttrTargetContext changes.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public class AttrTargetPrintMeasurementClassificationType : AttributeCore<PrintMeasurementClassificationType>, IJobMeasEvalAttr 
{
    private AttrTargetContext attrTargetContext;

    protected override void InitDependencies()
    {
        attrTargetContext = Context.GetOrCreateAttribute<AttrTargetContext>();
        WatchDependencyChanges(attrTargetContext);
    }
    protected override PrintMeasurementClassificationType CalculateValue()
    {
        // If the target context is absent, is not an IAttributeContext, or has no metadata, null
        // is passed to FromEnumOrDefault, which decides the fallback.
        return PrintMeasurementClassificationType.FromEnumOrDefault(
            (attrTargetContext.Value as IAttributeContext)?.GetOrCreateAttribute<AttrJobMeasMetaDataPrint>()?.Value
                ?.Classification);
    }
}
