/*
 * Stores a named report definition with its type, a shared settings blob and a design byte array.
 * It also owns two child collections: folder links and relations to other records. Folder
 * placement is read and written through the FolderOid property, AddFolder and ChangeFolder.
 * CreateNewGuids, SetTrackingStateToDeleted and UncoupleItemsForExport each act on this object and
 * then walk both child collections. CreateNewGuids assigns the new Oid before its loops because
 * each child copies it as its ReportSettingsOid.
 */
using System;
using System.Linq;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Domain.DbEntities.Reporting
{
    public class ReportSettings : ModelBase, IClipboardPasteable, IPreviewReportSettings
    {
        [ModelProperty(PropertyAlias = "Na")]
        public string Name
        {
            get => name;
            set => SetValuePersistent(ref name, value);
        }

        [ModelProperty(PropertyAlias = "ReTy")]
        public ReportTypeEnum ReportType
        {
            get => reportType;
            set => SetValuePersistent(ref reportType, value);
        }

        /// <summary>
        /// This value is recomputed from ReportType on every read and is not stored.
        /// </summary>
        [Transient(PropertyAlias = "ReTyTy")]
        public ReportTypeSafe ReportTypeTypedOrDefault => ReportTypeSafe.FromTypeEnumOrDefault(ReportType);
       
        [BlobbedEntity(PropertyAlias = "ReSeShBl")]
        public string ReportSettingsSharedBlob
        {
            get => reportSettingsSharedBlob;
            set => SetValuePersistent(ref reportSettingsSharedBlob, value);
        }

        [ModelProperty(PropertyAlias = "ReDe")]
        public byte[] ReportDesign
        {
            get => reportDesign;
            set => SetValuePersistent(ref reportDesign, value);
        }

        [ModelProperty(PropertyAlias = "FoReSe")]
        public virtual ManualTrackingCollection<Folder_ReportSettings> FolderReportSettings
        {
            // The property has no setter, so the collection reference cannot be replaced from
            // outside; it is created empty on the first read.
            get => folderReportSettings ?? (folderReportSettings = new ManualTrackingCollection<Folder_ReportSettings>());
        }

        [ModelProperty(PropertyAlias = "ReSeRe")]
        public virtual ManualTrackingCollection<ReportSettingsRelation> ReportSettingsRelations
        {
            get => reportSettingsRelations ?? (reportSettingsRelations = new ManualTrackingCollection<ReportSettingsRelation>()) ;
        }

        [Transient(PropertyAlias = "FoOi")]
        public Guid? FolderOid
        {
            // Returns the FolderOid of the first link that is not marked deleted, or null when no
            // links exist or every link is deleted.
            get
            {
                return FolderReportSettings.FirstOrDefault(f => f.TrackingState != TrackingState.Deleted)?.FolderOid;
            }
            set
            {
                // A null value throws, so this property can move the report into a folder but can
                // never remove it from all folders.
                if (value == null) throw new NotImplementedException("The Folder_Oid can not be null");

                // Existing links are cleared first, then a single new link carrying this object's
                // Oid and the given folder is added.
                FolderReportSettings.ClearIKnowWhatIAmDoing();

                var f = new Folder_ReportSettings();

                f.ReportSettingsOid = Oid;
                f.FolderOid = value.Value;
                FolderReportSettings.Add(f);
            }
        }

        /// <summary>
        /// Needed for the BlobStorage
        /// </summary>
        [Transient(PropertyAlias ="TiSt")] 
        public byte[]? TimeStamp { get => Array.Empty<byte>(); set{} }

        public void ChangeFolder(Guid newFolderOid)
        {
            // Takes the first link whatever its tracking state, unlike the FolderOid getter. An
            // empty collection throws.
            var folderRs = FolderReportSettings.FirstOrDefault();

            if (folderRs == null)
            {
                throw new InvalidOperationException("Folder_ReportSettings not loaded!");
            }

            // The folder navigation is cleared before the key changes, so the link does not keep
            // pointing at the old folder object.
            folderRs.AbstractFolder = null;
            folderRs.FolderOid = newFolderOid;
        }

        public void SetTrackingStateToDeleted()
        {
            TrackingState = TrackingState.Deleted;

            foreach (var rsr in ReportSettingsRelations)
            {
                rsr.TrackingState = TrackingState.Deleted;
            }

            foreach (var frs in FolderReportSettings)
            {
                frs.TrackingState = TrackingState.Deleted;
            }
        }

        /// <summary>
        /// Unlike the FolderOid setter, this keeps the existing links and appends another one,
        /// wiring both sides through SetReportSettings and SetFolder.
        /// </summary>
        public void AddFolder(AbstractFolder newFolder)
        {
            var folderReportSettings = new Folder_ReportSettings();

            folderReportSettings.SetReportSettings(this);
            folderReportSettings.SetFolder(newFolder);

            FolderReportSettings.Add(folderReportSettings);
        }

        public void AddReportSettingsRelation(ReportSettingsRelation newReportSettingsRelation)
        {
            ReportSettingsRelations.Add(newReportSettingsRelation);
            newReportSettingsRelation.SetReportSettings(this);
        }

        /// <summary>
        /// Example: with setTrackingStateAdded true, this object and every child get new Oids and
        /// the Added state, and each child's ReportSettingsOid is set to the new root Oid. With
        /// false, only the Oids and the child keys change.
        /// </summary>
        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            Oid = SequentialGuidCreator.NewGuid();

            if (setTrackingStateAdded)
            {
                TrackingState = TrackingState.Added;
            }

            foreach (var folderReportSettings in FolderReportSettings)
            {
                folderReportSettings.CreateNewGuids(setTrackingStateAdded);
                folderReportSettings.ReportSettingsOid = Oid;
            }

            foreach (var reportSettingsRelation in ReportSettingsRelations)
            {
                reportSettingsRelation.CreateNewGuids(setTrackingStateAdded);
                reportSettingsRelation.ReportSettingsOid =  Oid;
            }
        }

        public void UpdateModificationDate(IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider)
        {
        }

        /// <summary>
        /// Delegates to each child; a ReportSettingsRelation, for instance, nulls its
        /// ReportSettings navigation and keeps ReportSettingsOid.
        /// </summary>
        public void UncoupleItemsForExport()
        {
            foreach (var folderReportSettings in FolderReportSettings)
            {
                folderReportSettings.UncoupleItemsForExport();
            }

            foreach (var reportSettingsRelation in ReportSettingsRelations)
            {
                reportSettingsRelation.UncoupleItemsForExport();
            }
        }

        private string name = null!;
        private ReportTypeEnum reportType;
        private string? reportSettingsSharedBlob;
        private byte[]? reportDesign;
        private ManualTrackingCollection<Folder_ReportSettings>? folderReportSettings;
        private ManualTrackingCollection<ReportSettingsRelation>? reportSettingsRelations;
    }
}
