/*
 * Exposes two kinds of settings. The first is the correction-workflow settings, copied field by
 * field into an AssessmentSettings model. The second is the current user's column layouts for two
 * grids, one for search results and one for recipe results. Both layouts sit in the same per-user
 * settings object. Each save method loads that object and merges the incoming column settings into
 * the existing ones by property name, with the incoming values winning. It then saves the whole
 * object back. The search and recipe method pairs are identical except for which grid definition
 * they read and replace.
 */
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.RepositoryExtensions.Settings;
using Selratia.Produce.ProductionAssessment.Client.Mappers;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public class AssessmentSettingsService : IAssessmentSettingsService
{
    public AssessmentSettingsService
    (
        CorrectionWorkflowSettingsSaveLoadService            correctionWorkflowSettingsSaveLoadService,
        ProductionAssessmentUserSettingsSaveLoadService productionAssessmentUserSettingsSaveLoadService
    )
    {
        this.correctionWorkflowSettingsSaveLoadService = correctionWorkflowSettingsSaveLoadService;
        this.productionAssessmentUserSettingsSaveLoadService = productionAssessmentUserSettingsSaveLoadService;
    }

    /// <summary>
    /// Source of the correction-workflow settings read by GetSettingsAsync.
    /// </summary>
    private CorrectionWorkflowSettingsSaveLoadService correctionWorkflowSettingsSaveLoadService;

    /// <summary>
    /// Per-user settings store that holds both the search-result and recipe grid definitions, so
    /// every save here rewrites the whole record.
    /// </summary>
    private ProductionAssessmentUserSettingsSaveLoadService productionAssessmentUserSettingsSaveLoadService;

    public async Task<IAssessmentSettings?> GetSettingsAsync( CancellationToken ct = default)
    {
        // The result is dereferenced without a null check, so this relies on the load returning
        // defaults rather than null when nothing is stored.
        var settings = await correctionWorkflowSettingsSaveLoadService.LoadSettingsOrCreateDefaultAsync(ct)
                                                    .ConfigureAwait(false);

        // The argument order must match the AssessmentSettings constructor, and several arguments
        // are path and schema overrides of the same kind. Swapping two of them would still
        // compile.
        return new AssessmentSettings(settings.MinimumNumberOfAverages,
                                      settings.UseSearchMode,
                                      settings.CollectionOidForStandardPush,
                                      settings.StandardSaveDestinationPathOverride,
                                      settings.StandardSavePathSchemaOverride,
                                      settings.ColorQualityTemplateOid ?? Guid.Empty,
                                      settings.ColorQualitySaveDestinationPathOverride,
                                      settings.ColorQualitySavePathSchemaOverride,
                                      settings.RecipeSaveDestinationPathOverride,
                                      settings.RecipeSavePathSchemaOverride
        );
    }

    public async Task<IEnumerable<SampleAssessmentCellSettings>?> LoadCellSettingsForCurrentUserAsync(CancellationToken ct = default)
    {
        var result = await productionAssessmentUserSettingsSaveLoadService.LoadSettingsForCurrentUserAsync(ct);

        // If the user has no stored settings, null is passed straight to the mapper.
        var cellSettings = result?.SearchResultGridColumnDefinitions;
        return ProductionAssessmentBffMapper.ConvertGridColumnDefinitionsToSampleAssessmentCellSettings(cellSettings);
    }

    public async Task<bool> SaveCellSettingsForCurrentUserAsync( IList<SampleAssessmentCellSettings> cellSettings, CancellationToken ct = default)
    {
        var initialSettings = await productionAssessmentUserSettingsSaveLoadService.LoadSettingsForCurrentUserAsync(ct);

        // Without an existing settings record nothing is created or saved, and the caller gets
        // false.
        if (initialSettings == null) return false;

        var newCellSettings            = ProductionAssessmentBffMapper.ConvertSampleAssessmentCellSettingsToGridColumnDefinitionModels(cellSettings);
        // The existing entries come first and the new ones second. That order is what lets the
        // next step prefer the new values.
        var mergedBffCellSettings      = initialSettings.SearchResultGridColumnDefinitions.ColumnSettingsByPropertyName.Concat(newCellSettings);
        // Entries are grouped by property name, and Last keeps the most recently concatenated
        // entry. For example, existing {Name: A, Date: B} plus new {Name: C} gives {Name: C, Date:
        // B}. Columns not sent are kept, and if a name repeats within the new list, its last
        // occurrence wins.
        var mergedBffCellSettingsNoDup = mergedBffCellSettings.GroupBy(  kvp  => kvp.Key,  (kvp, g) => g.Last()).ToDictionary(i => i.Key, i => i.Value);

        // The dictionary is replaced, not updated in place.
        initialSettings.SearchResultGridColumnDefinitions.ColumnSettingsByPropertyName = mergedBffCellSettingsNoDup;

        // The whole settings object is saved, which persists the recipe grid definitions
        // unchanged. The method returns the save service's result.
        var result = await productionAssessmentUserSettingsSaveLoadService.SaveSettingsForCurrentUserAsync(initialSettings, ct);
        return result;
    }

    /// <inheritdoc />
    public async Task<IEnumerable<SampleAssessmentCellSettings>?> LoadRecipeCellSettingsForCurrentUserAsync(CancellationToken ct = default)
    {
        // Recipe counterpart of the search-grid load. It reads RecipeResultGridColumnDefinitions,
        // which is null when no user settings exist.
        var result = await productionAssessmentUserSettingsSaveLoadService.LoadSettingsForCurrentUserAsync(ct);

        var cellSettings = result?.RecipeResultGridColumnDefinitions;
        return ProductionAssessmentBffMapper.ConvertGridColumnDefinitionsToSampleAssessmentCellSettings(cellSettings);
    }

    /// <inheritdoc />
    public async Task<bool> SaveRecipeCellSettingsForCurrentUserAsync( IList<SampleAssessmentCellSettings> cellSettings, CancellationToken ct = default)
    {
        var initialSettings = await productionAssessmentUserSettingsSaveLoadService.LoadSettingsForCurrentUserAsync(ct);

        if (initialSettings == null) return false;

        var newCellSettings            = ProductionAssessmentBffMapper.ConvertSampleAssessmentCellSettingsToGridColumnDefinitionModels(cellSettings);
        var mergedBffCellSettings      = initialSettings.RecipeResultGridColumnDefinitions.ColumnSettingsByPropertyName.Concat(newCellSettings);
        // Same last-wins merge by property name as the search grid, applied to the recipe column
        // definitions.
        var mergedBffCellSettingsNoDup = mergedBffCellSettings.GroupBy(  kvp  => kvp.Key,  (kvp, g) => g.Last()).ToDictionary(i => i.Key, i => i.Value);

        initialSettings.RecipeResultGridColumnDefinitions.ColumnSettingsByPropertyName = mergedBffCellSettingsNoDup;

        // The search-result grid definitions are written back unchanged together with the recipe
        // changes.
        var result = await productionAssessmentUserSettingsSaveLoadService.SaveSettingsForCurrentUserAsync(initialSettings, ct);
        return result;
    }
}
