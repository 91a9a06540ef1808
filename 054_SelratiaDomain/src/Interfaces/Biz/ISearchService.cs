/*
 * Search helper contract covering result path prefixes, parsing helpers, filter-set construction
 * for quick and advanced searches, and the final search with post-processing. A filter set comes
 * from CreateExtendedSearchFilterSet, CreateQuickSearchFilterSet or
 * CreateAdvancedSearchFilterSetAsync. It is then passed to ExtendedSearchWithPostProcessingAsync
 * together with the same filter and configuration.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Search;

namespace Selratia.Domain.Interfaces.Biz;

public interface ISearchService
{
    List<SearchResult> AddPathPrefix(IEnumerable<SearchResult> searchResults);
    /// <summary>
    /// Returns Guid?, so callers must handle a string that yields no Guid.
    /// </summary>
    Guid? ParseGuidAtEndOfString(string s);
    /// <summary>
    /// Both return void, so they work by changing the passed filter set.
    /// </summary>
    void AddName(string name, ExtendedSearchFilterSet filterSet);
    void AddId(string name, ExtendedSearchFilterSet filterSet);

    Dictionary<string, string> GetCustomProperties(CustomPropertiesContainer container);
    Dictionary<string, string> GetCustomProperties(CustomPropertiesContainer container, string value);

    ExtendedSearchFilterSet CreateExtendedSearchFilterSet(SearchConfiguration searchConfiguration, bool quickSearch);

    /// <summary>
    /// l, a and b are nullable, so a quick search can be built without a color coordinate.
    /// </summary>
    ExtendedSearchFilterSet CreateQuickSearchFilterSet(SearchConfiguration searchConfiguration, SearchFilter searchFilter, string searchCriteria,
        double? l, double? a, double? b, QuickSearchCustomPropertiesContainerHolder customPropertiesContainerHolder);

    /// <summary>
    /// Takes ten custom-properties containers, one each for standard, catalog, sample, result, job,
    /// color quality, job measurement, substrate, brand and SKU; since all share one type, a
    /// swapped argument still type-checks.
    /// </summary>
    Task<ExtendedSearchFilterSet> CreateAdvancedSearchFilterSetAsync(SearchConfiguration searchConfiguration, SearchFilter searchFilter,
        CustomPropertiesContainer standardCustomPropertiesContainer, CustomPropertiesContainer catalogCustomPropertiesContainer,
        CustomPropertiesContainer sampleCustomPropertiesContainer, CustomPropertiesContainer resultCustomPropertiesContainer,
        CustomPropertiesContainer jobCustomPropertiesContainer, CustomPropertiesContainer colorQualityCustomPropertiesContainer,
        CustomPropertiesContainer jobMeasurementCustomPropertiesContainer, CustomPropertiesContainer substrateCustomPropertiesContainer,
        CustomPropertiesContainer brandCustomPropertiesContainer, CustomPropertiesContainer skuCustomPropertiesContainer, CancellationToken cancellationToken);

    IColorCoordinate ParseColorCoordinateFromSpectrum(string s);

    /// <summary>
    /// Takes the built filter set plus the same filter, configuration, post-processing settings and
    /// quick-search flag that ISearchPostProcessingService.PostProcess takes, and returns the
    /// results as an IList.
    /// </summary>
    Task<IList<SearchResult>> ExtendedSearchWithPostProcessingAsync(ExtendedSearchFilterSet filterSet,
        SearchFilter searchFilter,
        SearchConfiguration searchConfiguration,
        SearchPostProcessingConfiguration searchPostProcessingConfiguration,
        bool isQuickSearch, CancellationToken cancellationToken);
}
