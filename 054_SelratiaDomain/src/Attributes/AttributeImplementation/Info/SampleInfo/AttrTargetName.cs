/*
 * Picks the target's display name. The standard name on the job-measurement evaluation context
 * wins, and the generic display name of the CMYK print metadata attribute is the fallback, which
 * is watched for changes.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.AttributeContextImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SampleInfo
{
    public class AttrTargetName : AttributeCore<string>, IJobMeasEvalAttr
    {
        private AttrJobMeasMetaDataCmykPrint attrJobMeasMetaDataCmykPrint;


        protected override void InitDependencies()
        {
            this.attrJobMeasMetaDataCmykPrint = Context.GetOrCreateAttribute<AttrJobMeasMetaDataCmykPrint>();
            WatchDependencyChanges(attrJobMeasMetaDataCmykPrint);


        }

        protected override string CalculateValue()
        {
            var jobMeasEvalContext = GetTypedContextWithCheck<IJobMeasEvalContext>();
            // Only a non-empty standard name takes priority; both null and "" fall through to the
            // metadata name.
            if (!string.IsNullOrEmpty(jobMeasEvalContext.StandardName))
                return jobMeasEvalContext.StandardName;

            // Null when the metadata attribute has no value.
            return attrJobMeasMetaDataCmykPrint?.Value?.GenericDisplayName;
        }
    }
}
