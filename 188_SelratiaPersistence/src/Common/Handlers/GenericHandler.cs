/*
 * Chain-of-responsibility link: Process runs this handler's DoWork on the list, then passes the
 * same list to Successor when one is set.
 */
using Selratia.Domain.Interfaces.Persistence.Handlers;

namespace Selratia.Persistence.Common.Handlers;

public class GenericHandler<TEntity> : IHandler<TEntity> where TEntity : class
{
    public IHandler<TEntity> Successor { protected get; set; }

    public void Process(IList<TEntity> entities)
    {
        this.DoWork(entities: entities);

        if (Successor != null)
        {
            Successor.Process(entities: entities);
        }
    }

    /// <summary>
    /// Does nothing by default, so a bare handler only forwards the list.
    /// </summary>
    protected virtual void DoWork(IList<TEntity> entities)
    {
    }
}
