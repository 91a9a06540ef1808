/*
 * Wraps one substrate measurement of a job and hands GUID creation, deletion, export and
 * evaluation cleanup to that measurement. ColorQuality comes from the measurement's job sequence,
 * or else from the TransientColorQuality on the measurement's substrate. ColorPreview caches a
 * preview string taken from the evaluation for that color quality's default condition, or from the
 * measurement itself.
 */
using System.Xml.Serialization;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.Exceptions;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using System;


namespace Selratia.Domain.DbEntities.ColorQualityAggregate
{
    public class JobSubstrate : ModelBase, ICloneableDetailEntity, IDeletable
    {
        #region Private Fields
        private JobMeasurement measurement;

        private string colorPreview;

        /// <summary>
        /// Static field created during type initialization, so ServiceLocator.ObjectFactory must
        /// already be available when JobSubstrate is first used.
        /// </summary>
        private static readonly Framework.Interfaces.IColibriLogger Log = Abstractions.Factory.ServiceLocator.ObjectFactory.CreateLogger(typeof(JobSubstrate));

        #endregion
        #region Properties
        [ModelProperty(PropertyAlias = "Me")]
        public JobMeasurement Measurement
        {
            get => this.measurement;

            set => this.SetValuePersistent(ref this.measurement, value);
        }

        [DoNotSerializeToUi]
        [Transient(PropertyAlias = "HaOvBlMe")]
        public bool HasOverBlackMeasurement
        {
            // Reports false when no measurement is attached.
            get => this.measurement?.HasOverBlackMeasurement ?? false;
        }


        [DoNotSerializeToUi]
        [Transient(PropertyAlias = "CoPr")]
        public string ColorPreview
        {
            get
            {
                // Null, empty and whitespace all count as not cached. The "" stored after an
                // exception therefore triggers a new lookup, and possibly another log entry, on
                // the next read.
                if(string.IsNullOrWhiteSpace(this.colorPreview))
                {
                    try
                    {
                        if(this.ColorQuality != null)
                        {
                            // Both sources of ColorQuality need a non-null Measurement, so
                            // Measurement cannot be null inside this branch.
                            this.colorPreview = this.Measurement.GetOrCreateEvaluation(this.ColorQuality.DefaultCondition).ColorPreview;
                        }
                        else if(this.Measurement?.ColorPreview != null)
                        {
                            // Fallback when no color quality can be found: the measurement's own
                            // preview, if it has one.
                            this.colorPreview = this.Measurement.ColorPreview;
                        }
                    }
                    catch(Exception e)
                    {
                        Log.Error("Could not get preview as we could not find the ColorQuality. Preview will be empty.", e);
                        // If neither branch applies, colorPreview stays null and the getter
                        // returns null.
                        this.colorPreview = "";
                    }
                }

                return this.colorPreview;
            }
        }

        [DoNotSerializeToUi]
        [Transient(PropertyAlias = "CoQa")]
        public ColorQuality ColorQuality => this.Measurement?.JobSequence?.ColorQuality ?? this.Measurement?.JobSubstrate?.TransientColorQuality;


#region New Substrate Outlook Properties
        private System.Nullable<SAMPLE_TECHNOLOGY> substrateSampleTechnology;

        [ModelProperty(PropertyAlias = "SaTe")]
        public System.Nullable<SAMPLE_TECHNOLOGY> SubstrateSampleTechnology
        {
            get => this.substrateSampleTechnology;

            set => this.SetValuePersistent(ref this.substrateSampleTechnology, value);
        }

        private System.Nullable<double> substrateFactor;

        [ModelProperty(PropertyAlias = "SuFa")]
        public System.Nullable<double> SubstrateFactor
        {
            get => this.substrateFactor;

            set => this.SetValuePersistent(ref this.substrateFactor, value);
        }
        #endregion

        /// <summary>
        /// Plain auto-property, not routed through SetValuePersistent; it supplies ColorQuality for
        /// measurements that have no job sequence.
        /// </summary>
        [Transient(PropertyAlias = "TrCoQu")]
        public ColorQuality TransientColorQuality { get; set; }
        #endregion

        #region Substrate Behaviour




        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            // Attribute contexts are cleared before the Oid changes. The measurement then gets the
            // new Oid as its parent key.
            this.ClearAttributeContexts();
            this.Oid = SequentialGuidCreator.NewGuid();

            if(setTrackingStateAdded)
                this.TrackingState = TrackingState.Added;

            this.Measurement?.CreateNewGuids(this.Oid, setTrackingStateAdded);
        }

        public void UncoupleItemsForExport() 
        {
            this.Measurement?.UncoupleItemsForExport();
        }


        public void SetTrackingStateToDeleted()
        {
            this.TrackingState = TrackingState.Deleted;
            // Deletion passes on to the measurement, if there is one.
            this.Measurement?.SetTrackingStateToDeleted();
        }

        public void ClearAttributeContexts() {
            this.Measurement?.ClearAttributeContexts();
        }

        public void DeleteEvaluations()
        {
            this.Measurement?.DeleteEvaluations();
        }

        public void GuessBandpassCorrection()
        {
            this.Measurement?.GuessBandpassCorrection();
        }
        #endregion
    }
}
