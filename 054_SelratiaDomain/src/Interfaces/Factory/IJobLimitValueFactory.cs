using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    /// <summary>
    /// Builds the grade values of a job limit: copies of existing values, or one value from its
    /// limit value, step percentage, index and scoring parameter (NaN is rejected).
    /// </summary>
    public interface IJobLimitValueFactory : IEntityFactoryBase<JobLimitValue>
    {
        /// <summary>
        /// Copies each given value into a new record.
        /// </summary>
        List<JobLimitValue> Create(IReadOnlyCollection<JobLimitValue> jobLimitValues);

        JobLimitValue Create(double value, double stepPercentage, int index, double scoringParameter);
    }
}
