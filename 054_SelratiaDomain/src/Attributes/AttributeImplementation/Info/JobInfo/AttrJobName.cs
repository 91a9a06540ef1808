/*
 * Returns the job name from the watched job context attribute, or null when no job context value
 * is present.
 */
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.JobInfo;

public class AttrJobName : AttributeCore<string>, IJobMeasEvalAttr
{
    AttrJobContext attrJobContext;

    protected override void InitDependencies()
    {
        attrJobContext = Context.GetOrCreateAttribute<AttrJobContext>();
        WatchDependencyChanges(attrJobContext);
    }

    protected override string? CalculateValue() => attrJobContext.Value?.JobName;
}
