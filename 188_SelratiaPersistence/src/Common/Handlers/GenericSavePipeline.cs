/*
 * Save-side pipeline: chains its handlers just like its base and exposes them through the save
 * pipeline interface.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence.Handlers;

namespace Selratia.Persistence.Common.Handlers;

public class GenericSavePipeline<TEntity> : GenericPipeline<TEntity>, ISavePipeline<TEntity> where TEntity : class
{
    /// <summary>
    /// Passes an empty handler array, so Process does nothing.
    /// </summary>
    [DInject]
    public GenericSavePipeline() : base()
    {
    }

    public GenericSavePipeline(params GenericHandler<TEntity>[] handlers) : base(handlers)
    {
    }
}
