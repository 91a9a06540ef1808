/*
 * Wraps the custom property values of one record in a lazily loaded PropertiesBO, selected by a
 * properties table type, a record OID and a sequence. The PropertiesBo getter loads the dataset
 * from the persistence manager on first use and fills in missing values, and almost every other
 * member goes through it, so reading types, values or key/value pairs can reach the database.
 * GetCustomProperty creates a default value row when none exists, so enumerating types through it
 * adds rows; HasPropertyChanges later discards added rows whose value is still empty. Save writes
 * the loaded dataset back and Reload drops it, while CloneProperties and CopyProperties duplicate
 * values for another record, in memory or in the database. Static admin methods run stored
 * procedures that change property type and enumeration definitions, then reconnect the persistence
 * manager.
 */
using Selratia.Framework.Collections;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.DataLayer;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Framework.SequentialGuids;
using Selratia.Persistence.SqlServer.Legacy;
using System;
using System.Collections.Generic;
using System.Data;

namespace Selratia.BusinessObject
{

    /// <summary>
    /// Container class for custom properties.
    /// </summary>
    public class CustomPropertyContainerImpl : BOImpl, ICustomPropertyContainer
    {
        /// <summary>
        /// The record whose properties are held; OID returns it and it is stamped into Record_OID
        /// of values created here. It is Guid.Empty when the one-argument constructor or either
        /// PropertiesBO constructor is used.
        /// </summary>
        private readonly Guid recordOid;
        /// <summary>
        /// Cache behind the PropertiesBo getter; null means not loaded yet, and Reload sets it back
        /// to null.
        /// </summary>
        private PropertiesBO propertiesBo;
        /// <summary>
        /// Selects the property table for the loader, for CloneProperties and for the type lookup
        /// in GetCustomProperty(string); the constructor taking only a PropertiesBO leaves it at
        /// its default value.
        /// </summary>
        private readonly CustomPropertiesType propertiesTableType;

        /// <summary>
        /// Chains with Guid.Empty as the record, so a later lazy load asks for the properties of
        /// the empty record.
        /// </summary>
        public CustomPropertyContainerImpl(CustomPropertiesType propertiesTableType) : this(propertiesTableType, Guid.Empty)
        {
        }

