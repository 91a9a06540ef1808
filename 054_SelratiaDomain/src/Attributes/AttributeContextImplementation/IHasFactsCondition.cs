/*
 * Capability interface for a context that carries a facts condition.
 */
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasFactsCondition
{
    IFactsCondition FactsCondition { get; }
}
