/*
 * Builds a JobLimitTemplate whose TemplateValues are the given value templates sorted by Index,
 * and rejects any input in which two templates share an Index.
 */
namespace Selratia.Biz.Factories.ColorQualityAggregate;

using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Factory;

public class JobLimitTemplateFactory : IJobLimitTemplateFactory
{
	public JobLimitTemplate Create(params JobLimitValueTemplate[] jobLimitValueTemplates)
	{
		var result = EntityFactoryBase.Create<JobLimitTemplate>();
		result.TemplateValues = jobLimitValueTemplates.OrderBy(i => i.Index).ToList();

		// The set keeps only distinct indices, so for indices 0, 1, 1 it has 2 entries against a
		// length of 3 and the call throws.
		HashSet<int> templateIndices = new(jobLimitValueTemplates.Select(i => i.Index));
		if (templateIndices.Count != jobLimitValueTemplates.Length)
		{
            throw new ArgumentException($"Invalid indices. Found '{jobLimitValueTemplates.Length}' JobLimitValueTemplates but only '{templateIndices.Count}' different indices. All indices must be different.");
		}

		return result;
	}
}
