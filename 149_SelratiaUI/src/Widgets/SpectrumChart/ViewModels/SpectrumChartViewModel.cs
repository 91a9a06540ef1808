/*
 * Drives a chart widget of spectral curves for one condition. It takes the curves, deviation
 * curves, y bounds and transmission mode from the data source and exposes them as properties for
 * the view, together with layout defaults and generated curve colours. Initialize connects the
 * data source, selection context, settings and condition-selection view model, then draws once;
 * Dispose undoes that wiring. Chart data is rebuilt in UpdateChartFromDataSource, which runs at
 * Initialize, on sequence or recipe-prediction changes, on a condition choice and when
 * AdaptMaxExtent changes. The condition comes from the evaluation filter kept in SpChartSettings,
 * the same object GetSettings returns, and selection is mirrored both ways between Selected and
 * the context's selected item.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;
using Selratia.Domain.DomainMethods.ColorQualityAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Domain.Notification;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Ui.Widgets.Common.ViewModels;
using Selratia.Ui.Widgets.EvaluationConditionSelection.Types;
using Selratia.Ui.Widgets.EvaluationConditionSelection.ViewModels;
using Selratia.Ui.Widgets.EvaluationConditionSelection.Views;
using Selratia.Ui.Widgets.SpectrumChart.Views;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.Widgets.SpectrumChart.ViewModels;

public class SpectrumChartViewModel
    : DataContextWidgetViewModel<Guid, IHasSpectralCurvesConditionNameAndOidListAndDefaultConditionOid>,
        ISpectrumChartWidget
{
    /// <summary>
    /// Table of 51 rows: a numeric string rising in steps of 7.5 from "370" to "745", each paired
    /// with a '#'-prefixed six-digit hex string; it becomes the SpectrumGradient default.
    /// </summary>
    private static readonly string[,] DefaultSpectrumGradient =
    {
        { "370", "#000000" },
        { "377.5", "#000001" },
        { "385", "#010002" },
        { "392.5", "#020005" },
        { "400", "#05000d" },
        { "407.5", "#09001a" },
        { "415", "#0e002b" },
        { "422.5", "#10003e" },
        { "430", "#0f004e" },
        { "437.5", "#000064" },
        { "445", "#000078" },
        { "452.5", "#001e86" },
        { "460", "#00368d" },
        { "467.5", "#004d8e" },
        { "475", "#006489" },
        { "482.5", "#007880" },
        { "490", "#008876" },
        { "497.5", "#009c73" },
        { "505", "#00ae70" },
        { "512.5", "#00bd6c" },
        { "520", "#00c865" },
        { "527.5", "#00ce58" },
        { "535", "#00cd3e" },
        { "542.5", "#00c300" },
        { "550", "#60bf00" },
        { "557.5", "#92b600" },
        { "565", "#b5a800" },
        { "572.5", "#d09500" },
        { "580", "#e68000" },
        { "587.5", "#f16500" },
        { "595", "#f94700" },
        { "602.5", "#fa1b00" },
        { "610", "#f6001d" },
        { "617.5", "#e9002a" },
        { "625", "#d5002d" },
        { "632.5", "#bd002c" },
        { "640", "#a40028" },
        { "647.5", "#890023" },
        { "655", "#70001d" },
        { "662.5", "#5a0018" },
        { "670", "#470013" },
        { "677.5", "#35000e" },
        { "685", "#26000a" },
        { "692.5", "#1c0007" },
        { "700", "#140005" },
        { "707.5", "#0f0004" },
        { "715", "#0a0003" },
        { "722.5", "#070002" },
        { "730", "#050001" },
        { "737.5", "#030001" },
        { "745", "#000000" }
    };

    private readonly IObjectFactory objectFactory;
    private readonly ISpectrumChartColorGenerator colorGenerator;

    private PropertyChangedHandlerManager? propertyChangedHandlerManager;

    /// <summary>
    /// Layout defaults are set here, and MaxExtent starts with column 0 spanning 400 to 700 and
    /// column 1 spanning 0 to 1; later refreshes rewrite only column 1, so column 0 keeps these
    /// values. SpChartSettings starts as a fresh instance and is replaced in Initialize only by a
    /// SpectrumChartSettings.
    /// </summary>
    public SpectrumChartViewModel(IObjectFactory objectFactory, ISpectrumChartColorGenerator colorGenerator)
        : base()
    {
        this.objectFactory = objectFactory;
        this.colorGenerator = colorGenerator;
        View = new SpectrumChartView();
        MaximalAspectRatio = 3.5;
        MinimalAspectRatio = 1;
        MinimalWidth = 300;
        LegendWidth = 100;
        TransitionDuration = 250;
        SpectrumGradient = DefaultSpectrumGradient;
        Curves = new ImprovedObservableCollection<ISpectralCurve>();
        MaxExtent = new double[,] { { 400, 0 }, { 700, 1 } };
        WatchPropertyChanges = false;
        spChartSettings = new SpectrumChartSettings();
    }

    private List<string>? randomColors;

    /// <summary>
    /// Holds as many entries as the colour generator returns for the current curve count, and is
    /// rebuilt on every chart refresh.
    /// </summary>
    public List<string>? RandomColors
    {
        get => randomColors;
        private set => SetValue(ref randomColors, value);
    }

    /// <summary>
    /// Each channel becomes two uppercase hex digits after '#', so R 255, G 0, B 16 gives
    /// "#FF0010"; the output keeps the input order, and an empty input gives an empty list.
    /// </summary>
    private List<string> FillRandomColors(List<IColorCoordRGB> rgbColors)
    {
        List<string> colors = [];
        foreach (IColorCoordRGB colorCoordRGB in rgbColors)
        {
            colors.Add($"#{colorCoordRGB.R:X2}{colorCoordRGB.G:X2}{colorCoordRGB.B:X2}");
        }

        return colors;
    }

    /// <summary>
    /// The same instance is handed out by GetSettings, so Legend, Background and the condition
    /// filter stored in it persist with the widget settings.
    /// </summary>
    private SpectrumChartSettings spChartSettings;

    [RamphastosWatchOnClient]
    public SpectrumChartSettings SpChartSettings
    {
        get => spChartSettings;
        set => SetValue(ref spChartSettings, value);
    }

    private bool legend;

    [RamphastosWatchOnClient]
    public bool Legend
    {
        // The getter reads the settings object, so the value persists with the settings; the
        // setter raises the change through the private field and then stores the value in the
        // settings.
        get => SpChartSettings.Legend;
        set
        {
            SetValue(ref legend, value);
            SpChartSettings.Legend = value;
        }
    }

    private bool useDash;

    [RamphastosWatchOnClient]
    public bool UseDash
    {
        get => useDash;
        private set => SetValue(ref useDash, value);
    }

    private bool showDeviationChart;

    [RamphastosWatchOnClient]
    public bool ShowDeviationChart
    {
        get => showDeviationChart;
        set => SetValue(ref showDeviationChart, value);
    }

    private bool background;

    [RamphastosWatchOnClient]
    public bool Background
    {
        // Same pattern as Legend: the value lives in SpChartSettings, and the private field only
        // carries the change notification.
        get => SpChartSettings.Background;
        set
        {
            SetValue(ref background, value);
            SpChartSettings.Background = value;
        }
    }

    [RamphastosWatchOnClient]
    public string XLabel => LiteralsResx.SpectrumChartXLabel;

    [RamphastosWatchOnClient]
    public string YLabel =>
        TransmissionMode
            ? !SpChartSettings.ShowAbsorbance
                ? LiteralsResx.SpectrumChartTransmissionYLabel
                : LiteralsResx.SpectrumChartAbsorbanceYLabel
            : LiteralsResx.SpectrumChartDefaultYLabel;

    [RamphastosWatchOnClient]
    public string YLabelDeviationChart => LiteralsResx.SpectrumChartDeviationYLabel;

    private Guid selected;

    [RamphastosWatchOnClient]
    public Guid Selected
    {
        get => selected;
        set
        {
            // UpdateSelection runs only when SetValue reports a change, so assigning the same oid
            // again does not push it to the context.
            if (SetValue(ref selected, value))
            {
                UpdateSelection();
            }
        }
    }

    /// <summary>
    /// The context's key is matched against either a curve oid or a measurement oid; Selected
    /// becomes that curve's measurement oid, or Guid.Empty when no curve matches or the curve has
    /// no measurement oid.
    /// </summary>
    private void SelectionChanged(DataContextSelectionChangedEventArgs<Guid> args)
    {
        Guid selectedElement = args.SelectedElement;

        ISpectralCurve? curve = FindCurve(selectedElement);

        if (curve?.AssociatedMeasurementOid is { } oid)
        {
            Selected = oid;
        }
        else
        {
            Selected = Guid.Empty;
        }
    }

    /// <summary>
    /// Pushes the selection back to the context as the matching curve's measurement oid. It does
    /// nothing without a context or such a curve, and writes only when the value differs, so a
    /// selection that came from the context is not assigned again.
    /// </summary>
    private void UpdateSelection()
    {
        if (Context is null)
        {
            return;
        }

        ISpectralCurve? curve = FindCurve(Selected);

        if (curve?.AssociatedMeasurementOid is null)
        {
            return;
        }

        if (!Context.SelectedItem.Equals(curve.AssociatedMeasurementOid))
        {
            Context.SelectedItem = curve.AssociatedMeasurementOid.Value;
        }
    }

    public ISpectralCurve? FindSelectedCurve()
    {
        return FindCurve(Selected);
    }

    /// <summary>
    /// Curves are searched before DeviationCurves, and the first curve whose own oid or measurement
    /// oid equals the key wins; the result is null when neither collection is set or nothing
    /// matches.
    /// </summary>
    private ISpectralCurve? FindCurve(Guid oid)
    {
        return Curves?.FirstOrDefault(c => c.AssociatedMeasurementOid == oid || c.Oid == oid) ??
               DeviationCurves?.FirstOrDefault(i => i.Oid == oid || i.AssociatedMeasurementOid == oid);
    }

    private double[,]? maxExtent;

    /// <summary>
    /// Row 0 holds the low bounds and row 1 the high bounds. UpdateMaxExtent writes elements in
    /// place, which bypasses SetValue, so it raises the change itself.
    /// </summary>
    [RamphastosWatchOnClient]
    [RamphastosNoSerialize]
    public double[,]? MaxExtent
    {
        get => maxExtent;
        set => SetValue(ref maxExtent, value);
    }

    private bool transmissionMode;

    [RamphastosWatchOnClient]
    public bool TransmissionMode
    {
        get => transmissionMode;
        set => SetValue(ref transmissionMode, value);
    }

    [RamphastosWatchOnClient]
    public bool DisplayShowAbsorbanceOption
        => TransmissionMode || (DataSource?.VisibilitySettings?.ShowAllUiParts ?? default);

    private double minimalAspectRatio;

    [RamphastosWatchOnClient]
    public double MinimalAspectRatio
    {
        get => minimalAspectRatio;
        set => SetValue(ref minimalAspectRatio, value);
    }

    private double maximalAspectRatio;

    [RamphastosWatchOnClient]
    public double MaximalAspectRatio
    {
        get => maximalAspectRatio;
        set => SetValue(ref maximalAspectRatio, value);
    }

    private double minimalWidth;

    [RamphastosWatchOnClient]
    public double MinimalWidth
    {
        get => minimalWidth;
        set => SetValue(ref minimalWidth, value);
    }

    private int legendWidth;

    [RamphastosWatchOnClient]
    public int LegendWidth
    {
        get => legendWidth;
        set => SetValue(ref legendWidth, value);
    }

    private int transitionDuration;

    [RamphastosWatchOnClient]
    public int TransitionDuration
    {
        get => transitionDuration;
        set => SetValue(ref transitionDuration, value);
    }

    private string[,]? spectrumGradient;

    [RamphastosNoSerialize]
    public string[,]? SpectrumGradient
    {
        get => spectrumGradient;
        private set => SetValue(ref spectrumGradient, value);
    }

    private ImprovedObservableCollection<ISpectralCurve>? curves;

    [RamphastosNoSerialize]
    public ImprovedObservableCollection<ISpectralCurve>? Curves
    {
        get => curves;
        private set => SetValue(ref curves, value);
    }

    private ImprovedObservableCollection<ISpectralCurve>? deviationCurves;

    [RamphastosNoSerialize]
    public ImprovedObservableCollection<ISpectralCurve>? DeviationCurves
    {
        get => deviationCurves;
        private set => SetValue(ref deviationCurves, value);
    }

    /// <summary>
    /// False when there is no data source; ConditionSelectionEnabledChanged raises the change for
    /// this property.
    /// </summary>
    public bool DisplayConditionSelectionViewModel =>
        DataSource?.ConditionSelectionEnabled ?? false;

    private EvaluationConditionSelectionViewModel? conditionSelectionViewModel;

    public EvaluationConditionSelectionViewModel? ConditionSelectionViewModel
    {
        get => conditionSelectionViewModel;
        private set => SetValue(ref conditionSelectionViewModel, value);
    }

    /// <summary>
    /// Any previous condition view model is unsubscribed and dropped first; the new one is seeded
    /// from the stored filter. Its geometry type comes from the first listed condition when that is
    /// an IFactsCondition, otherwise Wildcard, and multiple conditions are turned off.
    /// </summary>
    private void InitializeConditionSelectionViewModel()
    {
        DisposeConditionSelectionViewModel();

        ConditionSelectionViewModel = objectFactory.Create<EvaluationConditionSelectionViewModel>();

        ConditionSelectionViewModel.Initialize(SpChartSettings.EvaluationConditionFilter, DataSource.VisibilitySettings, DataSource.IsTemplate,
            (DataSource.ConditionNameAndOidList?.FirstOrDefault() as IFactsCondition)?.GetSpecularGeometryType() ??
            SpecularGeometryType.Wildcard, DataSource.ConditionNameAndOidList, new DefaultConditionOid(DataSource.DefaultConditionOid),
            new IsSupportingMultipleConditions(false));

        ConditionSelectionViewModel.SelectionHasChanged += OnConditionSelectionChange;
    }

    /// <summary>
    /// Unsubscribing before dropping the reference stops a discarded view model from triggering
    /// chart refreshes.
    /// </summary>
    private void DisposeConditionSelectionViewModel()
    {
        if (ConditionSelectionViewModel is null)
        {
            return;
        }

        ConditionSelectionViewModel.SelectionHasChanged -= OnConditionSelectionChange;
        ConditionSelectionViewModel = null;
    }

    /// <summary>
    /// Derived from the filter persisted in SpChartSettings, not from the view model, so
    /// data-source events redraw with the last chosen condition.
    /// </summary>
    private Guid ConditionSelectionViewModelSelectedItemOid =>
        GetSelectedConditionOid(GetSelectedConditions(SpChartSettings.EvaluationConditionFilter));

    /// <summary>
    /// The chosen evaluations are copied into the stored filter first, so later data-source
    /// refreshes reuse them. The chart is then redrawn for the resolved condition, and Title is
    /// re-raised because its postfix depends on the choice.
    /// </summary>
    private void OnConditionSelectionChange(object? sender, IEvaluationCondition evaluationCondition)
    {
        SpChartSettings.EvaluationConditionFilter.TakeOverEvaluations(evaluationCondition);

        var selectedConditions = GetSelectedConditions(evaluationCondition);
        var conditionOid = GetSelectedConditionOid(selectedConditions);

        UpdateChartFromDataSource(conditionOid);

        OnPropertyChanged(nameof(Title));
    }

    /// <summary>
    /// Among the matching conditions GetDefault picks one using the data source's default oid; when
    /// the input is null or nothing is picked, DataSource.DefaultConditionOid is used.
    /// </summary>
    private Guid GetSelectedConditionOid(IEnumerable<IEvaluationConditionWithConditionOidAndName>? selectedConditions) =>
        selectedConditions?.GetDefault(DataSource.DefaultConditionOid)?.ConditionOid
        ?? DataSource.DefaultConditionOid;

    /// <summary>
    /// A null condition list counts as empty, and the filter runs lazily each time the result is
    /// enumerated.
    /// </summary>
    private IEnumerable<IEvaluationConditionWithConditionOidAndName> GetSelectedConditions(
        IEvaluationCondition evaluationCondition) =>
        (DataSource.ConditionNameAndOidList ?? [])
        .Where(i => EvaluationConditionExtension.FitsEvaluationFilter(i, evaluationCondition));

    /// <summary>
    /// With AdaptMaxExtent on, each y bound is padded by 5% of the span: min 0.2 and max 0.8 give a
    /// span of 0.6 and bounds 0.17 and 0.83. Otherwise the bounds reset to 0 and 1.
    /// </summary>
    private void UpdateMaxExtent(Guid conditionOid)
    {
        if (SpChartSettings.AdaptMaxExtent)
        {
            var minimalValue = DataSource.MinSpectralValue(conditionOid);
            var maximalValue = DataSource.MaxSpectralValue(conditionOid);

            // double.NaN.Equals(x) is true when x is NaN, unlike ==, so either value being NaN
            // falls back to the default bounds.
            if (!double.NaN.Equals(minimalValue) && !double.NaN.Equals(maximalValue))
            {
                var diff = Math.Abs(maximalValue - minimalValue);

                MaxExtent![0, 1] = minimalValue - (0.05 * diff);
                MaxExtent[1, 1] = maximalValue + (0.05 * diff);
            }
            else
            {
                SetDefaultMaxExtentYValues();
            }
        }
        else
        {
            SetDefaultMaxExtentYValues();
        }

        OnPropertyChanged(nameof(MaxExtent));
    }

    private void SetDefaultMaxExtentYValues()
    {
        MaxExtent![0, 1] = 0;
        MaxExtent[1, 1] = 1;
    }

    /// <summary>
    /// Removes the handlers added in Initialize and releases the helpers it created; Context and
    /// DataSource are null-checked because either may be absent.
    /// </summary>
    public override void Dispose()
    {
        if (Context is not null)
        {
            Context.SelectionChanged -= SelectionChanged;
        }

        if (DataSource is not null)
        {
            DataSource.SelectedSequenceChanged -= DataSourceOnSequenceChanged;

            if (DataSource is IHasRecipePredictionChangedEvent eventDataSource)
            {
                eventDataSource.RecipePredictionChanged -= DataSourceOnRecipePredictionChanged;
            }
        }

        DisposePropertyChangedHandlerManager();

        DisposeConditionSelectionViewModel();
    }

    private void DisposePropertyChangedHandlerManager()
    {
        propertyChangedHandlerManager?.Dispose();
        propertyChangedHandlerManager = null;
    }

    /// <summary>
    /// Order matters: settings are adopted before property handlers are registered on them and
    /// before the condition view model reads their filter, and the first chart update comes last. A
    /// settings object of another type is ignored, and the constructor's default stays.
    /// </summary>
    public override void Initialize(IWidgetSettingsModel widgetSettings)
    {
        DataSource.SelectedSequenceChanged += DataSourceOnSequenceChanged;

        if (DataSource is IHasRecipePredictionChangedEvent eventDataSource)
        {
            eventDataSource.RecipePredictionChanged += DataSourceOnRecipePredictionChanged;
        }

        if (Context is not null)
        {
            Context.SelectionChanged += SelectionChanged;
        }

        // The pattern variable shadows the field; assigning through the property updates the field
        // and raises the change.
        if (widgetSettings is SpectrumChartSettings spChartSettings)
        {
            SpChartSettings = spChartSettings;
        }

        InitializePropertyChangedHandlerManager();

        if (Context is not null)
        {
            // Written to the field rather than the property, so this initial sync neither raises a
            // change nor writes back to the context.
            selected = Context.SelectedItem;
        }

        InitializeConditionSelectionViewModel();
        UpdateChartFromDataSource(ConditionSelectionViewModelSelectedItemOid);
    }

    /// <summary>
    /// Rebuilt from scratch each time. The AdaptMaxExtent handler is bound to the current settings
    /// instance, so this must run after SpChartSettings is set. A toggle triggers a full redraw,
    /// and the Guid.Empty event args are ignored.
    /// </summary>
    private void InitializePropertyChangedHandlerManager()
    {
        DisposePropertyChangedHandlerManager();

        propertyChangedHandlerManager = new PropertyChangedHandlerManager();

        propertyChangedHandlerManager.AddPropertyChangedHandler(spChartSettings,
            nameof(SpChartSettings.AdaptMaxExtent),
            () => DataSourceOnSequenceChanged(new SelectedJobSequenceChangedEventArgs(Guid.Empty)));

        propertyChangedHandlerManager.AddPropertyChangedHandler(DataSource,
            nameof(DataSource.ConditionSelectionEnabled),
            ConditionSelectionEnabledChanged);
    }

    private void ConditionSelectionEnabledChanged()
    {
        OnPropertyChanged(nameof(DisplayConditionSelectionViewModel));
    }

    /// <summary>
    /// Both data-source handlers ignore their arguments and redraw for the condition taken from the
    /// stored filter.
    /// </summary>
    private void DataSourceOnSequenceChanged(SelectedJobSequenceChangedEventArgs sequenceChangedEventArgs) =>
        UpdateChartFromDataSource(ConditionSelectionViewModelSelectedItemOid);
    
    private void DataSourceOnRecipePredictionChanged(RecipePredictionChangedEventArgs recipePredictionChangedEventArgs) =>
        UpdateChartFromDataSource(ConditionSelectionViewModelSelectedItemOid);
    
    public override IWidgetSettingsModel GetSettings() => SpChartSettings;

    /// <summary>
    /// Without a condition view model, concatenating null leaves only the base literal.
    /// </summary>
    public override string Title => 
        LiteralsResx.SpectrumChart + ConditionSelectionViewModel?.GetConditionPostFix(DataSource.ConditionNameAndOidList, false, DataSource.DefaultConditionOid);

    /// <summary>
    /// Curves must be set before UpdateRandomColors, which sizes the colour list by Curves.Count.
    /// UseDash is true when the curves span more than one curve type; types A, A and B count as
    /// two. ShowDeviationChart follows whether deviation curves were returned at all, so an empty
    /// collection still shows the chart.
    /// </summary>
    private void UpdateChartFromDataSource(Guid conditionOid)
    {
        TransmissionMode = DataSource.TransmissionMode;
        Curves = DataSource.SpectralCurves(conditionOid);
        UpdateRandomColors();
        UpdateMaxExtent(conditionOid);
        UseDash = (Curves?.Select(c => c.CurveType.TypeEnum).Distinct().Count() ?? 0) > 1;
        DeviationCurves = DataSource.DeviationCurves(conditionOid);
        ShowDeviationChart = DeviationCurves is not null;
    }

    private void UpdateRandomColors()
    {
        // One colour is requested per curve (zero when Curves is null), along with whether any
        // curve is over black; the other numeric arguments are fixed.
        bool isOverBlack = Curves?.Any(curve => curve.IsOverBlack) ?? false;
        RandomColors = FillRandomColors(colorGenerator.GenerateColors(Curves?.Count ?? 0, 50, 60, 50,
            80, isOverBlack));
    }
}
