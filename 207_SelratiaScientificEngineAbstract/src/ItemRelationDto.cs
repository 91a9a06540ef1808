using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Selratia.ScientificEngine.Abstractions
{
    /// <summary>
    /// Specifies the relationship among an attached item and all of the items 
    /// it is attached against.
    /// </summary>
    /// <since>1.2.0</since>
    /// <param name="attached_item_index">The concentration index of the item which
    /// is attached. Usually this index is uquie, i.e there is no other item or component
    /// in this recipe attached to this item.</param>
    /// <param name="parents">A list of items an components which lie on the configuration point.</param>
    public record ItemRelationDto(
        int attached_item_index,
        List<ItemRatioDto> parents
    ) { }
}
