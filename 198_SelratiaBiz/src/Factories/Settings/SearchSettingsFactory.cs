/*
 * Creates SearchSettings through the base Create, then assigns fresh default instances to its five
 * advanced and quick search filter and configuration properties, so no two returned settings share
 * them.
 */
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Search;

namespace Selratia.Biz.Factories.Settings;

public class SearchSettingsFactory : EntityFactoryBase<SearchSettings>, ISearchSettingsFactory
{
    public SearchSettings CreateSearchSettings()
    {
        var settings = Create();
        settings.AdvancedSearchFilter = new();
        settings.AdvancedSearchConfiguration = new();
        settings.AdvancedSearchPostProcessingConfiguration = new();
        settings.QuickSearchFilter = new();
        settings.QuickSearchConfiguration = new();
        return settings;
    }
}
