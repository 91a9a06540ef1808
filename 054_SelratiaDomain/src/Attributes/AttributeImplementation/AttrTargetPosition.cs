/*
 * Takes the target position from the Coordinates string of the CMYK print metadata attribute and
 * watches that attribute for changes. If the metadata is missing, the value is null.
 */
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public class AttrTargetPosition : AttributeCore<string>, IJobMeasEvalAttr
{
    private AttrJobMeasMetaDataCmykPrint? attrJobMeasMetaDataCmykPrint;

    protected override void InitDependencies()
    {
        attrJobMeasMetaDataCmykPrint = Context.GetOrCreateAttribute<AttrJobMeasMetaDataCmykPrint>();
        WatchDependencyChanges(attrJobMeasMetaDataCmykPrint);
    }

    protected override string? CalculateValue()
    {
        return attrJobMeasMetaDataCmykPrint?.Value?.Coordinates;
    }
}
