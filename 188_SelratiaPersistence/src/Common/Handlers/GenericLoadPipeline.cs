/*
 * Load-side pipeline: chains its handlers just like its base and exposes them through the load
 * pipeline interface.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence.Handlers;

namespace Selratia.Persistence.Common.Handlers;

public class GenericLoadPipeline<TEntity> : GenericPipeline<TEntity>, ILoadPipeline<TEntity> where TEntity : class
{
    /// <summary>
    /// Passes an empty handler array, so Process does nothing.
    /// </summary>
    [DInject]
    public GenericLoadPipeline() : base()
    {
    }

    public GenericLoadPipeline(params GenericHandler<TEntity>[] handlers) : base(handlers)
    {
    }
}
