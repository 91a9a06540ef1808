namespace Selratia.Domain.Interfaces.Persistence.Handlers;

/// <summary>
/// The chain of handlers that completes entities after they are read (blobs, children, custom
/// properties); Process runs every link in order.
/// </summary>
public interface ILoadPipeline<TEntity> : IHandler<TEntity> where TEntity : class
{
}
