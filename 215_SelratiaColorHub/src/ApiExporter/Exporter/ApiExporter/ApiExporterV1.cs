/*
 * Streams a dealer package as JSON by running loader tasks that fill buffers in an ApiDataCache
 * while consumer loops drain them, nesting shades inside collections inside products and then
 * appending a flat single-shade list. At each level a loader for that level's items runs alongside
 * a consumer that polls its buffer. The consumer writes one JSON object per item and descends into
 * the next level before closing that object. Consumers wait 200 ms whenever a buffer is empty and
 * stop once it reports completed. They then reset the buffer, so the next parent item's loader
 * starts with a fresh one. Progress goes to an optional context, and the writer must already be
 * inside an open JSON object because properties are written into it directly.
 */
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.ApiExporter.Adapters;
using Selratia.ColorHub.ApiExporter.Exporter.ApiLoader;
using Selratia.ColorHub.ApiExporter.Exporter.ApiWriter;
using Selratia.ColorHub.Domain.PackageAggregate;
using Newtonsoft.Json;

namespace Selratia.ColorHub.ApiExporter.Exporter.ApiExporter;

/// <summary>
/// Export strategy for the V1 layout, which nests the shade array inside each collection and each
/// collection inside its product.
/// </summary>
public class ApiExporterV1 : IApiExporterStrategy
{
    private readonly ApiLoaderV1 apiLoaderV1;
    /// <summary>
    /// Poll interval for every consumer loop with an empty buffer; cancellation during the delay
    /// throws from Task.Delay rather than reaching the explicit token checks.
    /// </summary>
    private readonly TimeSpan waitTime = TimeSpan.FromMilliseconds(200);

    public ApiExporterV1(ApiLoaderV1 apiLoaderV1)
    {
        this.apiLoaderV1 = apiLoaderV1;
    }

    public async Task ExportProductsAsync(ApiDataCache apiDataCache, IList<ProductAliasDetail> productAliases, JsonWriter writer, CancellationToken cancellationToken, PublishProgressContext? progress = null, int totalProducts = 0)
    {
        // The loader and the writer run concurrently: the loader fills ProductBuffer and
        // ProductAliasIdsBuffer while ProcessProductsAsync drains them, and WhenAll rethrows a
        // failure from either one.
        Task productLoaderTask = apiLoaderV1.LoadProductsAsync(apiDataCache, productAliases, progress, cancellationToken);
        Task productWriterTask = ProcessProductsAsync(apiDataCache, writer, cancellationToken, progress, totalProducts);
        await Task.WhenAll(productLoaderTask, productWriterTask);
    }

    public async Task ExportSingleShadesAsync(IList<SingleShadeAliasDetail> singleShadeAliases, JsonWriter writer, CancellationToken cancellationToken, PublishProgressContext? progress = null)
    {
        await ProcessSingleShadesAsync(writer, singleShadeAliases, cancellationToken, progress);
    }

    /// <summary>
    /// Drains ShadeBuffer for one collection, writing each shade as it arrives. The loop also ends
    /// when the loader task is canceled or faulted, so the consumer stops polling once that loader
    /// can add nothing more.
    /// </summary>
    private async Task ProcessShadesAsync(ApiDataCache apiDataCache, JsonWriter writer, Task<int> shadesLoaderTask, CancellationToken cT)
    {
        do
        {

            if (apiDataCache.ShadeBuffer.TryTake(out ShadeApiDto? shade))
            {
                await ApiStreamWriterV1.ExportShadeAsync(shade, writer, cT);
                // In a do-while, continue jumps to the loop condition, so cancellation and the
                // loader's state are checked after every shade written.
                continue;
            }

            if (apiDataCache.ShadeBuffer.IsCompleted)
            {
                // Resetting before the break lets the next collection's shade loader start with a
                // new buffer.
                apiDataCache.ResetShadeBuffer();
                break;
            }
            await Task.Delay(waitTime, cT);
        }
        while (!cT.IsCancellationRequested && !shadesLoaderTask.IsCanceled && !shadesLoaderTask.IsFaulted);
    }

