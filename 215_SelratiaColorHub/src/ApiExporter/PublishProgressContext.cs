/*
 * Maps each named export step to a progress percentage and message and sends it through the
 * injected reporter under one package id. Percentages lie in fixed bands: V2 products 3–9, V1
 * products 5–65, collections 10–58, shades 60–62, recipes 64–67, color assignments 67–70 and
 * single shades 65–70, ending at 70. Per-item steps interpolate inside their band with Lerp, and
 * nested V1 work divides a product's band into collection bands. Every report first resolves a
 * cancellation token and throws if it is already cancelled.
 */
using Selratia.ColorHub.Services.Interfaces;

namespace Selratia.ColorHub.ApiExporter;

public class PublishProgressContext
{
    private readonly IPublishProgressReporter reporter;
    private readonly Guid packageId;
    /// <summary>
    /// Fallback token, used when a method receives the default token.
    /// </summary>
    private readonly CancellationToken cancellationToken;

    public PublishProgressContext(IPublishProgressReporter reporter, Guid packageId, CancellationToken cancellationToken = default)
    {
        this.reporter = reporter;
        this.packageId = packageId;
        this.cancellationToken = cancellationToken;
    }

    /// <summary>
    /// Integer interpolation that truncates the fraction; total is clamped to 1 so a zero total
    /// cannot divide by zero. Example: Lerp(5, 65, 3, 10) = 5 + (int)(60 * 3 / 10.0) = 23. A
    /// current above total overshoots 'to', which is why several callers cap the result with
    /// Math.Min.
    /// </summary>
    private static int Lerp(int from, int to, int current, int total)
        => from + (int)((double)(to - from) * current / Math.Max(total, 1));

    // Reports every iteration for the first and last, and every 5% in between.
    public static bool ShouldThrottle(int current, int total)
        => current == 1 || current == total || current % Math.Max(total / 20, 1) == 0;

    /// <summary>
    /// CancellationToken.None equals default, so passing it also falls back to the constructor's
    /// token; a cancelled token throws OperationCanceledException before anything is reported.
    /// </summary>
    private CancellationToken Resolve(CancellationToken ct)
    {
        var token = ct != default ? ct : cancellationToken;
        token.ThrowIfCancellationRequested();
        return token;
    }

    /// <summary>
    /// Not async, so a cancellation thrown by Resolve escapes synchronously from the call rather
    /// than through the returned task.
    /// </summary>
    private Task Report(int percentage, string step, CancellationToken ct = default)
        => reporter.ReportProgressAsync(packageId, percentage, step, Resolve(ct));

    public Task StartingExport(int totalProducts, CancellationToken ct = default)
        => Report(3, $"Starting export of {totalProducts} products...", ct);

    public Task LoadingProductAliases(CancellationToken ct = default)
        => Report(3, "Loading product aliases and ingredients...", ct);

    public Task MappingProducts(int total, CancellationToken ct = default)
        => Report(4, $"Mapping {total} products...", ct);

    /// <summary>
    /// V2 product processing spans only 5–9, leaving 10 onward for collections.
    /// </summary>
    public Task ProcessingProductV2(int current, int total, CancellationToken ct = default)
        => Report(Lerp(5, 9, current, total), $"Processing product {current}/{total}...", ct);

    public Task WritingIngredients(int count, CancellationToken ct = default)
        => Report(9, $"Writing {count} ingredients...", ct);

    /// <summary>
    /// Uses current - 1 so each product reports the start of its own band: product 3 of 10 gives
    /// Lerp(5, 65, 2, 10) = 17, and product 1 gives 5.
    /// </summary>
    public Task ExportingProductV1(int current, int total, CancellationToken ct = default)
        => Report(Lerp(5, 65, current - 1, total), $"Exporting product {current}/{total}...", ct);

    // Combined percentage for a shade processing step within a collection, within a V1 product,
    // within a family - always nested inside the collection band for this product.
    // collIdx is 0 for non-collection shade processing (no collection context).
    public static int V1ShadeStepPct(int productIdx, int totalProducts, int collIdx, int totalColls, int stepPct)
    {
        // Worked example: product 3 of 10, collection 2 of 4, step 50. The product band is 17–23,
        // the collection band is Lerp(17, 23, 1, 4) = 18 to Lerp(17, 23, 2, 4) = 20, and the step
        // gives Lerp(18, 20, 50, 100) = 19.
        int productBandStart = productIdx <= 1 ? 5 : Lerp(5, 65, productIdx - 1, totalProducts);
        int productBandEnd = Lerp(5, 65, productIdx, totalProducts);
        // With no collections, including the callers' defaults of 0, every step pins to the
        // product band start.
        if (totalColls <= 0) return productBandStart;
        int collBandStart = collIdx <= 1 ? productBandStart : Lerp(productBandStart, productBandEnd, collIdx - 1, totalColls);
        int collBandEnd = Lerp(productBandStart, productBandEnd, collIdx, totalColls);
        // The cap keeps a stepPct above 100 from leaving the collection band.
        return Math.Min(Lerp(collBandStart, collBandEnd, stepPct, 100), collBandEnd);
    }

    // Per-product collection loop - collIdx/totalColls are the position within the product's collections.
    public Task V1ProductCollection(int productIdx, int totalProducts, int collIdx, int totalColls, CancellationToken ct = default)
        => Report(V1ShadeStepPct(productIdx, totalProducts, collIdx, totalColls, 0), $"Loading collection {collIdx}/{totalColls}...", ct);

