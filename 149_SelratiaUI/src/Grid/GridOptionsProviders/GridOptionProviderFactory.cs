/*
 * Picks the grid options provider for an entity type, and for a few types also for a folder type,
 * from a fixed set of providers handed to the constructor. The constructor only stores those
 * providers, a logger, a property type cache and a filter option factory, and nothing changes them
 * afterward. GetProvider tests typeof(T) against a chain of exact type comparisons. For Sample,
 * Standard, LibraryStandardDto and JobBase it then narrows the choice by folder type, and it casts
 * the chosen field to GridOptionsProvider<T>. When no branch yields a usable provider, it can
 * build a GenericGridOptionsProvider<T> from the cache and filter factory, and it logs a warning
 * for unmapped types and again whenever it returns null.
 */
using System.ComponentModel;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.DbModelFragments.QualityControl;
using Selratia.Domain.DbModelFragments.SpectralPrediction;
using Selratia.Domain.DbModelFragments.Standards;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Search;
using Selratia.Domain.Tuples;
using Selratia.Domain.Tuples.BrandAndDesign;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Administration.Models;
using Selratia.Ui.Library.Models;
using Selratia.Ui.AbsorbencyDefinitionEditor.Models;
using Selratia.Ui.ColorQualityEditor.Models;
using Selratia.Ui.ColorRationalization.Models;
using Selratia.Ui.Login.Models;
using ProductionDataModel = Selratia.Ui.Library.Models.ProductionDataModel;

namespace Selratia.Ui.Grid.GridOptionsProviders;

