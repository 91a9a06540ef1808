/*
 * Request for searching the values of one custom property type. It reuses the lookup search
 * request, passes its term and pagination through, and always sends null for sorting.
 */
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.LookupSearch;


namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.CustomProperties;

public record CustomPropertyValuesRequestDTO(string PropertyTypeId, string SearchTerm, ProductionAssessmentPaginationInfoDTO Pagination) : LookupSearchRequestDTO(SearchTerm, Pagination, null);