    // Pre-collection load (no collection band context) - bounded by the product's band start
    public Task V1ProductLoadingCollectionAliases(int productIdx, int totalProducts, CancellationToken ct = default)
        => Report(Lerp(5, 65, productIdx > 1 ? productIdx - 1 : 0, totalProducts), "Loading collections...", ct);

    /// <summary>
    /// Shade-alias loading is reported at 10% into the current collection band.
    /// </summary>
    public Task V1ProductLoadingShadeAliases(int productIdx, int totalProducts, int shadeCount, int collIdx = 0, int totalColls = 0, CancellationToken ct = default)
        => Report(V1ShadeStepPct(productIdx, totalProducts, collIdx, totalColls, 10), $"Loading collection {collIdx}/{totalColls}...", ct);

    /// <summary>
    /// Colors and recipes are reported at 50% into the current collection band.
    /// </summary>
    public Task V1ProductLoadingColorsAndRecipes(int productIdx, int totalProducts, int colorCount, int collIdx = 0, int totalColls = 0, CancellationToken ct = default)
        => Report(V1ShadeStepPct(productIdx, totalProducts, collIdx, totalColls, 50), $"Loading collection {collIdx}/{totalColls}...", ct);

    public Task LoadingCollections(CancellationToken ct = default)
        => Report(10, "Loading collections...", ct);

    public Task LoadingCollectionAliases(CancellationToken ct = default)
        => Report(10, "Loading collection aliases...", ct);

    public Task LoadingShadesForCollections(int totalCollections, CancellationToken ct = default)
        => Report(11, $"Loading shades for {totalCollections} collections...", ct);

    /// <summary>
    /// Capped at 58 so a current above total cannot run into the JSON-writing step.
    /// </summary>
    public Task LoadingCollection(int current, int total, CancellationToken ct = default)
        => Report(Math.Min(Lerp(11, 58, current, total), 58), $"Loading collection {current}/{total} - fetching shade aliases...", ct);

    public Task LoadedCollection(int current, int total, int shadeCount, CancellationToken ct = default)
        => Report(Math.Min(Lerp(11, 58, current, total), 58), $"Loaded collection {current}/{total} ({shadeCount} shades)", ct);

    public Task WritingCollectionToJson(int index, int shadeCount, CancellationToken ct = default)
        => Report(58, $"Writing collection {index} ({shadeCount} shades) to JSON...", ct);

    public Task WritingRemainingSingleShadeCollections(CancellationToken ct = default)
        => Report(59, "Writing remaining single-shade collections...", ct);

    public Task WritingShades(int total, CancellationToken ct = default)
        => Report(60, $"Writing {total} shades...", ct);

    public Task WritingShade(int current, int total, CancellationToken ct = default)
        => Report(Lerp(60, 62, current, total), $"Writing shade {current}/{total}...", ct);

    public Task WritingColors(int total, CancellationToken ct = default)
        => Report(62, $"Writing {total} colors...", ct);

    public Task CollectionsShadesColorsComplete(CancellationToken ct = default)
        => Report(63, $"Collections, shades, and colors complete", ct);

    public Task LoadingRecipes(int productCount, CancellationToken ct = default)
        => Report(64, $"Loading recipes for {productCount} products...", ct);

    public Task FetchingColorAssignmentsForRecipes(CancellationToken ct = default)
        => Report(64, "Fetching color assignments for recipe lookup...", ct);

    public Task FetchingRecipeDetails(int count, CancellationToken ct = default)
        => Report(65, $"Fetching {count} recipe details...", ct);

    public Task MappingRecipes(int count, CancellationToken ct = default)
        => Report(66, $"Mapping {count} recipes...", ct);

    public Task LoadingRecipesFromCache(CancellationToken ct = default)
        => Report(64, "Loading recipes from cache...", ct);

    public Task WritingRecipes(int total, CancellationToken ct = default)
        => Report(65, $"Writing {total} recipes...", ct);

    public Task WritingRecipe(int current, int total, CancellationToken ct = default)
        => Report(Lerp(65, 67, current, total), $"Writing recipe {current}/{total}...", ct);

    public Task LoadingColorAssignments(CancellationToken ct = default)
        => Report(67, "Loading color assignments...", ct);

    public Task FetchingColorAssignments(CancellationToken ct = default)
        => Report(67, "Fetching color assignments from database...", ct);

    public Task ProcessingColorAssignmentsBatch(int total, CancellationToken ct = default)
        => Report(68, $"Processing {total} color assignments...", ct);

    public Task LoadingColorAssignment(int current, int total, CancellationToken ct = default)
        => Report(Math.Min(Lerp(68, 69, current, total), 69), $"Loading color assignment {current}/{total}...", ct);

    /// <summary>
    /// Advances one point per 50 assignments from 67 and stops at 70: index 120 gives 69, index 200
    /// gives 70.
    /// </summary>
    public Task ProcessingColorAssignment(int index, CancellationToken ct = default)
        => Report(Math.Min(70, 67 + index / 50), $"Processing color assignment {index}...", ct);

    public Task ColorAssignmentsComplete(int total, CancellationToken ct = default)
        => Report(70, $"Color assignments complete ({total} total)", ct);

    public Task ExportingSingleShades(int total, CancellationToken ct = default)
        => Report(65, $"Exporting single shades (0/{total})...", ct);

    /// <summary>
    /// Single-shade export interpolates from 65 to 70, which is also the completion value.
    /// </summary>
    public Task ExportingSingleShade(int current, int total, CancellationToken ct = default)
        => Report(Lerp(65, 70, current, total), $"Exporting single shade {current}/{total}...", ct);

    public Task ExportComplete(CancellationToken ct = default)
        => Report(70, "Export complete", ct);
}
