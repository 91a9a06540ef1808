/*
 * Filters job settings by color quality keys only; it declares no constructor, and the Add methods
 * create the set on first use.
 */
using Selratia.Domain.Abstractions;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.EntitySearchParameters
{
    public class JobSettingsFilterSet : FilterSet
    {
        private HashSet<Guid> colorQualityOids;

        [ModelPropertyAttribute(PropertyAlias = "CQOid")]
        public HashSet<Guid> ColorQualityOids
        {
            get => colorQualityOids;
            set => colorQualityOids = value;
        }

        /// <summary>
        /// UnionWith merges without repeats, and a null argument throws ArgumentNullException after
        /// the empty set is created.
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
