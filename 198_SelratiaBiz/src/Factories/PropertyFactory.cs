/*
 * Builds Property entities, the stored values of custom properties, in one of three ways: from raw
 * ids, from a PropertyType, or by copying an existing property or read-write model. Every path
 * starts from a base-created entity with a new Oid and the Added state. It then goes through the
 * private Set helper, which writes type id, value and check flag and sets record link, sequence
 * and the colour-quality and job-measurement references to the given values or their defaults.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;
using Selratia.Produce.Cq.Integration.Mappers;

namespace Selratia.Biz.Factories
{
    public class PropertyFactory : EntityFactoryBase<Property>, IPropertyFactory
    {
        #region IFactories

        public Property Create(string propertyTypeId, string propertyValue, bool isChecked)
        {
            // Whitespace-only type ids are rejected, but an empty value string passes, because
            // only a null value is refused.
            if (string.IsNullOrWhiteSpace(propertyTypeId))
            {
                throw new ArgumentException("No type given!", nameof(propertyTypeId));
            }
            if (propertyValue == null)
            {
                throw new ArgumentException("No value given!", nameof(propertyValue));
            }

            var p = Create();
            Set(p, propertyTypeId, propertyValue, isChecked);
            return p;
        }

        public Property Create(PropertyType propertyType, string propertyValue, bool isChecked, Guid recordOid, int? recordSequence = default)
        {
            Check.ArgumentNullCheck(propertyType, nameof(propertyType), nameof(Create));
            Check.ArgumentNullCheck(propertyValue, nameof(propertyValue), nameof(Create));

            var p = Create();

            // The navigation property is set here as well as PropertyTypeId, which Set then writes
            // from the same type.
            p.SetPropertyType(propertyType);

            // An empty value, not only a null one, falls back to the type's default. For example,
            // "" with DefaultValue "5" stores "5".
            var value = string.IsNullOrEmpty(propertyValue) ? propertyType.DefaultValue : propertyValue;
            Set(p, propertyType.PropertyTypeId, value, isChecked, recordOid, recordSequence);
            return p;
        }

        public Property Clone(IReadOnlyPropertyValuesCommon property)
        {
            var p = Create();
            // Clones copy only the type id and value. IsChecked is cleared, and the record link,
            // sequence and other references take Set's defaults.
            Set(p, property.GetPropertyTypeId(), property.GetPropertyValue(), false);
            // Only an actual Property carries a PropertyType object to share; any other
            // implementation leaves PropertyType unset.
            if (property is Property property2)
            {
                p.PropertyType = property2.PropertyType;
            }
            return p;
        }

        public Property Clone(CustomPropertyReadWriteModel property)
        {
            var p = Create();
            Set(p, property.Type.PropertyTypeId, property.PropertyValue, false);
            // The PropertyType comes from mapping the model's type with SampleMapper rather than
            // from an existing entity.
            p.PropertyType = SampleMapper.ToPropertyType(property.Type);
            return p;
        }

        public Property CreateProperty()
        {
            return Create();
        }

        #endregion

        private static void Set(Property p, string propertyTypeId, string propertyValue, bool isChecked,
                                Guid recordOid = default, int? recordSequence = default,
                                Guid? colorQualityOid = default, Guid? jobMeasurementOid = default)
        {
            p.PropertyTypeId = propertyTypeId;
            p.PropertyValue = propertyValue;
            p.IsChecked = isChecked;
            p.RecordOid = recordOid;
            // A missing sequence becomes CustomPropertyConstants.DEFAULT_SEQUENCE rather than
            // staying null.
            p.RecordSequence = recordSequence != null ? (int)recordSequence : CustomPropertyConstants.DEFAULT_SEQUENCE;
            p.ColorQualityOid = colorQualityOid;
            p.JobMeasurementOid = jobMeasurementOid;
        }
    }
}
