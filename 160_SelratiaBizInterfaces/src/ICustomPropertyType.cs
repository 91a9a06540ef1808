/*
 * Declares one custom property definition: ID, label, limits, mandatory and private flags,
 * default, RegEx, sort order, parent ID, data type and table name. Its selection entries are
 * exposed both as separate text, value and sort-order arrays and as ISelectionItem objects, and
 * are added, saved and deleted through the PropertyEnums methods.
 */
using System;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Constants;

namespace Selratia.Biz.Interfaces
{
    public interface ICustomPropertyType
    {
        // Properties
        string ID { get; set; }
        string Label { get; set; }
        /// <summary>
        /// Limits and the default are strings whatever DataType says.
        /// </summary>
        string MinValue { get; set; }
        string MaxValue { get; set; }
        Boolean Mandatory { get; set; } 
        Boolean Private { get; set; } 
        Boolean IsPrivateNull();
        string DefaultValue { get; set; } 
        string RegEx { get; set; }
        string PropertyTypeSortOrder { get; set; }
        string ParentId { get; set; }
        
        /// <summary>
        /// GetSelectionText takes a language, while SelectionText takes none.
        /// </summary>
        String[] GetSelectionText(string language);
        String[] SelectionText { get; }
        String[] SelectionValue { get; }
        Int32[] SelectionSortOrder { get; }

        string GetDisplayText(ICustomPropertyValue customPropValue);
        ISelectionItem[] SelectionItem
        {
            get;
            set;
        }


        void SavePropertyEnums();

        void AddPropertyEnums(string value
            , string label
            , int sortOder
            , string allowedParentValuesRegEx);

        Boolean DeletePropertyEnums(ICustomPropertyType type, ISelectionItem value);



        PropertyDataType DataType { get; set; } 
        String TableName { get; set; } 
        Guid ContainerOid { get; }
        Boolean ContainsTableName(string tableName);
        /// <summary>
        /// GetNewPropertyType returns a PropertyType from the DbEntities namespace.
        /// </summary>
        PropertyType GetNewPropertyType();
    }
}
