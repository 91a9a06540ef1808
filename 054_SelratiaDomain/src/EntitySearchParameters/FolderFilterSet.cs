/*
 * Builds a folder search filter on top of the folder-key and user-group filters it inherits,
 * adding a set of folder types, a depth and two plain settings. Every AddFolderTypes overload
 * funnels into the one taking FolderTypeEnum values. That overload creates the set on first use
 * and merges into it, so a type added twice is stored once.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.FolderType;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Domain.EntitySearchParameters
{
    public class FolderFilterSet : HasUserGroupFolderPkFilterSet
    {
        private HashSet<FolderTypeEnum> folderTypes;

        public FolderFilterSet() { }

        public FolderFilterSet(Guid id) : base(id) { }

        public FolderFilterSet(IEnumerable<Guid> oids) : base(oids) { }

        [ModelPropertyAttribute(PropertyAlias = "FoTy")]
        public HashSet<FolderTypeEnum> FolderTypes
        {
            get => folderTypes;
            set => folderTypes = value;
        }

        [ModelPropertyAttribute(PropertyAlias = "De")]
        public int Depth { get; set; }

        public Guid SelectedOid { get; set; }

        public bool IncludeOnlyTopLevelFolders { get; set; }

        /// <summary>
        /// A null sequence makes UnionWith throw ArgumentNullException, after the empty set has
        /// already been created.
        /// </summary>
        public void AddFolderTypes(IEnumerable<FolderTypeEnum> newFolderTypeEnums)
        {
            if (folderTypes == null)
            {
                folderTypes = new HashSet<FolderTypeEnum>();
            }
            folderTypes.UnionWith(newFolderTypeEnums);
        }

        public void AddFolderTypes(IEnumerable<FolderType> newFolderTypes)
        {
            // Select is deferred, so each FolderType's Enum is read while UnionWith enumerates,
            // and a null element throws at that point.
            AddFolderTypes(newFolderTypes.Select(i => i.Enum));
        }

        public void AddFolderTypes(FolderTypeEnum newFolderTypeEnum)
        {
            AddFolderTypes(new[] {newFolderTypeEnum});
        }

        public void AddFolderTypes(FolderType newFolderType)
        {
            AddFolderTypes(new[] {newFolderType.Enum});
        }
    }
}
