using Selratia.Domain.Constants;

namespace Selratia.Domain.Attributes.Clusters;

/// <summary>
/// Compound result holding text, displayed as a string column.
/// </summary>
public class AttrResultCompoundString : AttrResultCompound<string>
{
    public override UiGridDataType DataType => UiGridDataType.String;
}