public class GridOptionProviderFactory
{
    /// <summary>
    /// Used for the warnings in GetProvider and passed on to each generic fallback provider that
    /// method builds.
    /// </summary>
    private readonly IColibriLoggerSingleton logger;
    /// <summary>
    /// Read only when GetProvider builds the generic fallback; no mapped branch uses it.
    /// </summary>
    private readonly IPropertyTypeCache propertyTypeCache;
    /// <summary>
    /// Like the property type cache, this is only handed to GenericGridOptionsProvider&lt;T&gt;,
    /// because the mapped providers arrive already built.
    /// </summary>
    private readonly FilterOptionFactory filterOptionFactory;
    /// <summary>
    /// There is one field per specialized provider, and each is read only inside GetProvider.
    /// resultGridOptionsProvider serves Recipe rather than Result, and jobGridOptionsProvider is
    /// returned from two different JobBase branches.
    /// </summary>
    private readonly ResultGridOptionsProvider resultGridOptionsProvider;
    private readonly CatalogGridOptionsProvider catalogGridOptionsProvider;
    private readonly StandardGridOptionsProvider standardGridOptionsProvider;
    private readonly StandardTemplateGridOptionsProvider standardTemplateGridOptionsProvider;
    private readonly SampleGridOptionsProvider sampleGridOptionsProvider;
    private readonly AbstractSampleGridOptionsProvider abstractSampleGridOptionsProvider;
    private readonly ReportSettingsGridOptionsProvider reportSettingsGridOptionsProvider;
    private readonly ProductTemplateGridOptionsProvider productTemplateGridOptionsProvider;
    private readonly ProductionDataModelGridOptionsProvider productionDataModelGridOptionsProvider;
    private readonly LibraryRecipeGridOptionsProvider libraryRecipeGridOptionsProvider;
    private readonly JobGridOptionsProvider jobGridOptionsProvider;
    private readonly JobTemplateGridOptionsProvider jobTemplateGridOptionsProvider;
    private readonly ColorantSetGridOptionsProvider colorantSetGridOptionsProvider;
    private readonly ColorQualityGridOptionsProvider colorQualityGridOptionsProvider;
    private readonly CanDataGridOptionsProvider canDataGridOptionsProvider;
    private readonly BrandGridOptionsProvider brandGridOptionsProvider;
    private readonly SubstrateGridOptionsProvider substrateGridOptionsProvider;
    private readonly SearchResultGridOptionsProvider searchResultGridOptionsProvider;
    private readonly ResultSolidRecipePreviewModelGridOptionsProvider resultSolidRecipePreviewModelGridOptionsProvider;
    private readonly DatabaseConnectionModelGridOptionsProvider databaseConnectionModelGridOptionsProvider;
    private readonly SolidRecipeGridOptionsProvider solidRecipeGridOptionsProvider;
    private readonly ThicknessDefinitionGridOptionsProvider thicknessDefinitionGridOptionsProvider;
    private readonly AniloxRollerGridOptionsProvider aniloxRollerGridOptionsProvider;
    private readonly MeasurementHistoryModelGridOptionsProvider measurementHistoryModelGridOptionsProvider;
    private readonly JobSequenceModelGridOptionsProvider jobSequenceModelGridOptionsProvider;
    private readonly JobMeasurementGridOptionsProvider jobMeasurementGridOptionsProvider;
    private readonly JobRecipeIngredientGridOptionsProvider jobRecipeIngredientGridOptionsProvider;
    private readonly ColorantSetIngredientGridOptionsProvider colorantSetIngredientGridOptionsProvider;
    private readonly ColorQualityReportTemplateGridOptionsProvider colorQualityReportTemplateGridOptionsProvider;
    private readonly IngredientCombiListGridOptionsProvider ingredientCombiListGridOptionsProvider;
    private readonly ColibriUserWithDefaultGroupsUiModelGridOptionsProvider selratiaUserWithDefaultGroupsUiModelGridOptionsProvider;
    private readonly ColorRationalizationReportItemGridOptionsProvider colorRationalizationReportItemGridOptionsProvider;
    private readonly MeasurementsComparisonGridOptionsProvider measurementsComparisonGridOptionsProvider;
    private readonly MeasurementAverageGridOptionsProvider measurementAverageGridOptionsProvider;
    private readonly AbsorbencyDefinitionUiModelGridOptionsProvider absorbencyDefinitionUiModelGridOptionsProvider;
    private readonly ProductionDataForPreviewGridOptionsProvider productionDataForPreviewGridOptionsProvider;
    private readonly SkuStandardUiModelGridOptionsProvider skuStandardUiModelGridOptionsProvider;
    private readonly SkuColorQualityTemplateUiModelGridOptionsProvider skuColorQualityTemplateUiModelGridOptionsProvider;
    private readonly LibraryColorQualityGridOptionsProvider libraryColorQualityGridOptionsProvider;
    private readonly LibraryQcJobGridOptionsProvider libraryQcJobGridOptionsProvider;
    private readonly LibraryStandardGridOptionsProvider libraryStandardGridOptionsProvider;
    private readonly LibraryCatalogGridOptionsProvider libraryCatalogGridOptionsProvider;