        /// <summary>
        /// The field initializer runs before every constructor body, so only the three-argument
        /// constructor changes this value; it is passed to the loader and to default-value
        /// creation.
        /// </summary>
        int sequence = CustomPropertyConstants.DEFAULT_SEQUENCE;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomPropertyContainerImpl"/> class.
        /// </summary>
        /// <param name="propertiesTableType">Type of the properties table.</param>
        /// <param name="recordId">The record id.</param>
        public CustomPropertyContainerImpl(CustomPropertiesType propertiesTableType, Guid recordId)
        {
            this.propertiesTableType = propertiesTableType;
            this.recordOid = recordId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomPropertyContainerImpl"/> class.
        /// </summary>
        /// <param name="propertiesTableType">Type of the properties table.</param>
        /// <param name="recordId">The record id.</param>
        /// <param name="sequence">The sequence.</param>
        public CustomPropertyContainerImpl(CustomPropertiesType propertiesTableType, Guid recordId, int sequence)
        {
            this.propertiesTableType = propertiesTableType;
            this.recordOid = recordId;
            this.sequence = sequence;
        }


        /// <summary>
        /// Gets a value indicating whether this instance is new.
        /// </summary>
        /// <value><c>true</c> if this instance is new; otherwise, <c>false</c>.</value>
        public override bool IsNew
        {
            // Always false, whatever the row states in the dataset are.
            get { return false; }
        }


        /// <summary>
        /// Gets the state of the row.
        /// </summary>
        /// <value>The state of the row.</value>
        public override DataRowState RowState
        {
            get
            {
                // Reads the field rather than the lazy getter, so the properties must already be
                // loaded and a property row whose Property_OID equals recordOid must exist in the
                // table.
                return propertiesBo.PropertySet.DataTable.FindByProperty_OID(recordOid).RowState;
            }
        }



        /// <summary>
        /// Wraps an already built PropertiesBO, as CloneProperties does; recordOid stays Guid.Empty
        /// and sequence keeps its default, so OID reports Guid.Empty and nothing is loaded lazily
        /// unless Reload clears the cache.
        /// </summary>
        public CustomPropertyContainerImpl(CustomPropertiesType propertiesTableType, PropertiesBO properties)
        {
            this.propertiesTableType = propertiesTableType;
            this.propertiesBo = properties;
        }

        /// <summary>
        /// Like the constructor above, but propertiesTableType also keeps its default value.
        /// </summary>
        public CustomPropertyContainerImpl(PropertiesBO properties)
        {
            this.propertiesBo = properties;
        }

        /// <summary>
        /// Creates Property values if needed.
        /// </summary>
        public void CreatePropertyValuesIfNeeded()
        {
            // Forces a value row for every property type: GetCustomProperty creates each missing
            // one with the type's default value, and its return value is dropped here.
            IEnumerator<ICustomPropertyType> enumerator = CustomPropertyTypeEnum;

            while (enumerator.MoveNext())
            {
                GetCustomProperty(enumerator.Current);
            }
        }





        /// <summary>
        /// Gets the BO.
        /// </summary>
        /// <value>The BO.</value>
        public PropertiesBO PropertiesBo
        {
            get
            {
                // Loads only once; later calls return the cached object until Reload resets the
                // field.
                if (propertiesBo == null)
                {
                    // Loading all the custom properties, including the ones of a former version, may leave
                    // properties without a value in the given database row. Such properties are removed when the
                    // container is reinitialized, so the missing properties are created explicitly after loading.
                    PropertiesDS propertiesDS = BusinessLayer.SelratiaPersistenceManager.Instance.GetPropertiesDS(propertiesTableType, recordOid, sequence);
                    propertiesBo = new PropertiesBO(propertiesDS);
                    // Passing recordOid and sequence gives the created rows the same record and
                    // sequence as the loaded ones.
                    propertiesBo.CreateMissingProperties(this.recordOid, this.sequence);
                }
                return propertiesBo;
            }
        }

        /// <summary>
        /// Gets the Properties DS.
        /// </summary>
        /// <value>The properties DS.</value>
        public PropertiesDS PropertiesDS
        {
            // Goes through the lazy getter, so callers such as CloneProperties always see a loaded
            // dataset.
            get { return PropertiesBo.DataSet; }
        }

        /// <summary>
        /// Clones the current properties and assoicated the <paramref name="newRecordOid"/>.
        /// </summary>
        /// <param name="newRecordOid"></param>
        /// <returns></returns>
        public ICustomPropertyContainer CloneProperties(Guid newRecordOid)
        {
            // This local shadows the field: the clone is built in a separate PropertiesBO and the
            // source container is not changed.
            PropertiesBO propertiesBo = new PropertiesBO();

            // Type and enumeration rows are imported first, so the copied property rows have their
            // type definitions in the new dataset.
            foreach (PropertiesDS.PropertyTypeRow propertyTypeRow in PropertiesDS.PropertyType)
            {
                propertiesBo.DataSet.PropertyType.ImportRow(propertyTypeRow);
            }

            foreach (PropertiesDS.PropertyEnumerationRow propertyEnumerationRow in PropertiesDS.PropertyEnumeration)
            {
                propertiesBo.DataSet.PropertyEnumeration.ImportRow(propertyEnumerationRow);
            }

            foreach (PropertiesDS.PropertyRow propertyRow in PropertiesDS.Property)
            {
                // Deleted rows are not copied.
                if (propertyRow.RowState != DataRowState.Deleted)
                {
                    // Each copy gets a new sequential GUID and newRecordOid; a null
                    // Record_Sequence becomes DEFAULT_SEQUENCE and a null Value becomes an empty
                    // string. The two nullable OID columns receive Guid.Empty here because the
                    // generated add method takes a value for every column.
                    PropertiesDS.PropertyRow newPropertyRow =
                        propertiesBo.DataSet.Property.AddPropertyRow(SequentialGuidCreator.NewGuid(),
                                                                     PropertiesDS.PropertyType.
                                                                         FindByPropertyType_ID(
                                                                         propertyRow.PropertyType_ID), newRecordOid,
                                                                     propertyRow.IsRecord_SequenceNull() ? CustomPropertyConstants.DEFAULT_SEQUENCE : propertyRow.Record_Sequence, 
                                                                     propertyRow.IsValueNull() ? "" : propertyRow.Value,
                                                                     propertyRow.Enabled,
                                                                     propertyRow.IsValueNull() ? true : propertyRow.Visible,
                                                                     propertyRow.IsColorQualityOidNull() ? Guid.Empty : propertyRow.ColorQualityOid,
                                                                     propertyRow.IsJobMeasurementOidNull() ? Guid.Empty : propertyRow.JobMeasurementOid);

                    // Restores real nulls where the source had them, replacing the Guid.Empty
                    // placeholders passed above.
                    if (propertyRow.IsColorQualityOidNull())
                    {
                        newPropertyRow.SetColorQualityOidNull();
                    }

                    if (propertyRow.IsJobMeasurementOidNull())
                    {
                        newPropertyRow.SetJobMeasurementOidNull();
                    }
                }
            }

            // ReInit is called only after all rows are added, so it sees the complete dataset.
            propertiesBo.ReInit();

            // The returned container is unsaved; its values reach the database only when Save is
            // called on it.
            return new CustomPropertyContainerImpl(PropertiesTableType, propertiesBo);
        }



        /// <summary>
        /// In the database the <paramref name="newRecordOid"/> gets associated with the old properties.
        /// The Record_OID of the relevant Property-rows is changed afterwards.
        /// </summary>
        /// <param name="newRecordOid">The new record oid.</param>
        public void CopyProperties(Guid newRecordOid)
        {
            bool copiedSomething = false;
            // Loads a fresh dataset from the persistence manager instead of using the cached
            // PropertiesBo, so unsaved in-memory edits are not copied.
            Selratia.Biz.Datasets.PropertiesDS propertiesDS = BusinessLayer.SelratiaPersistenceManager.Instance.GetPropertiesDS(this.propertiesTableType, this.recordOid, sequence);

            foreach (PropertiesDS.PropertyRow prop in propertiesDS.Property)
            {
                if (prop.RowState != DataRowState.Deleted)
                {
                    copiedSomething = true;
                    // SetAdded marks the loaded row as a new row before its key, record and
                    // sequence are replaced, so the dataset treats it as an insert for
                    // newRecordOid rather than as an update of the original.
                    prop.SetAdded();
                    prop.Property_OID = SequentialGuidCreator.NewGuid();
                    prop.Record_OID = newRecordOid;
                    prop.Record_Sequence = CustomPropertyConstants.DEFAULT_SEQUENCE;
                }
            }
            // Skips the save round trip when the record has no live property rows.
            if (copiedSomething)
            {
                BusinessLayer.SelratiaPersistenceManager.Instance.Save(propertiesDS);
            }
        }

        /// <summary>
        /// Returns all Key Value pairs with the following structure: PropertyTypeId </> PropertyLabel </> PropertyValue.
        /// </summary>
        /// <param name="keyValuePairs"></param>
        /// <returns>Returns an instance of a KeyValuePair object</returns>
        public KeyValuePairs GetLabelsAndDisplayValues(KeyValuePairs keyValuePairs, bool readPrivateProperties)
        {
            // A null argument gets a new collection; otherwise results are appended to the
            // caller's collection and the same instance is returned.
            if (keyValuePairs == null)
            {
                keyValuePairs = new KeyValuePairs();
            }

            IEnumerator<ICustomPropertyType> enumerator = this.CustomPropertyTypeEnum;
            while (enumerator.MoveNext())
            {
                ICustomPropertyType customPropertyType = enumerator.Current;
                // Private types are skipped unless readPrivateProperties is true.
                if (readPrivateProperties == false && customPropertyType.Private == true)
                {
                    // skip private property
                    continue;
                }
                // GetCustomProperty creates a default value when none exists, so this read can add
                // rows to the dataset.
                ICustomPropertyValue customPropertyValue = GetCustomProperty(customPropertyType);
                string value = customPropertyValue.AsString;

                // For the three enumeration data types the stored value is replaced by the type's
                // display text; every other type keeps AsString.
                if (customPropertyType.DataType == PropertyDataType.ENUM || 
                    customPropertyType.DataType == PropertyDataType.ENUM_COLORSCT ||
                    customPropertyType.DataType == PropertyDataType.ENUM_DOUBLE)
                {
                    value = customPropertyType.GetDisplayText(customPropertyValue);
                }

                keyValuePairs.Put(customPropertyType.ID, customPropertyType.Label, value);
            }
            return keyValuePairs;
        }

        /// <summary>
        /// Returns all Key Value pairs with the following structure: PropertyTypeId </> PropertyLabel </> PropertyValue.
        /// </summary>
        /// <param name="keyValuePairs"></param>
        /// <returns>Returns an instance of a KeyValuePair object</returns>
        public KeyValuePairs GetKeyValuePairs(KeyValuePairs keyValuePairs, bool readPrivateProperties)
        {


            // Same walk as GetLabelsAndDisplayValues, except that enumeration values are put as
            // their raw stored strings rather than as display text.
            if (keyValuePairs == null)
            {
                keyValuePairs = new KeyValuePairs();
            }

            IEnumerator<ICustomPropertyType> enumerator = this.CustomPropertyTypeEnum;
            while (enumerator.MoveNext())
            {
                ICustomPropertyType customPropertyType = enumerator.Current;
                if (readPrivateProperties == false && customPropertyType.Private == true)
                {
                    // skip private property
                    continue;
                }
                ICustomPropertyValue customPropertyValue = GetCustomProperty(customPropertyType);

                keyValuePairs.Put(customPropertyType.ID, customPropertyType.Label, customPropertyValue.AsString);

            }
            return keyValuePairs;
        }

        /// <summary>
        /// Gets the type of the properties table.
        /// </summary>
        /// <value>The type of the properties table.</value>
        public CustomPropertiesType PropertiesTableType
        {
            get { return propertiesTableType; }
        }

        /// <summary>
        /// Custom property enumeration (add, remove is not supported and leads to undefined behaviour).
        /// </summary>
        /// <returns></returns>
        public IEnumerator<ICustomPropertyType> CustomPropertyTypeEnum
        {
            // Each access builds a new list through CustomPropertyTypes and enumerates that copy.
            get { return CustomPropertyTypes.GetEnumerator(); }
        }

        /// <summary>
        /// Gets an editable list of <see cref="ICustomPropertyType"/>.
        /// </summary>
        public IList<ICustomPropertyType> CustomPropertyTypes
        {
            get
            {
                // Copies the BO's type set into a new List on every access, so adding to or
                // removing from the returned list does not change PropertyTypeSet.
                var result = new List<ICustomPropertyType>();
                using (var enumerator = this.PropertiesBo.PropertyTypeSet.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        result.Add(enumerator.Current);
                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// Gets the custom property identified by type.
        /// </summary>
        /// <param name="type">The type identifying the custom property.</param>
        /// <returns>The custom property instance. If no custom property exists, one is created.</returns>
        public ICustomPropertyValue GetCustomProperty(ICustomPropertyType type)
        {

            // Looks up the value by type ID first; a value is created only when this lookup
            // returns null.
            Property customPropertyValue = this.PropertiesBo.PropertySet.InstanceWithPropertyTypeID(type.ID);
            if (customPropertyValue == null)
            {
                // The cast needs type to be a Selratia.Data.Properties.PropertyType, or an
                // InvalidCastException is thrown. The default-value row is created for recordOid
                // and sequence, and the second lookup then returns it.
                this.PropertiesBo.PropertySet.InitWithDefaultValue((Selratia.Data.Properties.PropertyType)type, recordOid, sequence); // Bug fix for Bug #49634 
                customPropertyValue = this.PropertiesBo.PropertySet.InstanceWithPropertyTypeID(type.ID);
                // Stamps the new row with OID, which returns recordOid.
                customPropertyValue.DataRow.Record_OID = this.OID;
            }
            return customPropertyValue;
        }

        public ICustomPropertyValue GetCustomProperty(string type)
        {
            bool foundType = false;

            // Checks the ID against the type list the factory returns for this table, not against
            // the loaded PropertyTypeSet.
            IEnumerator<ICustomPropertyType> anEnumerator = ColibriBusinessObjectFactory.GetCustomPropertyTypeEnumForTable(this.PropertiesTableType);
            while (anEnumerator.MoveNext())
            {
                if (anEnumerator.Current.ID == type)
                {
                    foundType = true;
                    break;
                }
            }

            // Returns null for an unknown ID. Unlike the other overload it creates no default
            // value, so a known ID without a value row can also yield null.
            return foundType ? this.PropertiesBo.PropertySet.InstanceWithPropertyTypeID(type) : null;
        }


        /// <summary>
        /// Determines if this instance has any changes.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance has changes; otherwise, <c>false</c>.
        /// </returns>
        public bool HasPropertyChanges()
        {
            // Reading PropertiesBo loads the dataset when it is not loaded yet, so calling this
            // method can reach the database.
            if (this.PropertiesBo != null && this.PropertiesBo.DataSet != null && this.PropertiesBo.DataSet.HasChanges())
            {
                // there are added Properties with no values. These should not be saved in the DB.
                foreach (PropertiesDS.PropertyRow row in this.PropertiesBo.DataSet.Property)
                {
                    // Added rows with a null or empty Value are accepted, so they count as
                    // unchanged and a later Save does not write them; this changes the dataset.
                    // Example: one modified row and one added empty row give true, but if the
                    // added empty row was the only change the result is false.
                    if ((row.RowState == DataRowState.Added) && string.IsNullOrEmpty(row.Value))
                    {
                        row.AcceptChanges();
                    }
                }
                // Asked again because the AcceptChanges calls above may have cleared every pending
                // change.
                return this.PropertiesBo.DataSet.HasChanges();
            }
            return false;
        }

        public override Guid OID
        {
            get
            {
                return this.recordOid;
            }
        }

        public void SaveProperties()
        {
            Save();
        }

        public override bool Save()
        {
            // Saves only a dataset that is already loaded and never loads one just to save it;
            // returns true in both cases.
            if(propertiesBo != null)
            {
                BusinessLayer.SelratiaPersistenceManager.Instance.Save(this.propertiesBo.DataSet);
            }
            return true;
        }

        public override void Reload()
        {
            // Only drops the cache; the next PropertiesBo access loads again, and unsaved changes
            // in the dropped dataset are lost.
            this.propertiesBo = null;
        }

        public void CreateMissingProperties()
        {
            // Uses the overload without a sequence, then stamps every value row, existing ones
            // included, with OID.
            this.PropertiesBo.CreateMissingProperties(this.OID);
            foreach (Property property in this.PropertiesBo.PropertySet.ListOfInstances)
            {
                property.DataRow.Record_OID = this.OID;
            }
        }
        #region Admin

        /// <summary>
        /// Each admin method below runs one stored procedure and then calls Reconnect; if the
        /// procedure throws, Reconnect is not reached.
        /// </summary>
        public static void DeletePropertyTypeFromDatabase(ICustomPropertyType customPropertyType)
        {
            var query = Selratia.Persistence.SqlServer.Legacy.Query.Create("usp_Delete_PropertyType");
            query.AddParameter("@PropertyType_ID", customPropertyType.ID);
            DataLayerBase.CreateDataHelper().ExecuteNonQuery(query);
            BusinessLayer.SelratiaPersistenceManager.Reconnect();
        }

        /// <summary>
        /// Schemachanges are made in the mappings after restaring A5.
        /// </summary>
        /// <param name="customPropertyType"></param>
        public static void InsertPropertyTypeIntoDatabase(ICustomPropertyType customPropertyType)
        {
            var query = Selratia.Persistence.SqlServer.Legacy.Query.Create("usp_Insert_PropertyType");
            query.AddParameter("@PropertyType_ID", customPropertyType.ID);
            query.AddParameter("@TableName", customPropertyType.TableName);
            query.AddParameter("@DataType", (int)customPropertyType.DataType);
            query.AddParameter("@MinValue", customPropertyType.MinValue);
            query.AddParameter("@MaxValue", customPropertyType.MaxValue);
            query.AddParameter("@RegEx", customPropertyType.RegEx);
            query.AddParameter("@DefaultLabel", customPropertyType.Label);
            query.AddParameter("@SortOrder", customPropertyType.PropertyTypeSortOrder);
            // Booleans are passed as 0 or 1 through Convert.ToInt32.
            query.AddParameter("@Private", Convert.ToInt32(customPropertyType.Private));
            query.AddParameter("@Mandatory", Convert.ToInt32(customPropertyType.Mandatory));
            query.AddParameter("@DefaultValue", customPropertyType.DefaultValue);
            query.AddParameter("@ParentId", customPropertyType.ParentId);
            query.AddParameter("@ContainerOid", customPropertyType.ContainerOid);
            DataLayerBase.CreateDataHelper().ExecuteNonQuery(query);
            BusinessLayer.SelratiaPersistenceManager.Reconnect();
        }



        /// <summary>
        /// Sends the same parameters as InsertPropertyTypeIntoDatabase, but to the update
        /// procedure.
        /// </summary>
        public static void UpdatePropertyTypeInDatabase(ICustomPropertyType customPropertyType)
        {
            var query = Selratia.Persistence.SqlServer.Legacy.Query.Create("usp_Update_PropertyType");
            query.AddParameter("@PropertyType_ID", customPropertyType.ID);
            query.AddParameter("@TableName", customPropertyType.TableName);
            query.AddParameter("@DataType", (int)customPropertyType.DataType);
            query.AddParameter("@MinValue", customPropertyType.MinValue);
            query.AddParameter("@MaxValue", customPropertyType.MaxValue);
            query.AddParameter("@RegEx", customPropertyType.RegEx);
            query.AddParameter("@DefaultLabel", customPropertyType.Label);
            query.AddParameter("@SortOrder", customPropertyType.PropertyTypeSortOrder);
            query.AddParameter("@Private", Convert.ToInt32(customPropertyType.Private));
            query.AddParameter("@Mandatory", Convert.ToInt32(customPropertyType.Mandatory));
            query.AddParameter("@DefaultValue", customPropertyType.DefaultValue);
            query.AddParameter("@ParentId", customPropertyType.ParentId);
            query.AddParameter("@ContainerOid", customPropertyType.ContainerOid);
            DataLayerBase.CreateDataHelper().ExecuteNonQuery(query);
            BusinessLayer.SelratiaPersistenceManager.Reconnect();
        }

        public static bool ExistsPropertyTypeInDatabase(ICustomPropertyType customPropertyType)
        {
            var query = Selratia.Persistence.SqlServer.Legacy.Query.Create("usp_Count_PropertyType");
            query.AddParameter("@PropertyType_ID", customPropertyType.ID);
            // Casts the reader result to a jagged array and parses the first cell of the first row
            // as the count; any positive count means the type exists.
            int foundProperties = int.Parse(((object[][])DataLayerBase.CreateDataHelper().ExecuteReader(query))[0][0].ToString());
            return foundProperties > 0;
        }



        /// <summary>
        /// Enumeration entries are addressed by type ID plus value in delete and count; insert and
        /// update also send the entry's own OID.
        /// </summary>
        public static void DeletePropertyEnumerationFromDatabase(Selratia.Data.Properties.PropertyEnum customPropertyEnum)
        {
            var query = Selratia.Persistence.SqlServer.Legacy.Query.Create("usp_Delete_PropertyEnumeration");
            query.AddParameter("@PropertyType_ID", customPropertyEnum.Id);
            query.AddParameter("@PropertyValue", customPropertyEnum.Value);
            DataLayerBase.CreateDataHelper().ExecuteNonQuery(query);
            BusinessLayer.SelratiaPersistenceManager.Reconnect();
        }

        public static void InsertPropertyEnumerationIntoDatabase(Selratia.Data.Properties.PropertyEnum customPropertyEnum)
        {
            var query = Selratia.Persistence.SqlServer.Legacy.Query.Create("usp_Insert_PropertyEnumeration");
            query.AddParameter("@PropertyEnumeration_OID", customPropertyEnum.Oid);
            query.AddParameter("@PropertyType_ID", customPropertyEnum.Id);
            query.AddParameter("@PropertyValue", customPropertyEnum.Value);
            query.AddParameter("@Label", customPropertyEnum.Label);
            query.AddParameter("@SortOrder", customPropertyEnum.SortOrder);
            query.AddParameter("@AllowedParentValuesRegEx", customPropertyEnum.AllowedParentValuesRegEx);
            DataLayerBase.CreateDataHelper().ExecuteNonQuery(query);
            BusinessLayer.SelratiaPersistenceManager.Reconnect();
        }

        public static void UpdatePropertyEnumerationInDatabase(Selratia.Data.Properties.PropertyEnum customPropertyEnum)
        {
            var query = Selratia.Persistence.SqlServer.Legacy.Query.Create("usp_Update_PropertyEnumeration");
            query.AddParameter("@PropertyEnumeration_OID", customPropertyEnum.Oid);
            query.AddParameter("@PropertyType_ID", customPropertyEnum.Id);
            query.AddParameter("@PropertyValue", customPropertyEnum.Value);
            query.AddParameter("@Label", customPropertyEnum.Label);
            query.AddParameter("@SortOrder", customPropertyEnum.SortOrder);
            query.AddParameter("@AllowedParentValuesRegEx", customPropertyEnum.AllowedParentValuesRegEx);
            DataLayerBase.CreateDataHelper().ExecuteNonQuery(query);
            BusinessLayer.SelratiaPersistenceManager.Reconnect();
        }

        /// <summary>
        /// Same counting pattern as ExistsPropertyTypeInDatabase, keyed by type ID and value.
        /// </summary>
        public static bool ExistsPropertyEnumerationInDatabase(Selratia.Data.Properties.PropertyEnum customPropertyEnum)
        {
            bool exists = false;

            var query = Selratia.Persistence.SqlServer.Legacy.Query.Create("usp_Count_PropertyEnumeration");
            query.AddParameter("@PropertyType_ID", customPropertyEnum.Id);
            query.AddParameter("@PropertyValue", customPropertyEnum.Value);
            int foundEnums = int.Parse(((object[][])DataLayerBase.CreateDataHelper().ExecuteReader(query))[0][0].ToString());
            if (foundEnums > 0)
            {
                exists = true;
            }

            return exists;
        }
        #endregion
    }
}
