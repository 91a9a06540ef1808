/*
 * Describes one custom property offered in an advanced search: its type id, its display name, the
 * optional value entered, and the enumeration values it may take.
 */
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Domain.Search.SpecificAdvancedSearch
{
    public class SpecificAdvancedSearchCustomPropertySearchItem
    {
        public SpecificAdvancedSearchCustomPropertySearchItem(string propertyTypeId, string displayName, IList<SpecificAdvancedSearchCustomPropertyEnumerationItem> enumerationItems, string? propertyValue)
        {
            PropertyTypeId = propertyTypeId;
            DisplayName = displayName;
            PropertyValue = propertyValue;
            // A null list becomes empty; otherwise the list is copied, so later changes to the
            // caller's list do not alter EnumerationItems.
            EnumerationItems = enumerationItems == null ? new List<SpecificAdvancedSearchCustomPropertyEnumerationItem>() : enumerationItems.ToList();
        }

        public string PropertyTypeId { get; }

        public string DisplayName { get; }

        public string? PropertyValue { get; set; }

        public IReadOnlyCollection<SpecificAdvancedSearchCustomPropertyEnumerationItem> EnumerationItems { get; }
    }
}
