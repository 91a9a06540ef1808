/*
 * Job-level attribute context bound to one ColorQuality. Initialize attaches it, marks the context
 * dirty on any property change of that ColorQuality, and creates the job passed and scoring
 * attributes named in the settings. Child contexts come from the ColorQuality's conditions, one
 * evaluation context per condition.
 */
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Framework.DependencyInjection;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeContextImplementation
{
    public class ColorQualityAttributeContext : ColorQualityCollectionAttributeContext, IJobContext
    {
        public ColorQualityAttributeContext(IObjectFactory factory)
            : base(factory)
        {
            // The context is marked dirty from construction, before any ColorQuality is attached.
            this.SetDirty();
        }
        /// <summary>
        /// Settings, JobTarget and the Job* properties dereference ColorQuality without a null
        /// check, so reading them before Initialize throws NullReferenceException.
        /// </summary>
        [DoNotSerializeToUi]
        public JobSettings Settings => this.ColorQuality.Settings;

        [DoNotSerializeToUi]
        public JobTarget JobTarget => this.ColorQuality.Target;

        [DoNotSerializeToUi]
        protected ColorQuality ColorQuality { get; private set; }

        public void Initialize(ColorQuality colorQuality)
        {
            if (colorQuality == null)
            {
                throw new ArgumentNullException(nameof(colorQuality));
            }

            // Detaching from the previous ColorQuality first means that after a re-initialization,
            // changes to the old object no longer mark this context dirty.
            if (this.ColorQuality != null)
            {
                this.ColorQuality.PropertyChanged -= this.ColorQualityOnPropertyChanged;
            }

            this.ColorQuality = colorQuality;
            this.ColorQuality.PropertyChanged += this.ColorQualityOnPropertyChanged;

            // With no settings, no job-level attributes are created; an empty oid is skipped
            // inside CreateAttributeIfExists.
            if (this.Settings?.JobAttributeSettings != null)
            {
                this.CreateAttributeIfExists(this.Settings.JobAttributeSettings.JobPassedAttributeTypeOid);
                this.CreateAttributeIfExists(this.Settings.JobAttributeSettings.JobScoringAttributeTypeOid);
            }
        }

        private void ColorQualityOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            this.SetDirty();
        }

        public string JobName { get { return this.ColorQuality.Name; } }
        public string JobBusinessId { get { return this.ColorQuality.BusinessId; } }
        public DateTime JobCreationDate { get { return this.ColorQuality.CreationDate; } }

        protected override IList<AttributeContext> CreateContextCollection()
        {
            IList<AttributeContext> attributeContexts = new List<AttributeContext>();

            // The guard tests JobSequences, but the loop walks Conditions; without sequences the
            // result is an empty list.
            if (this.ColorQuality?.JobSequences == null)
            {
                return attributeContexts;
            }

            foreach (JobCondition condition in this.ColorQuality.Conditions)
            {
                // Each condition yields one child, so two conditions give two evaluation contexts.
                JobEvaluation jobEvaluation = this.ColorQuality.GetOrCreateEvaluation(condition);
                attributeContexts.Add(jobEvaluation.AttributeContext);
            }

            return attributeContexts;
        }
    }
}
