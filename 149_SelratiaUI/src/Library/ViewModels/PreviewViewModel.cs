/*
 * Shows a preview of whatever is selected in the library. SetSelectedAsync decides between an
 * empty view, a single-element preview and a multi-element preview. For one element,
 * InitChildModelAsync loads the full model through the data browser service and picks a
 * type-specific child view model by testing the model's runtime type in a fixed order. The chosen
 * child is exposed as SubViewModel, whose setter disposes the previous child. Exceptions raised
 * once cancellation has been requested are only logged at debug level; any other exception is
 * shown to the user.
 */
using static Selratia.Domain.Constants.ColibriModule;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.PatchesChartAggregate;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tuples.BrandAndDesign;
using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Library.ViewModels.Previews;
using ObriLin.Core;
using ObriLin.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Library.ViewModels;

/// <summary>
/// Hosts one child view model at a time and replaces it whenever the selection changes.
/// </summary>
public class PreviewViewModel : ColibriViewModel, IDisposable
{
    private readonly IObjectFactory objectFactory;
    private readonly IDataBrowserBizService dataBrowserBizService;
    private readonly IColibriLoggerSingleton logger;

    private string currentElementName;
    private bool limitShownElements;
    private bool loading;
    private RamphastosViewModel subViewModel;
    private Models.IRecipeDownloadFormatType recipeDownloadFormat;

    public PreviewViewModel(
         IObjectFactory objectFactory
        , IColibriStatusPoco colibriStatusPoco
        , IDataBrowserBizService dataBrowserBizService
        , IColibriLoggerSingleton logger)
    {
        WatchPropertyChanges = false; // switching pages on change of DataSource -> need to prevent stack overflow.

        this.objectFactory = objectFactory;
        this.dataBrowserBizService = dataBrowserBizService;
        this.logger = logger;

        // Starts with an empty child so the view has something to bind to before the first
        // selection arrives.
        SubViewModel = new EmptyViewModel();
        // The flag is the inverse of the extended details setting and is fixed here, because its
        // setter is private; it is later passed on to ResultPreviewViewModel.
        LimitShownElements = !colibriStatusPoco.UseExtendedDetailsView;
        Loading = false;
    }

