/*
 * Sets up the grid feature when the module is configured. It loads the grid style sheets, imports
 * the color preview style module, and builds and registers an AngularJS module named gridApp from
 * the grid's script files. It then maps grid view models to a view. Every data template registered
 * here pairs a GenericGridViewModel, closed over one row type, with the same GridView, so all of
 * these row types render through one view. Configure runs the whole sequence, and template
 * registration is its last step.
 */
using ObriLin.Core;
using ObriLin.Core.Files;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Grid.Views;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Ui.Library.Models;
using Selratia.Domain.Tuples.BrandAndDesign;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.Search;
using Selratia.Domain.Tuples;
using Selratia.Ui.ProductionAssessment.Models;
using Selratia.Ui.Widgets.Colorimetry.App;
using Selratia.Ui.Widgets.SpectrumConditions;
using Selratia.Ui.Administration.Models;
using Selratia.Ui.ColorRationalization.Models;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Ui.AbsorbencyDefinitionEditor.Models;
using Selratia.Ui.ColorQualityEditor.Models.Tabs.Limit.LimitSummary;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Ui.CustomPropertyEditor.Models;
using Selratia.Domain.DbModelFragments.QualityControl;
using Selratia.Domain.DbModelFragments.SpectralPrediction;
using Selratia.Domain.DbModelFragments.Standards;

namespace Selratia.Ui.Grid
{
    /// <summary>
    /// Configure is an override, so the base module decides when this setup runs.
    /// </summary>
    public class GridModule : RamphastosModule
    {
        protected override void Configure()
        {
            // Both sheets come from the Colibri.Ui resource set, and the minified ui-grid sheet is
            // loaded ahead of grid.css.
            LoadCssFile(new CssFile("Colibri.Ui", "style/uiGrid/ui-grid.min.css"));
            LoadCssFile(new CssFile("Colibri.Ui", "Grid/style/grid.css"));

            // The color preview style module is imported next to the grid, matching the
            // colorPreview.js script that is added to gridApp below.
            ColorPreviewStyleModule colorPreviewStyleModule = new ColorPreviewStyleModule();
            Import(colorPreviewStyleModule);

            // The color preview utility and the ui-grid library are added first, and the
            // controller and the two cell directive files come after them.
            AngularJsModule gridModule = new AngularJsModule("gridApp");
            gridModule.AddFile(new JsFile("Colibri.Ui", "js/utilities/colorPreview.js"));
            gridModule.AddFile(new JsFile("Colibri.Ui", "js/uiGrid/ui-grid.min.js"));
            gridModule.AddFile(new JsFile("Colibri.Ui", "Grid/js/controllers/gridController.js"));
            gridModule.AddFile(new JsFile("Colibri.Ui", "Grid/js/directives/uiGridTouchSpinEdit.js"));
            gridModule.AddFile(new JsFile("Colibri.Ui", "Grid/js/directives/uiGridCheckBoxEdit.js"));
            AngularJsModule.AddStaticNgModule(gridModule);
            
            // Template registration runs after the styles and scripts are in place.
            DataTemplateRegistration();
        }

        /// <summary>
        /// Each line binds one closed generic GenericGridViewModel type to GridView.
        /// GenericGridViewModel&lt;A&gt; and GenericGridViewModel&lt;B&gt; are distinct types, so a
        /// grid over a row type with no line here gets no template from this method, and a new row
        /// type needs its own line.
        /// </summary>
        private void DataTemplateRegistration()
        {
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<Result>, GridView>();
            // Sample and Standard are written with their full namespace, so the registered types
            // are the ones from SampleAggregate, whatever other imported namespaces declare under
            // the same names.
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<Selratia.Domain.DbEntities.SampleAggregate.Sample>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<Selratia.Domain.DbEntities.SampleAggregate.Standard>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<ColorantSet>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<ProductionData>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<BrandUiModel>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<CanData>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<ColorQuality>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<ColorQualityReportTemplate>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<ProductTemplate>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<JobBase>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<ProductionDataModel>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<ReportSettings>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<ResultPreviewModel>, GridView>();

            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<Substrate>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<SearchResult>, GridView>();

            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<Ingredient>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<JobRecipeIngredient>, GridView>();
            // The ingredient wrappers are registered once per inner type, because
            // IngredientUiModel<JobRecipeIngredient> and IngredientUiModel<SolidRecipe> are
            // separate closed types and one registration does not cover the other.
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<IngredientUiModel<JobRecipeIngredient>>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<IngredientUiModel<SolidRecipe>>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<IngredientUiModel<RecipeIngredient>>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<AdditionalIngredientUiModel<JobRecipeIngredient>>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<AdditionalIngredientUiModel<SolidRecipe>>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<JobMeasurement>, GridView>();

            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<ColorimetryRowModel>, GridView>();

            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<Recipe>, GridView>();

            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<AbstractSample>, GridView>();

            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<RecipeCorrectionHistoryTuple>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<SpectrumConditionsRowModel>, GridView>();

            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<ColibriUserWithDefaultGroupsUiModel>, GridView>();

            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<ColorRationalizationReportItem>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<MeasurementsComparisonTuple>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<MeasurementAverageTuple>, GridView>();
            // The type argument here is the IPreviewElement interface itself. A view model built
            // over a concrete class that implements it is a different closed type and is not
            // covered by this line.
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<IPreviewElement>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<AbsorbencyDefinitionUiModel>, GridView>();

            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<ProductionDataForPreview>, GridView>();

            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<SkuStandardUiModel>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<SkuColorQualityTemplateUiModel>, GridView>();

            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<LimitSummaryUiModel>, GridView>();

            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<LibraryRecipeDto>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<PropertyTypeGridModel>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<ProductionAssessmentSearchResult>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<LibraryStandardDto>, GridView>();
            
            // library
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<LibraryColorQualityDto>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<LibraryQcJobDto>, GridView>();
        }
    }
}
