/*
 * Brand filter set with no fields of its own. Each constructor forwards either nothing, a single
 * id or an id list to FolderPkFilterSet.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Interfaces.Filter;

namespace Selratia.Domain.EntitySearchParameters
{
    public  class BrandFilterSet : FolderPkFilterSet
    {
        public BrandFilterSet()
        {
        }

        public BrandFilterSet(Guid id) : base(id)
        {
        }

        public BrandFilterSet(IEnumerable<Guid> oids) : base(oids)
        {
        }
    }
}
