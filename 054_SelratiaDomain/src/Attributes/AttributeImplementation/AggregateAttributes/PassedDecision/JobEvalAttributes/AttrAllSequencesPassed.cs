/*
 * Computes a job-evaluation pass result by taking the AttrJobSequenceEvalPassed value with the
 * highest limit index from the attribute collection context. InitDependencies watches the limit
 * attributes in Context and subscribes to AttributeAdded, so later limit attributes are watched
 * and trigger recalculation. CalculateValue registers each sequence evaluation it reads for
 * watching, and Dispose removes the subscription.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobSequenceEvalAttributes;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Events;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobEvalAttributes;

public class AttrAllSequencesPassed : AggregateAttributeWithJobSettings<AttrResultCompoundNullableBoolean>, IJobEvalAttr, IDisposable
{
    /// <summary>
    /// Sequence evaluations already registered by RegisterWatchIfRequired, so that repeated
    /// calculations do not watch the same attribute twice.
    /// </summary>
    private readonly HashSet<IAttributeCore> watchedAttrs = new HashSet<IAttributeCore>();

    /// <summary>
    /// Existing limit attributes are watched now, and the AttributeAdded handler covers ones added
    /// later; Dispose has to remove that handler.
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
    /// Only limit attributes matter here: each is watched and SetDirty forces CalculateValue to run
    /// again with it included.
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
    /// Picks the sequence evaluation with the highest non-null index, starting below every index of
    /// 0 or more.
    /// </summary>
    protected override AttrResultCompoundNullableBoolean CalculateValue()
    {
        var limitAttributeValue = -1;
        AttrResultCompoundNullableBoolean result = null;

        IList<AttrJobSequenceEvalPassed> attrJobSequencesPassedValues = AttributeCollectionContext.GetAttributes<AttrJobSequenceEvalPassed>();
        // With no sequence evaluations the result is Empty; unlike AttrAllJobEvalPassed, no
        // template entry is used here.
        if (attrJobSequencesPassedValues.Count == 0)
        {
            return AttrResultCompoundNullableBoolean.Empty();
        }

        foreach (var sequenceEval in attrJobSequencesPassedValues)
        {
            if (sequenceEval.Value is null)
            {
                continue;
            }

            // Evaluations with a null Index are never selected, but they are still watched. The
            // strict > keeps the first of equal indices, so 0, 2, 2 selects the first value with
            // index 2.
            if (sequenceEval.Value.Index is not null && sequenceEval.Value.Index > limitAttributeValue)
            {
                limitAttributeValue = sequenceEval.Value.Index.Value;
                result = sequenceEval.Value;
            }

            // Every sequence evaluation with a non-null value that is not watched yet gets
            // watched, including ones added after the first calculation.
            RegisterWatchIfRequired(sequenceEval);
        }

        // Reached when every sequence evaluation had a null value or a null index.
        if (result is null)
        {
            return AttrResultCompoundNullableBoolean.Empty();
        }
        return result;
    }

    /// <summary>
    /// HashSet.Add returns false for an attribute already in the set, so WatchDependencyChanges is
    /// called at most once per attribute from here.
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
    /// Removes only the AttributeAdded handler; dependency watches set up earlier stay registered.
    /// </summary>
    public void Dispose()
    {
        Context.AttributeAdded -= AttributeAdded;
    }
}
