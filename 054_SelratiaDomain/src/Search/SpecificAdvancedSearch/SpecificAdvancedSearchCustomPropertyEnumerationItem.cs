/*
 * Immutable pair of a custom property's stored value and the name shown for it, both fixed at
 * construction.
 */
namespace Selratia.Domain.Search.SpecificAdvancedSearch
{
    public class SpecificAdvancedSearchCustomPropertyEnumerationItem
    {
        public SpecificAdvancedSearchCustomPropertyEnumerationItem(string propertyValue, string displayName)
        {
            PropertyValue = propertyValue;
            DisplayName = displayName;
        }

        public string PropertyValue { get; }

        public string DisplayName { get; }
    }
}