    /// <summary>
    /// Loads one element and installs the matching child; the first type test that matches wins and
    /// returns, so the order of the checks below decides which preview is used.
    /// </summary>
    private async Task InitChildModelAsync(IPreviewElement libraryDataElement, CancellationToken cancellationToken)
    {
        try
        {
            // Skips the load entirely when the selection was already superseded before this call
            // started.
            if (cancellationToken.IsCancellationRequested)
                return;

            var model = await dataBrowserBizService.LoadElementAsync(libraryDataElement, cancellationToken).ConfigureAwait(false);
            // The name is published before the second cancellation check, so a load that is
            // cancelled after it finishes still updates the displayed name.
            CurrentElementName = (model as INameable)?.Name ?? "";

            if (cancellationToken.IsCancellationRequested)
                return;

            if (model is Sample previewableSample)
            {
                var previewSample = objectFactory.Create<StandardPreviewViewModel>();
                // Here the child is assigned before Initialize, whereas the substrate branch below
                // initializes first and assigns afterwards.
                SubViewModel = previewSample;
                previewSample.Initialize(previewableSample);
                return;
            }

            if (model is Substrate previewableSubstrate)
            {
                var substrateViewModel = objectFactory.Create<StandardPreviewViewModel>();
                substrateViewModel.Initialize(previewableSubstrate);
                SubViewModel = substrateViewModel;
                return;
            }

            // Matches either a Result directly or a Recipe through its LastSequenceResult; a
            // Recipe whose LastSequenceResult is null matches neither and falls through to the
            // later checks.
            if (model is Result previewResult || (previewResult = (model as Recipe)?.LastSequenceResult) != null)
            {
                // A ResultType of 0 gets the color match template preview; every other value goes
                // to the generic result preview.
                if (previewResult.ResultType == 0)
                {
                    var previewCmc = objectFactory.Create<ColorMatchTemplatePreviewViewModel>();
                    previewCmc.Initialize(previewResult);
                    SubViewModel = previewCmc;
                    return;
                }

                var resultViewModel = objectFactory.Create<ResultPreviewViewModel>();
                SubViewModel = resultViewModel;
                // The cast yields null when the element is not an IPreviewSearchResult; this
                // branch awaits, unlike the synchronous initializers of the other branches.
                await resultViewModel.InitializeAsync(previewResult, libraryDataElement as IPreviewSearchResult, LimitShownElements, cancellationToken)
                    .ConfigureAwait(false);
                return;
            }

            if (model is ColorQuality cqTemplate)
            {
                var previewCqTemplate = objectFactory.Create<ColorQualityPreviewViewModel>();
                previewCqTemplate.Initialize(cqTemplate);
                SubViewModel = previewCqTemplate;
                return;
            }

            if (model is JobBase job)
            {
                var previewableQualityControl = objectFactory.Create<QualityControlPreviewViewModel>();
                previewableQualityControl.SetJob(job);
                SubViewModel = previewableQualityControl;
                return;
            }

            if (model is CanData cdTemplate)
            {
                var cpvm = objectFactory.Create<CanPreviewViewModel>();
                cpvm.SelectedCanData = cdTemplate;
                SubViewModel = cpvm;
                return;
            }

            if (model is ProductTemplate productTemplate)
            {
                var ptpvm = objectFactory.Create<ProductTemplatePreviewViewModel>();
                ptpvm.ProductTemplateData = productTemplate;
                SubViewModel = ptpvm;
                return;
            }

            if (model is ColorantSet colorantSet)
            {
                var csvm = objectFactory.Create<ColorantSetsPreviewViewModel>();
                csvm.UpdateGridDataSource(colorantSet);
                SubViewModel = csvm;
                return;
            }

            if (model is ReportSettings reportSettingsTemplate)
            {
                var previewReportSettings = objectFactory.Create<ReportTemplatePreviewViewModel>();
                previewReportSettings.ReportTemplateData = reportSettingsTemplate;
                SubViewModel = previewReportSettings;
                return;
            }

            // Patch charts deliberately get an empty view instead of reaching the exception at the
            // end.
            if (model is PatchesChart)
            {
                logger.Debug("Currently we have no more Preview for PatchesChart.");
                SubViewModel = new EmptyViewModel();
                return;
            }

            if (model is BrandUiModel brandTemplate)
            {
                var brandPreview = objectFactory.Create<BrandPreviewViewModel>();
                brandPreview.Initialize(brandTemplate);
                SubViewModel = brandPreview;
                return;
            }

            if (model is SkuUiModel skuTemplate)
            {
                var skuPreview = objectFactory.Create<SkuPreviewViewModel>();
                skuPreview.Initialize(skuTemplate);
                SubViewModel = skuPreview;
                return;
            }

            if (model is ColorQualityReportTemplate colorQualityReportTemplate)
            {
                var cqrPreview = objectFactory.Create<ColorQualityReportTemplatePreviewViewModel>();
                cqrPreview.Initialize(colorQualityReportTemplate);
                SubViewModel = cqrPreview;
                return;
            }

            // fallback for DistinctSearchResult -> sample
            if (libraryDataElement is Sample)
            {
                // Reached only when the loaded model matched none of the types above; this test
                // inspects the selected element itself rather than the loaded model.
                var previewSample = objectFactory.Create<StandardPreviewViewModel>();
                SubViewModel = previewSample;
                previewSample.Initialize((Sample)libraryDataElement);
                return;
            }

            // Either the element or the loaded model being a JobMeasurement yields an empty view.
            if (libraryDataElement is JobMeasurement || model is JobMeasurement)
            {
                logger.Debug("Currently we have no Preview for JobMeasurement.");
                SubViewModel = new EmptyViewModel();
                return;
            }

            if (libraryDataElement is ProductionDataForPreview productionDataForPreview)
            {
                var previewableProductionData = objectFactory.Create<ProductionDataForPreviewViewModel>();
                SubViewModel = previewableProductionData;
                previewableProductionData.Initialize(productionDataForPreview);
                return;
            }

            // Unmatched types throw, and the catch below reports this as an error unless
            // cancellation was requested.
            throw new Exception($"Unexpected Type '{model?.GetType()}' in PreviewViewModel->InitChildModelAsync");
        }
        catch (Exception e)
        {
            // After cancellation any exception, including one caused by the cancel itself, is only
            // logged so the user sees no error dialog.
            if (cancellationToken.IsCancellationRequested)
            {
                logger.Debug("Cancellation requested.", e);
                return;
            }

            ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.Search);
        }
        finally
        {
            // Runs on success, error and cancellation alike, so the loading indicator is cleared
            // on every exit path.
            Loading = false;
        }
    }

    public string CurrentElementName
    {
        get => currentElementName;
        private set => SetValue(ref currentElementName, value);
    }

    public bool LimitShownElements
    {
        get => limitShownElements;
        private set => SetValue(ref limitShownElements, value);
    }

    public bool Loading
    {
        get => loading;
        set => SetValue(ref loading, value);
    }

    public RamphastosViewModel SubViewModel
    {
        get => subViewModel;
        // Disposes the outgoing child before storing the new one, so each replaced preview
        // releases its resources.
        set
        {
            (SubViewModel as IDisposable)?.Dispose();
            SetValue(ref subViewModel, value);
        }
    }

    internal Models.IRecipeDownloadFormatType RecipeDownloadFormat
    {
        get => recipeDownloadFormat;
        set => SetValue(ref recipeDownloadFormat, value);
    }

    /// <summary>
    /// Empty or null selections show the empty view, a single element goes through
    /// InitChildModelAsync, and two or more use MultiPreviewViewModel.
    /// </summary>
    public virtual async Task SetSelectedAsync(
        IReadOnlyCollection<IPreviewElement> selectedPreviewElements, CancellationToken cancellationToken)
    {
        try
        {
            // Clears the name first; only the single-element path sets a new one, so
            // multi-selection and empty selection leave it blank.
            CurrentElementName = string.Empty;

            // Standard Selection
            if (selectedPreviewElements == null || selectedPreviewElements.Count == 0)
            {
                SubViewModel = new EmptyViewModel();
                return;
            }
            if (selectedPreviewElements.Count == 1)
            {
                var item = selectedPreviewElements.First();
                await InitChildModelAsync(item, cancellationToken).ConfigureAwait(false);
                return;
            }

            // An existing multi preview is re-initialized in place instead of being replaced,
            // which avoids disposing and recreating it when the multi-selection changes.
            if (SubViewModel is MultiPreviewViewModel multiPreviewViewModel)
            {
                multiPreviewViewModel.Initialize(selectedPreviewElements);
                return;
            }

            var vm = objectFactory.Create<MultiPreviewViewModel>();
            vm.Initialize(selectedPreviewElements);
            SubViewModel = vm;
        }
        catch (Exception e)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                logger.Debug("Cancellation requested.", e);
                return;
            }

            ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.Search);
        }
    }

    /// <summary>
    /// Disposes the current child and nulls the property through the shared helper, so the child is
    /// released together with this view model.
    /// </summary>
    public void Dispose() => this.SafeChildPropertyNullAndDispose(() => SubViewModel, () => SubViewModel = null);
}
