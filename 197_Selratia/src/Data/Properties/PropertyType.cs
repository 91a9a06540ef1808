/*
 * Wraps one PropertyTypeRow of a PropertiesDS as a custom property type and exposes its columns as
 * properties, with defaults when a column is null. For ENUM and ENUM_MULTI types it builds
 * parallel arrays of value, label, sort order, allowed-parent regex and oid from the
 * PropertyEnumeration rows, sorts them by sort order, and caches translated labels per language.
 * Adding or deleting an enumeration changes the rows and rebuilds the arrays. SelectionItem turns
 * the arrays into items that SavePropertyEnums writes back to the rows, and GetNewPropertyType
 * copies everything into a domain entity.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using System.Data;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.AppState;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Data.Properties
{
	public class PropertyType : Base<PropertiesDS, PropertiesDS.PropertyTypeDataTable, PropertiesDS.PropertyTypeRow, PropertyTypeSet, PropertyType>, ICustomPropertyType
	{
		/// <summary>
		/// Label arrays keyed by language; InitEnums stores selectionText as the default-language
		/// entry, and GetSelectionText adds other languages lazily.
		/// </summary>
		private Dictionary<string, string[]>? selectionTextMap;
		private readonly PropertiesDS propertiesDs;
        /// <summary>
        /// Enumerator over PropertyEnumeration rows that is kept between calls; InitEnums replaces
        /// it, and the save and delete methods reset it before reuse.
        /// </summary>
        private IEnumerator? propertyEnumerator;
		/// <summary>
		/// Set by the SelectionItem getter or setter; SavePropertyEnums returns at once while it is
		/// null.
		/// </summary>
		private ISelectionItem[] selectionItems;
		/// <summary>
		/// selectionValue through selectionOid are parallel arrays: index i in each describes the
		/// same entry, in ascending sort order.
		/// </summary>
		private string[] selectionValue;
		private int[] selectionSortOrder;
		private string[] selectionText;
		private string[] selectionAllowedParentValuesRegEx;
		private Guid[] selectionOid;
		private PropertyType()
		{
		}

		/// <summary>
		/// Creates a new empty CustomPropertyType containing a filled out
		/// databaserow that can be added to the given parenttset's databaserow collection.
		/// </summary>
		/// <param name="parentTypeSet"></param>
		public PropertyType(PropertyTypeSet parentTypeSet)
			: base(parentTypeSet.DataTable.NewPropertyTypeRow(), parentTypeSet)
		{
		}

		public PropertyType(PropertiesDS.PropertyTypeRow propertyTypeRow, PropertyTypeSet parentTypeSet)
			: base(propertyTypeRow, parentTypeSet)
		{
			propertiesDs = parentTypeSet.ParentBO.DataSet;
			// The arrays and the text map are built only for ENUM and ENUM_MULTI; for other types
			// they stay null.
			if ( dataRow.DataType == ((short)PropertyDataType.ENUM) || dataRow.DataType == ((short)PropertyDataType.ENUM_MULTI) ) InitEnums(propertiesDs);
		}

		/// <summary>
		/// Rebuilds every array from scratch. A row is kept when it is not deleted, belongs to this
		/// ID and passes HasValidUserGroup. Its label is the service translation if that is
		/// non-empty, otherwise the row's own label, and a missing sort order counts as 0.
		/// </summary>
		internal void InitEnums(PropertiesDS properties)
		{
			List<PropertyEnum> ltValues = new List<PropertyEnum>();
			propertyEnumerator = properties.PropertyEnumeration.GetEnumerator();
			while (propertyEnumerator.MoveNext())
			{
                var propertyEnumeration = (PropertiesDS.PropertyEnumerationRow)propertyEnumerator.Current;
				if ((propertyEnumeration != null) && (propertyEnumeration.RowState != DataRowState.Deleted) && ( propertyEnumeration.PropertyType_ID == ID ))
				{				    
					var newProperty = ServiceLocator.ObjectFactory.Create<IClassicCustomPropertyService>();
					var translation = newProperty.GetPropertyEnumerationTranslation(propertyEnumeration.PropertyType_ID,
																	   propertyEnumeration.PropertyValue);
					var propertyEnumerationEntity = new Selratia.Domain.DbEntities.CustomProperties.PropertyEnumeration();
					propertyEnumerationEntity.Oid = propertyEnumeration.PropertyEnumeration_OID;
					if (newProperty.HasValidUserGroup(propertyEnumerationEntity))
					{
						if (!string.IsNullOrEmpty(translation)) 
							ltValues.Add(new PropertyEnum(propertyEnumeration.PropertyValue, translation, propertyEnumeration.GetSortOrder() ?? 0, propertyEnumeration.GetAllowedParentValuesRegEx(), propertyEnumeration.PropertyEnumeration_OID));
						else 
							ltValues.Add(new PropertyEnum(propertyEnumeration.PropertyValue, propertyEnumeration.GetLabel(), propertyEnumeration.GetSortOrder() ?? 0, propertyEnumeration.GetAllowedParentValuesRegEx(), propertyEnumeration.PropertyEnumeration_OID));
					}
				}
			}
			// Replacing the map discards the translations GetSelectionText cached from the old
			// default labels.
			selectionTextMap = new Dictionary<string, string[]>();
			selectionText = new string[ltValues.Count];
			selectionTextMap.Add(Translation.DefaultLanguage, selectionText);
			selectionValue = new string[ltValues.Count];
			selectionSortOrder = new int[ltValues.Count];
			selectionAllowedParentValuesRegEx = new string[ltValues.Count];
			selectionOid = new Guid[ltValues.Count];
			// Sorts ascending through PropertyEnum.CompareTo: sort orders 3, 1, 2 end up in the
			// order 1, 2, 3. List.Sort is not stable, so entries with equal sort orders may come
			// out in any order.
			ltValues.Sort();
			var enum2 = ltValues.GetEnumerator();

			int iPos = 0;
			while (enum2.MoveNext())
			{
				var item = (PropertyEnum)enum2.Current;
				if (item != null)
				{
					selectionValue[iPos] = item.Value; selectionText[iPos] = item.Label; selectionSortOrder[iPos] = item.SortOrder; selectionAllowedParentValuesRegEx[iPos] = item.AllowedParentValuesRegEx; selectionOid[iPos] = item.Oid;
				}
				iPos++;
			}
		}

		#region Properties

		public string TableName
		{
			get { return DataRow.TableName; }
			set { DataRow.TableName = value; }
		}

		public System.Guid ContainerOid
		{
			get { return DataRow.IsContainerOidNull() ? System.Guid.Empty : DataRow.ContainerOid; }
		}

		/// <summary>
		/// Treats TableName as a comma-separated list, with or without a space after each comma,
		/// and requires a whole entry to match. For 'Sample, Result' and 'Result' the EndsWith(',
		/// Result') check succeeds. For 'ABC,D' and 'B' the substring check passes, but no
		/// separator pattern matches, so the result is false.
		/// </summary>
		public bool ContainsTableName(string tableName)
		{
			if (TableName == tableName) return true;
			if (TableName.Contains(',') )
			{
				if (TableName.Contains(tableName) )
				{
					if (TableName.StartsWith(tableName + "," ) ) return true;
					if (TableName.Contains(", " + tableName + ", ") ) return true;
					if (TableName.Contains("," + tableName + ",") ) return true;
					if (TableName.EndsWith(", " + tableName) ) return true;
					if (TableName.EndsWith("," + tableName)) return true;
				}
			}
			return false;
		}
		public string ID
		{
			get { return DataRow.PropertyType_ID; }
			set { DataRow.PropertyType_ID = value; }
		}

		public string Label
		{
			get { return DataRow.DefaultLabel; }
			set { DataRow.DefaultLabel = value; }
		}

		public PropertyDataType DataType
		{
			// A null DataType column reads as STRING.
			get { return DataRow.IsDataTypeNull() ? PropertyDataType.STRING : ((PropertyDataType) DataRow.DataType); }
			set { DataRow.DataType = (short)value; }
		}

		public string MinValue
		{
			get { return DataRow.IsMinValueNull() ? "" : DataRow.MinValue; }
			set { DataRow.MinValue = value; }
		}

		public string MaxValue
		{
			get { return DataRow.IsMaxValueNull() ? "" : DataRow.MaxValue; }
			set { DataRow.MaxValue = value; }
		}

		public bool Mandatory
		{
			get { return DataRow.IsMandatoryNull() ? false : DataRow.Mandatory; }
			set { DataRow.Mandatory = value; }
		}

		public bool Private
		{
			get { return DataRow.IsPrivateNull() ? false : DataRow.Private; }
			set { DataRow.Private = value; }
		}

		public bool IsPrivateNull() => DataRow.IsPrivateNull();

		public string DefaultValue
		{
			get { return DataRow.IsDefaultValueNull() ? "" : DataRow.DefaultValue; }
			set { DataRow.DefaultValue = value; }
		}

		public string RegEx
		{
			get { return DataRow.IsRegExNull() ? "" : DataRow.RegEx; }
			set { DataRow.RegEx = value; }
		}

		public string PropertyTypeSortOrder
		{
			get { return DataRow.SortOrder.ToString(); }
			// If parsing fails, overallSortOrder stays 0, so 'abc' or an out-of-range value such
			// as '40000' stores 0.
			set
			{
                short overallSortOrder;
                short.TryParse(value, out overallSortOrder);
			    DataRow.SortOrder= overallSortOrder;
			}
		}

		public string ParentId
		{
			get { return DataRow.IsParentIdNull() ? "" : DataRow.ParentId; }
			set { DataRow.ParentId = value; }
		}

		/// <summary>
		/// Returns null when no arrays were built, and a null language means the default language.
		/// For an uncached language, each default label is translated through Translation.Instance
		/// and the array is stored, so later calls reuse it until InitEnums runs again.
		/// </summary>
		public string[] GetSelectionText(string? language)
		{
			if( selectionTextMap == null ) return null;
			if( language == null ) language = Translation.DefaultLanguage;
			string[]? mapRes = null;
			if( selectionTextMap.TryGetValue(language, out var found) )
			{
				mapRes = found;
			}
			if( mapRes == null )
			{
                var defaults = selectionTextMap[Translation.DefaultLanguage];
			    var pos = 0;
				mapRes = new string[defaults.Length];
				var tran = Translation.Instance;
				foreach( var s in defaults )
				{
					mapRes[pos++] = tran.Translate(s, language);
				}
				selectionTextMap.Add(language, mapRes);
			}
            return mapRes;
		}

	    public string[] SelectionText
	    {
	        // Always reads the default-language labels from the map.
	        get { return GetSelectionText(null); }
	        set { selectionText = value; }
	    }

	    public string[] SelectionValue
		{
			get { return selectionValue; }
			set { selectionValue = value; }
		}
		public int[] SelectionSortOrder
		{
			get { return selectionSortOrder; }
			set { selectionSortOrder = value; }
		}

        #endregion Properties

        #region PublicMethods

        /// <summary>
        /// Copies labels and sort orders from selectionItems into the non-deleted
        /// PropertyEnumeration rows, matching rows by PropertyValue alone across the whole dataset.
        /// The arrays are not rebuilt here.
        /// </summary>
        public void SavePropertyEnums()
        {
            if (selectionItems == null) { return; }
            if (propertyEnumerator == null) { propertyEnumerator = propertiesDs.PropertyEnumeration.GetEnumerator(); }
            propertyEnumerator.Reset();
            while (propertyEnumerator.MoveNext())
            {
                var propertyEnumeration = (PropertiesDS.PropertyEnumerationRow)propertyEnumerator.Current;
                if ((propertyEnumeration == null) || (propertyEnumeration.RowState == DataRowState.Deleted)) { continue; }
                foreach (var item in selectionItems)
                {
                    if (propertyEnumeration.PropertyValue == item.SelectionValue)
                    {
                        propertyEnumeration.Label = item.SelectionText;
                        propertyEnumeration.SortOrder = item.SelectionSortOrder;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a row under this type with a new sequential oid, then rebuilds the arrays so the
        /// entry shows at once, subject to the user group check in InitEnums.
        /// </summary>
        public void AddPropertyEnums(string value, string label, int sortOder, string allowedParentValuesRegEx)
        {
            var propertyType = propertiesDs.PropertyType.FindByPropertyType_ID(ID);
            propertiesDs.PropertyEnumeration.AddPropertyEnumerationRow(SequentialGuidCreator.NewGuid(), propertyType, value, label, sortOder, allowedParentValuesRegEx);
            InitEnums(propertiesDs);
        }

        /// <summary>
        /// Matches on the ID of the given type, not this instance's ID. It deletes only the first
        /// non-deleted match and then rebuilds the arrays, which skip deleted rows. Returns false
        /// when nothing matched.
        /// </summary>
        public bool DeletePropertyEnums(ICustomPropertyType type, ISelectionItem item)
        {
            var found = false;
            if (propertyEnumerator == null) { propertyEnumerator = propertiesDs.PropertyEnumeration.GetEnumerator(); }
            propertyEnumerator.Reset();
            while (propertyEnumerator.MoveNext())
            {
                var propertyEnumeration = (PropertiesDS.PropertyEnumerationRow)propertyEnumerator.Current;
                if ((propertyEnumeration == null) || (propertyEnumeration.RowState == DataRowState.Deleted)) { continue; }
                if ((propertyEnumeration.PropertyType_ID == type.ID) && (propertyEnumeration.PropertyValue.Equals(item.SelectionValue)))
                {
                    propertyEnumeration.Delete();
                    found = true;
                    InitEnums(propertiesDs);
                    break;
                }
            }
            return found;
        }

        #endregion PublicMethods

        #region ICustomPropertyType Members

        public string GetDisplayText(ICustomPropertyValue customPropValue)
		{
			var valueAsString = customPropValue.AsString;
			return GetDisplayText(valueAsString);
		}
		internal string GetDisplayText(string valueAsString)
		{
			var principalProvider = ServiceLocator.ObjectFactory.Create<IColibriClaimsPrincipalProvider>();
			// Falls back to 'en' when no culture can be read from the current principal.
			var currentLanguage = PrincipalExtension.TryGetCultureOrDefault(principalProvider.ClaimsPrincipal)?.TwoLetterISOLanguageName ?? "en";
			var s = GetSelectionText(currentLanguage);
			var declaredPropertyDataType = PropertyDataTypeEnhanced.FromEnum(DataType);
			// Lookup-enum kinds bypass the local arrays: the service search is awaited
			// synchronously, and the first result's DisplayLabel is returned, or the raw value
			// when there is no label.
			if (declaredPropertyDataType != null && declaredPropertyDataType.IsLookupEnumKind)
			{

				var service = ServiceLocator.ObjectFactory.Create<Selratia.Domain.Interfaces.Biz.ICustomPropertyEnumBizService>();
				var searchResult = System.Threading.Tasks.Task.Run(async () => await service.SearchLookupEnumValuesAsync(ID, valueAsString ?? "", 1, System.Threading.CancellationToken.None)).Result;
				var bestMatch =  searchResult?.FirstOrDefault();
				var bestMatchLabel = bestMatch?.DisplayLabel();
				if (!string.IsNullOrWhiteSpace(bestMatchLabel))
					return bestMatchLabel;
				return valueAsString;
			}
			// The value's index in selectionValue picks the translated label at the same index:
			// values ['R', 'G'] with labels ['Red', 'Green'] turn 'G' into 'Green'. Unknown values
			// come back unchanged.
			if (selectionValue != null)
			{
				for (var i = 0; i < selectionValue.Length; i++)
				{
					if (selectionValue[i] == valueAsString)
					{
						return s[i];
					}
				}
			}

			return valueAsString;
		}

	    public ISelectionItem[] SelectionItem
	    {
            // Each get builds new items from the current arrays with default-language labels and
            // stores them in selectionItems, replacing any array handed out earlier; edits reach
            // the rows only through SavePropertyEnums.
            get
            {
                if (selectionValue == null)
                { return null; }
                selectionItems = new ISelectionItem[selectionValue.Length];
                for (var i = 0; i < selectionValue.Length; i++)
                { selectionItems[i] = new SelectionItemImpl(SelectionText[i], SelectionValue[i], selectionSortOrder[i], selectionAllowedParentValuesRegEx[i], selectionOid[i]); }
                return selectionItems;
            }
            set { selectionItems = value; }
        }

        #endregion ICustomPropertyType Members

        public Selratia.Domain.DbEntities.CustomProperties.PropertyType GetNewPropertyType()
        {
            var pt = new Selratia.Domain.DbEntities.CustomProperties.PropertyType();
            pt.ParentId = ParentId;
            pt.ContainerOid = ContainerOid;
            pt.DataType = DataType;
            pt.DefaultValue = DefaultValue;
            pt.Mandatory = Mandatory;
            pt.MaxValue = MaxValue;
            pt.MinValue = MinValue;
            pt.Private = Private;
            pt.PropertyTypeId = ID;
            pt.RegEx = RegEx;
            // Reads the short sort order from the row rather than the string form of
            // PropertyTypeSortOrder.
            pt.SortOrder = DataRow.SortOrder;
            pt.DefaultLabel = DataRow.DefaultLabel;
            pt.TableName = TableName;
            // The getter runs again in the foreach and rebuilds the items. Each item becomes a
            // PropertyEnumeration linked back to pt, and types without arrays get no enumerations.
            if(SelectionItem != null)
                foreach (var item in SelectionItem)
                {
                    var pe = item.GetNewPropertyEnumeration();
                    pe.PropertyType = pt;
                    pe.PropertyTypeId = pt.PropertyTypeId;
                    pt.AddPropertyEnumeration(pe);
                }

            return pt;
        }
    }
}
