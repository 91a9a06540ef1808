/*
 * Base for the color-quality collection contexts, adding a helper that turns a configured
 * attribute type oid into an attribute on this context.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants.Attributes;
using Selratia.Framework.DependencyInjection;
// ReSharper disable VirtualMemberCallInConstructor

namespace Selratia.Domain.Attributes.AttributeContextImplementation
{
    public abstract class ColorQualityCollectionAttributeContext : CollectionAttributeContext
    {
        [DoNotSerializeToUi]
        protected ColorQualityCollectionAttributeContext(IObjectFactory factory)
            : base(factory)
        {
        }

        protected void CreateAttributeIfExists(Guid attributeTypeOid)
        {
            // Guid.Empty stands for no configured attribute and is skipped without error.
            if (attributeTypeOid == Guid.Empty)
            {
                return;
            }
            // The oid is looked up, and the implementation type it names is fetched or created on
            // this context.
            AttributeType attributeType = AttributeType.GetAttributeType(attributeTypeOid);
            this.GetOrCreateAttribute(attributeType.AttributeImplementationType);
        }
    }
}
