/*
 * Computes a job-evaluation pass result from the last AttrJobSequenceEvalPassed in the attribute
 * collection context, ignoring the earlier ones. InitDependencies watches the limit attributes in
 * Context and subscribes to AttributeAdded, so new limit attributes are watched and mark this
 * aggregate dirty; Dispose removes that subscription.
 */
using System;
using System.Linq;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Events;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobEvalAttributes;

public class AttrLastSequencePassed : AggregateAttributeWithJobSettings<AttrResultCompoundNullableBoolean>, IJobEvalAttr, IDisposable
{
    /// <summary>
    /// Existing limit attributes are watched now, and the AttributeAdded handler covers later ones;
    /// Dispose must remove the handler.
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
    /// Only limit attributes cause watching and a SetDirty recalculation; other added attributes
    /// are ignored.
    /// </summary>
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

        var attrJobSequencesPassedValues = AttributeCollectionContext.GetAttributes<JobSequenceEvalAttributes.AttrJobSequenceEvalPassed>();
        // With no sequence evaluations the result is Empty.
        if (attrJobSequencesPassedValues.Count == 0)
        {
            return AttrResultCompoundNullableBoolean.Empty();
        }

        // Last() follows the order in which GetAttributes returns the evaluations, and only that
        // one counts, even if an earlier one has a higher index. ?. also covers a null entry.
        var sequenceEval = attrJobSequencesPassedValues.Last();
        if (sequenceEval?.Value is not null)
        {
            result = sequenceEval.Value;
        }

        // Reached when the last sequence evaluation or its value is null; Empty is returned rather
        // than null.
        if (result is null)
        {
            return AttrResultCompoundNullableBoolean.Empty();
        }

        return result;
    }

    public void Dispose()
    {
        Context.AttributeAdded -= AttributeAdded;
    }
}