    /// <summary>
    /// Stores every argument as given, with no null checks. A null provider is not caught here: its
    /// branch in GetProvider then yields null through the as cast and ends in the fallback or a
    /// null return. Parameter order differs from field order, so match arguments by name rather
    /// than position when adding a provider.
    /// </summary>
    public GridOptionProviderFactory(
        ResultGridOptionsProvider resultGridOptionsProvider,
        CatalogGridOptionsProvider catalogGridOptionsProvider,
        StandardGridOptionsProvider standardGridOptionsProvider,
        StandardTemplateGridOptionsProvider standardTemplateGridOptionsProvider,
        SampleGridOptionsProvider sampleGridOptionsProvider,
        AbstractSampleGridOptionsProvider abstractSampleGridOptionsProvider,
        ReportSettingsGridOptionsProvider reportSettingsGridOptionsProvider,
        ProductTemplateGridOptionsProvider productTemplateGridOptionsProvider,
        ProductionDataModelGridOptionsProvider productionDataModelGridOptionsProvider,
        LibraryRecipeGridOptionsProvider libraryRecipeGridOptionsProvider,
        JobGridOptionsProvider jobGridOptionsProvider,
        JobTemplateGridOptionsProvider jobTemplateGridOptionsProvider,
        ColorantSetGridOptionsProvider colorantSetGridOptionsProvider,
        ColorQualityGridOptionsProvider colorQualityGridOptionsProvider,
        IColibriLoggerSingleton logger,
        CanDataGridOptionsProvider canDataGridOptionsProvider,
        BrandGridOptionsProvider brandGridOptionsProvider,
        SubstrateGridOptionsProvider substrateGridOptionsProvider,
        SearchResultGridOptionsProvider searchResultGridOptionsProvider,
        ResultSolidRecipePreviewModelGridOptionsProvider resultSolidRecipePreviewModelGridOptionsProvider,
        DatabaseConnectionModelGridOptionsProvider databaseConnectionModelGridOptionsProvider,
        SolidRecipeGridOptionsProvider solidRecipeGridOptionsProvider,
        ThicknessDefinitionGridOptionsProvider thicknessDefinitionGridOptionsProvider,
        AniloxRollerGridOptionsProvider aniloxRollerGridOptionsProvider,
        MeasurementHistoryModelGridOptionsProvider measurementHistoryModelGridOptionsProvider,
        JobSequenceModelGridOptionsProvider jobSequenceModelGridOptionsProvider,
        JobMeasurementGridOptionsProvider jobMeasurementGridOptionsProvider,
        JobRecipeIngredientGridOptionsProvider jobRecipeIngredientGridOptionsProvider,
        ColorantSetIngredientGridOptionsProvider colorantSetIngredientGridOptionsProvider,
        ColorQualityReportTemplateGridOptionsProvider colorQualityReportTemplateGridOptionsProvider,
        IngredientCombiListGridOptionsProvider ingredientCombiListGridOptionsProvider,
        ColibriUserWithDefaultGroupsUiModelGridOptionsProvider selratiaUserWithDefaultGroupsUiModelGridOptionsProvider,
        ColorRationalizationReportItemGridOptionsProvider colorRationalizationReportItemGridOptionsProvider,

        MeasurementsComparisonGridOptionsProvider measurementsComparisonGridOptionsProvider,
        MeasurementAverageGridOptionsProvider measurementAverageGridOptionsProvider,
        AbsorbencyDefinitionUiModelGridOptionsProvider absorbencyDefinitionUiModelGridOptionsProvider,
        ProductionDataForPreviewGridOptionsProvider productionDataForPreviewGridOptionsProvider,
        SkuStandardUiModelGridOptionsProvider skuStandardUiModelGridOptionsProvider,
        SkuColorQualityTemplateUiModelGridOptionsProvider skuColorQualityTemplateUiModelGridOptionsProvider,
        IPropertyTypeCache propertyTypeCache,
        FilterOptionFactory filterOptionFactory,
        LibraryColorQualityGridOptionsProvider libraryColorQualityGridOptionsProvider,
        LibraryQcJobGridOptionsProvider libraryQcJobGridOptionsProvider,
        LibraryStandardGridOptionsProvider libraryStandardGridOptionsProvider,
        LibraryCatalogGridOptionsProvider libraryCatalogGridOptionsProvider
        )
    {
        this.resultGridOptionsProvider = resultGridOptionsProvider;
        this.catalogGridOptionsProvider = catalogGridOptionsProvider;
        this.standardGridOptionsProvider = standardGridOptionsProvider;
        this.standardTemplateGridOptionsProvider = standardTemplateGridOptionsProvider;
        this.sampleGridOptionsProvider = sampleGridOptionsProvider;
        this.abstractSampleGridOptionsProvider = abstractSampleGridOptionsProvider;
        this.reportSettingsGridOptionsProvider = reportSettingsGridOptionsProvider;
        this.productTemplateGridOptionsProvider = productTemplateGridOptionsProvider;
        this.productionDataModelGridOptionsProvider = productionDataModelGridOptionsProvider;
        this.libraryRecipeGridOptionsProvider = libraryRecipeGridOptionsProvider;
        this.jobGridOptionsProvider = jobGridOptionsProvider;
        this.jobTemplateGridOptionsProvider = jobTemplateGridOptionsProvider;
        this.colorantSetGridOptionsProvider = colorantSetGridOptionsProvider;
        this.colorQualityGridOptionsProvider = colorQualityGridOptionsProvider;
        this.logger = logger;
        this.canDataGridOptionsProvider = canDataGridOptionsProvider;
        this.brandGridOptionsProvider = brandGridOptionsProvider;
        this.substrateGridOptionsProvider = substrateGridOptionsProvider;
        this.searchResultGridOptionsProvider = searchResultGridOptionsProvider;
        this.resultSolidRecipePreviewModelGridOptionsProvider = resultSolidRecipePreviewModelGridOptionsProvider;
        this.databaseConnectionModelGridOptionsProvider = databaseConnectionModelGridOptionsProvider;
        this.solidRecipeGridOptionsProvider = solidRecipeGridOptionsProvider;
        this.thicknessDefinitionGridOptionsProvider = thicknessDefinitionGridOptionsProvider;
        this.aniloxRollerGridOptionsProvider = aniloxRollerGridOptionsProvider;
        this.measurementHistoryModelGridOptionsProvider = measurementHistoryModelGridOptionsProvider;
        this.jobSequenceModelGridOptionsProvider = jobSequenceModelGridOptionsProvider;
        this.jobMeasurementGridOptionsProvider = jobMeasurementGridOptionsProvider;
        this.jobRecipeIngredientGridOptionsProvider = jobRecipeIngredientGridOptionsProvider;
        this.colorantSetIngredientGridOptionsProvider = colorantSetIngredientGridOptionsProvider;
        this.colorQualityReportTemplateGridOptionsProvider = colorQualityReportTemplateGridOptionsProvider;
        this.ingredientCombiListGridOptionsProvider = ingredientCombiListGridOptionsProvider;
        this.selratiaUserWithDefaultGroupsUiModelGridOptionsProvider = selratiaUserWithDefaultGroupsUiModelGridOptionsProvider;
        this.colorRationalizationReportItemGridOptionsProvider = colorRationalizationReportItemGridOptionsProvider;
        this.measurementsComparisonGridOptionsProvider = measurementsComparisonGridOptionsProvider;
        this.measurementAverageGridOptionsProvider = measurementAverageGridOptionsProvider;
        this.absorbencyDefinitionUiModelGridOptionsProvider = absorbencyDefinitionUiModelGridOptionsProvider;
        this.productionDataForPreviewGridOptionsProvider = productionDataForPreviewGridOptionsProvider;
        this.skuStandardUiModelGridOptionsProvider = skuStandardUiModelGridOptionsProvider;
        this.skuColorQualityTemplateUiModelGridOptionsProvider = skuColorQualityTemplateUiModelGridOptionsProvider;
        this.propertyTypeCache = propertyTypeCache;
        this.filterOptionFactory = filterOptionFactory;
        this.libraryColorQualityGridOptionsProvider = libraryColorQualityGridOptionsProvider;
        this.libraryQcJobGridOptionsProvider = libraryQcJobGridOptionsProvider;
        this.libraryStandardGridOptionsProvider = libraryStandardGridOptionsProvider;
        this.libraryCatalogGridOptionsProvider = libraryCatalogGridOptionsProvider;
    }

