/*
 * Links a user group to a folder and carries two optional settings of that link, Type and
 * EMailNotification. The four scalar values are written through SetValuePersistent, the two
 * references through SetValue. SetFolder and SetUserGroup copy a reference and then its Oid, so
 * each key matches its reference. Cloning gives a new Oid, optionally marks the link Added and
 * clears both references; export uncoupling clears the same two references. In both cases the
 * Oids, Type and EMailNotification are kept.
 */
using System;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.FolderAggregate
{
    public class UserGroup_Folder : ModelBase, ICloneableDetailEntity
    {
        #region Fields

        private Guid colibriUserGroupOid;
        private Guid folderOid;
        private int? type;
		private bool? eMailNotification;

        private ColibriUserGroup colibriUserGroup;
        private AbstractFolder folder;

        #endregion

        #region Properties

        [ModelPropertyAttribute(PropertyAlias = "CoUsGrOi")]
        public Guid ColibriUserGroupOid {
            get { return colibriUserGroupOid; }
            set { SetValuePersistent(ref colibriUserGroupOid, value); }
        }

        [ModelPropertyAttribute(PropertyAlias = "FoOi")]
        public Guid FolderOid {
            get { return folderOid; }
            set { SetValuePersistent(ref folderOid, value); }
        }
		
        /// <summary>
        /// Nullable, so a link may carry no type at all; nothing in this class interprets the
        /// number.
        /// </summary>
        [ModelPropertyAttribute(PropertyAlias = "Ty")]
        public int? Type {
            get { return type; }
            set { SetValuePersistent(ref type, value); }
        }

		[ModelPropertyAttribute(PropertyAlias = "EMaNo")]
		public bool? EMailNotification {
			get { return eMailNotification; }
			set { SetValuePersistent(ref eMailNotification, value); }
		}

		#region Navigationproperties

        /// <summary>
        /// Gets and Sets the reference for the ColibriUserGroup.
        /// </summary>
        [ModelPropertyAttribute(PropertyAlias = "CoUsGr")]
        public virtual ColibriUserGroup ColibriUserGroup {
            // This reference is tagged ModelProperty rather than ReverseNavigationProperty, unlike
            // Folder below.
            get { return colibriUserGroup; }
            set { SetValue(ref colibriUserGroup, value); }
        }

        /// <summary>
        /// Gets and Sets the reference for the Folder.
        /// </summary>
        [ReverseNavigationProperty(PropertyAlias = "Fo")]
        public virtual AbstractFolder Folder
        {
            get { return folder; }
            set { SetValue(ref folder, value); }
        }
		#endregion

		#endregion

        #region Methods

        /// <summary>
        /// No null check: the argument must be non-null, since its Oid is read right after the
        /// reference is assigned.
        /// </summary>
        public void SetFolder(AbstractFolder newFolder)
        {
            Folder = newFolder;
            FolderOid = newFolder.Oid;
        }

        public void SetUserGroup(ColibriUserGroup newColibriUserGroup)
        {
            ColibriUserGroup = newColibriUserGroup;
            ColibriUserGroupOid = newColibriUserGroup.Oid;
        }


        #region ICloneableEntity

        /// <summary>
        /// Unlike FolderSample, both navigation references are dropped here; the keys remain, so
        /// the copy still names the same group and folder.
        /// </summary>
        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            Oid = Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
            if (setTrackingStateAdded)
                this.TrackingState = TrackingState.Added;
            Folder = null;
            this.ColibriUserGroup = null;
        }

        public void UncoupleItemsForExport()
        {
            // Clear navigation
            this.Folder = null;
            this.ColibriUserGroup = null;
        }
        # endregion
        #endregion
    }
}
