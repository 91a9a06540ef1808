/*
 * Capability interface giving access to the associated fulltone measurement evaluation context.
 */
namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasFulltoneContext
{
    IJobMeasEvalContext FulltoneContext { get; }
}
