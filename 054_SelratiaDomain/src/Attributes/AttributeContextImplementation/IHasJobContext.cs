/*
 * Capability interface giving access to the enclosing job-level context.
 */
namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasJobContext
{
    IJobContext JobContext { get; }
}
