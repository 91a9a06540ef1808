/*
 * Base search request with a free-text term, pagination and sorting; derived requests may pass
 * null for sorting.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.LookupSearch;

public record LookupSearchRequestDTO(string SearchTerm, ProductionAssessmentPaginationInfoDTO Pagination, ProductionAssessmentSortingInfoDTO Sorting);
