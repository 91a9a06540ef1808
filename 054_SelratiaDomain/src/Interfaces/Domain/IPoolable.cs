namespace Selratia.Domain.Interfaces.Domain;

public interface IPoolable
{
    /// <summary>
    /// Default ctor
    /// var poolableObject = new {}
    /// poolable.Reset();
    /// return poolableObject;
    /// </summary>
    void Reset();
}
