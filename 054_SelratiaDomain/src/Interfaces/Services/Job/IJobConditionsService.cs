using System;
using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Interfaces.Services.Job;

public interface IJobConditionsService
{
  /// <remarks>
  /// This also saves in the case of a new target (after merging)
  /// </remarks>
  void MoveLimitAssociationsToMeasurement(IEnumerable<JobCondition> allConditions, Guid oldMeasurementOid,
    Guid newMeasurementOid);

  /// <summary>
  /// Unlike MoveLimitAssociationsToMeasurement, this drops the target's limits across every passed
  /// condition instead of re-pointing them.
  /// </summary>
  void DeleteAllJobLimitsForTarget(IEnumerable<JobCondition> allConditions, Guid targetOid);
}
