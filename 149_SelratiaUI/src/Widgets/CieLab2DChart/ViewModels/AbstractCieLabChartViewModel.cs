/*
 * Abstract base for CIE L*a*b* chart widget view models: it holds the display settings and sample
 * data sent to the client, and rebuilds the chart whenever the data source, the selected condition
 * or the selected sequence changes. Initialize wires the data source, the shared selection context
 * and a condition selection view model, then draws once through the abstract
 * UpdateChartFromDataSource. Derived classes provide that method and the ConditionFilter it reads.
 * Dispose removes every handler that Initialize attached. Selected is kept in sync with
 * Context.SelectedItem in both directions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Selratia.Domain.DataContext;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DataContext.WidgetDataSource;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;
using Selratia.Domain.DomainMethods.ColorQualityAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Domain.Notification;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Constants;
using Selratia.Ui.Widgets.Common;
using Selratia.Ui.Widgets.Common.ViewModels;
using Selratia.Ui.Widgets.EvaluationConditionSelection.Types;
using Selratia.Ui.Widgets.EvaluationConditionSelection.ViewModels;
using ObriLin.Core.Serialization;


namespace Selratia.Ui.Widgets.CieLab2DChart.ViewModels
{
    public abstract class AbstractCieLabChartViewModel<T> : DataContextWidgetViewModel<Guid, T>, IUiWidgetSettings
        where T : IHasConditionNameAndOidListAndDefaultConditionOid, IHasSelectedJobSequenceChangedEvent, INotifyPropertyChanged, IHasLimitSelectionEnabledParameter, IHasIsTemplate, IHasJobVisibilitySettings
    {
        #region private attributes and methods

        private readonly IObjectFactory objectFactory;
        /// <summary>
        /// Watches DataSource.ConditionSelectionEnabled while the widget is initialized, so that
        /// the change is passed on as DisplayConditionSelectionViewModel; it is rebuilt in
        /// Initialize and released in Dispose.
        /// </summary>
        private PropertyChangedHandlerManager propertyChangedHandlerManager;


        #region Properties for Riaxious

        private Dictionary<string, double[]> standardCoordinates;

        /// <summary>
        /// The standard coordinates for each illuminant that has valid values
        /// </summary>
        [RamphastosWatchOnClient]
        public Dictionary<string, double[]> StandardCoordinates
        {
            get => standardCoordinates;
            protected set => SetValue(ref standardCoordinates, value);
        }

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

        private int transitionDuration;

        /// <summary>
        /// Time span for transitions in milliseconds
        /// </summary>
        [RamphastosWatchOnClient]
        public int TransitionDuration
        {
            get => transitionDuration;
            set => SetValue(ref transitionDuration, value);
        }

        private Guid selected;

        /// <summary>
        /// Currently selected sample
        /// </summary>
        [RamphastosWatchOnClient]
        public Guid Selected
        {
            get => selected;
            set
            {
                // UpdateSelection runs only when SetValue reports a real change, so a value that
                // came from the context and is written back does not cause another round trip.
                if (SetValue(ref selected, value))
                {
                    UpdateSelection();
                }
            }
        }

        private int legendWidth;

        [RamphastosWatchOnClient]
        public int LegendWidth
        {
            get => legendWidth;
            set => SetValue(ref legendWidth, value);
        }

        private bool legend;

        /// <summary>
        /// Whether to show a legend
        /// </summary>
        [RamphastosWatchOnClient]
        public bool Legend
        {
            get => legend;
            set => SetValue(ref legend, value);
        }

        private ImprovedObservableCollection<IChartSample> samples;

        /// <summary>
        /// The per drop sample coordinates that we display
        /// </summary>
        public ImprovedObservableCollection<IChartSample> Samples
        {
            get => samples;
            protected set => SetValue(ref samples, value);
        }


        private ImprovedObservableCollection<LimitValueTemplate> templateValues;

        /// <summary>
        /// The limit control points for each illuminant which we obtain from the recipe
        /// </summary>
        public ImprovedObservableCollection<LimitValueTemplate> TemplateValues
        {
            get => templateValues;
            protected set => SetValue(ref templateValues, value);
        }

        private ImprovedObservableCollection<CieLabChartDeltaType> cieLabChartDeltaTypes;

        /// <summary>
        /// Select the relevant dE types from those available to us
        /// </summary>
        public ImprovedObservableCollection<CieLabChartDeltaType> AllCieLabChartDeltaTypes
        {
            get => cieLabChartDeltaTypes;
            protected set => SetValue(ref cieLabChartDeltaTypes, value);
        }

        public bool DisplayConditionSelectionViewModel => DataSource?.ConditionSelectionEnabled == true;

        private EvaluationConditionSelectionViewModel conditionSelectionViewModel;
        public EvaluationConditionSelectionViewModel ConditionSelectionViewModel
        {
            get => conditionSelectionViewModel;
            private set => SetValue(ref conditionSelectionViewModel, value);
        }

        #endregion

        /// <summary>
        /// Any earlier instance is detached first, so calling this more than once leaves only one
        /// SelectionHasChanged subscription.
        /// </summary>
        private void InitializeConditionSelectionViewModel()
        {
            DisposeConditionSelectionViewModel();

            ConditionSelectionViewModel = objectFactory.Create<EvaluationConditionSelectionViewModel>();
            // ConditionFilter must already hold usable settings here; in the 2D chart base it
            // reads CieLab2DSettings, which that class's Initialize assigns before it calls this
            // class's Initialize.
            ConditionSelectionViewModel.Initialize(ConditionFilter,
                DataSource.VisibilitySettings,
                DataSource.IsTemplate, 
                DataSource.ConditionNameAndOidList?.FirstOrDefault() is IFactsCondition composition
                    ? composition.GetSpecularGeometryType() ?? Spectrometer.Abstractions.Constants.SpecularGeometryType.Wildcard
                    : Spectrometer.Abstractions.Constants.SpecularGeometryType.Wildcard,
                DataSource.ConditionNameAndOidList,
                new DefaultConditionOid(DataSource.DefaultConditionOid), new IsSupportingMultipleConditions(false));

            ConditionSelectionViewModel.SelectionHasChanged += OnConditionSelectionChange;
        }

        private void DisposeConditionSelectionViewModel()
        {
            if (ConditionSelectionViewModel == null)
                return;

            ConditionSelectionViewModel.SelectionHasChanged -= OnConditionSelectionChange;

            ConditionSelectionViewModel = null;
        }

        /// <summary>
        /// Computed again on every read from the current ConditionFilter, so the sequence and
        /// prediction handlers always redraw for the condition that is selected right now.
        /// </summary>
        protected Guid ConditionSelectionViewModelSelectedItemOid =>
            GetSelectedConditionOid(DataSource.GetSelectedConditions(ConditionFilter));

        /// <summary>
        /// Updates the chart based on the selected condition
        /// </summary>
        private void OnConditionSelectionChange(object sender, IEvaluationCondition evaluationCondition)
        {
            // The new evaluation is copied into the stored filter first, so later redraws started
            // by other events keep using this choice.
            ConditionFilter.TakeOverEvaluations(evaluationCondition);
            var selectedConditions = DataSource.GetSelectedConditions(evaluationCondition);
            var selectedConditionOid = GetSelectedConditionOid(selectedConditions);
            UpdateChartFromDataSource(selectedConditionOid);
            // Title has a condition postfix added to it, so it has to be raised again after the
            // condition changes.
            OnPropertyChanged(nameof(Title));
        }

        private Guid GetSelectedConditionOid(IEnumerable<IEvaluationConditionWithConditionOidAndName> selectedConditions)
        {
            // When selectedConditions is null, or GetDefault gives null, the data source's default
            // condition Oid is used, so a Guid is always returned.
            return selectedConditions?.GetDefault(DataSource.DefaultConditionOid)?.ConditionOid ??
                   DataSource.DefaultConditionOid;
        }

        #endregion

        protected AbstractCieLabChartViewModel(IObjectFactory objectFactory)
        {
            this.objectFactory = objectFactory;
            AllCieLabChartDeltaTypes = new ImprovedObservableCollection<CieLabChartDeltaType>();
            // The default values below are assigned while WatchPropertyChanges is true, and it is
            // set back to false once they are in place.
            WatchPropertyChanges = true;
            MaximalAspectRatio = 2.5;
            MinimalAspectRatio = 1;
            MinimalWidth = 300;
            LegendWidth = 75;
            TransitionDuration = 250;
            Samples = new ImprovedObservableCollection<IChartSample>();
            WatchPropertyChanges = false;
        }

        /// <summary>
        /// Each handler is detached only if its owner exists, so Dispose can run even when
        /// Initialize never ran.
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
                if (DataSource is IHasRecipePredictionChangedEvent givesRecipePrediction)
                {
                    givesRecipePrediction.RecipePredictionChanged -= DataSourceOnRecipePredictionChanged;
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
        /// DataSource and Context are used without null checks, so both must be set before this is
        /// called.
        /// </summary>
        public override void Initialize(IWidgetSettingsModel widgetSettings)
        {
            DataSource.SelectedSequenceChanged += DataSourceOnSequenceChanged;

            // We want our per-drop recipe predictions to stay up to date to all predictions,
            // if the data source supports recipe predictions
            if (DataSource is IHasRecipePredictionChangedEvent givesRecipePrediction)
            {
                givesRecipePrediction.RecipePredictionChanged += DataSourceOnRecipePredictionChanged;
            }

            Context.SelectionChanged += SelectionChanged;
            // The field is written directly instead of through Selected, so the value just read
            // from the context is not pushed back to it.
            selected = Context.SelectedItem;
            
            InitializePropertyChangedHandlerManager();
            InitializeConditionSelectionViewModel();
            // Draws the chart for the first time once all subscriptions and the condition selector
            // are in place.
            UpdateChartFromDataSource(ConditionSelectionViewModelSelectedItemOid);


        }

        private void InitializePropertyChangedHandlerManager()
        {
            DisposePropertyChangedHandlerManager();
            
            propertyChangedHandlerManager = new PropertyChangedHandlerManager();
            
            propertyChangedHandlerManager.AddPropertyChangedHandler(DataSource,
                nameof(DataSource.ConditionSelectionEnabled), ConditionSelectionEnabledChanged);
        }

        private void ConditionSelectionEnabledChanged()
        {
            OnPropertyChanged(nameof(DisplayConditionSelectionViewModel));
        }

        private void DataSourceOnSequenceChanged(SelectedJobSequenceChangedEventArgs sequenceChangedEventArgs)
        {
            UpdateChartFromDataSource(ConditionSelectionViewModelSelectedItemOid);
        }

        private void DataSourceOnRecipePredictionChanged(RecipePredictionChangedEventArgs recipePredictionChangedEventArgs)
        {
            UpdateChartFromDataSource(ConditionSelectionViewModelSelectedItemOid);
        }

        protected abstract void UpdateChartFromDataSource(Guid conditionOid);

        protected abstract EvaluationConditionFilterSettings ConditionFilter { get; set; }

        public string LimitSelectionLabel => LiteralsResx.Limits;

        /// <summary>
        /// The limit selector is shown only when the data source allows it and there are at least
        /// two delta types to pick from; with one type there is nothing to choose.
        /// </summary>
        public bool DisplayLimitSelectionViewModel =>
            DataSource?.LimitSelectionEnabled == true && AllCieLabChartDeltaTypes.Count > 1;

        /// <summary>
        /// Selection changes coming from the context go through the Selected setter, so the client
        /// sees them, while UpdateSelection's equality check stops them from being written back.
        /// </summary>
        private void SelectionChanged(DataContextSelectionChangedEventArgs<Guid> args)
        {
            Selected = args.SelectedElement;
        }

        private void UpdateSelection()
        {
            // The check keeps the context from being assigned and raising SelectionChanged again
            // for a value it already holds.
            if (Context.SelectedItem != Selected)
            {
                Context.SelectedItem = Selected;
            }
        }



    }
}
