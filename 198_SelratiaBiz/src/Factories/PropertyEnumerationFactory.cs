/*
 * Builds PropertyEnumeration entities from the shared base, each with a new Oid and the Added
 * state. It then copies the type id, value, label, sort order and allowed-parent regex onto the
 * entity without checking any of them.
 */
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class PropertyEnumerationFactory : EntityFactoryBase<PropertyEnumeration>, IPropertyEnumerationFactory
    {
        #region IFactory

        public PropertyEnumeration Create(string propertyTypeId, string propertyValue, string label, int? sortOrder, string allowedParentValuesRegEx)
        {
            PropertyEnumeration propertyEnumeration = Create();
            propertyEnumeration.PropertyTypeId = propertyTypeId;
            propertyEnumeration.PropertyValue = propertyValue;
            propertyEnumeration.Label = label;
            // A null sortOrder stays null here, unlike property types, which fall back to 0.
            propertyEnumeration.SortOrder = sortOrder;
            propertyEnumeration.AllowedParentValuesRegEx = allowedParentValuesRegEx;

            return propertyEnumeration;
        }

        #endregion
    }
}