    /// <summary>
    /// Pairs each collection taken from CollectionBuffer with the next id from
    /// CollectionAliasIdsBuffer, so the loader must add both in the same order. The alias id is
    /// passed on to the shade loader together with the collection's Id.
    /// </summary>
    private async Task<int> ProcessCollectionsAsync(ApiDataCache apiDataCache, Guid productId, JsonWriter writer, CancellationToken cT, PublishProgressContext? progress = null, int productIndex = 0, int totalProducts = 0, int[]? sharedTotalCollections = null)
    {
        int counter = 0;
        int collectionCount = 0;

        while (true)
        {
            if (apiDataCache.CollectionBuffer.TryTake(out CollectionApiDto? collection))
            {
                collectionCount++;
                // The loader writes the total into this one-element array while the loop runs; it
                // reads 0 until then and is read again for every collection, so later reports see
                // the latest value.
                int totalColls = sharedTotalCollections?[0] ?? 0;
                
                // Report progress for collection processing
                if (progress != null && totalProducts > 0)
                {
                    await progress.V1ProductCollection(productIndex, totalProducts, collectionCount, totalColls, cT);
                }

                // Waits for this collection's alias id. If the alias buffer completes without one,
                // the collection is dropped and nothing is written for it.
                while (true)
                {
                    if (apiDataCache.CollectionAliasIdsBuffer.TryTake(out Guid collectionAliasId))
                    {
                        await writer.WriteStartObjectAsync(cT);

                        await ApiStreamWriterV1.ExportCollectionAsync(collection, writer, cT);

                        // Add shades array
                        await writer.WritePropertyNameAsync("shades", cT);
                        await writer.WriteStartArrayAsync(cT);

                        counter = await ExportShadesAsync(apiDataCache, productId, collection.Id, collectionAliasId, writer, cT, progress, productIndex, totalProducts, collectionCount, totalColls);

                        await writer.WriteEndArrayAsync(cT);
                        await writer.WriteEndObjectAsync(cT);

                        // Flushing after each collection pushes completed output to the underlying
                        // stream while the export is still running.
                        await writer.FlushAsync(cT);

                        break;
                    }


                    if (apiDataCache.CollectionAliasIdsBuffer.IsCompleted)
                    {
                        break;
                    }

                    await Task.Delay(waitTime, cT);

                    if (cT.IsCancellationRequested)
                    {
                        break;
                    }
                }
            }
            else
            {
                if (apiDataCache.CollectionBuffer.IsCompleted)
                {
                    // Both collection buffers are reset together so the next product's collection
                    // loader starts with empty ones.
                    apiDataCache.ResetCollectionBuffer();
                    apiDataCache.ResetCollectionAliasIdBuffer();

                    break;
                }

                await Task.Delay(waitTime, cT);
            }

            if (cT.IsCancellationRequested)
            {
                break;
            }
        }

        return counter;
    }


    /// <summary>
    /// Writes the products property and its array, then consumes ProductBuffer until it completes.
    /// Each product becomes an object holding its own fields plus a collections array, which is
    /// filled by a nested loader and writer pair for that product.
    /// </summary>
    private async Task<int> ProcessProductsAsync(ApiDataCache apiDataCache, JsonWriter writer, CancellationToken cT, PublishProgressContext? progress = null, int totalProducts = 0)
    {
        int counter = 0;
        int productIndex = 0;

        await writer.WritePropertyNameAsync("products", cT);
        await writer.WriteStartArrayAsync(cT);

        while (true)
        {

            if (apiDataCache.ProductBuffer.TryTake(out ProductApiDto? product))
            {
                productIndex++;
                
                // Report progress for product processing
                if (progress != null && totalProducts > 0)
                {
                    await progress.ExportingProductV1(productIndex, totalProducts, cT);
                }

                await writer.WriteStartObjectAsync(cT);

                await ApiStreamWriterV1.ExportProductAsync(product, writer, cT);

                await writer.WritePropertyNameAsync("collections", cT);
                await writer.WriteStartArrayAsync(cT);

                // Alias ids are taken in the same order as products, so ProductAliasIdsBuffer must
                // hold one id per product in matching order. The id chooses which collections the
                // loader fetches.
                apiDataCache.ProductAliasIdsBuffer.TryTake(out Guid productAliasId);

                counter = await ExportCollectionsAsync(apiDataCache, productAliasId, product.Id, writer, cT, progress, productIndex, totalProducts);

                await writer.WriteEndArrayAsync(cT);
                await writer.WriteEndObjectAsync(cT);

                await writer.FlushAsync(cT);
            }
            else
            {
                if (apiDataCache.ProductBuffer.IsCompleted)
                {
                    // After the reset, a later ExportProductsAsync call finds a new product
                    // buffer.
                    apiDataCache.ResetProductsBuffer();
                    break; // buffer is empty and consumer has been marked to not wait anymore - this
                    // will be the case when producer has finished with adding results.
                }

                await Task.Delay(waitTime, cT);
            }

            if (cT.IsCancellationRequested)
            {
                break;
            }
        }

        // The array is closed even when a cancellation check breaks the loop, as long as no
        // awaited call has already thrown.
        await writer.WriteEndArrayAsync(cT);
        await writer.FlushAsync(cT);

        return counter;
    }

