/*
 * Drives a non-numeric trend chart widget. Initialize subscribes to the data source and the data
 * context, builds the condition and limit selection sub-view-models, and then loads the chart.
 * Every refresh goes through UpdateChartFromDataSource. It fetches chart data for a condition oid,
 * rebuilds the limit list, filters curves by the selected limit, re-marks the selected sample and,
 * if the data is usable, asks the JavaScript view model to update. The chosen evaluation filter
 * and limit oid live in TrendChartSettings, which GetSettings returns. Sample selection is shared
 * with Context.SelectedItem in both directions, and Dispose removes the subscriptions made in
 * Initialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Computation;
using Selratia.Domain.DataContext;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DataContext.WidgetDataSource;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;
using Selratia.Domain.Events;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Domain.Notification;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Ui.Widgets.Common;
using Selratia.Ui.Widgets.Common.ViewModels;
using Selratia.Ui.Widgets.EvaluationConditionSelection.Types;
using Selratia.Ui.Widgets.EvaluationConditionSelection.ViewModels;
using Selratia.Ui.Widgets.NameableWithOidSelection.ViewModels;
using Selratia.Ui.Widgets.TrendChart.Views;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.Widgets.TrendChart.ViewModels
{
    /// <summary>
    /// Widget view model for the non-numeric chart. Initialize must run before any refresh, because
    /// the refresh paths dereference DataSource, Context and both selection sub-view-models.
    /// </summary>
    [RamphastosJavaScriptTypeName]
    public class NonNumericTrendChartViewModel :
        DataContextWidgetViewModel<Guid, IHasAbstractTrendCurvesAndLimitTemplateAndOidListAndDefaultConditionOid>,
        IUiWidgetSettings,
        IAbstractTrendChartWidget
    {
        public TrendChartType TrendChartType => TrendChartType.NonNumeric;

        private readonly IObjectFactory objectFactory;

        /// <summary>
        /// Sentinel limit oid meaning "show every curve". It is also the Oid of the synthetic
        /// AllLimitsSelection entry, so picking that entry stores this marker in the settings.
        /// </summary>
        private static readonly Guid AllLimitsSelectedMarkerOid = new("9248a475-c704-4a9d-a859-3bd0eeb0efc7");

        /// <summary>
        /// Sets layout defaults and starts with nothing selected: SelectedCurve -1 and an empty
        /// SelectedSample. Curves and LimitValueTemplates are created here and are only cleared and
        /// refilled afterwards, so the refresh code can use them without null checks.
        /// </summary>
        public NonNumericTrendChartViewModel(IObjectFactory objectFactory)
        {
            this.objectFactory = objectFactory;

            View = new TrendChartView();
            MaximalAspectRatio = 3.0;
            MinimalAspectRatio = 2.0;
            MinimalWidth = 300.0;
            LegendWidth = 100;
            SelectedCurve = -1;
            SelectedSample = Guid.Empty;
            InvalidData = false;
            NoData = false;
            NoLimits = false;
            TransitionDuration = 250;

            Curves = new ImprovedObservableCollection<TrendCurve>();
            LimitValueTemplates = new ImprovedObservableCollection<LimitValueTemplate>();
            // Placeholder settings; Initialize replaces them when it receives a TrendChartSettings
            // instance.
            trendChartSettings = new TrendChartSettings();
            WatchPropertyChanges = false;
        }

        
        private TrendChartSettings trendChartSettings;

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
        
        private bool legend;

        public bool Legend
        {
            get => legend;
            set => SetValue(ref legend, value);
        }
        
        private string name;

        public string Name
        {
            get => name;
            private set => SetValue(ref name, value);
        }
        
        private double minimalAspectRatio;

        public double MinimalAspectRatio
        {
            get => minimalAspectRatio;
            set => SetValue(ref minimalAspectRatio, value);
        }
        
        private double maximalAspectRatio;

        public double MaximalAspectRatio
        {
            get => maximalAspectRatio;
            set => SetValue(ref maximalAspectRatio, value);
        }

        
        private double minimalWidth;

        public double MinimalWidth
        {
            get => minimalWidth;
            set => SetValue(ref minimalWidth, value);
        }
        
        private int legendWidth;

        public int LegendWidth
        {
            get => legendWidth;
            set => SetValue(ref legendWidth, value);
        }
        
        private int selectedCurve;

        public int SelectedCurve
        {
            get => selectedCurve;
            set => SetValue(ref selectedCurve, value);
        }


        RamphastosParameterCommand<int> updateSelectionCommand;

        /// <summary>
        /// Maps a point index from the client onto the first curve's Oids and writes it to the
        /// shared context selection. An empty chart, a negative index or an index past the end is
        /// ignored. For example, with five oids index 2 selects Oids[2], while index 5 does
        /// nothing. Reselecting the current oid is skipped.
        /// </summary>
        public RamphastosParameterCommand<int> UpdateSelectionCommand => updateSelectionCommand ?? CreateValueCommand(ref updateSelectionCommand, index =>
        {
            // check boundaries
            if (Curves == null || Curves.Count <= 0 || index < 0 || index >= Curves[0].Oids.Length)
                return;

            if (Context.SelectedItem == Curves[0].Oids[index])
                return;

            Context.SelectedItem = Curves[0].Oids[index];
        });
        
        private Guid selectedSample;

        public Guid SelectedSample
        {
            get => selectedSample;
            set => SetValue(ref selectedSample, value);
        }
        
        /// <summary>
        /// Translates a sample oid into a per-curve index: the first position of that oid in each
        /// curve's Oids, or -1 where it is absent. For example, Oids [a, b, c] with b gives 1, and
        /// with d gives -1. An empty Guid resets every curve to -1 without scanning.
        /// </summary>
        private void SelectCurves(Guid elementOidToSelect)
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
                    var selectedIndex = -1;
                    for (var i = 0; i < curve.Oids.Length; i++)
                    {
                        if (curve.Oids[i] == elementOidToSelect)
                        {
                            selectedIndex = i;
                            break;
                        }
                    }

                    curve.SelectedSample = selectedIndex;
                }
            }
        }
        
        private LimitInnerSectionGroup limitInnerSectionGroup;

        public LimitInnerSectionGroup LimitInnerSectionGroup
        {
            get => limitInnerSectionGroup;
            private set => SetValue(ref limitInnerSectionGroup, value);
        }
        
        private int transitionDuration;

        public int TransitionDuration
        {
            get => transitionDuration;
            set => SetValue(ref transitionDuration, value);
        }
        
        private bool invalidData;

        public bool InvalidData
        {
            get => invalidData;
            private set => SetValue(ref invalidData, value);
        }
        
        private bool noData;

        public bool NoData
        {
            get => noData;
            private set => SetValue(ref noData, value);
        }
        
        private bool noLimits;

        public bool NoLimits
        {
            get => noLimits;
            private set => SetValue(ref noLimits, value);
        }
        
        private ImprovedObservableCollection<TrendCurve> curves;

        public ImprovedObservableCollection<TrendCurve> Curves
        {
            get => curves;
            private set => SetValue(ref curves, value);
        }

        private ImprovedObservableCollection<LimitValueTemplate> limitValueTemplates;

        public ImprovedObservableCollection<LimitValueTemplate> LimitValueTemplates
        {
            get => limitValueTemplates;
            private set => SetValue(ref limitValueTemplates, value);
        }

        #region ConditionSelection
        private PropertyChangedHandlerManager propertyChangedHandlerManager;

        /// <summary>
        /// Stays false until a data source is attached.
        /// </summary>
        public bool DisplayConditionSelectionViewModel => DataSource?.ConditionSelectionEnabled ?? false;

        private EvaluationConditionSelectionViewModel conditionSelectionViewModel;

        public EvaluationConditionSelectionViewModel ConditionSelectionViewModel
        {
            get => conditionSelectionViewModel;
            private set => SetValue(ref conditionSelectionViewModel, value);
        }

        /// <summary>
        /// Any previous instance is detached first, so OnConditionSelectionChange is never
        /// subscribed twice. The specular geometry type comes from the first condition if it is an
        /// IFactsCondition; otherwise, including for a null or empty list, it falls back to
        /// Wildcard. The persisted filter is passed in so the restored selection matches the
        /// settings, and only a single condition may be selected.
        /// </summary>
        private void InitializeConditionSelectionViewModel()
        {
            DisposeConditionSelectionViewModel();

            ConditionSelectionViewModel = objectFactory.Create<EvaluationConditionSelectionViewModel>();

            var specularGeometryType =
                (DataSource.ConditionNameAndOidList?.FirstOrDefault() as IFactsCondition)?.GetSpecularGeometryType()
                ?? SpecularGeometryType.Wildcard;

            ConditionSelectionViewModel.Initialize(TrendChartSettings.EvaluationConditionFilter,
                DataSource.VisibilitySettings,
                DataSource.IsTemplate,
                specularGeometryType,
                DataSource.ConditionNameAndOidList,
                new DefaultConditionOid(DataSource.DefaultConditionOid),
                new IsSupportingMultipleConditions(false));

            ConditionSelectionViewModel.SelectionHasChanged += OnConditionSelectionChange;
        }
        
        /// <summary>
        /// Only unhooks the event and drops the reference; nothing else is released.
        /// </summary>
        private void DisposeConditionSelectionViewModel()
        {
            if (ConditionSelectionViewModel == null)
                return;

            ConditionSelectionViewModel.SelectionHasChanged -= OnConditionSelectionChange;
            ConditionSelectionViewModel = null;
        }

        /// <summary>
        /// Resolves the current condition from the persisted filter rather than from the
        /// sub-view-model. This lets limit and sequence changes reuse the last chosen condition.
        /// </summary>
        private Guid ConditionSelectionViewModelSelectedItemOid =>
            GetSelectedConditionOid(GetSelectedCondition(TrendChartSettings.EvaluationConditionFilter));

        /// <summary>
        /// The evaluations are copied into the settings first, so later refreshes that read
        /// ConditionSelectionViewModelSelectedItemOid see the new condition. The chart is then
        /// reloaded and the title re-announced, because its postfix depends on the selection.
        /// </summary>
        private void OnConditionSelectionChange(object sender, IEvaluationCondition evaluationCondition)
        {
            TrendChartSettings.EvaluationConditionFilter.TakeOverEvaluations(evaluationCondition);

            var selectedCondition = GetSelectedCondition(evaluationCondition);
            var selectedConditionOid = GetSelectedConditionOid(selectedCondition);
            UpdateChartFromDataSource(selectedConditionOid);
            // refresh title
            OnPropertyChanged(nameof(Title));
        }

        /// <summary>
        /// A null condition means no match, and the data source's default condition is used
        /// instead.
        /// </summary>
        private Guid GetSelectedConditionOid(IEvaluationConditionWithConditionOidAndName selectedCondition)
        {
            return selectedCondition == null ? DataSource.DefaultConditionOid : selectedCondition.ConditionOid;
        }

        /// <summary>
        /// Returns the first listed condition that fits the filter. The fallback searches a new
        /// empty list, so the result is null both when the list is null and when nothing matches.
        /// </summary>
        private IEvaluationConditionWithConditionOidAndName GetSelectedCondition(IEvaluationCondition evaluationCondition)
        {
            return DataSource.ConditionNameAndOidList?.FirstOrDefault(i => i.FitsEvaluationFilter(evaluationCondition)) ??
                   new List<IEvaluationConditionWithConditionOidAndName>().FirstOrDefault(i => i.FitsEvaluationFilter(evaluationCondition));
        }

        /// <summary>
        /// When the condition sub-view-model is null, the postfix is null, and string concatenation
        /// leaves just the localized base text.
        /// </summary>
        public override string Title => LiteralsResx.TrendChart +
                                        ConditionSelectionViewModel?.GetConditionPostFix(DataSource.ConditionNameAndOidList,
                                            false,
                                            DataSource.DefaultConditionOid);
        #endregion

        #region LimitSelection
        /// <summary>
        /// The dropdown only appears when there is a real choice: more than one item, counting the
        /// synthetic "all limits" entry.
        /// </summary>
        public bool DisplayLimitSelectionViewModel => (DataSource?.LimitSelectionEnabled ?? false)
                                                      && LimitSelectionViewModel?.Items != null
                                                      && LimitSelectionViewModel.Items.Count > 1;

        private NameableWithOidSelectionViewModel limitSelectionViewModel;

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
        /// Rebuilds the limit list from the current curves. The "all" entry is added only when
        /// ShowAllLimits is set and there are at least two distinct limits. If no limit has been
        /// chosen yet, the default is the marker when "all" exists, otherwise the first item's oid.
        /// For example, limits A, A, B with ShowAllLimits give [A, B, All] and select the marker;
        /// without it they give [A, B] and select A. The list is initialized even when empty, and
        /// visibility is re-announced because the item count may have changed.
        /// </summary>
        private void UpdateLimitSelectionViewModel(NonNumericTrendChartData nonNumericTrendChartData)
        {
            var uniqueLimitModelItems = GetUniqueLimitModelItems(nonNumericTrendChartData);

            if (uniqueLimitModelItems.Any())
            {
                var hasAllLimitsSelection = trendChartSettings.ShowAllLimits && uniqueLimitModelItems.Count > 1;

                if (hasAllLimitsSelection)
                    uniqueLimitModelItems.Add(new AllLimitsSelection());

                if (SelectedLimitOid == Guid.Empty)
                    SelectedLimitOid = hasAllLimitsSelection
                        ? AllLimitsSelectedMarkerOid
                        : (uniqueLimitModelItems.FirstOrDefault() as IHasReadableOid<Guid>)?.Oid ?? Guid.Empty;
            }

            LimitSelectionViewModel.Initialize(LiteralsResx.Limits, uniqueLimitModelItems, SelectedLimitOid);
            OnPropertyChanged(nameof(DisplayLimitSelectionViewModel));
        }

        /// <summary>
        /// Deduplicates limit models by Oid, keeping the first occurrence and preserving curve
        /// order.
        /// </summary>
        private static IList<IHasReadableNameAndOid> GetUniqueLimitModelItems(NonNumericTrendChartData nonNumericTrendChartData)
        {
            var allLimitModelItems =
                nonNumericTrendChartData.Curves.Select(c => c.CorrespondingLimitModel)
                    .ToList();

            var addedLimitModelOids = new HashSet<Guid>();
            IList<IHasReadableNameAndOid> uniqueLimitModelItems = new List<IHasReadableNameAndOid>();

            foreach (var limitModel in allLimitModelItems)
            {
                if (addedLimitModelOids.Contains(limitModel.Oid))
                    continue;

                addedLimitModelOids.Add(limitModel.Oid);
                uniqueLimitModelItems.Add(limitModel);
            }

            return uniqueLimitModelItems;
        }

        private void DisposeLimitSelectionViewModel()
        {
            if (LimitSelectionViewModel == null)
                return;

            LimitSelectionViewModel.SelectionHasChanged -= OnLimitSelectionChange;
            LimitSelectionViewModel = null;
        }

        /// <summary>
        /// Reselecting the current limit is ignored to avoid a redundant reload. Otherwise the oid
        /// is persisted and the chart reloaded with the condition from the settings.
        /// </summary>
        private void OnLimitSelectionChange(object sender, Guid selectedOid)
        {
            if (selectedOid.Equals(SelectedLimitOid))
                return;
            
            SelectedLimitOid = selectedOid;
            UpdateChartFromDataSource(ConditionSelectionViewModelSelectedItemOid);
        }

        /// <summary>
        /// Backed by the settings so the choice travels with GetSettings; an empty Guid means no
        /// limit has been chosen yet.
        /// </summary>
        private Guid SelectedLimitOid
        {
            get => TrendChartSettings.SelectedLimitOid;
            set => TrendChartSettings.SelectedLimitOid = value;
        }

        #endregion LimitSelection

        /// <summary>
        /// The order of these steps matters. Settings are replaced before the condition
        /// sub-view-model reads EvaluationConditionFilter. The sample is written to the field
        /// directly, without a change notification, so the first refresh can mark it. The limit
        /// sub-view-model must exist before UpdateChartFromDataSource, which initializes it.
        /// </summary>
        public override void Initialize(IWidgetSettingsModel widgetSettings)
        {
            DataSource.SelectedSequenceChanged += DataSourceOnSequenceChanged;
            Context.SelectionChanged += SelectionChanged;
            
            if (widgetSettings is TrendChartSettings customWidgetSettingsModel)
                TrendChartSettings = customWidgetSettingsModel;

            InitializePropertyChangedHandlerManager();

            selectedSample = Context.SelectedItem;

            InitializeConditionSelectionViewModel();
            InitializeLimitSelectionViewModel();
            
            UpdateChartFromDataSource(ConditionSelectionViewModelSelectedItemOid);
        }
        
        /// <summary>
        /// Re-raises the Display* properties whenever the data source's enable flags change, so the
        /// client re-evaluates visibility.
        /// </summary>
        private void InitializePropertyChangedHandlerManager()
        {
            DisposePropertyChangedHandlerManager();

            propertyChangedHandlerManager = new PropertyChangedHandlerManager();

            propertyChangedHandlerManager.AddPropertyChangedHandler(DataSource, nameof(DataSource.ConditionSelectionEnabled),
                ConditionSelectionEnabledChanged);

            propertyChangedHandlerManager.AddPropertyChangedHandler(DataSource, nameof(DataSource.LimitSelectionEnabled),
                LimitSelectionEnabledChanged);
        }

        private void ConditionSelectionEnabledChanged()
        {
            OnPropertyChanged(nameof(DisplayConditionSelectionViewModel));
        }

        private void LimitSelectionEnabledChanged()
        {
            OnPropertyChanged(nameof(DisplayLimitSelectionViewModel));
        }

        /// <summary>
        /// A new job sequence means new data; the chart is reloaded for the persisted condition.
        /// </summary>
        private void DataSourceOnSequenceChanged(SelectedJobSequenceChangedEventArgs sequenceChangedEventArgs)
        {
            UpdateChartFromDataSource(ConditionSelectionViewModelSelectedItemOid);
        }

        /// <summary>
        /// Context is unsubscribed unconditionally, while DataSource is null-checked before its
        /// event is removed.
        /// </summary>
        public override void Dispose()
        {
            Context.SelectionChanged -= SelectionChanged;
            if (DataSource != null)
                DataSource.SelectedSequenceChanged -= DataSourceOnSequenceChanged;
            
            DisposePropertyChangedHandlerManager();
            DisposeConditionSelectionViewModel();
            DisposeLimitSelectionViewModel();
        }

        /// <summary>
        /// Safe to call repeatedly, since the field is nulled after disposal.
        /// </summary>
        private void DisposePropertyChangedHandlerManager()
        {
            propertyChangedHandlerManager?.Dispose();
            propertyChangedHandlerManager = null;
        }

        public override IWidgetSettingsModel GetSettings()
        {
            return TrendChartSettings;
        }
        
        /// <summary>
        /// The limit list is updated before the curves because it may set a default
        /// SelectedLimitOid that UpdateCurvesFromDataSource reads. NoData is derived after
        /// filtering, so a limit with no matching curve counts as no data. The selection is
        /// re-applied because the curve objects have just been replaced.
        /// </summary>
        private void UpdateChartFromDataSource(Guid conditionOid)
        {
            var chartData = DataSource.TrendChartData(conditionOid);

            Name = chartData.Name;
            NoLimits = chartData.NoLimits;
            LimitInnerSectionGroup = chartData.LimitInnerSectionGroup;

            UpdateLimitSelectionViewModel(chartData);
            
            UpdateCurvesFromDataSource(chartData.Curves);

            NoData = Curves.Count == 0;

            LimitValueTemplates.Clear();
            if (DataSource.LimitValueTemplates != null)
                LimitValueTemplates.AddRange(DataSource.LimitValueTemplates);

            SelectCurves(selectedSample);

            UpdateJavaScriptViewModelIfNeeded();
        }

        /// <summary>
        /// With the "all" marker, every curve is shown and InvalidData is true if any curve is
        /// invalid. Otherwise only the curve whose limit model oid matches the list's selected item
        /// is shown. If none matches, Curves stays empty and InvalidData keeps its previous value.
        /// A null input leaves the chart empty.
        /// </summary>
        private void UpdateCurvesFromDataSource(IList<TrendCurve> trendCurves)
        {
            Curves.Clear();

            if (trendCurves == null)
                return;

            var selectedLimitOid = SelectedLimitOid;
            if (selectedLimitOid.Equals(AllLimitsSelectedMarkerOid))
            {
                InvalidData = ContainsInvalidData(trendCurves);
                Curves.AddRange(trendCurves);

                return;
            }

            var trendCurve = trendCurves.FirstOrDefault(c => 
                c.CorrespondingLimitModel.Oid.Equals(limitSelectionViewModel.SelectedItemOid));

            if (trendCurve != null)
            {
                InvalidData = trendCurve.ContainsInvalidData();
                Curves.Add(trendCurve);
                
                return;
            }
        }

        /// <summary>
        /// Stops at the first invalid curve.
        /// </summary>
        private static bool ContainsInvalidData(IEnumerable<TrendCurve> trendCurves)
        {
            foreach (var trendCurve in trendCurves)
            {
                if (trendCurve.ContainsInvalidData())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The client update is skipped when there is nothing valid to draw; the dynamic call is
        /// resolved at runtime against the JavaScript view model.
        /// </summary>
        private void UpdateJavaScriptViewModelIfNeeded()
        {
            if (NoData)
                return;

            if (InvalidData)
                return;

            ((dynamic)JavaScriptViewModel).update();
        }
        
        /// <summary>
        /// Reacts to selection changes coming from the shared context. It only remaps indices
        /// within the current curves and does not refetch data; an unchanged sample is ignored.
        /// </summary>
        private void SelectionChanged(DataContextSelectionChangedEventArgs<Guid> args)
        {
            if (args.SelectedElement == selectedSample)
                return;

            selectedSample = args.SelectedElement;
            SelectCurves(selectedSample);
        }
        
        /// <summary>
        /// Synthetic list entry for "all limits". Both setters throw, so its name and marker oid
        /// stay fixed.
        /// </summary>
        private class AllLimitsSelection : INameableWithOid
        {
            public string Name
            {
                get => LiteralsResx.AllLimits;
                set => throw new InvalidOperationException();
            }

            public Guid Oid
            {
                get => AllLimitsSelectedMarkerOid;
                set => throw new InvalidOperationException();
            }
        }
    }
}
