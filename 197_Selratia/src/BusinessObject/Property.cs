using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Framework.SequentialGuids;

namespace Selratia.BusinessObject
{
    #region Property

    /// <summary>
    /// The value of one custom property of a record: a row of PropertiesDS.Property, typed by the
    /// PropertyType row it names.
    /// </summary>
    public class Property : Base<PropertiesDS, PropertiesDS.PropertyDataTable, PropertiesDS.PropertyRow, PropertySet, Property>, ICustomPropertyValue
    {
        #region Constructors

        private Property()
        {
        }

        public Property(PropertiesDS.PropertyRow propertyRow, PropertySet parentSet)
            : base(propertyRow, parentSet)
        {
        }

        /// <summary>
        /// A new row that is only listed in the set; it gets Guid.Empty as key and enters the table
        /// once the caller fills its type and sets PrimaryKey.
        /// </summary>
        public Property(PropertySet parentSet)
            : base(NewRow(parentSet), parentSet)
        {
            pk = Guid.Empty;
        }

        /// <summary>
        /// A new row of the given type with a new key, added to the set's table at once.
        /// </summary>
        public Property(Selratia.Data.Properties.PropertyType propertyType, PropertySet parentSet)
            : base(NewRow(parentSet, propertyType), parentSet)
        {
        }

        private static PropertiesDS.PropertyRow NewRow(PropertySet parentSet)
        {
            var row = parentSet.DataTable.NewPropertyRow();
            row.Record_OID = Guid.Empty;
            return row;
        }

        private static PropertiesDS.PropertyRow NewRow(PropertySet parentSet, Selratia.Data.Properties.PropertyType propertyType)
        {
            var row = NewRow(parentSet);
            row.PropertyType_ID = propertyType.ID;
            row.Property_OID = SequentialGuidCreator.NewGuid();
            return row;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The type of this value, looked up by its type ID in the parent BO's types; null when the
        /// type is not loaded.
        /// </summary>
        public Selratia.Data.Properties.PropertyType PropertyType
        {
            get
            {
                var propertiesBO = ParentSet.ParentBO as PropertiesBO;
                return propertiesBO?.PropertyTypeSet.Instance(DataRow.PropertyType_ID);
            }
        }

        public string Value
        {
            get { return DataRow.IsValueNull() ? "" : DataRow.Value; }
            set { DataRow.Value = value; }
        }

        #endregion Properties

        #region ICustomPropertyValue Members

        public ICustomPropertyType Type => PropertyType;

        public string AsString
        {
            get { return Value; }
            set { Value = value; }
        }

        /// <summary>
        /// The value converted by the type's data type (invariant culture); null for an empty value.
        /// </summary>
        public object TypedValue
        {
            get
            {
                var text = Value;
                if (string.IsNullOrEmpty(text))
                    return null;
                switch (DataType)
                {
                    case PropertyDataType.INTEGER:
                        return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? (object)i : null;
                    case PropertyDataType.REAL:
                        return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? (object)d : null;
                    case PropertyDataType.DATE:
                    case PropertyDataType.TIME:
                    case PropertyDataType.DATETIME:
                        return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var dt) ? (object)dt : null;
                    case PropertyDataType.BOOL:
                        return bool.TryParse(text, out var b) ? (object)b : null;
                    default:
                        return text;
                }
            }
            set
            {
                switch (value)
                {
                    case null:
                        Value = "";
                        break;
                    case DateTime dt:
                        Value = dt.ToString("o", CultureInfo.InvariantCulture);
                        break;
                    case IFormattable f:
                        Value = f.ToString(null, CultureInfo.InvariantCulture);
                        break;
                    default:
                        Value = value.ToString();
                        break;
                }
            }
        }

        /// <summary>
        /// Checks the text against the type: mandatory, data type, minimum/maximum and regular
        /// expression. Returns null when it is valid, else a message.
        /// </summary>
        public string ValidateValue(string value)
        {
            var type = PropertyType;
            if (type == null)
                return null;
            if (string.IsNullOrEmpty(value))
                return type.Mandatory ? type.Label + ": a value is required." : null;
            switch (type.DataType)
            {
                case PropertyDataType.INTEGER:
                case PropertyDataType.REAL:
                    if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
                        return type.Label + ": '" + value + "' is not a number.";
                    if (type.DataType == PropertyDataType.INTEGER && !int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out _))
                        return type.Label + ": '" + value + "' is not a whole number.";
                    if (double.TryParse(type.MinValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var min) && number < min)
                        return type.Label + ": the value is below the minimum " + type.MinValue + ".";
                    if (double.TryParse(type.MaxValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var max) && number > max)
                        return type.Label + ": the value is above the maximum " + type.MaxValue + ".";
                    break;
                case PropertyDataType.DATE:
                case PropertyDataType.TIME:
                case PropertyDataType.DATETIME:
                    if (!DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out _))
                        return type.Label + ": '" + value + "' is not a date.";
                    break;
                case PropertyDataType.BOOL:
                    if (!bool.TryParse(value, out _))
                        return type.Label + ": '" + value + "' is not true or false.";
                    break;
            }
            if (!string.IsNullOrEmpty(type.RegEx) && !Regex.IsMatch(value, type.RegEx))
                return type.Label + ": '" + value + "' does not have the required form.";
            return null;
        }

        /// <summary>
        /// A value without a stored flag counts as enabled.
        /// </summary>
        public bool Enabled
        {
            get { return DataRow.IsEnabledNull() || DataRow.Enabled; }
            set { DataRow.Enabled = value; }
        }

        /// <summary>
        /// The value as shown: a selection value is replaced by its label.
        /// </summary>
        public string DisplayString
        {
            get
            {
                var type = PropertyType;
                return type == null ? Value : type.GetDisplayText(Value);
            }
        }

        #endregion ICustomPropertyValue Members

        private PropertyDataType DataType => PropertyType?.DataType ?? PropertyDataType.STRING;

        #region SortOrderComparer

        /// <summary>
        /// Orders values by their type's sort order, then by type ID.
        /// </summary>
        public class SortOrderComparer : IComparer<Property>
        {
            public int Compare(Property x, Property y)
            {
                if (ReferenceEquals(x, y)) return 0;
                if (x == null) return -1;
                if (y == null) return 1;
                var xType = x.PropertyType;
                var yType = y.PropertyType;
                int xOrder = xType == null || xType.DataRow.IsSortOrderNull() ? 0 : xType.DataRow.SortOrder;
                int yOrder = yType == null || yType.DataRow.IsSortOrderNull() ? 0 : yType.DataRow.SortOrder;
                int result = xOrder.CompareTo(yOrder);
                return result != 0 ? result : string.CompareOrdinal(x.DataRow.PropertyType_ID, y.DataRow.PropertyType_ID);
            }
        }

        #endregion SortOrderComparer
    }

    #endregion Property
}
