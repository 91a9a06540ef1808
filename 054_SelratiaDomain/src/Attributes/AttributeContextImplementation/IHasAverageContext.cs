/*
 * Capability interface for a context optionally linked to an averaged measurement context.
 */
namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasAverageContext
{
    IJobMeasEvalContext? AverageContext { get; }
}
