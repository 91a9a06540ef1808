namespace Selratia.Produce.ProductionAssessment.Services.Interfaces;

using System.Collections.Generic;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Defines methods for sample assessment evaluation.
/// </summary>
public interface IAssessmentEvaluationService
{
    /// <summary>
    /// Gets the HTML color box for displaying the assessment result.
    /// </summary>
    /// <param name="limitTemplates">The list of limit templates.</param>
    /// <param name="assessmentSampleEvaluation">The sample assessment.</param>
    /// <returns>An HTML color box</returns>
    string GetHtmlColor(IReadOnlyCollection<IAssessmentLimitTemplate> limitTemplates, IAssessmentSampleEvaluation assessmentSampleEvaluation);
}
