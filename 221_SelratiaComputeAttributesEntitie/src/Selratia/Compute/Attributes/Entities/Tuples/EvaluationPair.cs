using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Entities.Evaluators;

namespace Selratia.Compute.Attributes.Entities.Tuples;

/// <summary>
/// Represents a pair consisting of an attribute type core and its corresponding evaluator.
/// </summary>
public class EvaluationPair
{
    /// <summary>
    /// Initializes a new instance of the <see cref="EvaluationPair"/> class.
    /// </summary>
    /// <param name="attributeTypeCore">The type of attribute being evaluated.</param>
    /// <param name="evaluator">The evaluator responsible for computing the attribute value.</param>
    /// <exception cref="System.ArgumentNullException">
    /// Thrown when <paramref name="attributeTypeCore"/> or <paramref name="evaluator"/> is null.
    /// </exception>
    public EvaluationPair(AttributeTypeCore attributeTypeCore, IEvaluator evaluator)
    {
        // Both checks run at construction, so a pair never holds a null type or a null evaluator.
        AttributeTypeCore = attributeTypeCore ?? throw new ArgumentNullException(nameof(attributeTypeCore));
        // The extra message text points to a missing container registration, the usual reason a
        // resolved evaluator is null.
        Evaluator = evaluator ?? throw new ArgumentNullException(nameof(evaluator), $" for type {attributeTypeCore} - maybe the evaluator for it is not registered in the DI container");
    }

    /// <summary>
    /// Gets the type of attribute being evaluated.
    /// </summary>
    public AttributeTypeCore AttributeTypeCore { get; }

    /// <summary>
    /// Gets the evaluator responsible for computing the attribute value.
    /// </summary>
    public IEvaluator Evaluator { get; }
}
