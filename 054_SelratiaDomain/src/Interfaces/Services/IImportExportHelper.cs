using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.ImportExport;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Helpers for recipe export: product name and id overrides, temp-file buffering of recipes, and
/// export status.
/// </summary>
public interface IImportExportHelper
{
    /// <summary>
    /// Given a mapping oid -> (oldProductName, oldSubProductName), and two override maps
    /// (product‐level and sub‐product‐level), produces Dictionary<Guid, Tuple<string,string>>
    /// with the new product/sub‐product names (or the old names if no override exists).
    /// </summary>
    Dictionary<Guid, Tuple<string, string>> GetOverwrittenProductsAndSubProducts(
        Dictionary<Guid, Tuple<string, string>> recipeOidProductSubProductMapping,
        Dictionary<string, string> productOverrideDictionary,
        Dictionary<string, string> subProductOverrideDictionary);

    /// <summary>
    /// Given a mapping oid → (productName, subProductName) and a productIdOverride 
    /// (Dictionary<string,int> keyed by "productName_subProductName"), 
    /// produce Dictionary<Guid, Tuple<int,string>> (oid → (newProductId, oldSubProductName)).
    /// </summary>
    /// <param name="recipeProductSubProductDictionary">
    /// Dictionary<Guid, Tuple<string,string>> where Item1 = productName, Item2 = subProductName.
    /// </param>
    /// <param name="productIdOverride">
    /// Dictionary<string,int> where key = “productName_subProductName”, 
    /// and value = the numeric productId to override/export.
    /// </param>
    /// <returns>
    /// Dictionary<Guid, Tuple<int,string>> where for each oid 
    /// we return (overriddenProductId, oldSubProductName) if an override exists, 
    /// or (productId, oldSubProductName) if none.
    /// </returns>
    Dictionary<Guid, Tuple<int, string>> GetOverwrittenProductIds(
        Dictionary<Guid, Tuple<string, string>> recipeProductSubProductDictionary,
        Dictionary<string, int> productIdOverride);

    /// <summary>
    /// Given a mapping oid → (productName, subProductName) and a mapping 
    /// key = "productName_subProductName" → productId, produce
    /// Dictionary<Guid, Tuple<int,string>> where oid → (productId, oldSubProductName).
    /// </summary>
    Dictionary<Guid, Tuple<int, string>> GetLargoAliasIds(
        Dictionary<Guid, Tuple<string, string>> recipeProductSubProductDictionary,
        Dictionary<string, int> productIdDictionary);

    /// <summary>
    /// Writes one recipe to the temp file; ReadRecipesFromTempFile reads it back.
    /// </summary>
    void WriteRecipeToTempFile(Result recipe, string tempFilePath);
    SlimRecipe ConvertRecipeToSlimRecipe(Result recipe);
    /// <summary>
    /// Fills the blocking collection as a producer; the token source lets the reader cancel
    /// consumers as well.
    /// </summary>
    bool ReadRecipesFromTempFile(System.Collections.Concurrent.BlockingCollection<SlimRecipe> recipes,
        string tempFilePath, CancellationToken cancellationToken, CancellationTokenSource cancellationTokenSource);

    /// <summary>
    /// Checks the status before export; call SetExportStatusToExportedAsync only after a successful
    /// export.
    /// </summary>
    Task<bool> CheckIfRecipeIsExportableByStatusAsync(Guid recipeOid, CancellationToken cancellationToken);
    Task SetExportStatusToExportedAsync(Guid recipeOid, CancellationToken cancellationToken);
}
