/*
 * Small holders for the enumeration entries of custom property types. SelectionItemImpl is the
 * editable item that PropertyType.SelectionItem hands out and that converts to a domain
 * PropertyEnumeration. PropertyEnum is the sortable entry that PropertyType.InitEnums collects and
 * orders before it fills its arrays.
 */
using System;
using Selratia.Biz.Interfaces;

namespace Selratia.Data.Properties
{
    public class SelectionItemImpl : ISelectionItem
    {
        private string text;
        private int order;
        private string value;
        private string allowedParentValuesRegEx;
        private Guid oid;
        public SelectionItemImpl(string t, string v, int o, string a, Guid g) { text = t; value = v; order = o; allowedParentValuesRegEx = a; oid = g; }
        /// <summary>
        /// Returns the label, so any display that relies on ToString shows the text rather than the
        /// value.
        /// </summary>
        public override string ToString() { return text; }

        public string SelectionValue { get { return value; } set { this.value = value; } }
        public string SelectionText { get { return text; } set { text = value; } }
        public int SelectionSortOrder { get { return order; } set { order = value; } }
        public string SelectionAllowedParentValuesRegEx { get { return allowedParentValuesRegEx; } set { allowedParentValuesRegEx = value; } }

        /// <summary>
        /// Copies the regex, label, value and sort order; the caller sets the owning PropertyType
        /// and its ID, as PropertyType.GetNewPropertyType does.
        /// </summary>
        public Selratia.Domain.DbEntities.CustomProperties.PropertyEnumeration GetNewPropertyEnumeration()
        {
            var pe = new Selratia.Domain.DbEntities.CustomProperties.PropertyEnumeration();
            pe.AllowedParentValuesRegEx = SelectionAllowedParentValuesRegEx;
            pe.Label = SelectionText;
            pe.PropertyValue = SelectionValue;
            pe.SortOrder = SelectionSortOrder;
            return pe;
        }
    }

    public class PropertyEnum : IComparable<PropertyEnum>
    {
        private string id;
        private string value;
        private string label;
        private int sortOrder;
        private string allowedParentValuesRegEx;
        private Guid oid;
        public PropertyEnum(string id, string value, string label, int sortOrder, string allowedParentValuesRegEx, Guid oid) { this.id = id; this.value = value; this.label = label; this.sortOrder = sortOrder; this.allowedParentValuesRegEx = allowedParentValuesRegEx; this.oid = oid; }
        /// <summary>
        /// Leaves Id null; PropertyType.InitEnums uses this overload.
        /// </summary>
        public PropertyEnum(string value, string label, int sortOrder, string allowedParentValuesRegEx, Guid oid) { this.value = value; this.label = label; this.sortOrder = sortOrder; this.allowedParentValuesRegEx = allowedParentValuesRegEx; this.oid = oid;  }
        public string Value { get { return value; } set { this.value = value; } }
        public string Label { get { return label; } set { label = value; } }
        public int SortOrder { get { return sortOrder; } set { sortOrder = value; } }
        public string Id { get { return id; } set { id = value; } }
        public string AllowedParentValuesRegEx { get { return allowedParentValuesRegEx; } set { allowedParentValuesRegEx = value; } }
        public Guid Oid { get { return oid; } set { oid = value; } }
        /// <summary>
        /// Orders ascending by sortOrder: 5 compared with 2 gives 3, so 5 sorts after 2, and equal
        /// sort orders compare as 0.
        /// </summary>
        public int CompareTo(PropertyEnum other) { return sortOrder - other.sortOrder; }
    }
}
