/*
 * Builds the preview of one formulation result: it copies the result's calculation and formulation
 * parameters, filters and reorders the solid recipes of its physical and predicted samples, and
 * fills a grid with one row per ingredient. InitializeAsync is the entry point: it stores the
 * result and search result, runs UpdateAsync (showing and logging its errors instead of
 * rethrowing), then hands the download view model delegates for CxF, PDF report and DigiSwatch
 * files and hooks the column-visibility handler. Grid column visibility is read from and written
 * to the current user's library state settings. Dispose unhooks that handler and drops the grid.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.AnalyticEvents;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.Events;
using Selratia.Domain.Exceptions;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.ImportExport.Dispensing;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz.ImportExport;
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Reporting;
using Selratia.Domain.Search;
using Selratia.Domain.Tracking;
using Selratia.Domain.RepositoryExtensions.Settings;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui.Commands;
using Selratia.Ui.CustomProperties.ViewModels;
using Selratia.Ui.Grid.GridOptionsProviders;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Library.Models;
using Selratia.Ui.Login.Service;
using ObriLin.Core.Files;

namespace Selratia.Ui.Library.ViewModels.Previews
{
    /// <summary>
    /// View model behind a result preview; subclasses can override UpdateAsync, GetResultForReport,
    /// TrySetCustomProperties, Cxf3FileDownload and DigiSwatchDownloadProvider to change what is
    /// shown or exported.
    /// </summary>
    public class ResultPreviewViewModel : ColibriViewModel, IDisposable
    {
        #region Dependencies

        /// <summary>
        /// Consulted only when the result has no loaded ColorantSet but carries a non-empty
        /// ColorantSetOid.
        /// </summary>
        protected readonly IColorantSetWithoutCalibrationSamplesCache ColorantSetWithoutCalibrationSamplesCache;

        protected readonly IFormulationService FormulationService;

        protected readonly IColibriLoggerSingleton Logger;

        private readonly IColorPreviewService colorPreviewService;

        /// <summary>
        /// Builds report file names from the result, the current search result and the colorant
        /// set.
        /// </summary>
        protected readonly IReportNameService ReportNameService;
        private readonly ISolidRecipeFactory solidRecipeFactory;
        private readonly DisclaimerTextService disclaimerTextService;
        private readonly IAppType appType;
        /// <summary>
        /// Writes the CxF3 data of the given results into a caller-supplied stream; used by
        /// OnCxF3RecipeDownload.
        /// </summary>
        private readonly RecipeCxF3ExportStreamCommand recipeCxF3ExportStreamCommand;
        private readonly IReportService reportService;
        private readonly IObjectFactory objectFactory;
        /// <summary>
        /// Supplies the column options for the grid built once in InitSolidRecipeGrid.
        /// </summary>
        private readonly ResultSolidRecipePreviewModelGridOptionsProvider resultSolidRecipePreviewModelGridOptionsProvider;
        
        #endregion
        
        public ResultPreviewViewModel(
            IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache,
            IColibriLoggerSingleton logger,
            IFormulationService formulationService,
            IColorPreviewService colorPreviewService,
            IReportNameService reportNameService,
            DisclaimerTextService disclaimerTextService,
            ISolidRecipeFactory solidRecipeFactory,
            IAppType appType,
            RecipeDownloadViewModel recipeDownloadViewModel,
            RecipeCxF3ExportStreamCommand recipeCxF3ExportStreamCommand,
            IReportService reportService,
            IObjectFactory objectFactory,
            ResultSolidRecipePreviewModelGridOptionsProvider resultSolidRecipePreviewModelGridOptionsProvider,
            CustomPropertiesViewModel theCustomPropertiesViewModel)
        {
            WatchPropertyChanges = false;
            ColorantSetWithoutCalibrationSamplesCache = colorantSetWithoutCalibrationSamplesCache;
            Logger = logger;
            FormulationService = formulationService;
            this.colorPreviewService = colorPreviewService;
            ReportNameService = reportNameService;
            this.disclaimerTextService = disclaimerTextService;
            this.solidRecipeFactory = solidRecipeFactory;
            this.appType = appType;
            RecipeDownloadViewModel = recipeDownloadViewModel;
            this.recipeCxF3ExportStreamCommand = recipeCxF3ExportStreamCommand;
            this.reportService = reportService;
            this.objectFactory = objectFactory;
            this.resultSolidRecipePreviewModelGridOptionsProvider = resultSolidRecipePreviewModelGridOptionsProvider;
            CustomPropertiesViewModel = theCustomPropertiesViewModel;
            // Runs last so ResultPreviewGridViewModel exists before any UpdateAsync;
            // SetAmountColumnNames and UpdateGridDataSourceAsync read its Options.
            InitSolidRecipeGrid();
        }
        
        /// <summary>
        /// Handles a column being shown or hidden: the base helper first records the change in the
        /// user's stored column settings, then every stored entry is copied back onto the grid's
        /// column definitions (adding definitions for stored names the grid lacks), and finally the
        /// settings are saved.
        /// </summary>
        private void OnColumnVisibilityChanged(object sender, ColumnVisibilityChangedEventArgs eventArgs)
        {
            BaseGridViewModel.OnVisibilityChangedHandler(sender, eventArgs, GetOrCreateColumnSettings(eventArgs.ColumnDefinitonName));
            var libraryStateSettings = objectFactory.Create<IUserState>().LibraryStateSettings;
            var settingsRepository = objectFactory.Create<ISettingsRepository>();
            var visibleGridColumnDefinitions = libraryStateSettings.RecipePreviewGridColumnDefinitions.ColumnSettingsByPropertyName;
            var columnDefiniton = ResultPreviewGridViewModel.Options.columnDefs;
            foreach (var gridColumnDefinitionModel in visibleGridColumnDefinitions)
            {
                var prop = columnDefiniton.FirstOrDefault(col=> col.name == gridColumnDefinitionModel.Key);
                if (prop == null)
                {
                    // A stored Hidden of null counts as visible: Hidden null gives visible true,
                    // Hidden true gives visible false.
                    prop = new ColumnDefiniton() { name = gridColumnDefinitionModel.Key, visible = !gridColumnDefinitionModel.Value.Hidden.GetValueOrDefault() };
                    columnDefiniton.Add(prop);
                }
                else
                {
                    prop.visible = !gridColumnDefinitionModel.Value.Hidden.GetValueOrDefault();
                }
            }
            // The save task is started without awaiting, so the handler returns at once and does
            // not observe the save's outcome.
            settingsRepository.SaveLibraryStateSettingsForCurrentUserAsync(libraryStateSettings, CancellationToken.None).ConfigureAwait(true);

        }

        /// <summary>
        /// Looks up the recipe preview column settings in the current user state and lets the base
        /// helper return the entry for this column name, creating it when absent.
        /// </summary>
        private GridColumnDefinitionModel GetOrCreateColumnSettings(string columnDefinitionName)
        {
            var gridColumnDefinitions = objectFactory.Create<IUserState>().LibraryStateSettings
                .RecipePreviewGridColumnDefinitions;
            return BaseGridViewModel.GetOrCreateColumnSettings(columnDefinitionName, gridColumnDefinitions);
        }


        /// <summary>
        /// Injected in the constructor and initialized in InitializeAsync with this view model's
        /// download delegates.
        /// </summary>
        public RecipeDownloadViewModel RecipeDownloadViewModel
        {
            get { return recipeDownloadViewModel; }
            set { SetValue(ref recipeDownloadViewModel, value); }
        }

        private RecipeDownloadViewModel recipeDownloadViewModel;

        public GenericGridViewModel<ResultPreviewModel> ResultPreviewGridViewModel
        {
            get { return resultPreviewGridViewModel; }
            private set { SetValue(ref resultPreviewGridViewModel, value); }
        }

        private GenericGridViewModel<ResultPreviewModel> resultPreviewGridViewModel;

        public CustomPropertiesViewModel CustomPropertiesViewModel
        {
            get
            {
                return customPropertiesViewModel;
            }
            private set
            {
                SetValue(ref customPropertiesViewModel, value);
            }
        }

        private CustomPropertiesViewModel customPropertiesViewModel;

        /// <summary>
        /// Applies the stored visibility flags to the existing grid's column definitions and
        /// returns that grid; since the constructor already builds one, the existing grid is the
        /// usual result. Without a grid, a new one with empty column and data collections is
        /// returned.
        /// </summary>
        private GenericGridViewModel<ResultPreviewModel> CreateResultPreviewGridViewModel()
        {
            var visibleGridColumnDefinitions = objectFactory.Create<IUserState>().LibraryStateSettings.RecipePreviewGridColumnDefinitions.ColumnSettingsByPropertyName;
            var columnDefiniton = resultPreviewGridViewModel?.Options?.columnDefs ??  new ObservableCollection<ColumnDefiniton>();
            foreach (var gridColumnDefinitionModel in visibleGridColumnDefinitions)
            {
                var prop = columnDefiniton.FirstOrDefault(col=> col.name == gridColumnDefinitionModel.Key);
                if (prop == null)
                {
                    prop = new ColumnDefiniton() { name = gridColumnDefinitionModel.Key, visible = !gridColumnDefinitionModel.Value.Hidden.GetValueOrDefault() };
                    columnDefiniton.Add(prop);
                }
                else
                {
                    prop.visible = !gridColumnDefinitionModel.Value.Hidden.GetValueOrDefault();
                }
            }
            return resultPreviewGridViewModel ?? new GenericGridViewModel<ResultPreviewModel>(new GridOptions<ResultPreviewModel>(new ObservableCollection<ColumnDefiniton>(), new ImprovedObservableCollection<ResultPreviewModel>()));
        }
        
        /// <summary>
        /// Fetched on the first report and then cached for the lifetime of this view model.
        /// </summary>
        private string DisclaimerText => disclaimerText ??= disclaimerTextService.GetDisclaimerText();
        private string disclaimerText;
        
        /// <summary>
        /// Set by InitializeAsync after UpdateAsync has run.
        /// </summary>
        public bool LimitShownElements
        {
            get => limitShownElements;
            private set => SetValue(ref limitShownElements, value);
        }

        private bool limitShownElements = false;
        
        /// <summary>
        /// True when the application type reports Colibri.
        /// </summary>
        public bool IsRichClient => appType.IsColibri;
        
        /// <summary>
        /// SelectedResult must be assigned before UpdateAsync, which reads it throughout. A null
        /// result throws through the argument check; any exception from UpdateAsync, cancellation
        /// included, is shown and logged and initialization continues, so the download view model
        /// and grid handler are still set up.
        /// </summary>
        public async Task InitializeAsync(Result newResult, IPreviewSearchResult searchResult, bool shallLimitShownElements, CancellationToken cancellationToken)
        {
            Check.ArgumentNullCheck(newResult, nameof(newResult), nameof(InitializeAsync));
            SelectedResult = newResult;
            CurrentSearchResult = searchResult;
            try
            {
                await UpdateAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(Logger, e, ColibriModule.ColibriModuleEnum.ColibriEngine, nameof(InitializeAsync));
            }

            LimitShownElements = shallLimitShownElements;
            
            // The ExportRecipe lambda calls GetResultForReport only when invoked, so overrides
            // apply; PrivateColorantSet and the custom properties are passed as they stand after
            // UpdateAsync.
            recipeDownloadViewModel.Initialize(() => new ExportRecipe(GetResultForReport()), false, Cxf3FileDownload, PrivateColorantSet, SelectedResult.CustomProperties, DigiSwatchDownloadProvider, ReportFileDownloadProvider);
            ResultPreviewGridViewModel =  CreateResultPreviewGridViewModel();
            // Removing before adding keeps exactly one subscription when InitializeAsync runs
            // again on the same grid.
            ResultPreviewGridViewModel.ColumnVisibilityChanged -= OnColumnVisibilityChanged;
            ResultPreviewGridViewModel.ColumnVisibilityChanged += OnColumnVisibilityChanged;
        }

        /// <summary>
        /// Base preview offers no DigiSwatch file; subclasses override to supply one.
        /// </summary>
        public virtual FileLoadResult DigiSwatchDownloadProvider() => FileLoadResult.None;

        
        protected virtual FileLoadResult Cxf3FileDownload()
        {
            return OnCxF3RecipeDownload();
        }

        /// <summary>
        /// Packs the report result as a one-element list together with the report name and the
        /// cached disclaimer text.
        /// </summary>
        private IRecipeData NewRecipeDataDelegate()
        {
            var result = GetResultForReport();
            var reportName = NewRecipeReportNameDelegate();
            return new RecipeReport(new List<Result> { result }, reportName, DisclaimerText);
        }
        
        private string NewRecipeReportNameDelegate()
        {
            return ReportNameService.GetRecipeReportFileNameWithoutExtension(GetResultForReport()
                , CurrentSearchResult, PrivateColorantSet);
        }

        /// <summary>
        /// Hook for subclasses; the base returns SelectedResult. Its value feeds the grid rows,
        /// report data and export recipe.
        /// </summary>
        protected virtual Result GetResultForReport()
        {
            return SelectedResult;
        }
        
        public Result SelectedResult
        {
            get => selectedResult;
            private set
            {
                SetValue(ref selectedResult, value);
            }
        }

        private Result selectedResult;

        /// <summary>
        /// Checks cancellation between phases and returns quietly instead of throwing. Parameters
        /// are deep-copied so later edits (ink display type, weight or volume forced to 100) do not
        /// touch the result, whereas FilterSolidRecipes rewrites the result's samples in place. A
        /// missing industry defaults to plastics, and ResultType 0 marks a color match template,
        /// whose grid stays empty.
        /// </summary>
        protected virtual async Task UpdateAsync(CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }
            CalculationParameters = SelectedResult.CalculationParameters.DeepCopy<CalculationParameters>();
            formulationParameters = SelectedResult.FormulationParameters.DeepCopy<FormulationParameters>();
            IndustryOid = SelectedResult.IndustryOid ?? INDUSTRY_GUID.PLASTICS;
            IsColorMatchTemplate = SelectedResult.ResultType == 0;
            if (SelectedResult.IsInk())
            {
                if (!formulationParameters.InkDisplayType.HasValue)
                {
                    // Only for ink results without a stored display type: the default is written
                    // into the copy so later readers see a value.
                    formulationParameters.InkDisplayType = formulationParameters.GetInkDisplayTypeOrDefault();
                }
            }
            SetTempFormulationStuff();
            FilterSolidRecipes(SelectedResult);
            // Physical sample wins over predicted; with neither, the method logs and stops before
            // custom properties and grid data are refreshed.
            SampleForPreview = SelectedResult.PhysicalSample ?? SelectedResult.PredictedSample;
            if (SampleForPreview == null)
            {
                Logger.Error("No sample for preview");
                return;
            }

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }
            
            TrySetCustomProperties();
            // Raised explicitly because TrySetCustomProperties changes the child view model's
            // contents rather than replacing the property.
            OnPropertyChanged(nameof(CustomPropertiesViewModel));
            OnPropertyChanged(nameof(CustomPropertiesCount));
            
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }
            
            await UpdateGridDataSourceAsync(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The amount type comes from the result and is applied to both samples; a missing sample
        /// is skipped.
        /// </summary>
        private void FilterSolidRecipes(Result result)
        {
            var amountType = result.GetAmountType();
            FilterSolidRecipes(result.PredictedSample, amountType);
            FilterSolidRecipes(result.PhysicalSample, amountType);
        }

        /// <summary>
        /// Rewrites the sample's recipe list in place: near-zero technical binder entries are
        /// dropped, the rest sorted by Sequence and converted by the factory. ToArray finishes
        /// reading the source before ClearIKnowWhatIAmDoing empties it.
        /// </summary>
        private void FilterSolidRecipes(Sample sample, AmountType amountType)
        {
            if (sample is null)
            {
                return;
            }
            
            var solidRecipes = Filter(sample.SolidRecipes, amountType.Enum).OrderBy(i => i.Sequence).ToArray();
            var solidRecipesLarge = solidRecipeFactory.Create(solidRecipes);
            sample.SolidRecipes.ClearIKnowWhatIAmDoing();
            sample.SolidRecipes.AddRange(solidRecipesLarge);
        }

        /// <summary>
        /// Chooses the amount column titles from the formulation type; for weight and volume the
        /// copied parameters are also set to a total of 100 with WeightOfTotal mode.
        /// </summary>
        private void SetTempFormulationStuff()
        {
            var formulationType = formulationParameters.GetFormulationTypeOrDefault();
            switch (formulationType)
            {
                case FORMULATION_TYPE.Weight:
                    SetAmountColumnNames(LiteralsResx.Weight_Percent);

                    formulationParameters.Weight = 100;
                    formulationParameters.SetWeightMode(WeightMode.WeightOfTotal);
                    break;
                case FORMULATION_TYPE.Volume:
                    SetAmountColumnNames(LiteralsResx.Volume_Percent);
                    formulationParameters.Volume = 100;
                    formulationParameters.SetWeightMode(WeightMode.WeightOfTotal);
                    break;
                default:
                    SetAmountColumnNames(LiteralsResx.FORMULATION);
                    break;
            }
        }

        /// <summary>
        /// Does nothing without a grid. The FormulationConcentration column must exist, because
        /// First throws InvalidOperationException otherwise; the prediction column is renamed only
        /// when present. Each title is the Physical or Predicted2 literal, a slash and newName.
        /// </summary>
        private void SetAmountColumnNames(string newName)
        {
            if (ResultPreviewGridViewModel == null)
            {
                return;
            }
            
            ResultPreviewGridViewModel.Options.columnDefs.First(i => i.name == nameof(ResultPreviewModel.FormulationConcentration)).displayName = $"{LiteralsResx.Physical}/{newName}";
            var colWithPredictedInName = ResultPreviewGridViewModel.Options.columnDefs.FirstOrDefault(i => i.name == nameof(ResultPreviewModel.RecipePredictionConcentration));
            
            if (colWithPredictedInName != null)
            {
                colWithPredictedInName.displayName = $"{LiteralsResx.Predicted2}/{newName}";
            }
        }

     
        #region CustomProperties
        
        /// <summary>
        /// The base passes the result's custom property values; a null dictionary yields null,
        /// which clears the displayed properties.
        /// </summary>
        protected virtual void TrySetCustomProperties()
        {
            TrySetCustomProperties(SelectedResult.CustomProperties?.Values.ToList());
        }

        /// <summary>
        /// On null the method logs, clears the existing container's properties and keeps the other
        /// display settings. Otherwise the container is replaced by one holding each property cast
        /// to SearchCustomProperty, and form-style display without rows, checkboxes, all-filter or
        /// right alignment is set.
        /// </summary>
        protected void TrySetCustomProperties(IList<DomainCustomProperty> customProperties)
        {
            if (customProperties is null)
            {
                Logger.Error("No CustomProperties!");
                CustomPropertiesViewModel.CustomPropertiesContainer?.Properties?.Clear();
                return;
            }
            CustomPropertiesViewModel.CustomPropertiesContainer =
                new CustomPropertiesContainer
                {
                    Properties = new List<SearchCustomProperty>(customProperties.Select(i => (SearchCustomProperty)i))
                }; 
            CustomPropertiesViewModel.RenderStyle = Ui.CustomProperties.ViewModels.RenderStyle.FormStyle;
            CustomPropertiesViewModel.DisplayedWithRows = false;
            CustomPropertiesViewModel.ShowCheckboxes = false;
            CustomPropertiesViewModel.ShowAllFilter = false;
            CustomPropertiesViewModel.RightAligned = false;
        }

        public bool IsColorMatchTemplate
        {
            get { return isColorMatchTemplate; }
            private set { SetValue(ref isColorMatchTemplate, value); }
        }

        private bool isColorMatchTemplate;

        /// <summary>
        /// Zero when there is no result or it has no custom properties.
        /// </summary>
        public int CustomPropertiesCount => SelectedResult?.CustomProperties?.Count ?? 0;
        
        #endregion
        
        /// <summary>
        /// Rows are cleared first, so a template or missing result shows an empty grid. The loaded
        /// colorant set is kept in PrivateColorantSet for later report names and downloads; rows
        /// come from GetResultForReport and the vertical scrollbar is always shown.
        /// </summary>
        private async Task UpdateGridDataSourceAsync(CancellationToken ct)
        {
            ResultPreviewGridViewModel.Options.data.Clear();
            if (SelectedResult == null || IsColorMatchTemplate)
            {
                return;
            }
            
            var colorantSet = await GetColorantSetAsync(SelectedResult, ct).ConfigureAwait(false);
            PrivateColorantSet = colorantSet;
            var result = GetResultForReport();
            var resultPreviewModels = TransformToResultPreviewModel(result, PrivateColorantSet);
            ResultPreviewGridViewModel.Options.data.AddRange(resultPreviewModels);
            ResultPreviewGridViewModel.Options.enableVerticalScrollbar = Ui.Grid.uiGrid.AbstractGridOptionsBase.ScrollConstants.Always;
        }

        /// <summary>
        /// With no physical sample, rows come from the predicted recipes and carry only the
        /// prediction concentration. Otherwise there is one row per physical recipe, with the
        /// predicted amount matched by IngredientOid; predicted ingredients missing from the
        /// physical sample get no row. Amounts are rounded to NoDigitsFormulation digits, e.g.
        /// 12.34567 with 2 digits gives 12.35.
        /// </summary>
        private ImprovedObservableCollection<ResultPreviewModel> TransformToResultPreviewModel(Result result, ColorantSet colorantSet)
        {
            var physicalSampleSortedByAmount = result.PhysicalSample?.SolidRecipes?.OrderBy(i => i.Sequence);
            var predictedSampleSorted = result.PredictedSample?.SolidRecipes?.OrderBy(i => i.Sequence).ToList();
            
            var resultList = new ImprovedObservableCollection<ResultPreviewModel>();

            // Both samples missing, or both without recipe lists, give an empty row set.
            if (physicalSampleSortedByAmount == null && predictedSampleSorted == null)
            {
                return resultList;
            }

            var amountTypeEnum = SelectedResult.GetAmountType().Enum;

            if (physicalSampleSortedByAmount == null)
            {
                foreach (var solidRecipe in Filter(predictedSampleSorted!, amountTypeEnum))
                {
                    var item = new ResultPreviewModel();
                    // Uses the recipe's own preview, else the matching colorant set ingredient's,
                    // else empty; the result is then inverted and its overblack part removed by
                    // the preview service.
                    item.ColorPreview = string.IsNullOrEmpty(solidRecipe.ColorPreview) ? GetPreviewFromColorantSetIngredient(colorantSet, solidRecipe) : solidRecipe.ColorPreview;
                    var invert = colorPreviewService.Invert(item.ColorPreview);
                    item.ColorPreview = colorPreviewService.RemoveOverblackPreview(invert);
                    item.Name = solidRecipe.IngredientName;
                    item.RecipePredictionConcentration = Math.Round(solidRecipe.GetAmount(amountTypeEnum), CalculationParameters.NoDigitsFormulation);
                    item.Density = solidRecipe.IngredientDensity;
                    item.IngredientType = solidRecipe.GetIngredientType();
                    resultList.Add(item);
                }
                return resultList;
            }

            foreach (var solidRecipe in Filter(physicalSampleSortedByAmount, amountTypeEnum))
            {
                var item = new ResultPreviewModel();
                item.ColorPreview = string.IsNullOrEmpty(solidRecipe.ColorPreview) ? GetPreviewFromColorantSetIngredient(colorantSet, solidRecipe) : solidRecipe.ColorPreview;
                var invert = colorPreviewService.Invert(item.ColorPreview);
                item.ColorPreview = colorPreviewService.RemoveOverblackPreview(invert);
                item.Name = solidRecipe.IngredientName;
                item.FormulationConcentration = Math.Round(solidRecipe.GetAmount(amountTypeEnum), CalculationParameters.NoDigitsFormulation);
                // If several predicted recipes share the ingredient OID, the first by Sequence is
                // used.
                var predictedRecipe = predictedSampleSorted?.FirstOrDefault(i => i.IngredientOid == solidRecipe.IngredientOid);
                if (predictedRecipe != null)
                {
                    item.RecipePredictionConcentration = Math.Round(predictedRecipe.GetAmount(amountTypeEnum), CalculationParameters.NoDigitsFormulation);
                }
                item.Density = solidRecipe.IngredientDensity;
                item.IngredientType = solidRecipe.GetIngredientType();
                resultList.Add(item);
            }

            return resultList;
        }

        /// <summary>
        /// Keeps input order and drops only technical binder entries whose amount is at most 1e-7;
        /// other zero amounts stay. Example: a binder at 0.00000005 is removed, one at 0.001 kept.
        /// A new list is returned and the input is left unchanged.
        /// </summary>
        protected IEnumerable<SolidRecipe> Filter(IEnumerable<SolidRecipe> solidRecipes, AmountTypeEnum amountTypeEnum)
        {
            var sortedListOfSolidReceipe = new List<SolidRecipe>();

            foreach (var solidRecipe in solidRecipes)
            {
                if (solidRecipe.IngredientOid == INGREDIENT_GUID.TECHNICAL_BINDER_OID && solidRecipe.GetAmount(amountTypeEnum) <= 1e-7)
                {
                    continue;
                }
                
                sortedListOfSolidReceipe.Add(solidRecipe);
            }

            return sortedListOfSolidReceipe;
        }

        /// <summary>
        /// Returns the display color of the first colorant set ingredient with the same OID and a
        /// non-empty color; empty string when the set is null or nothing matches.
        /// </summary>
        private static string GetPreviewFromColorantSetIngredient(ColorantSet colorantSet, SolidRecipe solidRecipe)
        {
            if (colorantSet == null)
            {
                return string.Empty;
            }

            foreach (var colorantSetIngredient in colorantSet.ColorantSetIngredient)
            {
                if (colorantSetIngredient.Ingredient.Oid == solidRecipe.IngredientOid && !string.IsNullOrEmpty(colorantSetIngredient.Ingredient.DisplayColorOverWhiteBlack))
                {
                    return colorantSetIngredient.Ingredient.DisplayColorOverWhiteBlack;
                }
            }

            return string.Empty;
        }
        

        /// <summary>
        /// Prefers the set already loaded on the result; a missing or empty OID yields null; only
        /// then is the cache queried.
        /// </summary>
        private async Task<ColorantSet> GetColorantSetAsync(Result result, CancellationToken ct)
        {
            if (result.ColorantSet != null)
            {
                return result.ColorantSet;
            }

            var colorantSetOid = result.ColorantSetOid ?? Guid.Empty;

            if (Guid.Empty == colorantSetOid)
            {
                return null;
            }
            
            return await ColorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(colorantSetOid, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Called from the constructor; the options provider receives null.
        /// </summary>
        private void InitSolidRecipeGrid()
        {
            var gridOptions = resultSolidRecipePreviewModelGridOptionsProvider.GetGridOptions(null);
            ResultPreviewGridViewModel = new(gridOptions);
        }

        /// <summary>
        /// The file name comes from the result name plus ".cxf" via the download view model, and
        /// the export writes into a memory stream returned with it. On success a CxF download event
        /// is pushed; a failed command shows an error toast and returns None; an exception shows a
        /// toast, is logged and rethrown.
        /// </summary>
        private FileLoadResult OnCxF3RecipeDownload()
        {
            try
            {
                var fileName = RecipeDownloadViewModel.GetCxfFileName(SelectedResult.Name + ".cxf");
                Stream stream = new MemoryStream();
                var recipeCxF3ExportParameters = new RecipeCxF3ExportStreamCommand.RecipeCxf3ExportParameters(new List<Result> { SelectedResult }, stream);
                ICommandResultBase commandResult = recipeCxF3ExportStreamCommand.Execute(recipeCxF3ExportParameters);
                if (commandResult.Success)
                {
                    RecipeDownloadViewModel.PushSelectedResultDownloadEvent(DownloadType.CxF);
                    return new FileLoadResult(fileName, stream);
                }
                CreateToastr(commandResult.Message, ColibriModule.ColorTools.DisplayName, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastInfo, new ExceptionWithStacktrace());
                return FileLoadResult.None;
            }
            catch (Exception e)
            {
                CreateToastr(LiteralsResx.ERROR, ColibriModule.ColorTools.DisplayName, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastInfo, e);
                Logger.Error("Error in OnCxF3Download", e);
                throw;
            }
        }
        
        /// <summary>
        /// The stream is rewound to position 0 so the consumer reads the report from its start. The
        /// file name is built from SelectedResult while the report data come from
        /// GetResultForReport. On exception it logs, shows an error message box and rethrows.
        /// </summary>
        protected FileLoadResult ReportFileDownloadProvider()
        {
            try
            {
                var fileNameWithoutExtension = ReportNameService.GetRecipeReportFileNameWithoutExtension(SelectedResult
                    , CurrentSearchResult, PrivateColorantSet);
                var reportFileName = RecipeDownloadViewModel.GetPdfFileName(fileNameWithoutExtension + ReportNameService.GetReportExtension());
                var recipeData = NewRecipeDataDelegate();
                var createReport = reportService.CreateReport(recipeData, selectedResult.Oid);
                createReport.Position = 0;
                RecipeDownloadViewModel.PushSelectedResultDownloadEvent(DownloadType.PdfRecipe);
                return new FileLoadResult(reportFileName, createReport);
            }
            catch (Exception e)
            {
                Logger.Error("Could not create report!", e);
                RamphastosMessageBox.Show(LiteralsResx.ERROR, string.Empty, ObriLin.Core.MessageBox.MessageBoxButtons.Ok, null);
                throw;
            }
        }

        /// <summary>
        /// Set by UpdateGridDataSourceAsync; null before that or when the result has no colorant
        /// set.
        /// </summary>
        protected ColorantSet PrivateColorantSet;
        
        /// <summary>
        /// Deep copy made in UpdateAsync; its NoDigitsFormulation sets the rounding of grid
        /// amounts.
        /// </summary>
        protected CalculationParameters CalculationParameters;
        private FormulationParameters formulationParameters;


        protected Guid IndustryOid;
        
        /// <summary>
        /// Physical sample if present, else predicted; null stops UpdateAsync early.
        /// </summary>
        protected Sample SampleForPreview;
        
        /// <summary>
        /// Passed to the report name service for report and recipe file names.
        /// </summary>
        protected IPreviewSearchResult CurrentSearchResult;
        
        /// <summary>
        /// Unhooks the grid handler and drops the grid; a second call finds null and does nothing.
        /// </summary>
        public void Dispose()
        {
            if (ResultPreviewGridViewModel != null)
            {
                ResultPreviewGridViewModel.ColumnVisibilityChanged -= OnColumnVisibilityChanged;
                ResultPreviewGridViewModel = null;
            }
        }
    }
}
