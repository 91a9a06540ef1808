/*
 * Returns the job measurement of the current target context and recalculates whenever the watched
 * AttrTargetContext changes. Without a target context the value is null.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Attributes.AttributeImplementation;
public class AttrTargetJobMeas : AttributeCore<JobMeasurement>, IJobMeasEvalAttr
{
    private AttrTargetContext attrTargetContext;
    
    protected override void InitDependencies()
    {
        attrTargetContext = Context.GetOrCreateAttribute<AttrTargetContext>();
        WatchDependencyChanges(attrTargetContext);
    }
    
    protected override JobMeasurement? CalculateValue()
    {
        return attrTargetContext.Value?.Measurement;
    }
}
