/*
 * Holds the custom properties of one record as a PropertiesDS dataset (property types, enumeration
 * entries and property instances) and wraps its tables in a PropertyTypeSet and a PropertySet,
 * which Init rebuilds together. An instance is built from a loaded dataset, whose labels are then
 * translated into the user's language, from compressed XML, or from a complete dataset filtered
 * down to one record. Static helpers load through CustomPropertiesDO and copy properties between
 * records. Values go in and out as string dictionaries keyed by property type ID, where a leading
 * "-" marks a disabled property.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Security.Claims;
using System.Security.Principal;
using Selratia.Biz.Datasets;
using Selratia.Computation;
using Selratia.DataLayer;
using Selratia.Data.Properties;
using Selratia.Domain;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.AppState;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.SequentialGuids;
using Selratia.Services.Compressors;


namespace Selratia.BusinessObject
{
    #region PropertiesBO

    public class PropertiesBO : BaseBO<PropertiesDS>
    {
        public static string XmlTagStartProperties = "<PropertiesDS";

        /// <summary>
        /// Init replaces both wrappers together, so references taken from PropertySet or
        /// PropertyTypeSet before a ReInit still point at the old objects.
        /// </summary>
        protected PropertySet propertySet;
        protected PropertyTypeSet propertyTypeSet;

        public delegate void BusinessObjectChangedEventHandler(object sender);

        /// <summary>
        /// Raised only through FireBusinessObjectChanged, and handlers receive the sender passed
        /// there rather than necessarily this object.
        /// </summary>
        public event BusinessObjectChangedEventHandler BusinessObjectChanged;

        #region Constructors

        public PropertiesBO()
            : base()
        {
        }

        public PropertiesBO(PropertiesDS propertiesDs)
            : base(propertiesDs)
        {
            // ApplyTranslation walks propertyTypeSet, so that set must already exist when this
            // runs; it also accepts all changes, so translated labels do not count as edits.
            ApplyTranslation();
        }

        public PropertiesBO(String compressedXml)
        {
            // The schema is inferred from the XML itself, and AcceptChanges leaves every loaded
            // row Unchanged; this constructor calls neither Init nor ApplyTranslation.
            StreamCompressor.DeCompress(this.DataSet, XmlReadMode.InferSchema, compressedXml);
            this.DataSet.AcceptChanges();
        }

        public PropertiesBO(PropertiesDS completeSet, Guid recordOid )
        {
            // Type and enumeration tables are copied whole, but only those Property rows whose
            // Record_OID equals recordOid are taken over.
            this.DataSet.Clear();
            // Merge in Property Types
            DataTable propTypes = completeSet.PropertyType;
            this.DataSet.Merge(propTypes);
            // Merge in Property Enums
            DataTable propEnums = completeSet.PropertyEnumeration;
            this.DataSet.Merge(propEnums);
            // Merge only the Property Instacnes that are relevant to this object
            DataTable properties = completeSet.Property; 
            Int32 propertiesCount = properties.Rows.Count; 
            List<DataRow> propertiesOfRecord = new List<DataRow>();
            for( Int32 i= 0 ; i < propertiesCount; i++ ) 
            {
                DataRow dr = properties.Rows[i];
                // The cast throws InvalidCastException for a row whose Record_OID is DBNull.
                if( (Guid)dr["Record_OID"] == recordOid )
                {
                    DataRow drInstanceOfRelevantRecord = dr;
                    propertiesOfRecord.Add( drInstanceOfRelevantRecord );
                }
            }
            // With no matching rows nothing is merged, and the record's instances then come only
            // from CreateMissingProperties below.
            if (propertiesOfRecord.Count > 0)
            {
                this.DataSet.Merge(propertiesOfRecord.ToArray());
                this.DataSet.AcceptChanges();
            }
            // This runs against the PropertyTypeSet present before Init; Init then rebuilds both
            // sets over the merged tables.
            CreateMissingProperties(recordOid);
            
            this.Init();
        }

        #endregion Constructors


        #region Active Record Symbiosis

        /// <summary>
        /// This call is safer against confusion than IsToBeShown, because the caller needs a little
        /// bit more knowledge about the table structure, namely it's name and its Guid
        /// which determines thus these are required parameters!
        /// </summary>
        public Boolean IsThisIdentity( String tableName, Guid recordOid )
        {
            return IsThisIdentity(tableName, recordOid, CustomPropertyConstants.DEFAULT_SEQUENCE);
        }

        public Boolean IsThisIdentity(String tableName, Guid recordOid, Int32 recordSequence)
        {
            Boolean isThis = false;
            // Only the first RetrieveCriteria row is compared, and with no criteria row the answer
            // is false; this happens, for example, with the record-filtering constructor, which
            // does not copy RetrieveCriteria.
            if (this.DataSet.RetrieveCriteria.Count > 0)
            {
                PropertiesDS.RetrieveCriteriaRow retArguments = this.DataSet.RetrieveCriteria[0];
                isThis = (retArguments.TableName == tableName
                    && retArguments.Record_OID == recordOid
                    && retArguments.Record_Sequence == recordSequence);
            }
            return isThis;
        }

        #endregion Active Record Symbiosis
        
        #region I18N

        private void ApplyTranslation()
        {
            Translation translation = Translation.Instance;
            ClaimsPrincipal principal = ObjectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal;
            // Falls back to an empty language code when the principal yields no culture.
            String twoLetterISOLanguage = principal.TryGetCultureOrDefault()?.TwoLetterISOLanguageName ?? "";

            foreach (PropertiesDS.PropertyTypeRow ptr in dataSet.PropertyType)
                ptr.DefaultLabel = translation.Translate(ptr.PropertyType_ID, ptr.DefaultLabel,
                                                         twoLetterISOLanguage);
            // Enumeration labels are translated under a key made of the type ID and the stored
            // value joined by ";". For example, type "Size" with value "2" gives the key "Size;2".
            foreach (PropertiesDS.PropertyEnumerationRow per in dataSet.PropertyEnumeration)
                per.Label = translation.Translate(
                    new StringBuilder(per.PropertyType_ID).Append(";").Append(per.PropertyValue).ToString(),
                    per.GetLabel(), twoLetterISOLanguage);

            // Hack to invoke the Label2DataValue() method once during construction. It's called
            // internally then (only if not yet called).
            foreach (Selratia.Data.Properties.PropertyType pType in this.propertyTypeSet)
                if (pType.DataRow.DataType == (int)PropertyDataType.ENUM ||
                    pType.DataRow.DataType == (int)PropertyDataType.ENUM_MULTI)
                    pType.InitEnums(dataSet);

            // Commits the translated labels so they are not reported as pending changes.
            this.dataSet.AcceptChanges();
        }

        #endregion I18N

        protected override void Init()
        {
            // Both wrappers are built from the tables currently in dataSet, types first and then
            // instances.
            propertyTypeSet = new PropertyTypeSet(dataSet.PropertyType, this);
            propertySet = new PropertySet(dataSet.Property, this);
        }

        /// <summary>
        /// Rebuilds both sets from the current tables, so rows merged or added since the last Init
        /// become visible through them.
        /// </summary>
        public void ReInit()
        {
            Init();
        }

        #region Static Load Methods

        public static PropertiesBO LoadPropertiesFromDatabase(String tableName, Guid recordOid)
        {
            return LoadPropertiesFromDatabase(tableName, recordOid, CustomPropertyConstants.DEFAULT_SEQUENCE);
        }

        public static PropertiesBO LoadPropertiesFromDatabase(String tableName, Guid recordOid, Int32 recordSequence)
        {
            PropertiesDS propertiesDs = new PropertiesDS();
            // A single criteria row with ID 0 tells GetProperty which record to fetch;
            // IsThisIdentity later compares against this same row.
            propertiesDs.RetrieveCriteria.AddRetrieveCriteriaRow(0, tableName, recordOid, recordSequence);

            using (CustomPropertiesDO customPropertiesDO = new CustomPropertiesDO())
            {
                customPropertiesDO.GetProperty(propertiesDs);
            }

            // The constructor translates labels, and the extra AcceptChanges marks the whole
            // loaded state as unchanged.
            PropertiesBO propertiesBO = new PropertiesBO(propertiesDs);
            propertiesBO.DataSet.AcceptChanges();

            return propertiesBO;
        }

        #endregion Static Load Methods

        public void UpdateVisibility(String hiddenPropsList, String visibleMandatoryPropsList)
        {
            // Both lists hold property type IDs separated by "|". A trailing "|" is ensured so
            // each ID can be matched as "ID|". Appending to a null hiddenPropsList yields "|",
            // meaning nothing is hidden, and a list already ending in "|" gets a second one, which
            // still matches.
            if (visibleMandatoryPropsList == null)
                visibleMandatoryPropsList = "";
            else if (!visibleMandatoryPropsList.EndsWith("|"))
                visibleMandatoryPropsList += "|";
            hiddenPropsList += "|";

            foreach (Property customProperty in this.PropertySet)
            {
                String propTypeID = customProperty.PropertyType.DataRow.PropertyType_ID;
                // A mandatory property is visible only when it is listed in
                // visibleMandatoryPropsList; any other property is visible unless it is listed as
                // hidden. For example, the hidden list "A|B" becomes "A|B|", so type B is hidden
                // and type C stays visible.
                if (customProperty.PropertyType.Mandatory)
                    customProperty.DataRow.Visible = visibleMandatoryPropsList.Contains(propTypeID + "|");
                else
                    customProperty.DataRow.Visible = !hiddenPropsList.Contains(propTypeID + "|");
            }
        }

        public static void CopyCustomProperties(String tableName, Guid fromGuid, Guid toGuid)
        {
            CopyCustomProperties(tableName, fromGuid, CustomPropertyConstants.DEFAULT_SEQUENCE, toGuid, 
                CustomPropertyConstants.DEFAULT_SEQUENCE);
        }

        public static void CopyCustomProperties(String tableName, Guid fromGuid, Int32 fromSequence, 
            Guid toGuid, Int32 toSequence)
        {
            PropertiesBO propBO = LoadPropertiesFromDatabase(tableName, fromGuid, fromSequence);
            // Missing instances are created first so that they are copied to the target as well.
            propBO.CreateMissingProperties(toGuid, toSequence);
            // When the source has no property rows, nothing is saved.
            if (propBO.DataSet.Property.Count > 0)
            {
                foreach (PropertiesDS.PropertyRow dr in propBO.DataSet.Property)
                {
                    // Each row gets a fresh OID and is moved to the target record and sequence.
                    dr.Property_OID = SequentialGuidCreator.NewGuid();
                    dr.Record_OID = toGuid;
                    dr.Record_Sequence = toSequence;
                    // AcceptChanges must come first because DataRow.SetAdded only works on an
                    // Unchanged row; after it, every row is marked Added, so SaveProperty receives
                    // all of them as new rows.
                    dr.AcceptChanges();
                    dr.SetAdded();
                }
                using (CustomPropertiesDO customPropertiesDO = new CustomPropertiesDO())
                {
                    customPropertiesDO.SaveProperty(propBO.DataSet);
                }
            }
        }

        #region Properties

        public PropertySet PropertySet
        {
            get
            {
                return propertySet;
            }
        }

        public PropertyTypeSet PropertyTypeSet
        {
            get
            {
                return propertyTypeSet;
            }
        }

        #endregion Properties


        /// <summary>
        /// Initializes all properties with their respective default values.
        /// </summary>
        /// <param name="recordOid"></param>
        public void InitWithDefaultValues(Guid recordOid)
        {
            InitWithDefaultValues(recordOid, CustomPropertyConstants.DEFAULT_SEQUENCE);
        }

        public void InitWithDefaultValues(Guid recordOid, Int32 recordSequence)
        {
            // Adds a default-valued instance for every type without checking for an existing one,
            // unlike CreateMissingProperties.
            foreach( PropertyType propType in this.PropertyTypeSet )
            {
                this.PropertySet.InitWithDefaultValue( propType, recordOid, recordSequence );
            }
        }


        /// <summary>
        /// Gets all values for the property types.
        /// </summary>
        /// <param name="valueContainer">The value container to store the values in</param>
        public void GetValues(IDictionary<String, String> valueContainer)
        {
            foreach (Property cp in this.PropertySet)
            {
                // A disabled property is written with a leading "-", which SetValues strips again;
                // a disabled value "5" becomes "-5". An existing key in the container is
                // overwritten.
                if (cp.Enabled)
                    valueContainer[cp.PropertyType.ID] = cp.Value;
                else
                    valueContainer[cp.PropertyType.ID] = "-" + cp.Value;
            }
        }


        /// <summary>
        /// Sets values of the property types.
        /// Any appropriate new properties not in the database are created and added automatically.
        /// </summary>
        /// <param name="values">Dictionary PropertyTypeID -> value</param>
        public void SetValues(IDictionary<String, String> values)
        {
            foreach (PropertyType propType in PropertyTypeSet)
            {
                String propTypeID = propType.DataRow.PropertyType_ID;
                // TryGetValue leaves propValue null when the ID is absent, which is treated below
                // the same way as a null value.
                values.TryGetValue(propTypeID, out String propValue);

                Property prop = PropertySet.InstanceWithPropertyTypeID(propTypeID);

                if (prop == null)
                {
                    prop = new Property(PropertySet);
                    prop.DataRow.PropertyType_ID = propTypeID;
                }

                // Every instance is reassigned to an empty record OID and the default sequence,
                // whatever record it belonged to before.
                prop.DataRow.Record_OID = Guid.Empty;
                prop.DataRow.Record_Sequence = CustomPropertyConstants.DEFAULT_SEQUENCE;

                prop.DataRow.Visible = true;
                // When no value is given, the property gets the type's default or an empty string
                // and is disabled.
                if (propValue == null)
                {
                    if (!propType.DataRow.IsDefaultValueNull())
                        prop.DataRow.Value = propType.DataRow.DefaultValue;
                    else
                        prop.DataRow.Value = "";

                    prop.DataRow.Enabled = false;
                }
                else
                {
                    Boolean enabled = true;
                    // A leading "-" marks a disabled value: "-5" is stored as "5" with Enabled set
                    // to false.
                    if (propValue.StartsWith("-"))
                    {
                        enabled = false;
                        propValue = propValue.Substring(1);
                    }
                    prop.DataRow.Value = propValue;
                    prop.DataRow.Enabled = enabled;
                }

                // Newly created instances get a key here, while existing ones keep theirs.
                if (prop.PrimaryKey.Equals(Guid.Empty))
                {
                    prop.PrimaryKey = SequentialGuidCreator.NewGuid();
                }
            }
        }


        /// <summary>
        /// Replaces the values within the DataSet that are stored in the database as OIDs
        /// of the enumeration index.
        /// This method replaces the stored values field (not the DataSet default values f.x.).
        /// </summary>
        /// 
        public void ReplaceEnumValuesWithLabels()
        {
            // Overwrites Value with the display text, so afterwards the row no longer holds the
            // stored enumeration value.
            foreach (Property cp in PropertySet)
                if (cp.PropertyType.DataType == PropertyDataType.ENUM ||
                    cp.PropertyType.DataType == PropertyDataType.ENUM_MULTI)
                    cp.DataRow.Value = cp.PropertyType.GetDisplayText(cp.Value);
        }


        public void CreateMissingProperties(Guid recordOid)
        {
            CreateMissingProperties(recordOid, CustomPropertyConstants.DEFAULT_SEQUENCE);
        }

        public void CreateMissingProperties(Guid recordOid, Int32 recordSequence)
        {
            foreach( PropertyType propType in this.PropertyTypeSet )
            {
                // Looks up by the type's PrimaryKey rendered as a string; only types with no
                // matching instance get a default one.
                String propTypeId = propType.PrimaryKey.ToString();
                if (this.PropertySet.InstanceWithPropertyTypeID(propTypeId) == null)
                    this.PropertySet.InitWithDefaultValue(propType, recordOid, recordSequence);    
            }
        }



        public void FireBusinessObjectChanged(Object sender)
        {
            // When there are no subscribers, nothing happens.
            if (BusinessObjectChanged != null)
                BusinessObjectChanged(sender);
        }



        public String GetCompressedXML()
        {
            // The string-taking constructor reads such compressed XML back through
            // StreamCompressor.DeCompress.
            return StreamCompressor.Compress(this.DataSet);
        }

        /// <summary>
        /// The properties as plain XML (without schema), as the exports write them.
        /// </summary>
        public String GetXml()
        {
            return this.DataSet.GetXml();
        }
    }

    #endregion PropertiesBO
}
