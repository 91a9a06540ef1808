/*
 * Reads and saves custom property data held in PropertiesDS: property types and their enumerations
 * per table name, cached in a static dictionary shared by all instances, and property values per
 * record. Reads go through GetPropertyType first so type rows are merged into the caller's dataset
 * before values are filled. Saves first store FileWithText values through
 * IFileCustomPropertyService, then send PropertyType, Property and PropertyEnumeration changes
 * through DataHelper.UpdateDataset, in its own transaction or one passed by reference.
 */
using Selratia.Biz.Datasets;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.SqlServer.Legacy;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Selratia.DataLayer
{
	public class CustomPropertiesDO : DataLayerBase
	{
		/// <summary>
		/// After clearing, the next GetPropertyType call for each table name reloads types and
		/// enumerations from the database.
		/// </summary>
		public static void ClearCache()
		{
			lock (PropTypeCache)
				PropTypeCache.Clear();
		}

		/// <summary>
		///     Gets the property type from the keys in the Retrieve Criteria
		/// </summary>
		/// <param name="propDs">Empty or not empty Dataset</param>
		public void GetPropertyType(PropertiesDS propDs)
		{
			// The set removes duplicates, so several criteria rows for the same table cause only
			// one type load.
			ISet<string> tableNameSet = new HashSet<string>();

			var criteriaEnum = propDs.RetrieveCriteria.GetEnumerator();
			if (criteriaEnum == null)
				throw new Exception("Criteria enum is null!");
			while (criteriaEnum.MoveNext())
			{
				var row = (PropertiesDS.RetrieveCriteriaRow)criteriaEnum.Current;
				tableNameSet.Add(row.TableName);
			}

			foreach (var tableName in tableNameSet)
			{
				GetPropertyType(propDs, tableName);
			}
		}

		/// <summary>
		///     Gets the property type in the dataset passed as parameter for a particular tablename
		/// </summary>
		/// <param name="propDs">Empty or not empty Dataset</param>
		/// <param name="tableName">Name of the table that holds properties values.</param>
		public void GetPropertyType(PropertiesDS propDs, string tableName)
		{
			// don't get the property type from db if we already have it in our static cache
			PropertiesDS cachedProps;
			lock (PropTypeCache)
			{
				// Only the first request for a table name hits the database; the loaded dataset is
				// accepted and kept for every later caller.
				if (PropTypeCache.ContainsKey(tableName) == false)
				{
					var ds = new PropertiesDS();
					DataHelper.FillDataset(
						FillDataSetParameters.Create(ds)
							.AddFillDataSetQuery(new[] { ds.PropertyType.TableName },
								Query.Create("usp_Select_PropertyType_ByTable").AddParameter("@TableName", tableName))
							.AddFillDataSetQuery(new[] { ds.PropertyEnumeration.TableName },
								Query.Create("usp_Select_PropertyEnumeration_ByTable").AddParameter("@TableName", tableName)));
					ds.AcceptChanges();
					PropTypeCache[tableName] = ds;
				}
				cachedProps = PropTypeCache[tableName];
			}
			// The cached dataset is merged rather than handed out, so the caller's changes never
			// reach the shared copy.
			propDs.Merge(cachedProps);
			propDs.AcceptChanges();
		}

		public PropertiesDS DeleteOrphanProperties()
		{
			return GetOrphanProperties(true);

		}

		private PropertiesDS GetOrphanProperties(bool withDelete)
		{
			// Constraints are off because the procedure fills PropertyType and Property rows
			// together, which may not match the dataset's relations.
			var propertiesDs = new PropertiesDS {EnforceConstraints = false};
			DataHelper.FillDataset(
				FillDataSetParameters.Create(propertiesDs)
					.AddFillDataSetQuery(new[] { propertiesDs.PropertyType.TableName, propertiesDs.Property.TableName },
						Query.Create("usp_Select_Orphan_Properties", 100).AddParameter("@WithDelete", withDelete))
			);
			return propertiesDs;
		}

		/// <summary>
		/// Runs the save in a transaction of its own: commits when UpdateDataset created one,
		/// otherwise logs, rolls back and rethrows.
		/// </summary>
		public void SaveProperty(PropertiesDS propDs)
		{
			var tran = default(IClassicTransaction);
			try
			{
				SaveProperty(propDs, ref tran);
				if (tran != null)
				{
					tran.Commit();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				if (tran != null)
				{
					tran.Rollback();
				}
				throw;
			}
		}

		public void SaveProperty(PropertiesDS propDs, ref IClassicTransaction tran)
		{
			// Saving File in file system
			foreach (var prop in propDs.Property)
			{
				// Empty Content: don't insert dataRow
				if (prop.RowState == System.Data.DataRowState.Added && string.IsNullOrEmpty(prop.Value))
				{
					prop.AcceptChanges();
				}

				// File values are stored first and the row's Value is replaced by the returned
				// file name, which is what then goes to the database.
				if ((prop.RowState == System.Data.DataRowState.Added || prop.RowState == System.Data.DataRowState.Modified)
					&& prop.PropertyTypeRow != null && prop.PropertyTypeRow.DataType == (int)DbDataType.FileWithText && prop.Value != null)
				{					
					var fileCustomProperyService = ObjectFactory.Create<IFileCustomPropertyService>();
					// A null ContainerOid on the type is passed as Guid.Empty.
					var containerGuid = prop.PropertyTypeRow.IsContainerOidNull()
						? Guid.Empty
						: prop.PropertyTypeRow.ContainerOid;
					var fileName = fileCustomProperyService.SaveFileCustomProperty(prop.Value, containerGuid);
					prop.Value = fileName;

				}
			}

			// Saving info in the db
			var spAdapterList = new List<IUpdateDatasetParameter>();
			spAdapterList.Add(UpdateDatasetParameter.Create(propDs.PropertyType.TableName)
				.AddInsertQuery("usp_Insert_PropertyType", "PropertyType_ID", "TableName", "DataType", "MinValue",
					"MaxValue",
					"RegEx", "DefaultLabel", "SortOrder", "Private", "Mandatory", "DefaultValue")
				.AddUpdateQuery("usp_Update_PropertyType", "PropertyType_ID", "TableName", "DataType", "MinValue",
					"MaxValue",
					"RegEx", "DefaultLabel", "SortOrder", "Private", "Mandatory", "DefaultValue")
				.AddDeleteQuery("usp_Delete_PropertyType", "PropertyType_ID")
				);
			spAdapterList.Add(UpdateDatasetParameter.Create(propDs.Property.TableName)
				.AddInsertQuery("usp_Insert_Property", "Property_OID", "PropertyType_ID", "Record_OID", "Record_Sequence",
					"Value")
				.AddUpdateQuery("usp_Update_Property", "Property_OID", "PropertyType_ID", "Record_OID", "Record_Sequence",
					"Value")
				.AddDeleteQuery("usp_Delete_Property", "Property_OID")
				);
			spAdapterList.Add(UpdateDatasetParameter.Create(propDs.PropertyEnumeration.TableName)
				.AddInsertQuery("usp_Insert_PropertyEnumeration", "PropertyEnumeration_OID", "PropertyType_ID",
					"PropertyValue", "Label", "SortOrder", "AllowedParentValuesRegEx")
				.AddUpdateQuery("usp_Update_PropertyEnumeration", "PropertyEnumeration_OID", "PropertyType_ID",
					"PropertyValue", "Label", "SortOrder", "AllowedParentValuesRegEx")
				.AddDeleteQuery("usp_Delete_PropertyEnumeration", "PropertyType_ID", "PropertyValue")
				);
			// The caller's transaction goes in by reference, so the caller must commit or roll
			// back when UpdateDataset set it.
			DataHelper.UpdateDataset(ref tran, propDs, spAdapterList.ToArray());
			propDs.AcceptChanges();
		}

		/// <summary>
		/// Save Properties for Defined Records: this method allows to pass as input Properties and SourceTable => Here it's possible to pass the LeftStandingTable
		/// </summary>
		/// <param name="propsDs">Properties</param>		
		/// <param name="sourceTable">Source Table</param>
		/// <param name="recordOidColumn">Record Oid Column to find Records</param>
		/// <param name="type">Property Table</param>
		/// <param name="tran">If specified pass TransactionManager, else pass null</param>
		public void SavePropertyForDefinedRecords(PropertiesDS propsDs, System.Data.DataTable sourceTable,
			System.Data.DataColumn recordOidColumn, CustomPropertiesType type, ref IClassicTransaction tran)
		{
			// Only rows whose type belongs to the given table name and whose Record_OID matches a
			// row of sourceTable are copied here and saved.
			var propertyTypeDs = new PropertiesDS();
			using (var customPropertiesDO = new CustomPropertiesDO())
			{
				customPropertiesDO.GetPropertyType(propertyTypeDs, type.Name);
			}

			foreach (var row in propsDs.Property)
			{
				if (propertyTypeDs.PropertyType.FindByPropertyType_ID(row.PropertyType_ID) != null)
				{
					foreach (var dr in sourceTable.Rows)
					{
						if (row.Record_OID == (Guid)((System.Data.DataRow)dr)[recordOidColumn])
						{							
							// ImportRow keeps the row's state, so added, modified or deleted rows
							// are saved as such.
							propertyTypeDs.Property.ImportRow(row);
							break;
						}
					}
				}
			}
			SaveProperty(propertyTypeDs, ref tran);
		}

		/// <summary>
		/// Save Properties for Defined Types: this method allows to pass as input Properties and for every customProperties type retains just the one with the same type
		/// </summary>
		/// <param name="propsDs">Properties</param>
		public void SavePropertyForDefinedTypes(PropertiesDS propsDs)
		{
			// Loads the types of every table in ALL_CUSTOMPROPERTIES, then keeps only property
			// rows whose type was found, saving them in a new transaction.
			var propertyTypeDs = new PropertiesDS();

			using (var customPropertiesDO = new CustomPropertiesDO())
			{
				foreach (CustomPropertiesType customPropertyType in CustomPropertiesType.ALL_CUSTOMPROPERTIES)
					customPropertiesDO.GetPropertyType(propertyTypeDs, customPropertyType.Name);
			}

			foreach (var row in propsDs.Property)
			{
				if (propertyTypeDs.PropertyType.FindByPropertyType_ID(row.PropertyType_ID) != null)
				{
					propertyTypeDs.Property.ImportRow(row);
				}
			}
			SaveProperty(propertyTypeDs);			
		}

		public void GetProperty(PropertiesDS propDs)
		{
			GetPropertyType(propDs);

			// With more than two criteria rows one record-list query fetches all values; otherwise
			// one query runs per criteria row.
			if (propDs.RetrieveCriteria.Count > 2)
			{
				var recordList = GenerateRecordList(propDs);
				DataHelper.FillDataset(
					FillDataSetParameters.Create(propDs)
					.AddFillDataSetQuery(new[] { propDs.Property.TableName },
						Query.Create("usp_Select_Property_ByRecordList").AddParameter("@RecordList", recordList))
					);
				// This path returns straight after the fill, so the AcceptChanges below runs only
				// for the per-row path.
				return;
			}
			else
			{
				var cEnum = propDs.RetrieveCriteria.GetEnumerator();
				if (cEnum == null)
					throw new Exception("Criteria enum is null!");
				while (cEnum.MoveNext())
				{
					var row = (PropertiesDS.RetrieveCriteriaRow)cEnum.Current;
					// Criteria rows with a null or empty Record_OID are skipped; a null sequence
					// is sent as a null parameter.
					if (row.IsRecord_OIDNull() == false && row.Record_OID != Guid.Empty)
					{
						int? sequence = row.IsRecord_SequenceNull() ? default(int?) : row.Record_Sequence;
						DataHelper.FillDataset(
							FillDataSetParameters.Create(propDs)
							.AddFillDataSetQuery(new[] { propDs.Property.TableName },
								Query.Create("usp_Select_Property_ByTableRecord").AddParameter("@TableName", row.TableName)
									.AddParameter("@Record_OID", row.Record_OID).AddParameter("@Record_Sequence", sequence))
							);
					}
				}
			}
			propDs.AcceptChanges();
		}

		public void GetPropertiesByFolder(PropertiesDS propDs, Guid folderOid, string tableName1)
		{
			GetPropertiesByFolder(propDs, folderOid, tableName1, null);
		}

		public void GetPropertiesByFolder(PropertiesDS propDs, Guid folderOid, string tableName1, string tableName2)
		{
			GetPropertyType(propDs, tableName1);
			// A null second table name means the same table is queried twice in the procedure, and
			// types are loaded again only for a different second table.
			if (tableName2 == null)
				tableName2 = tableName1;
			else if (tableName1 != tableName2)
				GetPropertyType(propDs, tableName2);
			DataHelper.FillDataset(
				FillDataSetParameters.Create(propDs)
				.AddFillDataSetQuery(new[] { propDs.Property.TableName },
					Query.Create("usp_Select_Property_ByFolder").AddParameter("@Folder_OID", folderOid)
						.AddParameter("@TableName1", tableName1).AddParameter("@TableName2", tableName2))
				);
			propDs.AcceptChanges();
		}


		#region privates

		/// <summary>
		/// Generate the string to pass as parameter to the stored procedure usp_Select_Property_ByRecordList
		/// </summary>
		private static string GenerateRecordList(PropertiesDS propertiesDs)
		{
			// Each row becomes "table;oid;sequence", joined by "|"; for example (Item, A, null)
			// and (Lot, B, 3) give "Item;A;|Lot;B;3", with null parts left empty.
			var strBuild = new StringBuilder();
			foreach (PropertiesDS.RetrieveCriteriaRow row in propertiesDs.RetrieveCriteria)
			{
				strBuild.Append(row.IsTableNameNull() ? string.Empty : row.TableName).Append(";")
					.Append(row.IsRecord_OIDNull() ? string.Empty : row.Record_OID.ToString()).Append(";")
					.Append(row.IsRecord_SequenceNull()
						? string.Empty
						: row.Record_Sequence.ToString(CultureInfo.InvariantCulture)).Append("|");
			}
			// Drops the trailing "|"; the only caller passes more than two rows, so the builder is
			// never empty here.
			return strBuild.ToString(0, strBuild.Length - 1);
		}


		/// <summary>
		///     Retains a copy of the key types table in this class
		/// </summary>
		private static readonly IDictionary<string, PropertiesDS> PropTypeCache =
			new Dictionary<string, PropertiesDS>();

		#endregion

		public void GetProperty(PropertiesDS propsDs, System.Data.DataTable dataTable, System.Data.DataColumn recordOidColumn)
		{
			// Distinct record OIDs of the column, so each record is asked for once.
			var foldersDistinct = dataTable.DefaultView.ToTable(true, recordOidColumn.ColumnName);
			var rowNumber = 0;
			foreach(System.Data.DataRow row in foldersDistinct.Rows)
			{
				var oid = (Guid)row[recordOidColumn.ColumnName];
				// Criteria rows are numbered from 0 and all use the data table's name; with three
				// or more criteria in total, GetProperty takes the record-list query.
				propsDs.RetrieveCriteria.AddRetrieveCriteriaRow(rowNumber++, dataTable.TableName, oid);
			}
			GetProperty(propsDs);
		}
	}
}
