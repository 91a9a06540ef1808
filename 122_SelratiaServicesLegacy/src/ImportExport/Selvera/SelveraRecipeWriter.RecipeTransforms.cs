// Ignore Spelling: ToList Xcite

using Selratia.Domain;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ImportExport;
using Selratia.Domain.ImportExport.Selvera;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tuples;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Selratia.Services.Legacy.ImportExport.Selvera;

public partial class SelveraRecipeWriter : ISelveraPaintExporter
{
	/// <summary>
	/// Consumes queued recipes until the producer has finished and the queue is empty. For each
	/// recipe it finds the colorant set, emits one product table row per new (system, product)
	/// pair, and passes the recipe on either as a temp file entry or as a slim recipe. When the
	/// queue is exhausted it completes both output collections, so the consumers downstream can end
	/// their own IsCompleted loops.
	/// </summary>
	private void TransformProducts(
		BlockingCollection<SelveraProductTable> selveraProductTable,
		List<ColorantSet> colorantSets,
		BlockingCollection<Result> recipes,
		bool enableProductCodeUpdate,
		BlockingCollection<SlimRecipe> slimRecipes = null,
		IProgress<ProgressInformation> progress = null,
		CancellationToken cancellationToken = default,
		int completeRecipeAmount = -1)
	{
		// Lives for the whole call and is handed to every UpdateProductCodes call, so product code
		// mappings carry over from one recipe to the next.
		Dictionary<Guid, ProductCodeMap> productCodeMap = [];
		// The value -1 means no total was supplied, and then the number of items queued right now
		// is used. For example, if 40 recipes are queued while the producer is still adding,
		// progress reports run against 40.
		var completeRecipeCount = completeRecipeAmount == -1
			? recipes.Count
			: completeRecipeAmount;

		var recipeCount = 0;

		List<Tuple<string, string>> toCreateList = [];
		// IsCompleted turns true only after CompleteAdding has been called and the queue is empty.
		// The 100 ms TryTake timeout lets the loop check for cancellation while it waits for
		// input.
		while (!recipes.IsCompleted)
		{
			if (!recipes.TryTake(out var recipe, 100))
			{
				cancellationToken.ThrowIfCancellationRequested();
				continue;
			}

			CurrentTransformItem = $"TransformProducts for recipe '{recipe.Name}' with oid '{recipe.Oid}'";

			// Every recipe has to be mapped to a system by the folder structure.
			// RecipeProductSubProductDictionary is indexed directly below, so the recipe OID must
			// be present there as well.
			if (!RecipeOidSystemNameDict.ContainsKey(recipe.Oid))
			{
				throw new GeneralExportException(string
					.Format(LiteralsResx.ExportToolsWrongFolderStructureForRecipe, recipe.Name, recipe.Oid));
			}

			// first check if there is a colorantSet with the same oid already added. If not, add this colorantSet
			var system = RecipeOidSystemNameDict[recipe.Oid];
			var subProductTuple = RecipeProductSubProductDictionary[recipe.Oid];
			var product = subProductTuple.Item1;
			var subProduct = subProductTuple.Item2;
			CurrentTransformItem += $" in folder '{system}'/'{product}'/'{subProduct}'";
			ColorantSet colorantSet = null;
			if (recipe.ColorantSetOid.HasValue)
			{
				// SingleOrDefault throws if the list holds two sets with the same OID. A set is
				// added only when the lookup finds nothing, which keeps a single entry per OID.
				colorantSet = colorantSets.SingleOrDefault(cs => cs.Oid == recipe.ColorantSetOid.Value);
				if (colorantSet == null)
				{
					// A set fetched from the repository is added to the caller's list, so later
					// recipes with the same set skip the repository call.
					colorantSet =
						colorantSetRepository.GetSingleForCan(recipe.ColorantSetOid.Value, cancellationToken);
					if (colorantSet != null)
						colorantSets.Add(colorantSet);
				}
			}

			// Recipes without a colorant set OID, or whose set cannot be resolved, are dropped
			// here: nothing is written for them and they are not counted in progress.
			if (colorantSet == null)
			{
				continue;
			}

			if (enableProductCodeUpdate)
			{
				productCodeUpdateHandler.UpdateProductCodes(productCodeMap, colorantSet, recipe, progress,
					cancellationToken);
			}

			Tuple<string, string> tuple = new(system, product);
			// Tuple equality compares the two strings by value, so each (system, product) pair
			// yields exactly one product table row.
			if (!toCreateList.Contains(tuple))
			{
				SelveraProductTable productTable = new()
				{
					System = tuple.Item1,
					Brand = tuple.Item2,
					ValidSysBrands = string.Empty
				};
				// A bounded collection refuses TryAdd while it is full. Retrying every 100 ms
				// waits for the consumer to make room and still reacts to cancellation.
				while (!selveraProductTable.TryAdd(productTable, 100))
				{
					cancellationToken.ThrowIfCancellationRequested();
				}

				cancellationToken.ThrowIfCancellationRequested();
				toCreateList.Add(tuple);
			}

			// With no slim recipe collection the recipe is saved to tempFilePath. Otherwise it is
			// converted and handed to the next pipeline stage.
			if (slimRecipes == null)
			{
				importExportHelper.WriteRecipeToTempFile(recipe, tempFilePath);
			}
			else
			{
				while (!slimRecipes.TryAdd(importExportHelper.ConvertRecipeToSlimRecipe(recipe), 100))
				{
					cancellationToken.ThrowIfCancellationRequested();
				}
			}

			recipeCount++;

			if (progress != null)
			{
				progress.Report(new ProgressInformation(
					string.Concat(LiteralsResx.TransformingProducts, ": ", recipe.Name), null,
					0, recipeCount, completeRecipeCount));
			}

			cancellationToken.ThrowIfCancellationRequested();
		}

		// Marks the outputs finished so that consumers blocked in TryTake see IsCompleted and
		// leave their loops.
		selveraProductTable.CompleteAdding();
		slimRecipes?.CompleteAdding();
	}

