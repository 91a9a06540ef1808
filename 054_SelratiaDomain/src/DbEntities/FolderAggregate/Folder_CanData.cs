/*
 * Links a folder to a can data record through both Oids and their navigation references. SetFolder
 * and SetCanData throw ArgumentException on null and keep each Oid equal to its reference's Oid.
 * Cloning replaces only the link's own Oid and optionally marks it Added, and export uncoupling
 * does nothing. Both references therefore survive either step, unlike the other link types here,
 * which clear their navigation.
 */
using System;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.FolderAggregate
{
	public class Folder_CanData : ModelBase, ICloneableDetailEntity
	{
		#region Fields

		private Guid folderOid;
		private Guid canDataOid;

		private CanData canData;
		private Folder folder;
		#endregion
		#region Properties
		[ModelPropertyAttribute(PropertyAlias = "FoOi")]
		public Guid FolderOid {
			get { return folderOid; }
			set { SetValuePersistent(ref folderOid, value); }
		}
		[ModelPropertyAttribute(PropertyAlias = "CaDaOi")]
		public Guid CanDataOid {
			get { return canDataOid; }
			set { SetValuePersistent(ref canDataOid, value); }
		}
		#region Navigationproperties
		/// <summary>
		/// Gets and Sets the reference for the can.
		/// </summary>
		[ReverseNavigationProperty(PropertyAlias = "CaDa")]
		public virtual CanData CanData {
			get { return canData; }
			set { SetValue(ref canData, value); }
		}

		/// <summary>
		/// Gets and Sets the reference for the Folder.
		/// </summary>
		[ReverseNavigationProperty(PropertyAlias = "Fo")]
		public virtual Folder Folder
		{
			get { return folder; }
			set { SetValue(ref folder, value); }
		}
		#endregion
		#endregion

		#region Methods
		/// <summary>
		/// Assigns the reference before the key; a null argument throws before either one changes.
		/// </summary>
		public void SetFolder(Folder newFolder)
		{
			if (newFolder == null) {
				throw new ArgumentException("folder == null");
			}
			Folder = newFolder;
            FolderOid = newFolder.Oid;
		}

		public void SetCanData(CanData newCanData)
		{
			if(newCanData == null) {
				throw new ArgumentException("newCanData == null");
			}
			
			CanData = newCanData;			
			CanDataOid = newCanData.Oid;
		}
		#region ICloneableEntity
		/// <summary>
		/// Leaves FolderOid and CanDataOid unchanged, so the copy still points at the same folder
		/// and can data.
		/// </summary>
		public void CreateNewGuids(bool setTrackingStateAdded)
		{
			Oid = Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
			if (setTrackingStateAdded)
				this.TrackingState = TrackingState.Added;
		}
        /// <summary>
        /// Empty, so no navigation reference is cleared for export.
        /// </summary>
        public void UncoupleItemsForExport()
		{
		}
		# endregion
		#endregion
	}
}
