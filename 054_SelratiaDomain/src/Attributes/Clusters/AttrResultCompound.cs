/*
 * Base container that pairs an attribute value with an optional limit index, a result text and a
 * display color. The setters are internal, so only code in this assembly can change a compound
 * after it is constructed. Derived types fix DataType, which tells the UI grid how to display the
 * value.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Attributes.Clusters;

public abstract class AttrResultCompound<T> : IHasLimitIndex
{
    private string? result;
    private string? color;
    private int?    index;
    private T?      value;

    protected AttrResultCompound ( T? value, int? index = null, string? result = null, string? color = null )
    {
        Result = result;
        Color = color;
        Value = value;
        Index = index;
    }

    public string? Result
    {
        get => this.result;
        internal set => this.result = value;
    }

    public string? Color
    {
        get => this.color;
        internal set => this.color = value;
    }

    public int? Index
    {
        get => this.index;
        internal set
        {
            // A null index passes this check, because the lifted comparison null < 0 is false.
            // Only negative numbers throw.
            if ( value < 0 )
                throw new InvalidOperationException ( "Negative values are not allowed (Btw. we don't use unsigned because EF6 cannot handle this.)" );

            this.index = value;
        }
    }

    public T? Value
    {
        get => this.value;
        internal set => this.value = value;
    }

    [DoNotSerializeToUi]
    public abstract UiGridDataType DataType { get; }
}
