/*
 * Wraps a page of AssessmentCustomPropertyEnumItem values in the shared
 * ProductionAssessmentPageResponse shape, adding nothing of its own beyond fixing the item type.
 */
using Selratia.Produce.ProductionAssessment.Domain;
using Selratia.Produce.ProductionAssessment.Domain.Models;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;

public record PagedResponseAssessmentCustomPropertyDTO : ProductionAssessmentPageResponse<IEnumerable<AssessmentCustomPropertyEnumItem>>
{
    /// <summary>
    /// Passes all four arguments unchanged to the base constructor, keeping their order of data,
    /// totals, size and page.
    /// </summary>
    public PagedResponseAssessmentCustomPropertyDTO(
        IEnumerable<AssessmentCustomPropertyEnumItem> data,
        int totalRecords,
        int pageSize,
        int currentPage
    ) : base(
        data, 
        totalRecords, 
        pageSize, 
        currentPage
    )
    {
    }
}
