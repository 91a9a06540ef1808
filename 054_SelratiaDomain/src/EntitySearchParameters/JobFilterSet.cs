/*
 * Gathers the criteria of a job search: folder types, string ids and physical sample keys,
 * nullable numeric values, flags choosing which samples color search looks at, and creation and
 * modification date windows. It inherits folder-key and user-group filtering and implements
 * ILabFilterSet. The three collections start null and are created by their own Add methods on
 * first use. The numeric, flag and date members are plain properties with no cross-checks between
 * them.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.FolderType;
using Selratia.Domain.Interfaces.Filter;
using Selratia.Framework.Architecture;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.EntitySearchParameters
{
    public class JobFilterSet : HasUserGroupFolderPkFilterSet, ILabFilterSet
    {
        /// <summary>
        /// Belongs to this class alone; only AddFolderType and the FolderTypes property touch it.
        /// </summary>
        private HashSet<FolderTypeEnum> folderTypes;
        
        private HashSet<string> ids;

        private HashSet<Guid> physicalSamplePk;

        /// <summary>
        /// Starts true while the other SearchColorBy flags start false. A new JobFilterSet
        /// therefore has SearchColorByStandardSample true and SearchColorByTargetSample,
        /// SearchColorByPredictedSample and SearchColorByPhysicalSample false.
        /// </summary>
        private bool searchColorByStandardSample = true;

        public JobFilterSet()
        {
        }

        public JobFilterSet(Guid id) : base(id)
        {

        }

        public JobFilterSet(IEnumerable<Guid> oids) : base(oids)
        {

        }

        [ModelPropertyAttribute(PropertyAlias = "FoTy")]
        public HashSet<FolderTypeEnum> FolderTypes
        {
            get => folderTypes;
            set => folderTypes = value;
        }

        [ModelPropertyAttribute(PropertyAlias = "Id")]
        public HashSet<String> Ids
        {
            get => ids;
            set => ids = value;
        }
        
        [ModelPropertyAttribute(PropertyAlias = "PhPk")]
        public HashSet<Guid> PhysicalSamplePk
        {
            get => physicalSamplePk;
            set => physicalSamplePk = value;
        }
        
        [ModelPropertyAttribute(PropertyAlias = "L")]
        public double? L { get; set; }
        [ModelPropertyAttribute(PropertyAlias = "a")]
        public double? a { get; set; }
        [ModelPropertyAttribute(PropertyAlias = "b")]
        public double? b { get; set; }

        [ModelPropertyAttribute(PropertyAlias = "dE")]
        public double? DeltaE { get; set; }

        [ModelPropertyAttribute(PropertyAlias = "Co")]
        public double? Contrast { get; set; }
        [ModelPropertyAttribute(PropertyAlias = "dC")]
        public double? DeltaContrast { get; set; }
        
        [ModelPropertyAttribute(PropertyAlias = "QuSe")]
        public bool QuickSearch { get; set; }
        [ModelPropertyAttribute(PropertyAlias = "ExRe")]
        public bool ExcludeResults { get; set; }
        [ModelPropertyAttribute(PropertyAlias = "ExSh")]
        public bool ExcludeSharedBlob { get; set; }
        [ModelPropertyAttribute(PropertyAlias = "SeSt")]
        public bool SearchColorByStandardSample
        {
            get => searchColorByStandardSample;
            set => searchColorByStandardSample = value;
        }

        [ModelPropertyAttribute(PropertyAlias = "SeTa")]
        public bool SearchColorByTargetSample { get; set; }

        [ModelPropertyAttribute(PropertyAlias = "SePr")]
        public bool SearchColorByPredictedSample { get; set; }

        [ModelPropertyAttribute(PropertyAlias = "SePh")]
        public bool SearchColorByPhysicalSample { get; set; }

        /// <summary>
        /// Each After/Before pair is stored as given, and nothing here checks that After falls
        /// before Before or that either is set.
        /// </summary>
        [ModelPropertyAttribute(PropertyAlias = "MDA")]
        public DateTime? ModificationDateAfter { get; set; }

        [ModelPropertyAttribute(PropertyAlias = "MDB")]
        public DateTime? ModificationDateBefore { get; set; }

        [ModelPropertyAttribute(PropertyAlias = "CrDaAf")]
        public DateTime? CreationDateAfter { get; set; }

        [ModelPropertyAttribute(PropertyAlias = "CrDaBe")]
        public DateTime? CreationDateBefore { get; set; }
        
        /// <summary>
        /// Runs Check.ArgumentNullCheck on the argument before its Enum is read, then defers to the
        /// FolderTypeEnum overload.
        /// </summary>
        public void AddFolderType(FolderType folderType)
        {
            Check.ArgumentNullCheck(folderType, nameof(folderType), nameof(AddFolderType));
            AddFolderType(folderType.Enum);
        }
        
        public void AddFolderType(FolderTypeEnum folderType)
        {
            if (folderTypes == null)
            {
                folderTypes = new HashSet<FolderTypeEnum>();
            }
            folderTypes.Add(folderType);
        }
        /// <summary>
        /// HashSet&lt;string&gt; uses the default ordinal, case-sensitive comparer, so AddId("A1")
        /// called twice keeps one entry while "a1" becomes a second one.
        /// </summary>
        public void AddId(string id)
        {
            if (ids == null)
            {
                ids = new HashSet<string>();
            }
            ids.Add(id);
        }
        
        /// <summary>
        /// Merges with UnionWith, so a null sequence throws ArgumentNullException after the set has
        /// been created.
        /// </summary>
        public void AddIds(IEnumerable<String> idsToAdd)
        {
            if (ids == null)
            {
                ids = new HashSet<String>();
            }
  
            ids.UnionWith(idsToAdd);   
        }

        public void AddPhysicalSamples(Guid physicalSampleOid)
        {
            if (physicalSamplePk == null)
            {
                physicalSamplePk = new();
            }
            physicalSamplePk.Add(physicalSampleOid);
        }


        /// <summary>
        /// Adds keys one at a time, and a null sequence makes the foreach throw
        /// NullReferenceException once the set exists.
        /// </summary>
        public void AddPhysicalSamples(IEnumerable<Guid> physicalSampleOids)
        {
            if (physicalSamplePk == null)
            {
                physicalSamplePk = new();
            }

            foreach (Guid oid in physicalSampleOids)
            {
                physicalSamplePk.Add(oid);
            }
        }
    }
}
