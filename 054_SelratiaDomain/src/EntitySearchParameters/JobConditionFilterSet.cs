/*
 * Filters job conditions by color quality keys held in a lazily created set, and passes any
 * constructor id or ids on to FilterSet.
 */
using Selratia.Domain.Abstractions;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.EntitySearchParameters
{
    public class JobConditionFilterSet : FilterSet
    {
        private HashSet<Guid> colorQualityOids;

        public JobConditionFilterSet()
        {
        }

        public JobConditionFilterSet(Guid id) : base(id)
        {
        }

        public JobConditionFilterSet(IEnumerable<Guid> oids) : base(oids)
        {
        }

        [ModelPropertyAttribute(PropertyAlias = "CQOid")]
        public HashSet<Guid> ColorQualityOids
        {
            get => colorQualityOids;
            set => colorQualityOids = value;
        }

        /// <summary>
        /// Takes a HashSet but merges with UnionWith, so keys already present stay once. A null
        /// argument throws ArgumentNullException after the set is created.
        /// </summary>
        public void AddColorQualityOids(HashSet<Guid> oids)
        {
            if (colorQualityOids == null)
            {
                colorQualityOids = new HashSet<Guid>();
            }

            colorQualityOids.UnionWith(oids);
        }

        public void AddColorQualityOid(Guid oid)
        {
            if (colorQualityOids == null)
            {
                colorQualityOids = new HashSet<Guid>();
            }

            colorQualityOids.Add(oid);
        }
    }
}
