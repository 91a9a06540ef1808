/*
 * Converts search response DTOs into search results, pairing each DTO's id with custom properties
 * that the injected factory builds against the supplied property type definitions. The public
 * method maps every element in input order and materializes a list. It hands the per-item work to
 * the private helper.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Produce.ProductionAssessment.Abstractions.Dto;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;

namespace Selratia.Produce.ProductionAssessment.Client.Mappers;

public class AssessmentSearchResultDtoMapper : IAssessmentSearchResultDtoMapper
{
    private readonly IAssessmentCustomPropertyFactory assessmentCustomPropertyFactory;

    public AssessmentSearchResultDtoMapper(IAssessmentCustomPropertyFactory assessmentCustomPropertyFactory)
    {
        this.assessmentCustomPropertyFactory = assessmentCustomPropertyFactory;
    }

    /// <summary>
    /// The same customProperties collection is shared by every item. An empty array yields an empty
    /// list, and a null array makes Select throw.
    /// </summary>
    public IReadOnlyCollection<IAssessmentSearchResult> CreateAssessmentSearchResults(AssessmentSearchResponseDto[] assessmentSearchResultDtos, IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> customProperties)
    {
        return assessmentSearchResultDtos.Select(i => CreateAssessmentSearchResult(i, customProperties)).ToList();
    }

    private IAssessmentSearchResult CreateAssessmentSearchResult(AssessmentSearchResponseDto assessmentSearchResponseDto, IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> customProperties)
    {
        // A missing id becomes an empty string, so every result carries a non-null id. The DTO's
        // raw properties are resolved by the factory against the shared type definitions.
        return new AssessmentSearchResult(assessmentSearchResponseDto.Id ?? "", assessmentCustomPropertyFactory.Create(assessmentSearchResponseDto.Properties, customProperties));
    }
}
