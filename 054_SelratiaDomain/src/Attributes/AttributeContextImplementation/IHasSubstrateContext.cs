/*
 * Capability interface giving access to the substrate measurement evaluation context.
 */
namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasSubstrateContext
{
    IJobMeasEvalContext SubstrateContext { get; }
}
