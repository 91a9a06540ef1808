/*
 * Base view model for tone value charts that turns data-source curves into plottable point lists
 * for one evaluation condition. Initialize takes the settings, watches two data-source properties,
 * builds the condition selector and draws the first chart. Later redraws come from the selector or
 * from changes to the data source's chart data, and both paths end in UpdateCharFromDataSource.
 * The settings' EvaluationConditionFilter is the shared state: it picks the condition oid for
 * every reload. Subclasses supply the curve and point filtering, and the tolerance and nominal
 * curves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Domain.Notification;
using Selratia.Domain.Tuples;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Ui.Widgets.Common;
using Selratia.Ui.Widgets.Common.ViewModels;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Widgets.EvaluationConditionSelection.Types;
using Selratia.Ui.Widgets.EvaluationConditionSelection.ViewModels;
using Selratia.Ui.Widgets.ToneValueChart.Models;

namespace Selratia.Ui.Widgets.ToneValueChart.ViewModels
{
    public abstract class AbstractToneValueChartViewModel<TTviChartSettings> : DataContextWidgetViewModel<Guid, IHasToneValueChartOidListAndDefaultConditionOid>, IUiWidgetSettings where TTviChartSettings : ToneValueChartSettingsBase
    {
        protected readonly IColibriLogger Logger;
        private readonly IObjectFactory objectFactory;
        private PropertyChangedHandlerManager propertyChangedHandlerManager;
        private TTviChartSettings chartSettings;
        private bool invalidData;
        private string warningMessage;
        private string errorMessage;
        private int legendWidth;
        private bool legend;
        private double minimalAspectRatio;
        private double maximalAspectRatio;
        private double minimalWidth;
        private int selectedCurve;
        private int selectedSample;
        private int transitionDuration;
        private EvaluationConditionSelectionViewModel conditionSelectionViewModel;
        private List<ToneValueCurve> curves;
        private List<ToneValueCurve> toleranceCurves;
        private List<ToneValueCurve> nominalCurves;

        /// <summary>
        /// Sets the chart's layout defaults: aspect ratio between 1.0 and 2.5, width 300, legend
        /// 120 and transition 250. Both selection indexes start at -1, which lies outside any list
        /// index. The given settings stay in use unless Initialize receives settings of type
        /// TTviChartSettings.
        /// </summary>
        protected AbstractToneValueChartViewModel(IColibriLogger logger, IObjectFactory objectFactory, TTviChartSettings defaultSettings)
        {
            Logger = logger;
            WatchPropertyChanges = true;
            MaximalAspectRatio = 2.5;
            MinimalAspectRatio = 1.0;
            MinimalWidth = 300;
            LegendWidth = 120;
            TransitionDuration = 250;
            SelectedCurve = -1;
            SelectedSample = -1;
            chartSettings = defaultSettings;
            this.objectFactory = objectFactory;
        }

        public TTviChartSettings ChartSettings
        {
            get => chartSettings;
            private set => SetValue(ref chartSettings, value);
        }
        
        public bool InvalidData
        {
            get => invalidData;
            private set => SetValue(ref invalidData, value);
        }

        public string WarningMessage
        {
            get => warningMessage;
            private set => SetValue(ref warningMessage, value);
        }

        public string ErrorMessage
        {
            get => errorMessage;
            private set => SetValue(ref errorMessage, value);
        }

        public string XLabel => LiteralsResx.BreakdownLevel;

        /// <summary>
        /// The label is TVI when there are no settings or ShowDotGain is not false, and TV only
        /// when settings exist and ShowDotGain is false.
        /// </summary>
        public string YLabel => ChartSettings?.ShowDotGain != false ? LiteralsResx.TVI : LiteralsResx.TV;

        public int LegendWidth
        {
            get => legendWidth;
            set => SetValue(ref legendWidth, value);
        }

        public bool Legend
        {
            get => legend;
            set => SetValue(ref legend, value);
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

        public int SelectedCurve
        {
            get => selectedCurve;
            set => SetValue(ref selectedCurve, value);
        }

        public int SelectedSample
        {
            get => selectedSample;
            set => SetValue(ref selectedSample, value);
        }

        public int TransitionDuration
        {
            get => transitionDuration;
            set => SetValue(ref transitionDuration, value);
        }

        /// <summary>
        /// Each instance builds this collection once, when it is constructed.
        /// </summary>
        public readonly ICollection<ToneValueChartLineStyle> AllLineStyles = ToneValueChartLineStyle.AllStyles();

        /// <summary>
        /// Both the warning text and the plotted curves pass through this filter, so a curve it
        /// drops adds neither a warning nor a line.
        /// </summary>
        protected abstract List<ToneValueChartDataCurve> FilterCurves(IReadOnlyCollection<ToneValueChartDataCurve> tviChartDataCurves);

        /// <summary>
        /// Its result sets the point order inside each curve's data array.
        /// </summary>
        protected abstract List<TviChartDataPoint> FilterAndOrder(IReadOnlyCollection<TviChartDataPoint> tviChartDataPoints);

        /// <summary>
        /// Called with the same condition oid that the measured data was loaded for, so the
        /// tolerances match the plotted condition.
        /// </summary>
        protected abstract List<ToneValueCurve> GetTolerances(Guid conditionOid);

        protected abstract List<ToneValueCurve> GetNominalCurves(Guid conditionOid);
        #region ConditionSelectionViewModel

        /// <summary>
        /// Is false while DataSource is null.
        /// </summary>
        public bool DisplayConditionSelectionViewModel => DataSource?.ConditionSelectionEnabled ?? false;

        public EvaluationConditionSelectionViewModel ConditionSelectionViewModel
        {
            get => conditionSelectionViewModel;
            private set => SetValue(ref conditionSelectionViewModel, value);
        }

        /// <summary>
        /// The old selector is released first, so repeated initialization leaves one handler
        /// attached. The geometry type comes from the first condition only if that condition is an
        /// IFactsCondition, and otherwise it is Wildcard. Multiple conditions are switched off.
        /// This method reads ChartSettings and DataSource, so both must be set before it runs.
        /// </summary>
        private void InitializeConditionSelectionViewModel()
        {
            DisposeConditionSelectionViewModel();
            ConditionSelectionViewModel = objectFactory.Create<EvaluationConditionSelectionViewModel>();
            ConditionSelectionViewModel.Initialize(
                ChartSettings.EvaluationConditionFilter,
                DataSource.VisibilitySettings,
                DataSource.IsTemplate,
                (DataSource.ConditionNameAndOidList?.FirstOrDefault() as IFactsCondition)?.GetSpecularGeometryType()
                    ?? SpecularGeometryType.Wildcard,
                DataSource.ConditionNameAndOidList,
                new DefaultConditionOid(DataSource.DefaultConditionOid),
                new IsSupportingMultipleConditions(isSupportingMultipleConditions: false));
            ConditionSelectionViewModel.SelectionHasChanged += OnConditionSelectionChange;
        }

        /// <summary>
        /// Only detaches the handler and drops the reference.
        /// </summary>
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
        /// Takes the first listed condition that fits the settings' filter, and uses the data
        /// source's default oid when none fits.
        /// </summary>
        private Guid ConditionSelectionViewModelSelectedItemOid =>
            GetSelectedConditionOid(GetSelectedCondition(ChartSettings.EvaluationConditionFilter));

        private void OnConditionSelectionChange(object sender, IEvaluationCondition evaluationCondition)
        {
            // The selection is copied into the settings first. Reloads that start from a data
            // change then use the same filter and pick the same condition.
            ChartSettings.EvaluationConditionFilter.TakeOverEvaluations(evaluationCondition);
            var selectedCondition = GetSelectedCondition(evaluationCondition);
            var oid = GetSelectedConditionOid(selectedCondition);
            UpdateCharFromDataSource(oid);
            // Title is raised again so that bindings read it again after the condition changes.
            OnPropertyChanged(nameof(Title));
        }

        private Guid GetSelectedConditionOid(IEvaluationConditionWithConditionOidAndName selectedCondition)
        {
            if (selectedCondition is null)
            {
                return DataSource.DefaultConditionOid;
            }

            return selectedCondition.ConditionOid;
        }

        /// <summary>
        /// A null list counts as empty, so the result is null and the caller falls back to the
        /// default oid.
        /// </summary>
        private IEvaluationConditionWithConditionOidAndName GetSelectedCondition(IEvaluationCondition evaluationCondition)
        {
            return (DataSource.ConditionNameAndOidList ?? new List<IEvaluationConditionWithConditionOidAndName>())
                .FirstOrDefault(i => i.FitsEvaluationFilter(evaluationCondition));
        }
        #endregion
        #region Chart

        public List<ToneValueCurve> Curves
        {
            get => curves;
            private set => SetValue(ref curves, value);
        }

        public List<ToneValueCurve> ToleranceCurves
        {
            get => toleranceCurves;
            private set => SetValue(ref toleranceCurves, value);
        }

        public List<ToneValueCurve> NominalCurves
        {
            get => nominalCurves;
            private set => SetValue(ref nominalCurves, value);
        }

        /// <summary>
        /// When data is missing or empty, only the flags and the message change, and the previous
        /// Curves, ToleranceCurves and NominalCurves stay as they were. Any exception, including
        /// one from a subclass override, replaces the data-source message with the generic error
        /// literal.
        /// </summary>
        private void SetPatchesChart(ToneValueChartData chartResult, Guid conditionOid)
        {
            try
            {
                ErrorMessage = chartResult?.ErrorMessage;
                var tviChartDataCurves = chartResult?.DataCurves;
                if (tviChartDataCurves == null || tviChartDataCurves.Count == 0)
                {
                    InvalidData = true;
                    Logger.DebugFormat("Could not retrieve dot gain from patches chart: '{0}'", ErrorMessage);
                    return;
                }
                InvalidData = false;
                WarningMessage = CreateHtmlWarningMessage(tviChartDataCurves);
                Curves = CreateCurvesFromData(tviChartDataCurves);
                ToleranceCurves = GetTolerances(conditionOid);
                NominalCurves = GetNominalCurves(conditionOid);
            }
            catch (Exception exception)
            {
                InvalidData = true;
                Logger.ErrorFormat("Error in SetPatchesChart: {0}.", exception);
                ErrorMessage = LiteralsResx.ERROR;
            }
        }

        /// <summary>
        /// Joins each non-empty curve error with a trailing separator. Errors "A" and "B" give
        /// "A|B|", and no errors give an empty string.
        /// </summary>
        private string CreateHtmlWarningMessage(IReadOnlyCollection<ToneValueChartDataCurve> tviChartDataCurves)
        {
            var filtered = FilterCurves(tviChartDataCurves);
            var warningMessage = string.Empty;
            foreach (var curve in filtered)
            {
                if (!string.IsNullOrEmpty(curve.ErrorMessage))
                {
                    warningMessage += curve.ErrorMessage + '|';
                }
            }

            return warningMessage;
        }

        /// <summary>
        /// Each point becomes an array of [breakdown, breakdown + dot gain, dot gain]. For example,
        /// breakdown 40 with Tvi 12.5 gives [40, 52.5, 12.5], and Tvi -3 is clamped to give [40,
        /// 40, 0].
        /// </summary>
        private List<ToneValueCurve> CreateCurvesFromData(IReadOnlyCollection<ToneValueChartDataCurve> tviChartDataCurves)
        {
            var filtered = FilterCurves(tviChartDataCurves);
            var toneValueCurves = new List<ToneValueCurve>();
            foreach (var dataCurve in filtered)
            {
                var values = FilterAndOrder(dataCurve.DataPoints);
                var data = new double[values.Count][];
                for (var i = 0; i < data.Length; i++)
                {
                    var breakdownValue = values[i].BreakdownLevelPercent;
                    // Math.Max returns NaN when Tvi is NaN, so the NaN check below still has to
                    // run after the clamp.
                    var dotGain = Math.Max(values[i].Tvi, 0);
                    if (double.IsNaN(dotGain))
                    {
                        Logger.Debug("DotGain data NaN!");
                        dotGain = 0;
                    }
                    if (double.IsNaN(breakdownValue))
                    {
                        Logger.Debug("Breakdown data NaN!");
                        breakdownValue = 0;
                    }
                    data[i] = new[] { breakdownValue, breakdownValue + dotGain, dotGain };
                }
                 var curve = new ToneValueCurve(dataCurve.Name, XLabel, (int)dataCurve.ProcessColorIndexEnum, ToneValueCurve.CurveType.Measurement, dataCurve.HtmlColor, data);
                 toneValueCurves.Add(curve);
            }
             
            return toneValueCurves;
        }
        #endregion
        
        /// <summary>
        /// Stops the data-source watchers first, then detaches from the condition selector.
        /// </summary>
        public override void Dispose()
        {
            DisposePropertyChangedHandlerManager();
            DisposeConditionSelectionViewModel();
        }
        
        private void DisposePropertyChangedHandlerManager()
        {
            propertyChangedHandlerManager?.Dispose();
            propertyChangedHandlerManager = null;
        }

        /// <summary>
        /// Replaces any existing manager. A change to ToneValueChartData triggers a reload with the
        /// condition the current filter selects. DataSource must be non-null here.
        /// </summary>
        private void InitializePropertyChangedHandlerManager()
        {
            DisposePropertyChangedHandlerManager();
            propertyChangedHandlerManager = new PropertyChangedHandlerManager();
            propertyChangedHandlerManager.AddPropertyChangedHandler(DataSource, nameof(DataSource.ConditionSelectionEnabled), ConditionSelectionEnabledChanged);
            propertyChangedHandlerManager.AddPropertyChangedHandler(DataSource, nameof(DataSource.ToneValueChartData), UpdateCharFromDataSourceAction);
        }

        private void ConditionSelectionEnabledChanged()
        {
            OnPropertyChanged(nameof(DisplayConditionSelectionViewModel));
        }

        /// <summary>
        /// Returns the live settings object, which condition changes mutate, so the saved filter
        /// follows the user's selection.
        /// </summary>
        public override IWidgetSettingsModel GetSettings()
        {
            return ChartSettings;
        }

        /// <summary>
        /// Settings of another type are ignored and the defaults from the constructor stay in use.
        /// The watchers and the condition selection are set up before the first chart is drawn.
        /// </summary>
        public override void Initialize(IWidgetSettingsModel widgetSettings)
        {
            if (widgetSettings is TTviChartSettings tviChartSettings)
            {
                ChartSettings = tviChartSettings;
            }

            InitializePropertyChangedHandlerManager();
            // This step must come after the settings assignment, because the selector is
            // initialized from ChartSettings.EvaluationConditionFilter.
            InitializeConditionSelectionViewModel();
            UpdateCharFromDataSourceAction();
        }
        
        protected void UpdateCharFromDataSourceAction()
        {
            UpdateCharFromDataSource(ConditionSelectionViewModelSelectedItemOid);
        }

        /// <summary>
        /// Both messages are cleared first so that text from an earlier load does not stay with the
        /// new result.
        /// </summary>
        private void UpdateCharFromDataSource(Guid conditionOid)
        {
            ErrorMessage = string.Empty;
            WarningMessage = string.Empty;
            var chartResult = DataSource.ToneValueChartData(conditionOid);
            SetPatchesChart(chartResult, conditionOid);
        }
    }
}
