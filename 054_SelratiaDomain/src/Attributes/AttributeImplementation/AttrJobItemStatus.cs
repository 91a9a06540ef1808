/*
 * Provides the job item status from the context. It reads it through InterpretAs instead of the
 * checked lookup the sibling attributes use, and serves both job-sequence and job evaluation
 * levels.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.Attributes.AttributeImplementation;

/// <summary>
/// Domain model of job item status
/// </summary>
public class AttrJobItemStatus : AttributeCore<IJobItemStatus>,
                                 IJobSequenceEvalAttr, IJobEvalAttr
{
    /// <summary>
    /// Initialisiert Dependencies
    /// </summary>
    protected override void InitDependencies()
    {
    }

    protected override IJobItemStatus CalculateValue()
    {
        return Context.InterpretAs<IHasJobItemStatus>().JobItemStatus;
    }
}
