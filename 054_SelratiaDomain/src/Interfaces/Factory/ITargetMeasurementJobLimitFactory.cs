/*
 * Declares how TargetMeasurementJobLimit entries tied to a JobMeasurementEvaluation are created,
 * either one at a time from a JobLimit or as a list built from existing entries.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Interfaces.Factory;

[Obsolete("CQP-321 target limits are now stored on the JobCondition")]
public interface ITargetMeasurementJobLimitFactory
{
    TargetMeasurementJobLimit Create(JobMeasurementEvaluation jobMeasurementEvaluation, JobLimit jobLimit);

    List<TargetMeasurementJobLimit> Create(JobMeasurementEvaluation jobMeasurementEvaluation,
        IEnumerable<TargetMeasurementJobLimit> targetMeasurementJobLimits);
}
