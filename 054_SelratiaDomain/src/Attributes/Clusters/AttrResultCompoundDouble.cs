/*
 * Compound result holding a double shown as a number in the UI grid.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Attributes.Clusters;

public class AttrResultCompoundDouble : AttrResultCompoundStruct<double>
{
    /// <summary>
    /// NaN is the default and stands for "no value", because a double cannot be null.
    /// </summary>
    public AttrResultCompoundDouble ( double value = double.NaN, int? index = null, string? result = null, string? color = null )
        : base ( value, index, result, color )
    {
    }

    public AttrResultCompoundDouble ( )
        : this ( double.NaN, null, null, null )
    {
    }

    public override UiGridDataType DataType => UiGridDataType.Number;
}
