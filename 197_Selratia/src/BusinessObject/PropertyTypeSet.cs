/*
 * Wraps the PropertyType table of a PropertiesDS as a set of PropertyType objects belonging to a
 * PropertiesBO, with all its behaviour coming from BaseSet.
 */
using Selratia.Biz.Datasets;

namespace Selratia.BusinessObject
{
    #region PropertyTypeSet

    public class PropertyTypeSet : BaseSet<PropertiesDS, PropertiesDS.PropertyTypeDataTable, PropertiesDS.PropertyTypeRow,
        PropertyTypeSet, Selratia.Data.Properties.PropertyType>
    {
        #region Constructors

        private PropertyTypeSet()
            : base()
        {
        }

        /// <summary>
        /// Public, unlike the PropertySet constructor, which is internal.
        /// </summary>
        public PropertyTypeSet(PropertiesDS.PropertyTypeDataTable propertyTypeDataTable, PropertiesBO parentBO)
            : base(propertyTypeDataTable, parentBO)
        {
        }

        #endregion Constructors
    }

    #endregion PropertyTypeSet
}
