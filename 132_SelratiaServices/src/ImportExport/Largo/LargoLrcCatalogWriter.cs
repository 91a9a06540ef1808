/*
 * Exports catalogs as a producer–consumer pipeline. The header with the catalog count is written
 * first. One task then turns queued recipes into catalog entries, one per distinct sub-product
 * name, and a second task writes those entries onto the same stream as fixed-width records. The
 * tasks share only a bounded catalog queue. RecipeProductSubProductDictionary must be filled
 * before the export starts, and both loops poll with 100 ms timeouts so cancellation is noticed
 * while a queue is empty or full.
 */
namespace Selratia.Services.ImportExport.Largo;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Services.Serialization;
using Domain.DbEntities.JobAggregate;
using Domain.ImportExport.Largo;
using Domain.Interfaces.Services.ImportExport;
using Domain.Constants;
using Domain;

public class LargoLrcCatalogWriter : ILargoCatalogExporter {

	/// <summary>
	/// Keyed by recipe Oid, and only Item2, the sub-product name, is used, as the catalog name.
	/// Every recipe with a FolderOid needs an entry, or the indexer throws KeyNotFoundException
	/// inside the producer task.
	/// </summary>
	public Dictionary<Guid, Tuple<String, String>> RecipeProductSubProductDictionary { get; set; }

	private readonly IExportExceptionHandler exportExceptionHandler;

	public LargoLrcCatalogWriter(IExportExceptionHandler exportExceptionHandler) {
		this.exportExceptionHandler = exportExceptionHandler;
	}

	public async Task WriteCatalogsToStreamAsync(
		BlockingCollection<Result> recipes,
		Stream stream,
		Int32 completeCollectionAmount,
		IProgress<ProgressInformation> progress,
		CancellationToken cancellationToken,
		CancellationTokenSource cancellationTokenSource,
		Int32 completeRecipeAmount = -1
	) {
		// The count is narrowed to Int16 for the header field. The header has to be written before
		// the tasks start, because the writer task appends records after it.
		var header = new LargoLrcHeader { CatalogAmount = (Int16)completeCollectionAmount };
		header.Write(stream);

		var tasks = new List<Task>();

		// Reusing the recipe queue's bound makes the producer block instead of running ahead. This
		// constructor rejects a non-positive capacity, so the recipe queue must be bounded.
		var largoLrcCatalogs = new BlockingCollection<LargoLrcCatalog>(recipes.BoundedCapacity);
		tasks.Add(Task.Run(
			() => TransformRecipes(largoLrcCatalogs, recipes, stream, progress, cancellationToken,
				completeRecipeAmount), cancellationToken));
		tasks.Add(Task.Run(() => WriteCatalogsToStream(largoLrcCatalogs, stream, progress, cancellationToken), cancellationToken));

		await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(tasks);
	}

	public void TransformRecipes(
		BlockingCollection<LargoLrcCatalog> largoLrcCatalogs,
		BlockingCollection<Result> recipes,
		Stream stream,
		IProgress<ProgressInformation> progress = null,
		CancellationToken cancellationToken = default,
		Int32 completeRecipeAmount = -1
		) {
		Int32 processedRecipesCount = 0;
		// Without completeRecipeAmount, the progress total is the recipe queue's size at this
		// moment, which can be lower than the final number.
		var processCount = completeRecipeAmount > -1 ? completeRecipeAmount : recipes.Count;
		// Names already sent as catalogs, so a repeated sub-product is skipped: recipes under A,
		// B, A yield catalogs A and B.
		IList<String> catalogNames = new List<String>();
		try {
		while (!recipes.IsCompleted) {
			Result recipe;
			if (!recipes.TryTake(out recipe, 100)) {
				cancellationToken.ThrowIfCancellationRequested();
				continue;
			}
			var largoCatalog = new LargoLrcCatalog();
			// Recipes without a FolderOid produce no catalog and are not counted in the progress.
			if (recipe.FolderOid != null) {
				var subProductName = RecipeProductSubProductDictionary[recipe.Oid].Item2;
				if (!catalogNames.Contains(subProductName)) {
					largoCatalog.CatalogName = subProductName;
					while (!largoLrcCatalogs.TryAdd(largoCatalog, 100)) {
						cancellationToken.ThrowIfCancellationRequested();
					}
					catalogNames.Add(subProductName);
				}

				processedRecipesCount++;
				progress?.Report(new ProgressInformation("Transform Catalog: " + subProductName, default,
					0, processedRecipesCount, processCount));
			}
			cancellationToken.ThrowIfCancellationRequested();
		}

		} finally {
			// Completing the queue is what lets the writer's loop end, also when an exception
			// leaves the loop early.
			largoLrcCatalogs.CompleteAdding();
		}
	}

	public void WriteCatalogsToStream(
		BlockingCollection<LargoLrcCatalog> largoLrcCatalogs,
		Stream stream,
		IProgress<ProgressInformation> progress = null,
		CancellationToken cancellationToken = default,
		Int32 completeRecipeAmount = -1) {
		Int32 processedRecipesCount = 0;
		// WriteCatalogsToStreamAsync passes no amount, so the total is however many catalogs are
		// queued when this task starts.
		var processCount = completeRecipeAmount > -1 ? completeRecipeAmount : largoLrcCatalogs.Count;
		var wr = new BinaryWriter(stream);

		while (!largoLrcCatalogs.IsCompleted) {
			LargoLrcCatalog largoLrcCatalogEntry;
			if (!largoLrcCatalogs.TryTake(out largoLrcCatalogEntry, 100)) {
				cancellationToken.ThrowIfCancellationRequested();
				continue;
			}

			// Widths 8, 20 and 4 mirror LargoLrcCatalogReader. A null or empty Unknown field is
			// written as an empty string, with ' ' as the fill argument for the first two fields
			// and '\0' for the last.
			wr.WriteStringTrimmed(String.IsNullOrEmpty(largoLrcCatalogEntry.Unknown1) ? string.Empty : largoLrcCatalogEntry.Unknown1,
				8, ' ');
			wr.WriteStringTrimmed(largoLrcCatalogEntry.CatalogName, 20, ' ');
			wr.WriteStringTrimmed(String.IsNullOrEmpty(largoLrcCatalogEntry.Unknown2) ? string.Empty : largoLrcCatalogEntry.Unknown2,
				4, '\0');
			processedRecipesCount++;
			progress?.Report(new ProgressInformation("Write Catalog: " + largoLrcCatalogEntry, default,
				0, processedRecipesCount, processCount));
			cancellationToken.ThrowIfCancellationRequested();
		}
	}
}
