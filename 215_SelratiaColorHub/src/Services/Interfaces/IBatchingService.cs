namespace Selratia.ColorHub.Services.Interfaces;

/// <summary>
/// Splits work into batches and runs a function on each batch.
/// </summary>
public interface IBatchingService
{
    /// <summary>
    /// Process items in batches
    /// </summary>
    /// <typeparam name="TRequest">The type of items to process</typeparam>
    /// <typeparam name="TResponse">The type of results returned</typeparam>
    /// <param name="items">Items to process</param>
    /// <param name="processBatchFunc">Function to process each batch of items</param>
    /// <returns>Concatenated list of results from all batches</returns>
    Task<IList<TResponse>> ProcessInBatches<TRequest, TResponse>(
        IEnumerable<TRequest> items,
        Func<IEnumerable<TRequest>, Task<TResponse>> processBatchFunc);
}
