/*
 * Links the given handlers in order behind the pipeline itself, whose own DoWork is empty, so
 * Process on the pipeline runs each handler once in sequence.
 */
namespace Selratia.Persistence.Common.Handlers;

public class GenericPipeline<TEntity> : GenericHandler<TEntity> where TEntity : class
{
    public GenericPipeline(params GenericHandler<TEntity>[] handlers)
    {
        GenericHandler<TEntity> pipelineHandler = null;
        foreach (GenericHandler<TEntity> handler in handlers)
        {
            if (pipelineHandler == null)
            {
                Successor = handler;
            }
            else
            {
                pipelineHandler.Successor = handler;
            }

            // Handlers A, B and C give pipeline→A→B→C; an empty array leaves Successor null.
            pipelineHandler = handler;
        }
    }
}
