using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    /// <summary>
    /// Builds the evaluation record that links a colour quality job to one of its conditions.
    /// </summary>
    public interface IJobEvaluationFactory : IEntityFactoryBase<JobEvaluation>
    {
        JobEvaluation Create(ColorQuality colorQuality, JobCondition condition);
    }
}
