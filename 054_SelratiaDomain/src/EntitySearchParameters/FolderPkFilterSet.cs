/*
 * Holds a lazily created set of folder keys that a search can be limited to, and passes any id or
 * ids given to its constructors on to FilterSet.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Interfaces.Persistence;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.EntitySearchParameters
{
    /// <summary>
    /// Base class to limit search over folderPk of corresponding entity
    /// </summary>
    public class FolderPkFilterSet : FilterSet, IHasFolderPk
    {
        private HashSet<Guid> folderPk;

        public FolderPkFilterSet()
        {
        }

        public FolderPkFilterSet(Guid id) : base(id)
        {
        }

        public FolderPkFilterSet(IEnumerable<Guid> oids) : base(oids)
        {
        }

        [ModelPropertyAttribute(PropertyAlias = "FoPk")]
        public HashSet<Guid> FolderPk
        {
            get => folderPk;
            set => folderPk = value;
        }

        /// <summary>
        /// Virtual, so derived filter sets can change how keys are added. Both overloads first make
        /// sure the set exists, and the HashSet drops repeats.
        /// </summary>
        public virtual void AddFolderPks(Guid folderOid)
        {
            CreateFolderPkIfNeeded();
            folderPk.Add(folderOid);
        }

        public virtual void AddFolderPks(IEnumerable<Guid> folderOids)
        {
            CreateFolderPkIfNeeded();
            folderPk.UnionWith(folderOids);
        }

        private void CreateFolderPkIfNeeded()
        {
            if (folderPk == null)
            {
                folderPk = new HashSet<Guid>();
            }
        }
    }
}
