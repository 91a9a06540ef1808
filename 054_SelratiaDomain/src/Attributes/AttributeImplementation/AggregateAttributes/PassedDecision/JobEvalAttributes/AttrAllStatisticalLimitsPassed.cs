/*
 * Derives a job-evaluation pass result from the highest index among active statistical limit
 * attributes in the target measurement-evaluation contexts. GetStatisticalLimitAttributes gathers
 * those limits and is shared with AttrAllSequencesAndActiveStatisticalLimitsPassed; CalculateValue
 * gathers them again on every run. InitDependencies watches the limits found at start and
 * subscribes to AttributeAdded on Context, and Dispose removes that subscription.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Events;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobEvalAttributes;

public class AttrAllStatisticalLimitsPassed : AggregateAttributeWithJobSettings<AttrResultCompoundNullableBoolean>, IJobEvalAttr, IDisposable
{
    /// <summary>
    /// Watches only the statistical limits present now; later ones are still included when
    /// CalculateValue gathers the list again.
    /// </summary>
    protected override void InitDependencies()
    {
        foreach (var attributeCore in GetStatisticalLimitAttributes(Context))
        {
            WatchDependencyChanges(attributeCore);
        }

        Context.AttributeAdded += AttributeAdded;
    }

    protected override AttrResultCompoundNullableBoolean CalculateValue()
    {
        var limitAttributeValue = -1;
        // The list is rebuilt on every call, so it reflects the target contexts at calculation
        // time.
        foreach (var attributeCore in GetStatisticalLimitAttributes(Context))
        {
            // A null Index makes the lifted > comparison false, so .Value is read only when an
            // index is present.
            if (attributeCore is ILimitAttribute limitAttribute && limitAttribute.Index > limitAttributeValue)
            {
                limitAttributeValue = limitAttribute.Index.Value;
            }
        }

        // is > -1 holds only when at least one active statistical limit had an index of 0 or more.
        if (limitAttributeValue is > -1)
        {
            var threshold = ColorQualitySettings.LimitTemplate.GetByIndex(limitAttributeValue);
            if (threshold == null)
            {
                return AttrResultCompoundNullableBoolean.Empty();
            }
            // Passed is true when the index is at most PassedIndex; name and color come from the
            // template entry at that index, and Empty is returned if no entry exists there.
            return new AttrResultCompoundNullableBoolean(limitAttributeValue <= ColorQualitySettings.PassedIndex, limitAttributeValue, threshold.Name, threshold.Color);
        }

        return AttrResultCompoundNullableBoolean.Empty();
    }

    /// <summary>
    /// Reacts to limit attributes added to Context itself, not to its target contexts: each is
    /// watched and SetDirty triggers recalculation.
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
    /// Removes the AttributeAdded handler added in InitDependencies; the dependency watches are not
    /// undone here.
    /// </summary>
    public void Dispose()
    {
        Context.AttributeAdded -= AttributeAdded;
    }

    /// <summary>
    /// Returns a new list on each call with active IJobMeasEvalStatisticsAttr limit attributes from
    /// all target contexts.
    /// </summary>
    internal static IList<IAttributeCore> GetStatisticalLimitAttributes(AttributeContext context)
    {
        IList<IAttributeCore> attrMeasEvalPassedList = new List<IAttributeCore>();

        // A context that does not implement IHasTargetContexts gives an empty list. The foreach
        // casts each target to JobMeasEvalAttributeContext, so every target must be of that type
        // or the cast throws InvalidCastException.
        if (context is IHasTargetContexts iHasTargetContexts)
        {
            foreach (JobMeasEvalAttributeContext jobMeasEvalAttributeContext in iHasTargetContexts.TargetContexts)
            {
                foreach (var attributeCore in jobMeasEvalAttributeContext.GetAttributes())
                {
                    // The property pattern needs a non-null Limit with Active true, and the
                    // attribute must also carry the IJobMeasEvalStatisticsAttr marker.
                    if (attributeCore is ILimitAttribute {Limit.Active: true, } and IJobMeasEvalStatisticsAttr)
                    {
                        attrMeasEvalPassedList.Add(attributeCore);
                    }
                }
            }
        }

        return attrMeasEvalPassedList;
    }
}
