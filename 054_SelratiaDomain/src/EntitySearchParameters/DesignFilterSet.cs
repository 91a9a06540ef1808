/*
 * Filter criteria for designs, made of two optional Guid sets for brand keys and standard keys.
 * Each set starts null and is created by its Add method on first use, so null means the criterion
 * was not given. A duplicate Guid is ignored by the set.
 */
using Selratia.Domain.Abstractions;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.EntitySearchParameters
{
    public class DesignFilterSet : FilterSet
    {
        [ModelProperty(PropertyAlias = "BrKe")]
        public HashSet<Guid> BrandKeys
        {
            get { return this.brandKeys; }
            set { this.brandKeys = value; }
        }
        [ModelProperty(PropertyAlias = "SaKe")]
        public HashSet<Guid> StandardKeys
        {
            get { return this.standardKeys; }
            set { this.standardKeys = value; }
        }

        /// <summary>
        /// Creating the set on demand lets callers add keys without assigning the property first.
        /// </summary>
        public void AddBrandKeys(Guid oid)
        {
            if (this.brandKeys == null) { this.brandKeys = new HashSet<Guid>(); }

            this.brandKeys.Add(oid);
        }

        public void AddStandardKeys(Guid oid)
        {
            if (this.standardKeys == null) { this.standardKeys = new HashSet<Guid>(); }

            this.standardKeys.Add(oid);
        }

        /// <summary>
        /// Backing fields for BrandKeys and StandardKeys; the properties read and replace these
        /// fields directly, with no copying.
        /// </summary>
        private HashSet<Guid> brandKeys;
        private HashSet<Guid> standardKeys;
    }
}
