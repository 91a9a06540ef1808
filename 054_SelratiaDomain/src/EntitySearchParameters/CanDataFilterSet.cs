/*
 * Extends FolderPkFilterSet with colorant set keys, and its constructors pass an optional id or id
 * list to the base. The single-key AddColorantSetKeys overload wraps its key in an array and
 * forwards to the list overload. That overload creates the set on first use and merges through
 * UnionWith.
 */
using Selratia.Domain.Abstractions;
using System;
using System.Collections.Generic;
using Selratia.Domain.Interfaces.Filter;

namespace Selratia.Domain.EntitySearchParameters
{
    public  class CanDataFilterSet : FolderPkFilterSet
    {
        private HashSet<Guid> colorantSetKeys;

        public CanDataFilterSet()
        {
        }

        public CanDataFilterSet(Guid id) : base(id)
        {
        }

        public CanDataFilterSet(IEnumerable<Guid> oids) : base(oids)
        {
        }

        [ModelProperty(PropertyAlias = "CoSeKe")]
        public HashSet<Guid> ColorantSetKeys
        {
            get => colorantSetKeys;
            set => colorantSetKeys = value;
        }

        public void AddColorantSetKeys(Guid colorantSetKey)
        {
            AddColorantSetKeys(new[] {colorantSetKey});
        }

        public void AddColorantSetKeys(IList<Guid> colorantSetKey)
        {
            if (colorantSetKeys == null)
            {
                colorantSetKeys = new HashSet<Guid>();
            }

            colorantSetKeys.UnionWith(colorantSetKey);
        }
    }
}
