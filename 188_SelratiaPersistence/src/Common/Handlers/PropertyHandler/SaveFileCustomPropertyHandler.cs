/*
 * Hands the value of each custom-typed property to the file custom-property service and stores
 * back whatever the service returns.
 */
using System.Collections.Generic;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Persistence.Common.Handlers.PropertyHandler
{
    public class SaveFileCustomPropertyHandler<TEntity> : GenericHandler<TEntity> 
        where TEntity : Property
    {
        readonly IFileCustomPropertyService fileCustomPropertyService;

        public SaveFileCustomPropertyHandler(IFileCustomPropertyService fileCustomPropertyService)
        {
            this.fileCustomPropertyService = fileCustomPropertyService;
        }

        protected override void DoWork(IList<TEntity> properties)
        {
            foreach (var property in properties)
            {
                ProcessProperty(property, property.PropertyType);
            }
        }

        void ProcessProperty(Property property, PropertyType propertyType)
        {
            // Properties without a type, or whose type is not the CustomProperty data type, pass
            // through untouched.
            if (propertyType is null || propertyType.DataType != Selratia.Domain.Constants.PropertyDataType.CustomProperty)
            {
                return;
            }

            // A CustomProperty type without a ContainerOid is also skipped. For example, with
            // ContainerOid 5 the value, 5 and the property's own Oid go to the service, and the
            // service's return value replaces PropertyValue.
            if (propertyType.ContainerOid.HasValue)
            {
                property.PropertyValue = fileCustomPropertyService.SaveFileCustomProperty(property.PropertyValue, propertyType.ContainerOid.Value, property.Oid);
            }
        }
    }
}
