using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Extensions.Domain;
using Selratia.Domain.Interfaces.Services.Job;

namespace Selratia.Services.Job;

public class JobConditionsService : IJobConditionsService
{
    /// <summary>
    /// Moves the limit associations to measurement.
    /// </summary>
    /// <param name="allConditions">All conditions.</param>
    /// <param name="oldMeasurementOid">The old measurement oid.</param>
    /// <param name="newMeasurementOid">The new measurement oid.</param>
    public void MoveLimitAssociationsToMeasurement(IEnumerable<JobCondition> allConditions,
        Guid oldMeasurementOid, Guid newMeasurementOid)
    {
        foreach (var condition in allConditions)
        {
            // Limits are changed in place on the existing limit objects, so the conditions passed
            // in carry the new target afterwards.
            foreach (var limit in condition.QcColorQualityLimits
                         .Where(limit => limit.TargetMeasurementOid == oldMeasurementOid))
            {
                // Only limits pointing at the old measurement are retargeted; limits for other
                // measurements are left unchanged.
                limit.TargetMeasurementOid = newMeasurementOid;
            }
        }
    }

    /// <summary>
    /// Deletes all job limits for target.
    /// </summary>
    /// <param name="allConditions">All conditions.</param>
    /// <param name="targetOid">The target oid.</param>
    public void DeleteAllJobLimitsForTarget(IEnumerable<JobCondition> allConditions,
        Guid targetOid)
    {
        // Each condition removes its own limits for the target, so the limits of every condition
        // passed in are affected.
        foreach (var condition in allConditions)
        {
            condition.DeleteJobLimitsForTarget(targetOid);
        }
    }
}