	/// <summary>
	/// Consumes slim recipes and builds one master table row per recipe: name, product ID, preview
	/// colour, ingredient amounts, can size and reflectance. Along the way it fills the caller's
	/// recipeNames, mfgProductList and recipeFolderNames without duplicates. ProductId is looked up
	/// by Brand in productTable, so product rows must already carry their IDs. The row is queued
	/// for a consumer, and the collection is completed at the end.
	/// </summary>
	private void TransformRecipes(
		BlockingCollection<SelveraMasterTable> selveraMasterTable, List<string> mfgProductList,
		List<string> recipeFolderNames, List<string> recipeNames, BlockingCollection<SlimRecipe> recipes,
		bool enableProductCodeUpdate, ICollection<CanData> cans,
		ICollection<SelveraProductTable> productTable, List<ColorantSet> colorantSets,
		IProgress<ProgressInformation> progress = null, CancellationToken cancellationToken = default,
		int completeRecipeAmount = -1)
	{
		Dictionary<Guid, ProductCodeMap> productCodeMap = [];
		var completeRecipeCount = completeRecipeAmount == -1
			? recipes.Count
			: completeRecipeAmount;
		// toCreateTableCount rises once per queued row and becomes FormulaDetailsKey, giving the
		// rows 0, 1, 2 and so on.
		int recipeCount = 0, toCreateTableCount = 0;
		List<Tuple<string, string>> toCreateList = [];
		// Base ingredient OID -> base ingredient name, taken from the colorant sets in use.
		var colorantSetIngredientOids = new Dictionary<Guid, string>();

		while (!recipes.IsCompleted)
		{
			SlimRecipe recipe;
			if (!recipes.TryTake(out recipe, 100))
			{
				cancellationToken.ThrowIfCancellationRequested();
				continue;
			}

			CurrentTransformItem = $"TransformRecipes for recipe '{recipe.Name}' with oid '{recipe.Oid}'";

			var subProductRecipeTuple = RecipeProductSubProductDictionary[recipe.Oid];
			var system = RecipeOidSystemNameDict[recipe.Oid];
			var product = subProductRecipeTuple.Item1;
			var subProduct = subProductRecipeTuple.Item2;
			CurrentTransformItem += $" in folder '{system}'/'{product}'/'{subProduct}'";

			ColorantSet colorantSet = null;
			if (recipe.ColorantSetOid.HasValue)
			{
				// There is no repository fallback here: the set must already be in colorantSets,
				// and a missing one aborts the export.
				colorantSet = colorantSets.SingleOrDefault(cs =>
					cs.Oid == recipe.ColorantSetOid
				);
				if (colorantSet == null)
				{
					throw new GeneralExportException(string.
						Format(LiteralsResx.ExportToolsWrongCs, recipe.ColorantSetOid,
							$"'{system}'/'{product}'/'{subProduct}'"
						)
					);
				}

				// Gathers base ingredient names from every set seen so far. TryAdd keeps the first
				// name recorded for an OID.
				foreach (ColorantSet_Ingredient csIngredient in colorantSet.ColorantSetIngredient)
				{
					if (csIngredient.Ingredient.IngredientType != IngredientType.Base)
					{
						continue;
					}

					colorantSetIngredientOids.TryAdd(csIngredient.Ingredient.Oid, csIngredient.Ingredient.Name);
				}
			}

			// A recipe with no ColorantSetOid is skipped without producing a row.
			if (colorantSet == null)
			{
				continue;
			}

			if (enableProductCodeUpdate)
			{
				productCodeUpdateHandler.UpdateProductCodes(productCodeMap, colorantSet, recipe, progress,
					cancellationToken);
			}

			SelveraMasterTable selveraMastertable = new()
			{
				ColorName = subProduct,
				ColorNumber = recipe.Name,
				DateStored = DateTime.Now,
				OldDateStored = string.Empty,
			};
			if (recipeNames.Contains(recipe.Name) == false)
			{
				recipeNames.Add(recipe.Name);
			}

			if (mfgProductList.Contains(product) == false)
			{
				mfgProductList.Add(product);
			}

			selveraMastertable.MfgProductName = product;

			// Scans every product row, and the last one whose Brand equals the product (ordinal,
			// case-sensitive) sets the ID. If none matches, the ID stays 0.
			var dpt = 0;
			foreach (SelveraProductTable selveraProductModel in productTable)
			{
				if (selveraProductModel.Brand.Equals(product))
				{
					dpt = selveraProductModel.ProductId;
				}
			}

			selveraMastertable.ProductId = dpt;

			selveraMastertable.ProductBaseCode = string.Empty;
			// ColorPreview holds numbers separated by ',' or ';', and only the first is parsed, as
			// an ARGB integer. A non-numeric first part makes int.Parse throw.
			var color = SelratiaColor.FromArgb(
				int.Parse(recipe.ColorPreview.Split(',', ';')[0])
			);
			selveraMastertable.Rcolor = color.R;
			selveraMastertable.Gcolor = color.G;
			selveraMastertable.Bcolor = color.B;
			// bases first, then TopUp and FillUp
			var solidRecipesToAdd = recipe.SolidRecipes.Where(i => i.IngredientType == (int)IngredientType.Base)
				.OrderByDescending(i => i.FormulationConcentration)
				.ToList();
			// Each group is sorted by concentration, highest first, and null concentrations sort
			// last. For example, base 800 with colorants 5 and 12 becomes [base 800, 12, 5], so
			// index 0 is the strongest base.
			solidRecipesToAdd.AddRange(
				recipe.SolidRecipes.Where(i => i.IngredientType != (int)IngredientType.Base)
					.OrderByDescending(i => i.FormulationConcentration).ToList());
			// The code below reads solidRecipes[0] unconditionally, so every recipe reaching this
			// point needs at least one solid recipe.
			SlimSolidRecipe[] solidRecipes = solidRecipesToAdd.ToArray();

			double factor = 1;
			CanData can = null;
			if (hasBelvatiaPermission && recipe.FormulationType.HasValue)
			{
				// The recipe's folder must map to a can folder; the indexer throws otherwise.
				var baseFormulaFolderOid = RecipeFolderOidCanFolderOidDict[recipe.FolderOid];
				// Formulation types 1, 3 and 4 select matching by weight (gram); every other value
				// selects volume (millilitre).
				var wantsWeight = recipe.FormulationType.Value is 1 or 4 or 3;
				// The first solid entry serves as the binder to match, and its concentration
				// serves as the base amount for the ±5% test.
				can = GetBelvatiaCanData(baseFormulaFolderOid, solidRecipes[0].IngredientOid,
					solidRecipes[0].FormulationConcentration, wantsWeight, colorantSet.Name,
					cancellationToken);
				if (can == null)
				{
					// Cancels the shared token source so the other pipeline stages stop too, then
					// aborts.
					CancellationTokenSource?.Cancel();
					throw new GeneralExportException(LiteralsResx.NoMatchingCanFound);
				}

				// Every amount written below is multiplied by this factor, which takes the recipe's
				// grams or millilitres to the can's unit; without a licensed formulation type it
				// stays 1 and amounts are written unconverted.
				factor = unitHelper.UnitConversionFactor(wantsWeight ? DOSAGE_UNIT.GRAMM : DOSAGE_UNIT.MILLI_LITER,
					(DOSAGE_UNIT)can.DosageUnit);
			}

			// BaseName and BaseAmt are set only when the first sorted entry is a base.
			if (solidRecipes[0].IngredientType == (int)IngredientType.Base)
			{
				// Always the real base name, never a topup or fillup.
				selveraMastertable.BaseName = colorantSetIngredientOids.TryGetValue(
					solidRecipes[0].IngredientOid, out var baseName) ? baseName : solidRecipes[0].IngredientName;

				// A null concentration gives a null product, which ?? turns into 0. For example,
				// 2.5 with factor 1 gives 2.5.
				selveraMastertable.BaseAmt = solidRecipes[0].FormulationConcentration * factor ?? 0;
			}

			// Up to six entries after the first fill Ingredient0 to Ingredient5, and any beyond
			// index 6 are not written. A recipe with 9 entries therefore loses two.
			if (solidRecipes.Length > 1)
			{
				selveraMastertable.Ingredient0Abbr = solidRecipes[1].IngredientName;
				selveraMastertable.Ingredient0Amt = solidRecipes[1].FormulationConcentration * factor ?? 0;
			}

			if (solidRecipes.Length > 2)
			{
				selveraMastertable.Ingredient1Abbr = solidRecipes[2].IngredientName;
				selveraMastertable.Ingredient1Amt = solidRecipes[2].FormulationConcentration * factor ?? 0;
			}

			if (solidRecipes.Length > 3)
			{
				selveraMastertable.Ingredient2Abbr = solidRecipes[3].IngredientName;
				selveraMastertable.Ingredient2Amt = solidRecipes[3].FormulationConcentration * factor ?? 0;
			}

			if (solidRecipes.Length > 4)
			{
				selveraMastertable.Ingredient3Abbr = solidRecipes[4].IngredientName;
				selveraMastertable.Ingredient3Amt = solidRecipes[4].FormulationConcentration * factor ?? 0;
			}

			if (solidRecipes.Length > 5)
			{
				selveraMastertable.Ingredient4Abbr = solidRecipes[5].IngredientName;
				selveraMastertable.Ingredient4Amt = solidRecipes[5].FormulationConcentration * factor ?? 0;
			}

			if (solidRecipes.Length > 6)
			{
				selveraMastertable.Ingredient5Abbr = solidRecipes[6].IngredientName;
				selveraMastertable.Ingredient5Amt = solidRecipes[6].FormulationConcentration * factor ?? 0;
			}

			// The Belvatia can's name is used only when a can was found. Otherwise the first entry
			// of cans is used, so cans must not be empty then.
			selveraMastertable.CanSize = GetDefaultCanFromRecipe(cans, can, hasBelvatiaPermission && can != null);

			double[] sourceSpectrum = recipe.SpectralData;
			SpectrumFormat inputFormat =
				spectrumHelper.GetSpectrumFormat(sourceSpectrum);
			// Indices 0 to 15 of the converted spectrum fill the sixteen fields from 400 to 700 nm
			// in 20 nm steps. Each value is scaled by 100, so 0.45 is written as 45.
			double[] masterSpectrum =
				spectrumHelper.ConvertSpectrumFormat(sourceSpectrum, inputFormat,
					SpectrumFormat.R4002016);
			selveraMastertable.Reflectance400 = masterSpectrum[0] * 100;
			selveraMastertable.Reflectance420 = masterSpectrum[1] * 100;
			selveraMastertable.Reflectance440 = masterSpectrum[2] * 100;
			selveraMastertable.Reflectance460 = masterSpectrum[3] * 100;
			selveraMastertable.Reflectance480 = masterSpectrum[4] * 100;
			selveraMastertable.Reflectance500 = masterSpectrum[5] * 100;
			selveraMastertable.Reflectance520 = masterSpectrum[6] * 100;
			selveraMastertable.Reflectance540 = masterSpectrum[7] * 100;
			selveraMastertable.Reflectance560 = masterSpectrum[8] * 100;
			selveraMastertable.Reflectance580 = masterSpectrum[9] * 100;
			selveraMastertable.Reflectance600 = masterSpectrum[10] * 100;
			selveraMastertable.Reflectance620 = masterSpectrum[11] * 100;
			selveraMastertable.Reflectance640 = masterSpectrum[12] * 100;
			selveraMastertable.Reflectance660 = masterSpectrum[13] * 100;
			selveraMastertable.Reflectance680 = masterSpectrum[14] * 100;
			selveraMastertable.Reflectance700 = masterSpectrum[15] * 100;
			// Fixed defaults: no gloss, no palette or region, and the row is marked as a fan book
			// entry.
			selveraMastertable.GlossValue = 0;
			selveraMastertable.GlossGeometry = 0;
			selveraMastertable.PaletteId = string.Empty;
			selveraMastertable.IsPalette = false;
			selveraMastertable.IsCorrectable = false;
			selveraMastertable.IsFBook = true;
			selveraMastertable.IsCcard = false;
			selveraMastertable.Region = string.Empty;
			selveraMastertable.BarCode = string.Empty;
			selveraMastertable.FormulaDetailsKey = toCreateTableCount;
			// Same bounded-queue retry as in TransformProducts: it waits for room and checks
			// cancellation every 100 ms.
			while (!selveraMasterTable.TryAdd(selveraMastertable, 100))
			{
				cancellationToken.ThrowIfCancellationRequested();
			}

			if (recipeFolderNames.Contains(subProduct) == false)
			{
				recipeFolderNames.Add(subProduct);
			}

			Tuple<string, string> tuple = new(system, product);
			if (toCreateList.Contains(tuple) == false)
			{
				toCreateList.Add(tuple);
			}

			++toCreateTableCount;

			++recipeCount;
			if (progress != null)
			{
				progress.Report(new ProgressInformation(
					string.Concat(LiteralsResx.TransformingRecipe, ": ", recipe.Name), null,
					0, recipeCount, completeRecipeCount));
			}

			cancellationToken.ThrowIfCancellationRequested();
		}

		selveraMasterTable.CompleteAdding();
	}

