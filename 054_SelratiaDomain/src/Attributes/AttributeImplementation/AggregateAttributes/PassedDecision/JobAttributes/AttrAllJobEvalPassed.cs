/*
 * Computes a job-level pass result by taking the AttrJobEvalPassed value with the highest limit
 * index from the attribute collection context. InitDependencies watches the limit attributes
 * already in Context and subscribes to AttributeAdded, so limit attributes added later are watched
 * too and mark this aggregate dirty. CalculateValue also registers each job evaluation it reads
 * for change watching, and Dispose removes the AttributeAdded subscription.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobEvalAttributes;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Events;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobAttributes;

public class AttrAllJobEvalPassed : AggregateAttributeWithJobSettings<AttrResultCompoundNullableBoolean>, IJobAttr, IDisposable
{
    
    /// <summary>
    /// Job evaluations already registered by RegisterWatchIfRequired; the set stops repeated
    /// calculations from watching the same attribute again.
    /// </summary>
    private readonly HashSet<IAttributeCore> watchedAttrs = new HashSet<IAttributeCore>();

    /// <summary>
    /// Limit attributes present now are watched directly; the AttributeAdded subscription picks up
    /// any that arrive later, and Dispose must undo it.
    /// </summary>
    protected override void InitDependencies()
    {
        foreach (var attributeCore in Context.GetAttributes())
        {
            if (attributeCore is ILimitAttribute)
            {
                WatchDependencyChanges(attributeCore);
            }
        }

        Context.AttributeAdded += AttributeAdded;
    }

    /// <summary>
    /// Attributes that are not limit attributes are ignored; a new limit attribute is watched and
    /// SetDirty forces a recalculation that includes it.
    /// </summary>
    private void AttributeAdded(object sender, AttributeAddedEventArgs e)
    {
        if (e.Attribute is ILimitAttribute)
        {
            WatchDependencyChanges(e.Attribute);
            SetDirty();
        }
    }
    
    /// <summary>
    /// Selects the evaluation with the highest non-null index; the index starts at -1, so any index
    /// of 0 or more can be chosen.
    /// </summary>
    protected override AttrResultCompoundNullableBoolean CalculateValue()
    {
        var limitAttributeValue = -1;
        AttrResultCompoundNullableBoolean result = null;

        IList<AttrJobEvalPassed> attrJobEvalPassedValues = AttributeCollectionContext.GetAttributes<AttrJobEvalPassed>();
        // When there are no job evaluations, the result takes the name and color of limit template
        // entry 0, with passed and index left null; if GetByIndex(0) returns null, Empty is
        // returned instead.
        if (attrJobEvalPassedValues.Count == 0)
        {
            var threshold = ColorQualitySettings.LimitTemplate.GetByIndex(0);
            if (threshold == null)
            {
                return AttrResultCompoundNullableBoolean.Empty();
            }
            return new AttrResultCompoundNullableBoolean(null, null, threshold.Name, threshold.Color);
        }

        foreach (var jobEval in attrJobEvalPassedValues)
        {
            if (jobEval.Value is null)
            {
                continue;
            }

            // A null Index excludes the evaluation from selection, although it is still watched
            // below. The strict > keeps the first of equal indices, so indices 1, 3, 3 select the
            // first value with index 3.
            if (jobEval.Value.Index is not null && jobEval.Value.Index > limitAttributeValue)
            {
                limitAttributeValue = jobEval.Value.Index.Value;
                result = jobEval.Value;
            }

            // Every job evaluation with a non-null value that is not watched yet gets watched.
            RegisterWatchIfRequired(jobEval);
        }

        // Reached when every evaluation had a null value or a null index.
        if (result is null)
        {
            return AttrResultCompoundNullableBoolean.Empty();
        }
        return result;
    }

    /// <summary>
    /// HashSet.Add returns false when the attribute is already present, so this method passes each
    /// attribute to WatchDependencyChanges at most once.
    /// </summary>
    private void RegisterWatchIfRequired(IAttributeCore attribute)
    {
        if (!watchedAttrs.Add(attribute))
        {
            return;
        }

        WatchDependencyChanges(attribute);
    }

    /// <summary>
    /// Removes only the AttributeAdded handler; dependency watches are not undone here.
    /// </summary>
    public void Dispose()
    {
        Context.AttributeAdded -= AttributeAdded;
    }
}
