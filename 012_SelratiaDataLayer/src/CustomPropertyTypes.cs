using Selratia.Domain.Constants;

namespace Selratia.DataLayer
{
    /// <summary>
    /// Custom property data types whose search values are compared with LIKE (wildcards appended).
    /// The values are the PropertyType.DataType codes of the database (PropertyDataType).
    /// </summary>
    public enum ValueTypes
    {
        String = PropertyDataType.STRING,
        StringList = PropertyDataType.ENUM,
        MultiLineString = PropertyDataType.Text,
    }

    /// <summary>
    /// PropertyType.DataType codes of the database that the data layer treats specially.
    /// </summary>
    public enum DbDataType
    {
        /// <summary>A file-backed value: the Property row holds the name the file service returns.</summary>
        FileWithText = PropertyDataType.File,
    }
}
