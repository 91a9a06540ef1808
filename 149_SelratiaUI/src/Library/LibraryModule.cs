/*
 * Configures the library feature as a Ramphastos module. Configure imports a fixed set of UI
 * modules plus a data module obtained from the object factory, loads the library stylesheet,
 * imports one more style module, and then maps each library view model type to the view type that
 * renders it through DataTemplateManager. The object factory handed to the constructor is the only
 * state kept. LibraryWindowModelFactory asks its object factory for an ILibraryModule, the
 * interface implemented here, and registers that module for LibraryWindowModel.
 */
using Selratia.Ui.CustomProperties;
using Selratia.Ui.Grid;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Hub.App;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Library.ViewModels;
using Selratia.Ui.Library.ViewModels.Previews;
using Selratia.Ui.Library.ViewModels.Search;
using Selratia.Ui.Library.ViewModels.Search.CustomPropertiesFilters;
using Selratia.Ui.Library.ViewModels.Search.SearchLocation;
using Selratia.Ui.Library.ViewModels.SpecificAdvancedSearch;
using Selratia.Ui.Library.Views;
using Selratia.Ui.Library.Views.Previews;
using Selratia.Ui.Library.Views.Search;
using Selratia.Ui.Library.Views.Search.CustomPropertiesFilters;
using Selratia.Ui.Library.Views.Search.SearchLocation;
using Selratia.Ui.Library.Views.SpecificAdvancedSearch;
using Selratia.Ui.Widgets.Carousel3D.App;
using ObriLin.Core;

namespace Selratia.Ui.Library;

/// <summary>
/// Import, LoadCssFile and the Configure hook come from RamphastosModule; ILibraryModule is the
/// type LibraryWindowModelFactory requests from the object factory.
/// </summary>
public class LibraryModule : RamphastosModule, ILibraryModule
{
    /// <summary>
    /// Set by the constructor and read only in Configure, to create the IDataModule implementation;
    /// nothing here checks it for null.
    /// </summary>
    private readonly IObjectFactory objectFactory;

