/*
 * Compound result holding a nullable boolean shown as a boolean in the UI grid.
 */
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Attributes.Clusters;

public class AttrResultCompoundNullableBoolean : AttrResultCompound<bool?>
{
    /// <summary>
    /// The parameterless constructor sets Value to false, whereas the other constructor defaults
    /// Value to null.
    /// </summary>
    public AttrResultCompoundNullableBoolean ( )
        : this ( false, null, null, null )
    {
    }

    public AttrResultCompoundNullableBoolean ( bool? value = null, int? index = null, string? result = null, string? color = null )
        : base ( value, index, result, color )
    {
    }

    public override UiGridDataType DataType => UiGridDataType.Boolean;

    /// <summary>
    /// Returns a compound with no value and no index, carrying the localized NoLimit text and the
    /// color gray.
    /// </summary>
    public static AttrResultCompoundNullableBoolean Empty () =>
        new ( null, null, LiteralsResx.NoLimit, "gray" );
}
