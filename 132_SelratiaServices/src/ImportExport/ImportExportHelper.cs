/*
 * Provides helpers for recipe import and export: remapping product and sub-product codes,
 * assigning numeric product and alias ids, passing recipes through a temporary file, and reading
 * or setting a recipe's export status. The temp-file methods form a producer and consumer pair.
 * WriteRecipeToTempFile appends one compressed, serialized SlimRecipe per line, and
 * ReadRecipesFromTempFile reads those lines back into a BlockingCollection and then deletes the
 * file. Both status methods act on the RECIPE_EXPORT_STATUS property through the property
 * repository. Apart from the injected services, the class keeps no state between calls.
 */
#nullable disable
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ImportExport;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Services.Compressors;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Services.ImportExport;

public class ImportExportHelper : IImportExportHelper
{
	private readonly ISerializationService serializationService;
	private readonly IColibriLogger log;
	private readonly IPropertyRepository propertyRepository;

	public ImportExportHelper(ISerializationService serializationService, IColibriLogger log, IPropertyRepository propertyRepository)
	{
		this.serializationService = serializationService;
		this.log                  = log;
		this.propertyRepository   = propertyRepository;
	}

	/// <summary>
	/// Builds a new map per recipe. A product or sub-product code is replaced when its override
	/// dictionary has an entry and is kept otherwise. The two lookups are independent, so a recipe
	/// can get a new product code and keep its sub-product code.
	/// </summary>
	public Dictionary<Guid, Tuple<string, string>> GetOverwrittenProductsAndSubProducts(Dictionary<Guid, Tuple<string, string>> recipeOidProductSubProductMapping, Dictionary<string, string> productOverrideDictionary, Dictionary<string, string> subProductOverrideDictionary)
	{
		var overwrittenDictionary = new Dictionary<Guid, Tuple<string, string>>();

		foreach (var item in recipeOidProductSubProductMapping)
		{
			var recipeOid         = item.Key;
			var productCode       = item.Value.Item1;
			var subProductCode    = item.Value.Item2;
			var newProductCode    = productOverrideDictionary.TryGetValue(productCode, out var overriddenProductCode) ? overriddenProductCode : productCode;
			var newSubProductCode = subProductOverrideDictionary.TryGetValue(subProductCode, out var overriddenSubProductCode) ? overriddenSubProductCode : subProductCode;
			overwrittenDictionary.Add(recipeOid, new Tuple<string, string>(newProductCode, newSubProductCode));
		}

		return overwrittenDictionary;
	}

	/// <summary>
	/// Gives each distinct product code one numeric id, then maps every recipe to that id and its
	/// code. Overridden codes keep their given id, and other codes get the next unused multiple of
	/// 100. Example: overrides {A: 100} with codes A, B, C give A=100, B=200 (100 is taken) and
	/// C=300.
	/// </summary>
	public Dictionary<Guid, Tuple<int, string>> GetOverwrittenProductIds(Dictionary<Guid, Tuple<string, string>> recipeProductSubProductDictionary, Dictionary<string, int> productIdOverride)
	{
		var productDictionary = new Dictionary<string, int>();
		// Override ids are reserved up front, so a generated id never collides with an override
		// met later in the loop.
		var productPoints     = new HashSet<int>(recipeProductSubProductDictionary.Values.Where(v => productIdOverride.ContainsKey(v.Item1)).Select(v => productIdOverride[v.Item1]));
		// This counter is not reset per product, so generated ids only grow.
		var productPoint      = 100;

		foreach (var productInfo in recipeProductSubProductDictionary.Values)
		{
			var productCode = productInfo.Item1;

			// Check if we already have a product id for this product code
			if (productDictionary.ContainsKey(productCode))
			{
				continue;
			}

			if (!productIdOverride.TryGetValue(productCode, out var overriddenProductCode))
			{
				while (productPoints.Contains(productPoint))
				{
					productPoint += 100;
				}

				overriddenProductCode = productPoint;
			}

			productDictionary.Add(productCode, overriddenProductCode);
			productPoints.Add(overriddenProductCode);
		}

		var overwrittenDictionary = new Dictionary<Guid, Tuple<int, string>>();

		foreach (var (recipeOid, value) in recipeProductSubProductDictionary)
		{
			var productCode     = value.Item1;
			// Every code was added in the first loop, so this lookup succeeds.
			var alternateId     = productDictionary[productCode];

			overwrittenDictionary.Add(recipeOid, new Tuple<int, string>(alternateId, productCode));
		}

		return overwrittenDictionary;
	}

