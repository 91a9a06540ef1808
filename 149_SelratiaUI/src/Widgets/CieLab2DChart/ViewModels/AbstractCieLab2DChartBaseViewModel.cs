using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Framework.DependencyInjection;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.Widgets.CieLab2DChart.ViewModels
{
    /// <summary>
    /// Chart view model that adds the a*b* center, lightness limits, tolerance hulls and the
    /// persisted 2D settings on top of the shared CIELAB chart base.
    /// </summary>
    public  abstract class AbstractCieLab2DChartBaseViewModel<T> : AbstractCieLabChartViewModel<T> where T : IHasConditionNameAndOidListAndDefaultConditionOid, IHasSelectedJobSequenceChangedEvent, IHasLimitSelectionEnabledParameter, IHasIsTemplate, IHasJobVisibilitySettings, INotifyPropertyChanged
    {
        #region Properties for Riaxious


        /// <summary>
        /// Holds a* and b* only, taken from indexes 1 and 2 of the standard coordinate array for
        /// the selected illuminant.
        /// </summary>
        private double[] circleCenter;

        /// <summary>
        /// a* and b* coordinates of the center for the currently selected illuminant
        /// </summary>
        public double[] CircleCenter
        {
            get => circleCenter;
            protected set => SetValue(ref circleCenter, value);
        }

        private List<double[]> limitL;

        /// <summary>
        /// For each illuminant,
        /// an array with three values for dark, middle, and light of legacy limit
        /// </summary>
        public List<double[]> LimitL
        {
            get => limitL;
            protected set => SetValue(ref limitL, value);
        }

        private List<double[][]> limitHulls;

        /// <summary>
        /// For each illuminant, the limit data determines a., b. and dE for the diagram.
        /// The name is LimitHulls because technically we are calculating convex hulls
        /// We have for each illuminant these hull arrays dark, middle, in that order.
        /// Each array is a sequence of two arrays,
        /// one for the a* and one for the b* values in the order such
        /// that the corners of a polyline describe the convex hull
        /// </summary>
        public List<double[][]> LimitHulls
        {
            get => limitHulls;
            protected set => SetValue(ref limitHulls, value);
        }

        private string illuminant;

        /// <summary>
        /// Currently selected illuminant
        /// </summary>
        [RamphastosWatchOnClient]
        public string Illuminant
        {
            get => illuminant;
            set => SetValue(ref illuminant, value);
        }

        private CieLab2DChartSettings cieLab2DSettings;

        [RamphastosWatchOnClient]
        public CieLab2DChartSettings CieLab2DSettings
        {
            get => cieLab2DSettings;
            private set
            {
                // DeltaTypeEnum reads through these settings, so replacing them must also raise
                // its change notification.
                SetValue(ref cieLab2DSettings, value);
                OnPropertyChanged(nameof(DeltaTypeEnum));
            }
        }

        /// <summary>
        /// Condition filter state lives inside the settings object, so it is saved with the widget
        /// and survives reinitialization.
        /// </summary>
        protected override EvaluationConditionFilterSettings ConditionFilter
        {
            get => CieLab2DSettings.EvaluationConditionFilter;
            set => CieLab2DSettings.EvaluationConditionFilter = value;
        }

        #endregion

        protected abstract string TitleBase();

        protected AbstractCieLab2DChartBaseViewModel(IObjectFactory objectFactory) : base(objectFactory)
        {
            StandardCoordinates = new Dictionary<string, double[]>();
            // Default settings keep DeltaTypeEnum and ConditionFilter usable before Initialize
            // supplies persisted ones.
            cieLab2DSettings = new CieLab2DChartSettings();
        }

        public override void Initialize(IWidgetSettingsModel widgetSettings)
        {
            // Settings of any other type are ignored and the defaults stay in place.
            if (widgetSettings is CieLab2DChartSettings settings)
            {
                CieLab2DSettings = settings;
            }

            // Settings must be in place before the base runs, because base Initialize builds the
            // condition selection and draws the chart from ConditionFilter.
            base.Initialize(widgetSettings);
        }

        public override IWidgetSettingsModel GetSettings()
        {
            return CieLab2DSettings;
        }

        /// <summary>
        /// With no condition selection yet, the null-conditional yields null and the title is just
        /// the base text.
        /// </summary>
        public override string Title => TitleBase() + ConditionSelectionViewModel?.GetConditionPostFix(DataSource.ConditionNameAndOidList, false, DataSource.DefaultConditionOid);

        [RamphastosWatchOnClient]
        public Produce.Cq.Entities.Constants.CieLabChartDeltaTypeEnum DeltaTypeEnum
        {
            get => CieLab2DSettings.DeltaType;
            set
            {
                CieLab2DSettings.DeltaType = value;
                // A new delta type redraws for the first selected condition, or Guid.Empty when
                // none is selected or the list is null.
                UpdateChartFromDataSource(DataSource.GetSelectedConditions(ConditionFilter)?.FirstOrDefault()
                                              ?.ConditionOid ?? System.Guid.Empty);
            }
        }
    }
}
