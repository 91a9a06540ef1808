/*
 * Implements a QC job as a folder record. Scalar settings such as status, passed state, slot,
 * strategy code and measure-policy flags live on the inherited folder row. Per-job options live in
 * a compressed blob dataset, and job-wide limits are held by a hidden limit-holder standard. Each
 * dependent standard, and the substrate, is reached through a result, and each result's sequences
 * hold the measured physical samples. Samples are matched to the closest standard by colour
 * difference, and pass/fail comes from a tone-spread pass followed by per-result checks. Save
 * writes the blob when it changed, fills the colour preview and change log, then saves results,
 * the limit holder and the slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz;
using Selratia.Biz.ChangeLog;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.QC;
using Selratia.Biz.Sample;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.BusinessObject.Export;
using Selratia.Colorimetry;
using Selratia.DataLayer;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Localization;
using Selratia.Framework;
using Selratia.Framework.Collections;
using Selratia.Permissions;
using Selratia.Services.Compressors;
using Selratia.Services.Enumerations;
using Selratia.Spectrometer;
using Selratia.Spectrometer.Abstractions;
using Selratia.Utils;
using Selratia.Persistence.SqlServer.Legacy;
using Selratia.Localization.Abstractions;
using log4net;

namespace Selratia.BusinessObject
{
    /// <summary>
    /// Most job state is read from and written to the inherited FolderRow. The private fields below
    /// only cache objects derived from that row or from the results, so code that changes results
    /// must reset the matching cache.
    /// </summary>
    public class JobImpl : FolderImpl, IJob
    {
        /// <summary>
        /// Becomes the Name of a limit holder created by GetLimitHolderStandard. Lookup of an
        /// existing holder goes by IsJobLimitHolder, not by this name.
        /// </summary>
        private const string LimitHolderName = "JOB LIMIT HOLDER";
        /// <summary>
        /// Used by AutoSavePathTemplate whenever the blob's SavePathTemplate is empty. The
        /// angle-bracket tokens are resolved by GetAutoFolderString, and the JobOwner token is
        /// supplied by MoreKeyValue.
        /// </summary>
        private const string DefaultAutoSavePathTemplate = "<JobOwner>/<Date,yyyy>/<Date,MM>/<Date,dd>";
        private static readonly ILog Log = LogManager.GetLogger(typeof(JobImpl));

        /// <summary>
        /// Filled once by the Design getter through the object factory and then reused; nothing in
        /// this class resets it.
        /// </summary>
        private readonly Valuable<IDesign> design = new Valuable<IDesign>();

        /// <summary>
        /// Default formatter for GetJobAttributes. A null date becomes the current UTC time, is
        /// converted to local time and is formatted with the current culture, so a null
        /// ApprovedDate prints as "now" rather than as an empty value.
        /// </summary>
        private readonly Func<DateTime?, string> defaultDateTimeToDisplayFunction = delegate(DateTime? dateTime)
        {
            var utc = dateTime ?? DateTime.UtcNow;
            var local = utc.ToLocalTime();
            return local.ToString(CultureInfo.CurrentCulture);
        };

        /// <summary>
        /// Decompressed form of the stored Blob, created by InitBlob. Null means not loaded yet.
        /// Save only rewrites the Blob column while this is non-null, so edits made through
        /// BlobQCJobDS reach the database only after it has been loaded.
        /// </summary>
        private BlobQCJobDS blobQcJobDs;
        /// <summary>
        /// Cache filled by GetLimitHolderStandard, saved by Save and cleared by Delete. Clone reads
        /// it directly after HasJobLimits has filled it.
        /// </summary>
        private IStandard limitHolderStandard;
        /// <summary>
        /// Cache for the Slot getter. The getter returns it whenever the row holds a non-empty slot
        /// OID, without checking that its OID still matches the row.
        /// </summary>
        private ISlot mySlot;
        private IJobReportInfo jobReportInfo;

        /// <summary>
        /// Cached result of DependentStandards. AddDependentStandard, RemoveDependentStandard and
        /// ReorderStandards set it to null so the next read rebuilds it from the results.
        /// </summary>
        private ReadOnlyList<IDependentStandard> standards;
        /// <summary>
        /// Change log for this job; the ChangeLog getter replaces it when its RecordOid differs
        /// from the job's OID.
        /// </summary>
        private IChangeLog changeLog;

        /// <summary>
        /// Wraps a row that already exists in a loaded folder dataset; the base class gets the JOB
        /// custom-property type so job-specific properties apply.
        /// </summary>
        public JobImpl(FolderBO folderBo, FolderBO.FolderRow folderRow)
            : base(folderBo, folderRow, CustomPropertiesType.JOB)
        {
        }

        /// <summary>
        /// Loads the job by OID through the base class, again with the JOB custom-property type.
        /// </summary>
        public JobImpl(Guid oid) : base(oid, CustomPropertiesType.JOB)
        {
        }

        /// <summary>
        /// The getter creates a default JobReportInfo on first read and again after null was
        /// assigned, so reading it never yields null.
        /// </summary>
        public IJobReportInfo JobReportInfo
        {
            get { return this.jobReportInfo ?? (this.jobReportInfo = new JobReportInfo()); }
            set { this.jobReportInfo = value; }
        }

        /// <summary>
        /// Only partner links of type JobOwner are considered, and the getter returns the first one
        /// or null. The setter removes the current owner's JobOwner link before adding the new one,
        /// so at most one owner link is kept when owners are set through this property.
        /// </summary>
        public new IPartner JobOwner
        {
            /* we may return 0 or 1 and only 1 owner */
            get
            {
                using (var owners = this.GetPartnerEnum(PARTNER_FOLDER_TYPE.JobOwner))
                {
                    if (owners.MoveNext())
                    {
                        /* return first owner: there can be only one owner */
                        return owners.Current;
                    }
                }
                return null;
            }

            set
            {
                // The owner is read through the getter before anything changes, so the old link
                // can be removed by OID and the new link added afterwards.
                IPartner owner = this.JobOwner;

                /* remove previous owner if any */
                if (owner != null)
                {
                    base.RemovePartner(owner.OID, PARTNER_FOLDER_TYPE.JobOwner);
                }
                this.AddPartner(value, PARTNER_FOLDER_TYPE.JobOwner);
            }
        }

        /// <summary>
        /// Unlike AddPartner and RemovePartner below, this returns partners of every link type,
        /// including the job owner.
        /// </summary>
        public new IEnumerator<IPartner> PartnerEnum
        {
            get
            {
                return base.AllPartnerEnum;
            }
        }

        /// <summary>
        /// Adds the partner with link type CONSUMER. An owner is set through JobOwner instead.
        /// </summary>
        public new void AddPartner(IPartner partner)
        {
            base.AddPartner(partner, PARTNER_FOLDER_TYPE.CONSUMER);
        }

        /// <summary>
        /// Removes only the CONSUMER link for this partner's OID. A JobOwner link for the same
        /// partner stays in place.
        /// </summary>
        public new void RemovePartner(IPartner partner)
        {
            base.RemovePartner(partner.OID, PARTNER_FOLDER_TYPE.CONSUMER);
        }

        /// <summary>
        /// A null Status column reads as UNDEFINED. The setter ignores null and writes the code
        /// only when it differs from the stored one, so assigning the current status leaves the
        /// column untouched; Save compares the original and current status to log status changes.
        /// </summary>
        public ILifeCycleStatus Status
        {
            get
            {
                if (this.FolderRow.IsStatusNull())
                {
                    return LifeCycleStatus.UNDEFINED;
                }
                return LifeCycleStatus.GetStatus(this.FolderRow.Status);
            }

            set
            {
                var status = value;

                if (status == null)
                {
                    return;
                }

                if (this.FolderRow.IsStatusNull() ||
                    status.Code != this.FolderRow.Status)
                {
                    this.FolderRow.Status = status.Code;
                }
            }
        }

        /// <summary>
        /// Job White to Job Black
        /// </summary>
        public IStandard WhiteBase
        {
            // The getter looks up the limit holder without creating it and returns null when the
            // job has none. The setter creates the holder if needed, so assigning a white base can
            // add a limit-holder sample to the job.
            get
            {
                IStandard limitHolderStandard = this.GetLimitHolderStandard(false);
                return limitHolderStandard?.WhiteBase;
            }

            set
            {
                this.GetLimitHolderStandard(true).WhiteBase = value;
            }
        }

        /// <summary>
        /// Scans all results in order and returns the dependent standard of the first result whose
        /// sample type is Backing or SUBSTRATE. Results without a dependent standard are skipped,
        /// and null is returned when no such result exists.
        /// </summary>
        public ISubstrate Substrate
        {
            get
            {
                foreach (var result in this.AllResult)
                {
                    var standard = result.DependentStandard;
                    if (standard != null)
                    {
                        if ((standard.SampleType == SAMPLE_TYPE.Backing) || (standard.SampleType == SAMPLE_TYPE.SUBSTRATE))
                        {
                            return (ISubstrate) standard;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Replaces the substrate without saving, then lets InitSlot choose a slot from the
        /// substrate's measurements when the job has none yet.
        /// </summary>
        public IResultSequence SetSubstrate(ISubstrate substrate)
        {
            var ret = SetSubstrate(substrate, false);
            InitSlot(substrate);
            return ret;
        }

        /// <summary>
        /// A non-null substrate must have sample type Backing or SUBSTRATE, otherwise an
        /// ApplicationException is thrown. Results whose standard has type Backing are deleted, the
        /// job is saved if something was removed and doSave is set, and a non-null substrate is
        /// then added as a dependent standard. Passing null only removes.
        /// </summary>
        public IResultSequence SetSubstrate(ISubstrate substrate, bool doSave)
        {
            if ((substrate != null) && (substrate.SampleType != SAMPLE_TYPE.Backing))
            {
                if (substrate.SampleType != SAMPLE_TYPE.SUBSTRATE)
                    throw new ApplicationException("Substrate is not of type SAMPLE_TYPE.Backing");
            }

            var changed = false;
            // Matching results are collected first and deleted only after the enumerator is
            // disposed, so the result collection is not changed while it is being enumerated.
            var remove = new List<IResult>();

            /* remove old substrates in each case */
            using (var resultEnumerator = this.AllResultEnum)
            {
                while (resultEnumerator.MoveNext())
                {
                    var result = resultEnumerator.Current;
                    if (result.DependentStandard.SampleType == SAMPLE_TYPE.Backing)
                    {
                        remove.Add(result);
                        changed = true;
                    }
                }
            }

            foreach (var result in remove)
            {
                result.Delete();
            }

            // Saving is skipped when nothing was removed, even if doSave is true, because the
            // following AddDependentStandard saves on its own when doSave is set.
            if (changed && doSave)
            {
                this.Save();
            }

            /* if new substrate is not null, then add new substrate */
            if (substrate != null)
            {
                // Returns null when the job already has a result for this substrate, because
                // AddDependentStandard does not add a second result for the same standard.
                return this.AddDependentStandard(substrate, doSave);
            }

            return null;
        }

        /// <summary>
        /// A null column reads as an empty string, and assigning null clears the column.
        /// CreateJobFromTemplate sets this to the template's name.
        /// </summary>
        public string QCMethodName
        {
            get
            {
                var folderRow = this.FolderRow;

                if (folderRow.IsQCMethodNameNull())
                {
                    return string.Empty;
                }
                return folderRow.QCMethodName;
            }

            set
            {
                var folderRow = this.FolderRow;

                if (value == null)
                {
                    folderRow.SetQCMethodNameNull();
                }
                else
                {
                    folderRow.QCMethodName = value;
                }
            }
        }

        /// <summary>
        /// Returns null when the row holds no slot OID or holds Guid.Empty. Otherwise the slot is
        /// loaded on first access through SlotImpl.GetSlot and then reused.
        /// </summary>
        public ISlot Slot
        {
            get
            {
                if (this.FolderRow.IsSlot_OIDNull() || this.FolderRow.Slot_OID == Guid.Empty)
                {
                    return null;
                }
                return this.mySlot ?? (this.mySlot = SlotImpl.GetSlot(this.FolderRow.Slot_OID, false));
            }

            // Null or an empty OID clears the column. Otherwise the OID is written only when it
            // changed, and the cache is replaced in every case so the getter returns the assigned
            // instance.
            set
            {
                if (value == null || value.OID == Guid.Empty)
                {
                    this.FolderRow.SetSlot_OIDNull();
                }
                else if (this.FolderRow.IsSlot_OIDNull() || 
                         this.FolderRow.Slot_OID != value.OID)
                {
                    this.FolderRow.Slot_OID = value.OID;
                }

                this.mySlot = value;
            }
        }

        /// <summary>
        /// Built once per cache reset from all results in result order. Results without a standard
        /// are skipped, each standard OID is kept once, and Backing and SUBSTRATE standards are
        /// left out. Example: results for A, substrate S and A again give [A]. The list is
        /// read-only.
        /// </summary>
        public IList<IDependentStandard> DependentStandards
        {
            get
            {
                if (this.standards == null)
                {
                    IList<IDependentStandard> retList = new List<IDependentStandard>();
                    var oids = new HashSet<Guid>();

                    using (var resultEnumerator = this.AllResultEnum)
                    {
                        while (resultEnumerator.MoveNext())
                        {
                            var standard = resultEnumerator.Current.DependentStandard;
                            // The OID set removes duplicates, and the type checks keep substrate
                            // results out, so the substrate is never counted as a standard to
                            // measure.
                            if (standard != null && !oids.Contains(standard.OID) && standard.SampleType != SAMPLE_TYPE.Backing && standard.SampleType != SAMPLE_TYPE.SUBSTRATE)
                            {
                                oids.Add(standard.OID);
                                retList.Add(standard);
                            }
                        }
                    }

                    this.standards = new ReadOnlyList<IDependentStandard>(retList);
                }

                return this.standards;
            }
        }

        /// <summary>
        /// Both this enumerator and DependentStandardList use the same cached list as
        /// DependentStandards.
        /// </summary>
        public IEnumerator<IDependentStandard> DependentStandardEnum
        {
            get
            {
                return this.DependentStandards.GetEnumerator();
            }
        }

        public IList<IDependentStandard> DependentStandardList
        {
            get
            {
                return this.DependentStandards;
            }
        }

        /// <summary>
        /// For each dependent standard, counts how many of its result's sequences, from the first
        /// onward, already hold a physical sample. minSequenceCount is set to the lowest count, and
        /// only the standards with that count are returned. Example: A has sequences [sample,
        /// sample, empty] and B has [sample], so A=2, B=1, the minimum is 1 and only B is returned.
        /// With no standards, minSequenceCount stays int.MaxValue and the enumerator is empty.
        /// </summary>
        public IEnumerator<IDependentStandard> GetDependentStandardEnumForNewMeas(out int minSequenceCount)
        {
            var retList = new List<IDependentStandard>();
            var resultList = new List<IResult>();
            var sequenceCountList = new List<int>();
            minSequenceCount = int.MaxValue;

            using (var dependentStandardEnumerator = DependentStandardEnum)
            {
                while (dependentStandardEnumerator.MoveNext())
                {
                    var result = GetResult(dependentStandardEnumerator.Current);
                    var tmpEnum = result.GetResultSequenceEnum();
                    var sequenceCount = 0;
                    while (tmpEnum.MoveNext())
                    {
                        // The count stops at the first sequence without a physical sample, so it
                        // measures the filled run from the start and ignores samples after a gap.
                        if (!tmpEnum.Current.HasPhysicalSample)
                        {
                            break;
                        }
                        sequenceCount++;
                    }
                    if (sequenceCount < minSequenceCount)
                    {
                        minSequenceCount = sequenceCount;
                    }
                    resultList.Add(result);
                    sequenceCountList.Add(sequenceCount);
                }
            }

            // A second pass is needed because the minimum is only known after every standard has
            // been counted; both lists share the same index per standard.
            for (var n = 0; n < sequenceCountList.Count; n++)
            {
                if (sequenceCountList[n] == minSequenceCount)
                {
                    retList.Add(resultList[n].DependentStandard);
                }
            }

            return retList.GetEnumerator();
        }

        /// <summary>
        /// Saves the job after adding.
        /// </summary>
        public IResultSequence AddDependentStandard(IDependentStandard dependentStandard)
        {
            return this.AddDependentStandard(dependentStandard, true);
        }

        /// <summary>
        /// Passes no sort-order override, so the new result goes after the current last one.
        /// </summary>
        public IResultSequence AddDependentStandard(IDependentStandard dependentStandard, bool doSave)
        {
            return this.AddDependentStandard(dependentStandard, doSave, null);
        }

        /// <summary>
        /// Adds a result linking this job to the standard and returns a fresh result sequence for
        /// it. Returns null, without saving, when a result for the standard already exists. A new
        /// standard may also give the job its substrate and white base when the job has none.
        /// </summary>
        public IResultSequence AddDependentStandard(IDependentStandard dependentStandard, bool doSave, int? sortOrderOverride)
        {
            Log.Debug("AddDependentStandard");
            // Cleared before anything else, so the next DependentStandards read includes the new
            // standard.
            this.standards = null;

            IResultSequence resultSequence;
            ResultImpl result = (ResultImpl) this.GetResult(dependentStandard);
            // The colour preview is nulled so that Save recalculates it with the changed
            // standards.
            this.FolderRow.SetColorPreviewNull();
            // GetResult matches by standard OID across all results, so adding the same standard
            // twice ends in the else branch and returns null.
            if (null == result)
            {
                /* COL-7984: Requirement: setting a dependent standard updates Substrate */
                if (this.Substrate == null)
                {
                    // The job takes its substrate from the standard without saving, and only when
                    // the job has no substrate yet.
                    if (dependentStandard.Substrate != null)
                        this.SetSubstrate(dependentStandard.Substrate, false);
                    else
                        Log.Info("AddDependentStandard - no Substrate yet on JobImpl, but new dependentStandard has no Substrate either. COL-7984?");
                }

                // Only logs: a standard without a substrate OID is still added.
                if (!dependentStandard.SubstrateOid.HasValue)
                    Log.Info("AddDependentStandard - new dependentStandard has still no Substrate/SubstrateOid/Backing_Sample_OID. COL-7984?!");

                // A white base already on the job is never replaced by a standard's white base.
                // Assigning it creates the limit holder when the job has none.
                if ((this.WhiteBase == null) && (dependentStandard.WhiteBase != null))
                {
                    this.WhiteBase = dependentStandard.WhiteBase;
                }

                // The new result row is created in the shared ResultBO and linked to this job and
                // to the standard by OID.
                var newResult = this.ResultBO.CreateResultRow(RESULT_TYPE.Unknown);
                newResult.RecipeType = 5;
                newResult.Folder_OID = this.OID;
                newResult.Standard_Sample_OID = dependentStandard.OID;

                // IsNew marks the wrapper as not yet stored, and SortOrder is set on it right away
                // so that ordering works before the first save.
                result = new ResultImpl(this, newResult.Result_OID, dependentStandard);
                result.IsNew = true;
                /* set SortOrder for till new IResult will not be saved*/

                int sortOrderToUse = -1;
                // An override wins. Otherwise the new sort order is one past the last result's: a
                // last SortOrder of 7 gives 8, and an empty list gives 1. The last entry is the
                // highest only while ResultList stays sorted, which ReorderStandards and
                // MoveDependentStandard keep by calling SortResultList.
                if (sortOrderOverride.HasValue)
                {
                    sortOrderToUse = sortOrderOverride.Value;
                }
                else
                {
                    int sortOrder = 1;
                    // ResultList includes the substrate result, so a substrate added earlier also
                    // counts when the next sort order is derived.
                    if (this.ResultList.Count > 0)
                    {
                        var results = this.ResultList;
                        IResult maxSortOrder = results[results.Count - 1];
                        sortOrder = maxSortOrder.SortOrder + 1;
                    }

                    sortOrderToUse = sortOrder;
                }
                result.SortOrder = sortOrderToUse;
                
                // Added to ResultList immediately, so GetResult and DependentStandards see the new
                // result before the job is saved.
                this.ResultList.Add(result);

                // The returned sequence wraps the new result together with its row.
                resultSequence = new ResultSequenceImpl(result, newResult);
            }
            else
            {
                return null;
            }

            // Slot initialisation and saving happen only on the saving path; callers passing
            // false, such as SetSubstrate, call InitSlot themselves when they need it.
            if (doSave)
            {
                this.InitSlot(dependentStandard);
                this.Save();
            }

            return resultSequence;
        }

        /// <summary>
        /// Only acts when the job has no slot. Each slot from the object factory is tried in order,
        /// and the first one for which the standard's measurement collection has a measurement is
        /// chosen. A null standard or an existing slot leaves everything unchanged.
        /// </summary>
        public void InitSlot(IDependentStandard dependentStandard)
        {
            if (dependentStandard == null)
            {
                return;
            }

            if (this.Slot == null)
            {
                foreach (var slot in ColibriBusinessObjectFactory.GetAllSlots())
                {
                    // A standard with a MasterStandard uses its own measurement collection when it
                    // has one and otherwise the master's. A standard without a master always uses
                    // its own collection.
                    var spDs = dependentStandard.MasterStandard != null ? (dependentStandard.HasSpectrumMeasCollection ? dependentStandard.SpectrumMeasCollection : dependentStandard.MasterStandard.SpectrumMeasCollection) : dependentStandard.SpectrumMeasCollection;
                    if (spDs.HasSpectrumMeasForSlot(slot) > 0)
                    {
                        this.Slot = slot;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Saves after removing.
        /// </summary>
        public void RemoveDependentStandard(IDependentStandard dependentStandard)
        {
            this.RemoveDependentStandard(dependentStandard, true);
        }

        /// <summary>
        /// Resets the standards cache and the colour preview even when the standard has no result
        /// in this job; only an existing result is removed, through RemoveResult with the given
        /// save flag.
        /// </summary>
        public void RemoveDependentStandard(IDependentStandard dependentStandard, bool doSave)
        {
            this.standards = null;
            this.FolderRow.SetColorPreviewNull();
            IResult result = this.GetResult(dependentStandard);
            if (result != null)
            {
                this.RemoveResult(result, doSave);
            }
        }

        /// <summary>
        /// A missing folder row or a null Passed column reads as UNDEFINED. The setter writes the
        /// code only when it differs, so assigning the same value leaves the row unchanged.
        /// </summary>
        public IPassed PassedAttribute
        {
            get
            {
                var row = this.FolderRow;
                if (row == null || row.IsPassedNull())
                {
                    return Passed.UNDEFINED;
                }

                return Passed.GetPassed(row.Passed);
            }

            set
            {
                if (this.FolderRow.IsPassedNull() ||
                    this.FolderRow.Passed != value.Code)
                {
                    this.FolderRow.Passed = value.Code;
                }
            }
        }

        /// <summary>
        /// Collects the illuminant/observer of each limit of one standard into a HashSet, so
        /// duplicates are merged by their equality. The enumeration order is not the order of the
        /// limits.
        /// </summary>
        public IEnumerator<IIlluminantObserver> GetIlluminantObserverEnum(
            IDependentStandard standard)
        {
            /* retrieve all types */
            HashSet<IIlluminantObserver> observers = new HashSet<IIlluminantObserver>();

            using (var limitEnumerator = standard.LimitEnum)
            {
                while (limitEnumerator.MoveNext())
                {
                    observers.Add(limitEnumerator.Current.IlluminantObserver);
                }
            }

            return observers.GetEnumerator();
        }

        /// <summary>
        /// Same as GetIlluminantObserverEnum, but across the limits of every dependent standard;
        /// substrate limits are not included because DependentStandards leaves the substrate out.
        /// </summary>
        public IEnumerator<IIlluminantObserver> AllIlluminantObserverEnum
        {
            get
            {
                /* retrieve all types */
                HashSet<IIlluminantObserver> observers = new HashSet<IIlluminantObserver>();

                using (var standardEnumerator = this.DependentStandardEnum)
                {
                    while (standardEnumerator.MoveNext())
                    {
                        using (var limitEnumerator = standardEnumerator.Current.LimitEnum)
                        {
                            while (limitEnumerator.MoveNext())
                            {
                                observers.Add(limitEnumerator.Current.IlluminantObserver);
                            }
                        }
                    }
                }

                return observers.GetEnumerator();
            }
        }

        /// <summary>
        /// Unlike the observer enumerators, this list keeps one entry per limit in standard and
        /// limit order, so equal conditions from different limits appear more than once.
        /// </summary>
        public IList<ICoordCalcCondition> AllICoordCalcCondition
        {
            get
            {
                /* retrieve all types */
                IList<ICoordCalcCondition> ccc = new List<ICoordCalcCondition>();

                using (var standardEnumerator = this.DependentStandardEnum)
                {
                    while (standardEnumerator.MoveNext())
                    {
                        using (var limitEnumerator = standardEnumerator.Current.LimitEnum)
                        {
                            while (limitEnumerator.MoveNext())
                            {
                                ccc.Add(limitEnumerator.Current.CoordCalcCondition);
                            }
                        }
                    }
                }

                return ccc;
            }
        }

        /// <summary>
        /// A null standard gives null; otherwise the lookup is by the standard's OID.
        /// </summary>
        public IResult GetResult(IStandard standard)
        {
            if (standard == null)
            {
                return null;
            }

            return this.GetResult(standard.OID);
        }

        /// <summary>
        /// Linear scan over all results, including the substrate result, returning the first one
        /// whose dependent standard has this OID, or null.
        /// </summary>
        public IResult GetResult(Guid standardOid)
        {
            using (var resultEnumerator = this.AllResultEnum)
            {
                while (resultEnumerator.MoveNext())
                {
                    IResult result = resultEnumerator.Current;
                    if ((result.DependentStandard != null) &&
                        (result.DependentStandard.OID == standardOid))
                    {
                        return result;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Assigns SortOrder 1, 2, 3… in list order, re-sorts the result list and drops the
        /// standards cache. Each sample must have a result in this job; otherwise GetResult returns
        /// null and the assignment throws. Results not in the list keep their old sort order.
        /// </summary>
        public void ReorderStandards(List<ISample> samples)
        {
            var i = 1;
            foreach (var sample in samples)
            {
                this.GetResult(sample.OID).SortOrder = i;
                i++;
            }
            this.SortResultList();
            this.standards = null;
        }

        /// <summary>
        /// Only checks the current user's JobEdit permission; the job's own state plays no part.
        /// </summary>
        public bool MayEditStandards()
        {
            return ColibriBusinessObjectFactory.HasCurrentUserPermission(Permission.JobEdit);
        }

        /// <summary>
        /// Clone chain defaults: save the copy, include standards, leave out samples, include the
        /// design.
        /// </summary>
        public IJob Clone()
        {
            return Clone(true);
        }

        public IJob Clone(bool doSave)
        {
            return Clone(doSave, true);
        }

        public IJob Clone(bool doSave, bool includeStandards)
        {
            return Clone(doSave, includeStandards, false);
        }

        public IJob Clone(bool doSave, bool includeStandards, bool includeSamples)
        {
            return Clone(doSave, includeStandards, includeSamples, true);
        }

        /// <summary>
        /// Builds a new job and copies, in this order, row fields and blob, partner links,
        /// standards, substrate, job limits, report settings, custom properties and the design
        /// link. When doSave is set the copy is saved before the standards are added and again at
        /// the end.
        /// </summary>
        public IJob Clone(bool doSave, bool includeStandards, bool includeSamples, bool includeDesign)
        {
            // The copy is created through the object factory and configured below before it is
            // saved.
            JobImpl ret = (JobImpl) ColibriBusinessObjectFactory.CreateJob(false);
            
            // A loaded blob dataset is compressed back into this job's Blob first, so edits not
            // yet saved are carried over when Blob is copied to the clone below.
            if (blobQcJobDs != null)
                this.Blob = StreamCompressor.Compress(blobQcJobDs);
            var thisFolderRow = this.FolderRow;
            
            var folderRow = ret.FolderRow;
            folderRow.FolderType = thisFolderRow.FolderType;

            // Inside a QC job sample report context the copy keeps the same name; elsewhere the
            // clone suffix is appended.
            if (!QcJobSampleReportContext.IsQcJobSampleReport)
                ret.Name = this.Name + LiteralsResx.JOB_CLONE_EXTENSION;
            else
                ret.Name = this.Name;
            ret.Slot = this.Slot;
            ret.Memo = this.Memo;
            ret.ResultStrategyAttribute = this.ResultStrategyAttribute;
            ret.ColorimetrySampleType = this.ColorimetrySampleType;
            ret.Blob = this.Blob;
            // A null measure policy is copied as 0, so the clone does not inherit a null column.
            folderRow.MeasurePolicy = thisFolderRow.IsMeasurePolicyNull() ? 0 : thisFolderRow.MeasurePolicy;

            // Partner links are copied by scanning the UserGroup_Folder rows of this folder and
            // skipping deleted rows. Each link keeps its type, and a null type becomes 0. The
            // two-argument base AddPartner is used, so owner links stay owner links.
            var folderEnumerator = this.FolderBO.UserGroup_Folder.GetEnumerator();
            if (folderEnumerator == null)
            {
                throw new Exception("UserGroup_Folder enumerator is null!");
            }

            while (folderEnumerator.MoveNext())
            {
                FolderBO.UserGroup_FolderRow row = (FolderBO.UserGroup_FolderRow) folderEnumerator.Current;
                if((row.RowState != DataRowState.Deleted) && (row.Folder_OID == this.OID))
                    ret.AddPartner(ColibriBusinessObjectFactory.GetPartner(row.ColibriUserGroup_OID), (PARTNER_FOLDER_TYPE) (row.IsTypeNull()? 0 : row.Type));
            }
            

            // This first save stores the clone before any results referring to it are created.
            if (doSave)
            {
                ret.Save();
            }

            // Standards without a Fulltone reference are cloned first, and their clones are
            // collected in fullTones keyed by the original OID. Standards with a Fulltone follow,
            // so their breakdown clones can reuse the copies already made. Each copy gets the
            // original's sort order as an override, so the order is kept.
            if (includeStandards)
            {
                IList<IDependentStandard> dependentStandardList = this.DependentStandardList;

                // The two lists together contain every dependent standard exactly once, since
                // Fulltone is either null or not.
                List<IDependentStandard> standardsOnlyList = dependentStandardList.Where(i => i.Fulltone == null)
                    .ToList();
                List<IDependentStandard> fullToneList = dependentStandardList.Where(i => i.Fulltone != null)
                    .ToList();
                
                // Dictionary.Add cannot meet a duplicate key here because DependentStandards
                // already holds each OID only once.
                Dictionary<Guid, int?> sortOrderByStandardOidDictionary = new Dictionary<Guid, int?>();
                foreach (var dependentStandard in dependentStandardList)
                {
                    var result = this.GetResult(dependentStandard);
                    sortOrderByStandardOidDictionary.Add(dependentStandard.OID, result?.SortOrder);
                }
                
                var fullTones = new Dictionary<Guid, IDependentStandard>();
                foreach (var fullToneStandard in standardsOnlyList)
                {
                    // The lookup always succeeds because every standard was added above. The value
                    // is null only when the original had no result, and then the clone's sort
                    // order is derived as for a new standard.
                    var sortOrderOverride = sortOrderByStandardOidDictionary.TryGetValue(fullToneStandard.OID, out int? tmpSortOrder) ? tmpSortOrder : null;
                    fullTones.Add(fullToneStandard.OID, this.CloneAndSaveDependentStandard(doSave, includeSamples, ret, fullToneStandard, null, sortOrderOverride));
                }
                foreach (var dependentStandard in fullToneList)
                {
                    var sortOrderOverride = sortOrderByStandardOidDictionary.TryGetValue(dependentStandard.OID, out int? tmpSortOrder) ? tmpSortOrder : null;
                    this.CloneAndSaveDependentStandard(doSave, includeSamples, ret, dependentStandard, fullTones, sortOrderOverride);
                }
            }

            /* clone substrate */
            var substrate = this.Substrate;
            // The substrate itself is not copied; the clone gets a result pointing to the same
            // substrate. If a cloned standard already brought this substrate in,
            // AddDependentStandard finds the existing result and adds nothing.
            if (substrate != null)
            {
                ret.AddDependentStandard(substrate, false);

                if (doSave)
                {
                    substrate.Save();
                }
            }

            // HasJobLimits has just filled the limitHolderStandard cache through
            // GetLimitHolderStandard, so the field read below is set. The clone gets its own
            // holder with copied limits and white base.
            if (this.HasJobLimits)
            {
                var newJobLimitHolderStandard = ret.GetLimitHolderStandard(true);
                newJobLimitHolderStandard.CopyLimitsFrom(this.limitHolderStandard);
                newJobLimitHolderStandard.WhiteBase = this.limitHolderStandard.WhiteBase;
            }

            // Every report template row of this job is added again under the clone's OID.
            if (this.ReportSettingsBO != null)
            {
                foreach (var reportSettingsRow in this.ReportSettingsBO.ReportSettings)
                {
                    ret.ReportSettingsBO.AddReportTemplate(ret.OID, reportSettingsRow);
                }
            }

            // Custom property values are copied under the clone's OID.
            ret.Properties = this.CloneProperties(ret.OID);

            // Templates are never linked to a design. For other jobs, the clone joins the same
            // design, which is fetched fresh by OID and saved when doSave is set.
            if (includeDesign && !IsTemplate)
            {
                /* add new job to design */
                var designOid = (this.Design?.OID) ?? Guid.Empty;
                if (Guid.Empty != designOid)
                {
                    // The design is fetched by OID rather than through the cached Design instance
                    // before the clone is added to it.
                    var design = ColibriBusinessObjectFactory.GetDesign(designOid);
                    design.AddJob(ret);
                    if (doSave)
                    {
                        /* also save design */
                        design.Save();
                    }
                }
            }

            // This final save stores everything added after the first save: substrate, limits,
            // report settings, properties and the design link.
            if (doSave)
            {
                ret.Save();
            }

            return ret;
        }

        /* factor out to new function call to be called recursively */
        private IDependentStandard CloneAndSaveDependentStandard(bool doSave, bool includeSamples, JobImpl ret, IDependentStandard currentStandard,
            Dictionary<Guid, IDependentStandard> fullTones, int? sortOrderOverride)
        /* fulltons are used as a cache to avoid cloning of same fulltone standards for multiple breakdown levels */
        {
            // Adds one standard of this job to the clone ret and returns the standard used. When
            // the clone measures its standards, a separate copy is made, or an already copied
            // breakdown is reused through fullTones. Otherwise the clone links the newest version
            // of the same standard. When includeSamples is set, the original's physical samples
            // are added under the same sequence numbers.
            IDependentStandard standard;

            // A null ret counts as not measuring standards, so the newest version is linked and
            // nothing is added to any job.
            if (ret?.MeasureStandard == true)
            {
                IDependentStandard standardFromFulltone;
                // Clone passes null for fullTones in its first pass, so the lookup, which reads
                // currentStandard.Fulltone, only runs in the second pass, where every standard has
                // a Fulltone.
                if (this.TryGetBreakdownFromFulltones(currentStandard, fullTones, out standardFromFulltone))
                {
                    standard = standardFromFulltone;    
                }
                else
                {
                    /* first time use of current fulltone: create a new clone */
                    if (currentStandard.IsDependentStandardOrDependentStandardBreakdown)
                    {
                        /* Replace old BreakdownLevel Standard by new BL Standards Clone */
                        /* get newest version of old standard */
                        ISample originStandard = currentStandard.NewestStandard;
                        /* now create BL clone from newest version */
                        standard = ((IDependentStandard) originStandard.Clone(false, true, false,
                            false, false));

                        /* get Y100 */
                        ISample fulltone = currentStandard.MasterStandard ?? currentStandard.Fulltone.MasterStandard;
                        // The full-tone base, taken from MasterStandard or else the fulltone's
                        // master, is cloned too, and the new breakdown copy, or its fulltone, is
                        // added to that copy.
                        ISample toneStandard =
                            (SampleImpl) fulltone.Clone(false, true, false, false, false);

                        /* add new BL standard (with BL level) to new fulltone */
                        ((SampleImpl) toneStandard).AddDependentStandard(standard.Fulltone ?? standard);
                        // The copied full-tone base is saved only on the saving path, like every
                        // other copy in this method.
                        if (doSave)
                        {
                            toneStandard.Save();
                        }
                    }
                    else
                    {
                        /* get newest version of old standard */
                        ISample originStandard = currentStandard.NewestStandard;

                        /* now create clone from newest version */
                        standard = ((IDependentStandard) originStandard.Clone(false, true, false,
                            false, false));
                    }

                    /* add fullToneStandard to clone */
                    if (standard.Fulltone != null)
                    {
                        // If the copy's fulltone was copied earlier, that copy is reused, so
                        // breakdown levels of one fulltone share a single copy.
                        IDependentStandard tempCloning;
                        if (fullTones != null &&
                            fullTones.TryGetValue(standard.Fulltone.OID,
                                out tempCloning))
                        {
                            standard.Fulltone = tempCloning;
                        }
                        else
                        {
                            // Otherwise the newest version of the fulltone is copied and saved
                            // when doSave is set. It is cached when a cache was passed, and the
                            // first-pass call passes none.
                            IDependentStandard tempClone = ((IDependentStandard)standard.Fulltone.NewestStandard.Clone(false, true, false, false, false));
                            if (doSave)
                                tempClone.Save();
                            fullTones?.Add(standard.Fulltone.OID, tempClone);
                            standard.Fulltone = tempClone;
                        }
                    }
                }
            }
            else
            {
                /* get newest version of old standard */
                standard = (IDependentStandard)currentStandard.NewestStandard;
            }
            
            // The sort-order override keeps the clone's order equal to the original's.
            ret?.AddDependentStandard(standard, doSave, sortOrderOverride);

            // Saves the standard that was linked: a new copy, or the newest version of the
            // original.
            if (doSave)
            {
                standard.Save();
            }

            if (includeSamples)
            {
                // The samples come from the original job's result, while the new entries are
                // attached to the clone's standard.
                var result = this.GetResult(currentStandard);
                using (var resultSequenceEnum = result.GetResultSequenceEnum())
                {
                    while (resultSequenceEnum.MoveNext())
                    {
                        IResultSequence resultSequence = resultSequenceEnum.Current;

                        ISample physicalSample = resultSequence.PhysicalSample;

                        // Each sample is added with its active flag and sequence number, without
                        // saving, keeping the sample's substrate and its dates and thickness.
                        if(physicalSample != null)
                            ret?.AddPhysicalSample(resultSequence.IsActive,
                                physicalSample, standard, false,
                                true, resultSequence.Sequence, true);
                    }
                }
            }

            return standard;
        }

        /// <summary>
        /// Looks up the copy of the standard's fulltone in the cache and returns its breakdown
        /// level whose value matches currentStandard's. The tolerance is double.Epsilon, so only
        /// exactly equal levels match: 50.0 matches 50.0 but not 50.000001. Returns false with a
        /// null result when the cache is null or holds no copy.
        /// </summary>
        private bool TryGetBreakdownFromFulltones(IDependentStandard currentStandard, Dictionary<Guid, IDependentStandard> fullTones, out IDependentStandard standard)
        {
            standard = null;
            if (fullTones != null && fullTones.TryGetValue(currentStandard.Fulltone.OID,
                                    out IDependentStandard fulltone))
            {
                standard = fulltone.BreakdownLevels.FirstOrDefault(i => Math.Abs(i.BreakdownLevel - currentStandard.BreakdownLevel) < double.Epsilon);
                return (standard != null);
            }

            return false;
        }
        
        /// <summary>
        /// Takes the distinct assigned users that are notification subscribers and have an e-mail
        /// address, as filtered by GetAssignedUsers(true, true), and returns their addresses in
        /// table order.
        /// </summary>
        public List<string> AssignedUsersEmailAddresses()
        {
            var assignedUsers = this.GetAssignedUsers(true, true);

            var retList = new List<string>(assignedUsers.ColibriUser.Count);

            foreach (ColibriUserDS.ColibriUserRow row in assignedUsers.ColibriUser)
            {
                retList.Add(row.EMail);
            }

            return retList;
        }

        /// <summary>
        /// PASSED and FAILED are stored as their override forms, and the override values are stored
        /// as given. UNDEFINED runs the calculation and stores its result, so a stored override is
        /// replaced by the calculated value. Any other value changes nothing.
        /// </summary>
        public void SetOverridePassed(IPassed overridePassed)
        {
            if ((overridePassed == Passed.OVERRIDE_PASSED) ||
                (overridePassed == Passed.OVERRIDE_FAILED))
            {
                this.PassedAttribute = overridePassed;                
            }

            if (overridePassed == Passed.PASSED)
            {
                this.PassedAttribute = Passed.OVERRIDE_PASSED;               
            }

            if (overridePassed == Passed.FAILED)
            {
                this.PassedAttribute = Passed.OVERRIDE_FAILED;
            }

            if (overridePassed == Passed.UNDEFINED)
            {
                this.PassedAttribute = this.CalculatedPassedInfo;
            }
        }

        /// <summary>
        /// Returns the stored value only when it is one of the two override codes; a calculated
        /// result reads as UNDEFINED.
        /// </summary>
        public IPassed OverridePassed
        {
            get
            {
                if ((this.PassedAttribute == Passed.OVERRIDE_PASSED) ||
                    (this.PassedAttribute == Passed.OVERRIDE_FAILED))
                {
                    return this.PassedAttribute;
                }

                return Passed.UNDEFINED;
            }
        }

        /// <summary>
        /// Each read runs the whole calculation, including its side effects: the slot may be set,
        /// temporary tone spreads are written to physical samples, and PassedAttribute is updated.
        /// </summary>
        public IPassed CalculatedPassedInfo
        {
             get { return CalculatePassedInfo();

            }
            
        }        

        /// <summary>
        /// Runs three passes over the dependent standards. The first collects cyan, magenta and
        /// yellow dot gains per sequence and breakdown level. The second writes the resulting tone
        /// spread to every measured sample. The third combines each result's passed state into the
        /// job's state.
        /// </summary>
        public IPassed CalculatePassedInfo()
        {
            /* JobImpl = FolderImpl */
            this.InitSlot();

            // Passed.UNDEFINED is the starting value that Passed.Max combines with each standard's
            // state.
            IPassed passedInfo = Passed.UNDEFINED;
            var slot = this.Slot;
                        
            IResultStrategy resultStrategy = ResultStrategyAttribute;
            
            /* Container containing DeltaGot/DeltaGain Tuple for each sequence that has measurement in this job*/
            Dictionary<int, DeltaGotGainTupleContainer> containersPerSequence = new Dictionary<int, DeltaGotGainTupleContainer>();

            /* get DeltaGot DeltaGain Tuples for Tone Spread calculation */
            foreach (var standard in this.DependentStandards)
            {
                // A standard with an undefined print type falls back to its fulltone's print type,
                // so breakdown levels count as the colour of their full tone.
                var ret = standard.GetPrintType();

                if ((ret == ClassicPrintType.Undefined) && (standard.Fulltone != null))
                    ret = standard.Fulltone.GetPrintType();
                
                // Only tone-spread print types contribute dot gains; the spread is still written
                // to every standard's samples in the second pass.
                if (ret.IsForToneSpread)
                {
                    // The using declaration disposes the enumerator at the end of each loop
                    // iteration. A result must exist for each dependent standard, which holds
                    // because DependentStandards is built from the results.
                    using var resultSequenceEnumerator = this.GetResult(standard).GetResultSequenceEnum();

                    {
                        while (resultSequenceEnumerator.MoveNext())
                        {
                            IResultSequence resultSequence = resultSequenceEnumerator.Current;

                            if (resultSequence == null)
                            {
                                continue;
                            }
                            
                            int sequence = resultSequence.Sequence;

                            if (!containersPerSequence.TryGetValue(sequence, out DeltaGotGainTupleContainer container))
                            {
                                container = new DeltaGotGainTupleContainer();
                                containersPerSequence.Add(sequence, container);
                            }

                            // The breakdown level is truncated to an int key, so 50.7 and 50.2
                            // share key 50.
                            int breakdownLevel = (int) standard.BreakdownLevel;
                            if (!container.TuplesPerBreakdown.TryGetValue(breakdownLevel, out var tuples))
                            {
                                tuples = new DeltaDotGainTuple();
                                container.TuplesPerBreakdown.Add(breakdownLevel, tuples);
                            }
                            
                            // The dot gain comes from the sequence's colour difference under the
                            // global observer and illuminant, for the job's slot. Any missing step
                            // yields NaN.
                            double deltaGotGain = resultSequence.GetColorDifference(new CoordCalcConditionImpl(ColorimetryGlobals.OBSERVER, ColorimetryGlobals.Illuminant))?.GetColorDifferenceRow(slot)?.DeltaDotGain ?? double.NaN;
                            using (var fulltoneMeasurementEnumerator = standard.Fulltone?.GetCompatibleSpectrumMeasEnum(slot))
                            using (var substrateMeasurementEnumerator = standard.Substrate?.GetCompatibleSpectrumMeasEnum(slot))
                            {
                                // Sequences whose fulltone has no compatible measurement for the
                                // slot stop here, but their container and tuple entries already
                                // exist. Such tuples keep null channels, which read as NaN in the
                                // second pass.
                                if (fulltoneMeasurementEnumerator == null ||
                                    !fulltoneMeasurementEnumerator.MoveNext() ||
                                    fulltoneMeasurementEnumerator.Current == null)
                                {
                                    continue;
                                }

                                /* just take first fitting */
                                var whitebase = substrateMeasurementEnumerator == null ||
                                                !substrateMeasurementEnumerator.MoveNext() ||
                                                substrateMeasurementEnumerator.Current?.DefaultOverWhiteSpectrum?.YData == null
                                    ? Constants.DEFAULT_WHITEBASE()
                                    : substrateMeasurementEnumerator.Current.DefaultOverWhiteSpectrum.YData;

                                // Print types other than cyan, magenta and yellow leave the tuple
                                // unchanged even when marked for tone spread.
                                if ((ClassicPrintType.Cyan == ret))
                                {
                                    tuples.Cyan = deltaGotGain;
                                }
                                else if ((ClassicPrintType.Magenta == ret))
                                {
                                    tuples.Magenta = deltaGotGain;
                                }
                                else if ((ClassicPrintType.Yellow == ret))
                                {
                                    tuples.Yellow = deltaGotGain;
                                }
                            }
                        }
                    }
                }
            }

            // Logs how many sequence numbers got a dot-gain container.
            Log.DebugFormat("containersPerSequence.Count: {0}", containersPerSequence.Count);

            /* set Temp ToneSpread for each Result(!) */
            foreach (var standard in this.DependentStandards)
            {
                // This pass covers all dependent standards, not only tone-spread ones, so every
                // measured sample with a matching sequence and breakdown level gets a spread
                // value.
                using var resultSequenceEnumerator = this.GetResult(standard).GetResultSequenceEnum();
                {
                    while (resultSequenceEnumerator.MoveNext())
                    {
                        var resultSequence = resultSequenceEnumerator.Current;

                        // Sequences without a physical sample are skipped because the spread is
                        // stored on the sample.
                        if (resultSequence?.PhysicalSample != null)
                        {
                            var sequence = resultSequence.Sequence;
                            if (containersPerSequence.TryGetValue(sequence, out DeltaGotGainTupleContainer container))
                            {
                                // The level comes from the sequence's own standard and is
                                // truncated as in the first pass, so keys line up.
                                var breakdownLevel = (int) resultSequence.DependentStandard.BreakdownLevel;
                                if (container.TuplesPerBreakdown.TryGetValue(breakdownLevel, out var tuple))
                                {
                                    // A missing channel becomes NaN. Enumerable.Min returns NaN
                                    // when any element is NaN, so the spread below is NaN unless
                                    // all three channels were measured.
                                    double[] singleGotGains = { tuple.Cyan ?? double.NaN, tuple.Magenta ?? double.NaN, tuple.Yellow ?? double.NaN };

                                    // Spread is the largest minus the smallest channel dot gain.
                                    // Example: cyan 12, magenta 15, yellow 14 gives 15 − 12 = 3.
                                    var toneSpread = singleGotGains.Max() - singleGotGains.Min();
                                    resultSequence.PhysicalSample.TempToneSpread = toneSpread;
                                    // hack: also store it in specific "HackForAverage"
                                    resultSequence.PhysicalSample.TempToneSpreadOverrideHackForAverage = toneSpread;

                                    // The mid-tone spread is kept only for breakdown level 50;
                                    // every other level stores NaN.
                                    resultSequence.PhysicalSample.TempMidToneSpread = (breakdownLevel == 50) ? toneSpread : double.NaN;
                                }
                            }
                        }
                    }
                }
            }

            /* get Result.Passed for each DS */
            foreach (var standard in this.DependentStandards)
            {
                int maxDE;
                // Each result judges its own pass state for the job's slot and result strategy.
                var standardPassed = this.GetResult(standard).GetPassed(slot, resultStrategy, out maxDE);
                // Passed.Max combines the running state with each standard's state.
                passedInfo = Passed.Max(passedInfo, standardPassed);

                /* show failed as soon as something failed */
                if (passedInfo == Passed.FAILED)
                {
                    // Once the combined state is FAILED, the remaining standards are not
                    // evaluated.
                    break;
                }
            }

            /*need to check for error case, when user made an other decision than the calculated passed info 
            should only be overridden as long the standard itself is not changed
            set the user decision AFTER the calculated passed info is known*/
            if (this.PassedAttribute != Passed.OVERRIDE_FAILED &&
                this.PassedAttribute != Passed.OVERRIDE_PASSED)
            {
                // The calculated state is stored only when no override is present, so a user's
                // decision survives recalculation. The calculated value is returned either way.
                this.PassedAttribute = passedInfo;
            }
            return passedInfo;
        }        

        /// <summary>
        /// Reading this property runs the full CalculatePassedInfo with all its side effects.
        /// </summary>
        public IPassed DisplayPassedInfo
        {
            /* OVERRIDE FAILED is not required since Job Status will
                      * decide on display of this value 
                      * but we need to keep user decision 
                      * in order not to overwrite any "override" decisions with 
                      * result of a recalculated PassedInfo (lost user decision)
                      */
            get { return CalculatedPassedInfo; 
                
        }
        
    }

        /// <summary>
        /// A null strategy code reads as the strategy for code 0, and assigning null clears the
        /// column.
        /// </summary>
        public IResultStrategy ResultStrategyAttribute
        {
            get
            {
                var folderRow = this.FolderRow;
                if (folderRow.IsStrategyCodeNull())
                {
                    return ResultStrategy.GetFromCode(0);
                }

                return ResultStrategy.GetFromCode(folderRow.StrategyCode);
            }

            set
            {
                var folderRow = this.FolderRow;
                if (value == null)
                {
                    folderRow.SetStrategyCodeNull();
                    return;
                }

                folderRow.StrategyCode = value.Code;
            }
        }

        /// <summary>
        /// Keeps an existing slot. Otherwise it searches the dependent standards in order and, for
        /// each, the factory's slots in order, and stores and returns the first slot for which the
        /// standard's own collection has any measurement. Unlike InitSlot(standard), it does not
        /// fall back to a master standard's collection. Returns null when nothing matches.
        /// </summary>
        public ISlot InitSlot()
        {
            if (this.Slot != null)
            {
                return Slot;
            }

            using (var enumerator = this.DependentStandardEnum)
            {
                // The slot list is fetched once and reused for every standard.
                var slots = ColibriBusinessObjectFactory.GetAllSlots();

                while (enumerator.MoveNext())
                {
                    foreach (var slot in slots)
                    {
                        // Uses the standard's own SpectrumMeasCollection directly.
                        if(enumerator.Current.SpectrumMeasCollection.GetSpectrumMeasEnum(slot).MoveNext())
                        {
                            Slot = slot;
                            return slot;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// This and the following policy properties each read or write one flag of the
        /// MeasurePolicy column through MEASURE_POLICY, so they share the same row value. Clone
        /// copies the whole column at once.
        /// </summary>
        public bool MeasureStandard
        {
            get
            {
                return MEASURE_POLICY.IsSet(this.FolderRow, MEASURE_POLICY_TYPE.MEASURE_STANDARD);
            }
            set
            {
                MEASURE_POLICY.Set(this.FolderRow, MEASURE_POLICY_TYPE.MEASURE_STANDARD, value);
            }
        }

        public bool MeasureBlackWhite
        {
            get
            {
                return MEASURE_POLICY.IsSet(this.FolderRow, MEASURE_POLICY_TYPE.MEASURE_BLACK_WHITE);
            }
            set
            {
                MEASURE_POLICY.Set(this.FolderRow, MEASURE_POLICY_TYPE.MEASURE_BLACK_WHITE, value);
            }
        }

        public bool AllowEditSamples
        {
            get
            {
                return MEASURE_POLICY.IsSet(this.FolderRow, MEASURE_POLICY_TYPE.ALLOW_EDIT_SAMPLES);
            }
            set
            {
                MEASURE_POLICY.Set(this.FolderRow, MEASURE_POLICY_TYPE.ALLOW_EDIT_SAMPLES, value);
            }
        }

        public bool AllowSwapStandard
        {
            get
            {
                return MEASURE_POLICY.IsSet(this.FolderRow, MEASURE_POLICY_TYPE.ALLOW_SWAP_STANDARD);
            }
            set
            {
                MEASURE_POLICY.Set(this.FolderRow, MEASURE_POLICY_TYPE.ALLOW_SWAP_STANDARD, value);
            }
        }

        public bool OmitPostMeasureWindow
        {
            get
            {
                return MEASURE_POLICY.IsSet(this.FolderRow, MEASURE_POLICY_TYPE.OMIT_POST_MEASURE_WINDOW);
            }
            set
            {
                MEASURE_POLICY.Set(this.FolderRow, MEASURE_POLICY_TYPE.OMIT_POST_MEASURE_WINDOW, value);
            }
        }

        public bool SequentialMode
        {
            get
            {
                return MEASURE_POLICY.IsSet(this.FolderRow, MEASURE_POLICY_TYPE.SEQUENTIAL_MODE);
            }
            set
            {
                MEASURE_POLICY.Set(this.FolderRow, MEASURE_POLICY_TYPE.SEQUENTIAL_MODE, value);
            }
        }

        /// <summary>
        /// With no dependent standards this reports true whatever the stored flag says; otherwise
        /// it matches SequentialMode.
        /// </summary>
        public bool DisplaySequentialMode
        {
            get
            {
                if (this.DependentStandards.Count == 0)
                {
                    return true;
                }
                return MEASURE_POLICY.IsSet(this.FolderRow, MEASURE_POLICY_TYPE.SEQUENTIAL_MODE);
            }
        }

        public bool MultiStandardSamples
        {
            get
            {
                return MEASURE_POLICY.IsSet(this.FolderRow, MEASURE_POLICY_TYPE.MULTI_STANDARD_SAMPLES);
            }
            set
            {
                MEASURE_POLICY.Set(this.FolderRow, MEASURE_POLICY_TYPE.MULTI_STANDARD_SAMPLES, value);
            }
        }

        public bool JobBeforeStandardLimits
        {
            get
            {
                return MEASURE_POLICY.IsSet(this.FolderRow, MEASURE_POLICY_TYPE.JOB_BEFORE_STANDARD_LIMITS);
            }
            set
            {
                MEASURE_POLICY.Set(this.FolderRow, MEASURE_POLICY_TYPE.JOB_BEFORE_STANDARD_LIMITS, value);
            }
        }

        /// <summary>
        /// A job counts as a template only when its folder type is QcTemplate.
        /// </summary>
        public bool IsTemplate {
            get
            {
                return this.FolderRow.FolderType == (int) FolderType.QcTemplate;
            }
        }

        /// <summary>
        /// Includes the design link.
        /// </summary>
        public IJob CreateJobFromTemplate()
        {
            return this.CreateJobFromTemplate(true);
        }

        /// <summary>
        /// Builds an unsaved clone with standards but without samples, then turns it into a normal
        /// job. Its name is emptied, its folder type becomes QcJob, QCMethodName records the
        /// template's name and a new change log is attached. The caller must save the result.
        /// </summary>
        public IJob CreateJobFromTemplate(bool includeDesign)
        {
            var j = this.Clone(false, true, false, includeDesign);
            j.Name = string.Empty;
            j.FolderType = FolderType.QcJob;
            j.QCMethodName = this.Name;
            j.ChangeLog = new ChangeLogImpl(this.OID, EntityType.QcJob, new ChangeLogDs());
            return j;
        }

        /// <summary>
        /// Does not load the blob; it only reports whether BlobQCJobDS or InitBlob has already
        /// created it.
        /// </summary>
        public bool HasBlobQCJobDS()
        {
            return this.blobQcJobDs != null;
        }
        
        /// <summary>
        /// Loads or creates the dataset on first access.
        /// </summary>
        public BlobQCJobDS BlobQCJobDS
        {
            get
            {
                this.InitBlob();
                return this.blobQcJobDs;
            }
        }
        
        /// <summary>
        /// Decompresses the stored Blob when there is one. Otherwise it starts from a new dataset
        /// merged with the factory's default. Several properties below read Blob[0] directly and
        /// rely on this providing a first row.
        /// </summary>
        public void InitBlob()
        {
            if (this.blobQcJobDs != null)
            {
                return;
            }

            // Blob is read through the inherited property; Save writes it back only when the XML
            // changed.
            var blob = this.Blob;
            if (blob != null)
            {
                blobQcJobDs = StreamCompressor.DeCompressToDataSet<BlobQCJobDS>(blob);
            }
            else
            {
                blobQcJobDs = new BlobQCJobDS();
                // Merging the default dataset gives a new job the default options and rows.
                blobQcJobDs.Merge(ColibriBusinessObjectFactory.GetDefaultBlobQCJobDS());
            }
        }
        
        /// <summary>
        /// Returns the job attributes as stable keys with localized labels. Dates go through
        /// dateTimeToString, or the default local-time formatter when none is given.
        /// </summary>
        public KeyValuePairs GetJobAttributes(bool useDisplayValue, Func<DateTime?, string> dateTimeToString = null)
        {
            if (dateTimeToString == null)
            {
                dateTimeToString = this.defaultDateTimeToDisplayFunction;
            }

            /* cache literal instance for performance */
           Literals literals = Literals.Instance;

            // Each Put stores a key, its localized label and a display value.
            KeyValuePairs ret = new KeyValuePairs();
            // For a multi-job report, names, IDs and brands come from JobReportInfo, the user is
            // the current user and the creation date is the current UTC time; the single-job
            // fields are left out.
            if (this.JobReportInfo != null && this.JobReportInfo.IsMultiJobReport)
            {
                ret.Put("Name", literals.GetLiteral("NAME"), this.JobReportInfo.JobNames);
                ret.Put("ID", literals.GetLiteral("ID"), this.JobReportInfo.JobIDs);
                // The current user comes from an IUserState created through the service locator.
                var userState = ServiceLocator.ObjectFactory.Create<IUserState>();
                ret.Put("UserName", literals.GetLiteral("USER_NAME"), userState.GetUserId());
                ret.Put("Created", literals.GetLiteral("CREATION_DATE"), dateTimeToString(DateTime.UtcNow));
                ret.Put("Brand", CustomizedLiterals.Brand, this.JobReportInfo.BrandNames);
                
            }
            else
            {
                // Values read from the job itself; Slot fields fall back to "-" or an empty string
                // when no slot is set.
                ret.Put("Name", literals.GetLiteral("NAME"), this.Name);        
                ret.Put("ID", literals.GetLiteral("ID"), this.ID);
                ret.Put("UserName", literals.GetLiteral("USER_NAME"), this.UserName);
                ret.Put("Status", literals.GetLiteral("LIFECYCLE_STATUS"), this.Status.ToString());
                ret.Put("Created", literals.GetLiteral("CREATION_DATE"), dateTimeToString(this.FolderRow.CreationDate));
                ret.Put("Modified", literals.GetLiteral("MODIFICATION_DATE_LONG"), dateTimeToString(this.ModificationDate));
                ret.Put("QCMethodName", literals.GetLiteral("QC_METHOD_NAME"), this.QCMethodName);
                ret.Put("SampleType", literals.GetLiteral("SAMPLE_TYPE"), this.ColorimetrySampleType.ToString());
                ret.Put("ResultStrategyAttribute", literals.GetLiteral("RESULT_STRATEGY"), this.ResultStrategyAttribute.ToString());
                ret.Put("UserDecision", literals.GetLiteral("USER_DECISION"), this.OverridePassed.ToString());
                ret.Put("PassedInfo", literals.GetLiteral("PASSED_FAILED"), this.PassedInfo);
                ret.Put("MeasurementConditions", literals.GetLiteral("MEASUREMENT_CONDITIONS"), (this.Slot == null? "-" : this.Slot.ToString()));
                ret.Put("OverWhiteBlack", literals.GetLiteral("OVER_WHITE_BLACK"), this.MeasureBlackWhite.ToString());
                ret.Put("Memo", literals.GetLiteral("MEMO"), this.Memo);
                ret.Put("Slot", literals.GetLiteral("SLOT"), (this.Slot == null) ? string.Empty : this.Slot.Name);
                ret.Put("Geometry", literals.GetLiteral("GEOMETRY"), (this.Slot == null)? string.Empty : this.Slot.Geometry);
                ret.Put("SpecularComponent", literals.GetLiteral("SPECULAR_COMPONENT"), (this.Slot == null)? string.Empty : this.Slot.DisplaySpecular);
                ret.Put("Resolution", literals.GetLiteral("Resolution"),(this.Slot == null ||Slot.SpectrumFormat == null)?string.Empty: this.Slot.SpectrumFormat.ResolutionString);
                ret.Put("Instrument", literals.GetLiteral("Instrument"), (this.Slot == null) ? string.Empty : this.Slot.InstrumentType);
                ret.Put("Filter", literals.GetLiteral("Filter"),(Slot == null || Slot.FilterType == null)? string.Empty: this.Slot.FilterType.DisplayName);
                ret.Put("Brand", literals.GetLiteral("Brand"), this.Design?.Brand?.Name);


                // Approval fields are added only when the change log is enabled.
                if (ColibriStatus.ChangeLogEnabled)
                {
                    ret.Put("ApprovedBy", literals.GetLiteral("ApprovedBy"), ApprovedBy);
                    ret.Put("ApprovedDate", literals.GetLiteral("ApprovedDate"), dateTimeToString(ApprovedDate));
                }
            }

            return ret;
        }

        /// <summary>
        /// Runs all three warning checks.
        /// </summary>
        public IList<string> AllTheWarnings
        {
            get
            {
                return GetWarnings(true, true, true);
            }
        }

        /// <summary>
        /// Collects readable warning lines for missing standards, standards without limits and slot
        /// problems; each check can be switched off. Returns an empty list when nothing is found.
        /// </summary>
        public IList<string> GetWarnings(bool checkStandards, bool checkLimits, bool checkSlot)
        {
            List<string> result = new List<string>();
            /* cache singleton instance for performance */
            Literals literals = Literals.Instance;

            // Prefix used by the job-level warnings, naming the job and whether it is a template.
            string pre = literals.GetLiteral(IsTemplate ? "QC_JOB_TEMPLATE" : "QC_JOB") + " " + Name + ": ";

            /* no job in job error */
            if (checkStandards && !IsTemplate && !DependentStandardEnum.MoveNext())
            {
                // Templates are exempt from the no-standards warning.
                result.Add(pre + string.Format(LiteralsResx.ContainsNo0, CustomizedLiterals.Standards));
            }

            /* no limits for standards error */
            if (checkLimits && !HasJobLimits)
            {
                // Standards are checked for limits only when the job has no job limits of its own,
                // since job limits apply to every standard.
                using (var standards = DependentStandardEnum)
                {
                    while (standards.MoveNext())
                    {
                        IDependentStandard ds = standards.Current;
                        if (!ds.LimitEnum.MoveNext())
                        {
                            result.Add(CustomizedLiterals.Standard + " " + ds.Name + ": " + literals.GetLiteral("CONTAINS_NO_LIMITS"));
                        }
                    }
                }
            }

            /* no slot error */
            if (checkSlot && !IsTemplate)
            {
                // Templates skip the slot check. A job without a slot gets one warning. Otherwise
                // each standard that has a measurement collection without any compatible
                // measurement for the slot is listed; standards without a collection are not
                // reported.
                var slot = Slot;
                if (slot == null)
                {
                    result.Add(pre + literals.GetLiteral("SLOT_IS_NOT_DEFINED"));
                }
                else                      /* no compatible measurement for slot */
                {
                    using (var standards = DependentStandardEnum)
                    {
                        while (standards.MoveNext())
                        {
                            var standard = standards.Current;

                            // A count of 0 compatible measurements is what triggers the warning.
                            if (standard.HasSpectrumMeasCollection && standard.SpectrumMeasCollection.HasCompatibleSpectrumMeasForSlot(slot) == 0)
                            {
                                result.Add(CustomizedLiterals.Standard + " " + standard.Name + ":" +
                                    literals.GetLiteral("CONTAINS_NO_COMPATIBLE_MEASUREMENT_FOR_SLOT") + " " + slot.Name);
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <param name="errorMsg">null if no error</param>
        public List<IDependentStandard> AddPhysicalSamples(string name, bool active, IList<ISample> samples, double maxDeltaE, out string errorMsg)
        {
            // Saves the job, the samples and the results.
            return this.AddPhysicalSamples(name, active, samples, maxDeltaE, out errorMsg, true);
        }

            /// <param name="errorMsg">null if no error</param>
        public List<IDependentStandard> AddPhysicalSamples(string name, bool active, IList<ISample> samples, double maxDeltaE, out string errorMsg, bool doSave)
        {
            // Assigns each measured sample to the closest dependent standard still waiting for
            // this round of measurements, then stores the spectra. Returns one entry per input
            // sample in input order, null for a sample that could not be assigned. errorMsg lists
            // the failures, or is null.
            List<IDependentStandard> standards = new List<IDependentStandard>();

            errorMsg = null;
            var errorMessage = new StringBuilder();

            var usedStandardOids = new HashSet<Guid>();

            // An empty input returns null with an error, before any other work.
            if (samples.Count == 0)
            {
                errorMsg = Literals.Instance.GetLiteral("NO_SAMPLES_ADDED");
                return null;
            }
            
            int minSequenceCount;
            int availableTargets = 0;
            // Counts the standards at the lowest number of filled sequences; these are the only
            // targets this call can fill.
            using (var En = this.GetDependentStandardEnumForNewMeas(out minSequenceCount))
            {
                while (En.MoveNext())
                {
                    availableTargets++;
                }
            }

            // More samples than targets fail as a whole. Example: 3 samples and 2 waiting
            // standards give the error with count 2, and nothing is stored.
            if (availableTargets < samples.Count)
            {
                errorMsg = Literals.Instance.GetLiteral("TOO_MANY_SAMPLES_EXPECT") + " " + availableTargets;
                return null;
            }

            var results = new List<IResult>();
            var realSamples = new List<ISample>();

            /* search the closest standard for this sample */
            var samplesCount = 0;
            bool maxDeltaEExceeded = false;
            // For each sample the closest standard is searched. A standard wins only with dE
            // strictly below both maxDeltaE and the best so far. Example: maxDeltaE 3 with A at
            // 2.5 and B at 1.2 picks B; if both are 3 or more, none is found. The candidate set is
            // the same for every sample, because nothing is stored until after this loop.
            foreach (ISample sample in samples)
            {
                samplesCount++;

                double deltaE = maxDeltaE;
                IDependentStandard found = null;

                using (var En = this.GetDependentStandardEnumForNewMeas(out minSequenceCount))
                {
                    while (En.MoveNext())
                    {
                        var standard = En.Current;

                        // The job's blob row is used only when the blob is already loaded; the
                        // null-conditional access does not force loading.
                        var blobRow = this.blobQcJobDs?.Blob?.FirstOrDefault();
                        var colorDifference = ColorDifferenceImpl.GetColorDifference(standard, sample, this.Substrate, blobRow,
                            standard.BlobSampleDS.Blob.FirstOrDefault(), sample.BlobSampleDS.Blob.FirstOrDefault());
                        
                        if (colorDifference != null && colorDifference.dE < deltaE)
                        {
                            deltaE = colorDifference.dE;
                            found = standard;
                        }
                    }
                }

                /* found */
                if (found != null)
                {
                    /* duplicate assignment check */
                    if (usedStandardOids.Contains(found.OID))
                    {
                        // The first failure starts the message with its heading; later failures
                        // are appended after it.
                        if (errorMessage.Length == 0)
                        {
                            errorMessage.Append(Literals.Instance.GetLiteral("CANNOT_ASSIGN_MEASUREMENTS") + ": ");
                        }
                        errorMessage.Append(samplesCount + ")" + sample.Name);
                        // Two samples closest to the same standard count as a conflict, and the
                        // flag adds a hint to reduce the maximum dE at the end.
                        maxDeltaEExceeded = true;
                        standards.Add(null);
                    }
                    else
                    {
                        // The standard is marked used, so a later sample closest to it is reported
                        // instead of overwriting it.
                        usedStandardOids.Add(found.OID);

                        /* remember results and list of found standards */
                        var result = this.GetResult(found);
                        // Result and sample are kept at the same index in results and realSamples,
                        // which the storing loop relies on.
                        if (result != null)
                        {
                            results.Add(result);
                            realSamples.Add(sample);
                            standards.Add(found);
                        }
                    }
                }
                else
                {
                    // No standard within maxDeltaE: the sample is listed in the error message and
                    // gets a null entry.
                    if (errorMessage.Length == 0)
                    {
                        errorMessage.Append(Literals.Instance.GetLiteral("CANNOT_ASSIGN_MEASUREMENTS") + ": ");
                    }
                    errorMessage.Append(samplesCount + ")" + sample.Name + " ");
                    standards.Add(null);
                }
            }

            /* actually store mesurements */
            for (int n = 0; n < realSamples.Count; n++)
            {
                // Each pair shares index n in results and realSamples.
                var result = results[n];

                /* force create new sequence if required */
                IResultSequence resultSequence = null;
                ISample ps = null;

                var i = 0;
                // Looks for the sequence at zero-based position minSequenceCount. Because that
                // count measures the leading filled sequences, this is the first gap for a
                // standard at the minimum. Example: a count of 2 selects the third sequence.
                using (var en = result.GetResultSequenceEnum())
                {
                    while (en.MoveNext())
                    {
                        // The loop keeps counting after a match; only the matching position is
                        // kept.
                        if (i == minSequenceCount)
                        {
                            resultSequence = en.Current;
                        }

                        i++;
                    }
                }

                // With no sequence at that position a new sequence is created with its physical
                // sample. An empty one gets a new physical sample. One that already holds a sample
                // leaves ps null, and nothing is stored for that pair.
                if (resultSequence == null)
                {
                    /* new physical sample is created with new result sequence */
                    resultSequence = result.CreateNewSequence();
                    /* new physical sample is created with new result sequence */
                    ps = resultSequence.GetPhysicalSample(true);
                }
                else if (!resultSequence.HasPhysicalSample)
                {
                    /* new physical sample is attached to existing emty result sequence */
                    ps = resultSequence.GetPhysicalSample(true);
                }

                if (ps != null)
                {
                    /* copy spectrum and name from measured sample */
                    ps.CopySpectrumFrom(realSamples[n], true);
                    // A non-empty measured name replaces the default name, and an explicit name
                    // overrides both and also sets the active state.
                    if (realSamples[n].Name.Length > 0)
                        ps.Name = realSamples[n].Name;
                    if (name != null)
                    {
                        ps.Name = name;
                        resultSequence.SetActive(active, false);
                    }
                    // Without doSave, the sample, result and job stay unsaved for the caller to
                    // save.
                    if (doSave)
                    {
                        ps.Save();
                    }

                    /* store name in result, so measurement information is visible in GUI */
                    resultSequence.ResultRow.Name = ps.Name;

                    if (doSave)
                    {
                        result.Save();
                    }
                }
            }

            // The job is saved once, after all pairs have been stored.
            if (doSave)
            {
                this.Save();
            }

            if (errorMessage.Length > 0)
            {
                // The max-dE hint is added only when a duplicate assignment happened.
                if (maxDeltaEExceeded)
                {
                    errorMessage.Append(" (" + Literals.Instance.GetLiteral("REDUCE_MAX_DELTA_E") + ") ");    
                }
                errorMsg = errorMessage.ToString();
            }

            return standards;
        }

        /// <param name="errorMsg">null if no error</param>
        public List<IDependentStandard> AddPhysicalSamples(string name, bool active, string exportString, double maxDeltaE, out string errorMsg, out IList<ISample> samples)
        {
            // Takes an export string whose second '|'-separated part is the compressed XML of the
            // samples; parts after it are ignored. Fewer than two parts give an error and null.
            // The decoded samples are also returned through samples, and assignment saves
            // everything.
            var tmpArray = exportString.Split('|');
            if (tmpArray.Length < 2)
            {
                errorMsg = "Error in string format: expect '|' as splitter character";
                samples = null;
                return null;
            }

            ExportSamples exportSamples = new ExportSamples();
            // The second argument to SetCompressedXml is null here and in AddPhysicalSample below.
            exportSamples.SetCompressedXml(tmpArray[1], null);

            samples = exportSamples.Samples;

            return this.AddPhysicalSamples(name, active, samples, maxDeltaE, out errorMsg);
        }

        /// <summary>
        /// Stores one sample from an export string on the given standard's result. overrideLast
        /// reuses a sequence; otherwise a new sequence is created. Returns false with a message for
        /// a bad format, a sample count other than one, or a standard without a result in this job.
        /// The sample and result are always saved; the job is not.
        /// </summary>
        public bool AddPhysicalSample(
            string name, 
            bool active,
            bool overrideLast, 
            string exportString,
            IDependentStandard dependentStandard,
            out string errorMsg)
        {
            errorMsg = null;

            // Same format as the string-based AddPhysicalSamples: the compressed XML is the second
            // '|'-separated part.
            var tmpArray = exportString.Split('|');
            if (tmpArray.Length < 2)
            {
                errorMsg = "Error in string format: expect '|' as splitter character";
                return false;
            }
            ExportSamples exportSamples = new ExportSamples();
            exportSamples.SetCompressedXml(tmpArray[1], null);
            
            var samples = exportSamples.Samples;
            // Exactly one sample is accepted; zero or several fail without changes.
            if (samples.Count != 1)
            {
                errorMsg = "Expect one single sample";
                return false;
            }

            var result = this.GetResult(dependentStandard);
            if (result == null)
            {
                errorMsg = "Cannot add measurement";
                return false;
            }

            ISample ps;

            // Walks the sequences and stops at the first one without a physical sample, creating
            // one there. If every sequence already has a sample, the loop ends holding the last
            // sequence, which is then used. resultSequence is null only when the result has no
            // sequences.
            if (overrideLast)                       /* take last result sequence with no physical sample assigned */
            {
                IResultSequence resultSequence = null;
                using (var En = result.GetResultSequenceEnum())
                {
                    while (En.MoveNext())
                    {
                        resultSequence = En.Current;
                        if (!resultSequence.HasPhysicalSample)
                        {
                            resultSequence.GetPhysicalSample(true); /* create one visible */
                            break;
                        }
                    }
                }

                if (resultSequence == null)
                {
                    errorMsg = "Cannot add measurement";
                    return false;
                }

                // Gets the physical sample that will receive the spectrum below.
                ps = resultSequence.GetPhysicalSample(true);

                if (name != null)
                {
                    resultSequence.ResultRow.Name = name;
                    resultSequence.SetActive(active, false);
                }
            }
            else
            {
                // A new sequence is always created on this path, and name and active state are set
                // on it only when a name is given.
                var resultSequence = result.CreateNewSequence();      /* create new sequence for measurment */
                if (name != null)
                {
                    resultSequence.ResultRow.Name = name;
                    resultSequence.SetActive(active, false);
                }

                ps = resultSequence.GetPhysicalSample(true);
            }

            // Spectrum and name are copied the same way as in AddPhysicalSamples: a non-empty
            // measured name first, then the explicit name.
            ps.CopySpectrumFrom(samples[0], true);

            if (samples[0].Name.Length > 0)
                ps.Name = samples[0].Name;
            if (name != null)
            {
                ps.Name = name;
            }
            ps.Save();
            result.Save();
            return true;
        }

        /// <summary>
        /// Uses sequence -1, the reuse-empty-first-sequence case, and returns the physical sample
        /// instead of the sequence.
        /// </summary>
        public ISample AddPhysicalSample(
            bool active, 
            ISample sample, 
            IDependentStandard dependentStandard,
            bool doSave,
            bool keepSampleSubstrate)
        {
            return this.AddPhysicalSample(active, sample, dependentStandard, doSave, keepSampleSubstrate, -1).PhysicalSample;
        }

        /// <summary>
        /// Does not keep the sample's dates and thickness.
        /// </summary>
        public IResultSequence AddPhysicalSample(
            bool active,
            ISample sample,
            IDependentStandard dependentStandard,
            bool doSave,
            bool keepSampleSubstrate,
            int sequence)
        {
            return AddPhysicalSample(active, sample, dependentStandard, doSave, keepSampleSubstrate, sequence, false);
        }

        /// <summary>
        /// Puts a copy of sample into a sequence of the standard's result. A sequence of 0 or more
        /// reuses the sequence with that number, or creates it when missing. -1 reuses the first
        /// sequence only if it is numbered 1 and has no sample. In every other case
        /// CreateNewSequence(sequence) is called. Example: with sequences 1–3, sequence 3 is reused
        /// and sequence 5 is created.
        /// </summary>
        public IResultSequence AddPhysicalSample(
            bool active,
            ISample sample,
            IDependentStandard dependentStandard,
            bool doSave,
            bool keepSampleSubstrate,
            int sequence,
            bool keepSample)
        {
            // The standard must have a result in this job; the code uses it without a null check.
            var result = this.GetResult(dependentStandard);

            /* element to create or reuse */
            IResultSequence resultSequence = null;

            ISample ps;

            // An existing sequence with this number is reused, and its physical sample receives
            // the new data below.
            if (sequence >= 0)      /* try to create or overwite sequence if it is 0..n, otherwise create new sequence */
            {
                using (var en = result.GetResultSequenceEnum())
                {
                    while (en.MoveNext())
                    {
                        if (en.Current.Sequence == sequence)
                        {
                            resultSequence = en.Current;
                            break;
                        }
                    }
                }
            }
            else if (sequence == -1) /* overrideLast = previous sequence -1 */
            {
                /* first result sequence must exist and must be empty */
                using (var En = result.GetResultSequenceEnum())
                {
                    // Only the first sequence is examined; a filled first sequence, or one not
                    // numbered 1, leads to a new sequence.
                    if (En.MoveNext())
                    {
                        if ((En.Current.Sequence == 1) && (!En.Current.HasPhysicalSample))
                        {
                            resultSequence = En.Current;
                        }
                    }
                }
            }

            // A matching sequence was not found or not usable, so one is created with the
            // requested number.
            if (resultSequence == null)
            {
                resultSequence = result.CreateNewSequence(sequence);
            }

            // A non-null name, even an empty one, is written to the result row, but the sample's
            // own name is set only when it is not empty.
            if (sample.Name != null)
            {
                resultSequence.ResultRow.Name = sample.Name;
            }

            // The sample type is copied before the spectrum.
            ps = resultSequence.GetPhysicalSample(true);
            ps.ColorimetrySampleTypeAttribute = sample.ColorimetrySampleTypeAttribute;
            // keepSample is passed to CopySpectrumFrom and also copies modification date, creation
            // date and thickness below.
            ps.CopySpectrumFrom(sample, true, keepSample);
            if (keepSampleSubstrate)
            {
                ps.Substrate = sample.Substrate;
            }

            if (keepSample)
            {
                ps.ModificationDate = sample.ModificationDate;
                ps.CreationDate = sample.CreationDate;
                ps.Thickness = sample.Thickness;
            }

            if (!string.IsNullOrEmpty(sample.Name))
            {
                ps.Name = sample.Name;
            }

            // ID and memo are copied even when they are null or empty.
            ps.ID = sample.ID;
            ps.Memo = sample.Memo;

            /* copy Physical Properties */
            foreach (var customPropertyType in sample.CustomPropertyTypes)
            {
                // Only custom property types that belong to the sample table are copied.
                if (customPropertyType.ContainsTableName(CustomPropertiesType.SAMPLE.Name))
                {
                    ICustomPropertyValue customPropertyValue =
                        ps.GetCustomProperty(customPropertyType);

                    // The value is copied only when the target has a typed property slot.
                    if (customPropertyValue?.Type != null)
                    {
                        // Failures are logged per property, and copying continues with the next
                        // one.
                        try
                        {
                            object propertyValue =
                                sample.GetCustomProperty(customPropertyType)
                                    .TypedValue;
                            customPropertyValue.TypedValue =
                                propertyValue;
                        }
                        catch (Exception exc)
                        {
                            Log.Error($"Cannot set physicalProperty TypeValue {customPropertyType}:{exc.Message}");
                        }
                    }
                }
            }

            // Saves the physical sample and the result, not the job.
            if (doSave)
            {
                ps.Save();
                result.Save();
            }

            // The active state is applied only when the sample has a non-null name; otherwise the
            // sequence keeps its current active state.
            if (sample.Name != null)
            {
                resultSequence.SetActive(active, false);
            }
            return resultSequence;
        }
        
        /// <summary>
        /// Maps the stored integer to a FolderType and back. Clone and CreateJobFromTemplate rely
        /// on this to switch between template and job.
        /// </summary>
        public override FolderType FolderType
        {
            get { return FolderType.GetFolderType(FolderRow.FolderType); }
            set { FolderRow.FolderType = (int) value; }
        }

        /// <summary>
        /// True as soon as one dependent standard is historized; the substrate is not checked.
        /// </summary>
        public bool HasHistorizedStandards
        {
            get
            {
                foreach (var standard in this.DependentStandards)
                {
                    if (standard.IsHistorized)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        // Hack Styles only, no save required
        public void SetFolderType(FolderType folderType)
        {
            // Writes the row column directly, the same as the FolderType setter.
            this.FolderRow.FolderType = (int) folderType;
        }

        /// <summary>
        /// Searches the closest sample for the spectrum and adds it as a saved dependent standard.
        /// Its result is returned even when the standard was already in the job. When nothing is
        /// found, GetResult(null) returns null.
        /// </summary>
        public IResult AddClosestStandard(SpectrumDS spectrumDs)
        {
            var closestSample = SampleSearch.SearchClosestSample(spectrumDs);
            if (closestSample != null)
            {
                this.AddDependentStandard(closestSample);
            }
            return this.GetResult(closestSample);
        }

        /// <summary>
        /// Temporarily sets UpdateUserAndTimeOnSave to the given value and restores the previous
        /// value after Save returns.
        /// </summary>
        public void Save(bool updateDateTime)
        {
            bool old = this.UpdateUserAndTimeOnSave;
            this.UpdateUserAndTimeOnSave = updateDateTime;
            this.Save();
            this.UpdateUserAndTimeOnSave = old;
        }

        /// <summary>
        /// Order of work: sync the blob column, fill the colour preview, choose the change-log
        /// event from the row state before it is saved, run the base save, then save results, the
        /// limit holder, the reloaded ID and the slot. The change-log entry is written only after a
        /// successful base save.
        /// </summary>
        public override bool Save()
        {
            string msg = null;
            EventType eventType = EventType.ModifyJob;

            // Only a loaded blob is considered. Its current XML is compared with the decompressed
            // stored blob, and the column is rewritten only when they differ.
            if (this.blobQcJobDs != null)
            {
                string orgBlob = null;
                if (this.Blob != null)
                {
                    orgBlob = StreamCompressor.DeCompress(this.Blob);
                }

                var currentBlob = this.blobQcJobDs.GetXml();

                // When the blob changed, the compressed dataset is written back to the Blob
                // column.
                if (orgBlob != currentBlob)
                {
                    this.Blob = StreamCompressor.Compress(this.blobQcJobDs);
                }
                else if (this.FolderRow.RowState != DataRowState.Added)
                {
                    // When the blob is unchanged, SharedBlobData is cleared. If the row was
                    // Unchanged before, AcceptChanges keeps it Unchanged, so clearing alone does
                    // not turn the save into a modification.
                    var unchanged = this.FolderRow.RowState == DataRowState.Unchanged;
                    this.FolderRow.SharedBlobData = null;
                    if (unchanged)
                    {
                        this.FolderRow.AcceptChanges();
                    }
                }
            }

            // AddDependentStandard and RemoveDependentStandard null the preview, so it is
            // recalculated here after changes to the standards.
            if (this.FolderRow.IsColorPreviewNull())
            {
                this.CalculateColorPreview();
            }

            // The event is chosen before base.Save, while IsNew and RowState still describe the
            // pending change.
            if (this.ChangeLog.IsChangeLogEnabled)
            {
                if (this.IsNew)
                {
                    eventType = EventType.ModifyJobCreated;
                    msg = "Job Created";
                }
                else if (this.FolderRow.RowState == DataRowState.Modified)
                {
                    eventType = EventType.ModifyJob;
                    msg = "Job Changed";

                    // Current and original Status values are compared, and DBNull or a null column
                    // counts as UNDEFINED on either side.
                    int newStatus = LifeCycleStatus.UNDEFINED.Code;
                    if (!this.FolderRow.IsStatusNull())
                    {
                        newStatus = this.FolderRow.Status;
                    }

                    int originalStatus = LifeCycleStatus.UNDEFINED.Code;
                    // Reads the value the row had when it was loaded or last accepted.
                    object value =
                        this.FolderRow[this.FolderBO.Folder.StatusColumn, DataRowVersion.Original];
                    if (!(value is DBNull))
                    {
                        originalStatus = (int) value;
                    }

                    // A status change is logged as its own entry right away. Example: IN_PROGRESS
                    // to COMPLETED uses StatusChangedToDone, while any other change uses
                    // StatusChanged.
                    if (newStatus != originalStatus)
                    {
                        var sb = new StringBuilder("Job Status changed from ");
                        sb.Append(LifeCycleStatus.GetStatus(originalStatus).NameUntranslated);
                        sb.Append(" to ");
                        sb.Append(LifeCycleStatus.GetStatus(newStatus).NameUntranslated);

                        var eventTypeToUse = EventType.StatusChanged;
                        if (newStatus == LifeCycleStatus.COMPLETED.Code)
                        {
                            eventTypeToUse = EventType.StatusChangedToDone;
                        }

                        ChangeLog.AddChangeLog(eventTypeToUse, sb.ToString());
                    }
                }
                else if (this.FolderRow.RowState == DataRowState.Deleted)
                {
                    eventType = EventType.ModifyJobDeleted;
                    msg = "Job Deleted";
                }
            }

            // The base save stores the folder row before its children are saved.
            bool ret = base.Save();
            
            // Results and their sequences are saved after the folder they belong to.
            this.SaveResultChildren();

            // Only a loaded or created limit holder is saved; a holder never loaded has no pending
            // changes here.
            if (this.limitHolderStandard != null)
            {
                this.limitHolderStandard.Save();
            }

            // A new job gets its ID in the database, so it is read back after the first save.
            if (this.ID == null)
            {
                this.ReloadId();
            }
            // The slot is saved whenever the job has one.
            this.Slot?.Save();

            // The generic job entry is logged and the change log saved only when the save
            // succeeded and an event was chosen.
            if (ret && (msg != null))
            {
                ChangeLog.AddChangeLog(eventType, msg);
                ChangeLog.Save();
            }

            return ret;
        }

        /// <summary>
        /// Runs a stored procedure with the job's OID and takes the first column of the first row
        /// as the ID; with no rows, or a null value, the ID stays as it was.
        /// </summary>
        public void ReloadId()
        {
           object[][] result = DataLayerBase.CreateDataHelper().ExecuteReader(
                    Query.Create("usp_Select_Id_ByFolderOid")
                        .AddParameter("@FolderOid",(object) this.OID));
            // Guards both an empty result set and a null first cell.
            if(result.Length != 0 && result[0][0] != null)
            {
                ID = result[0][0].ToString();
            }
        }

        /// <summary>
        /// Defaults: include inactive samples, not only the last sample, and int.MinValue as the
        /// number of last samples to show.
        /// </summary>
        public List<IMultiColorSample> GetMultiColorSampleList()
        {
            return this.GetMultiColorSampleList(true, false, int.MinValue);
        }

        /// <summary>
        /// Keeps creating multi-colour samples with the same arguments and adds each one, stopping
        /// after the first whose Incomplete flag is false. That complete entry is always the last
        /// in the list.
        /// </summary>
        public List<IMultiColorSample> GetMultiColorSampleList(bool inactiveSamples, bool onlyLastSample, int numberOfLastSamplesToShow)
        {
            List<IMultiColorSample> retList = new List<IMultiColorSample>();

            while (true)
            {
                IMultiColorSample mcs = new MultiColorSampleImpl(this, inactiveSamples, onlyLastSample, numberOfLastSamplesToShow);
                retList.Add(mcs);
                if (!mcs.Incomplete)
                    break;
            }

            return retList;
        }
        
        /// <summary>
        /// An index past the end returns null, and a negative index selects the last entry.
        /// Example: with 3 entries, index 5 gives null and -1 gives entry 2.
        /// </summary>
        public IMultiColorSample GetMultiColorSample(int multiColorSampleIndex)
        {
            List<IMultiColorSample> multiColorSamples = this.GetMultiColorSampleList();

            // The list is rebuilt on every call.
            if (multiColorSampleIndex >= multiColorSamples.Count)
            {
                return null;
            }

            if (multiColorSampleIndex < 0)
            {
                multiColorSampleIndex = multiColorSamples.Count - 1;
            }

            return multiColorSamples[multiColorSampleIndex];
        }

        /// <summary>
        /// Swaps the sort order of the standard with its neighbour in DependentStandards order and
        /// re-sorts the results. Returns false when the standard is first for up, last for down, or
        /// not found. Example: A=1, B=2, C=3; moving B up gives B=1, A=2.
        /// </summary>
        public bool MoveDependentStandard(IDependentStandard standard, bool up)
        {
            IResult prevResult = null;
            using (var dependentStandardEnumerator = this.DependentStandardEnum)
            {
                while (dependentStandardEnumerator.MoveNext())
                {
                    IResult result = this.GetResult(dependentStandardEnumerator.Current);

                    if (result != null)
                    {
                        // Moving up swaps with the result visited just before the target; a target
                        // with no previous result cannot move.
                        if (up)
                        {
                            if (result.DependentStandard.OID.Equals(standard.OID))
                            {
                                if (prevResult != null)
                                {
                                    int sortOrder = result.SortOrder;
                                    result.SortOrder = prevResult.SortOrder;
                                    prevResult.SortOrder = sortOrder;
                                    this.SortResultList();
                                    return true;
                                }

                                return false;
                            }
                        }
                        else if (!up && prevResult != null)
                        {
                            // Moving down is detected one step late: when the previous result is
                            // the target, it swaps with the current one.
                            if (prevResult.DependentStandard.OID.Equals(standard.OID))
                            {
                                int sortOrder = result.SortOrder;
                                result.SortOrder = prevResult.SortOrder;
                                prevResult.SortOrder = sortOrder;
                                this.SortResultList();
                                return true;
                            }
                        }

                        // Only results that exist become the previous result, so standards without
                        // a result are skipped.
                        prevResult = result;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the cached holder, else finds the sample flagged IsJobLimitHolder among the
        /// job's samples. When none exists and adhocCreate is set, it creates one, adds it to the
        /// job and gives it default limits. The new holder is not saved here; Save saves it.
        /// Without adhocCreate, a job without a holder gets null.
        /// </summary>
        public IStandard GetLimitHolderStandard(bool adhocCreate)
        {
            if (limitHolderStandard != null)
            {
                return limitHolderStandard;
            }

            // The search result is cached, so later calls skip the scan.
            using (var seEnumerator = this.AllSamplesEnum)
            {
                while (seEnumerator.MoveNext())
                {
                    var sample = seEnumerator.Current;

                    if (sample.IsJobLimitHolder)
                    {
                        limitHolderStandard = (IStandard) sample;
                        return limitHolderStandard;
                    }
                }
            }

            // A new holder receives the standard name and is added to the job's samples.
            if (adhocCreate)
            {
                limitHolderStandard = ColibriBusinessObjectFactory.CreateJobLimitHolder();
                limitHolderStandard.Name = LimitHolderName;
                this.AddSample(limitHolderStandard);

                // The default template's own holder gets one default condition limit with
                // dE_CIELab 1.0.
                if (IsDefaultQCTemplate)
                {
                    limitHolderStandard.AddLimit(CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND).Sample_LimitsRow.dE_CIELab = 1.0;
                }
                else
                {
                    // Other jobs copy limits from the default template's holder, which is looked
                    // up without creating one; if the template has none, the new holder starts
                    // without limits.
                    IStandard defaultLimitHolderStandard = ((JobImpl) ColibriBusinessObjectFactory.GetDefaultJobTemplate()).GetLimitHolderStandard(false);
                    if (defaultLimitHolderStandard != null)
                    {
                        limitHolderStandard.CopyLimitsFrom(defaultLimitHolderStandard);
                    }
                }
            }
            return limitHolderStandard;
        }
        
        /// <summary>
        /// Both getter and setter create the limit holder when missing, so even reading this
        /// property can add a sample to the job.
        /// </summary>
        public ColorimetrySampleType ColorimetrySampleType
        {
            get { return this.GetLimitHolderStandard(true).ColorimetrySampleTypeAttribute; }
            set { this.GetLimitHolderStandard(true).ColorimetrySampleTypeAttribute = value; }
        }

        /// <summary>
        /// Returns DEFAULT unless the first blob row has a target colour depth. Reading BlobQCJobDS
        /// loads the blob when needed.
        /// </summary>
        public ColorDepthLevel GetTargetColorDepth()
        {
            ColorDepthLevel ret = ColorDepthLevel.DEFAULT;
            var jobDs = this.BlobQCJobDS;

            if (jobDs?.Blob.Count > 0 && !jobDs.Blob[0].IsTargetColorDepthNull())
            {
                ret = ColorDepthLevel.GetColorDepth(jobDs.Blob[0].TargetColorDepth);
            }

            return ret;
        }

        /*
         * Returns true if job has limits
         */
        public bool HasJobLimits
        {
            // Does not create a holder, but fills the holder cache as a side effect.
            get
            {
                IStandard jobLimitHolderStandard = this.GetLimitHolderStandard(false);
                return jobLimitHolderStandard != null && jobLimitHolderStandard.HasLimits;
            }
        }

        /*
         * Creates Job limits if not existing yet
         */
        public void CreateJobLimits()
        {
            // Creates the holder and its default limits only when missing; nothing is saved.
            this.GetLimitHolderStandard(true);
        }

        /*
         * Returns enumerator of job limits if any
         */
        public IEnumerator<ILimit> JobLimitEnum
        {
            // Enumerates JobLimits, including its fallbacks.
            get { return this.JobLimits.GetEnumerator(); }
        }

        /*
         * Retrieve the job limits
         * If the job has no limit holder, fall back to the default job template
         */
        public IList<ILimit> JobLimits
        {
            // Without a holder, the default template creates one and saves itself. Other jobs
            // return the default template's limits rather than a copy, or an empty list when there
            // is no template or when this job is that template.
            get
            {
                IStandard jobLimitHolderStandard = this.GetLimitHolderStandard(false);
                /* if no limit holder for job alterantive to DefaultQCTemplate */
                if (jobLimitHolderStandard == null)
                {
                    // This path saves the job from inside a property getter.
                    if (IsDefaultQCTemplate)
                    {
                        jobLimitHolderStandard = this.GetLimitHolderStandard(true);
                        this.Save();
                    }
                    else
                    {
                        // The returned list belongs to the default template, so changes made
                        // through it affect the template, not this job.
                        IJob defaultJobTemplate = ColibriBusinessObjectFactory.GetDefaultJobTemplate();
                        if (defaultJobTemplate != null && this.OID != defaultJobTemplate.OID)
                        {
                            return defaultJobTemplate.JobLimits;
                        }
                        return new List<ILimit>();
                    }
                }
                return jobLimitHolderStandard.Limits;
            }
        }

        /*
         * Adds new limit to the job limits
         */
        public ILimit AddJobLimit(ICoordCalcCondition coordCalcCondition)
        {
            // Creates the holder when needed, then adds a limit for the condition.
            return this.GetLimitHolderStandard(true).AddLimit(coordCalcCondition);
        }

        /*
         * Removes limit from job limits
         */
        public void RemoveJobLimit(Guid limitOid)
        {
            // Does nothing when the job has no holder.
            IStandard jobLimitHolderStandard = this.GetLimitHolderStandard(false);
            if (jobLimitHolderStandard != null)
            {
                jobLimitHolderStandard.RemoveLimit(limitOid);
            }
        }

        /// <summary>
        /// Identifies the default template by a fixed OID.
        /// </summary>
        public bool IsDefaultQCTemplate
        {
            get
            {
                return this.OID == DEFAULT_ITEMS.DEFAULT_QC_TEMPLATE_OID;
            }
        }

        /// <summary>
        /// An empty or missing stored template falls back to DefaultAutoSavePathTemplate.
        /// </summary>
        public string AutoSavePathTemplate
        {
            get
            {
                string autoSavePath = this.SavePathTemplate;
                if (string.IsNullOrEmpty(autoSavePath))
                {
                    autoSavePath = DefaultAutoSavePathTemplate;
                }
                return autoSavePath;
            }
        }

        /// <summary>
        /// Reading a null value writes an empty string into the blob row. That changes the blob's
        /// XML, so the next Save rewrites the Blob column.
        /// </summary>
        public string SavePathTemplate
        {
            get
            {
                // Relies on InitBlob having provided a first blob row.
                BlobQCJobDS.BlobRow row = this.BlobQCJobDS.Blob[0];
                if (row.IsSavePathTemplateNull())
                {
                    row.SavePathTemplate = string.Empty;
                }

                return row.SavePathTemplate;
            }
            set
            {
                this.BlobQCJobDS.Blob[0].SavePathTemplate = value;
            }
        }

        /// <summary>
        /// Uses AutoSavePathTemplate.
        /// </summary>
        public void SaveJobToAutomaticDirectory()
        {
            this.SaveJobToAutomaticDirectory(this.AutoSavePathTemplate);
        }

        /// <summary>
        /// A job already placed in a folder reports that folder's path; otherwise the computed
        /// automatic path is returned.
        /// </summary>
        public string SavePath
        {
            get
            {
                if (this.ParentFolder == null)
                {
                    return this.AutoSavePath;
                }
                return this.ParentFolder.PathAndName;
            }
        }

        /// <summary>
        /// Resolves the template for a QcJobFolder, with the extra values from MoreKeyValue.
        /// </summary>
        public string AutoSavePath
        {
            get
            {
                return GetAutoFolderString(this.AutoSavePathTemplate, FolderType.QcJobFolder, this.MoreKeyValue);
            }
        }
        
        /// <summary>
        /// Extra template values: the owner's name, or a fixed placeholder when there is no owner,
        /// and the first dependent standard's name, or a placeholder when there are none.
        /// </summary>
        private IDictionary<string, string> MoreKeyValue
        {
            get
            {
                var dict = new Dictionary<string, string>();
                // A new dictionary is built on every read, so values follow the current owner and
                // standards.
                dict["JobOwner"] = (this.JobOwner == null) ? "CNW" : this.JobOwner.Name;
                dict["Standard"] = (this.DependentStandards.Count == 0) ? "???" : this.DependentStandards[0].Name;
                return dict;
            }
        }

        /// <summary>
        /// False when the blob has no row, the value is null or it is false.
        /// </summary>
        public bool MergeLimits
        {
            get
            {
                return (this.BlobQCJobDS.Blob.Count > 0 && !this.BlobQCJobDS.Blob[0].IsMergeLimitsNull() &&
                        this.BlobQCJobDS.Blob[0].MergeLimits);
            }
        }

        /// <summary>
        /// Unlike MergeLimits, this reads Blob[0] without checking the row count, so it needs the
        /// row InitBlob provides.
        /// </summary>
        public bool GroupByLimit
        {
            get
            {
                return (!this.BlobQCJobDS.Blob[0].IsGroupByLimitNull() &&
                        this.BlobQCJobDS.Blob[0].GroupByLimit);
            }
        }

        /// <summary>
        /// Uses the same template and values as AutoSavePath.
        /// </summary>
        public IFolder GetAutoFolder()
        {
            return GetAutoFolder(this.AutoSavePathTemplate, FolderType.QcJobFolder, this.MoreKeyValue);
        }

        /// <summary>
        /// Saves the job and stops when it already has a parent folder. Otherwise it links the job
        /// to the folder from GetAutoFolder, which resolves AutoSavePathTemplate, and saves again.
        /// Then it gives the job owner CONSUMER access to that folder and to each ancestor, saving
        /// each one.
        /// </summary>
        public void SaveJobToAutomaticDirectory(string formatString)
        {
            // This first save gives a new job its stored row and ID before it is linked to a
            // folder.
            this.Save();
            if (this.ParentFolder != null)
            {
                /* already saved in the past */
                return;
            }

            /* search or create auto folder */
            var folder = this.GetAutoFolder();

            /* save link */
            this.ParentFolder_OID = folder.OID;

            // Access is taken from the parent folder only when the job has no partners of its own.
            if(this.AllPartnerList.Count == 0)
            this.AddFolderAccessFromParentFolder();

            // Stores the parent link and any copied access.
            this.Save();
            // Without an owner, the folders' access lists stay unchanged.
            if (this.JobOwner != null)  /* add owner for auto folder */
            {
                /* add all parent folders to access list */
                while (folder != null)
                {
                    folder.AddPartner(this.JobOwner, PARTNER_FOLDER_TYPE.CONSUMER);
                    folder.Save();
                    folder = folder.ParentFolder;
                }
            }
        }

        /// <summary>
        /// Loaded once through the object factory and then served from the cache.
        /// </summary>
        public IDesign Design
        {
            get
            {
                if (!this.design.HasValue)
                {
                    this.design.Value = ColibriBusinessObjectFactory.GetDesignByJob(this);
                }

                return this.design.Value;
            }
        }

        /// <summary>
        /// Reads the stored GUI state for the substrate control from the blob's visibility data;
        /// this loads the blob when needed.
        /// </summary>
        public GUI_ELEMENT_STATE GetSubstrateVisibility()
        {
            return VisibilityHelper.ReadGuiElementState(this.BlobQCJobDS.Visibility,
                "qcSubstrateControl1");
        }


        /// <summary>
        /// Returns the substrate's 1-based position, in SampleDateComparer order, among the
        /// substrates GetSubstrateGuids collects, or 0 when it is not among them. Example:
        /// collected substrates sorting as Y, X give Y=1 and X=2.
        /// </summary>
        public int GetSubstrateNumber(ISubstrate substrate)
        {
            Guid oidOrg = substrate.OID;
            /* lazy load substrates by the time */
            var substrates = this.GetSubstrateGuids();
            // Only known substrates are loaded and sorted; any other substrate returns 0 without
            // loading anything.
            if (substrates.Contains(oidOrg))
            {
                var tmp = new List<ISample>();

                foreach (Guid oid in substrates)
                {
                    tmp.Add(ColibriBusinessObjectFactory.GetSubstrate(oid));
                }

                // Position follows the comparer's order of the loaded substrates.
                tmp.Sort(new SampleDateComparer());

                var oidMap = new Dictionary<Guid, int>();

                var i = 0;
                foreach (var ssbs in tmp)
                {
                    i++;
                    oidMap.Add(ssbs.OID, i);
                }

                // The key is present because the map was built from the same set that contains
                // oidOrg.
                return oidMap[oidOrg];
            }

            return 0;
        }

        /// <summary>
        /// Formats the number as " [n]" for display, for example " [2]", and returns an empty
        /// string when the number is 0.
        /// </summary>
        public string GetSubstrateNumberPostfix(ISubstrate substrate)
        {
            int nr = this.GetSubstrateNumber(substrate);
            if (nr == 0)
            {
                return string.Empty;
            }

            return " [" + nr + "]";
        }

        /// <summary>
        /// Collects the substrates of all measured physical samples, plus the job's own substrate.
        /// Only substrates created strictly after the job's creation date count; equal timestamps
        /// are excluded.
        /// </summary>
        private ISet<Guid> GetSubstrateGuids()
        {
            HashSet<Guid> substrates = new HashSet<Guid>();

            using (var resultEnumerator = this.AllResultEnum)
            {
                while (resultEnumerator.MoveNext())
                {
                    using (var resultSequenceEnumerator = resultEnumerator.Current.GetResultSequenceEnum())
                    {
                        while (resultSequenceEnumerator.MoveNext())
                        {
                            IResultSequence s = resultSequenceEnumerator.Current;

                            if (s.HasPhysicalSample)
                            {
                                if (s.PhysicalSample.Substrate != null)
                                {
                                    Guid oid = s.PhysicalSample.Substrate.OID;
                                    // Each OID is checked once, so the date test runs only for
                                    // substrates not yet collected.
                                    if (!substrates.Contains(oid))
                                    {
                                        /* do only accept substrates created after measurementstart */
                                        if (s.PhysicalSample.Substrate.CreationDate.Subtract(FolderRow.CreationDate).Ticks > 0)
                                        {
                                            substrates.Add(oid);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            {
                var substrate = this.Substrate;
                if (substrate != null)
                {
                    if (!substrates.Contains(substrate.OID))
                    {
                        // The job's substrate is subject to the same creation-date rule.
                        if (substrate.CreationDate.Subtract(FolderRow.CreationDate).Ticks > 0)
                        {
                            substrates.Add(substrate.OID);
                        }
                    }
                }
            }

            return substrates;
        }

        /// <summary>
        /// Builds a user table from all partners of the job, or only notification subscribers when
        /// requested, expanding each partner into its users. Each user appears once, and users
        /// without an e-mail address can be excluded.
        /// </summary>
        public ColibriUserDS GetAssignedUsers(bool exludeUsersWithoutEMail, bool notificationSubscribersOnly)
        {
            var assignedUsers = new ColibriUserDS();

            using (var seEnumerator = this.AllPartnerEnum)
            {
                while (seEnumerator.MoveNext())
                {
                    var partner = seEnumerator.Current;

                    if (!notificationSubscribersOnly || this.IsPartnerNotificationSubscriber(partner))
                    {
                        using (var U = partner.GetUserEnum())
                        {
                            while (U.MoveNext())
                            {
                                var row = U.Current.ColibriUserRow;
                                // Duplicates across partners are removed by user OID before the
                                // e-mail filter runs.
                                if (null == assignedUsers.ColibriUser.FindByColibriUser_OID(row.ColibriUser_OID))
                                {
                                    // An address must be present and non-empty to pass the filter.
                                    if (!exludeUsersWithoutEMail || (!row.IsEMailNull() && !string.IsNullOrEmpty(row.EMail)))
                                    {
                                        assignedUsers.ColibriUser.ImportRow(row);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return assignedUsers;
        }
        
        /// <summary>
        /// One-line subject with the job name, life-cycle status and passed status, separated by
        /// commas.
        /// </summary>
        public string GetNotificationSubject()
        {
            /* cache singleton instance for performance */
            Literals literals = Literals.Instance;

            var sb = new StringBuilder();

            sb.Append(literals.GetLiteral("NOTIFY_JOB_NAME")).Append(" ").Append(Name).Append(", ");
            sb.Append(literals.GetLiteral("NOTIFY_LIFECYCLE_STATUS")).Append(" ").Append(Status.Name).Append(", ");
            sb.Append(literals.GetLiteral("NOTIFY_PASSED_FAILED_STATUS")).Append(" ").Append(PassedInfo.Name);
           
            return sb.ToString();
        }

        /// <summary>
        /// Multi-line body with name, ID, status and passed status. Links are added only when a
        /// base URL is given, and the brand only for non-template jobs with a branded design.
        /// </summary>
        public string GetNotificationBody(string baseUrl)
        {
            /* cache singleton instance for performance */
            Literals literals = Literals.Instance;

            var sb = new StringBuilder();

            sb.Append(literals.GetLiteral("NOTIFY_JOB_NAME")).Append(" ").Append(Name).Append(Environment.NewLine);
            sb.Append(literals.GetLiteral("NOTIFY_JOB_ID")).Append(" ").Append(ID).Append(Environment.NewLine);
            sb.Append(literals.GetLiteral("NOTIFY_LIFECYCLE_STATUS")).Append(" ").Append(Status.Name).Append(Environment.NewLine);
            sb.Append(literals.GetLiteral("NOTIFY_PASSED_FAILED_STATUS")).Append(" ").Append(PassedInfo.Name).Append(Environment.NewLine);
            // Without a base URL the body contains no links.
            if (!string.IsNullOrEmpty(baseUrl))
            {
                sb.Append(literals.GetLiteral("NOTIFY_LINK")).Append(" ").Append(baseUrl).Append("/Jobs/QC/Default.aspx?oid=").Append(OID.ToString()).Append(Environment.NewLine);
                sb.Append(literals.GetLiteral("NOTIFY_LINK_JOB_LIST")).Append(" ").Append(baseUrl).Append("/Jobs/Default.aspx?status=2").Append(Environment.NewLine);
            }

            // Templates never show a brand line.
            if (!IsTemplate && Design != null && Design.Brand != null )
            {
                sb.Append($"{CustomizedLiterals.Brand}:").Append(" ");
                sb.Append(this.Design.Brand.Name);
            }
            
            return sb.ToString();
        }

        /// <summary>
        /// Scans this job's link rows for the partner; it subscribes only when a non-deleted row
        /// has EMailNotification set to true. A null flag counts as not subscribed.
        /// </summary>
        public bool IsPartnerNotificationSubscriber(IPartner partner)
        {
            var folderEnumerator = this.FolderBO.UserGroup_Folder.GetEnumerator();
            if (folderEnumerator == null)
            {
                throw new Exception("UserGroup_Folder enumerator is null!");
            }

            while (folderEnumerator.MoveNext())
            {
                var row = (FolderBO.UserGroup_FolderRow)folderEnumerator.Current;
                // Matches any link type, so an owner link also counts.
                if ((row.RowState != DataRowState.Deleted) && (row.Folder_OID == this.OID) &&
                    (row.ColibriUserGroup_OID == partner.OID) && (!row.IsEMailNotificationNull()) &&
                    row.EMailNotification)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the notification flag on every non-deleted link row of this partner, whatever the
        /// link type. A partner without a link is not added, and nothing is saved here.
        /// </summary>
        public void SubscribeNotification(IPartner partner, bool notify)
        {
            var folderEnumerator = this.FolderBO.UserGroup_Folder.GetEnumerator();
            if (folderEnumerator == null)
            {
                throw new Exception("UserGroup_Folder enumerator is null!");
            }

            while (folderEnumerator.MoveNext())
            {
                FolderBO.UserGroup_FolderRow row = (FolderBO.UserGroup_FolderRow) folderEnumerator.Current;
                // The same row filter as IsPartnerNotificationSubscriber, so the flag set here is
                // the one that method reads.
                if ((row.RowState != DataRowState.Deleted) && (row.Folder_OID == this.OID) &&
                    (row.ColibriUserGroup_OID == partner.OID))
                {
                    row.EMailNotification = notify;
                }
            }
        }

        /// <summary>
        /// Compares the name with sibling folders of the same folder type under the parent. A job
        /// without a parent always counts as unique, and the comparison is exact and
        /// case-sensitive.
        /// </summary>
        public bool IsNameUniqueInParentFolders()
        {
            if (this.ParentFolder != null)
            {
                using (var FolderEn = this.ParentFolder.GetSubFolders(this.FolderType))
                {
                    while (FolderEn.MoveNext())
                    {
                        // The job's own entry is skipped by OID.
                        if ((this.OID !=
                             FolderEn.Current.OID) && /* we also iterate over our own object, so we may match our own name */
                            (this.Name == FolderEn.Current.Name))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the states the workflow allows for the current user, but removes IN_PROGRESS
        /// when the job has no standards, any standard is in Development, the substrate is in
        /// Development, or the substrate is missing while one is required.
        /// </summary>
        public ILifeCycleStatus[] GetAllowedTargetStates(bool substrateRequired)
        {
            /* A QC job may be set to "in progress" only if it has standards
             * and none of them (nor the substrate) is still in development.
             */
            bool status = true;
            // Tracks whether the loop saw any standard at all, so an empty job also blocks
            // IN_PROGRESS.
            bool gotStandard = false;

            using (var dependentStandardEnumerator = this.DependentStandardEnum)
            {
                while (dependentStandardEnumerator.MoveNext())
                {
                    gotStandard = true;
                    if (dependentStandardEnumerator.Current.Status == SampleLifeCycleStatus.Development)
                    {
                        status = false;
                        break;
                    }
                }
            }

            // A job without dependent standards cannot move to IN_PROGRESS.
            if (!gotStandard)
            {
                status = false;
            }

            // A missing substrate blocks only when substrateRequired is set; a substrate in
            // Development always blocks.
            if (((this.Substrate == null) && substrateRequired) ||
                ((this.Substrate != null) && (this.Substrate.Status == SampleLifeCycleStatus.Development)))
            {
                status = false;
            }

            /* get all states allowed by workflow */
            var objects = this.Status.GetAllowedTargetStates(
                ServiceLocator.ObjectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal);

            // Only IN_PROGRESS is removed, and the remaining states keep their workflow order.
            if (!status)
            {
                System.Collections.ArrayList nonInProgressStates = new System.Collections.ArrayList();
                
                foreach (var state in objects)
                {
                    if (state.Code != LifeCycleStatus.IN_PROGRESS.Code)
                        nonInProgressStates.Add(state);
                }

                objects = (ILifeCycleStatus[]) nonInProgressStates.ToArray(typeof(ILifeCycleStatus));
            }

            return objects;
        }

        /// <summary>
        /// Builds a mailto link. The given recipients and, with the AllusersR permission, the
        /// subscribed users with e-mail go into bcc, followed by subject and body. Commas, spaces
        /// and newlines are percent-escaped first, and the whole string is then passed through
        /// UrlPathEncode.
        /// </summary>
        public string GetNotifyURL(string to, string baseUrl, string addressDelimiter)
        {
            var url = new StringBuilder();

            url.Append("mailto:");

            bool first = true;
            // An empty delimiter falls back to a comma.
            if (string.IsNullOrEmpty(addressDelimiter))
            {
                addressDelimiter = ",";
            }

            /* "to" are user names until they are translated ! */
            if (!string.IsNullOrEmpty(to))
            {
                // Commas in the given recipient list are replaced by the delimiter. Example: "a,b"
                // with delimiter ";" gives "?bcc=a;b".
                url.Append("?bcc=");
                first = false;
                url.Append(to.Replace(",", addressDelimiter));
            }

            var assignedUsers = new ColibriUserDS();
            // Without the AllusersR permission the table stays empty and only the given recipients
            // are used.
            if (ClaimsPrincipalExtensions.HasColibriPermission(ServiceLocator.ObjectFactory.Create<IUserState>().Principal,
                    Permission.AllusersR))
            {
                assignedUsers = this.GetAssignedUsers(true, true);
            }

            // The first address opens the bcc parameter when no recipients were given; later ones
            // are separated by the delimiter.
            foreach (ColibriUserDS.ColibriUserRow row in assignedUsers.ColibriUser)
            {
                if (first)
                {
                    url.Append("?bcc=");
                    first = false;
                }
                else
                {
                    url.Append(addressDelimiter);
                }
                url.Append(row.EMail);    
            }

            string subject = this.GetNotificationSubject();
            // Commas and spaces are replaced with their percent codes before the subject is
            // appended.
            subject = subject.Replace(",", "%2C");
            subject = subject.Replace(" ", "%20");
            // The subject opens the query when no bcc was written, and otherwise follows with '&'.
            url.Append(first? "?subject=" : "&subject=");
            url.Append(subject);

            string body = this.GetNotificationBody(baseUrl);
            body = body.Replace(",", "%2C");
            body = body.Replace(" ", "%20");
            // Newlines in the body become %0A so each body line stays on its own line.
            body = body.Replace(Environment.NewLine, "%0A");
            url.Append("&body=");
            url.Append(body);

            return HttpUtility.UrlPathEncode(url.ToString());
        }

        /// <summary>
        /// Deletes the limit holder first and clears its cache, then deletes the job through the
        /// base class.
        /// </summary>
        public override int Delete(bool doSave)
        {
            var jobLimitHolderStandard = this.GetLimitHolderStandard(false);
            if (jobLimitHolderStandard != null)
            {
                jobLimitHolderStandard.Delete(doSave);
                this.limitHolderStandard = null;
            }

            return base.Delete(doSave);
        }

        /// <summary>
        /// Uses the job's own job-report settings when it has them. Otherwise it takes the default
        /// template's settings through the same property, and the default template without settings
        /// falls back to the default job report template.
        /// </summary>
        public JobReportSettingsImpl JobReportSettingsImpl
        {
            get
            {
                // Settings of this job take precedence over any template.
                if (this.HasReportSettings(ReportTypeEnum.JobReport))
                {
                    return
                        new JobReportSettingsImpl(this.GetReportSettings(ReportTypeEnum.JobReport));
                }
                else if (!this.IsDefaultQCTemplate)
                {
                    // Recursion ends at the default template, which always uses the last branch
                    // when it has no settings.
                    return
                        ((JobImpl) ColibriBusinessObjectFactory.GetDefaultJobTemplate()).
                            JobReportSettingsImpl;
                }
                else
                {
                    // The built-in default template applies only to the default QC template
                    // itself.
                    return
                        new JobReportSettingsImpl(
                            new ReportSettingsImpl(ReportTemplate.DefaultJobReportTemplateOid));
                }
            }
        }
    
        /// <summary>
        /// Lists the physical samples of all results, including the substrate result, in result and
        /// sequence order; sequences without a sample are skipped.
        /// </summary>
        public List<ISample> PhysicalSamples
        {
            get
            {
                List<ISample> ret = new List<ISample>();

                foreach (IResult result in this.AllResult)
                {
                    using (IEnumerator<IResultSequence> seEnumerator = result.GetResultSequenceEnum())
                    {
                        while (seEnumerator.MoveNext())
                        {
                            ISample physicalSample = seEnumerator.Current.PhysicalSample;
                            if (physicalSample != null)
                            {
                                ret.Add(physicalSample);
                            }
                        }
                    }
                }

                return ret;
            }
        }
        /// <summary>
        /// A job-level value stored in the first blob row, separate from the results' numeric
        /// SortOrder. A null value reads as an empty string.
        /// </summary>
        public string SortOrder
        {
            get
            {
                if (!this.BlobQCJobDS.Blob[0].IsSortOrderNull())
                {
                    return this.BlobQCJobDS.Blob[0].SortOrder;
                }

                return string.Empty;
            }
            set
            {
                this.BlobQCJobDS.Blob[0].SortOrder = value;
            }
        }

        /// <summary>
        /// Recreated whenever its RecordOid differs from the job's OID, so a job whose OID changes
        /// gets a fresh log.
        /// </summary>
        public IChangeLog ChangeLog
        {
            get
            {
                // A null log is created here on first read.
                if (this.changeLog == null || this.changeLog.RecordOid != this.OID)
                {
                    this.changeLog = new ChangeLogImpl(this.OID, EntityType.QcJob);
                }

                return this.changeLog;
            }
            set
            {
                this.changeLog = value;
            }
        }

        /// <summary>
        /// Both approval properties read through ChangeLog, so reading them can create the log.
        /// </summary>
        public string ApprovedBy
        {
            get
            {
                return this.ChangeLog.ApprovedBy;
            }
        }

        /// <summary>
        /// Null when the change log has no approval date.
        /// </summary>
        public DateTime? ApprovedDate
        {
            get
            {
                return this.ChangeLog.ApprovedDate;
            }
        }

        /// <summary>
        /// Returns the stored creation date as is; it is also the reference date for
        /// GetSubstrateGuids.
        /// </summary>
        public DateTime GetUtcCreationDate()
        {
            return this.FolderRow.CreationDate;
        }

        /// <summary>
        /// A null column gives null instead of a default date.
        /// </summary>
        public DateTime? GetUtcModificationDate()
        {
            if (!this.FolderRow.IsModificationDateNull())
            {
                return this.FolderRow.ModificationDate;
            }
            else
            {
                return null;
            }
        }
    }
}
