/*
 * Keeps a job sequence's metadata both as a string blob and as a typed object, and builds filtered
 * lists of the linked sequence's measurements. Each list getter goes through
 * JobSequence.Measurements, reads each measurement's CMYK print metadata and keeps the entries
 * that match one classification or a breakdown level. If JobSequence is null, or if an exception
 * is caught and logged, the getter returns null rather than a list. CleanUpWrongMetaData swaps
 * MetaData for a new object of the class that fits the job type. The GUID and deletion methods
 * only set Oid and TrackingState on this entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.SequentialGuids;


namespace Selratia.Domain.DbEntities.ColorQualityAggregate
{
    public class JobSequenceMetaData : ModelBase, ICloneableDetailEntity, IDeletable
    {
        /// <summary>
        /// Back-reference to the owning sequence; every measurement list below is derived from it
        /// on each read, nothing is cached.
        /// </summary>
        private AbstractJobSequence jobSequence;

        /// <summary>
        /// Typed metadata object; its setter uses SetValue, while the sequence and blob fields go
        /// through SetValuePersistent.
        /// </summary>
        private AbstractJobSequenceMetaData metaData;

        /// <summary>
        /// String form of the metadata, paired with MetaData through the BlobbedEntity and
        /// DeblobbedEntity attributes.
        /// </summary>
        private string metaDataBlob;

        [ReverseNavigationProperty(PropertyAlias = "JoSe")]
        public AbstractJobSequence JobSequence
        {
            get => this.jobSequence;

            set => this.SetValuePersistent(ref this.jobSequence, value);
        }


        [DeblobbedEntity(PropertyAlias = "JoSeMeDa")]
        public AbstractJobSequenceMetaData MetaData
        {
            get => this.metaData;

            set => this.SetValue(ref this.metaData, value);
        }

        [BlobbedEntity(PropertyAlias = "Bl")]
        public string MetaDataBlob
        {
            get => this.metaDataBlob;

            set => this.SetValuePersistent(ref this.metaDataBlob, value);
        }

        /// <summary>
        /// Returns a List of all SpotColor Measurements. Returns null if MetaData is somehow empty or null or if MetaData is not JobSequenceMetaDataPrint
        /// </summary>
        [Transient(PropertyAlias = "SpCo")]
        public IList<JobMeasurement> SpotColors
        {
            get
            {
                try
                {
                    // If JobSequence is null, the ?. gives null without evaluating the query. A
                    // measurement without CMYK print metadata gives a null Classification, which
                    // never equals SpotColor, so it is left out. Example: measurements classed
                    // SpotColor, Primary and one with no CMYK metadata yield a one-element list.
                    return this.JobSequence?.Measurements.Where(m => m.GetMetaData<JobMeasurementMetaDataCmykPrint>()?.Classification ==
                                                               PrintMeasurementClassification.SpotColor).ToList();
                }
                catch (NullReferenceException e)
                {
                    // This catch only picks a more specific log message; the result is null, the
                    // same as for any other exception.
                    ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>().Error("Exception while trying to get SpotColors. Most likely the MetaData was not of type JobMeasurementMetaDataCmykPrint.", e);
                }
                catch (Exception e)
                {
                    ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>().Error("Unknown Exception while trying to get SpotColors.", e);
                }

                // Reached only after a caught exception. Callers get null here and also when
                // JobSequence is null, but get an empty list when the query runs and finds no
                // match.
                return null;
            }
        }

        /// <summary>
        /// Returns a List of all Process Measurements. Returns null if MetaData is somehow empty or null or if MetaData is not JobSequenceMetaDataPrint
        /// </summary>
        [Transient(PropertyAlias = "PrCo")]
        public IList<JobMeasurement> ProcessColors
        {
            get
            {
                try
                {
                    // Keeps both Primary and Secondary entries, so every measurement in
                    // Secondaries also appears here. The metadata is fetched once for each
                    // comparison, which means twice for a measurement that is not Primary.
                    return this.JobSequence?.Measurements.Where(m => m.GetMetaData<JobMeasurementMetaDataCmykPrint>()?.Classification == PrintMeasurementClassification.Primary ||
                                                                    m.GetMetaData<JobMeasurementMetaDataCmykPrint>()?.Classification == PrintMeasurementClassification.Secondary)                                                                    .ToList();
                }
                catch (NullReferenceException e)
                {
                    ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>().Error("Exception while trying to get ProcessColors. Most likely the MetaData was not of type JobMeasurementMetaDataCmykPrint.", e);
                }
                catch (Exception e)
                {
                    ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>().Error("Unknown Exception while trying to get ProcessColors.", e);
                }

                return null;
            }
        }

        /// <summary>
        /// Returns a List of all Breakdown Measurements. Returns null if MetaData is somehow empty or null or if MetaData is not JobSequenceMetaDataPrint
        /// </summary>
        [Transient(PropertyAlias = "Br")]
        public IList<JobMeasurement> Breakdowns
        {
            get
            {
                try
                {
                    // This is a lifted comparison, so a null BreakdownLevel or missing CMYK
                    // metadata compares false and is left out. The value 100 itself is also
                    // excluded. Example: levels 40, 100 and null yield only the 40 measurement.
                    // Classification is not checked, so an entry here can also be in another list.
                    return this.JobSequence?.Measurements.Where(m => (m.GetMetaData<JobMeasurementMetaDataCmykPrint>()?.BreakdownLevel < 100)).ToList();
                }
                catch (NullReferenceException e)
                {
                    ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>().Error("Exception while trying to get Breakdowns. Most likely the MetaData was not of type JobMeasurementMetaDataCmykPrint.", e);
                }
                catch (Exception e)
                {
                    ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>().Error("Unknown Exception while trying to get Breakdowns.", e);
                }

                return null;
            }
        }

        /// <summary>
        /// Returns a List of all Secondary Measurements. Returns null if MetaData is somehow empty or null or if MetaData is not JobSequenceMetaDataPrint
        /// </summary>
        [Transient(PropertyAlias = "Se")]
        public IList<JobMeasurement> Secondaries
        {
            get
            {
                try
                {
                    // A subset of ProcessColors, filtered the same way by one classification.
                    return this.JobSequence?.Measurements.Where(m => m.GetMetaData<JobMeasurementMetaDataCmykPrint>()?.Classification == PrintMeasurementClassification.Secondary).ToList();
                }
                catch (NullReferenceException e)
                {
                    ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>().Error("Exception while trying to get Secondaries. Most likely the MetaData was not of type JobMeasurementMetaDataCmykPrint.", e);
                }
                catch (Exception e)
                {
                    ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>().Error("Unknown Exception while trying to get Secondaries.", e);
                }

                return null;
            }
        }

        /// <summary>
        /// Returns a List of all Tertiary Measurements. Returns null if MetaData is somehow empty or null or if MetaData is not JobSequenceMetaDataPrint
        /// </summary>
        [Transient(PropertyAlias = "Te")]
        public IList<JobMeasurement> Tertiaries
        {
            get
            {
                try
                {
                    // Same pattern with the Tertiary classification; entries without CMYK metadata
                    // are dropped.
                    return this.JobSequence?.Measurements.Where(m => m.GetMetaData<JobMeasurementMetaDataCmykPrint>()?.Classification == PrintMeasurementClassification.Tertiary).ToList();
                }
                catch (NullReferenceException e)
                {
                    ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>().Error("Exception while trying to get Tertiaries. Most likely the MetaData was not of type JobMeasurementMetaDataCmykPrint.", e);
                }
                catch (Exception e)
                {
                    ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>().Error("Unknown Exception while trying to get Tertiaries.", e);
                }

                return null;
            }
        }

        /// <summary>
        /// Returns a List of all GrayBalance Measurements. Returns null if MetaData is somehow empty or null or if MetaData is not JobSequenceMetaDataPrint
        /// </summary>
        [Transient(PropertyAlias = "GrBa")]
        public IList<JobMeasurement> GrayBalances
        {
            get
            {
                try
                {
                    // Same pattern with the GrayBalance classification.
                    return this.JobSequence?.Measurements.Where(m => m.GetMetaData<JobMeasurementMetaDataCmykPrint>()?.Classification == PrintMeasurementClassification.GrayBalance).ToList();
                }
                catch (NullReferenceException e)
                {
                    ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>().Error("Exception while trying to get GrayBalance. Most likely the MetaData was not of type JobMeasurementMetaDataCmykPrint.", e);
                }
                catch (Exception e)
                {
                    ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>().Error("Unknown Exception while trying to get GrayBalance.", e);
                }

                return null;
            }
        }



        public void SetTrackingStateToDeleted()
        {
            // Only this entity is marked; the linked JobSequence and MetaData are left untouched.
            this.TrackingState = TrackingState.Deleted;
        }

        /// <summary>
        /// The given parentOid becomes this entity's own Oid, so no separate key is made for it.
        /// Passing false leaves TrackingState as it was.
        /// </summary>
        public void CreateNewGuids(Guid parentOid, bool setTrackingStateAdded)
        {
            this.Oid = parentOid;

            if(setTrackingStateAdded)
                this.TrackingState = TrackingState.Added;
        }

        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            // Creates a fresh sequential GUID and uses it as the Oid through the overload above.
            this.CreateNewGuids(SequentialGuidCreator.NewGuid(), setTrackingStateAdded);
        }


        public void CleanUpWrongMetaData(JobType jobType)
        {
            // Instance entry point for the static helper below.
            JobSequenceMetaData.CleanUpWrongMetaData(this, jobType);
        }


        private static void CleanUpWrongMetaData(JobSequenceMetaData jobSequenceMetaData, JobType jobType)
        {
            // A null argument does nothing.
            if (jobSequenceMetaData == null) { return; }  // safety check.

            // The first branch whose job-type check passes and whose current metadata is of
            // another class replaces MetaData, and the rest are skipped. A null MetaData fails
            // every "is" test, so for example a CMYK job with no metadata gets a new
            // JobSequenceMetaDataPrint. A replacement drops every value of the old object, and
            // MetaDataBlob is not changed here.
            if (jobType.IsCmyk() && !(jobSequenceMetaData.MetaData is JobSequenceMetaDataPrint))
            {
                jobSequenceMetaData.MetaData = new JobSequenceMetaDataPrint();
            }
            else if (jobType.IsSingleMultiColor() && !(jobSequenceMetaData.MetaData is JobSequenceMetaDataSingleMulti))
            {
                jobSequenceMetaData.MetaData = new JobSequenceMetaDataSingleMulti();
            }
            else if (jobType.IsIndustrial() && !(jobSequenceMetaData.MetaData is JobSequenceMetaDataIndustrial))
            {
                jobSequenceMetaData.MetaData = new JobSequenceMetaDataIndustrial();
            }
        }

        /// <summary>
        /// Nothing in this entity is uncoupled for export.
        /// </summary>
        public void UncoupleItemsForExport()
        {
        }
    }
}
