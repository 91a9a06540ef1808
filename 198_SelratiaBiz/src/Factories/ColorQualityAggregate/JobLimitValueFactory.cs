/*
 * Creates JobLimitValue entities: the list and copy overloads both go through the four-argument
 * overload, which rejects NaN in any double field and then fills an entity obtained from the base
 * factory.
 */
namespace Selratia.Biz.Factories.ColorQualityAggregate;

using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;

public class JobLimitValueFactory : EntityFactoryBase<JobLimitValue>, IJobLimitValueFactory
{
	public List<JobLimitValue> Create(IReadOnlyCollection<JobLimitValue> jobLimitValues)
	{
		Check.ArgumentNullCheck(jobLimitValues, nameof(jobLimitValues), nameof(Create));

		var result = new List<JobLimitValue>();
		foreach (var entity in jobLimitValues)
		{
			// Each item is rebuilt through the validating overloads instead of being added as is,
			// so a NaN in any item aborts the whole call.
			result.Add(Create(entity));
		}

		return result;
	}

	public JobLimitValue Create(JobLimitValue jobLimitValue)
	{
		if (jobLimitValue == null)
		{
			throw new ArgumentNullException(nameof(jobLimitValue));
		}

		return this.Create(jobLimitValue.Value, jobLimitValue.StepPercentage, jobLimitValue.Index, jobLimitValue.ScoringParameter);
	}

	public JobLimitValue Create(double value, double stepPercentage, int index, double scoringParameter)
	{
		// Only NaN is rejected; infinities, negatives and zero pass through unchanged.
		if (double.IsNaN(value))
		{
			throw new ArgumentException("NaN is invalid.", nameof(value));
		}

		if (double.IsNaN(stepPercentage))
		{
			throw new ArgumentException("NaN is invalid.", nameof(stepPercentage));
		}

		if (double.IsNaN(scoringParameter))
		{
			throw new ArgumentException("NaN is invalid.", nameof(scoringParameter));
		}

		var jobLimitValue = this.Create();
		jobLimitValue.Value = value;
		jobLimitValue.StepPercentage = stepPercentage;
		jobLimitValue.Index = index;
		jobLimitValue.ScoringParameter = scoringParameter;
		return jobLimitValue;
	}
}
