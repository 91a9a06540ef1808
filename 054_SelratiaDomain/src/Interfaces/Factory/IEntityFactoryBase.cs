namespace Selratia.Domain.Interfaces.Factory
{
    /// <summary>
    /// Marks a factory that creates entities of type T as new, tracked records (Oid set,
    /// TrackingState.New); the open generic is registered for all entity factories.
    /// </summary>
    public interface IEntityFactoryBase<T>
    {
    }
}
