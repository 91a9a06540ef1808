/*
 * Attribute context for one JobEvaluation of a ColorQuality. Initialize binds the evaluation,
 * marks the context dirty on its changes, creates the evaluation passed and scoring attributes
 * named in the settings, and then requires the evaluation to carry a ColorQuality. Child contexts
 * are one JobSequenceEvaluation context per job sequence that is neither ignored nor deleted, all
 * taken under the single condition that fits this evaluation. Job-level values come from the
 * evaluation, and TargetContexts is delegated to the ColorQuality.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
// ReSharper disable RedundantTypeArgumentsOfMethod
// ReSharper disable VirtualMemberCallInConstructor

namespace Selratia.Domain.Attributes.AttributeContextImplementation
{
    public class JobEvalAttributeContext : ColorQualityCollectionAttributeContext,
        IJobContext,
        IJobItemStatus,
        IHasTargetContexts
    {
        protected readonly IObjectFactory ObjectFactory;
        protected readonly Interfaces.Services.IColibriLoggerSingleton Log;

        public JobEvalAttributeContext(
            IObjectFactory objectFactory,
            Interfaces.Services.IColibriLoggerSingleton log)
            : base(objectFactory)
        {
            this.ObjectFactory = objectFactory;
            this.Log = log;
            this.SetDirty();
        }

        [DoNotSerializeToUi]
        protected JobEvaluation JobEvaluation { get; private set; }

        public void Initialize(JobEvaluation jobEvaluation)
        {
            // ColorQuality is derived from JobEvaluation, so a non-null value means an earlier
            // evaluation whose handler is removed here; on the first call both are null and
            // nothing is removed.
            if (this.ColorQuality != null)
            {
                this.JobEvaluation.PropertyChanged -= this.JobEvaluationOnPropertyChanged;
            }

            this.JobEvaluation = jobEvaluation;
            this.JobEvaluation.PropertyChanged += this.JobEvaluationOnPropertyChanged;

            // Settings come through ColorQuality, so a missing ColorQuality means no attributes
            // are created here.
            if (this.Settings?.JobAttributeSettings != null)
            {
                this.CreateAttributeIfExists(this.Settings.JobAttributeSettings.JobEvaluationPassedAttributeTypeOid);
                this.CreateAttributeIfExists(this.Settings.JobAttributeSettings.JobEvaluationScoringAttributeTypeOid);
            }

            // This check runs after the store, subscription and attribute steps, so when it throws
            // the evaluation is already stored and subscribed.
            if (this.ColorQuality == null)
            {
                throw new InvalidOperationException("ColorQuality of jobEvaluation is null.");
            }
        }

        private void JobEvaluationOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            this.SetDirty();
        }

        /// <summary>
        /// Exposes the protected SetDirty so outside code can force this context to be treated as
        /// dirty.
        /// </summary>
        public void TriggerSetDirty()
        {
            SetDirty();
        }

        [DoNotSerializeToUi]
        public JobSettings Settings => this.ColorQuality?.Settings;

        public string JobName => this.ColorQuality?.Name;
        public string JobBusinessId => this.ColorQuality?.BusinessId;
        /// <summary>
        /// Unlike JobName and JobBusinessId, these two dereference ColorQuality directly and throw
        /// when there is none.
        /// </summary>
        public DateTime JobCreationDate => this.ColorQuality.CreationDate;

        [DoNotSerializeToUi]
        public JobTarget JobTarget => this.ColorQuality.Target;

        [DoNotSerializeToUi]
        [TransientAttribute(PropertyAlias = "CoQa")]
        public ColorQuality ColorQuality => this.JobEvaluation?.ColorQuality;

        protected override IList<AttributeContext> CreateContextCollection()
        {
            IList<AttributeContext> attributeContexts = new List<AttributeContext>();
            if (this.ColorQuality?.JobSequences == null)
            {
                this.Log.Debug("No JobSequences defined!");
                return attributeContexts;
            }

            // The first condition whose filter fits this evaluation is used; if none fits, the
            // error names the evaluation's ConditionOid.
            var condition = this.ColorQuality.Conditions.FirstOrDefault(c => c.FitsEvaluationFilter(JobEvaluation));

            if (condition==null)
            {
                throw new InvalidOperationException($"No condition found for '{JobEvaluation.ConditionOid}'.");
            }

            // For example, of three sequences where one is classified Deleted, only two child
            // contexts are produced.
            var sequences= new ImprovedObservableCollection<JobSequence>(this.ColorQuality.JobSequences.Where(j =>
                j.Classification != Constants.JobSequenceClassification.Ignored &&
                j.Classification != Constants.JobSequenceClassification.Deleted).ToList());
            foreach (var jobSequence in sequences)
            {
                JobSequenceEvaluation jobSequenceEvaluation =jobSequence.GetOrCreateEvaluation(condition, true);
                attributeContexts.Add(jobSequenceEvaluation.AttributeContext);
            }

            return attributeContexts;
        }

        protected override T CreateAttribute<T>()
        {
            // Only types implementing IJobEvalAttr get past this check; anything else throws
            // before the base class creates it.
            if (!typeof(IJobEvalAttr).IsAssignableFrom(typeof(T)) && 
                !typeof(IJobEvalAttr).IsAssignableFrom(typeof(T)))
            {
                var attributeAsString = typeof(T).ToString();

                throw new InvalidOperationException(
                    $"Desired attribute {attributeAsString} does not implement '{nameof(IJobEvalAttr)}'! " +
                    "You may only use Job-Level attributes on this AttributeContext.");
            }

            return base.CreateAttribute<T>();
        }

        #region Job-Level Attributes

        /// <summary>
        /// Passed, Score and CreationDate read JobEvaluation without a null check and throw before
        /// Initialize.
        /// </summary>
        public bool? Passed => JobEvaluation.Passed;
        public double? Score => this.JobEvaluation.Score;

        #region IJobItemStatus

        public DateTime CreationDate => JobEvaluation.CreationDate;
        public IJobItemStatus JobItemStatus => JobEvaluation;

        #endregion IJobItemStatus

        #endregion Job-Level Attributes
        /// <summary>
        /// Null when there is no evaluation or it has no ColorQuality.
        /// </summary>
        public IList<JobMeasEvalAttributeContext> TargetContexts =>
            JobEvaluation?.ColorQuality?.GetTargetContexts(JobEvaluation);
    }
}
