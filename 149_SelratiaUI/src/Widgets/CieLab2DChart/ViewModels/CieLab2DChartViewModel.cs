/*
 * Provides the CIE Lab 2D chart for a general data source. For a given condition it limits the
 * offered delta types and corrects the saved delta type if it is no longer allowed. It then
 * reloads standard coordinates, illuminant, circle center, limit templates, samples, ab limit
 * hulls and L limits from the data source.
 */
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DataContext.WidgetDataSource;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Constants;
using System;
using System.Linq;

namespace Selratia.Ui.Widgets.CieLab2DChart.ViewModels
{
    public class CieLab2DChartViewModel : AbstractCieLab2DChartBaseViewModel<IHasColorCoordinateData2DLimitTemplateConditionNameAndOidListAndDefaultConditionOid>, ICieLab2DChartWidget
    {
        public CieLab2DChartViewModel(IObjectFactory objectFactory) : base(objectFactory)
        {
        }

        protected override string TitleBase()
        {
            return LiteralsResx.CieLab2d;
        }

        protected override void UpdateChartFromDataSource(Guid conditionOid)
        {
            AllCieLabChartDeltaTypes = new ImprovedObservableCollection<CieLabChartDeltaType>(DataSource.RestrictCieLabChartDeltaTypes(CieLabChartDeltaType.AllCieLabChartDeltaTypes(), conditionOid));
            // If the saved type is not allowed for this condition, it is reset to the first
            // allowed type, or to the enum default when none is allowed. This step runs before the
            // data source calls below because they read CieLab2DSettings.ChartDeltaType.
            if (!AllCieLabChartDeltaTypes.Contains(CieLabChartDeltaType.FromEnumOrDefault(CieLab2DSettings.DeltaType)))
            {
                CieLab2DSettings.DeltaType = AllCieLabChartDeltaTypes.FirstOrDefault()?.TypeEnum ?? default;
            }

            StandardCoordinates = DataSource.StandardCoordinates(CieLab2DSettings.ChartDeltaType, conditionOid);
            Illuminant = DataSource.FirstIlluminant(CieLab2DSettings.ChartDeltaType, conditionOid);
            // With no standard coordinates, CircleCenter keeps its previous value.
            if (StandardCoordinates.Count > 0)
            {
                var selectedCoordinate = StandardCoordinates.FirstOrDefault(i => i.Key == Illuminant);
                // The center is formed by negating elements 1 and 2 of the coordinate keyed by the
                // illuminant. For example, a value of [50, 2, -3] gives a center of [-2, 3].
                CircleCenter = new double[] { -selectedCoordinate.Value[1], -selectedCoordinate.Value[2] };
            }

            TemplateValues = new ImprovedObservableCollection<LimitValueTemplate>(DataSource.LimitValueTemplates);
            Samples = DataSource.ColorCoordinates(CieLab2DSettings.ChartDeltaType, conditionOid);
            LimitHulls = DataSource.LimitHullsAb(CieLab2DSettings.ChartDeltaType, conditionOid);
            LimitL = DataSource.LimitL(CieLab2DSettings.ChartDeltaType, conditionOid);
        }
    }
}
