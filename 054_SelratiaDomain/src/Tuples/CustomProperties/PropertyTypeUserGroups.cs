/*
 * Immutable link between one property type, identified by a string id, and its user group Guids;
 * the collection is kept as passed.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Tuples.CustomProperties
{
    public class PropertyTypeUserGroups
    {
        public PropertyTypeUserGroups(string propertyTypeId, IReadOnlyCollection<Guid> userGroupOids)
        {
            this.PropertyTypeId = propertyTypeId;
            this.UserGroupOids = userGroupOids;
        }

        public string PropertyTypeId { get; }

        public IReadOnlyCollection<Guid> UserGroupOids { get; }
    }
}
