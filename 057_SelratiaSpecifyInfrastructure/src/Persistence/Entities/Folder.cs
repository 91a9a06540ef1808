/*
 * Entity for a folder row: scalar columns, plus an optional parent link that, paired with the
 * child collection, forms a parent-child hierarchy of folders. Samples join it through
 * FolderSample rows and user groups through UserGroupFolder rows.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Specify.Infrastructure.Persistence.Entities
{
    public class Folder
    {
        /// <summary>
        /// Key that FolderSample.FolderOid and other folders' ParentFolderOid refer to.
        /// </summary>
        public Guid FolderOid { get; set; }

        public int FolderType { get; set; }

        public string Name { get; set; }

        public string Memo { get; set; }

        public DateTime CreationDate { get; set; }

        public DateTime? ModificationDate { get; set; }

        public string Id { get; set; }

        public int? Status { get; set; }

        public int? Passed { get; set; }

        public Guid? SlotOid { get; set; }

        public string SelratiaUser { get; set; }

        public int? StrategyCode { get; set; }

        public int? RecordStatus { get; set; }

        public int? MeasurePolicy { get; set; }

        public string QcmethodName { get; set; }

        public string ColorPreview { get; set; }

        /// <summary>
        /// Null for a folder without a parent. ParentFolderO is the matching object, and that
        /// parent lists this folder in InverseParentFolderO.
        /// </summary>
        public Guid? ParentFolderOid { get; set; }

        public Guid? SharedBlobOid { get; set; }

        public string Discriminator { get; set; }


        #region Associations

        public virtual Folder? ParentFolderO { get; set; }

        /// <summary>
        /// These collections start as empty lists, so items can be added to a new folder without a
        /// null check.
        /// </summary>
        public virtual ICollection<FolderSample> FolderSamples { get; set; } = new List<FolderSample>();

        public virtual ICollection<Folder> InverseParentFolderO { get; set; } = new List<Folder>();

        public virtual ICollection<UserGroupFolder> UserGroupFolders { get; set; } = new List<UserGroupFolder>();
        #endregion
    }
}