    /// <summary>
    /// Single shades are already in memory, so they are mapped and written in one pass with no
    /// loader or buffer. For example, 3 items report progress 1/3, 2/3 and 3/3, while an empty list
    /// writes an empty array and reports nothing.
    /// </summary>
    private async Task ProcessSingleShadesAsync(JsonWriter writer, IList<SingleShadeAliasDetail> singleShades, CancellationToken cT, PublishProgressContext? progress = null)
    {
        int total = singleShades.Count;
        int current = 0;

        await writer.WritePropertyNameAsync("singleShades", cT);
        await writer.WriteStartArrayAsync(cT);

        foreach (SingleShadeAliasDetail singleShade in singleShades)
        {
            current++;
            
            // Report progress for single shade processing
            if (progress != null && total > 0)
            {
                await progress.ExportingSingleShade(current, total, cT);
            }

            await writer.WriteStartObjectAsync(cT);
            await ApiStreamWriterV1.ExportSingleShadeAsync(SingleShadeAliasApiMapper.Map(singleShade), writer, cT);
            await writer.WriteEndObjectAsync(cT);
        }
        await writer.WriteEndArrayAsync(cT);
        // Unlike the product loop, output is flushed once after the whole array rather than after
        // each item.
        await writer.FlushAsync(cT);
    }


    /// <summary>
    /// Pairs a shade loader for one collection with a consumer that writes into the already opened
    /// shades array.
    /// </summary>
    private async Task<int> ExportShadesAsync(ApiDataCache apiDataCache, Guid productId, Guid collectionId, Guid collectionAliasId, JsonWriter writer, CancellationToken cancellationToken, PublishProgressContext? progress = null, int productIndex = 0, int totalProducts = 0, int collectionIndex = 0, int totalCollections = 0)
    {
        Task<int> shadesLoaderTask = apiLoaderV1.LoadShadesAsync(apiDataCache, productId, collectionId, collectionAliasId, progress, productIndex, totalProducts, collectionIndex, totalCollections, cancellationToken);
        Task shadesWriterTask = ProcessShadesAsync(apiDataCache, writer, shadesLoaderTask, cancellationToken);
        await Task.WhenAll(shadesLoaderTask, shadesWriterTask);
        // Result does not block here because WhenAll has already completed the loader task; the
        // returned value is the loader's count.
        return shadesLoaderTask.Result;
    }

    private async Task<int> ExportCollectionsAsync(ApiDataCache apiDataCache, Guid productAliasId, 
        Guid productId, JsonWriter writer, CancellationToken cancellationToken, 
        PublishProgressContext? progress = null, int productIndex = 0, int totalProducts = 0)
    {
        // A one-element array lets the loader hand the collection total to ProcessCollectionsAsync
        // by reference while both tasks run.
        var sharedTotalCollections = new int[1];
        Task collectionLoaderTask = apiLoaderV1.LoadCollectionsAsync(apiDataCache, productAliasId, progress, productIndex, totalProducts, cancellationToken, sharedTotalCollections);
        Task<int> collectionWriterTask = ProcessCollectionsAsync(apiDataCache, productId, writer, cancellationToken, progress, productIndex, totalProducts, sharedTotalCollections);
        await Task.WhenAny(collectionLoaderTask, collectionWriterTask);
        // The returned count comes from the writer, and awaiting the loader afterwards rethrows
        // any exception it raised.
        int counter = await collectionWriterTask;
        await collectionLoaderTask;

        return counter;
    }

    /// <summary>
    /// Runs the whole export in a fixed order: the start report, then products, then the
    /// single-shade report, then single shades, then completion. The products and singleShades
    /// properties land in the writer's current object in that order.
    /// </summary>
    public async Task ExportDealerPackage(ApiDataCache apiDataCache, JsonWriter writer, IList<ProductAliasDetail> productAliases, IList<SingleShadeAliasDetail> singleShadeAliases, PublishProgressContext progress, CancellationToken ct)
    {
        int totalProducts = productAliases.Count;
        int totalSingleShades = singleShadeAliases.Count;
        
        // Report V1 export start with product count
        await progress.StartingExport(totalProducts, ct);
        
        // Export products with progress
        await ExportProductsAsync(apiDataCache, productAliases, writer, ct, progress, totalProducts);

        // Report before starting single shades export
        await progress.ExportingSingleShades(totalSingleShades, ct);
        
        // Export single shades with progress
        await ExportSingleShadesAsync(singleShadeAliases, writer, ct, progress);

        // Report V1 export complete
        await progress.ExportComplete(ct);
    }

}
