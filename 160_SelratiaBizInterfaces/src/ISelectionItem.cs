/*
 * Declares a selectable value with display text, a sort order and a regex of allowed parent
 * values, which can produce a new PropertyEnumeration.
 */
using Selratia.Domain.DbEntities.CustomProperties;

namespace Selratia.Biz.Interfaces
{
    public interface ISelectionItem
    {
        string SelectionValue { get; set; }
        string SelectionText { get; set; }
        int SelectionSortOrder { get; set; }
        string SelectionAllowedParentValuesRegEx { get; set; }

        PropertyEnumeration GetNewPropertyEnumeration();
    }
}
