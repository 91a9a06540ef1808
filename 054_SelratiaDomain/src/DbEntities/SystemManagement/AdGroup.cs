/*
 * Persists a directory group name and exposes it through the read-only IReadonlyAdGroup accessors.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using System;

namespace Selratia.Domain.DbEntities.SystemManagement
{
    public class AdGroup : ModelBase, IReadonlyAdGroup
    {
        private string name;

        [ModelProperty(PropertyAlias = "Na")]
        public string Name
        {
            get { return name; }
            set { SetValuePersistent(ref name, value, nameof(Name)); }
        }

        /// <summary>
        /// Both accessors simply return the inherited Oid and the Name property.
        /// </summary>
        public Guid GetAdGroupOid() => Oid;
        public string GetAdGroupName() => Name;
    }
}
