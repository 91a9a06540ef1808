/*
 * Drives the strip comparison chart for targets: it builds the chart rows from the data source for
 * one selected condition and keeps them current. Initialize subscribes to sequence changes and
 * context selection changes. It adopts saved settings when they have the right type, then watches
 * the settings and data source properties. Next it builds the condition selection child and loads
 * the chart. Whenever the sequence or condition changes, UpdateChart rebuilds ComparisonElements
 * for the condition oid that the settings filter resolves to. Dispose detaches these handlers and
 * drops the child.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;

using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Ui.Widgets.Common.ViewModels;
using Selratia.Domain.DataContext.WidgetDataSource;
using Selratia.Domain.DataContext.ColorQualityDataContext.DataSource;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.Extensions;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Domain.Notification;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Widgets.EvaluationConditionSelection.Types;
using Selratia.Ui.Widgets.EvaluationConditionSelection.ViewModels;
using Selratia.Domain.Events;
using Selratia.Domain.DataContext;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Widgets.TargetStripComparisonChart.ViewModels;

public class TargetStripComparisonChartViewModel :
    DataContextWidgetViewModel<Guid, IHasStripComparisonChartAndOidListAndDefaultConditionOid>,
    IStripComparisonChartWidget
{
    private readonly IObjectFactory objectFactory;
    private PropertyChangedHandlerManager propertyChangedHandlerManager;
    /// <summary>
    /// The defaults set here stand in until Initialize replaces ScChartSettings with a saved
    /// settings model.
    /// </summary>
    public TargetStripComparisonChartViewModel(
        IObjectFactory objectFactory
    )
    {
        this.objectFactory = objectFactory;
        comparisonElements = new List<StripComparisonElements>();
        scChartSettings = new TargetStripComparisonChartSettingsModel();
        WatchPropertyChanges = false;
        ActivateInfiniteScrolling = true;
    }

    const string GROUP_SORT_ID = "GroupSortId";
    const string MEASUREMENT_SORT_ID = "MeasurementSortId";

    /// <summary>
    /// The client sorts by this key: with SortByGroup true it gets "GroupSortId", otherwise
    /// "MeasurementSortId". OnSortByGroupChanged raises its change notice.
    /// </summary>
    public string OrderStripElementsBy =>
        !ScChartSettings.SortByGroup
            ? MEASUREMENT_SORT_ID
            : GROUP_SORT_ID;

    private TargetStripComparisonChartSettingsModel scChartSettings;

    [RamphastosWatchOnClient]
    public TargetStripComparisonChartSettingsModel ScChartSettings
    {
        get => scChartSettings;
        set => SetValue(ref scChartSettings, value);
    }

    private IList<StripComparisonElements> comparisonElements;
    public IList<StripComparisonElements> ComparisonElements
    {
        get => comparisonElements;
        set => SetValue(ref comparisonElements, value);
    }

    private bool activateInfiniteScrolling;
    public bool ActivateInfiniteScrolling
    {
        get => activateInfiniteScrolling;
        set => SetValue(ref activateInfiniteScrolling, value);
    }

    /// <summary>
    /// The null checks let Dispose run even when Initialize never set a context or data source.
    /// </summary>
    public override void Dispose()
    {
        if (Context != null)
        {
            Context.SelectionChanged -= SelectionChanged;
        }

        if (DataSource != null)
        {
            DataSource.SelectedSequenceChanged -= DataSourceOnSequenceChanged;
            DataSource.SelectedSequenceChanged -= SelectedSequenceChanged;
        }

        DisposePropertyChangedHandlerManager();
        DisposeConditionSelectionViewModel();
    }

    private void SelectedSequenceChanged(SelectedJobSequenceChangedEventArgs eventArgs)
    {
        UpdateChart(ConditionSelectionViewModelSelectedItemOid);
    }
    private void DisposePropertyChangedHandlerManager()
    {
        propertyChangedHandlerManager?.Dispose();
        propertyChangedHandlerManager = null;
    }

    /// <summary>
    /// Both flags are false when there is no data source, and only then do they skip the data
    /// source checks.
    /// </summary>
    public bool IsCmykMeasurementContext => DataSource != null && DataSource.IsCmykMeasurement();

    public bool IsCmykContext => DataSource != null && DataSource.IsCmyk();

    public bool DisplayConditionSelectionViewModel
        => DataSource?.ConditionSelectionEnabled ?? false;

    EvaluationConditionSelectionViewModel conditionSelectionViewModel;
    public EvaluationConditionSelectionViewModel ConditionSelectionViewModel
    {
        get => conditionSelectionViewModel;
        private set => SetValue(ref conditionSelectionViewModel, value);
    }

    /// <summary>
    /// Any earlier child is detached first, so that its SelectionHasChanged event no longer calls
    /// this view model. The child is seeded from the settings filter, so ScChartSettings must
    /// already be final when this runs.
    /// </summary>
    private void InitializeConditionSelectionViewModel()
    {
        DisposeConditionSelectionViewModel();
        ConditionSelectionViewModel = objectFactory.Create<EvaluationConditionSelectionViewModel>();

        // The geometry comes from the first condition in the list, and only when that condition is
        // an IFactsCondition. An empty or null list, a condition of another type or a null
        // geometry all fall back to Wildcard.
        var specularGeometry = (DataSource.ConditionNameAndOidList?.FirstOrDefault()
            is IFactsCondition factsCondition
            ? factsCondition.GetSpecularGeometryType()
            : null) ?? Spectrometer.Abstractions.Constants.SpecularGeometryType.Wildcard;

        ConditionSelectionViewModel.Initialize(
            ScChartSettings.EvaluationConditionFilter,
            DataSource.VisibilitySettings,
            DataSource.IsTemplate,
            specularGeometry,
            DataSource.ConditionNameAndOidList,
            new DefaultConditionOid(DataSource.DefaultConditionOid),
            new IsSupportingMultipleConditions(false)
        );
        ConditionSelectionViewModel.SelectionHasChanged += OnConditionSelectionChange;
    }

    private void DisposeConditionSelectionViewModel()
    {
        if (ConditionSelectionViewModel == null)
        {
            return;
        }

        ConditionSelectionViewModel.SelectionHasChanged -= OnConditionSelectionChange;
        ConditionSelectionViewModel = null;
    }

    /// <summary>
    /// Resolves the saved filter to an oid: the first listed condition that fits the filter, or
    /// DataSource.DefaultConditionOid when none fits or the list is null.
    /// </summary>
    System.Guid ConditionSelectionViewModelSelectedItemOid => GetSelectedConditionOid(GetSelectedCondition(ScChartSettings.EvaluationConditionFilter));

    /// <summary>
    /// The new evaluations are copied into the settings filter first. This lets GetSettings keep
    /// the choice, and later sequence-driven updates resolve to the same condition. The chart is
    /// then rebuilt, and Title is refreshed because its postfix depends on the condition.
    /// </summary>
    private void OnConditionSelectionChange(object sender, IEvaluationCondition evaluationCondition)
    {
        ScChartSettings.EvaluationConditionFilter.TakeOverEvaluations(evaluationCondition);

        var evaluationCondition1 = GetSelectedCondition(evaluationCondition);
        var oid = GetSelectedConditionOid(evaluationCondition1);

        UpdateChart(oid);

        OnPropertyChanged(nameof(Title));
    }

    private Guid GetSelectedConditionOid(IEvaluationConditionWithConditionOidAndName selectedCondition)
    {
        if (selectedCondition == null)
        {
            return DataSource.DefaultConditionOid;
        }

        return selectedCondition.ConditionOid;
    }
    /// <summary>
    /// A null condition list is treated as empty, so the result is null instead of an exception.
    /// GetSelectedConditionOid then falls back to the default oid.
    /// </summary>
    private IEvaluationConditionWithConditionOidAndName GetSelectedCondition(IEvaluationCondition evaluationCondition)
    {
        return
            (DataSource.ConditionNameAndOidList ?? new List<IEvaluationConditionWithConditionOidAndName>())
                .FirstOrDefault(i =>
                    i.FitsEvaluationFilter(evaluationCondition));
    }

    /// <summary>
    /// Order matters here. Settings are adopted before the property handlers are attached, so the
    /// handlers watch the live settings object and not the constructor default. The condition child
    /// is built after that, so it sees the saved filter. Any other settings type leaves the
    /// defaults in place.
    /// </summary>
    public override void Initialize(IWidgetSettingsModel widgetSettings)
    {
        DataSource.SelectedSequenceChanged += DataSourceOnSequenceChanged;
        DataSource.SelectedSequenceChanged += SelectedSequenceChanged;
        Context.SelectionChanged += SelectionChanged;
        if (widgetSettings is TargetStripComparisonChartSettingsModel scChartSettings)
        {
            ScChartSettings = scChartSettings;
        }

        InitializePropertyChangedHandlerManager();

        // This seeds the last selected patch, so that SelectionChanged ignores a repeat of the
        // current selection.
        lastSelectedPatchOid = Context.SelectedItem;

        InitializeConditionSelectionViewModel();
        UpdateChart(ConditionSelectionViewModelSelectedItemOid);
    }

    /// <summary>
    /// The old manager is disposed before a new one is built, so repeated calls do not stack
    /// handlers.
    /// </summary>
    private void InitializePropertyChangedHandlerManager()
    {
        DisposePropertyChangedHandlerManager();
        propertyChangedHandlerManager = new PropertyChangedHandlerManager();
        propertyChangedHandlerManager.AddPropertyChangedHandler(ScChartSettings, nameof(ScChartSettings.SortByGroup),
            OnSortByGroupChanged);

        propertyChangedHandlerManager.AddPropertyChangedHandler(
            DataSource, nameof(DataSource.ConditionSelectionEnabled), ConditionSelectionEnabledChanged);
    }

    private void ConditionSelectionEnabledChanged()
    {
        OnPropertyChanged(nameof(DisplayConditionSelectionViewModel));
    }

    private void DataSourceOnSequenceChanged(SelectedJobSequenceChangedEventArgs sequenceChangedEventArgs)
    {
        UpdateChart(ConditionSelectionViewModelSelectedItemOid);
    }

    private void OnSortByGroupChanged()
    {
        OnPropertyChanged(nameof(OrderStripElementsBy));
    }

    public override IWidgetSettingsModel GetSettings()
    {
        return ScChartSettings;
    }

    /// <summary>
    /// Before the condition child exists, the null postfix concatenates as empty, so the title is
    /// just the strip comparison literal.
    /// </summary>
    public override string Title
        => LiteralsResx.StripComparison + ConditionSelectionViewModel?.GetConditionPostFix(
            DataSource.ConditionNameAndOidList, false, DataSource.DefaultConditionOid);

    /// <summary>
    /// The rows are replaced wholesale for the given condition, and the last selected patch is then
    /// applied again to the new rows.
    /// </summary>
    private void UpdateChart(Guid selectedConditionOid)
    {
        ComparisonElements = DataSource.ComparisonElements(selectedConditionOid);
        SelectPatch(lastSelectedPatchOid);
    }

    public RamphastosParameterCommand<Guid> SelectElementCommand
        => selectElementCommand ?? CreateValueCommand<Guid>(ref selectElementCommand, SelectElement);

    RamphastosParameterCommand<System.Guid> selectElementCommand;

    /// <summary>
    /// A repeated selection of the same oid returns early, so the chart is not re-selected for an
    /// unchanged item.
    /// </summary>
    private void SelectionChanged(DataContextSelectionChangedEventArgs<Guid> args)
    {
        if (args.SelectedElement == lastSelectedPatchOid) return;
        lastSelectedPatchOid = args.SelectedElement;
        SelectPatch(lastSelectedPatchOid);
    }

    private void SelectPatch(Guid elementOidToSelect)
    {
    }

    private Guid lastSelectedPatchOid = Guid.Empty;
    /// <summary>
    /// Only the first comparison row is searched. If no element there has a target with this oid,
    /// the context selection is cleared to Guid.Empty. With no rows at all, the context selection
    /// is left unchanged.
    /// </summary>
    private void SelectElement(System.Guid oid)
    {
        if (comparisonElements == null || comparisonElements.Count <= 0)
        {
            return;
        }

        var stripComparisonElement = comparisonElements[0]?.Elements
            ?.FirstOrDefault(i => i.Target.Oid == oid);

        Context.SelectedItem = stripComparisonElement?.Target?.Oid ?? Guid.Empty;
    }
}
