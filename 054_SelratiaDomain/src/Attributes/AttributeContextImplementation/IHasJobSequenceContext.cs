/*
 * Capability interface giving access to the job sequence context.
 */
namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasJobSequenceContext
{
    IJobSequenceContext JobSequenceContext { get; }
}
