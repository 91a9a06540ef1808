/*
 * Describes one facts-condition column of the assessment grid by index, display name and spectrum
 * evaluation type, all set once in the constructor and exposed read-only.
 */
using Selratia.Produce.ProductionAssessment.Domain.Enums;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public class ProductionAssessmentColumnAttributeFactsCondition
{
    public ProductionAssessmentColumnAttributeFactsCondition(int index, string displayName, SpectrumEvaluationTypeEnum spectrumEvaluation)
    {
        Index = index;
        DisplayName = displayName;
        SpectrumEvaluation = spectrumEvaluation;
    }

    /// <summary>
    /// Stored as given; nothing here checks that it is unique or non-negative.
    /// </summary>
    public int Index { get; }
    public string DisplayName { get; }
    public SpectrumEvaluationTypeEnum SpectrumEvaluation { get; }
}