    /// <summary>
    /// Only stores the factory, so nothing is imported or registered until Configure runs.
    /// </summary>
    public LibraryModule(IObjectFactory objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    /// <summary>
    /// Works in three stages in this order: module imports, then the stylesheet load followed by
    /// one style import, then the view model to view registrations, which all come after the last
    /// Import call.
    /// </summary>
    protected override void Configure()
    {
        // Each dependency module here is a fresh instance built with new and no arguments; only
        // the data module further down comes from the object factory.
        Import(new GridModule());
        Import(new UiTreeStyleModule());
        Import(new BootstrapModule());
        Import(new FontAwesomeModule());
        Import(new GridAppExtensionModule());
        Import(new Carousel3DModule());
        Import(new AnimationModule());
        Import(new InitializationModule());
        Import(new ColorPreviewModule());
        Import(new RamDateModule());
        Import(new DatePickerModule());
        Import(new DateTimePickerModule());
        Import(new TimePickerModule());
        Import(new CheckOverflowModule());
        Import(new MousetrapModule());
        Import(new LibraryFolderNavigationModule());
        Import(new MosaicModule());
        Import(new ChartModule());
        Import(new CustomPropertiesModule());
        Import(new NavigationModule());
        Import(new ConfirmReplaceRecipesModule());
        // Whatever type the container binds to IDataModule is created here; the as cast gives null
        // when that object does not derive from RamphastosModule, and that value is passed to
        // Import unchanged.
        Import(objectFactory.Create<IDataModule>() as RamphastosModule);

        // The library stylesheet is named by two literal strings, so moving or renaming
        // libraryStyle.css means editing this call.
        LoadCssFile("Colibri.Ui", "Library/style/libraryStyle.css");

        // Placed after the stylesheet load rather than with the imports above, so moving it
        // changes their relative order.
        Import(new MosaicGridStyleModule());

        // Each call takes the view model type first and the view type second, and every pair
        // follows the pattern XViewModel to XView, for example CanPreviewViewModel to
        // CanPreviewView; the view classes registered here declare no members, so this table is
        // where each is tied to its view model.
        DataTemplateManager.RegisterDataTemplate<LibraryViewModel, LibraryView>();
        DataTemplateManager.RegisterDataTemplate<PreviewModalViewModel, PreviewModalView>();
        DataTemplateManager.RegisterDataTemplate<NewLibraryViewModel, NewLibraryView>();
        DataTemplateManager.RegisterDataTemplate<LibraryTitleViewModel, LibraryTitleView>();
        DataTemplateManager.RegisterDataTemplate<LibraryFolderNavigationViewModel, LibraryFolderNavigationView>();
        DataTemplateManager.RegisterDataTemplate<LibrarySearchViewModel, LibrarySearchView>();
        DataTemplateManager.RegisterDataTemplate<LibraryBrowseViewModel, LibraryBrowseView>();
        DataTemplateManager.RegisterDataTemplate<LibraryNavigationViewModel, LibraryNavigationView>();
        // Search configuration pairs: what to search, the result limit, and one filter per
        // criterion from name down to folder, each with its own view.
        DataTemplateManager.RegisterDataTemplate<LibrarySearchConfigWhatViewModel, LibrarySearchConfigWhatView>();
        DataTemplateManager.RegisterDataTemplate<PreviewViewModel, PreviewView>();
        DataTemplateManager.RegisterDataTemplate<ResultPreviewViewModel, ResultPreviewView>();
        DataTemplateManager.RegisterDataTemplate<RecipeDownloadViewModel, RecipeDownloadView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualityPreviewViewModel, ColorQualityPreviewView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualityReportTemplatePreviewViewModel, ColorQualityReportTemplatePreviewView>();
        DataTemplateManager.RegisterDataTemplate<StandardPreviewViewModel, StandardPreviewView>();
        DataTemplateManager.RegisterDataTemplate<QualityControlPreviewViewModel, QualityControlPreviewView>();
        DataTemplateManager.RegisterDataTemplate<ColorantSetsPreviewViewModel, ColorantSetsPreviewView>();
        DataTemplateManager.RegisterDataTemplate<ReportTemplatePreviewViewModel, ReportTemplatePreviewView>();
        DataTemplateManager.RegisterDataTemplate<CanPreviewViewModel, CanPreviewView>();
        DataTemplateManager.RegisterDataTemplate<ProductTemplatePreviewViewModel, ProductTemplatePreviewView>();
        DataTemplateManager.RegisterDataTemplate<QuickSearchViewModel, QuickSearchView>();
        DataTemplateManager.RegisterDataTemplate<ChangeNameViewModel, ChangeNameView>();
        DataTemplateManager.RegisterDataTemplate<SelectCollectionViewModel, SelectCollectionView>();
        DataTemplateManager.RegisterDataTemplate<ColorMatchTemplatePreviewViewModel, ColorMatchTemplatePreviewView>();
        DataTemplateManager.RegisterDataTemplate<FilterSelectorViewModel, FilterSelectorView>();
        DataTemplateManager.RegisterDataTemplate<MultiPreviewViewModel, MultiPreviewView>();
        DataTemplateManager.RegisterDataTemplate<BrandPreviewViewModel, BrandPreviewView>();
        DataTemplateManager.RegisterDataTemplate<SkuPreviewViewModel, SkuPreviewView>();
        DataTemplateManager.RegisterDataTemplate<ProductionDataForPreviewViewModel, ProductionDataForPreviewView>();
        DataTemplateManager.RegisterDataTemplate<LibrarySearchMaxResultsViewModel, LibrarySearchMaxResultsView>();
        DataTemplateManager.RegisterDataTemplate<LibrarySearchConfigNameFilterViewModel, LibrarySearchConfigNameFilterView>();
        DataTemplateManager.RegisterDataTemplate<LibrarySearchConfigModificationDateFilterViewModel, LibrarySearchConfigModificationDateFilterView>();
        DataTemplateManager.RegisterDataTemplate<LibrarySearchConfigColorFilterViewModel, LibrarySearchConfigColorFilterView>();
        DataTemplateManager.RegisterDataTemplate<ColorPickerViewModel, ColorPickerView>();
        DataTemplateManager.RegisterDataTemplate<LibrarySearchConfigContrastFilterViewModel, LibrarySearchConfigContrastFilterView>();
        DataTemplateManager.RegisterDataTemplate<LibrarySearchConfigSampleStatusFilterViewModel, LibrarySearchConfigSampleStatusFilterView>();
        DataTemplateManager.RegisterDataTemplate<LibrarySearchConfigRecipeTypeFilterViewModel, LibrarySearchConfigRecipeTypeFilterView>();
        DataTemplateManager.RegisterDataTemplate<LibrarySearchConfigColorantSetFilterViewModel, LibrarySearchConfigColorantSetFilterView>();
        DataTemplateManager.RegisterDataTemplate<LibrarySearchConfigFolderFilterViewModel, LibrarySearchConfigFolderFilterView>();
        // Search locations, one pair per item kind searched: recipe, standard, catalog, job and
        // sample.
        DataTemplateManager.RegisterDataTemplate<RecipeSearchLocationViewModel, RecipeSearchLocationView>();
        DataTemplateManager.RegisterDataTemplate<StandardSearchLocationViewModel, StandardSearchLocationView>();
        DataTemplateManager.RegisterDataTemplate<CatalogSearchLocationViewModel, CatalogSearchLocationView>();
        DataTemplateManager.RegisterDataTemplate<JobSearchLocationViewModel, JobSearchLocationView>();
        DataTemplateManager.RegisterDataTemplate<SampleSearchLocationViewModel, SampleSearchLocationView>();
        // Custom-property filters, ten pairs from sample through job measurement, each view model
        // with a separate view type.
        DataTemplateManager.RegisterDataTemplate<SampleCustomPropertiesFilterViewModel, SampleCustomPropertiesFilterView>();
        DataTemplateManager.RegisterDataTemplate<StandardCustomPropertiesFilterViewModel, StandardCustomPropertiesFilterView>();
        DataTemplateManager.RegisterDataTemplate<CatalogCustomPropertiesFilterViewModel, CatalogCustomPropertiesFilterView>();
        DataTemplateManager.RegisterDataTemplate<SubstrateCustomPropertiesFilterViewModel, SubstrateCustomPropertiesFilterView>();
        DataTemplateManager.RegisterDataTemplate<BrandCustomPropertiesFilterViewModel, BrandCustomPropertiesFilterView>();
        DataTemplateManager.RegisterDataTemplate<SkuCustomPropertiesFilterViewModel, SkuCustomPropertiesFilterView>();
        DataTemplateManager.RegisterDataTemplate<ResultCustomPropertiesFilterViewModel, ResultCustomPropertiesFilterView>();
        DataTemplateManager.RegisterDataTemplate<JobCustomPropertiesFilterViewModel, JobCustomPropertiesFilterView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualityCustomPropertiesFilterViewModel, ColorQualityCustomPropertiesFilterView>();
        DataTemplateManager.RegisterDataTemplate<JobMeasurementCustomPropertiesFilterViewModel, JobMeasurementCustomPropertiesFilterView>();
        // The base advanced-search view model gets its own view, in addition to the four specific
        // advanced-search view models after it.
        DataTemplateManager.RegisterDataTemplate<SpecificAdvancedSearchBaseViewModel, SpecificAdvancedSearchBaseView>();
        DataTemplateManager.RegisterDataTemplate<StandardAdvancedSearchViewModel, StandardAdvancedSearchView>();
        DataTemplateManager.RegisterDataTemplate<BrandAdvancedSearchViewModel, BrandAdvancedSearchView>();
        DataTemplateManager.RegisterDataTemplate<SubstrateAdvancedSearchViewModel, SubstrateAdvancedSearchView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualityAdvancedSearchViewModel, ColorQualityAdvancedSearchView>();
    }
}
