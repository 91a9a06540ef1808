/*
 * Wraps one folder out of a flat folder list, together with its detail content, so the pair can be
 * pasted, cloned or exported as a unit. The wrapper's Oid picks CurrentFolder out of AllFolders.
 * Name and FolderType read and write through CurrentFolder, falling back to an empty name or
 * UnknownId when no folder matches. CreateNewGuids gives the folder and its non-job subfolders new
 * Oids, records each old-to-new pair, then re-points any content whose FolderOid is in that map.
 * Both tree walks drop JobBase children from their collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.BlobMigration;
using Selratia.Domain.Attributes;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.Collections;

namespace Selratia.Domain.DbEntities.FolderAggregate
{
	/// <summary>
	/// Wraps AbstractFolder and offers access to type specific methods
	/// </summary>
	[UseBlobMigrator(typeof(FolderWrapperBlobMigrator), currentBlobVersion: ConstBlobVersion)]
	public class FolderWrapper : ModelBase, IRoot, IClipboardPasteable, ITrackable, INameableWithParentFolderOid, IHasBlobVersion
	{
		#region Properties

        [ModelPropertyAttribute(PropertyAlias = "AlFo")]
        public List<Folder> AllFolders { get; set; }

		[ModelPropertyAttribute]
		public Guid? FolderOid {
			get { return folderOid; }
			set { SetValuePersistent(ref folderOid, value); }
		}

		[Transient]
		public FolderType.FolderTypeEnum FolderType {
			get { return GetFolderType(); }
            set { SetFolderType(value); }
        }

		[Transient]
		public FolderType FolderTypeClass
		{
            get { return Constants.FolderType.GetFolderType(FolderType); }
        }

		[Transient]
		public string Name	{
			get { return GetName(); }
			set { SetName(value); }
		}

        /// <summary>
        /// The folder is looked up once and then cached, so later changes to Oid or AllFolders are
        /// not seen through this property. SingleOrDefault throws if two folders share the
        /// wrapper's Oid.
        /// </summary>
        [Transient]
        public Folder CurrentFolder
        {
            get {
                if (currentFolder == null)
                {
                    currentFolder = AllFolders.SingleOrDefault(f => f.Oid == Oid);
                }

                return currentFolder;
            }
        }
		
		[Transient]
		public byte[] TimeStamp { get; set; }

		#endregion

		#region Methods

        /// <summary>
        /// With no parent, only the current folder moves; otherwise every folder in AllFolders that
        /// shares its old parent moves too, so its siblings go with it. FolderOid is updated only
        /// when a current folder exists.
        /// </summary>
        public void ChangeFolder(Guid newFolderOid)
        {
	        if (CurrentFolder == null)
		        return;

            if (CurrentFolder.ParentFolderOid == null)
            {
                CurrentFolder.ChangeFolder(newFolderOid);
            }
            else
            {
                var oldParentFolderOid = CurrentFolder.ParentFolderOid.Value;
                foreach (var f in AllFolders.Where(f => f.ParentFolderOid == oldParentFolderOid))
                {
                    f.ChangeFolder(newFolderOid);
                }
            }
			FolderOid = newFolderOid;
        }

        private string GetName()
		{
            if (CurrentFolder == null)
                return string.Empty;

            return CurrentFolder.Name;
        }

		private FolderType.FolderTypeEnum GetFolderType()
		{
			if (CurrentFolder == null)
				return Constants.FolderType.FolderTypeEnum.UnknownId;

			return CurrentFolder.FolderType;
		}

		public void SetName(string newName)
		{
			if (CurrentFolder == null)
				return;

			CurrentFolder.Name = newName;
        }

        private void SetFolderType(FolderType.FolderTypeEnum folderType)
        {
	        if (CurrentFolder == null)
		        return;

			CurrentFolder.FolderType = folderType;
        }


		#region ICloneableEntity

		public void CreateNewGuids(bool setTrackingStateAdded)
		{
			// An unset Oid or a missing folder leaves everything unchanged, including Content.
			if (Guid.Empty == Oid)
				return;

			if (CurrentFolder == null)
				return;
			
            var oldFolderOid = CurrentFolder.Oid;
            CurrentFolder.CreateNewGuids(setTrackingStateAdded, true);
			// Keeps the wrapper's Oid equal to the folder's new Oid; the cached currentFolder
			// still refers to the same object.
			Oid = CurrentFolder.Oid;

			// Example: root A becomes A2 and child B becomes B2. A content item whose FolderOid is
			// B is then moved to B2, while one pointing at a folder outside this tree keeps its
			// FolderOid.
			var oldFolderOidNewFolderOid = new Dictionary<Guid, Guid>
            {
                { oldFolderOid, CurrentFolder.Oid }
			};
            CreateNewFolderGuidsRecursive(CurrentFolder.AbstractChildFolders, CurrentFolder.Oid, setTrackingStateAdded, ref oldFolderOidNewFolderOid);
            foreach (var content in Content)
			{
				content.CreateNewGuids(setTrackingStateAdded);

				// Only pasteable items that carry a folder key can be re-pointed; other content
				// just gets its new Oid.
				if (content is IClipboardPasteable clipboardPasteable && clipboardPasteable.FolderOid != null)
				{
					if (oldFolderOidNewFolderOid.ContainsKey(clipboardPasteable.FolderOid.Value))
					{
						if (!oldFolderOidNewFolderOid.TryGetValue(clipboardPasteable.FolderOid.Value, out var newFolderOid))
						{
                            throw new InvalidOperationException();
						}
                        clipboardPasteable.ChangeFolder(newFolderOid);
					}
                }
            }
        }

        public void UpdateModificationDate(IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
        {
	        // Forwards the call to each Content item that IgnoringCast yields as
	        // IClipboardPasteable; the folders themselves are not updated here.
	        foreach (var iDependantObject in Content.IgnoringCast<IClipboardPasteable>())
	        {
				iDependantObject.UpdateModificationDate(colibriClaimsPrincipalProvider);
	        }
        }

        public void UncoupleItemsForExport()
		{
            if (Guid.Empty == Oid)
				return;

            // Same lookup as CurrentFolder but uncached, so it reflects the current Oid and
            // AllFolders.
            Folder folder = AllFolders.SingleOrDefault(f => f.Oid == Oid);
			if (folder == null)
				return;

            folder.UncoupleItemsForExport(true);
			UncoupleFoldersRecursive(folder.AbstractChildFolders);
			foreach (var content in Content)
			{
				content.UncoupleItemsForExport();
			}
		}

		private void UncoupleFoldersRecursive(ICollection<AbstractFolder> childFolders)
		{
            if (childFolders == null)
				return;

            // Jobs are collected during the loop and removed after it, because changing a standard
            // collection while enumerating it throws.
            var toBeRemoved = new List<JobBase>();
			foreach (var childFolder in childFolders)
			{
				if (childFolder is JobBase job)
				{
					toBeRemoved.Add(job);
					continue;
				}

                // Each kept child loses its ParentFolder reference, is then uncoupled, and its own
                // children are walked in turn.
                childFolder.ParentFolder = null;
                childFolder.UncoupleItemsForExport(true);
                UncoupleFoldersRecursive(childFolder.AbstractChildFolders);
            }

            foreach (var job in toBeRemoved)
            {
                childFolders.Remove(job);
            }
        }

		private void CreateNewFolderGuidsRecursive(ICollection<AbstractFolder> childFolders, Guid newParentFolderOid, bool setTrackingStateAdded, ref Dictionary<Guid, Guid> oldFolderOidNewFolderOid)
		{
            if (childFolders == null)
				return;

            var toBeRemoved = new List<JobBase>();
			foreach (var childFolder in childFolders)
			{
				if (childFolder is JobBase job)
				{
					toBeRemoved.Add(job);
					continue;
				}

                // The child is re-parented to its parent's new Oid before receiving its own new
                // Oid, so each level links to the level above it. A folder reached twice makes
                // Dictionary.Add throw.
                childFolder.ChangeFolder(newParentFolderOid);
				var oldFolderOid = childFolder.Oid;
                childFolder.CreateNewGuids(setTrackingStateAdded, true);
				oldFolderOidNewFolderOid.Add(oldFolderOid, childFolder.Oid);
                CreateNewFolderGuidsRecursive(childFolder.AbstractChildFolders, childFolder.Oid, setTrackingStateAdded, ref oldFolderOidNewFolderOid);
            }

            foreach (var job in toBeRemoved)
            {
                childFolders.Remove(job);
            }
		}
		#endregion

		#endregion

        [ModelPropertyAttribute(PropertyAlias = "Co")]
        public List<ICloneableDetailEntity> Content { get; set; }

        private Folder currentFolder;
        private Guid? folderOid;

        /// <summary>
        /// Increment this value, if you change a list type property! Old ones will be migrated to the new version at runtime.
        /// </summary>
        public const int ConstBlobVersion = 1;

        /// <summary>
        /// Get-only and initialised from ConstBlobVersion, so a newly created wrapper reports the
        /// current version.
        /// </summary>
        [ModelPropertyAttribute(PropertyAlias = "_BlVe")]
        public int BlobVersion { get; } = ConstBlobVersion;
    }
}
