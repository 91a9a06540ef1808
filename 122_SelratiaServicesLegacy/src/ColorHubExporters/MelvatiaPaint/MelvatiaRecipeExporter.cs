/*
 * Exports recipes and cans from selected folders into a pair of Access databases: a recipe file
 * and a palette file. It first loads all cans and the existing Access data at the same time. A
 * loader then fills a recipe buffer while a writer drains it in parallel. The writer writes
 * can-level tables, then one set of rows per recipe, then colorant-set tables for every brand it
 * knows. If the loader faults, the writer is cancelled and the result is (-1, 0); otherwise the
 * result is (recipes handled, recipes rejected).
 */
using System.Data.Common;
using System.Data.OleDb;
using Selratia.Domain;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services.ColorHubExporters;
using Selratia.Services.Legacy.ColorHubExporters.SelratiaReader;
using Selratia.Services.Legacy.ColorHubExporters.ColibriReader;
using Selratia.Services.Legacy.ColorHubExporters.ColibriReader.Entities;

namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint;

public class MelvatiaRecipeExporter : IMelvatiaRecipeExporter
{
	#region Fields
	/// <summary>
	/// The repositories are handed to the loader, which reads cans and recipes from them into a
	/// SelratiaDataCache; this class only coordinates.
	/// </summary>
	private readonly IFolderRepository folderRepository;
	private readonly IResultRepository resultRepository;
	private readonly ICanDataRepository canDataRepository;
	private readonly ColibriRecipeLoader selratiaRecipeLoader;
	#endregion Fields Complete

	#region Construction
	public MelvatiaRecipeExporter(IFolderRepository folderRepository, IResultRepository resultRepository, ICanDataRepository canDataRepository, ColibriRecipeLoader selratiaRecipeLoader)
	{
		this.resultRepository = resultRepository;
		this.folderRepository = folderRepository;
		this.canDataRepository = canDataRepository;
		this.selratiaRecipeLoader = selratiaRecipeLoader;
	}
	#endregion Construction

	#region Methods
	/// <summary>
	/// Item1 counts every recipe taken from the buffer, rejected ones included, and Item2 counts
	/// only the rejected ones. For example, 10 recipes with 2 lacking a brand gives (10, 2). A
	/// faulted loader or writer gives (-1, 0).
	/// </summary>
	public async Task<Tuple<int, int>> ExportRecipesAsync(IList<Guid> recipeFolderOids, IList<Guid> canFolderOids, string msAccessTargetFile, string paletteFile, Stream rejectedRecipesStream, WriteMode writeMode, bool hasBelvatiaPermission,IProgress<ProgressInformation> progress, CancellationToken cancellationToken, string folderIgnorePrefix)
	{
		// StartNew with an async lambda returns a Task of a Task; the outer await gets the inner
		// task and the inner await gets its counters.
		return await await Task.Factory.StartNew(async () =>
			{
				// Both files are opened through the ACE OLE DB provider, with the file path put
				// directly into the connection string.
				string connectionStringRecipe = $"Provider = Microsoft.ACE.OLEDB.12.0; Data Source = {msAccessTargetFile};Persist Security Info = False;";
				string connectionStringPalette = $"Provider = Microsoft.ACE.OLEDB.12.0; Data Source = {paletteFile};Persist Security Info = False;";
				using OleDbConnection connectionRecipe = new(connectionStringRecipe);
				using OleDbConnection connectionPalette = new(connectionStringPalette);
				using SelratiaDataCache selratiaDataCache = new();
				using MelvatiaDataCache melvatiaDataCache = new();
				// Runs before the Open calls below, which connect to the same two files.
				MelvatiaRecipeLoader.PrepareAccessDb(msAccessTargetFile, paletteFile, writeMode);
				connectionRecipe.Open();
				connectionPalette.Open();

				// Although these tasks can run in parallel, it is more memory efficient to first load all the cans into the melvatia dictionaries
				Task selratiaCanLoaderTask =
					selratiaRecipeLoader.LoadAllCansAsync(canFolderOids, folderRepository, canDataRepository, selratiaDataCache.CanList, cancellationToken);
				// Fills melvatiaDataCache from both open connections; the writer later checks and
				// extends this cache.
				Task melvatiaDataTask =
					MelvatiaRecipeLoader.LoadExistingDataAsync(melvatiaDataCache, connectionRecipe, connectionPalette, cancellationToken);
				await Task.WhenAll(selratiaCanLoaderTask, melvatiaDataTask).ConfigureAwait(false);

				// With the cans loaded, the recipes can start being read, and when complete, written
				Task selratiaRecipeLoaderTask = selratiaRecipeLoader
					.LoadRecipesAsync(selratiaDataCache, recipeFolderOids, folderRepository, resultRepository, hasBelvatiaPermission, rejectedRecipesStream, progress,
						cancellationToken, folderIgnorePrefix);
				using CancellationTokenSource writerCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
				// Producer and consumer run at the same time: the loader adds to
				// selratiaDataCache.RecipeBuffer and the writer takes from it until the buffer
				// reports completion.
				Task<Tuple<int, int>> melvatiaWriterTask = ProcessRecipesAsync(selratiaDataCache, melvatiaDataCache, connectionRecipe, connectionPalette, writeMode,
					rejectedRecipesStream, hasBelvatiaPermission, writerCts.Token);
				// Only a loader fault gets special handling. A loader that ends normally just lets
				// the writer keep draining what is left.
				Task firstCompletedTask = await Task.WhenAny(selratiaRecipeLoaderTask, melvatiaWriterTask).ConfigureAwait(false);
				if (firstCompletedTask == selratiaRecipeLoaderTask && selratiaRecipeLoaderTask.IsFaulted)
				{
					// The linked source cancels only the writer and leaves the caller's token
					// untouched. The writer's OperationCanceledException is expected here and
					// swallowed.
					writerCts.Cancel();
					try
					{
						await melvatiaWriterTask.ConfigureAwait(false);
					}
					catch (OperationCanceledException)
					{
					}
				}
				if (firstCompletedTask.IsFaulted)
					return Tuple.Create(-1, 0);
				// Awaiting the writer first gives the counters. Awaiting the loader afterwards
				// rethrows any failure that came after the first completion.
				Tuple<int, int> counters = await melvatiaWriterTask.ConfigureAwait(false);
				await selratiaRecipeLoaderTask.ConfigureAwait(false);
				return counters;
			}, cancellationToken)
			.ConfigureAwait(false);
	}

