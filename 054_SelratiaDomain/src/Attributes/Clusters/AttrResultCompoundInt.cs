/*
 * Compound result holding an int shown as a number in the UI grid. Unlike the double variant, it
 * has no parameterless constructor.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Attributes.Clusters;

public class AttrResultCompoundInt : AttrResultCompoundStruct<int>
{
    public AttrResultCompoundInt ( int value, int? index = null, string? result = null, string? color = null )
        : base ( value, index, result, color )
    {
    }

    #region Overrides of AttrResultCompound

    public override UiGridDataType DataType => UiGridDataType.Number;

    #endregion
}
