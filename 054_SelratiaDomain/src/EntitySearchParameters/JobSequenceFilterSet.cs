/*
 * Filters job sequences by color quality keys, held in a set created on the first add, and by an
 * optional cap on the number of sequences.
 */
using Selratia.Domain.Abstractions;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.EntitySearchParameters
{
    public class JobSequenceFilterSet : FilterSet
    {
        private HashSet<Guid> colorQualityOids;
        /// <summary>
        /// Nullable, so it can be left unset, and nothing here checks that a value is positive.
        /// </summary>
        private Int32? maxSequences;

        public JobSequenceFilterSet()
        {
        }

        public JobSequenceFilterSet(Guid id) : base(id)
        {
        }

        public JobSequenceFilterSet(IEnumerable<Guid> oids) : base(oids)
        {
        }

        [ModelPropertyAttribute(PropertyAlias = "CQOid")]
        public HashSet<Guid> ColorQualityOids
        {
            get => colorQualityOids;
            set => colorQualityOids = value;
        }

        [ModelPropertyAttribute(PropertyAlias = "MaxSeq")]
        public Int32? MaxSequences
        {
            get => maxSequences;
            set => maxSequences = value;
        }

        /// <summary>
        /// Merges the given set in, so a key already present stays once. A null argument throws
        /// ArgumentNullException from UnionWith.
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
