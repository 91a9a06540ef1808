using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Provides functionality to compute the whiteness difference between two colors according to the ASTM E313 Rev 96
/// standard.
/// </summary>
/// <remarks>This evaluator is suitable for applications that require quantitative comparison of whiteness
/// metrics, such as quality control in paper, textile, or plastic manufacturing. The calculation follows the ASTM E313
/// Rev 96 methodology, ensuring consistency with established industry practices. Instances are typically provided
/// through dependency injection in supported frameworks.</remarks>
/// <param name="evaluatorWhitenessBase">The base evaluator used to determine the whiteness values for comparison.</param>
public class EvaluatorDeltaWhitenessAstmE313Rev96(EvaluatorWhitenessAstmE313Rev96 evaluatorWhitenessBase)
    : EvaluatorDeltaWhitenessBase
{
    /// <summary>
    /// Specifies the technical norm used for standardization in the evaluation process.
    /// </summary>
    protected override TechnicalNormEnum TechnicalNormEnum => TechnicalNormEnum.AstmE313Rev96;

    /// <summary>
    /// Gets the attribute type associated with the delta whiteness metric that complies with the ASTM E313 Rev 96
    /// standard.
    /// </summary>
    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.DeltaWhitenessAstmE313Rev96;
    
    /// <summary>
    /// Gets the instance of the whiteness evaluation utility used to assess sample whiteness according to ASTM E313.
    /// </summary>
    protected override EvaluatorWhitenessBase EvaluatorWhitenessBase { get; } = evaluatorWhitenessBase;
}
