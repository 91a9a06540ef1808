/*
 * Queries PatchesChart entities either by folder or by a set of Oids. Each method builds a
 * PatchesChartFilterSet and passes it to GetByFilterAsync. Folder lookups log failures with the
 * folder Oid and rethrow them.
 */
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.PatchesChartAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.RepositoryExtensions;

public static class PatchesChartRepositoryExtension
{
	/// <summary>
	/// Returns all <see cref="PatchesChart"/> of a specified folder.
	/// </summary>
	/// <param name="patchesChartRepository"></param>
	/// <param name="folderOid"></param>
	/// <param name="excludeCustomProperties">"Exclude other <see cref="Abstractions.CustomProperties.CustomPropertyBase"/> CustomProperties"</param>
	/// <param name="excludePrivateCustomProperties">Exclude "SelratiaCustomProperties"</param>
	/// <param name="forNavigation">Usually true except some exception like in library localization were also some folders with other objects must be considered</param>
	/// <param name="cancellationToken"></param>
	public static async Task<IList<PatchesChart>> GetByFolderAsync(this IPatchesChartRepository patchesChartRepository, Guid folderOid, bool excludeCustomProperties, bool excludePrivateCustomProperties, bool forNavigation = true, CancellationToken cancellationToken = default)
	{
		// Failures from building the filter or from the query are both caught below.
		try
		{
			var filterSet = new PatchesChartFilterSet();
			filterSet.AddFolderPks(folderOid);
			filterSet.ExcludeCustomProperties = excludeCustomProperties;
			filterSet.ExcludePrivateCustomProperties = excludePrivateCustomProperties;
			filterSet.ForNavigation = forNavigation;

			return await patchesChartRepository.GetByFilterAsync(filterSet, cancellationToken)
				.ConfigureAwait(false);
		}
		catch (OperationCanceledException)
		{
			// Cancellation goes straight to the caller and is not logged as an error.
			throw;
		}
		catch (Exception ex)
		{
			// The folder Oid is logged before rethrowing, so the caller still receives the
			// original exception.
			ObjectFactory.CreateLogger(typeof(PatchesChartRepositoryExtension)).Error($"Error while retrieving folder content for folder with OID={folderOid}", ex);
			throw;
		}
	}

	public static async Task<IList<PatchesChart>> GetByOidsAsync(this IPatchesChartRepository patchesChartRepository, ICollection<Guid> patchesChartOids, bool forNavigation = false, CancellationToken cancellationToken = default)
	{
		// An empty Oid collection returns a new empty list without a query.
		if (patchesChartOids.Count == 0) return new List<PatchesChart>();

		PatchesChartFilterSet filterSet = new(patchesChartOids);
		filterSet.ForNavigation = forNavigation;
		// Custom property exclusion follows forNavigation. With true, charts come back in
		// navigation form without custom properties. With false, they come back with custom
		// properties included.
		filterSet.ExcludeCustomProperties = forNavigation;

		return await patchesChartRepository.GetByFilterAsync(filterSet, cancellationToken)
			.ConfigureAwait(false);
	}
}
