/*
 * Backs a measurement screen. It triggers measurements and calibration through the measurement
 * API, turns each received sample list into a row in a measurement history grid, and rebuilds the
 * spectrum chart, the L a b C h table, the curve colours and the colour preview whenever the grid
 * selection changes. Samples picked from the library are loaded, held for two seconds on a
 * background task, and then handed to the main view model as library measurements. The context
 * menu is built and run by a service over the selected history rows. Scan-mode metadata lives in
 * one property that falls back to the API's metadata and raises notifications for the properties
 * that depend on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Domain.SpectroAbstraction.Dto;
using Selratia.Domain.SpectroAbstraction.Interfaces;
using Selratia.Domain.Tuples;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Commands;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Widgets.SpectrumChart.ViewModels;
using ObriLin.Core.Commands;
using ObriLin.Core.Node;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Grid.GridOptionsProviders;
using Selratia.Ui.ContextMenu;
using Selratia.Domain.DataContext.DataSource;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.SpectroServer.Abstraction.Dto;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework;
using Selratia.Framework.SequentialGuids;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Main.Models;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;

namespace Selratia.Ui.Measurements.ViewModels;

/// <summary>
/// Subclasses supply SpectrometerTemplate and SetLastActiveSpectroAsync; everything else is shared.
/// </summary>
public abstract class MeasurementsViewModel : ColibriViewModel, IDisposable, IMeasurementsViewModel
{
    /// <summary>
    /// The chart reads from this source, so GridViewSelectionChanged calls SetSamples on it to
    /// change what the chart plots.
    /// </summary>
    private readonly SpectrumFromAbstractSamplesSource spectrumChartDataSource;
    private SpectrumChartViewModel spectrumChartViewModel;
    private string colorPreview;
    private bool loading;
    private GenericGridViewModel<MeasurementHistoryModel> measurementHistoryGridViewModel;
    /// <summary>
    /// Rebuilt on every selection change, with one row per sample, plus an over-black row where one
    /// exists.
    /// </summary>
    private ImprovedObservableCollection<MeasurementLabchModel> measurementLabchModels;
    private ImprovedObservableCollection<MenuNode> contextMenuItems;
    /// <summary>
    /// Holds one rgba string per selected sample, in the same order the samples are walked during a
    /// selection change.
    /// </summary>
    private ImprovedObservableCollection<string> patchesColorPreviews;
    /// <summary>
    /// Null means MeasurementMetaData falls back to the metadata held by MeasurementApi.
    /// </summary>
    private MeasurementMetaData measurementMetaData;
    protected readonly IMeasurementApiV1 MeasurementApi;
    /// <summary>
    /// Supplies CancellationToken to the library selection and the delayed send; Dispose disposes
    /// it.
    /// </summary>
    private readonly SelratiaCancellationTokenSource colibriCancellationTokenSource = new();
    private readonly MeasurementContextMenuUiService measurementContextMenuUiService;
    private readonly ILibraryUiService libraryUiService;
    protected readonly IColibriLogger Logger;
    private readonly OpenLibraryCommand openLibraryCommand;
    private readonly IDataBrowserBizService dataBrowserBizService;
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    private readonly ISpectrumConditionFactory spectrumConditionFactory;

    protected MeasurementsViewModel(IMeasurementApiV1 measurementApiV1,
        SpectrumFromAbstractSamplesSource spChartDataSource,
        SpectrumChartViewModel s,
        ILibraryUiService libraryUiService,
        IColibriLogger logger,
        OpenLibraryCommand openLibraryCommand,
        IDataBrowserBizService dataBrowserBizService,
        MeasurementContextMenuUiService measurementContextMenuUiService,
        IColorCoordinateCalculator colorCoordinateCalculator,
        ISpectrumConditionFactory spectrumConditionFactory,
        IObjectFactory objectFactory,
        MeasurementHistoryModelGridOptionsProvider measurementHistoryModelGridOptionsProvider)
    {
        Logger = logger;
        this.libraryUiService = libraryUiService;
        this.openLibraryCommand = openLibraryCommand;
        this.dataBrowserBizService = dataBrowserBizService;
        this.measurementContextMenuUiService = measurementContextMenuUiService;
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.spectrumConditionFactory = spectrumConditionFactory;

        MeasurementApi = measurementApiV1;
        spectrumChartDataSource = spChartDataSource;
        // The source is initialized before SetContext hands it to the chart.
        spectrumChartDataSource.Initialize();
        SpectrumChartViewModel = s;
        SpectrumChartViewModel.SetContext(null, spectrumChartDataSource);
        // Uses the user's saved chart settings, or a fresh SpectrumChartSettings when either
        // WidgetSettings or its chart settings is null.
        SpectrumChartViewModel.Initialize(objectFactory.Create<IUserState>().WidgetSettings?.SpectrumChartSettings ?? new SpectrumChartSettings());
        MeasurementLabchModels = new ImprovedObservableCollection<MeasurementLabchModel>();
        patchesColorPreviews = new ImprovedObservableCollection<string>();

        WatchPropertyChanges = true;

        // The grid starts empty; ClearMeasurementHistory later swaps in a new collection instead
        // of clearing this one.
        var data = new ImprovedObservableCollection<MeasurementHistoryModel>();
        var measurementHistoryOptions = measurementHistoryModelGridOptionsProvider.GetGridOptions(data);
        MeasurementHistoryGridViewModel = new GenericGridViewModel<MeasurementHistoryModel>(measurementHistoryOptions);
        // Dispose removes this handler again.
        MeasurementHistoryGridViewModel.SelectionChanged += GridViewSelectionChanged;
    }

    public abstract string SpectrometerTemplate { get; }

    protected CancellationToken CancellationToken => colibriCancellationTokenSource.CancellationTokenSource.Token;

    public SpectrumChartViewModel SpectrumChartViewModel
    {
        get => spectrumChartViewModel;
        private set => SetValue(ref spectrumChartViewModel, value);
    }

    public string ColorPreview
    {
        get => colorPreview;
        private set => SetValue(ref colorPreview, value);
    }

    public bool Loading
    {
        get => loading;
        private set => SetValue(ref loading, value);
    }

    public GenericGridViewModel<MeasurementHistoryModel> MeasurementHistoryGridViewModel
    {
        get => measurementHistoryGridViewModel;
        private set => SetValue(ref measurementHistoryGridViewModel, value);
    }

    public ImprovedObservableCollection<MeasurementLabchModel> MeasurementLabchModels
    {
        get => measurementLabchModels;
        private set => SetValue(ref measurementLabchModels, value);
    }

    /// <summary>
    /// Follows the library command's enabled state on every read.
    /// </summary>
    public bool IsSelectFromLibraryAllowed => openLibraryCommand.IsEnabled;

    public ImprovedObservableCollection<MenuNode> ContextMenuItems
    {
        get => contextMenuItems;
        private set => SetValue(ref contextMenuItems, value);
    }

    public ImprovedObservableCollection<string> PatchesColorPreviews
    {
        get => patchesColorPreviews;
        private set => SetValue(ref patchesColorPreviews, value);
    }

    /// <summary>
    /// Reads and writes go straight to whichever metadata object MeasurementMetaData resolves to,
    /// which may be the API's own object. Writes are dropped when there is none, and no
    /// notification is raised here. The edited value reaches the API only through
    /// ApplyScanningModeSettingsCommand.
    /// </summary>
    public int? PatchCount
    {
        get => MeasurementMetaData?.PatchCount;
        set
        {
            if (MeasurementMetaData != null)
            {
                MeasurementMetaData.PatchCount = value;
            }
        }
    }

    /// <summary>
    /// Same pass-through as PatchCount: writes are dropped when there is no metadata, and no
    /// notification is raised.
    /// </summary>
    public double? PatchWidth
    {
        get => MeasurementMetaData?.PatchWidth;
        set
        {
            if (MeasurementMetaData != null)
            {
                MeasurementMetaData.PatchWidth = value;
            }
        }
    }

    public bool IsScanModeActive => MeasurementMetaData?.IsScanModeActive ?? false;

    /// <summary>
    /// True only when scan mode is active and at least one of width or count is set. Active with
    /// width 5 and count null gives true; active with both null gives false.
    /// </summary>
    public bool DisplayScanModeSettings => IsScanModeActive && (MeasurementMetaData is { PatchWidth: not null }
                                                                || MeasurementMetaData is { PatchCount: not null });

    public virtual async Task InitAsync()
    {
        // Assigning through the property, not the field, raises the scan-mode notifications.
        MeasurementMetaData = await GetMeasurementMetaDataAsync();
    }

    /// <summary>
    /// Disposes the token source, unhooks the grid handler if a grid exists, then disposes the
    /// chart.
    /// </summary>
    public void Dispose()
    {
        colibriCancellationTokenSource.Dispose();
        if (MeasurementHistoryGridViewModel != null)
        {
            MeasurementHistoryGridViewModel.SelectionChanged -= GridViewSelectionChanged;
        }

        SpectrumChartViewModel.Dispose();
    }

    /// <summary>
    /// A single sample returns its preview unchanged, and several are concatenated in list order:
    /// previews "x" and "y" give "xy". An empty list would give an empty string, but
    /// MeasurementReceived rejects empty lists before calling this.
    /// </summary>
    private static string GetColorPreviewFromSpectra(IReadOnlyList<AbstractSample> sampleList)
    {
        if (sampleList.Count == 1)
        {
            return sampleList[0].ColorPreview;
        }

        var colorPreview = new StringBuilder();

        foreach (var sample in sampleList)
        {
            colorPreview.Append(sample.ColorPreview);
        }

        return colorPreview.ToString();
    }

    /// <summary>
    /// Every toast from this class goes out under the spectrometer title with the standard toast
    /// type.
    /// </summary>
    protected void CreateToastr(string message, ToastrMessageTypeEnum messageType, Exception e = null)
    {
        CreateToastr(message, LiteralsResx.Spectrometer, ToastrTypeEnum.Standard, messageType, e);
    }

    [RamphastosCommand]
    public async Task MeasureCommand()
    {
        try
        {
            // Uses the base class's RamphastosCancellationToken, not this class's own token. A
            // reported failure becomes an error toast carrying the returned text.
            var (success, errorInformation) = await MeasurementApi.TriggerMeasurementAsync(RamphastosCancellationToken).ConfigureAwait(false);
            if (!success)
            {
                CreateToastr(errorInformation,  ToastrMessageTypeEnum.ToastError, new ExceptionWithStacktrace());
            }
        }
        catch (Exception ex)
        {
            // Thrown exceptions are logged and shown instead of escaping the command.
            ShowErrorAndLogDetails(Logger, ex, ColibriModule.ColibriModuleEnum.PluginUi, nameof(MeasureCommand));
        }
    }

    [RamphastosCommand]
    public void Calibrate()
    {
        try
        {
            // With no API, the tuple (false, ERROR) is used so the user still gets an error toast.
            var (success, errorInformation) = MeasurementApi?.TriggerCalibration() ?? new Tuple<bool, string>(false, LiteralsResx.ERROR);
            if (!success)
            {
                CreateToastr(errorInformation,  ToastrMessageTypeEnum.ToastError, new ExceptionWithStacktrace());
            }
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(Logger, ex, ColibriModule.ColibriModuleEnum.PluginUi, nameof(Calibrate));
        }
    }

    [RamphastosCommand]
    public async Task SelectCommand()
    {
        try
        {
            // Loading stays true while the modal library is open; the finally block resets it even
            // on failure.
            Loading = true;
            // OpenElementsSelectedEventHandlerAsync is called back with the elements the user
            // picked.
            await libraryUiService.SelectMultipleSamplesFromModalLibraryAsync(this, OpenElementsSelectedEventHandlerAsync, false, null, cancellationToken: CancellationToken).ConfigureAwait(false);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(Logger, e, ColibriModule.ColibriModuleEnum.PluginUi, nameof(SelectCommand));
            ShowMessage(LiteralsResx.ERROR, LiteralsResx.MEASUREMENT, ToastrTypeEnum.Standard, ToastrMessageTypeEnum.ToastError, e);
            Logger.Error(e);
        }
        finally
        {
            Loading = false;
        }
    }

    private async Task OpenElementsSelectedEventHandlerAsync(object sender, ElementSelectedEventArgs e)
    {
        // Each picked element is resolved in turn and awaited before the next one, so elements are
        // handled in pick order.
        foreach (var element in e.Elements)
        {
            await libraryUiService.SelectSingleSampleAsync(this, element, OpenSingleElementEventHandlerAsync, CancellationToken).ConfigureAwait(false);
        }
    }

    private async Task OpenSingleElementEventHandlerAsync(object sender, ElementSelectedEventArgs e)
    {
        // Sending measurements needs the main view model as Root; with any other root the
        // selection is only logged.
        var mainViewModel = Root as IMainViewModel;
        if (mainViewModel == null)
        {
            Logger.Error("Root is not main view model, cannot send measurements.");
            return;
        }

        // A null or empty load result is logged, and nothing is sent.
        var elements = await dataBrowserBizService.LoadElementsAsync(e.Elements, RamphastosCancellationToken).ConfigureAwait(false);
        if (elements == null || elements.Count == 0)
        {
            Logger.ErrorFormat("Could not load elements for the given event '{0}' - cannot use them as measurements.", e);
            return;
        }

        // Runs on the thread pool with its task discarded, so this handler returns before the
        // delay ends. The token only stops the task from starting if cancellation has already been
        // requested.
        _ = Task.Run(() => TrySendSelectionAsMeasurementsAsync(mainViewModel, elements), CancellationToken);
    }

    private async Task TrySendSelectionAsMeasurementsAsync(IMainViewModel mainViewModel, IReadOnlyCollection<ModelBase> elements)
    {
        // Waits two seconds, cancellably, before passing the samples to the main view model.
        await SleepService.WaitAsync(TimeSpan.FromSeconds(2), CancellationToken).ConfigureAwait(false);
        // Tags the samples with SpectroPipelineSourceEnum.Library so the pipeline treats them as
        // coming from the library.
        mainViewModel.TopLevelOnMeasurementReceived(new ImprovedObservableCollection<AbstractSample>(elements.IgnoringCast<AbstractSample>()), SpectroPipelineSourceEnum.Library);
    }

    [RamphastosCommand]
    public void UpdateContextMenuCommand()
    {
        TriggerContextMenuUpdate();
    }

    /// <summary>
    /// Rebuilds the menu from the current selection, then passes it to the JavaScript view model
    /// through dynamic binding. Any error in either step is caught and logged.
    /// </summary>
    private void TriggerContextMenuUpdate()
    {
        try
        {
            ContextMenuItems = InitContextMenu();
            ((dynamic)JavaScriptViewModel).renderContextMenuCallBackWithMenuItems(ContextMenuItems);
        }
        catch (Exception ex)
        {
            Logger.Error(ex);
        }
    }

    [RamphastosCommand]
    public void ExecuteContextMenuCommand(string s)
    {
        ExecuteContextMenuCommandItem(s);
    }

    [RamphastosCommand]
    public async Task ApplyScanningModeSettingsCommand()
    {
        try
        {
            // Pushes the current metadata, including values edited through PatchCount and
            // PatchWidth, and turns failures into an error toast.
            await SetMeasurementMetaDataAsync(MeasurementMetaData);
        }
        catch (Exception ex)
        {
            CreateToastr(ex.Message, ToastrMessageTypeEnum.ToastError, ex);
        }
    }

    public override MeasurementReceivedHandler MeasurementReceived(
        ImprovedObservableCollection<AbstractSample> sampleList, SpectroPipelineSourceEnum spectroPipelineSourceEnum)
    {
        // A null or empty list is logged and reported back without touching the grid.
        if (sampleList is not { Count: > 0 })
        {
            Logger.Error("receive null or empty sampleList");

            return new MeasurementReceivedHandler
            {
                MeasurementWasHandled = false,
                ResponsibleObjectType = GetType()
            };
        }

        // The history row gets a new sequential GUID, the combined preview, the first sample's
        // name, a UTC timestamp, and its own collection built from the incoming samples.
        var measurementHistoryModel = new MeasurementHistoryModel
        {
            Oid = SequentialGuidCreator.NewGuid(),
            ColorPreview = GetColorPreviewFromSpectra(sampleList),
            Name = sampleList.First().Name,
            DateTime = DateTime.UtcNow,
            Samples = new ImprovedObservableCollection<AbstractSample>(sampleList)
        };

        // Adds the row, makes it the only selection, then calls the selection handler directly;
        // the handler ignores its arguments, so nulls are fine.
        MeasurementHistoryGridViewModel.AddData(measurementHistoryModel, 10);
        MeasurementHistoryGridViewModel.UpdateViewWithSelections(null, new List<MeasurementHistoryModel> { measurementHistoryModel });
        GridViewSelectionChanged(null, null);

        // Reports MeasurementWasHandled as false on both the empty and the recorded path.
        return new MeasurementReceivedHandler
        {
            MeasurementWasHandled = false,
            ResponsibleObjectType = GetType()
        };
    }

    public bool HasMeasurements()
    {
        // True only when the grid, its options and its data all exist and the data has at least
        // one row.
        return MeasurementHistoryGridViewModel?.Options?.data?.Any() == true;
    }

    public bool ClearMeasurementHistory()
    {
        if (!HasMeasurements())
        {
            return false;
        }

        // Replaces the data collection, tells the grid its options changed, clears the selection
        // and empties the L a b C h table.
        MeasurementHistoryGridViewModel.Options.data = new ImprovedObservableCollection<MeasurementHistoryModel>();
        MeasurementHistoryGridViewModel.TriggerOptionsChanged();
        MeasurementHistoryGridViewModel.UpdateViewWithSelections(null, new List<MeasurementHistoryModel>());
        MeasurementLabchModels = new ImprovedObservableCollection<MeasurementLabchModel>();
        return true;
    }

    /// <summary>
    /// Rounds to two decimals and keeps null as null: 12.3456 becomes 12.35.
    /// </summary>
    private static double? RoundNullableDouble(double? aValueToRound)
    {
        if (!aValueToRound.HasValue)
        {
            return null;
        }
        return Math.Round(aValueToRound.Value, 2);
    }

    /// <summary>
    /// Ignores its arguments and works only from the grid's current selection. It feeds the chart,
    /// rebuilds the table and curve colours, and sets the combined colour preview.
    /// </summary>
    private void GridViewSelectionChanged(object sender, SelectionChangedEventArgs args)
    {
        var selectedItems = GetSelectedMeasurementHistoryModels();
        var spectraCurveColors = new ImprovedObservableCollection<string>();
        var spectrumChartAbstractSampleList = GetSelectedSamplesListFrom(selectedItems);

        // Takes the condition of the first over-white spectrum of the first measurement of the
        // first selected sample; a null at any level gives null.
        var spectrumConditionOfFirstSample = spectrumChartAbstractSampleList.FirstOrDefault()?.Measurements?.FirstOrDefault()?.SpectraOverWhite?.FirstOrDefault()?.SpectrumCondition;

        // With no condition available, a wildcard condition over the default maximum range is
        // used.
        spectrumConditionOfFirstSample ??= spectrumConditionFactory.CreateWildcardSpectrumCondition(SpectrumFormat.NewDefaultMaxRange);
        // The chart plots every selected sample under the condition taken from the first sample.
        spectrumChartDataSource.SetSamples(spectrumChartAbstractSampleList, spectrumConditionFactory.CreateFactsCondition(spectrumConditionOfFirstSample));
        
        var newMeasurementLabchModel = new ImprovedObservableCollection<MeasurementLabchModel>();
        var currentColorPreview = string.Empty;

        // With nothing selected, the table becomes empty, PatchesColorPreviews keeps its old value
        // and ColorPreview becomes an empty string.
        if (selectedItems is { Count: > 0 })
        {
            foreach (var item in selectedItems)
            {
                // Rows without samples are skipped entirely, including their preview at the end of
                // the loop.
                if (item.Samples is not { Count: > 0 })
                {
                    continue;
                }

                foreach (var s in item.Samples)
                {
                    // True when the first over-white spectrum has no over-black spectrum. Then the
                    // sample gets one row under the plain name; otherwise it gets an over-white
                    // row and a computed over-black row.
                    var overWhiteOnly = s.Measurements[0]?.SpectraOverWhite[0]?.OverblackSpectrum == null;
                    newMeasurementLabchModel.Add(new MeasurementLabchModel
                    {
                        L = RoundNullableDouble(s.L),
                        A = RoundNullableDouble(s.a),
                        B = RoundNullableDouble(s.b),
                        C = RoundNullableDouble(s.C),
                        H = RoundNullableDouble(s.h),
                        ColorPreview = s.ColorPreview,
                        Name = overWhiteOnly ? item.Name : item.Name + " (" + LiteralsResx.OVER_WHITE + ")",
                        DateTime = item.DateTime
                    });
                    // Splits the sample's preview on ',' or ';' and parses the first piece as an
                    // ARGB integer. That colour becomes a CSS rgba string built from its R, G, B
                    // and A components. Only the over-white row contributes a curve colour.
                    var color = SelratiaColor.FromArgb(int.Parse(s.ColorPreview.Split(',', ';')[0]));
                    spectraCurveColors.Add("rgba(" + color.R + ", " + color.G + ", " + color.B + ", " + color.A + ")");

                    if (!overWhiteOnly)
                    {
                        // If the correction state is null, GetValueOrDefault passes the type's
                        // default value to the calculator.
                        var correctionState = s.Measurements[0]?.SpectraOverWhite[0]?.SpectrumCondition.GetBandpassCorrectedState();
                        // The over-black coordinates are computed from the over-black spectral
                        // data, not read from the sample.
                        var colorCoordinate = colorCoordinateCalculator.ColorCoordFromSpectrum(s.Measurements[0]?.SpectraOverWhite[0]?.OverblackSpectrum.SpectralData, correctionState.GetValueOrDefault());
                        // This row uses the history row's preview, not the sample's.
                        newMeasurementLabchModel.Add(new MeasurementLabchModel()
                        {
                            L = RoundNullableDouble(colorCoordinate.L),
                            A = RoundNullableDouble(colorCoordinate.a),
                            B = RoundNullableDouble(colorCoordinate.b),
                            C = RoundNullableDouble(colorCoordinate.C),
                            H = RoundNullableDouble(colorCoordinate.h),
                            ColorPreview = item.ColorPreview,
                            Name = item.Name + " (" + LiteralsResx.OVER_BLACK + ")",
                            DateTime = item.DateTime
                        });
                    }
                }

                // Reassigned after each history row, so the table ends up holding every row built
                // so far, newest first. OrderByDescending is stable, so the over-white and
                // over-black rows of one sample keep their relative order.
                MeasurementLabchModels = new ImprovedObservableCollection<MeasurementLabchModel>(newMeasurementLabchModel.OrderByDescending(d => d.DateTime).ToList());
                // Concatenates the previews of history rows that had samples.
                currentColorPreview += item.ColorPreview;
            }

            // Replaced only when the selection is non-empty.
            PatchesColorPreviews = spectraCurveColors;
        }
        else
        {
            MeasurementLabchModels = newMeasurementLabchModel;
        }

        ColorPreview = currentColorPreview;
    }

    /// <summary>
    /// Flattens the samples of the selected rows, in selection order, into one list for the chart.
    /// </summary>
    private static List<AbstractSample> GetSelectedSamplesListFrom(List<MeasurementHistoryModel> selectedItems)
    {
        List<AbstractSample> spectrumChartSampleList = new ();

        foreach (var item in selectedItems)
        {
            spectrumChartSampleList.AddRange(item.Samples);
        }

        return spectrumChartSampleList;
    }

    private List<MeasurementHistoryModel> GetSelectedMeasurementHistoryModels()
    {
        // The HashSet drops duplicate ids. Its enumeration order is unspecified, so selection
        // order is not kept; the table is sorted by date later anyway.
        var idSet = new HashSet<Guid>(MeasurementHistoryGridViewModel.AllSelectedElementOids);
        var selectedItems = new List<MeasurementHistoryModel>();

        foreach (var id in idSet)
        {
            // Ids whose element is missing or is not a history row are skipped.
            if (MeasurementHistoryGridViewModel.GetElement(id) is MeasurementHistoryModel t)
            {
                selectedItems.Add(t);
            }
        }

        return selectedItems;
    }

    /// <summary>
    /// With no selection, shows a warning toast and returns an empty menu; otherwise the service
    /// builds a root node whose SubItems become the menu.
    /// </summary>
    private ImprovedObservableCollection<MenuNode> InitContextMenu()
    {
        var selectedItems = GetSelectedMeasurementHistoryModels();

        if (selectedItems.Count == 0)
        {
            CreateToastr(LiteralsResx.NoElementSelected, ToastrMessageTypeEnum.ToastWarning);
            return new ImprovedObservableCollection<MenuNode>();
        }

        return new ImprovedObservableCollection<MenuNode>(measurementContextMenuUiService.InitContextMenu(Root as IModalStackProviderAndMainViewModel, selectedItems, this).SubItems);
    }

    /// <summary>
    /// Runs the menu item with the given id against the current selection. It warns and stops when
    /// nothing is selected.
    /// </summary>
    private void ExecuteContextMenuCommandItem(string itemId)
    {
        try
        {
            var selectedItems = GetSelectedMeasurementHistoryModels();

            if (selectedItems.Count == 0)
            {
                CreateToastr(LiteralsResx.NoElementSelected, ToastrMessageTypeEnum.ToastWarning);
                return;
            }

            // Runs the command in the background; exceptions inside the lambda are not caught by
            // the surrounding try but by the continuation below.
            Task.Factory.StartNew(async () =>
            {
                // A result without success is logged and shown as an error toast; a successful
                // result returns quietly.
                var result =
                    await measurementContextMenuUiService.ExecuteContextMenuCommandsAsync(itemId, selectedItems, Root as IModalStackProviderAndMainViewModel, this, RamphastosCancellationToken).ConfigureAwait(false);
                if (result.Success) return;
                if (!result.Success)
                {
                    Logger.Error(result.Message);
                    CreateToastr(result.Message, ToastrMessageTypeEnum.ToastError, new ExceptionWithStacktrace());
                }
            }, CancellationToken).Unwrap().ContinueWith(t =>
            {
                // Reached only when the background task faulted; GetBaseException reports the
                // innermost exception.
                var ex = t.Exception!.GetBaseException();
                Logger.Error(ex.Message, ex);
                CreateToastr(ex.Message, ToastrMessageTypeEnum.ToastError, ex);
            }, TaskContinuationOptions.OnlyOnFaulted);
        }
        catch (Exception ex)
        {
            // Catches failures raised synchronously, before the background task starts.
            Logger.Error(ex.Message, ex);
            CreateToastr(ex.Message, ToastrMessageTypeEnum.ToastError, ex);
        }
    }

    /// <summary>
    /// The getter is private and falls back to the API's metadata when no value has been stored.
    /// The setter stores the value, then raises notifications for the four properties derived from
    /// it.
    /// </summary>
    protected MeasurementMetaData MeasurementMetaData 
    {
        private get => measurementMetaData ?? MeasurementApi?.MeasurementMetaData ;
        set
        {
            SetValue(ref measurementMetaData, value);
            OnPropertyChanged(nameof(IsScanModeActive));
            OnPropertyChanged(nameof(DisplayScanModeSettings));
            OnPropertyChanged(nameof(PatchWidth));
            OnPropertyChanged(nameof(PatchCount));
        }
    }

    public override async Task SetMeasurementMetaDataAsync(MeasurementMetaData measurementMData)
    {
        // The base call runs first; if it throws, the local property stays unchanged and the
        // exception reaches the caller.
        await base.SetMeasurementMetaDataAsync(measurementMData);
        MeasurementMetaData = measurementMData;
    }

    public override MeasurementReceivedHandler MeasurementMetaDataReceived(MeasurementMetaData measurementMData)
    {
        // Stores the metadata and, unlike MeasurementReceived, reports it as handled.
        MeasurementMetaData = measurementMData;

        return new MeasurementReceivedHandler
        {
            MeasurementWasHandled = true,
            ResponsibleObjectType = GetType()
        };
    }

    public abstract Task SetLastActiveSpectroAsync();
}
