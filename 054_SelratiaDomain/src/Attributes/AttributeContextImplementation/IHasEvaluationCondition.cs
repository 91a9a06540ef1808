/*
 * Capability interface for a context that carries an evaluation condition.
 */
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasEvaluationCondition
{
    IEvaluationCondition EvaluationCondition { get; }
}
