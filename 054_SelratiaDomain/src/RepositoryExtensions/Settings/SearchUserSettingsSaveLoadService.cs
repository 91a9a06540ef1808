/*
 * Loads and saves each user's SearchSettings in compressed form through the per-user base class,
 * and repairs what it reads. The compressed reader is overridden so that a missing, empty or
 * partial blob still yields settings whose filters and configurations are filled in. A
 * SearchSettings factory supplies the default and the fallback after a failure. Both filters
 * refresh their colour previews before the object is returned.
 */
using System;

using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Search;

namespace Selratia.Domain.RepositoryExtensions.Settings;

public class SearchUserSettingsSaveLoadService : AbstractUserSettingsSaveLoadService<SearchSettings>
{
    private readonly IColibriLoggerSingleton logger;

    private readonly ISearchSettingsFactory searchSettingsFactory;

    public SearchUserSettingsSaveLoadService(ISerializationService serializationService, IStreamCompressor streamCompressor, IColibriLoggerSingleton logger, SettingsSaveLoadService settingsSaveLoadService, ISearchSettingsFactory searchSettingsFactory, IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider)
        : base(serializationService, streamCompressor, logger, settingsSaveLoadService, selratiaClaimsPrincipalProvider)
    {
        this.logger = logger;
        this.searchSettingsFactory = searchSettingsFactory;
    }

    protected override SearchSettings CreateDefault()
    {
        return searchSettingsFactory.CreateSearchSettings();
    }

    protected override SettingsType SettingsType => SettingsType.SearchSettings;
    protected override bool UseStreamCompressor => true;

    /// <summary>
    /// Runs on every load of this type because UseStreamCompressor is true. A null from the base
    /// reader becomes a plain new SearchSettings rather than the factory default, so in that case
    /// the caller's CreateDefault fallback is not reached.
    /// </summary>
    protected override SearchSettings TryGetFromCompressedBlob(string compressedString)
    {
        SearchSettings searchSettings;

        try
        {
            searchSettings = base.TryGetFromCompressedBlob(compressedString);

            if (searchSettings == null)
            {
                searchSettings = new SearchSettings();
            }

            // Each part a partial blob left null is replaced with an empty one, so later code can
            // use the parts without null checks.
            if (searchSettings.QuickSearchFilter == null)
            {
                searchSettings.QuickSearchFilter = new SearchFilter();
            }

            if (searchSettings.QuickSearchConfiguration == null)
            {
                searchSettings.QuickSearchConfiguration = new SearchConfiguration();
            }

            if (searchSettings.AdvancedSearchFilter == null)
            {
                searchSettings.AdvancedSearchFilter = new SearchFilter();
            }

            if (searchSettings.AdvancedSearchConfiguration == null)
            {
                searchSettings.AdvancedSearchConfiguration = new SearchConfiguration();
            }

            if (searchSettings.AdvancedSearchPostProcessingConfiguration == null)
            {
                searchSettings.AdvancedSearchPostProcessingConfiguration = new SearchPostProcessingConfiguration();
            }
        }
        catch (Exception ex)
        {
            // The base reader catches its own failures, so anything thrown here is logged, and the
            // factory's settings replace whatever was read.
            logger.Error("Could not deserialize SearchSettings.", ex);

            searchSettings = searchSettingsFactory.CreateSearchSettings();
        }
        
        // Runs on both the repaired object and the factory fallback, so each returned settings
        // object has its previews refreshed.
        searchSettings.QuickSearchFilter.UpdateColorPreview();
        searchSettings.AdvancedSearchFilter.UpdateColorPreview();

        return searchSettings;
    }
}
