/*
 * Links a report settings record to another row, named by a foreign key Guid and a table name.
 * SetReportSettings keeps the navigation and its key in step. CreateNewGuids replaces only this
 * object's Oid and leaves ReportSettingsOid for the caller to repoint. UncoupleItemsForExport
 * drops the navigation but keeps the key.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Domain.DbEntities.Reporting
{
    public class ReportSettingsRelation : ModelBase, ICloneableDetailEntity
    {
        [ModelProperty(PropertyAlias = "ReSeOi")]
        public Guid? ReportSettingsOid
        {
            get => reportSettingsOid;
            set => SetValuePersistent(ref reportSettingsOid, value);
        }

        [ModelProperty(PropertyAlias = "FoKeOi")]
        public Guid? ForeignKeyOid
        {
            get => foreignKeyOid;
            set => SetValuePersistent(ref foreignKeyOid, value);
        }

        /// <summary>
        /// This table name is paired with ForeignKeyOid. Both are nullable and set independently,
        /// so either one may be null on its own.
        /// </summary>
        [ModelProperty(PropertyAlias = "FoKeTa")]
        public string? ForeignKeyTable
        {
            get => foreignKeyTable;
            set => SetValuePersistent(ref foreignKeyTable, value);
        }

        [ModelProperty(PropertyAlias = "ReSe")]
        public virtual ReportSettings? ReportSettings
        {
            get => reportSettings;
            set => SetValue(ref reportSettings, value);
        }

        /// <summary>
        /// The method reads newReportSettings.Oid after assigning the navigation, so a null
        /// argument throws.
        /// </summary>
        public void SetReportSettings(ReportSettings newReportSettings)
        {
            ReportSettings = newReportSettings;
            ReportSettingsOid = newReportSettings.Oid;
        }

        private Guid? reportSettingsOid;
        private Guid? foreignKeyOid;
        private string? foreignKeyTable;
        private ReportSettings? reportSettings;

        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            Oid = SequentialGuidCreator.NewGuid();

            if (setTrackingStateAdded)
            {
                TrackingState = TrackingState.Added;
            }
        }

        /// <summary>
        /// Only the object reference is cleared; ReportSettingsOid still identifies the owner.
        /// </summary>
        public void UncoupleItemsForExport()
        {
            ReportSettings = null;
        }

        public void SetTrackingStateToDeleted()
        {
            TrackingState = TrackingState.Deleted;
        }
    }
}
