/*
 * Common view of a computed attribute: its type, its value as string and as object, and an
 * optional evaluation index and pass result.
 */
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Abstractions.Interfaces
{
    public interface IAttributeCore
    {
        AttributeTypeCore Type { get; }

        string ValueAsString { get; }

        object? ValueAsObject { get; }

        int? EvaluationIndex { get; }

        bool? EvaluationPassed { get; }
    }
}
