/*
 * Turns a collection of assessment search results into their translated form, asynchronously,
 * honouring an optional cancellation token.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces;

public interface IAssessmentCustomPropertyTranslationService
{
    Task<IReadOnlyCollection<IAssessmentSearchResult>> TranslateAsync(IReadOnlyCollection<IAssessmentSearchResult> assessmentSearchResults, CancellationToken ct = default);
}
