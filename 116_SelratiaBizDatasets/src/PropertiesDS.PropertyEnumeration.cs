namespace Selratia.Biz.Datasets
{
    // Hand-kept: the enumeration value's optional columns read as values; a null column gives null.
    public partial class PropertiesDS
    {
        public partial class PropertyEnumerationRow
        {
            public string GetLabel() => IsLabelNull() ? null : Label;

            public int? GetSortOrder() => IsSortOrderNull() ? (int?)null : SortOrder;

            public string GetAllowedParentValuesRegEx() => IsAllowedParentValuesRegExNull() ? null : AllowedParentValuesRegEx;
        }
    }
}
