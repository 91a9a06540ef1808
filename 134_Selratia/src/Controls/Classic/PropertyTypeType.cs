using Selratia.Domain.Constants;

namespace Selratia.Controls.Classic
{
    /// <summary>
    /// The data types of a custom property as stored in PropertiesDS.PropertyType.DataType (a
    /// short), named as the classic property editor switches on them. The values are those of
    /// <see cref="PropertyDataType"/>.
    /// </summary>
    public static class PropertyTypeType
    {
        public const short dtInteger = (short)PropertyDataType.INTEGER;
        public const short dtFloat = (short)PropertyDataType.REAL;
        public const short dtString = (short)PropertyDataType.STRING;
        public const short dtDate = (short)PropertyDataType.DATE;
        public const short dtTime = (short)PropertyDataType.TIME;
        public const short dtDateTime = (short)PropertyDataType.DATETIME;
        /// <summary>A choice from the property type's own selection values, in a drop-down list.</summary>
        public const short dtLookup = (short)PropertyDataType.ENUM;
        /// <summary>A choice from the property type's own selection values, as radio buttons.</summary>
        public const short dtSelection = (short)PropertyDataType.RADIO_ENUM;
        public const short dtBoolean = (short)PropertyDataType.BOOL;
        public const short dtFile = (short)PropertyDataType.File;
        /// <summary>A choice from the enumeration values kept for the property type by the enum service.</summary>
        public const short dtLookupEnum = (short)PropertyDataType.LookupEnum;
    }
}