	/// <summary>
	/// Derives an alias for every product id by adding 10000, then stepping up past any value
	/// already given out or used as a product id. Each recipe is then mapped to its product's
	/// alias. Example: ids {A: 5, B: 10005} give A 10006, since 10005 is in use, and B 20005.
	/// </summary>
	public Dictionary<Guid, Tuple<int, string>> GetLargoAliasIds(Dictionary<Guid, Tuple<string, string>> recipeProductSubProductDictionary, Dictionary<string, int> productIdDictionary)
	{
		Check.ArgumentNullCheck(recipeProductSubProductDictionary, "recipeProductSubProductDictionary", "GetLargoAliasIds");
		Check.ArgumentNullCheck(productIdDictionary,               "productIdDictionary",               "GetLargoAliasIds");
		var productAliasDictionary = new Dictionary<Guid, Tuple<int, string>>();
		var dictionary             = new Dictionary<string, int>();
		var parsedIds              = new HashSet<int>();
		var inUseIds               = new HashSet<int>(productIdDictionary.Values);
		foreach (var item in productIdDictionary)
		{
			var productCode = item.Key;
			// Adding 10,000 moves the alias beyond the highest product code range seen so far (max 9999).
			var id = (short)(productIdDictionary[productCode] + 10000);
			while (parsedIds.Contains(id) || inUseIds.Contains(id))
			{
				id++;
			}

			parsedIds.Add(id);
			dictionary.Add(productCode, id);
		}

		foreach (var (key, value) in recipeProductSubProductDictionary)
		{
			if (!dictionary.TryGetValue(value.Item1, out var alternateId))
			{
				// A recipe whose product code has no entry in productIdDictionary aborts the whole
				// mapping.
				throw new Exception("Could not find Alias ID for product '" + value.Item1 + "'.");
			}

			productAliasDictionary.Add(key, new Tuple<int, string>(alternateId, value.Item1));
		}

		return productAliasDictionary;
	}

	/// <summary>
	/// Appends rather than overwrites, so repeated calls build one file with one recipe per line.
	/// Errors are logged and rethrown, and the finally block closes the writer and the stream in
	/// every case.
	/// </summary>
	public void WriteRecipeToTempFile(Result recipe, string tempFilePath)
	{
		var tempFile = new FileStream(tempFilePath, FileMode.Append);
		var writer = new StreamWriter(tempFile);

		try
		{
			var slimRecipe = ConvertRecipeToSlimRecipe(recipe);
			// The newline is the record separator that ReadRecipesFromTempFile reads by.
			writer.Write(StreamCompressor.Compress(stream => serializationService.Serialize(slimRecipe, stream, SerializationContext.BlobDeblob)) + Environment.NewLine);
		}
		catch (Exception e)
		{
			log.Error(e);
			throw;
		}
		finally
		{
			writer.Close();
			tempFile.Close();
		}
	}

