/*
 * Filter-based reads of production data, either by folder or by a set of OIDs. The folder read
 * logs other errors with the folder OID and rethrows them, while cancellation is rethrown without
 * logging.
 */
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;

namespace Selratia.Domain.RepositoryExtensions;

public static class ProductionDataRepositoryExtension
{
	public static async Task<IList<ProductionData>> GetByFolderAsync(this IProductionDataRepository productionDataRepository, Guid folderOid, bool excludeCustomProperties, bool excludePrivateCustomProperties, bool forNavigation = true, CancellationToken cancellationToken = default)
	{
		try {
			// The two exclusion flags are set on the filter before the folder key is added.
			var productionDataFilterSet = new ProductionDataFilterSet() { ExcludeCustomProperties = excludeCustomProperties, ExcludePrivateCustomProperties = excludePrivateCustomProperties };
			productionDataFilterSet.AddFolderPks(folderOid);
			return await productionDataRepository.GetByFilterAsync(productionDataFilterSet, cancellationToken).ConfigureAwait(false);
		} catch (OperationCanceledException){
			throw;
		}
		catch (Exception ex)
		{
			ServiceLocator.ObjectFactory.CreateLogger(typeof(ProductionDataRepositoryExtension)).Error($"Error while retrieving folder content for folder with OID={folderOid}", ex);
			throw;
		}
	}

	public static async Task<IList<ProductionData>> GetByOidsAsync(this IProductionDataRepository productionDataRepository, ICollection<Guid> productionDataOids, bool forNavigation = false, CancellationToken cancellationToken = default)
	{
		// An empty OID collection returns a new empty list without querying.
		if (productionDataOids.Count == 0)
		{
			return new List<ProductionData>();
		}
		// ExcludeCustomProperties takes the forNavigation value, so navigation reads also drop
		// custom properties.
		var productionDataFilterSet = new ProductionDataFilterSet(productionDataOids)
		{
			ForNavigation = forNavigation,
			ExcludeCustomProperties = forNavigation
		};
		return await productionDataRepository.GetByFilterAsync(productionDataFilterSet, cancellationToken).ConfigureAwait(false);
	}
}
