/*
 * Provides the state shared by the 3D CIE Lab chart view models: limit hulls, an error message,
 * the illuminant and one CieLab3DChartSettings object. The selected delta type, the condition
 * filter and the camera mode are all stored in that settings object. GetSettings hands the same
 * object back for saving. Changing the delta type re-runs the subclass's
 * UpdateChartFromDataSource. The title is built from the subclass's TitleBase plus a condition
 * suffix.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Framework.DependencyInjection;
using Selratia.Produce.Cq.Entities.Constants;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;


namespace Selratia.Ui.Widgets.CieLab3DChart.ViewModels
{
    public abstract class AbstractCieLab3DChartBaseViewModel<T> : CieLab2DChart.ViewModels.AbstractCieLabChartViewModel<T>
        where T : IHasSelectedJobSequenceChangedEvent, IHasLimitTemplate, IHasLimitSelectionEnabledParameter,
        INotifyPropertyChanged, IHasConditionNameAndOidListAndDefaultConditionOid, IHasIsTemplate, IHasJobVisibilitySettings
    {
        protected readonly IColibriLoggerSingleton Logger;
        private List<double[]> limitHulls;
        private string errorMessage;
        private string illuminant;
        private CieLab3DChartSettings cieLab3DSettings;
        private RamphastosVoidCommand changeCameraCommand;

        /// <summary>
        /// A default settings object is created here, so CieLab3DSettings, DeltaTypeEnum and
        /// ConditionFilter can be read before Initialize supplies saved settings.
        /// </summary>
        protected AbstractCieLab3DChartBaseViewModel(IColibriLoggerSingleton colibriLogger, IObjectFactory objectFactory) : base(objectFactory)
        {
            Logger = colibriLogger;
            MaximalAspectRatio = 2;
            cieLab3DSettings = new CieLab3DChartSettings();
        }

        public List<double[]> LimitHulls
        {
            get => limitHulls;
            protected set => SetValue(ref limitHulls, value);
        }

        public string ErrorMessage
        {
            get => errorMessage;
            protected set => SetValue(ref errorMessage, value);
        }

        [RamphastosWatchOnClient]
        public CieLabChartDeltaTypeEnum DeltaTypeEnum
        {
            get => CieLab3DSettings.DeltaType;
            // The new value is written into the settings and the chart is rebuilt for the first
            // selected condition; when no condition is selected, Guid.Empty is passed instead.
            // This setter raises no change notification itself.
            set
            {
                CieLab3DSettings.DeltaType = value;
                UpdateChartFromDataSource(DataSource.GetSelectedConditions(ConditionFilter).FirstOrDefault()?.ConditionOid ?? Guid.Empty);
            }
        }
        [RamphastosWatchOnClient]
        public string Illuminant
        {
            get => illuminant;
            protected set => SetValue(ref illuminant, value);
        }

        [RamphastosWatchOnClient]
        public CieLab3DChartSettings CieLab3DSettings
        {
            get => cieLab3DSettings;
            // DeltaTypeEnum reads through this object, so swapping the settings instance must also
            // notify DeltaTypeEnum.
            private set
            {
                SetValue(ref cieLab3DSettings, value);
                OnPropertyChanged(nameof(DeltaTypeEnum));
            }
        }

        /// <summary>
        /// The condition filter lives inside the settings object, so it is saved and restored along
        /// with the delta type and camera.
        /// </summary>
        protected override EvaluationConditionFilterSettings ConditionFilter
        {
            get => CieLab3DSettings.EvaluationConditionFilter;
            set => CieLab3DSettings.EvaluationConditionFilter = value;
        }

        /// <summary>
        /// The command is created on first access and cached in changeCameraCommand. The toggle
        /// maps "perspective" to "orthographic", and any other value, including null, to
        /// "perspective".
        /// </summary>
        public RamphastosVoidCommand ChangeCameraCommand => changeCameraCommand ??
                                                       CreateCommand(ref changeCameraCommand,
                                                           () =>
                                                           {
                                                               CieLab3DSettings.Camera = CieLab3DSettings.Camera == "perspective"
                                                                   ? "orthographic"
                                                                   : "perspective";
                                                           });

        /// <summary>
        /// Settings of any other type are ignored and the defaults remain. The swap happens before
        /// base.Initialize, so base code that reads ConditionFilter sees the supplied filter.
        /// </summary>
        public override void Initialize(IWidgetSettingsModel widgetSettings)
        {
            if (widgetSettings is CieLab3DChartSettings cieLab3DSettingsModel)
                CieLab3DSettings = cieLab3DSettingsModel;

            base.Initialize(widgetSettings);
        }

        /// <summary>
        /// The live instance is returned, not a copy, so it reflects every change made through this
        /// view model.
        /// </summary>
        public override IWidgetSettingsModel GetSettings()
        {
            return CieLab3DSettings;
        }

        #region BaseWidget
        /// <summary>
        /// When ConditionSelectionViewModel is null, the suffix is null and string concatenation
        /// yields TitleBase() alone.
        /// </summary>
        public override string Title => TitleBase() + ConditionSelectionViewModel?.GetConditionPostFix(DataSource.ConditionNameAndOidList,false,DataSource.DefaultConditionOid);

        #endregion

        protected abstract string TitleBase();
        
       
    }
}
