namespace ObriLin.Core
{
    /// <summary>
    /// Marks an attribute as one of ObriLin's own attributes, so that AttributeAlias accepts it
    /// as the target of an alias and the public property cache can look it up.
    /// </summary>
    public interface IRamphastosAttribute
    {
    }
}
