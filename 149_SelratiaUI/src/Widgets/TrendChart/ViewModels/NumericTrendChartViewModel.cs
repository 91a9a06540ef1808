/*
 * Builds one numeric trend curve from the data source. The curve is filtered by an evaluation
 * condition and a chosen limit attribute, and its highlighted sample follows the shared context
 * selection. Initialize hooks the data source and context events, takes over any
 * TrendChartSettings passed in, creates the condition and limit selection view models, and then
 * loads the chart. Condition changes, limit changes, sequence changes and Initialize all reload
 * through UpdateChartFromDataSource. That method refreshes the limit list, fetches data, rebuilds
 * Curves and the limit templates, and reapplies the sample selection. The chosen limit is stored
 * in TrendChartSettings, so GetSettings returns it, and Dispose unhooks what Initialize hooked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Ui.Widgets.TrendChart.Views;
using Selratia.Ui.Widgets.Common;
using Selratia.Ui.Widgets.Common.ViewModels;
using Selratia.Ui.Widgets.EvaluationConditionSelection.Types;
using Selratia.Ui.Widgets.EvaluationConditionSelection.ViewModels;
using Selratia.Ui.Widgets.NameableWithOidSelection.ViewModels;
using Selratia.Domain.Notification;
using ObriLin.Core.Serialization;
using Selratia.Domain.Computation;
using Selratia.Domain.DataContext;
using Selratia.Domain.DataContext.WidgetDataSource;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;
using Selratia.Domain.Events;
using Selratia.Domain.Extensions;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.Constants;
using ObriLin.Core.Commands;
using Selratia.Domain.Interfaces.Ui;

namespace Selratia.Ui.Widgets.TrendChart.ViewModels;

/// <summary>
/// Declares no members of its own and reuses the numeric chart behaviour under the
/// ISingleTargetMeasurementTrendChartWidget interface.
/// </summary>
public class SingleTargetMeasurementTrendChartViewModel : NumericTrendChartViewModel, ISingleTargetMeasurementTrendChartWidget
{
    public SingleTargetMeasurementTrendChartViewModel(IObjectFactory objectFactory, IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
        : base(objectFactory, colibriClaimsPrincipalProvider)
    {
    }
}

/// <summary>
/// Owns two selection view models, one for the condition and one for the limit, and both feed back
/// into the same reload path. The DataSource and Context members come from the base class and are
/// first used in Initialize.
/// </summary>
public class NumericTrendChartViewModel : DataContextWidgetViewModel<Guid, IHasNumericTrendCurvesAndLimitTemplateAndOidListAndDefaultConditionOidAndJobType>, IUiWidgetSettings, INumericTrendChartWidget
{
    private readonly IObjectFactory objectFactory;
    private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
    private PropertyChangedHandlerManager propertyChangedHandlerManager;
    private TrendChartSettings trendChartSettings;
    private bool legend;
    private string name;
    private double minimalAspectRatio;
    private double maximalAspectRatio;
    private double minimalWidth;
    private int legendWidth;
    private int selectedCurve;
    /// <summary>
    /// Guid.Empty means that no sample is selected, and SelectCurves turns it into index -1 on
    /// every curve.
    /// </summary>
    private Guid selectedSample;
    private LimitInnerSectionGroup limitInnerSectionGroup;
    private int transitionDuration;
    private bool invalidData;
    private bool noData;
    private bool noLimits;
    private ImprovedObservableCollection<TrendCurve> curves;
    private ImprovedObservableCollection<LimitValueTemplate> limitValueTemplates;
    private EvaluationConditionSelectionViewModel conditionSelectionViewModel;
    private NameableWithOidSelectionViewModel limitSelectionViewModel;

    public TrendChartType TrendChartType => TrendChartType.Numeric;

    /// <summary>
    /// Sets only defaults. DataSource and Context are not touched here, so no data is loaded until
    /// Initialize runs.
    /// </summary>
    public NumericTrendChartViewModel(IObjectFactory objectFactory, IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
    {
        this.objectFactory = objectFactory;
        this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        View = new TrendChartView();
        MaximalAspectRatio = 8;
        MinimalAspectRatio = 2;
        MinimalWidth = 300;
        LegendWidth = 100;
        // -1 means that no curve is selected.
        SelectedCurve = -1;
        SelectedSample = Guid.Empty;
        InvalidData = false;
        NoData = false;
        NoLimits = false;
        TransitionDuration = 250;
        Curves = new ImprovedObservableCollection<TrendCurve>();
        LimitValueTemplates = new ImprovedObservableCollection<LimitValueTemplate>();
        trendChartSettings = new TrendChartSettings();
        WatchPropertyChanges = false;
    }

    [RamphastosWatchOnClient]
    public TrendChartSettings TrendChartSettings
    {
        get => trendChartSettings;
        set => SetValue(ref trendChartSettings, value);
    }

    [Obsolete("used for UI/JS communication")]
    public TrendChartType TrendChartTypeNumeric => TrendChartType.Numeric;

    [Obsolete("used for UI/JS communication")]
    public TrendChartType TrendChartTypeAbstract => TrendChartType.NonNumeric;

    public bool Legend
    {
        get => legend;
        set => SetValue(ref legend, value);
    }

    public string Name
    {
        get => name;
        private set => SetValue(ref name, value);
    }

    public double MinimalAspectRatio
    {
        get => minimalAspectRatio;
        set => SetValue(ref minimalAspectRatio, value);
    }

    public double MaximalAspectRatio
    {
        get => maximalAspectRatio;
        set => SetValue(ref maximalAspectRatio, value);
    }

    public double MinimalWidth
    {
        get => minimalWidth;
        set => SetValue(ref minimalWidth, value);
    }

    public int LegendWidth
    {
        get => legendWidth;
        set => SetValue(ref legendWidth, value);
    }

    public int SelectedCurve
    {
        get => selectedCurve;
        set => SetValue(ref selectedCurve, value);
    }

    public Guid SelectedSample
    {
        get => selectedSample;
        set => SetValue(ref selectedSample, value);
    }

    public LimitInnerSectionGroup LimitInnerSectionGroup
    {
        get => limitInnerSectionGroup;
        private set => SetValue(ref limitInnerSectionGroup, value);
    }

    public int TransitionDuration
    {
        get => transitionDuration;
        set => SetValue(ref transitionDuration, value);
    }

    public bool InvalidData
    {
        get => invalidData;
        private set => SetValue(ref invalidData, value);
    }

    public bool NoData
    {
        get => noData;
        private set => SetValue(ref noData, value);
    }

    public bool NoLimits
    {
        get => noLimits;
        private set => SetValue(ref noLimits, value);
    }
    public ImprovedObservableCollection<TrendCurve> Curves
    {
        get => curves;
        private set => SetValue(ref curves, value);
    }

    public ImprovedObservableCollection<LimitValueTemplate> LimitValueTemplates
    {
        get => limitValueTemplates;
        private set => SetValue(ref limitValueTemplates, value);
    }

    /// <summary>
    /// True only when the data source implements the condition interface and also has its
    /// ConditionSelectionEnabled flag set.
    /// </summary>
    public bool DisplayConditionSelectionViewModel => DataSource is IHasConditionNameAndOidListAndDefaultConditionOid ds && ds.ConditionSelectionEnabled;

    public EvaluationConditionSelectionViewModel ConditionSelectionViewModel
    {
        get => conditionSelectionViewModel;
        private set => SetValue(ref conditionSelectionViewModel, value);
    }

    /// <summary>
    /// Disposes any earlier instance first, so that OnConditionSelectionChange is never subscribed
    /// twice.
    /// </summary>
    private void InitializeConditionSelectionViewModel()
    {
        DisposeConditionSelectionViewModel();

        ConditionSelectionViewModel = objectFactory.Create<EvaluationConditionSelectionViewModel>();
        ConditionSelectionViewModel.Initialize(TrendChartSettings.EvaluationConditionFilter,
            DataSource.VisibilitySettings,
            DataSource.IsTemplate,
            (DataSource.ConditionNameAndOidList?.FirstOrDefault() is IFactsCondition factsCondition ? factsCondition.GetSpecularGeometryType() : null) ?? SpecularGeometryType.Wildcard,
            DataSource.ConditionNameAndOidList,
            new DefaultConditionOid(DataSource.DefaultConditionOid),
            new IsSupportingMultipleConditions(false));
        ConditionSelectionViewModel.SelectionHasChanged += OnConditionSelectionChange;
    }

    /// <summary>
    /// Unsubscribes before dropping the reference, so that a discarded instance can no longer
    /// trigger reloads.
    /// </summary>
    private void DisposeConditionSelectionViewModel()
    {
        if (ConditionSelectionViewModel is not null)
        {
            ConditionSelectionViewModel.SelectionHasChanged -= OnConditionSelectionChange;
            ConditionSelectionViewModel = null;
        }
    }

    /// <summary>
    /// Resolves the condition oid from the filter stored in the settings, which lets reloads that
    /// are not caused by a condition change keep the current condition.
    /// </summary>
    private Guid ConditionSelectionViewModelSelectedItemOid => GetSelectedConditionOid(GetSelectedCondition(TrendChartSettings.EvaluationConditionFilter));

    /// <summary>
    /// The settings filter is updated first, so that later calls to
    /// ConditionSelectionViewModelSelectedItemOid see the new choice. Title is raised because its
    /// postfix depends on the selected condition.
    /// </summary>
    private void OnConditionSelectionChange(object sender, IEvaluationCondition evaluationCondition)
    {
        TrendChartSettings.EvaluationConditionFilter.TakeOverEvaluations(evaluationCondition);
        IEvaluationConditionWithConditionOidAndName selectedCondition = GetSelectedCondition(evaluationCondition);
        Guid selectedConditionOid = GetSelectedConditionOid(selectedCondition);
        UpdateChartFromDataSource(selectedConditionOid);
        OnPropertyChanged(nameof(Title));
    }

    /// <summary>
    /// A null condition falls back to the data source's DefaultConditionOid, so the chart always
    /// has a condition oid to query.
    /// </summary>
    private Guid GetSelectedConditionOid(IEvaluationConditionWithConditionOidAndName selectedCondition)
    {
        return selectedCondition == null ? DataSource.DefaultConditionOid : selectedCondition.ConditionOid;
    }

    /// <summary>
    /// A null condition list is treated as empty, so this returns null and the caller then uses the
    /// default oid.
    /// </summary>
    private IEvaluationConditionWithConditionOidAndName GetSelectedCondition(IEvaluationCondition evaluationCondition)
    {
        return (DataSource.ConditionNameAndOidList ?? new List<IEvaluationConditionWithConditionOidAndName>())
            .FirstOrDefault(i => i.FitsEvaluationFilter(evaluationCondition));
    }

    /// <summary>
    /// If ConditionSelectionViewModel is null, the postfix is null, and string concatenation treats
    /// it as empty. The title is then only the localized literal.
    /// </summary>
    public override string Title => Selratia.Localization.Abstractions.LiteralsResx.TrendChart + ConditionSelectionViewModel?.GetConditionPostFix(DataSource.ConditionNameAndOidList, false, DataSource.DefaultConditionOid);

    /// <summary>
    /// Requires more than one item, because a list with a single limit offers nothing to choose.
    /// </summary>
    public bool DisplayLimitSelectionViewModel => (DataSource is IHasLimitSelectionEnabledParameter ds && ds.LimitSelectionEnabled
                                             && LimitSelectionViewModel?.Items is not null)
                                             && LimitSelectionViewModel.Items.Count > 1;

    public NameableWithOidSelectionViewModel LimitSelectionViewModel
    {
        get => limitSelectionViewModel;
        private set => SetValue(ref limitSelectionViewModel, value);
    }

    private void InitializeLimitSelectionViewModel()
    {
        DisposeLimitSelectionViewModel();

        LimitSelectionViewModel = objectFactory.Create<NameableWithOidSelectionViewModel>();
        LimitSelectionViewModel.SelectionHasChanged += OnLimitSelectionChange;
    }

    /// <summary>
    /// Selectables are the numeric attribute types allowed for the current user's claims and the
    /// job type's attribute list. When the list is non-empty and no limit has been stored yet,
    /// DeltaE2000 is taken as the default. DisplayLimitSelectionViewModel is raised because the
    /// item count may have changed.
    /// </summary>
    private void UpdateLimitSelectionViewModel()
    {
        List<IHasReadableNameAndOid> selectables = AttributeType.GetOrderedNumericalAttributeTypesForUserSelection(colibriClaimsPrincipalProvider.ClaimsPrincipal, DataSource.JobType.AttributeListEnum)
            .Select(i => (IHasReadableNameAndOid)new Models.LimitIdentifierItem(i)).ToList();

        if (selectables.Any() && SelectedLimitOid == Guid.Empty)
            SelectedLimitOid = AttributeType.DeltaE2000DeltaE.AttributeOid;

        LimitSelectionViewModel.Initialize(Selratia.Localization.Abstractions.LiteralsResx.Limits, selectables, SelectedLimitOid);
        OnPropertyChanged(nameof(DisplayLimitSelectionViewModel));
    }

    private void DisposeLimitSelectionViewModel()
    {
        if (LimitSelectionViewModel is not null)
        {
            LimitSelectionViewModel.SelectionHasChanged -= OnLimitSelectionChange;
            LimitSelectionViewModel = null;
        }
    }

    /// <summary>
    /// Returns early when the same oid is reported again, which avoids a full data reload with no
    /// change.
    /// </summary>
    private void OnLimitSelectionChange(object sender, Guid selectedOid)
    {
        if (selectedOid.Equals(SelectedLimitOid)) return;
        SelectedLimitOid = selectedOid;
        UpdateChartFromDataSource(ConditionSelectionViewModelSelectedItemOid);
    }

    /// <summary>
    /// Stored in the settings object rather than in a field, so the choice is saved with
    /// GetSettings and restored when the settings are passed back to Initialize.
    /// </summary>
    private Guid SelectedLimitOid
    {
        get => TrendChartSettings.SelectedLimitOid;
        set => TrendChartSettings.SelectedLimitOid = value;
    }

    /// <summary>
    /// The order matters. Settings are adopted before the selection view models are built, because
    /// the condition view model reads EvaluationConditionFilter and the limit update reads
    /// SelectedLimitOid.
    /// </summary>
    public override void Initialize(IWidgetSettingsModel widgetSettings)
    {
        DataSource.SelectedSequenceChanged += DataSourceOnSequenceChanged;
        Context.SelectionChanged += SelectionChanged;

        if (widgetSettings is TrendChartSettings trendChartSettings)
            TrendChartSettings = trendChartSettings;

        InitializePropertyChangedHandlerManager();

        // Writes the field directly, so no property change is raised for the starting selection.
        selectedSample = Context.SelectedItem;

        InitializeConditionSelectionViewModel();
        // The limit view model must exist before UpdateChartFromDataSource, because
        // UpdateLimitSelectionViewModel and UpdateCurvesFromDataSource both dereference it.
        InitializeLimitSelectionViewModel();

        UpdateChartFromDataSource(ConditionSelectionViewModelSelectedItemOid);
    }

    /// <summary>
    /// Replaces any earlier manager, so that calling Initialize again does not stack up handlers on
    /// the data source.
    /// </summary>
    private void InitializePropertyChangedHandlerManager()
    {
        DisposePropertyChangedHandlerManager();

        propertyChangedHandlerManager = new();
        // Re-raises the two Display properties whenever the data source's enable flags change, so
        // the bound UI re-evaluates them.
        propertyChangedHandlerManager.AddPropertyChangedHandler(DataSource, nameof(DataSource.ConditionSelectionEnabled), ConditionSelectionEnabledChanged);
        propertyChangedHandlerManager.AddPropertyChangedHandler(DataSource, nameof(DataSource.LimitSelectionEnabled), LimitSelectionEnabledChanged);
    }

    private void ConditionSelectionEnabledChanged() => OnPropertyChanged(nameof(DisplayConditionSelectionViewModel));
    private void LimitSelectionEnabledChanged() => OnPropertyChanged(nameof(DisplayLimitSelectionViewModel));

    /// <summary>
    /// The event arguments are ignored, and the chart reloads with the currently selected
    /// condition.
    /// </summary>
    private void DataSourceOnSequenceChanged(SelectedJobSequenceChangedEventArgs sequenceChangedEventArgs)
    {
        UpdateChartFromDataSource(ConditionSelectionViewModelSelectedItemOid);
    }

    /// <summary>
    /// DataSource is null-checked before unsubscribing, while Context is used directly.
    /// </summary>
    public override void Dispose()
    {
        Context.SelectionChanged -= SelectionChanged;
        if (DataSource is not null)
            DataSource.SelectedSequenceChanged -= DataSourceOnSequenceChanged;
        DisposePropertyChangedHandlerManager();
        DisposeConditionSelectionViewModel();
        DisposeLimitSelectionViewModel();
    }

    private void DisposePropertyChangedHandlerManager()
    {
        propertyChangedHandlerManager?.Dispose();
        propertyChangedHandlerManager = null;
    }

    public override IWidgetSettingsModel GetSettings() => TrendChartSettings;

    /// <summary>
    /// The limit list is refreshed first, so that a default SelectedLimitOid exists before the data
    /// is fetched for the condition and that limit.
    /// </summary>
    private void UpdateChartFromDataSource(Guid conditionOid)
    {
        UpdateLimitSelectionViewModel();

        var numericTrendChartData = DataSource.TrendChartData(conditionOid, trendChartSettings.SelectedLimitOid);

        Name = numericTrendChartData.Name;
        // NoLimits is reset to false on every reload.
        NoLimits = false;
        // A limit oid missing from the data leaves LimitInnerSectionGroup null.
        NumericTrendChartData.CurveAndLimit selectedLimit = numericTrendChartData.Data.TryGetValue(SelectedLimitOid, out var curveAndLimit) ? curveAndLimit : null;
        LimitInnerSectionGroup = selectedLimit?.LimitInnerSectionGroup;
        
        UpdateCurvesFromDataSource(numericTrendChartData.Data);
        // NoData is derived after the rebuild, so it is true whenever no curve matched the
        // selected limit.
        NoData = Curves.Count == 0;

        // Templates are cleared and then refilled from the data source, and a null source leaves
        // the list empty.
        LimitValueTemplates.Clear();

        if (DataSource.LimitValueTemplates is not null)
            LimitValueTemplates.AddRange(DataSource.LimitValueTemplates);

        // The sample selection is reapplied because Curves was just rebuilt and has lost its
        // SelectedSample indices.
        SelectCurves(selectedSample);
        UpdateJavaScriptViewModelIfNeeded();
    }

    /// <summary>
    /// Keeps at most one curve, the one whose limit model oid equals the limit selector's selected
    /// item. When no curve matches, InvalidData keeps its earlier value.
    /// </summary>
    private void UpdateCurvesFromDataSource(Dictionary<Guid, NumericTrendChartData.CurveAndLimit> trendCurves)
    {
        Curves.Clear();

        if (trendCurves is null)
            return;

        // On a dictionary, FirstOrDefault with no match returns a default pair whose Value is
        // null, so the null-conditional yields a null curve.
        TrendCurve curve = trendCurves.FirstOrDefault(c => c.Value.Curve.CorrespondingLimitModel.Oid.Equals(limitSelectionViewModel.SelectedItemOid)).Value?.Curve;

        if (curve is null)
            return;

        InvalidData = curve.ContainsInvalidData();
        Curves.Add(curve);
    }

    /// <summary>
    /// The client-side update is skipped when there is no data or the data is invalid. The dynamic
    /// call to update is resolved at runtime.
    /// </summary>
    private void UpdateJavaScriptViewModelIfNeeded()
    {
        if (!NoData && !InvalidData)
        {
            dynamic javaScriptViewModel = base.JavaScriptViewModel;
            javaScriptViewModel.update();
        }
    }

    /// <summary>
    /// Reacts only when the sample really changes, and it updates only the curve highlights without
    /// reloading any data.
    /// </summary>
    private void SelectionChanged(DataContextSelectionChangedEventArgs<Guid> args)
    {
        if (args.SelectedElement != selectedSample)
        {
            selectedSample = args.SelectedElement;
            SelectCurves(selectedSample);
        }
    }

    private RamphastosParameterCommand<int> updateSelectionCommand;
    /// <summary>
    /// Created lazily on first access. The index is checked against the first curve's Oids, so for
    /// five oids an index of 3 selects Oids[3], while 5 or -1 is ignored. Context is written only
    /// when the oid differs from the current one.
    /// </summary>
    public RamphastosParameterCommand<int> UpdateSelectionCommand => updateSelectionCommand ?? CreateValueCommand<int>(ref updateSelectionCommand, index =>
    {
        if (Curves is not null && Curves.Count > 0 && index >= 0 && index < Curves[0].Oids.Length && Context.SelectedItem != Curves[0].Oids[index])
            Context.SelectedItem = Curves[0].Oids[index];
    });

    /// <summary>
    /// Finds each curve's position for the oid by a linear scan. For example, with Oids [a, b, c],
    /// selecting b sets SelectedSample to 1, while an oid that is not present, or Guid.Empty, sets
    /// it to -1.
    /// </summary>
    void SelectCurves(Guid elementOidToSelect)
    {
        if (elementOidToSelect == Guid.Empty)
        {
            foreach (var curve in Curves)
                curve.SelectedSample = -1;
        }
        else
        {
            foreach (var curve in Curves)
            {
                var index = -1;
                for (int i = 0; i < curve.Oids.Length; i++)
                {
                    if (curve.Oids[i] == elementOidToSelect)
                    {
                        index = i;
                        break;
                    }
                }
                curve.SelectedSample = index;
            }
        }
    }
}
