/*
 * Splits items into chunks of Constants.BatchSize and runs processBatchFunc on one chunk at a
 * time, awaiting each before starting the next. This gives one response per batch, in batch order.
 * An exception from any batch stops the loop and propagates to the caller.
 */
using Selratia.ColorHub.Services.Interfaces;
using Selratia.ColorHub.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Selratia.ColorHub.Services;

public class BatchingService : IBatchingService
{
    public async Task<IList<TResponse>> ProcessInBatches<TRequest, TResponse>(IEnumerable<TRequest> items, Func<IEnumerable<TRequest>, Task<TResponse>> processBatchFunc)
    {
        var responses = new List<TResponse>();
        var batches = BatchUtility.Batch(items, Constants.BatchSize);

        foreach (var batch in batches)
        {
            var response = await processBatchFunc(batch);
            responses.Add(response);
        }

        return responses;
    }
}
