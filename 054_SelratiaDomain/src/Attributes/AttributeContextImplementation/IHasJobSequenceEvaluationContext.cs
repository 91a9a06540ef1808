/*
 * Capability interface giving access to the owning sequence evaluation attribute context.
 */
namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasJobSequenceEvaluationContext
{
    JobSequenceEvaluationAttributeContext JobSequenceEvaluationContext { get; }
}
