/*
 * Gives the sample's display name. It watches both the CMYK print metadata attribute and the
 * context's Measurement property, so a change to either one is tracked.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.AttributeContextImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SampleInfo;

public class AttrSampleName : AttributeCore<string>, IJobMeasEvalAttr
{
    AttrJobMeasMetaDataCmykPrint? attrJobMeasMetaDataCmykPrint;

    protected override void InitDependencies()
    {
        attrJobMeasMetaDataCmykPrint = Context.GetOrCreateAttribute<AttrJobMeasMetaDataCmykPrint>();
        WatchDependencyChanges(attrJobMeasMetaDataCmykPrint);
        WatchPropertyChanges(Context, nameof(IJobMeasEvalContext.Measurement));
    }

    protected override string? CalculateValue()
    {
        var name = GetTypedContextWithCheck<IJobMeasEvalContext>().Measurement.Name;
        // A null or empty measurement name falls back to GenericDisplayName. That fallback may
        // itself be null, so the result can be null.
        if (!string.IsNullOrEmpty(name))
            return name;
        return attrJobMeasMetaDataCmykPrint?.Value?.GenericDisplayName;
    }
}
