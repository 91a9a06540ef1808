/*
 * Wraps the Property table of a PropertiesDS as a list of Property objects belonging to a
 * PropertiesBO, adding lookup by property type ID, in-memory sorting, and creation of
 * default-valued instances for a record.
 */
using System;
using Selratia.Biz.Datasets;
using Selratia.Data.Properties;

namespace Selratia.BusinessObject
{
    #region PropertySet

    public class PropertySet : BaseSet<PropertiesDS, PropertiesDS.PropertyDataTable, PropertiesDS.PropertyRow,
        PropertySet, Property>
    {
        #region Constructors

        private PropertySet()
            : base()
        {
        }

        internal PropertySet(PropertiesDS.PropertyDataTable propertyDataTable, PropertiesBO parentBO)
            : base(propertyDataTable, parentBO)
        {
        }

        #endregion Constructors

        public void sort()
        {
            // Reorders only the in-memory list using Property.SortOrderComparer; the table rows
            // are left untouched.
            listOfInstances.Sort(new Property.SortOrderComparer());
        }

        public Property InstanceWithPropertyTypeID(String typeID)
        {
            // A linear search that returns the first instance with the given type ID, or null when
            // there is none.
            foreach (Property existingCustomProperty in listOfInstances)
                if (existingCustomProperty.DataRow.PropertyType_ID.Equals(typeID))
                    return existingCustomProperty;
            return null;
        }

        public void InitWithDefaultValue(Selratia.Data.Properties.PropertyType propType, Guid recordOID,
            Int32 recordSequence)
        {
            Property newProperty = new Property(propType, this);
            PropertiesDS.PropertyRow newPropertyRow = newProperty.DataRow;
            newPropertyRow.Visible = true;
            // The value falls back from the type's DefaultValue to its MinValue and then to an
            // empty string, and the new instance is always visible and enabled.
            if (!propType.DataRow.IsDefaultValueNull())
                newPropertyRow.Value = propType.DataRow.DefaultValue;
            else if (!propType.DataRow.IsMinValueNull())
                newPropertyRow.Value = propType.DataRow.MinValue;
            else
                newPropertyRow.Value = "";
            newPropertyRow.Enabled = true;
            newPropertyRow.Record_OID = recordOID;
            newPropertyRow.Record_Sequence = recordSequence;
        }
    }

    #endregion PropertySet
}
