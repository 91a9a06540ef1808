/*
 * Holds one search hit as its id and its custom properties.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using System.Collections.Generic;

namespace Selratia.Produce.ProductionAssessment.Domain.Models
{
    public class AssessmentSearchResult : IAssessmentSearchResult
    {
        public AssessmentSearchResult(string id, IReadOnlyCollection<IAssessmentCustomProperty> properties)
        {
            Id = id;
            // Unlike AssessmentRequest, this keeps the collection as given, so Properties may be
            // null.
            Properties = properties;
        }

        public string Id { get; }
        public IReadOnlyCollection<IAssessmentCustomProperty> Properties { get; }
    }
}
