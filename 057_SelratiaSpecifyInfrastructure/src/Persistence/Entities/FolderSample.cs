/*
 * Join row that links one Folder to one Sample by their keys, so a sample can sit in several
 * folders.
 */
using System;

namespace Selratia.Specify.Infrastructure.Persistence.Entities
{
    public class FolderSample
    {
        public Guid FolderSampleOid { get; set; }

        public Guid SampleOid { get; set; }

        public Guid FolderOid { get; set; }


        #region Associations

        public virtual Folder? FolderO { get; set; }

        public virtual Sample? SampleO { get; set; }
        #endregion
    }
}
