/*
 * Restricts the compound's value to a non-nullable value type, so lazy accessors can return the
 * value directly. The properties are assigned again after the base constructor.
 */
namespace Selratia.Domain.Attributes.Clusters;

public abstract class AttrResultCompoundStruct<T> : AttrResultCompound<T> where T : struct
{
    protected AttrResultCompoundStruct ( T value, int? index = null, string? result = null, string? color = null )
        : base ( value, index, result, color )
    {
        Result = result;
        Color = color;

        Value = value;
        Index = index;
    }
}
