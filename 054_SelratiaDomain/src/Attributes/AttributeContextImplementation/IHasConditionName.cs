/*
 * Capability interface exposing an optional condition name, which is null when absent.
 */
namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasConditionName
{
    string? ConditionName { get; }
}
