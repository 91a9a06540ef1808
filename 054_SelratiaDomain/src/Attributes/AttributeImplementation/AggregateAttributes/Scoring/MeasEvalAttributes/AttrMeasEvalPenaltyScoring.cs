/*
 * Scores a measurement by starting at 100 and subtracting the penalty that each active limit
 * attribute of its context reports, never going below 0. It watches every ILimitAttribute present
 * at initialisation, plus each one added later through the AttributeAdded event; Dispose removes
 * that handler.
 */
using System;
using System.Linq;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Scoring.MeasEvalAttributes;

public class AttrMeasEvalPenaltyScoring :
    AggregateAttributeWithJobSettings<AttrResultCompoundDouble>, 
    IJobMeasEvalAttr,
    IDisposable
{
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

    private void AttributeAdded(object sender, Events.AttributeAddedEventArgs eventArgs)
    {

        if (eventArgs.Attribute is ILimitAttribute)
        {
            WatchDependencyChanges(eventArgs.Attribute);
           
            // A new limit can change the sum, so the value is marked for recalculation at once.
            SetDirty();
        }
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        var attributeCores = Context.GetAttributes();

        double value = 100d;

        var hasLimit = false;
        foreach (var attributeCore in attributeCores)
        {
            
            // Only limit attributes over AttrResultCompoundDouble are scored, although every
            // ILimitAttribute is watched.
            if (attributeCore is LimitAttribute<AttrResultCompoundDouble> limitAttribute)
            {
                if (limitAttribute.Limit?.Active??false)
                {
                    hasLimit = true;
                    
                    limitAttribute.Limit.EvaluateScoring(limitAttribute.Value.Value, out double? score);
                    // A null score takes nothing off. Example: scores 30 and 80 give 100 - 110 =
                    // -10, which Math.Max then raises to 0.
                    if (score != null)
                        value -= (double) score;
                }
            }
        }
        if (hasLimit)
        {
               return new AttrResultCompoundDouble(Math.Max(value,0));
        }
        else
        {
            // Without any active limit the result is an empty compound, not 100.
            return new AttrResultCompoundDouble();
        }
    }

    public void Dispose()
    {
        Context.AttributeAdded -= AttributeAdded;
    }
}