    /// <summary>
    /// Returns the provider mapped for T, a new generic one, or null. fallBackToGenericProvider
    /// decides whether a gap produces a GenericGridOptionsProvider&lt;T&gt; (true, the default) or
    /// null (false). folderType matters only for Sample, Standard, LibraryStandardDto and JobBase,
    /// and every other type ignores it. Example: GetProvider&lt;CanData&gt;() returns
    /// canDataGridOptionsProvider when that field is a GridOptionsProvider&lt;CanData&gt;, and it
    /// logs nothing.
    /// </summary>
    public GridOptionsProvider<T>? GetProvider<T>(bool fallBackToGenericProvider = true, FolderType? folderType = null) where T : INotifyPropertyChanged, IEntity<Guid>
    {
        // Result is rejected before any lookup, even with fallback enabled, so the caller gets an
        // exception instead of a null or generic provider. The message points to Recipe, which the
        // next branch maps to resultGridOptionsProvider.
        if (typeof(T) == typeof(Result))
        {
            throw new InvalidOperationException("Recipe expected.");
        }

        // Every path of the chain below assigns this before it is read, so a null only means no
        // usable provider was found yet.
        GridOptionsProvider<T>? retVal;

        // Each test is an exact type equality, so a subclass of a listed type matches no branch
        // and ends in the else branch. For the same reason no two branches can match one T, and
        // reordering them does not change any result.
        if (typeof(T) == typeof(Recipe))
        {
            // The as cast yields null unless the field really is a GridOptionsProvider<T> for this
            // T. The same pattern holds in every branch below, and a null from any of them is
            // handled after the chain.
            retVal = resultGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(Sample) || typeof(T) == typeof(Standard))
        {
            // Sample and Standard share this branch, and the folder type alone picks among four
            // providers. Each test accepts either the named FolderType member or the value
            // FolderType.GetFolderType returns for the listed number. The same field is cast for
            // both T values, so a provider that fits only one of them gives null for the other,
            // and the fallback handling after the chain decides the result.
            if (folderType == FolderType.Catalog || folderType == FolderType.GetFolderType(2))
            {
                retVal = catalogGridOptionsProvider as GridOptionsProvider<T>;
            }
            else if (folderType == FolderType.Standard || folderType == FolderType.GetFolderType(3))
            {
                retVal = standardGridOptionsProvider as GridOptionsProvider<T>;
            }
            else if (folderType == FolderType.StandardTemplate || folderType == FolderType.GetFolderType(18))
            {
                retVal = standardTemplateGridOptionsProvider as GridOptionsProvider<T>;
            }
            else
            {
                // Reached for any folder type that matches none of the three tests above. That
                // includes a null folderType, as long as none of the compared values equals null.
                retVal = sampleGridOptionsProvider as GridOptionsProvider<T>;
            }
        }
        else if (typeof(T) == typeof(AbstractSample))
        {
            // AbstractSample is tested apart from Sample and Standard and ignores folderType.
            // Because the tests are exact, those two types never reach this branch.
            retVal = abstractSampleGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(ReportSettings))
        {
            retVal = reportSettingsGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(ProductTemplate))
        {
            retVal = productTemplateGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(ProductionDataModel))
        {
            retVal = productionDataModelGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(LibraryRecipeDto))
        {
            retVal = libraryRecipeGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if(typeof(T) == typeof(LibraryStandardDto))
        {
            // LibraryStandardDto splits only on the same pair of catalog tests used for Sample and
            // Standard. Every other folder type gets the library standard provider.
            if (folderType == FolderType.Catalog || folderType == FolderType.GetFolderType(2))
            {
                retVal = libraryCatalogGridOptionsProvider as GridOptionsProvider<T>;
            }
            else
            {
                retVal = libraryStandardGridOptionsProvider as GridOptionsProvider<T>;
            }
        }
        else if (typeof(T) == typeof(LibraryColorQualityDto))
        {
            // LibraryColorQualityDto and LibraryQcJobDto ignore folderType, unlike
            // LibraryStandardDto just above.
            retVal = libraryColorQualityGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(LibraryQcJobDto))
        {
            retVal = libraryQcJobGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(JobBase))
        {
            // The QcJob test and its two numbered folder types lead to the same
            // jobGridOptionsProvider as the else branch, so for JobBase only the template test
            // changes the outcome. Example: folderType equal to FolderType.QcTemplate returns
            // jobTemplateGridOptionsProvider, and a folder type that matches none of these tests
            // returns jobGridOptionsProvider.
            if (folderType == FolderType.QcJob || folderType == FolderType.GetFolderType(10) || folderType == FolderType.GetFolderType(16))
            {
                retVal = jobGridOptionsProvider as GridOptionsProvider<T>;
            }
            else if (folderType == FolderType.QcTemplate || folderType == FolderType.GetFolderType(14) || folderType == FolderType.GetFolderType(13))
            {
                retVal = jobTemplateGridOptionsProvider as GridOptionsProvider<T>;
            }
            else
            {
                // Default for JobBase when the folder type matches none of the tests above.
                retVal = jobGridOptionsProvider as GridOptionsProvider<T>;
            }
        }
        else if (typeof(T) == typeof(ColorantSet))
        {
            retVal = colorantSetGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(ColorQuality))
        {
            retVal = colorQualityGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(CanData))
        {
            retVal = canDataGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(BrandUiModel))
        {
            retVal = brandGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(Substrate))
        {
            retVal = substrateGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(SearchResult))
        {
            // folderType is not consulted here, so every SearchResult grid gets the same provider.
            retVal = searchResultGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(ResultPreviewModel))
        {
            retVal = resultSolidRecipePreviewModelGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(DatabaseConnectionUiModel))
        {
            retVal = databaseConnectionModelGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(SolidRecipe))
        {
            retVal = solidRecipeGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(ThicknessDefinition))
        {
            retVal = thicknessDefinitionGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(AniloxRoller))
        {
            retVal = aniloxRollerGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(MeasurementHistoryModel))
        {
            retVal = measurementHistoryModelGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(JobSequenceModel))
        {
            retVal = jobSequenceModelGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(JobMeasurement))
        {
            retVal = jobMeasurementGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(JobRecipeIngredient))
        {
            retVal = jobRecipeIngredientGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(Ingredient))
        {
            // This is the only branch for Ingredient, so every grid of Ingredient rows gets the
            // colorant set ingredient provider's options.
            retVal = colorantSetIngredientGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(ColorQualityReportTemplate))
        {
            retVal = colorQualityReportTemplateGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(IngredientCombiListPreview))
        {
            retVal = ingredientCombiListGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(ColibriUserWithDefaultGroupsUiModel))
        {
            retVal = selratiaUserWithDefaultGroupsUiModelGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(ColorRationalizationReportItem))
        {
            retVal = colorRationalizationReportItemGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(MeasurementsComparisonTuple))
        {
            retVal = measurementsComparisonGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(MeasurementAverageTuple))
        {
            retVal = measurementAverageGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(AbsorbencyDefinitionUiModel))
        {
            retVal = absorbencyDefinitionUiModelGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(ProductionDataForPreview))
        {
            retVal = productionDataForPreviewGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(SkuStandardUiModel))
        {
            retVal = skuStandardUiModelGridOptionsProvider as GridOptionsProvider<T>;
        }
        else if (typeof(T) == typeof(SkuColorQualityTemplateUiModel))
        {
            // Last mapped type. A new type needs its own branch above the else, plus a constructor
            // parameter and field. Without them it gets the generic provider and a warning on each
            // request.
            retVal = skuColorQualityTemplateUiModelGridOptionsProvider as GridOptionsProvider<T>;
        }
        else
        {
            // Only types with no mapping reach this branch. It logs a warning and leaves the result
            // null; the generic fallback below is built anew on every call and not cached, so
            // repeated requests for the same unmapped type log and allocate each time.
            logger.WarnFormat("Could not find a '{0}' for type '{1}'. Will use default.", nameof(GridOptionsProvider<T>), typeof(T).Name);
            retVal = null;
        }

        // Null comes from the else branch, or from a mapped branch whose `as` cast failed. That
        // happens when the injected provider is not a GridOptionsProvider<T> for this exact T. In
        // either case a generic fallback is built only when requested; otherwise the warning is
        // logged and callers must handle the null return.
        if (retVal == null && fallBackToGenericProvider)
        {
            // The fallback receives only the logger, the property type cache and the filter option
            // factory, so its options come from those rather than from a dedicated provider.
            // Example: an unmapped type requested with default arguments logs the warning above
            // once and returns this new instance.
            retVal = new GenericGridOptionsProvider<T>(logger, propertyTypeCache, filterOptionFactory);
        }

        // Reachable only with fallBackToGenericProvider false. For an unmapped type this is the
        // second warning, after the one in the else branch. For a mapped type whose cast failed,
        // it is the only warning.
        if (retVal == null)
        {
            logger.WarnFormat("No grid provider found for type {0}. Null will be returned.", typeof(T));
        }


        // Non-null whenever fallBackToGenericProvider is true, because the fallback fills any gap.
        // Result is the one T for which this line is never reached.
        return retVal;
    }
}