	/// <summary>
	/// Both schema copies pass straight to MelvatiaFileGenerator and are independent of an export
	/// run.
	/// </summary>
	public void CopyMdbunvRecipesSchema(string mdbunvFilename)
	{
		MelvatiaFileGenerator.CopyMdbunvRecipesSchema(mdbunvFilename);
	}

	public void CopyMdbfdtPaletteSchema(string mdbfdtFilename)
	{
		MelvatiaFileGenerator.CopyMdbfdtPaletteSchema(mdbfdtFilename);
	}

	/// <summary>
	/// Depends on both selratiaDataCache.Recipe and melvatiaDataCache.ExistingBrands to be already loaded
	/// </summary>
	protected virtual async Task<Tuple<int, int>> ProcessRecipesAsync(SelratiaDataCache selratiaDataCache, MelvatiaDataCache melvatiaDataCache, 
		DbConnection connectionRecipe, DbConnection connectionPalette, WriteMode writeMode, Stream rejectedRecipesStream, bool hasBelvatiaPermission, CancellationToken cT)
	{

		// Can-level tables are written once, before any recipe, from the full can list. Product
		// names and products go to the recipe file; brands and illuminants go to the palette file.
		await DbReaderWriter.MelvatiaFbMfgProductNameReaderWriter.InsertOrUpdateAsync(melvatiaDataCache, connectionRecipe, writeMode,
			selratiaDataCache.CanList, cT).ConfigureAwait(false);
		await DbReaderWriter.MelvatiaProductReaderWriter.InsertOrUpdateAsync(melvatiaDataCache, connectionRecipe, writeMode,
											selratiaDataCache.CanList, cT).ConfigureAwait(false);
		foreach (var slimCan in selratiaDataCache.CanList)
		{
			await DbReaderWriter.MelvatiaBrandReaderWriter.InsertOrUpdateAsync(melvatiaDataCache, connectionPalette, writeMode, slimCan, cT).ConfigureAwait(false);
		}

		await DbReaderWriter.MelvatiaIlluminantReaderWriter.InsertOrUpdateAsync(melvatiaDataCache, connectionPalette, writeMode, cT).ConfigureAwait(false);
		int recipeCounter = 0;
		int rejectedCounter = 0;
		while (true)
		{
			// TryTake does not wait. With an empty buffer that is not yet completed, the loop goes
			// round again, so it keeps polling until items arrive, the loader completes the
			// buffer, or cancellation is seen.
			if (selratiaDataCache.RecipeBuffer.TryTake(out ColorHubRecipe? slimRecipe))
			{
				// the slimrecipe.CanOid is only used to find the corresponding degc/figc. These brands will have been written already via the previous cans loop.
				// at least one of degc or figc is guaranteed to exist. If they weren't guaranteed to exist, then we would have to do some brand writing again here. 
				if (!DbReaderWriter.MelvatiaBrandReaderWriter.DoesBrandExist(melvatiaDataCache, slimRecipe))
				{
					// One CRLF-terminated line per rejection, written as UTF-8, such as
					// "Sys/Prod/Coll/Name: Check if ...". Without a stream the recipe is still
					// counted as rejected.
					var errorMessage = $"'{slimRecipe.System}/{slimRecipe.Product}/{slimRecipe.Collection}/{slimRecipe.Name}': Check if corresponding can has been selected\r\n";
					byte[] errorBytes = System.Text.Encoding.UTF8.GetBytes(errorMessage);
					if (rejectedRecipesStream != null)
					{
						await rejectedRecipesStream.WriteAsync(errorBytes, 0, errorBytes.Length, cT);
					}
					rejectedCounter++;
					recipeCounter++;
					continue;
				}

				// Each accepted recipe writes its master row, then its collection as a color name,
				// then its name as a color number, all on the recipe connection.
				await DbReaderWriter.MelvatiaMasterReaderWriter.InsertOrUpdateAsync(selratiaDataCache, melvatiaDataCache, connectionRecipe, writeMode, slimRecipe, cT).ConfigureAwait(false);
				await DbReaderWriter.MelvatiaFbColorNameReaderWriter.InsertOrUpdateAsync(melvatiaDataCache, connectionRecipe, writeMode, slimRecipe.Collection, cT).ConfigureAwait(false);
				await DbReaderWriter.MelvatiaFbColorNumberReaderWriter.InsertOrUpdateAsync(melvatiaDataCache, connectionRecipe, writeMode, slimRecipe.Name, cT).ConfigureAwait(false);
				recipeCounter++;
			}
			else if (selratiaDataCache.RecipeBuffer.IsCompleted)
			{
				break;
			}

			// Checked only after each attempt, so the item already taken is finished first.
			// Colorant sets below are still attempted with this token after a cancelled loop.
			if (cT.IsCancellationRequested)
				break;
		}

		// Write colorant sets
		foreach (var brand in melvatiaDataCache.ExistingBrands.Values)
		{
			// because only ExistingBrands has been written, we need to only go through those to write their colorant data.
			if (brand.ColorantSetOid == Guid.Empty)
				continue;
			// Six palette tables are written per brand, in this order, and only for brands that
			// have a colorant set. hasBelvatiaPermission reaches only the base-can writer.
			await DbReaderWriter.MelvatiaBaseCanReaderWriter.InsertOrUpdateAsync(selratiaDataCache, melvatiaDataCache, connectionPalette, writeMode, brand, hasBelvatiaPermission, cT).ConfigureAwait(false);
			await DbReaderWriter.MelvatiaBaseOtherReaderWriter.InsertOrUpdateAsync(selratiaDataCache, melvatiaDataCache, connectionPalette, writeMode, brand, cT).ConfigureAwait(false);
			await DbReaderWriter.MelvatiaIngredientDataReaderWriter.InsertOrUpdateAsync(selratiaDataCache, melvatiaDataCache, connectionPalette, writeMode, brand, cT).ConfigureAwait(false);
			await DbReaderWriter.MelvatiaIngredientExtraReaderWriter.InsertOrUpdateAsync(selratiaDataCache, melvatiaDataCache, connectionPalette, writeMode, brand, cT).ConfigureAwait(false);
			await DbReaderWriter.MelvatiaIngredientKandSReaderWriter.InsertOrUpdateAsync(selratiaDataCache, melvatiaDataCache, connectionPalette, writeMode, brand, cT).ConfigureAwait(false);
			await DbReaderWriter.MelvatiaStrengthReaderWriter.InsertOrUpdateAsync(selratiaDataCache, melvatiaDataCache, connectionPalette, writeMode, brand, cT).ConfigureAwait(false);
		}
		return Tuple.Create(recipeCounter, rejectedCounter);
	}
	#endregion Methods Complete
}
