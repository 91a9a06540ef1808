/*
 * Requires a settable int SerializationOrder, tagged with the alias "Or" through
 * ColorQualityModelProperty.
 */
#region Using Directives


#endregion

namespace Selratia.Produce.Cq.Entities.Legacy
{
    public interface IColorQualityHasSerializationOrder
    {
        [ColorQualityModelProperty(PropertyAlias = "Or")]
        int SerializationOrder { get; set; }
    }
}
