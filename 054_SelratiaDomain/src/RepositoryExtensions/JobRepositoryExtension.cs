using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.RepositoryExtensions;

public static class JobRepositoryExtension
{
	/// <summary>
	/// Returns all <see cref="JobBase"/> of a specified folder.
	/// </summary>
	/// <param name="jobRepository"></param>
	/// <param name="folderOid"></param>
	/// <param name="excludeCustomProperties">"Exclude other <see cref="Abstractions.CustomProperties.CustomPropertyBase"/> CustomProperties"</param>
	/// <param name="excludePrivateCustomProperties">Exclude "SelratiaCustomProperties"</param>
	/// <param name="forNavigation">Usually true except some exception like in library localization were also some folders with other objects must be considered</param>
	/// <param name="cancellationToken"></param>
	public static async Task<IList<JobBase>> GetByFolderAsync(this IJobRepository jobRepository, Guid folderOid, bool excludeCustomProperties, bool excludePrivateCustomProperties, bool forNavigation = true, CancellationToken cancellationToken = default)
	{
		try
		{
			var filterSet = new JobFilterSet();
			filterSet.AddFolderPks(folderOid);
			filterSet.ExcludeCustomProperties = excludeCustomProperties;
			filterSet.ExcludePrivateCustomProperties = excludePrivateCustomProperties;
			filterSet.ForNavigation = forNavigation;

			return await jobRepository.GetByFilterAsync(filterSet, cancellationToken)
				.ConfigureAwait(false);
		}
		catch (OperationCanceledException)
		{
			throw;
		}
		catch (Exception ex)
		{
			// Logs under the ResultRepositoryExtension type, then rethrows, so callers still see
			// the failure.
			ObjectFactory.CreateLogger(typeof(ResultRepositoryExtension)).Error($"Error while retrieving folder content for folder with OID={folderOid}", ex);
			throw;
		}
	}

	public static async Task<IList<JobBase>> GetByOidsAsync(this IJobRepository jobRepository, ICollection<Guid> jobBaseOids, bool forNavigation = false, CancellationToken cancellationToken = default)
	{
		// Throws if jobBaseOids is null; an empty set returns an empty list without querying.
		if (jobBaseOids.Count == 0) return new List<JobBase>();

		JobFilterSet filterSet = new(jobBaseOids);
		filterSet.ForNavigation = forNavigation;
		// Custom properties are excluded exactly when loading for navigation, so a full load keeps
		// them.
		filterSet.ExcludeCustomProperties = forNavigation;

		return await jobRepository.GetByFilterAsync(filterSet, cancellationToken)
			.ConfigureAwait(false);
	}
}
