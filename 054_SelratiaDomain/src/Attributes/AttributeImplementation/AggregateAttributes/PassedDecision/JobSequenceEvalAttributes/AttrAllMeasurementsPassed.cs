using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Events;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobMeasurementEvalAttributes;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants.Attributes;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobSequenceEvalAttributes
{
    /// <summary>
    /// Sequence verdict: takes the measurement result with the highest (worst) limit index. Dispose
    /// must be called to detach the AttributeAdded handler.
    /// </summary>
    public class AttrAllMeasurementsPassed : AggregateAttributeWithJobSettings<AttrResultCompoundNullableBoolean>, IJobSequenceEvalAttr, IDisposable
    {
        /// <summary>
        /// Below every valid index, so any measurement with an index replaces it.
        /// </summary>
        private const int UndefinedIndex = -1;
        private readonly HashSet<AttrAllActiveLimitsPassed> watchedAttrs = new HashSet<AttrAllActiveLimitsPassed>();

        protected override void InitDependencies()
        {
            IReadOnlyCollection<IAttributeCore> attributes = Context.GetAttributes();
            foreach (var attribute in attributes)
            {
                // We want to watch any limit attributes, so we can react properly.
                if (attribute is ILimitAttribute)
                {
                    WatchDependencyChanges(attribute);
                }
            }

            Context.AttributeAdded += AttributeAdded;
        }

        private void AttributeAdded(object sender, AttributeAddedEventArgs e)
        {
            if (e.Attribute is ILimitAttribute)
            {
                WatchDependencyChanges(e.Attribute);
                SetDirty();
            }
        }

        protected override AttrResultCompoundNullableBoolean CalculateValue()
        {
            AttrResultCompoundNullableBoolean result = null;

            IList<AttrAllActiveLimitsPassed> attrs = AttributeCollectionContext.GetAttributes<AttrAllActiveLimitsPassed>();
            if (attrs.Count == 0)
            {
                return AttrResultCompoundNullableBoolean.Empty();
            }

            int maxIndex = UndefinedIndex;
            foreach (AttrAllActiveLimitsPassed attr in attrs)
            {
                int? index = attr.Value.Index;

                // A null index compares false, so measurements without an evaluation are skipped.
                // On equal indexes the first one found is kept.
                if (index > maxIndex)
                {
                    maxIndex = (int)index;
                    result = attr.Value;
                }
            }

            // Watches every measurement found that is not watched yet, including ones added
            // after the first calculation.
            RegisterWatchIfRequired(attrs);
            if (result == null)
            { // If all measurements were empty (so there were no limits that would give evaluation), or when called on a level that has no sub-level items (for example measurements on a single sample), return empty result.
                return AttrResultCompoundNullableBoolean.Empty();
            }

            return result;
        }

        public void Dispose()
        {
            Context.AttributeAdded -= AttributeAdded;
        }

        private void RegisterWatchIfRequired(IList<AttrAllActiveLimitsPassed> attrs)
        {
            foreach (AttrAllActiveLimitsPassed attr in attrs)
            {
                if (watchedAttrs.Add(attr))
                {
                    WatchDependencyChanges(attr);
                }
            }
        }
    }
}
