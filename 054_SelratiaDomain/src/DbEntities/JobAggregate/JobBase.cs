/*
 * Persisted job entity that extends a folder with quality-control settings, a slot, a color
 * preview and blob links. Persisted values sit in backing fields written through
 * SetValuePersistent, while transient and blob members use SetValue or a plain field. Slot and
 * SlotOid are stored separately, so SetSlot and CreateNewGuids keep the id in line with the
 * object. Deletion marks related folder data before the job itself, and CreateNewGuids renews ids
 * and drops blob references.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.DbEntities.SharedBlob;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Constants;
// GENERATOR-USING-APPENDED-POINT
namespace Selratia.Domain.DbEntities.JobAggregate
{
/// <para>Root of aggregate: Yes </para>
/// <para>Has custom mapping: No </para>
/// <para>Source table name: JobBases </para>
/// <para>Primary key(s): Oid (Type: Guid) </para>
// GENERATOR-CLASS-HELPER-POINT
    public class JobBase : AbstractFolder, IRoot, IDeletable, IHasReportSettingsRelation, IPreviewJobBase, INameable, IEntityWithParentFolderOid // the last two used by the persistence
    {
        [ModelProperty (PropertyAlias = "Pa")]
        public Int32? Passed
        {
            get => passed;
            set { SetValuePersistent (ref passed, value, "Passed"); }
        }

        Int32? passed;
        /// <summary>
        /// Computed on each read from the inherited Status code through FromCodeOrDefault; it has
        /// no backing field of its own.
        /// </summary>
        [Transient(PropertyAlias = "LiCySa")]
    public ILifeCycleStatus LifeCycleStatus => Selratia.Domain.Constants.LifeCycleStatus.FromCodeOrDefault(Status);

        [ModelProperty (PropertyAlias = "MePo")]
        [DoNotSerializeToUi]
        public Int32? MeasurePolicy
        {
            get => measurePolicy;
            set { SetValuePersistent (ref measurePolicy, value, "MeasurePolicy"); }
        }

        Int32? measurePolicy;
        [ModelProperty (PropertyAlias = "QcMeNa")]
        [DoNotSerializeToUi]
        public String QcMethodName
        {
            get => qCMethodName;
            set { SetValuePersistent (ref qCMethodName, value, "QcMethodName"); }
        }

        String qCMethodName;
        [ModelProperty (PropertyAlias = "SlOi")]
        [DoNotSerializeToUi]
        public Guid? SlotOid
        {
            get => slotOid;
            set { SetValuePersistent (ref slotOid, value, "SlotOid"); }
        }

        Guid? slotOid;
        /// <summary>
        /// Assigning Slot alone leaves SlotOid unchanged; SetSlot updates both together.
        /// </summary>
        [ModelProperty (PropertyAlias = "Sl")]
    public Slot Slot
    {
        get => slot;
        set { SetValuePersistent (ref slot, value, "Slot"); }
    }
    Slot slot;

        [ModelProperty(PropertyAlias = "CoPr")]
        public String ColorPreview
        {
            get => colorPreview;
            set => SetValuePersistent(ref colorPreview, value, "ColorPreview");
        }

        String colorPreview;
        [ModelProperty (PropertyAlias = "StCo")]
        [DoNotSerializeToUi]
        public Int32? StrategyCode
        {
            get => strategyCode;
            set { SetValuePersistent (ref strategyCode, value, "StrategyCode"); }
        }

        Int32? strategyCode;
        [Transient(PropertyAlias = "LaQc")]
        public Byte[] LayoutQc
        {
            get => layoutQc;
            // Uses SetValue rather than SetValuePersistent, matching its Transient marking.
            set => SetValue(ref layoutQc, value, "LayoutQc");
        }

        Byte[] layoutQc;
        [ModelProperty (PropertyAlias = "ShBlOi")]
        public Guid? SharedBlobOid
        {
            get => sharedBlobOid;
            set { SetValuePersistent (ref sharedBlobOid, value, "SharedBlobOid"); }
        }

        Guid? sharedBlobOid;
        [BlobbedEntity(PropertyAlias = "ShBl")]
        public SharedBlob.SharedBlob SharedBlob
        {
            get => sharedBlob;
            set => SetValue(ref sharedBlob, value, "SharedBlob");
        }

        SharedBlob.SharedBlob sharedBlob;
        [DeblobbedEntity(PropertyAlias = "BlQcJo")]
        public virtual BlobQcJob BlobQcJob
        {
            get => blobQcJob;
            // Plain field assignment that bypasses SetValue, unlike the other members of this
            // class.
            set => blobQcJob = value;
        }

        BlobQcJob blobQcJob;
        [InterAggregateProperty(PropertyAlias = "ReSeRe")]
        public virtual ReportSettingsRelation ReportSettingsRelation
        {
            get => reportSettingsRelation;
            set { SetValue(ref reportSettingsRelation, value, "ReportSettingsRelation"); }
        }
        ReportSettingsRelation reportSettingsRelation;



        public override void SetTrackingStateToDeleted()
        {
            // Related folder data is marked deleted first; the job's own state is set last through
            // the base property.
            SetFolderSampleToDeleted();
            SetUserGroupFolderToDeleted();
            SetReportSettingsFolderToDeleted();
            SetDesignJobsToDeleted();
            base.TrackingState = TrackingState.Deleted;
        }

        public override void CreateNewGuids(bool setTrackingStateAdded, bool excludeChildFolders)
        {
            base.CreateNewGuids(setTrackingStateAdded, excludeChildFolders);
            // The slot renews its ids too, and SlotOid is re-read afterwards so it matches the
            // slot's new Oid, or becomes null when there is no slot.
            Slot?.CreateNewGuids(setTrackingStateAdded);
            this.SlotOid = Slot?.Oid;
            // Blob references are cleared so the job with its new ids keeps no link to the
            // previous blob entities.
            BlobQcJob = null;
            SharedBlob = null;
        }

        // GENERATOR-CLASS-BODY-POINT
        public void SetSlot(Slot newSlot)
        {
            Slot = newSlot;
            SlotOid = newSlot?.Oid;
        }

        public bool IsSet(MEASURE_POLICY_TYPE measurePolicyType)
{
    if (!this.MeasurePolicy.HasValue)
        return false;

    // MeasurePolicy is a bit mask: with a stored value of 5, a flag worth 4 gives 5 & 4 = 4, so
    // true, and a flag worth 2 gives 0, so false; a null policy is false for any flag.
    return (this.MeasurePolicy.Value & (int) measurePolicyType) != 0;
}

string IEntityWithColorPreview.GetColorPreview()
{
    return ColorPreview;
}

public int GetResultStrategyCodeOrDefault()
{
    // A null StrategyCode reads as 0.
    return StrategyCode ?? 0;
}
    }
}
