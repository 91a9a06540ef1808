/*
 * Streams a dealer package into an already open JSON object as a series of named arrays, in this
 * order: Products, Ingredients, Collections, Shades, Colors, Recipes and ColorAssignments.
 * ExportDealerPackage runs the phases one after another. In each phase ApiLoaderV2 fills a buffer
 * on the shared ApiDataCache, and a consumer loop here drains that buffer: it takes items without
 * blocking, waits 200 ms while the buffer is empty but not complete, and resets the buffer once it
 * is complete. Products and color assignments are loaded while they are being consumed, whereas
 * collections and recipes are loaded fully before draining. The color and recipe number maps from
 * the earlier phases are needed to resolve color assignments, so the phase order matters.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.ColorHub.ApiExporter.Adapters;
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.ApiExporter.Exporter.ApiLoader;
using Selratia.ColorHub.ApiExporter.Exporter.ApiWriter;
using Selratia.ColorHub.Domain.CollectionAggregate;
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.PackageImporter.JsonModels;
using Selratia.ColorHub.PackageImporter.Mappers;
using Newtonsoft.Json;

namespace Selratia.ColorHub.ApiExporter.Exporter.ApiExporter;

/// <summary>
/// Export strategy that keeps no state across calls besides the loader; everything an export
/// produces lives in the ApiDataCache passed in or in local collections.
/// </summary>
public class ApiExporterV2 : IApiExporterStrategy
{
    private readonly ApiLoaderV2 apiLoaderV2;
    /// <summary>
    /// Poll interval for every consumer loop below. It is passed to Task.Delay together with the
    /// token, so a cancellation during a wait throws OperationCanceledException.
    /// </summary>
    private readonly TimeSpan waitTime = TimeSpan.FromMilliseconds(200);

    public ApiExporterV2(ApiLoaderV2 apiLoaderV2)
    {
        this.apiLoaderV2 = apiLoaderV2;
    }

    private async Task ExportProductsAsync(ApiDataCache apiDataCache, JsonWriter writer,
        IList<ProductAliasDetail> productAliases, PublishProgressContext progress, CancellationToken ct)
    {
        // Total used only for progress reporting, so it counts aliases rather than distinct
        // products.
        var totalProducts                = productAliases.Count;
        // Loader and consumer are both started before either is awaited, so products are written
        // while the loader is still filling ProductBuffer.
        var productIngredientWriteTask = apiLoaderV2.LoadProductsAsync(apiDataCache, productAliases, progress, ct);
        var productProcessTask = ProcessProductsAsync(apiDataCache, writer, progress, totalProducts, ct);

        // Both tasks are awaited, so an exception from either one reaches the caller.
        await productIngredientWriteTask;
        await productProcessTask;
    }

    private async Task ProcessProductsAsync(ApiDataCache apiDataCache, JsonWriter writer, PublishProgressContext progress, int totalProducts, CancellationToken ct)
    {
        // Ingredients from every product are gathered here and written only after the Products
        // array is closed, so each SKU appears once across the whole package.
        var ingredients = new List<IngredientApiDto>();

        int productIndex = 0;

        await writer.WritePropertyNameAsync("Products", ct);
        await writer.WriteStartArrayAsync(ct);
        
        while (true)
        {
            // TryTake does not block; an empty buffer falls through to the completion check in the
            // else branch.
            if (apiDataCache.ProductBuffer.TryTake(out var product))
            {
                productIndex++;
                await progress.ProcessingProductV2(productIndex, totalProducts, ct);

                foreach (var ingredient in product.Ingredients)
                {
                    ingredients.Add(ingredient);
                }

                // The mapper receives the product's ingredient SKUs in the product's own order,
                // with any repeats kept; deduplication only applies to the separate Ingredients
                // array.
                var products2 = product.Ingredients
                    .Select(s=>s.Sku)
                    .ToList();

                await ApiStreamWriterV2.WriteProductData(JsonProductMapper.ToJson(product, products2), writer, ct);
            }
            else
            {
                // Only an empty buffer that is also marked complete ends the phase, so an empty
                // buffer alone just means the loader has not produced the next product yet.
                if (apiDataCache.ProductBuffer.IsCompleted)
                {
                    // Drained buffers are reset before moving on, as every phase below does with
                    // its own buffer.
                    apiDataCache.ResetProductsBuffer();
                   
                    await writer.WriteEndArrayAsync(ct);

                    // Counts distinct SKUs. For example, product A with S1 and S2 plus product B
                    // with S2 and S3 gives 3, and the same DistinctBy below writes exactly those
                    // three, keeping the first DTO seen for each SKU.
                    await progress.WritingIngredients(ingredients.DistinctBy(i => i.Sku).Count(), ct);
                    var distinctIngredients = ingredients
                        .DistinctBy(i => i.Sku)
                        .Select(JsonIngredientMapper.ToJson);
                    await WriteIngredients(distinctIngredients, writer, ct);

                    break;
                }

                // Because the delay observes the token, cancellation usually surfaces here as an
                // exception. The check below catches cancellation while items keep arriving.
                await Task.Delay(waitTime, ct);
            }

            if (ct.IsCancellationRequested)
            {
                break;
            }
        }
        
        await writer.FlushAsync(ct);
    }
    
    /// <summary>
    /// Writes Ingredients as a sibling property after Products, so the writer must still be inside
    /// the enclosing object.
    /// </summary>
    private async Task WriteIngredients(IEnumerable<JsonIngredient> ingredients, JsonWriter writer, CancellationToken ct)
    {
        await writer.WritePropertyNameAsync("Ingredients", ct);
        await writer.WriteStartArrayAsync(ct);
        await ApiStreamWriterV2.WriteIngredientData(ingredients, writer, ct);
        await writer.WriteEndArrayAsync(ct);
    }
    
    /// <summary>
    /// Unlike products, recipes are fully loaded before they are drained, so the drain loop below
    /// only waits if the loader has not yet marked the buffer complete.
    /// </summary>
    private async Task<Dictionary<Guid, int>> ExportRecipesAsync(ApiDataCache apiDataCache, JsonWriter writer,
        IList<Guid> productIds, PublishProgressContext progress, CancellationToken ct)
    {
        await apiLoaderV2.LoadRecipesAsync(apiDataCache, productIds, progress, ct);

        return await ProcessRecipesAsync(apiDataCache, writer, progress, ct);
    }

    private async Task<Dictionary<Guid, int>> ProcessRecipesAsync(ApiDataCache apiDataCache, JsonWriter writer,PublishProgressContext progress, CancellationToken ct)
    {
        var recipes = new List<RecipeApiDto>();

        // The whole recipe set is read into memory before anything is written, because numbering
        // needs the full distinct list first.
        await progress.LoadingRecipesFromCache(ct);
        await ProcessRecipesFromApiDataCache(apiDataCache, recipes, ct);

        // DistinctBy keeps the first recipe seen for each Id.
        var distinctRecipes     = recipes.DistinctBy(s => s.Id).ToList();
        // Apart from building the map, this stamps each recipe's number onto its DTO before the
        // recipes are written.
        var recipeIdNumberMap = MapRecipeIdsToNumbers(distinctRecipes);

        await progress.WritingRecipes(distinctRecipes.Count, ct);
        await WriteRecipeData(distinctRecipes, recipeIdNumberMap, writer, progress, ct);

        // The map is returned so that color assignments can turn their RecipeId into the same
        // number written here.
        return recipeIdNumberMap;
    }

    private async Task WriteRecipeData(IList<RecipeApiDto> recipes,
        Dictionary<Guid, int> recipeIdNumberMap, JsonWriter writer, PublishProgressContext progress,
        CancellationToken ct)
    {
        var totalRecipes = recipes.Count;
        var recipeIndex  = 0;

        await writer.WritePropertyNameAsync("Recipes", ct);
        await writer.WriteStartArrayAsync(ct);

        foreach (var recipe in recipes)
        {
            recipeIndex++;

            // Progress is reported only for the indexes ShouldThrottle selects, which keeps a
            // large export from sending one update per recipe.
            if (PublishProgressContext.ShouldThrottle(recipeIndex, totalRecipes))
            {
                await progress.WritingRecipe(recipeIndex, totalRecipes, ct);
            }

            // Every Id is in the map because the map was built from this same list.
            var recipeJson = JsonRecipeMapper.ToJson(recipe, recipeIdNumberMap[recipe.Id]);

            await ApiStreamWriterV2.WriteRecipeData(recipeJson, writer, ct);
        }

        await writer.WriteEndArrayAsync(ct);
        await writer.FlushAsync(ct);
    }

    /// <summary>
    /// Pure drain with no writing. It stops when the buffer is complete and empty, and resets the
    /// buffer so the next phase starts clean.
    /// </summary>
    private async Task ProcessRecipesFromApiDataCache(ApiDataCache apiDataCache, IList<RecipeApiDto> recipes, CancellationToken ct)
    {
        while (true)
        {
            if (apiDataCache.RecipeBuffer.TryTake(out var recipe))
            {
                recipes.Add(recipe);
            }
            else
            {
                if (apiDataCache.RecipeBuffer.IsCompleted)
                {
                    apiDataCache.ResetRecipeBuffer();
                    
                    break;
                }

                await Task.Delay(waitTime, ct);
            }

            if (ct.IsCancellationRequested)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Numbers start at 1 and follow order of first appearance. For Ids [a, b, a], a gets 1 and b
    /// gets 2, and the second loop stamps both a entries with 1.
    /// </summary>
    private Dictionary<Guid, int> MapRecipeIdsToNumbers(IList<RecipeApiDto> recipes)
    {
        var recipeIdNumberMap = new Dictionary<Guid, int>();
        int newRecipeNumber   = 1;

        foreach (var recipe in recipes)
        {
            if (!recipeIdNumberMap.ContainsKey(recipe.Id))
            {
                recipeIdNumberMap[recipe.Id] = newRecipeNumber++;
            }
        }

        foreach (var recipe in recipes)
        {
            recipe.SetRecipeNumber(recipeIdNumberMap[recipe.Id]);
        }

        return recipeIdNumberMap;
    }

    private async Task<Dictionary<Guid, int>> ExportCollectionsAsync(ApiDataCache apiDataCache, JsonWriter writer,
        IList<ProductAliasDetail> productAliases, IList<SingleShadeAliasDetail> singleShades,
        PublishProgressContext progress, CancellationToken ct)
    {
        // Collections are fully loaded before processing starts, so the cache already holds both
        // collection buffers when draining begins.
        await apiLoaderV2.LoadCollectionsByProductAliasIdAsync(apiDataCache, productAliases, progress, ct);
        return await ProcessCollectionsAsync(singleShades, apiDataCache, writer, progress, ct);
    }

    private async Task<Dictionary<Guid, int>> ProcessCollectionsAsync(IList<SingleShadeAliasDetail> singleShades, ApiDataCache apiDataCache, JsonWriter writer, PublishProgressContext progress,CancellationToken ct)
    {
        // Ids of collections already written from the cache, so that single-shade collections are
        // not written a second time.
        var addedCollections = new HashSet<Guid>();
        // SKU set per collection Id, shared by single shades and cache collections, so one
        // collection entry lists the shades from both sources.
        var collectionShadeSkus = new Dictionary<Guid, HashSet<string>>();
        // Shades gathered from cache collections, later merged with single-shade shades for the
        // Shades and Colors arrays.
        var addedShades = new List<ShadeRgbApiDto>();

        // Seeding from single shades first means that a cache collection also listing single
        // shades is written with the union of both SKU sets.
        CollectShadeSkusFromSingleShades(singleShades, collectionShadeSkus);

        await writer.WritePropertyNameAsync("Collections", ct);
        await writer.WriteStartArrayAsync(ct);
        await ProcessAndWriteCollectionsFromApiDataCache(apiDataCache, collectionShadeSkus, addedCollections, addedShades, writer, progress, ct);

        // Write any remaining single shade collections that weren't in productAliasIds
        await progress.WritingRemainingSingleShadeCollections(ct);
        await WriteRemainingCollections(singleShades, collectionShadeSkus, addedCollections, writer, ct);

        await writer.WriteEndArrayAsync(ct);
        await writer.FlushAsync(ct);

        var shadesFromProducts = addedShades;
        // Single-shade shades are mapped with an empty alias list, and the null-forgiving operator
        // assumes the mapper returns a value.
        var shadesFromSingleShades = singleShades
            .Select(s => ShadeApiMapper.Map(s.Entity.Shade, new List<ShadeAliasApiDto>())!);

        // Union applies the DTO type's own equality, so the DistinctBy on Id that follows is what
        // guarantees one entry per shade Id.
        var shades = shadesFromProducts
            .Union(shadesFromSingleShades)
            .ToList();

        var distinctShades  = shades.DistinctBy(s => s.Id).ToList();
        // Color numbers must be stamped onto the shades before WriteShades runs, because each
        // shade's number is set inside this call.
        var colorIdToNumberMap = MapColorIdsToNumbers(distinctShades);
        
        await progress.WritingShades(distinctShades.Count, ct);
        await WriteShades(distinctShades, writer, progress, ct);

        // Colors come from the shades, deduplicated by color Id, so only colors that some shade
        // references are written.
        var colors = shades
            .Select(s => s.Color)
            .DistinctBy(c => c.Id)
            .ToList();
        
        await progress.WritingColors(colors.Count, ct);
        await WriteColors(colors, colorIdToNumberMap, writer, ct);

        await progress.CollectionsShadesColorsComplete(ct);

        // Returned for the color assignment phase, which turns TargetColorId into these numbers.
        return colorIdToNumberMap;
    }

    /// <summary>
    /// Builds one SKU set per collection. A shade with a null or empty Sku is keyed by its Id
    /// string instead, and the HashSet drops repeats.
    /// </summary>
    private void CollectShadeSkusFromSingleShades(IList<SingleShadeAliasDetail> singleShades, Dictionary<Guid, HashSet<string>> collectionShadeSkus)
    {
        foreach (var singleShade in singleShades)
        {
            var collection = singleShade.Entity.Collection;
            var shade      = singleShade.Entity.Shade;
            
            if (!collectionShadeSkus.ContainsKey(collection.Id))
            {
                collectionShadeSkus[collection.Id] = new HashSet<string>();
            }
            
            // Use SKU if available, otherwise fall back to Id
            var skuOrId = !string.IsNullOrEmpty(shade.Sku)
                ? shade.Sku
                : shade.Id.ToString();
                
            collectionShadeSkus[collection.Id].Add(skuOrId);
        }
    }

    /// <summary>
    /// Each collection taken from CollectionWithShadesBuffer is written only after one matching
    /// item is taken from CollectionAliasIdsBuffer. The item taken there is used only to pace that
    /// pairing.
    /// </summary>
    private async Task ProcessAndWriteCollectionsFromApiDataCache(ApiDataCache apiDataCache, Dictionary<Guid, HashSet<string>> collectionShadeSkus, HashSet<Guid> addedCollections, List<ShadeRgbApiDto> addedShades, JsonWriter writer, PublishProgressContext progress, CancellationToken ct)
    {
        int collectionIndex = 0;
        
        while (true)
        {
            if (apiDataCache.CollectionWithShadesBuffer.TryTake(out var collection))
            {
                while (true)
                {
                    // Waits for the paired alias-id item before writing the collection taken
                    // above.
                    if (apiDataCache.CollectionAliasIdsBuffer.TryTake(out var productAliasId))
                    {
                        collectionIndex++;
                        // Reports the running collection index together with this collection's
                        // shade count.
                        await progress.WritingCollectionToJson(collectionIndex, collection.Shades.Count, ct);
                        
                        // Ensure HashSet exists for this collection
                        if (!collectionShadeSkus.ContainsKey(collection.Id))
                        {
                            collectionShadeSkus[collection.Id] = new HashSet<string>();
                        }
                        
                        foreach (var shade in collection.Shades)
                        {
                            // Use SKU if available, otherwise fall back to Id
                            var skuOrId = !string.IsNullOrEmpty(shade.Sku)
                                ? shade.Sku
                                : shade.Id.ToString();
                                
                            collectionShadeSkus[collection.Id].Add(skuOrId);
                            // Every shade is appended, including repeats across collections;
                            // repeats are removed later by DistinctBy on Id.
                            addedShades.Add(shade);
                        }

                        // Recording the Id here is what lets WriteRemainingCollections skip this
                        // collection.
                        addedCollections.Add(collection.Id);

                        var mappedCollection = JsonCollectionMapper.ToJson(collection);
                        // The SKU list combines this collection's shades with any single-shade
                        // SKUs seeded earlier for the same Id.
                        var shadeSkus = collectionShadeSkus[collection.Id].ToList();
                        await ApiStreamWriterV2.WriteCollectionData(mappedCollection, shadeSkus, writer, ct);
                        break;
                    }

                    // If the alias-id buffer is complete and empty, the inner loop ends, and this
                    // collection is neither written nor added to addedCollections.
                    if (apiDataCache.CollectionAliasIdsBuffer.IsCompleted)
                    {
                        break;
                    }

                    await Task.Delay(waitTime, ct);

                    if (ct.IsCancellationRequested)
                    {
                        break;
                    }
                }
            }
            else
            {
                // Check if CollectionBuffer is both completed AND empty
                // This ensures we don't quit while there are remaining items
                if (apiDataCache.CollectionWithShadesBuffer.IsCompleted)
                {
                    // Both collection buffers are reset together once the collection buffer is
                    // complete and drained.
                    apiDataCache.ResetCollectionWithShadesBuffer();
                    apiDataCache.ResetCollectionAliasIdBuffer();
                    break;
                }

                await Task.Delay(waitTime, ct);
            }

            if (ct.IsCancellationRequested)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Writes each distinct single-shade collection that the cache phase did not write. Its SKU
    /// list always exists, because CollectShadeSkusFromSingleShades created one for every
    /// single-shade collection.
    /// </summary>
    private async Task WriteRemainingCollections(IList<SingleShadeAliasDetail> singleShades, Dictionary<Guid, HashSet<string>> collectionShadeSkus, HashSet<Guid> addedCollections, JsonWriter writer, CancellationToken ct)
    {
        var remainingCollections = singleShades.Select(s => s.Entity.Collection).DistinctBy(c => c.Id);

        foreach (var collection in remainingCollections)
        {
            // Skip if this collection was already written
            if (addedCollections.Contains(collection.Id))
            {
                continue;
            }

            // These collections go through the single-shade collection mapper rather than coming
            // from the cache.
            var mappedCollection = JsonCollectionMapper.ToJson(CollectionApiMapper.MapSingleShadeCollection(collection));
            var shadeSkus = collectionShadeSkus[collection.Id].ToList();
            await ApiStreamWriterV2.WriteCollectionData(mappedCollection, shadeSkus, writer, ct);
        }
    }

    /// <summary>
    /// Same first-appearance numbering as recipes, keyed by ColorId. Shades s1(c1), s2(c2) and
    /// s3(c1) give c1 = 1 and c2 = 2, so s3 is stamped with 1.
    /// </summary>
    private Dictionary<Guid, int> MapColorIdsToNumbers(IList<ShadeRgbApiDto> shades)
    {
        var colorIdToNumberMap = new Dictionary<Guid, int>();
        var newColorNumber     = 1;

        foreach (var shade in shades)
        {
            if (!colorIdToNumberMap.ContainsKey(shade.ColorId))
            {
                colorIdToNumberMap[shade.ColorId] = newColorNumber++;
            }
        }

        foreach (var shade in shades)
        {
            shade.SetColorNumber(colorIdToNumberMap[shade.ColorId]);
        }

        return colorIdToNumberMap;
    }

    /// <summary>
    /// Writes the Shades array without flushing; the flush after Colors covers both arrays.
    /// </summary>
    private async Task WriteShades(IList<ShadeRgbApiDto> shades, JsonWriter writer, PublishProgressContext progress, CancellationToken ct)
    {
        var totalShades = shades.Count;
        var shadeIndex = 0;

        await writer.WritePropertyNameAsync("Shades", ct);
        await writer.WriteStartArrayAsync(ct);

        foreach (var shade in shades)
        {
            shadeIndex++;

            if (PublishProgressContext.ShouldThrottle(shadeIndex, totalShades))
            {
                await progress.WritingShade(shadeIndex, totalShades, ct);
            }
            
            // Map and write shade immediately
            var shadeJson = JsonShadeMapper.ToJson(shade);
            await ApiStreamWriterV2.WriteShadeData(shadeJson, writer, ct);
        }

        await writer.WriteEndArrayAsync(ct);
    }

    private async Task WriteColors(IList<ColorApiDto> colors, Dictionary<Guid, int> colorIdToNumberMap, JsonWriter writer, CancellationToken ct)
    {
        await writer.WritePropertyNameAsync("Colors", ct);
        await writer.WriteStartArrayAsync(ct);

        foreach (var color in colors)
        {
            // Looks up the number assigned in MapColorIdsToNumbers, so each color is written with
            // the same number its shades carry.
            var colorJson = JsonColorMapper.ToJson(color, colorIdToNumberMap[color.Id]);
            await ApiStreamWriterV2.WriteColorData(colorJson, writer, ct);
        }

        await writer.WriteEndArrayAsync(ct);
    }

    private async Task ExportColorAssignmentsAsync(ApiDataCache apiDataCache, JsonWriter writer, Dictionary<Guid, int> colorIdMap, Dictionary<Guid, int> recipeIdMap,  
        Dictionary<Guid, string> productIdMap, IList<Guid> productIds, PublishProgressContext progress, CancellationToken ct)
    {
        // As with products, loading and writing color assignments run at the same time.
        var loadTask = apiLoaderV2.LoadColorAssignmentsAsync(apiDataCache, productIds, progress, ct);
        var processTask = ProcessColorAssignments(apiDataCache, writer, colorIdMap, recipeIdMap, productIdMap, progress, ct);

        // WhenAll waits for both tasks and passes on a failure from either.
        await Task.WhenAll(loadTask, processTask);
        await processTask;
    }

    private async Task ProcessColorAssignments(ApiDataCache apiDataCache, JsonWriter writer, Dictionary<Guid, int> colorIdMap, 
        Dictionary<Guid, int> recipeIdMap, Dictionary<Guid, string> productIdMap, PublishProgressContext progress, CancellationToken ct)
    {
        var colorAssignmentIndex = 0;

        await writer.WritePropertyNameAsync("ColorAssignments", ct);
        await writer.WriteStartArrayAsync(ct);
        
        while (true)
        {
            if (apiDataCache.ColorAssignmentBuffer.TryTake(out var colorAssignment))
            {
                colorAssignmentIndex++;
                
                // Reports on the 1st assignment and on every 50th after that (50, 100, ...), since
                // the total is not known while loading is still in progress.
                if (colorAssignmentIndex % 50 == 0 || colorAssignmentIndex == 1)
                {
                    await progress.ProcessingColorAssignment(colorAssignmentIndex, ct);
                }

                // All three lookups rely on maps built in earlier phases, which is why collections
                // and recipes are exported first. An Id missing from a map throws
                // KeyNotFoundException.
                colorAssignment.SetColorNumber(colorIdMap[colorAssignment.TargetColorId]);
                colorAssignment.SetRecipeNumber(recipeIdMap[colorAssignment.RecipeId]);
                colorAssignment.SetProductName(productIdMap[colorAssignment.ProductId]);

                var colorAssignmentJson = JsonColorAssignmentMapper.ToJson(colorAssignment);
                await ApiStreamWriterV2.WriteColorAssignmentData(colorAssignmentJson, writer, ct);
                // The writer is flushed after every assignment, so output keeps moving while the
                // loader is still producing.
                await writer.FlushAsync(ct);
            }
            else
            {
                if (apiDataCache.ColorAssignmentBuffer.IsCompleted)
                {
                    apiDataCache.ResetColorAssignmentBuffer();
                    break;
                }

                await Task.Delay(waitTime, ct);
            }

            if (ct.IsCancellationRequested)
            {
                break;
            }
        }

        // The final count is reported after the loop ends, whether it ended because the buffer
        // completed or because of cancellation.
        await progress.ColorAssignmentsComplete(colorAssignmentIndex, ct);
        await writer.WriteEndArrayAsync(ct);
        await writer.FlushAsync(ct);
    }

    /// <summary>
    /// The alias name wins when it is non-empty; otherwise the product's own name is used. The
    /// caller passes one alias per ProductId, because ToDictionary throws on duplicate keys.
    /// </summary>
    private Dictionary<Guid, string> ProductIdToNameMap(IList<ProductAliasDetail> productAliases)
    {
        return productAliases.ToDictionary(
            p => p.ProductId,
            p => !string.IsNullOrEmpty(p.Name)
                ? p.Name
                : p.Entity.Product.Name);
    }

    /// <summary>
    /// Public entry point. The writer must already be positioned inside an open JSON object,
    /// because each phase starts with a property name.
    /// </summary>
    public async Task ExportDealerPackage(ApiDataCache apiDataCache, JsonWriter writer, IList<ProductAliasDetail> productAliases,
        IList<SingleShadeAliasDetail> singleShadeAliases, PublishProgressContext progress, CancellationToken ct)
    {
        // Recipes and color assignments are loaded per distinct product, even when a product has
        // several aliases.
        var distinctProductIds = productAliases.Select(p => p.ProductId).Distinct().ToList();
        
        await progress.StartingExport(productAliases.Count, ct);
        await ExportProductsAsync(apiDataCache, writer, productAliases, progress, ct);
        
        await progress.LoadingCollections(ct);
        var colorIdMap = await ExportCollectionsAsync(apiDataCache, writer, productAliases, singleShadeAliases, progress, ct);

        await progress.LoadingRecipes(distinctProductIds.Count, ct);
        var recipeIdMap = await ExportRecipesAsync(apiDataCache, writer, distinctProductIds, progress, ct);

        await progress.LoadingColorAssignments(ct);
        // Deduplicated by ProductId so that the first alias for each product supplies its name.
        var productIdMap = ProductIdToNameMap(productAliases.DistinctBy(p => p.ProductId).ToList());
        await ExportColorAssignmentsAsync(apiDataCache, writer, colorIdMap, recipeIdMap, productIdMap, distinctProductIds, progress, ct);

        await progress.ExportComplete(ct);
    }
}
