/*
 * Grid row snapshot of one property type definition. The constructor takes every column value, and
 * most properties are read-only afterwards. Only Oid and EntityName can be changed later.
 */
using System.ComponentModel;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;

namespace Selratia.Ui.CustomPropertyEditor.Models;

public class PropertyTypeGridModel : INotifyPropertyChanged, IEntity<Guid>, IHasReadableOid<Guid>
{
    public PropertyTypeGridModel(Guid oid, string propertyTypeId, string parentId, string entityName, string defaultLabel, PropertyDataType dataType,
        PropertyDataTypeEnhanced dataTypeEnhanced, string minValue, string maxValue, string regEx, string parentValueRegEx, int? sortOrder, bool? @private, bool? mandatory,
        string defaultValue)
    {
        Oid = oid;
        PropertyTypeId = propertyTypeId;
        ParentId = parentId;
        EntityName = entityName;
        DefaultLabel = defaultLabel;
        DataType = dataType;
        DataTypeEnhanced = dataTypeEnhanced;
        MinValue = minValue;
        MaxValue = maxValue;
        RegEx = regEx;
        ParentValueRegEx = parentValueRegEx;
        SortOrder = sortOrder;
        Private = @private;
        Mandatory = mandatory;
        DefaultValue = defaultValue;
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    public Guid Oid { get; set; }

    /// <summary>
    /// Read-only: to change this or any other get-only column, build a new instance.
    /// </summary>
    public string PropertyTypeId { get; }

    public string ParentId { get; }

    public string EntityName { get; set; }

    public string DefaultLabel { get; }

    public PropertyDataType DataType { get; }

    public PropertyDataTypeEnhanced DataTypeEnhanced { get; }

    public string MinValue { get; }

    public string MaxValue { get; }

    public string RegEx { get; }

    public string ParentValueRegEx { get; }

    public int? SortOrder { get; }

    public bool? Private { get; }

    public bool? Mandatory { get; }

    public string DefaultValue { get; }
}
