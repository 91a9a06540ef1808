/*
 * Holds design keys as a search filter on top of FilterSet. Both AddDesignKeys overloads create
 * the set on first use. One merges a whole set and the other adds a single key, and a repeated key
 * is stored once.
 */
using Selratia.Domain.Abstractions;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.EntitySearchParameters
{
    public class ArtworkFilterSet : FilterSet
    {
        private HashSet<Guid> designKeys;

        [ModelProperty(PropertyAlias = "DeKe")]
        public HashSet<Guid> DesignKeys 
        { 
            get => designKeys; 
            set => designKeys = value; 
        }

        public void AddDesignKeys(HashSet<Guid> oids)
        {
            if (designKeys == null)
            {
                designKeys = new HashSet<Guid>();
            }
            designKeys.UnionWith(oids);
        }

        public void AddDesignKeys(Guid oid)
        {
            if (designKeys == null)
            {
                designKeys = new HashSet<Guid>();
            }
            designKeys.Add(oid);
        }
    }
}
