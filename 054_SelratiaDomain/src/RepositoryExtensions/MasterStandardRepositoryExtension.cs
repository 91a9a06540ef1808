/*
 * Loads MasterStandard entities by primary key through a SampleFilterSet. The caller controls
 * whether custom properties are excluded and whether navigation loading is used.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.RepositoryExtensions;

public static class MasterStandardRepositoryExtension
{
	public static async Task<IList<MasterStandard>> GetByOidsAsync(this IMasterStandardRepository masterStandardRepository, ICollection<Guid> primaryKeys, bool excludeCustomProperties, bool forNavigation = false, CancellationToken cancellationToken = default)
	{
		// An empty key collection returns a new empty list and skips the repository call.
		if (primaryKeys.Count == 0) return new List<MasterStandard>();

		SampleFilterSet filterSet = new(primaryKeys);
		filterSet.ExcludeCustomProperties = excludeCustomProperties;
		filterSet.ForNavigation = forNavigation;

		return await masterStandardRepository.GetByFilterAsync(filterSet, cancellationToken)
			.ConfigureAwait(false);
	}
}