	/// <summary>
	/// Spectral data comes from the first over-white spectrum of the first predicted measurement.
	/// First throws if either list is empty.
	/// </summary>
	public SlimRecipe ConvertRecipeToSlimRecipe(Result recipe)
	{
		var slimRecipe = new SlimRecipe
		{
			Oid                                  = recipe.Oid,
			Name                                 = recipe.Name,
			ColorPreview                         = recipe.ColorPreview,
			SpectralData                         = recipe.PredictedSample.Measurements.First().SpectraOverWhite.First().SpectralData,
			ColorantSetOid                       = recipe.ColorantSetOid,
			CreationDate                         = recipe.CreationDate
		};

		if (recipe.FolderOid != null)
		{
			slimRecipe.FolderOid = recipe.FolderOid.Value;
		}

		// This is null when the recipe has no formulation parameters.
		slimRecipe.FormulationType = (int?)recipe.FormulationParameters?.FormulationType;
		slimRecipe.SolidRecipes    = new List<SlimSolidRecipe>();

		foreach (var solidRecipe in recipe.PredictedSample.SolidRecipes)
		{
			var slimSolidRecipe = new SlimSolidRecipe
			{
				IngredientOid          = solidRecipe.IngredientOid,
				IngredientName         = solidRecipe.IngredientName,
				IngredientType         = (int)solidRecipe.IngredientType,
				FormulationConcentration             = solidRecipe.FormulationConcentration,
				ProductCode            = solidRecipe.ProductCode
			};

			slimRecipe.SolidRecipes.Add(slimSolidRecipe);
		}

		return slimRecipe;
	}

	/// <summary>
	/// Returns true once every line has been queued and adding is completed. On any failure it
	/// logs, cancels the given token source if there is one, and returns false instead of throwing.
	/// Once the file has been opened, it is deleted on both paths.
	/// </summary>
	public bool ReadRecipesFromTempFile(BlockingCollection<SlimRecipe> recipes, string tempFilePath, CancellationToken cancellationToken, CancellationTokenSource cancellationTokenSource)
	{
		try
		{
			var tempFile = new FileStream(tempFilePath, FileMode.Open);
			var reader   = new StreamReader(tempFile);

			try
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					line = StreamCompressor.DeCompress(line);

					// TryAdd waits up to 100 ms for room. The loop lets a full collection hold the
					// reader back, while a cancellation ends the read with
					// OperationCanceledException.
					while (!recipes.TryAdd(serializationService.Deserialize<SlimRecipe>(line, SerializationContext.BlobDeblob), 100))
					{
						cancellationToken.ThrowIfCancellationRequested();
					}
				}

				// Tells consumers that no more recipes will arrive, so their enumeration can end.
				recipes.CompleteAdding();
			}
			catch (Exception e)
			{
				log.Error(e);
				throw;
			}
			finally
			{
				reader.Close();
				tempFile.Close();

				if (File.Exists(tempFilePath) || File.Exists(tempFilePath.ToUpper()))
				{
					File.Delete(tempFilePath);
				}
			}

			return true;
		}
		catch (Exception e)
		{
			log.Error(e);
			cancellationTokenSource?.Cancel();
			return false;
		}
	}

	/// <summary>
	/// A recipe is exportable only when the first returned status property equals "Export
	/// vorgesehen". A missing property gives false.
	/// </summary>
	public async Task<bool> CheckIfRecipeIsExportableByStatusAsync(Guid recipeOid, CancellationToken cancellationToken)
	{
		var exportable = false;
		var parameters = new PropertyFilterSet();
		parameters.AddPropertyTypeIdRecordOids("RECIPE_EXPORT_STATUS", recipeOid);

		var propList = await propertyRepository.GetByFilterAsync(parameters, cancellationToken);

		if (propList is {Count: > 0} && propList[0].PropertyValue.Equals("Export vorgesehen"))
		{
			exportable = true;
		}

		return exportable;
	}

	/// <summary>
	/// Sets the first status property to "Exportiert" and saves it. A recipe without the property
	/// is left unchanged, and no property is created.
	/// </summary>
	public async Task SetExportStatusToExportedAsync(Guid recipeOid, CancellationToken cancellationToken)
	{
		var parameters = new PropertyFilterSet();
		parameters.AddPropertyTypeIdRecordOids("RECIPE_EXPORT_STATUS", recipeOid);

		var propList = await propertyRepository.GetByFilterAsync(parameters, cancellationToken);

		if (propList is {Count: > 0})
		{
			propList[0].PropertyValue = "Exportiert";

			await propertyRepository.SaveAsync(propList[0], cancellationToken);
		}
	}
}
