/*
 * Fills in the colorant set display name of each result, fetching all accessible colorant set
 * previews from the cache once for the whole batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;

namespace Selratia.Persistence.Common.Handlers.ResultHandler;

public class LoadResultColorantSetNameHandler<TEntity> : GenericHandler<TEntity> where TEntity : Result
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IColorantSetPreviewCache colorantSetPreviewCache;

    public LoadResultColorantSetNameHandler(IColibriLoggerSingleton logger, IColorantSetPreviewCache colorantSetPreviewCache)
    {
        this.logger = logger;
        this.colorantSetPreviewCache = colorantSetPreviewCache;
    }

    protected override void DoWork(IList<TEntity> results)
    {
        // DoWork is synchronous, so the async work is started on the thread pool with Task.Run and
        // the calling thread blocks until it ends, keeping the continuations off the caller's
        // synchronization context.
        Task.Run(() => PrepareResultAfterLoadingAsync(results.IgnoringCast<Result>(), CancellationToken.None)).GetAwaiter().GetResult();
    }

    private async Task PrepareResultAfterLoadingAsync(IList<Result> results, CancellationToken ct)
    {
        try
        {
            // ToDictionary throws on a duplicate Oid; that error, like a failed cache call, ends
            // in the catch below with no names set.
            var dict = (await colorantSetPreviewCache.GetAllAccessibleColorantSetPreviewsAsync(ct).ConfigureAwait(false)).ToDictionary(i => i.Oid, i => i.Name);

            foreach (var result in results)
            {
                // A null ColorantSetOid is looked up as Guid.Empty, and an oid with no entry gets
                // an empty name.
                result.SetColorantSetName(dict.GetValueOrDefault(result.ColorantSetOid ?? Guid.Empty, ""));
            }
        }
        catch (Exception e)
        {
            // The error is logged and swallowed, so DoWork never sees it and loading goes on.
            logger.Error("Problem during loading of ColorantSet name.", e);
        }
    }
}
