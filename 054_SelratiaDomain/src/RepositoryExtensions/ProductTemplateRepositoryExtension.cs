/*
 * Extension methods on the product template repository that build filter sets for lookups by OID
 * or by folder, save a template together with its pending deletions, and load a template with its
 * sequential groups sorted. TrySaveAsync first re-adds the entities that the nested collections
 * report as deleted, so that one SaveAsync call receives them. It then empties those deletion
 * lists through ClearDeletedEntities when the save reports rows or when it throws. Folder reads
 * log failures and rethrow, and cancellation passes through without being logged.
 */
using System.Linq;

using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities.Collection;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Collections;

namespace Selratia.Domain.RepositoryExtensions;

public static class ProductTemplateRepositoryExtension
{
	public static async Task<IList<ProductTemplate>> GetByOidsAsync(this IProductTemplateRepository productTemplateRepository, ICollection<Guid> productTemplateOids, bool excludeCustomProperties, bool forNavigation, CancellationToken cancellationToken)
	{
		// An empty OID set returns a new empty list at once, without calling the repository.
		if (productTemplateOids.Count == 0)
		{
			return new List<ProductTemplate>();
		}
		var productTemplateFilterSet = new ProductTemplateFilterSet(productTemplateOids)
		{
			ExcludeCustomProperties = excludeCustomProperties,
			ForNavigation = forNavigation
		};
		return await productTemplateRepository.GetByFilterAsync(productTemplateFilterSet, cancellationToken).ConfigureAwait(false);
	}

	public static async Task<IList<ProductTemplate>> GetByFolderAsync(this IProductTemplateRepository productTemplateRepository, Guid folderOid, bool excludeCustomProperties, bool excludePrivateCustomProperties, bool forNavigation, CancellationToken cancellationToken)
	{
		try {
			var productTemplateFilterSet = new ProductTemplateFilterSet() { ExcludeCustomProperties = excludeCustomProperties, ExcludePrivateCustomProperties = excludePrivateCustomProperties};
			productTemplateFilterSet.AddFolderPks(folderOid);
			productTemplateFilterSet.ForNavigation = forNavigation;
			return await productTemplateRepository.GetByFilterAsync(productTemplateFilterSet, cancellationToken).ConfigureAwait(false);
		} catch (OperationCanceledException){
			throw;
		}
		catch (Exception ex)
		{
			ServiceLocator.ObjectFactory.CreateLogger(typeof(ProductTemplateRepositoryExtension)).Error($"Error while retrieving folder content for folder with OID={folderOid}", ex);
			// A bare throw keeps the original stack trace after logging.
			throw;
		}
	}

	public static async Task<bool> TrySaveAsync(this IProductTemplateRepository productTemplateRepository, ProductTemplate productTemplate, CancellationToken cancellationToken)
	{
		try
		{
			// Deleted groups are appended back into the live collection so the save call receives
			// them along with the current groups.
			var deletedSequentialGroups = productTemplate.SequentialGroups.GetDeletedEntities();
			productTemplate.SequentialGroups.AddRange(deletedSequentialGroups);

			// The loop also runs over the groups just re-added, so the deleted items inside
			// deleted groups are restored too.
			foreach (var sequentialGroup in productTemplate.SequentialGroups)
			{
				if (sequentialGroup.FolderCollection != null)
				{
					var deletedFolderItems = sequentialGroup.FolderCollection.ColibriCollectionItems.GetDeletedEntities();
					sequentialGroup.FolderCollection.ColibriCollectionItems.AddRange(deletedFolderItems);
				}
				if (sequentialGroup.ParallelTemplateCollection != null)
				{
					var deletedParallelCollectionItems = sequentialGroup.ParallelTemplateCollection.ColibriCollectionItems.GetDeletedEntities();
					sequentialGroup.ParallelTemplateCollection.ColibriCollectionItems.AddRange(deletedParallelCollectionItems);
				}
			}
			// Each deleted item whose Oid is still in the collection is skipped. For example, if
			// item A is deleted but an item with A's Oid is still listed, A is not added a second
			// time.
			var deletedColibriCollectionItems = productTemplate.GetColibriCollectionItems().GetDeletedEntities();
			var filteredCollectionItems = new List<ColibriCollectionItem>();
			foreach (var deletedColibriCollectionItem in deletedColibriCollectionItems)
			{
				if (productTemplate.GetColibriCollectionItems().FirstOrDefault(i => i.Oid == deletedColibriCollectionItem.Oid) is null)
				{
					filteredCollectionItems.Add(deletedColibriCollectionItem);
				}
			}
			productTemplate.GetColibriCollectionItems().AddRange(filteredCollectionItems);

			var result = await productTemplateRepository.SaveAsync(productTemplate, cancellationToken).ConfigureAwait(false);
			// Only a nonzero result counts as success. A zero result returns false and does not
			// clear the deletion lists.
			if( result != 0){
				ClearDeletedEntities(productTemplate);
				return true;
			}
			return false;
		}
		catch (Exception ex)
		{
			// Any exception, including cancellation, is logged and turned into false after the
			// deletion lists are cleared.
			ServiceLocator.ObjectFactory.CreateLogger(typeof(ProductTemplateRepositoryExtension)).Error("Exception during save!", ex);
			ClearDeletedEntities(productTemplate);
			return false;
		}
	}

	public static async Task<ProductTemplate> LoadOrderedAsync(this IProductTemplateRepository productTemplateRepository, Guid oid, CancellationToken cancellationToken)
	{
		var productTemplate = await productTemplateRepository.GetSingleAsync(oid, cancellationToken).ConfigureAwait(false);
		ArrangeGroupsByGroupOrder(productTemplate);
		return productTemplate;
	}

	/// <summary>
	/// Empties the deletion tracking on the groups, on each group's parallel and folder
	/// collections, and on the template's own collection items.
	/// </summary>
	private static void ClearDeletedEntities(ProductTemplate productTemplate)
	{
		productTemplate.SequentialGroups.GetDeletedEntities().Clear();
		foreach (var sequentialGroup in productTemplate.SequentialGroups)
		{
			sequentialGroup.ParallelTemplateCollection?.ColibriCollectionItems.ClearDeletedEntities();
			sequentialGroup.FolderCollection?.ColibriCollectionItems.ClearDeletedEntities();
		}
		productTemplate.GetColibriCollectionItems().ClearDeletedEntities();
	}

	private static void ArrangeGroupsByGroupOrder(ProductTemplate productTemplate)
	{
		// ToList builds the sorted copy before the collection is cleared, because a lazy OrderBy
		// would read the emptied collection. OrderBy is stable, so groups with equal GroupOrder
		// keep their previous relative order.
		var sorted = productTemplate.SequentialGroups.OrderBy(group => group.GroupOrder).ToList();
		productTemplate.SequentialGroups.ClearIKnowWhatIAmDoing();
		productTemplate.SequentialGroups.AddRange(sorted);
	}
}
