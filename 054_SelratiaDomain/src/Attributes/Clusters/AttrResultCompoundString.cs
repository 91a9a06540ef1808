/*
 * Compound result holding a possibly null string, shown as a string in the UI grid.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Attributes.Clusters;

public class AttrResultCompoundString : AttrResultCompound<string>
{
    public AttrResultCompoundString ( string? value, int? index = null, string? result = null, string? color = null )
        : base ( value, index, result, color )
    {
    }

    public override UiGridDataType DataType => UiGridDataType.String;
}
