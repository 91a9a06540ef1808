/*
 * Defines the shared base for sample entities: stored fields (type, name, colour values, contrast,
 * dates, status, ids) plus the child collections and links that make up a sample aggregate:
 * measurements, folder links, grouped samples, blobs and report settings. Helper methods keep each
 * navigation object and its Oid field in step. They also walk the children when the aggregate gets
 * new ids (CreateNewGuids), is prepared for export (UncoupleItemsForExport) or is marked deleted
 * (SetTrackingStateToDeleted). Several read-only helpers look only at the first measurement and
 * its first over-white spectrum. Child collections are created lazily, so their getters never
 * return null.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.DbEntities.SharedBlob;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Tracking;
using Selratia.Framework.Architecture;
using Selratia.Framework.SequentialGuids;
using System;
using System.Linq;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Spectrometer.Abstractions.Constants;
using System.Collections.Generic;

namespace Selratia.Domain.DbEntities.SampleAggregate
{
    /// <summary>
    /// Abstract base; CreateNewGuids and SetTrackingStateToDeleted are virtual so subclasses such
    /// as Breakdown can extend the copy and delete walks.
    /// </summary>
    public abstract class AbstractSample : ModelBaseCustomProperties, IClipboardPasteable, INameableWithParentFolderOid, IEntityWithParentFolderOid,
        ICloneableEntity, ICloneableDetailEntity, IModificationDate, ICanSetContrast, IHasContrast,
        IHasColorPreviewReadonly, IHasNameReadonly, ICanGetDefaultSpectrum, IHasReportSettingsRelation, IPreviewAbstractSample, IEntityWithColorPreview
    {
        /// <summary>
        /// Stored as a plain int; GetSampleType casts it to SAMPLE_TYPE and SampleTypeTypeSafe maps
        /// that cast to a SampleType object.
        /// </summary>
        private int sampleType;
        [ModelProperty(PropertyAlias = "SaTy")]
        public int SampleType
        {
            get { return sampleType; }
            set { SetValuePersistent(ref sampleType, value); }
        }

        /// <summary>
        /// Name starts as an empty string, while Memo and the other strings start as null.
        /// </summary>
        private string name = string.Empty;
        [ModelProperty(PropertyAlias = "Na")]
        public string Name
        {
            get { return name; }
            set { SetValuePersistent(ref name, value); }
        }

        private string memo;
        [ModelProperty(PropertyAlias = "Mem")]
        public string Memo
        {
            get { return memo; }
            set { SetValuePersistent(ref memo, value); }
        }

        private double? l;
        [ModelProperty(PropertyAlias = "L")]
        public double? L
        {
            get { return l; }
            set { SetValuePersistent(ref l, value); }
        }

        private double? _a;
        [ModelProperty(PropertyAlias = "a")]
        public double? a
        {
            get { return _a; }
            set { SetValuePersistent(ref _a, value); }
        }

        private double? _b;
        [ModelProperty(PropertyAlias = "b")]
        public double? b
        {
            get { return _b; }
            set { SetValuePersistent(ref _b, value); }
        }

        private double? c;
        [ModelProperty(PropertyAlias = "C")]
        public double? C
        {
            get { return c; }
            set { SetValuePersistent(ref c, value); }
        }

        private double? _h;
        [ModelProperty(PropertyAlias = "h")]
        public double? h
        {
            get { return _h; }
            set { SetValuePersistent(ref _h, value); }
        }

        private double? contrast;
        [ModelProperty(PropertyAlias = "Contr")]
        public double? Contrast
        {
            get { return contrast; }
            set { SetValuePersistent(ref contrast, value); }
        }

        /// <summary>
        /// Both dates are stamped with the UTC time at construction, so a new instance carries them
        /// even if they are never assigned.
        /// </summary>
        private DateTime creationDate = DateTime.UtcNow;
        [ModelProperty(PropertyAlias = "CrDa")]
        public DateTime CreationDate
        {
            get { return creationDate; }
            set { SetValuePersistent(ref creationDate, value); }
        }

        private DateTime? modificationDate = DateTime.UtcNow;

        [ModelProperty(PropertyAlias = "MoDa")]
        public DateTime? ModificationDate
        {
            get { return modificationDate; }
            set { SetValuePersistent(ref modificationDate, value); }
        }

        private SampleLifeCycleStatusEnum? status;
        [ModelProperty(PropertyAlias = "St")]
        public SampleLifeCycleStatusEnum? Status
        {
            get { return status; }
            set { SetValuePersistent(ref status, value); }
        }

        /// <summary>
        /// This property is only for old Silverlight ADO-SampleCriteria serializing. 
        /// </summary>
        [Transient(PropertyAlias = "StIn")]
        public int StatusInt
        {
            // A null Status reads as the enum's default value, cast to int (0).
            get { return (int)status.GetValueOrDefault(); }
            // The setter writes the field directly instead of going through SetValuePersistent,
            // taking the StatusEnum that SampleLifeCycleStatus.GetStatus returns for the given
            // integer.
            set { status = SampleLifeCycleStatus.GetStatus(value).StatusEnum; }
        }

        private string myId;
        [ModelProperty(PropertyAlias = "MyId")]
        public string MyId
        {
            get { return myId; }
            set { SetValuePersistent(ref myId, value); }
        }

        private string colorPreview;
        [ModelProperty(PropertyAlias = "CoPr")]
        public string ColorPreview
        {
            get { return colorPreview; }
            set { SetValuePersistent(ref colorPreview, value); }
        }

        private string sampleCode;

        [System.Obsolete("No longer used.")]
        [ModelProperty(PropertyAlias = "SaCo")]
        public string SampleCode
        {
            get { return sampleCode; }
            set { SetValuePersistent(ref sampleCode, value); }
        }

        private Guid? sharedBlobOid;
        [ModelProperty(PropertyAlias = "ShBlOi")]
        public Guid? SharedBlobOid
        {
            get { return sharedBlobOid; }
            set { SetValuePersistent(ref sharedBlobOid, value); }
        }

        /// <summary>
        /// SetSharedBlob assigns this together with SharedBlobOid; assigning this property alone
        /// leaves SharedBlobOid as it was.
        /// </summary>
        private SharedBlob.SharedBlob sharedBlob;
        [BlobbedEntity(PropertyAlias = "ShBl")]
        public SharedBlob.SharedBlob SharedBlob
        {
            get { return sharedBlob; }
            set { SetValue(ref sharedBlob, value); }
        }

        private BlobSample blobSample;
        [DeblobbedEntity(PropertyAlias = "BlSa")]
        public virtual BlobSample BlobSample
        {
            get { return blobSample; }
            // Assigned directly, with no SetValue call, unlike the other navigation properties.
            set { blobSample = value; }
        }

        private ReportSettingsRelation reportSettingsRelation;
        [InterAggregateProperty(PropertyAlias = "ReSeRe")]
        public virtual ReportSettingsRelation ReportSettingsRelation
        {
            get => reportSettingsRelation;
            set => SetValue(ref reportSettingsRelation, value);
        }

        private ManualTrackingCollection<AbstractSample> samplesOfGrouping;
        [ModelProperty(PropertyAlias = "SaOfGr")]
        public virtual ManualTrackingCollection<AbstractSample> SamplesOfGrouping
        {
            get
            {
                // Created on first access, so callers can add to it without a null check.
                return samplesOfGrouping ?? (samplesOfGrouping = new ManualTrackingCollection<AbstractSample>());
            }
        }

        [Transient(PropertyAlias = "SaTyTySa")]
        public SampleType SampleTypeTypeSafe
        {
            get { return Constants.SampleType.FromEnumOrDefault(GetSampleType()); }
        }

        private bool renderCorrected;
        [Transient(PropertyAlias = "ReCo")]
        public bool RenderCorrected
        {
            get { return renderCorrected; }
            set
            {
                SetValue(ref renderCorrected, value);
            }
        }

        [Transient(PropertyAlias = "FoOi")]
        public Guid? FolderOid
        {
            get
            {
                // Returns the FolderOid of the first folder link not marked Deleted, or null when
                // there is none.
                return FolderSamples.FirstOrDefault(f => f.TrackingState != TrackingState.Deleted)?.FolderOid;
            }
            set
            {

                // Null is accepted only when no non-deleted folder link exists, and then nothing
                // changes; otherwise a NotImplementedException is thrown.
                if (value == null)
                {
                    if (FolderSamples.Count(fs => fs.TrackingState != TrackingState.Deleted) > 0)
                    {
                        throw new NotImplementedException("The Folder_Oid can not be null");
                    }
                    return;
                }


                // A non-null value empties the collection through ClearIKnowWhatIAmDoing and adds
                // one new FolderSample linking this sample's Oid to the given folder.
                FolderSamples.ClearIKnowWhatIAmDoing();

                var folder = new FolderSample { SampleOid = this.Oid, FolderOid = value.Value };
                FolderSamples.Add(folder);

            }
        }

        [Transient(PropertyAlias = "TiSt")]
        public byte[] TimeStamp
        {
            // Always yields a new empty array, and the setter discards its input.
            get { return new byte[0]; }
            set { }
        }

        public void ChangeFolder(Guid newFolderOid)
        {
            // Reuses the first existing link whatever its tracking state, and creates one only
            // when the collection is empty.
            var folderSample = FolderSamples.FirstOrDefault();
            if (folderSample == null)
            {
                folderSample = new FolderSample();
                folderSample.SampleOid = this.Oid;
                FolderSamples.Add(folderSample);
            }

            // Folder is cleared before FolderOid changes, so the link does not keep the previous
            // folder object next to the new id.
            folderSample.Folder = null;
            folderSample.FolderOid = newFolderOid;
        }

        public void UpdateModificationDate(IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
        {
            // Stamps the current UTC time.
            this.ModificationDate = DateTime.UtcNow;
        }

        private ManualTrackingCollection<FolderSample> folderSamples;
        [ReverseNavigationProperty(PropertyAlias = "Fo")]
        public virtual ManualTrackingCollection<FolderSample> FolderSamples
        {
            get { return folderSamples ?? (folderSamples = new ManualTrackingCollection<FolderSample>()); }
        }

        private ManualTrackingCollection<Measurement> measurements;
        [ModelProperty(PropertyAlias = "Mea")]
        public virtual ManualTrackingCollection<Measurement> Measurements
        {
            get { return measurements ?? (measurements = new ManualTrackingCollection<Measurement>()); }
        }

        private AbstractSample groupingSample;
        [ReverseNavigationProperty(PropertyAlias = "GrSa")]
        public virtual AbstractSample GroupingSample
        {
            get { return groupingSample; }
            set { SetValue(ref groupingSample, value); }
        }

        private Guid? groupingSampleOid;
        [ModelProperty(PropertyAlias = "GrSaOi")]
        public Guid? GroupingSampleOid
        {
            get { return groupingSampleOid; }
            set { SetValuePersistent(ref groupingSampleOid, value); }
        }

        [Transient(PropertyAlias = "InCo")]
        public double InstrumentCorrection
        {
            get
            {
                // Only the first measurement's first over-white spectrum is consulted. A missing
                // measurement, a missing spectrum or a null correction all give 1.0. A first
                // spectrum with InstrumentCorrection 0.98 returns 0.98.
                if (Measurements.Count == 0 || Measurements[0].SpectraOverWhite.Count == 0 || !Measurements[0].SpectraOverWhite[0].InstrumentCorrection.HasValue)
                {
                    return 1.0;
                }

                return Measurements[0].SpectraOverWhite[0].InstrumentCorrection.Value;
            }
        }

        [Transient(PropertyAlias = "SaLiCySt")]
        public SampleLifeCycleStatus SampleLifeCycleStatus => SampleLifeCycleStatusOrDefault();

        public SampleLifeCycleStatus SampleLifeCycleStatusOrDefault()
        {
            return Constants.SampleLifeCycleStatus.GetStatusOrDefault(this.Status);
        }

        [System.Obsolete("Old, do not longer use.")]
        [Transient(PropertyAlias = "At")]
        public Dictionary<string, string> ObsoleteAttr
        {
            get;
            set;
        }

        public void AddMeasurements(IList<Measurement> newMeasurements)
        {
            // The list must not be null; each item goes through AddMeasurement so both sides of
            // the link are set.
            Check.ArgumentNullCheck(newMeasurements, nameof(newMeasurements), "AddMeasurements");

            foreach (var newMeasurement in newMeasurements)
            {
                AddMeasurement(newMeasurement);
            }
        }
        public void AddMeasurement(Measurement measurement)
        {
            // Adds the measurement, then calls SetSample so it refers back to this sample; adding
            // to Measurements directly would skip that back-link.
            this.Measurements.Add(measurement);
            measurement.SetSample(this);
        }

        public void SetSharedBlob(SharedBlob.SharedBlob sb)
        {
            // Navigation and Oid are set together; null clears both.
            this.SharedBlob = sb;
            if (sb == null)
            {
                this.SharedBlobOid = null;
                return;
            }
            this.SharedBlobOid = sb.Oid;
        }

        public void SetGroupingSample(AbstractSample newGroupingSample)
        {
            // Keeps GroupingSample and GroupingSampleOid in step; null clears both.
            this.GroupingSample = newGroupingSample;
            if (newGroupingSample == null)
            {
                this.GroupingSampleOid = null;
                return;
            }
            this.GroupingSampleOid = newGroupingSample.Oid;
        }

        /// <summary>
        /// Gives this sample and its children fresh ids. This Oid is replaced first because the
        /// loops below copy it into measurements, folder links and grouped samples. The flag is
        /// passed on to each child's CreateNewGuids.
        /// </summary>
        public virtual void CreateNewGuids(bool setTrackingStateAdded)
        {
            this.Oid = SequentialGuidCreator.NewGuid();
            if (setTrackingStateAdded)
            {
                TrackingState = TrackingState.Added;
            }

            foreach (var measurement in this.Measurements)
            {
                measurement.CreateNewGuids(setTrackingStateAdded);
                measurement.SampleOid = this.Oid;

            }

            foreach (var folderSample in FolderSamples)
            {
                folderSample.CreateNewGuids(setTrackingStateAdded);
                folderSample.SetSample(this);
            }


            // Blob navigations are dropped rather than carried over to the regenerated entity.
            BlobSample = null;
            SharedBlob = null;

            if (this.SamplesOfGrouping != null && this.SamplesOfGrouping.Count > 0)
            {
                // Grouped samples are regenerated recursively and point back to the new Oid only
                // by id, since their GroupingSample navigation is nulled.
                foreach (var sampleGrouped in this.SamplesOfGrouping)
                {
                    sampleGrouped.CreateNewGuids(setTrackingStateAdded);
                    sampleGrouped.GroupingSampleOid = this.Oid;
                    sampleGrouped.GroupingSample = null;
                }
            }

            // Custom properties get new ids last, with the same flag.
            CreateNewCustomPropertyGuids(setTrackingStateAdded);
        }

        public void UncoupleItemsForExport()
        {
            // Each measurement and folder link uncouples its own items; the sample itself only
            // clears the visibility list of its BlobSample, if one is loaded.
            foreach (var measurement in Measurements)
            {
                measurement.UncoupleItemsForExport();
            }

            foreach (var fs in FolderSamples)
            {
                fs.UncoupleItemsForExport();
            }

            BlobSample?.Visibilities.ClearIKnowWhatIAmDoing();
        }

        public static bool HasSampleNoSpectralData(AbstractSample sample)
        {
            // True when the sample is null, has no measurement, or its first measurement's first
            // over-white spectrum has no spectral data. Later measurements are not checked: a
            // first measurement without spectra counts as empty even if a second one has data.
            return sample == null ||
                   sample.Measurements.Count == 0 ||
                   sample.Measurements[0].SpectraOverWhite.Count == 0 ||
                   sample.Measurements[0].SpectraOverWhite[0].SpectralData == null;
        }

        public void DetachSpectrumConditions()
        {
            foreach (var m in Measurements)
            {
                foreach (var s in m.SpectraOverWhite)
                {
                    // Only the spectrum-condition references are nulled, on each over-white
                    // spectrum and its over-black partner when present; the spectra stay.
                    s.SpectrumCondition = null;
                    if (s.OverblackSpectrum != null)
                        s.OverblackSpectrum.SpectrumCondition = null;
                }
            }

        }

        public void SetMeasurementTrackingStateToDeleted()
        {
            // Marks every measurement, its MeasurementExt, each over-white spectrum and any
            // over-black spectrum as Deleted, nulling spectrum conditions on the way. Folder links
            // and the sample itself are left for SetTrackingStateToDeleted.
            foreach (var measurement in Measurements)
            {
                measurement.TrackingState = TrackingState.Deleted;
                if (measurement.MeasurementExt != null)
                {
                    measurement.MeasurementExt.TrackingState = TrackingState.Deleted;
                }


                foreach (var overWhiteSpectrum in measurement.SpectraOverWhite)
                {
                    overWhiteSpectrum.TrackingState = TrackingState.Deleted;
                    overWhiteSpectrum.SpectrumCondition = null;

                    if (overWhiteSpectrum.OverblackSpectrum != null)
                    {
                        overWhiteSpectrum.OverblackSpectrum.TrackingState = TrackingState.Deleted;
                        overWhiteSpectrum.OverblackSpectrum.SpectrumCondition = null;
                    }
                }
            }
        }

        public virtual void SetTrackingStateToDeleted()
        {
            // Children are marked before the sample itself; folder links use their own
            // SetTrackingStateToDeleted.
            this.SetMeasurementTrackingStateToDeleted();
            foreach (var folderSample in FolderSamples)
            {
                folderSample.SetTrackingStateToDeleted();
            }
            this.TrackingState = TrackingState.Deleted;
        }
        public SAMPLE_TYPE GetSampleType()
        {
            // A plain enum cast: an int with no matching SAMPLE_TYPE member is returned as that
            // numeric value, without an error.
            return (SAMPLE_TYPE)this.SampleType;
        }

        public double GetContrastOrDefault()
        {
            // A null Contrast reads as 0.0.
            return this.Contrast ?? default(double);
        }

        public void SetContrast(double newContrast)
        {
            Contrast = newContrast;
        }

        public double[] DefaultSpectrum()
        {
            // Null when there is no measurement or the first measurement yields no spectrum;
            // otherwise that spectrum's data array.
            return this.Measurements?.FirstOrDefault()?.GetSpectrum()?.SpectralData;
        }

        public BandpassCorrectedState GetBandpassCorrectedState()
        {
            // Falls back to the default BandpassCorrectedState when the first measurement or its
            // spectrum condition is missing.
            return Measurements?.FirstOrDefault()?.GetSpectrumCondition()?.GetBandpassCorrectedState() ?? default(BandpassCorrectedState);
        }

        /// <summary>
        /// Returns true if the sample has a measurement that has an overblackspectrum.
        /// </summary>
        /// <returns></returns>
        public bool HasOverBlackSpectra()
        {
            // The == true comparison turns a null result into false.
            return Measurements?.Any(m => m.HasOverBlackSpectrum()) == true;
        }

        string IEntityWithColorPreview.GetColorPreview()
        {
            // Explicit interface implementation, reachable only through an IEntityWithColorPreview
            // reference.
            return ColorPreview;
        }

    }
}
