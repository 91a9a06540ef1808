/*
 * Presents an averaged sample as a measurement-evaluation context that stands beside a target
 * JobMeasEvalAttributeContext. It reads its spectrum from an AttrAverageRawSpectrum attribute held
 * on that target and forwards most job and evaluation data to the target. Initialize must run
 * first, because every forwarded member goes through the target reference with null-conditional
 * access and yields null until then. A change handler on the average spectrum's Value re-raises a
 * change of SpectralData, and Dispose releases it through the handler manager. CreateAttribute
 * limits attributes created here to measurement-evaluation or evaluation-statistics ones.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Computation;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Notification;
using Selratia.Framework.DependencyInjection;
// ReSharper disable RedundantTypeArgumentsOfMethod
// ReSharper disable PropertyCanBeMadeInitOnly.Global

namespace Selratia.Domain.Attributes.AttributeContextImplementation
{
    public class AverageSampleJobMeasEvalContext: ColorQualityCollectionAttributeContext, IJobMeasEvalContext
    {
        /// <summary>
        /// Holds the subscription made in Initialize so that Dispose can release it.
        /// </summary>
        private readonly PropertyChangedHandlerManager eventManager = new PropertyChangedHandlerManager();
        /// <summary>
        /// Every forwarded property and GetLimit reads through this reference, so they all return
        /// null while it is unset.
        /// </summary>
        [DoNotSerializeToUi] private JobMeasEvalAttributeContext targetJobMeasEvalAttributeContext;
        private AttrAverageRawSpectrum attrAverageRawSpectrum;

        public AverageSampleJobMeasEvalContext(IObjectFactory factory)
            : base(factory)
        {
        }

        public virtual void Initialize(JobMeasEvalAttributeContext jobMeasEvalAttributeContext)
        {
            this.targetJobMeasEvalAttributeContext = jobMeasEvalAttributeContext;
            // The attribute is fetched from or created on the target context, not this one, so
            // SpectralData shows the average computed there.
            this.attrAverageRawSpectrum = this.targetJobMeasEvalAttributeContext.GetOrCreateAttribute<AttrAverageRawSpectrum>();
            
            // Bound views of SpectralData are notified whenever the target attribute's Value
            // changes, since SpectralData itself raises no event.
            this.eventManager.AddPropertyChangedHandler(this.attrAverageRawSpectrum, "Value", (() =>
            {
                this.OnPropertyChanged(nameof(SpectralData));
            }));
        }
        
        protected override T CreateAttribute<T>()
        {
            // A type passes if it implements either interface; any other type throws before the
            // base class creates anything.
            if (!typeof(IJobMeasEvalAttr).IsAssignableFrom(typeof(T)) && 
                !typeof(IJobMeasEvalStatisticsAttr).IsAssignableFrom(typeof(T)))
            {
                var attributeAsString = typeof(T).ToString();

                throw new InvalidOperationException(
                    $"Desired attribute {attributeAsString} does not implement '{nameof(IJobMeasEvalAttr)}'! " +
                    "You may only use MeasurementEvaluation-Level attributes on this AttributeContext.");
            }

            return base.CreateAttribute<T>();
        }
        [DoNotSerializeToUi]
        public IFactsCondition FactsCondition => this.targetJobMeasEvalAttributeContext?.FactsCondition;

        /// <summary>
        /// Null before Initialize, or while the attribute holds no value.
        /// </summary>
        public double[] SpectralData => this.attrAverageRawSpectrum?.Value;
        /// <summary>
        /// An averaged sample has no overblack spectrum, own measurement or gloss, so these members
        /// return null.
        /// </summary>
        public ReadOnlyColibriSpectrum OverblackSpectralData => null;
        public IJobLimit GetLimit(Guid attributeTypeOid)
        {
            return this.targetJobMeasEvalAttributeContext?.GetLimit(attributeTypeOid);
        }

        public IReadOnlyCollection<IJobLimit> GetActiveLimits()
        {
             return null;
        }

        [DoNotSerializeToUi]
        public JobSettings Settings => this.targetJobMeasEvalAttributeContext?.Settings;
        public JobMeasurement Measurement => null;
        public double? Gloss => null;

        public string StandardName => this.targetJobMeasEvalAttributeContext?.StandardName;

        /// <summary>
        /// For example, a StandardName of "Red" gives "AverageRed"; with no target, StandardName is
        /// null and the result is just "Average".
        /// </summary>
        public string SampleName => "Average" + this.StandardName;

        /// <summary>
        /// Always false, whatever the target holds.
        /// </summary>
        public bool IsOnTarget => false;

        /// <summary>
        /// Returns the wrapped target itself, so callers can reach the real measurement context
        /// behind this average.
        /// </summary>
        [DoNotSerializeToUi]
        public IJobMeasEvalContext TargetContext => this.targetJobMeasEvalAttributeContext;

        public double? Concentration => this.targetJobMeasEvalAttributeContext?.Concentration;

        public double? Thickness => this.targetJobMeasEvalAttributeContext?.Thickness;

        public JobType JobType=> this.targetJobMeasEvalAttributeContext?.JobType;

        [DoNotSerializeToUi]
        public IEvaluationCondition EvaluationCondition => this.targetJobMeasEvalAttributeContext?.EvaluationCondition;

        public void Dispose()
        {
            this.eventManager.Dispose();
        }

        /// <summary>
        /// These four get-only properties are never assigned in this class, so they keep their
        /// default of null.
        /// </summary>
        public double[] SciSpectralData { get; }

        public double[] SceSpectralData { get; }

        public string Memo { get; }

        public SeSampleKind? SeSampleKind { get; }
    }
}
