/*
 * Declares how evaluations are built: from one instance or a collection, or from a measurement
 * paired with a condition that carries its oid and name.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.Interfaces.Factory;

public interface IJobMeasurementEvaluationFactory
{
    JobMeasurementEvaluation Copy(JobMeasurementEvaluation jobMeasurementEvaluation);
    List<JobMeasurementEvaluation> Copy(IReadOnlyCollection<JobMeasurementEvaluation> jobMeasurementEvaluations);

    JobMeasurementEvaluation Create(JobMeasurement jobMeasurement, IEvaluationConditionWithConditionOidAndName condition);
}
