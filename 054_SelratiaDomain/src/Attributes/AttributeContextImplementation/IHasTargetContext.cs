/*
 * Capability interface giving access to the target measurement evaluation context.
 */
namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasTargetContext
{
    IJobMeasEvalContext TargetContext { get; }
}
