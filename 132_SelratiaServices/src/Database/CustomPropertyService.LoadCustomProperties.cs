using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Tracking;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Services.Database
{
    public partial class CustomPropertyService
    {
        /// <summary>
        /// Puts each property into the read-only custom properties of the entity whose Oid is the
        /// property's RecordOid, keyed by property type id; a later property of the same type wins.
        /// </summary>
        public List<TEntity> LoadCustomProperties<TEntity>(
            IReadOnlyCollection<TEntity> entities, IReadOnlyCollection<DomainCustomProperty> properties)
            where TEntity : IHasCustomPropertiesAsString
        {
            var propertiesByRecord = properties.Where(p => !string.IsNullOrWhiteSpace(p.PropertyTypeId)).ToLookup(p => p.RecordOid);

            foreach (var entity in entities)
            {
                foreach (var property in propertiesByRecord[entity.Oid])
                {
                    entity.CustomPropertiesAsReadOnly[property.PropertyTypeId!] = new CustomPropertyReadOnlyModel(
                        property.Type?.DisplayLabel() ?? "<?>",
                        property.DisplayValue() ?? "");
                }
            }

            return entities.ToList();
        }
    }
}
