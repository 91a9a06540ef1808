/*
 * Yields this context's fulltone context only when that context's own target breakdown level is at
 * least 99.9; it returns null when there is no fulltone context or the level is lower.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobSequenceEvalAttributes;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants;
using System.ComponentModel;

namespace Selratia.Domain.Attributes.AttributeImplementation;

internal class AttrFulltoneContext : AttributeCore<IJobMeasEvalContext>,
                                     IJobMeasEvalAttr
{
    /// <summary>
    /// The cast needs a context that implements INotifyPropertyChanged; recalculation follows
    /// changes to its FulltoneContext property.
    /// </summary>
    protected override void InitDependencies()
    {
        // add dependencies
        WatchPropertyChanges((INotifyPropertyChanged)Context, nameof(IHasFulltoneContext.FulltoneContext));
    }

    protected override IJobMeasEvalContext? CalculateValue()
    {
        IJobMeasEvalContext? esFtContext = GetTypedContextWithCheck<IHasFulltoneContext>().FulltoneContext;

        if (esFtContext == null)
        {
            return null;
        }

        AttrTargetBreakdownLevel? actualLevelAttribute = esFtContext.GetOrCreateAttribute<AttrTargetBreakdownLevel>();

        // A level of 95 rejects the fulltone context, while 99.9 or 100 keeps it.
        if (actualLevelAttribute!.Value < 99.9)
        {
            return null;
        }

        return esFtContext;
    }
}
