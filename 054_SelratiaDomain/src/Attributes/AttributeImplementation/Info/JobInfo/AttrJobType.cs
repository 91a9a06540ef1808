/*
 * Reads the job type directly from the context, which must implement IHasJobType. No other
 * attributes are watched.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.JobInfo;

public class AttrJobType : AttributeCore<JobType>, IJobMeasEvalAttr
{
    protected override void InitDependencies() { }

    protected override JobType CalculateValue() => GetTypedContextWithCheck<IHasJobType>().JobType;
}