	/// <summary>
	///     Selects the Can entry for a Belvatia recipe from the cans in the given folder:
	///     <list type="number">
	///         <item>
	///             Entries whose <see cref="CanData.FormulationType" /> is not the weight/volume unit
	///             requested by <paramref name="isWeight" /> are skipped.
	///         </item>
	///         <item>Entries that do not carry a <see cref="CanData_Binder" /> for the recipe's binder are skipped.</item>
	///         <item>
	///             When recipe's base amount is known, the first can whose prefilled amount matches within
	///             +/-5% (converted to gram or milliliter) is returned.
	///         </item>
	///         <item>Otherwise the can with the lowest prefilled binder amount is returned.</item>
	///     </list>
	/// </summary>
	/// <param name="canFolderOid">OID of the folder that holds the cans.</param>
	/// <returns>The chosen can, or <c>null</c> when the folder holds no cans.</returns>
	/// <exception cref="GeneralExportException">No suitable can entry could be found.</exception>
	private CanData GetBelvatiaCanData(Guid canFolderOid, Guid recipeBinderOid, double? baseAmount, bool isWeight,
		string colorantSetName, CancellationToken cancellationToken)
	{
		// Only cans stored directly in the given folder are loaded.
		CanDataFilterSet canFilter = new();
		canFilter.AddFolderPks(canFolderOid);
		var cansInFolder = canDataRepository.GetByFilter(canFilter, cancellationToken);

		if (cansInFolder == null || cansInFolder.Count == 0)
		{
			return null;
		}

		CanData fallBackCan = null;
		FORMULATION_TYPE expectedFormulationType = isWeight
			? FORMULATION_TYPE.Weight
			: FORMULATION_TYPE.Volume;

		foreach (CanData canData in cansInFolder)
		{
			if (canData.FormulationType != expectedFormulationType)
			{
				continue;
			}

			// SingleOrDefault throws if a can lists the same binder twice.
			var canBinderData = canData.CanDataBinder.SingleOrDefault(c => c.BinderOid == recipeBinderOid);
			if (canBinderData == null)
			{
				continue;
			}

			if (baseAmount != null && canBinderData.PrefilledAmount != null)
			{
				// Converts the can's dosage unit to gram or millilitre, so the can amount is
				// compared in the recipe's unit.
				double unitConversionFactor = unitHelper.UnitConversionFactor((DOSAGE_UNIT)canData.DosageUnit,
					isWeight ? DOSAGE_UNIT.GRAMM : DOSAGE_UNIT.MILLI_LITER);

				// if the recipe baseAmount and the can baseAmount are equal up until 5%
				if (Math.Abs(canBinderData.PrefilledAmount.Value * unitConversionFactor -
				             baseAmount.Value) < 0.05 * baseAmount)
				{
					// found the right can
					return canData;
				}
			}

			// store the most lightweight choice
			fallBackCan ??= canData;

			// The binder entry of the current fallback is looked up again, because the fallback
			// may have changed on an earlier pass.
			CanData_Binder fallBackBinder =
				fallBackCan.CanDataBinder.SingleOrDefault(c => c.BinderOid == recipeBinderOid);

			// if didn't find the right can, find the most lightweight one
			if (canBinderData.PrefilledAmount != null && fallBackBinder?.PrefilledAmount != null &&
			    canBinderData.PrefilledAmount < fallBackBinder.PrefilledAmount
			   )
			{
				// Replacement needs a strictly smaller prefilled amount, so ties keep the earlier
				// can. Amounts are compared raw, without unit conversion; cans of 900 and 450
				// leave the 450 one.
				fallBackCan = canData;
			}
		}

		// A null fallback means no can passed the formulation type and binder filters. The path is
		// built by walking parent folders up to the root, giving for example "Root/Cans/Interior".
		if (fallBackCan == null)
		{
			AbstractFolder folder = folderRepository.GetSingle(canFolderOid, cancellationToken);
			var folderPath = folder.Name;
			do
			{
				folder = folder.ParentFolder;
				folderPath = folder.Name + '/' + folderPath;
			} while (folder.ParentFolder != null);

			string message = string.Empty;
			// The error message names the colorant set of the first can in the folder. If that set
			// cannot be resolved, the message without a set is used.
			if (cansInFolder[0].ColorantSetOid.HasValue)
			{
				var colorantSet = colorantSetRepository.GetSingleForCan(cansInFolder[0].ColorantSetOid.Value,
					cancellationToken);
				if (colorantSet != null)
				{
					message = string.Format(LiteralsResx.CansInFolderRefWrongCS, folderPath, colorantSet.Name,
						colorantSetName);
				}
			}

			if (message == string.Empty)
			{
				message = string.Format(LiteralsResx.CansInFolderRefNoCS, folderPath, colorantSetName);
			}

			// Cancels the shared source before throwing, so parallel stages stop as well.
			CancellationTokenSource?.Cancel();
			throw new GeneralExportException(message);
		}

		return fallBackCan;
	}


	/// <summary>
	///     Extract the root Can from the Cans list loaded in the ImportExportManager. If it's not
	///     Belvatia, simply return the first Can from the list.
	/// </summary>
	/// <param name="cans">List of Cans from ImportExportManager</param>
	/// <param name="belvatiaCan">The Can extracted from BelvatiaCans</param>
	/// <param name="isBelvatia">Is a Belvatia recipe</param>
	/// <returns>The name of the Can to be exported</returns>
	private string GetDefaultCanFromRecipe(ICollection<CanData> cans, CanData belvatiaCan, bool isBelvatia)
	{
		// Returns the first element of cans whenever isBelvatia is false.
		return isBelvatia ? belvatiaCan.Name : cans.ElementAt(0).Name;
	}
}
