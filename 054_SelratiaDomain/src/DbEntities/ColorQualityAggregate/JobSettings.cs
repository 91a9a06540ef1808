/*
 * Holds the job settings of one ColorQuality. Each complex part appears twice: as a string blob
 * property and as a typed property marked as its deblobbed form. The entity copies its Oid from
 * the ColorQuality assigned to it, so the two share a key. Changes raised inside
 * JobAttributeSettings come back through its SettingsChanged event as a property change of
 * JobAttributeSettings, and SerializeParameters raises the same notice directly.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Framework.SequentialGuids;
using System.Collections.Generic;
using System.Xml.Serialization;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Services;


namespace Selratia.Domain.DbEntities.ColorQualityAggregate
{
    public class JobSettings : ModelBase, ICloneableDetailEntity, IDeletable
    { 
        private ColorQuality colorQuality;

        private string layout;

        private string limitTemplateBlob;


        #region Object behaviour
        public JobSettings()
        {
            // Job limits are on by default; the value goes through the property setter, so
            // SetValuePersistent runs during construction.
            this.UseJobLimits = true;
        }
        #endregion

        #region Properties
        [DoNotSerializeToUi]
        [ReverseNavigationProperty(PropertyAlias = "CoQu")]
        public ColorQuality ColorQuality
        {
            get => this.colorQuality;

            set
            {
                // The reference is set through SetValue, and the Oid is then copied from the new
                // value.
                this.SetValue(ref this.colorQuality, value);
                // Assigning null clears the reference but keeps the last Oid. Assigning another
                // ColorQuality overwrites the Oid with that one's key.
                if (value != null)
                {
                    this.Oid = value.Oid;
                }
            }
        }

        [BlobbedEntity(PropertyAlias = "La")]
        public string Layout
        {
            get => this.layout;

            set => this.SetValuePersistent(ref this.layout, value);
        }
        /// <summary>
        /// The initializer means a new instance starts with a LayoutSettings object, which stays
        /// until something assigns null.
        /// </summary>
        private JobLayoutSettings layoutSettings = new JobLayoutSettings();

        [DeblobbedEntity(PropertyAlias = "LaSe")]
        public JobLayoutSettings LayoutSettings
        { 
            get => this.layoutSettings;

            set => this.SetValue(ref this.layoutSettings, value);
        }

        [BlobbedEntity(PropertyAlias = "LiTeBlo")]
        public string LimitTemplateBlob
        {
            get => this.limitTemplateBlob;
            set => this.SetValuePersistent(ref this.limitTemplateBlob, value);
        }

        private JobLimitTemplate limitTemplate;

        [DeblobbedEntity(PropertyAlias = "LiTe")]
        public JobLimitTemplate LimitTemplate
        {
            get => this.limitTemplate;

            set => this.SetValue(ref this.limitTemplate, value);
        }

        [BlobbedEntity(PropertyAlias = "AtSeBlo")]
        public string JobAttributeSettingsBlob
        {
            get => this.jobAttributeSettingsBlob;

            set => this.SetValuePersistent(ref this.jobAttributeSettingsBlob, value);
        }

        private string jobAttributeSettingsBlob;

        private JobAttributeSettings jobAttributeSettings;

        [DeblobbedEntity(PropertyAlias = "AtSe")]
        public JobAttributeSettings JobAttributeSettings
        {
            get => this.jobAttributeSettings;

            set
            {
                // The handler is removed from the old object first, so a replaced settings object
                // no longer raises property changes on this entity.
                if(this.jobAttributeSettings != null)
                {
                    this.jobAttributeSettings.SettingsChanged -= this.JobAttributeSettingsChangedEventHandler;
                }

                // The handler is attached only after the field holds the new value, so the handler
                // only ever sees the current object. Assigning the same instance removes and then
                // re-adds it, leaving one subscription.
                this.SetValue(ref this.jobAttributeSettings, value);

                if(this.jobAttributeSettings != null)
                {
                    this.jobAttributeSettings.SettingsChanged += this.JobAttributeSettingsChangedEventHandler;
                }
            }
        }

        private int passedIndex;

        [ModelProperty(PropertyAlias = "PaIn")]
        public int PassedIndex
        {
            get => this.passedIndex;
            set => this.SetValuePersistent(ref this.passedIndex, value);

        }

        private bool useJobLimits;

        [ModelProperty(PropertyAlias = "UsJoLi")]
        public bool UseJobLimits
        {
            get => this.useJobLimits;

            set => this.SetValuePersistent(ref this.useJobLimits, value);
        }

        #region MetaData

        private string templateDataBlob;

        [BlobbedEntity(PropertyAlias = "TeDaBl")]
        public string TemplateDataBlob
        {
            get => this.templateDataBlob;
            set => this.SetValuePersistent(ref this.templateDataBlob, value);

        }

        private JobTemplateData templateData;

        [DeblobbedEntity(PropertyAlias = "TeDa")]
        public JobTemplateData TemplateData
        {
            // The default object is written straight to the field and does not go through
            // SetValue, so the first read raises no change notification.
            get => this.templateData ?? (this.templateData = new JobTemplateData());
            set => this.SetValue(ref this.templateData, value);
        }
        #endregion
        #endregion
        #region EventHandler
        /// <summary>
        /// Every SettingsChanged event is reported as a change of the JobAttributeSettings
        /// property.
        /// </summary>
        private void JobAttributeSettingsChangedEventHandler()
        {
            OnPropertyChanged(nameof(this.JobAttributeSettings));
        }

        #endregion


        #region IJobSettings
        /// <summary>
        /// linkOldNewCondition is accepted but not read; the parent's Oid becomes this entity's
        /// Oid.
        /// </summary>
        public void CreateNewGuids(Guid parentOid, bool setTrackingStateAdded, IReadOnlyDictionary<Guid, Guid> linkOldNewCondition = null)
        {
            this.Oid = parentOid;

            if(setTrackingStateAdded)
                this.TrackingState = TrackingState.Added;
        }

        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            // The new GUID here is independent of any ColorQuality; a later ColorQuality
            // assignment overwrites it again.
            this.CreateNewGuids(SequentialGuidCreator.NewGuid(), setTrackingStateAdded);
        }

        #endregion

        public void UncoupleItemsForExport()
        {
            // There are no special items that require this.
        }

        public void SetTrackingStateToDeleted()
        {
            this.TrackingState = TrackingState.Deleted;
        }

        // The metamerism index parameters are those
        // MetamerismIndexResult owns in the job's attribute settings (added with defaults when absent).
        [DoNotSerializeToUi]
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        [Newtonsoft.Json.JsonIgnore]
        [XmlIgnore]
        public Selratia.Domain.Attributes.AttributeImplementation.Parameters.ParametersIndexOfMetamerism ParametersIndexOfMetamerism =>
            this.JobAttributeSettings.GetParameter<Selratia.Domain.Attributes.AttributeImplementation.Parameters.ParametersIndexOfMetamerism>(
                Selratia.Domain.Constants.Attributes.AttributeType.MetamerismIndexResult.AttributeOid);

        // After parameters were changed in place, the
        // attribute settings are reported as changed, so the save handler writes them into the blob again.
        public void SerializeParameters()
        {
            this.JobAttributeSettingsChangedEventHandler();
        }
    }
}
