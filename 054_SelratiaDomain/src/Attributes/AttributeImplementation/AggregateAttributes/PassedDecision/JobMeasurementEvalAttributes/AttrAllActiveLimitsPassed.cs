using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Events;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobMeasurementEvalAttributes
{
    /// <summary>
    /// Measurement verdict: the worst index among active limits decides the outcome, and it passes
    /// when that index is at most PassedIndex. Dispose must be called to detach the AttributeAdded
    /// handler.
    /// </summary>
    public class AttrAllActiveLimitsPassed : AttrWithJobSetting<AttrResultCompoundNullableBoolean>, IJobMeasEvalAttr, IDisposable
    {
        private IColibriLoggerSingleton logger;

        public AttrAllActiveLimitsPassed(IColibriLoggerSingleton logger)
        {
            this.logger = logger;
        }

        protected override void InitDependencies()
        {
            IReadOnlyCollection<IAttributeCore> attributes = Context.GetAttributes();
            foreach (IAttributeCore attribute in attributes)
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
            int? index = GetIndex();
            if (index == null)
            {
                return AttrResultCompoundNullableBoolean.Empty();
            }

            // A missing template is logged and gives an empty result, not a failure.
            JobLimitValueTemplate limitTemplate = ColorQualitySettings?.LimitTemplate?.GetByIndex((int)index);
            if (limitTemplate == null)
            { // Found no limit template for the given index.
                logger.Warn("No limit template!");
                return AttrResultCompoundNullableBoolean.Empty();
            }

            // For example, with PassedIndex 1 the indexes 0 and 1 pass and 2 fails.
            return new AttrResultCompoundNullableBoolean(
                        index <= ColorQualitySettings.PassedIndex,
                        index,
                        limitTemplate.Name,
                        limitTemplate.Color);
        }

        private int? GetIndex()
        {
            // int.MinValue marks that no active limit was found and is turned into null below.
            int? maxIndex = int.MinValue;

            IReadOnlyCollection<IAttributeCore> limitAttributes = Context.GetAttributes();
            foreach (IAttributeCore attribute in limitAttributes)
            {
                var limitAttribute = attribute as ILimitAttribute;
                if (limitAttribute == null)
                {
                    continue;
                }

                // Reading Limit can reload it and attach watches as a side effect.
                var limit = limitAttribute.Limit;
                if (limit == null)
                {
                    continue;
                }

                int? index = limitAttribute.Index;
                if (limit.Active == false || index == null)
                { // We want to consider only the evaluation of active attributes - we have records that have some subset of limit attributes disabled, thus the overall result (nullable bool in this case) does not change, and also doesn't indicate any problems
                    continue;
                }

                if (index > maxIndex)
                {
                    maxIndex = index;
                }
            }


            if (maxIndex == int.MinValue)
            {
                logger.DebugFormat("No active limit was found on {0} level.", nameof(Constants.LimitLevelTypeEnum.JobMeasurementEvaluation));
                maxIndex = null;
            }

            return maxIndex;
        }

        /// <summary>
        /// This method finds only limits at first child level of the Context this attribute is a part of.
        /// </summary>
        public IList<ILimitAttribute> GetActiveLimits()
        {
            IReadOnlyCollection<IAttributeCore> attributes = Context.GetAttributes();
            IList<ILimitAttribute> activeLimits = new List<ILimitAttribute>();
            foreach (var attribute in attributes)
            {
                var limitAttribute = attribute as ILimitAttribute;
                if (limitAttribute == null)
                {
                    continue;
                }

                var limit = limitAttribute.Limit;
                if (limit == null)
                {
                    continue;
                }

                if (limit.Active == false)
                { // We want to consider only the evaluation of active attributes.
                    continue;
                }

                if (limitAttribute.Index.HasValue == false)
                { // We want to consider only limits with valid value (if the Index is not valid, we assume there are no limit templates).
                    continue;
                }

                activeLimits.Add(limitAttribute);
            }

            return activeLimits;
        }

        public void Dispose()
        {
            Context.AttributeAdded -= AttributeAdded;
        }
    }
}
