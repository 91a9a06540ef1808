using System;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Services.ColorHubExporters;
using Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.Entities;
using Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.DbReaderWriter;


namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint;

/// <summary>
/// Loads the current state of both databases into the cache, so that new exports can pick keys that
/// do not collide with rows already present.
/// </summary>
public static class MelvatiaRecipeLoader
{
    /// <summary>
    /// Prepares the MELVATIA access database.<br/>
    /// Determines if a new access database should be written or the existing one should be loaded.
    /// </summary>
    /// <param name="recipeFilePath">Target path for recipe access database file.</param>
    /// <param name="paletteFilePath">Target path for palette access database file.</param>
    /// <param name="writeMode">Mode for writing database files.</param>
    public static void PrepareAccessDb(string recipeFilePath, string paletteFilePath, WriteMode writeMode)
    {
        // Only Overwrite mode replaces the files with empty schema copies; every other mode keeps
        // the existing databases and their data.
        if (writeMode != WriteMode.DeleteAndInsert)
            return;

        MelvatiaFileGenerator.CopyMdbunvRecipesSchema(recipeFilePath);
        MelvatiaFileGenerator.CopyMdbfdtPaletteSchema(paletteFilePath);
    }

    /// <summary>
    /// Threadsafe and interruptable loading of the database content of the MELVATIA.
    /// </summary>
    /// <param name="melvatiaDataCache">The MELVATIA database cache where the loaded content will be stored in. </param>
    /// <param name="connectionRecipe">Account for the recipe MELVATIA database.</param>
    /// <param name="connectionPalette">Account for the palette MELVATIA database.</param>
    /// <param name="cT">Token to cancel ongoing operation during runtime.</param>
    public static async Task LoadExistingDataAsync(MelvatiaDataCache melvatiaDataCache, DbConnection connectionRecipe, DbConnection connectionPalette, CancellationToken cT)
    {
        //RECIPE
        // Load all products
        await MelvatiaProductReaderWriter.LoadAllAsync(connectionRecipe, melvatiaDataCache.ExistingSelveraProducts, cT).ConfigureAwait(false);
        // Product ids continue from the highest id already stored, e.g. existing ids 3 and 7 give
        // 8 as the next id. An empty table starts at 1.
        melvatiaDataCache.NextProductId = melvatiaDataCache.ExistingSelveraProducts.Count == 0 ? 1 : melvatiaDataCache.ExistingSelveraProducts.Max(r => r.Value.ProductId) + 1;
        // These lookups run only after the products are loaded and the next id is set; the calls
        // are awaited one after another, and each waits on the shared database lock.
        await MelvatiaFbColorNumberReaderWriter.LoadAllAsync(connectionRecipe, melvatiaDataCache.FbColorNumbers, cT).ConfigureAwait(false);
        await MelvatiaFbColorNameReaderWriter.LoadAllAsync(connectionRecipe, melvatiaDataCache.FbColorNames, cT).ConfigureAwait(false);
        await MelvatiaFbMfgProductNameReaderWriter.LoadAllAsync(connectionRecipe, melvatiaDataCache.FbMfgProductNames, cT).ConfigureAwait(false);

        // Load Recipes
        await MelvatiaMasterReaderWriter.LoadAllAsync(connectionRecipe, melvatiaDataCache.ExistingSelveraRecipes, cT).ConfigureAwait(false);
        // Recipe keys start at 0 on an empty table, not 1 as product ids do. The Max runs over the
        // dictionary values, so the next key is the highest stored key plus one.
        melvatiaDataCache.NextFormulaDetailsKey = melvatiaDataCache.ExistingSelveraRecipes.Count == 0 ? 0 : melvatiaDataCache.ExistingSelveraRecipes.Max(r => r.Value) + 1;

        //PALETTE
        await MelvatiaBrandReaderWriter.LoadAllAsync(connectionPalette, melvatiaDataCache.ExistingBrands, cT).ConfigureAwait(false);
        await MelvatiaBaseCanReaderWriter.LoadAllAsync(connectionPalette, melvatiaDataCache.ExistingBaseCans, cT).ConfigureAwait(false);
        await MelvatiaBaseOtherReaderWriter.LoadAllAsync(connectionPalette, melvatiaDataCache.ExistingBaseOther, cT).ConfigureAwait(false);
        await MelvatiaIlluminantReaderWriter.LoadAllAsync(connectionPalette, melvatiaDataCache.ExistingIlluminants, cT).ConfigureAwait(false);
        await MelvatiaIngredientDataReaderWriter.LoadAllAsync(connectionPalette, melvatiaDataCache.ExistingIngredientData, cT).ConfigureAwait(false);
        await MelvatiaIngredientExtraReaderWriter.LoadAllAsync(connectionPalette, melvatiaDataCache.ExistingIngredientExtra, cT).ConfigureAwait(false);
        await MelvatiaIngredientKandSReaderWriter.LoadAllAsync(connectionPalette, melvatiaDataCache.ExistingIngredientKandS, cT).ConfigureAwait(false);

        // Strengths are loaded last, after all ingredient tables.
        await MelvatiaStrengthReaderWriter.LoadAllAsync(connectionPalette, melvatiaDataCache.ExistingStrengths, cT).ConfigureAwait(false);
    }
}
