/*
 * Immutable link between one property enumeration, identified by Guid, and the Guids of its user
 * groups; the collection is kept as passed.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Tuples.CustomProperties
{
    public class PropertyEnumerationGroups
    {
        public PropertyEnumerationGroups(Guid propertyEnumerationOid, IReadOnlyCollection<Guid> userGroupOids)
        {
            this.PropertyEnumerationOid = propertyEnumerationOid;
            this.UserGroupOids = userGroupOids;
        }

        public Guid PropertyEnumerationOid { get; }

        public IReadOnlyCollection<Guid> UserGroupOids { get; }
    }
}
