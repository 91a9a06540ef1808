/*
 * Abstract attribute holding its type, an evaluation index and a pass flag, all set once in the
 * constructor and read-only afterwards. Subclasses provide the value as a string and as an object.
 */
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;

namespace Selratia.Compute.Attributes.Entities.Core;

public abstract class AttributeCore : IAttributeCore
{
    public AttributeTypeCore Type { get; }

    public int? EvaluationIndex { get; }

    /// <summary>
    /// Nullable, so an attribute may carry no pass or fail outcome.
    /// </summary>
    public bool? EvaluationPassed { get; }

    public abstract string ValueAsString { get; }

    public abstract object ValueAsObject { get; }

    protected AttributeCore(
        AttributeTypeCore type,
        int? evaluationIndex,
        bool? evaluationPassed)
    {
        Type = type;
        EvaluationIndex = evaluationIndex;
        EvaluationPassed = evaluationPassed;
    }
}
