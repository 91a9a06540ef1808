namespace Selratia.Domain.Interfaces.Persistence.Handlers;

/// <summary>
/// The chain of handlers that prepares entities before they are written (blobs, children, custom
/// properties); Process runs every link in order.
/// </summary>
public interface ISavePipeline<TEntity> : IHandler<TEntity> where TEntity : class
{
}
