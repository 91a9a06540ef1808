/*
 * Fills the 2D CIE L*a*b* chart for one process color, which each concrete subclass picks through
 * GetProcessColorIndex. Every redraw first limits the delta types to those the data source allows
 * for that color and condition, and fixes the stored delta type if it is no longer allowed. Then
 * the coordinates, illuminant, samples, limit hulls and L limits are loaded for that delta type.
 * Redraws start from base class events and from an extra selected sequence handler added here,
 * which Dispose removes before the base cleanup.
 */
using System;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DataContext.WidgetDataSource;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Constants;
using Selratia.Ui.Widgets.EvaluationConditionSelection.ViewModels;
using ObriLin.Core.Serialization;
using Selratia.Domain.Events;

namespace Selratia.Ui.Widgets.CieLab2DChart.ViewModels
{
    public abstract class AbstractProcessColorCieLab2DChartViewModel : AbstractCieLab2DChartBaseViewModel<IHasColorCoordinateData2DLimitTemplateConditionNameAndOidListAndDefaultConditionOidForAProcessColorIndex>
    {
        #region branch specific procedures

        protected abstract ProcessColorIndex GetProcessColorIndex();

        #endregion


        protected AbstractProcessColorCieLab2DChartViewModel(IObjectFactory objectFactory) : base(objectFactory)
        {
        }

        public override void Initialize(IWidgetSettingsModel widgetSettings)
        {
            // The base Initialize subscribes its own handlers and draws the first time; this
            // subscription is added after that.
            base.Initialize(widgetSettings);

            DataSource.SelectedSequenceChanged += DataSourceOnSelectedSequenceChange;
        }

        protected override void UpdateChartFromDataSource(Guid conditionOid)
        {
            var processColorIndex = GetProcessColorIndex();
            AllCieLabChartDeltaTypes = new ImprovedObservableCollection<CieLabChartDeltaType>(DataSource.RestrictCieLabChartDeltaTypes(processColorIndex, CieLabChartDeltaType.AllCieLabChartDeltaTypes(), conditionOid));
            // If the stored delta type is not among the allowed ones, it falls back to the first
            // allowed type, or to the enum's default value when none are allowed.
            if (!AllCieLabChartDeltaTypes.Contains(CieLabChartDeltaType.FromEnumOrDefault(CieLab2DSettings.DeltaType)))
            {
                CieLab2DSettings.DeltaType = AllCieLabChartDeltaTypes.FirstOrDefault()?.TypeEnum ?? default;
            }

            // Every data source query below uses the delta type that was just checked, so all
            // chart parts agree on one dE type.
            StandardCoordinates = DataSource.StandardCoordinates(processColorIndex, CieLab2DSettings.ChartDeltaType, conditionOid);
            Illuminant = DataSource.FirstIlluminant(processColorIndex, CieLab2DSettings.ChartDeltaType, conditionOid);

            // When there are no standard coordinates, CircleCenter keeps the value it had from the
            // previous update.
            if (StandardCoordinates != null && StandardCoordinates.Any())
            {
                var illuminant = StandardCoordinates.FirstOrDefault(i => i.Key == Illuminant);

                // Entries 1 and 2 of the illuminant's coordinate array are used as the a* and b*
                // center; entry 0 is not used here.
                CircleCenter = new[] { illuminant.Value[1], illuminant.Value[2] };
            }

            // The templates are copied into a new collection, which replaces the property value
            // and so raises a change through SetValue.
            TemplateValues = new ImprovedObservableCollection<LimitValueTemplate>(
                DataSource.LimitValueTemplates);

            Samples = DataSource.ColorCoordinates(processColorIndex, CieLab2DSettings.ChartDeltaType, conditionOid);

            LimitHulls = DataSource.LimitHullsAb(processColorIndex, CieLab2DSettings.ChartDeltaType, conditionOid);
            LimitL = DataSource.LimitL(processColorIndex, CieLab2DSettings.ChartDeltaType, conditionOid);
        }

        public override void Dispose()
        {
            if (DataSource != null)
            {
                DataSource.SelectedSequenceChanged -= DataSourceOnSelectedSequenceChange;
            }

            // Base cleanup runs last, after this class's own subscription has been removed.
            base.Dispose();
        }

        private void DataSourceOnSelectedSequenceChange(SelectedJobSequenceChangedEventArgs a)
        {
            UpdateChartFromDataSource(ConditionSelectionViewModelSelectedItemOid);
        }
    }
}
