namespace Selratia.Produce.ProductionAssessment.Services.Interfaces;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;

/// <summary>
/// Defines methods for running production assessment operations based on an assessment request.
/// </summary>
public interface IAssessmentRequestService
{
    /// <summary>
    /// Gets a single assessment request matching the provided search query (can be formula id, sample order id or test order no).
    /// </summary>
    /// <param name="searchQuery">The search query.</param>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>The assessment request matching the search query.</returns>
    /// <exception cref="ArgumentNullException">searchQuery</exception>
    /// <exception cref="AssessmentException">Could not find any request for search query</exception>
    Task<IAssessmentRequest> GetAssessmentRequestAsync(string searchQuery, CancellationToken ct = default);

    /// <summary>
    /// Gets all assessment requests matching the provided search query (can be formula id, sample order id or test order no).
    /// </summary>
    /// <param name="searchQuery">The search query.</param>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>The assessment request matching the search query.</returns>
    Task<IReadOnlyCollection<IAssessmentSearchResult>> SearchAssessmentRequestsAsync(string searchQuery, CancellationToken ct = default);
}
