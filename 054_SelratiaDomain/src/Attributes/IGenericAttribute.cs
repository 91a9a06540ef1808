namespace Selratia.Domain.Attributes
{
    /// <summary>
    /// Marker for attributes that may exist several times in one context (one per custom
    /// property, for example), so contexts do not index them by their type.
    /// </summary>
    public interface IGenericAttribute
    {
    }
}
