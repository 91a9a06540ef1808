/*
 * Filters job evaluations by color quality keys. It has only the implicit parameterless
 * constructor, so keys come in through the Add methods or the property.
 */
using Selratia.Domain.Abstractions;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.EntitySearchParameters
{
    public class JobEvaluationFilterSet : FilterSet
    {
        private HashSet<Guid> colorQualityOids;

        [ModelPropertyAttribute(PropertyAlias = "CQOid")]
        public HashSet<Guid> ColorQualityOids
        {
            get => colorQualityOids;
            set => colorQualityOids = value;
        }

        public void AddColorQualityOids(HashSet<Guid> oids)
        {
            if (colorQualityOids == null)
            {
                colorQualityOids = new HashSet<Guid>();
            }

            colorQualityOids.UnionWith(oids);
        }

        /// <summary>
        /// Creates the set on the first call, and a key added twice is stored once.
        /// </summary>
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
