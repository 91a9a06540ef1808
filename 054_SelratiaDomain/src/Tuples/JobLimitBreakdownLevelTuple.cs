/*
 * Pairs a job limit with an optional breakdown level in immutable properties. Deconstruct hands
 * both back as out values.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Tuples;

public class JobLimitBreakdownLevelTuple(JobLimit limit, double? breakdownLevel)
{
	public JobLimit Limit { get; } = limit;
	public double? BreakdownLevel { get; } = breakdownLevel;

	// Foreach (var (jobLimit, breakdownLevel) in ...)
	public void Deconstruct(out JobLimit limit, out double? breakdownLevel)
	{
		limit = Limit;
		breakdownLevel = BreakdownLevel;
	}
}
