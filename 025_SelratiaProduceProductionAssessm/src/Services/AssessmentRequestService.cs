/*
 * Loads one assessment request, or a list of search hits, from the production assessment client
 * and turns the returned DTOs into domain objects. Both paths call the client first and stop early
 * when it returns null. Only on a hit do they fetch all custom property types from the cache and
 * hand them to a mapper. A single request is validated before it is mapped. Search results are
 * mapped and then passed through the custom property translation service, which produces the final
 * collection.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public class AssessmentRequestService : IAssessmentRequestService
{
    private readonly IColibriLoggerSingleton   logger;
    private readonly IProductionAssessmentClient productionAssessmentClient;
    private readonly IAssessmentRequestDtoMapper assessmentRequestDtoMapper;
    private readonly IAssessmentRequestDtoValidator assessmentRequestDtoValidator;
    private readonly IAssessmentSearchResultDtoMapper assessmentSearchResultDtoMapper;
    private readonly IAssessmentCustomPropertyTranslationService assessmentCustomPropertyTranslationService;
    private readonly IPropertyTypeCache propertyTypeCache;

    public AssessmentRequestService (
        IColibriLoggerSingleton    logger,
        IProductionAssessmentClient productionAssessmentClient,
        IAssessmentRequestDtoMapper            assessmentRequestDtoMapper,
        IAssessmentRequestDtoValidator         assessmentRequestDtoValidator,
        IAssessmentSearchResultDtoMapper       assessmentSearchResultDtoMapper,
        IAssessmentCustomPropertyTranslationService assessmentCustomPropertyTranslationService,
        IPropertyTypeCache propertyTypeCache
    )
    {
        this.logger                    = logger;
        this.productionAssessmentClient = productionAssessmentClient;
        this.assessmentRequestDtoMapper       = assessmentRequestDtoMapper;
        this.assessmentRequestDtoValidator    = assessmentRequestDtoValidator;
        this.assessmentSearchResultDtoMapper  = assessmentSearchResultDtoMapper;
        this.assessmentCustomPropertyTranslationService = assessmentCustomPropertyTranslationService;
        this.propertyTypeCache = propertyTypeCache;
    }

    public async Task<IAssessmentRequest?> GetAssessmentRequestAsync( string        searchQuery,
                                                                     CancellationToken ct = default)
    {
        // ConfigureAwait(false) means the code after this await need not resume on the caller's
        // synchronization context.
        var assessmentRequestDto = await productionAssessmentClient.GetRequestAsync(searchQuery, ct)
                                                                   .ConfigureAwait(false);

        // A null DTO means nothing matched the query. It is logged at info level and returned as
        // null instead of being treated as an error.
        if (assessmentRequestDto == null)
        {
            logger.InfoFormat("The search for '{0}' returned no result. This is a normal case.", searchQuery);
            return null;
        }

        // The property types are fetched only after a hit, so a miss never touches the cache. The
        // mapper receives them together with the DTO.
        var customPropertyTypes = await propertyTypeCache.GetAllAsync(ct);
        // The return value of Validate is not checked, so the only way it can stop the mapping is
        // by throwing.
        assessmentRequestDtoValidator.Validate(assessmentRequestDto);

        return assessmentRequestDtoMapper.CreateAssessmentRequest(assessmentRequestDto, customPropertyTypes);
    }

    public async Task<IReadOnlyCollection<IAssessmentSearchResult>> SearchAssessmentRequestsAsync( string              searchQuery,
                                                                                                    CancellationToken ct = default)
    {
        // The free-text query is wrapped as the SearchText of a search request DTO.
        var assessmentSearchResults = await productionAssessmentClient.SearchRequestsAsync(new Abstractions.Dto.AssessmentSearchRequestDto { SearchText = searchQuery }, ct)
                                                                       .ConfigureAwait(false);
        
        // A null response becomes an empty collection, so callers of the search never get null.
        if (assessmentSearchResults == null) return Array.Empty<IAssessmentSearchResult>();

        var customPropertyTypes = await propertyTypeCache.GetAllAsync(ct);

        var result = assessmentSearchResultDtoMapper.CreateAssessmentSearchResults(assessmentSearchResults, customPropertyTypes);
        // The mapped results are run through custom property translation, and the translated
        // collection is what the caller gets.
        return await assessmentCustomPropertyTranslationService.TranslateAsync(result, ct);
    }
}
