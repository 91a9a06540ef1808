/*
 * Provides the yellow process-colour CIE Lab 2D chart. The shared base class does the work, and
 * this type only supplies the localized yellow title and ProcessColorIndex.Yellow through its two
 * overrides. It renders with CieLab2DChartBaseView, like the other chart variants.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Widgets.CieLab2DChart.ViewModels
{
    public class CieLab2DYellowChartViewModel : AbstractProcessColorCieLab2DChartViewModel, ICieLab2DYellowChartWidget
    {
        public CieLab2DYellowChartViewModel(IObjectFactory objectFactory) : base(objectFactory)
        {
        }

        protected override string TitleBase()
        {
            return LiteralsResx.CieLab2dYellow;
        }

        protected override ProcessColorIndex GetProcessColorIndex()
        {
            return ProcessColorIndex.Yellow;
        }
    }
}
