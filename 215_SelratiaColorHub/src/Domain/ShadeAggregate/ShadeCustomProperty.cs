/*
 * A shade's property pair of type id and value, both fixed after construction. The implicit base
 * call leaves Id and the dates at their defaults, and ShadeId is never assigned here.
 */
using System;

namespace Selratia.ColorHub.Domain.ShadeAggregate
{
    public class ShadeCustomProperty : DomainObject
    {
        public ShadeCustomProperty( string propertyTypeId, string value)
        {
            PropertyTypeId = propertyTypeId;
            Value = value;
           
        }

        public Guid ShadeId { get;  }

        public string PropertyTypeId { get; private set; }

        public string Value { get; private set; }

        
    }
}
