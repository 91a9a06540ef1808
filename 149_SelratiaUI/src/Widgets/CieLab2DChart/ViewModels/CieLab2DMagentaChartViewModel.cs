/*
 * Provides the magenta process-colour CIE Lab 2D chart. The shared base class does the work, and
 * this type only supplies the localized magenta title and ProcessColorIndex.Magenta through its
 * two overrides. It renders with CieLab2DChartBaseView, like the other chart variants.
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
    public class CieLab2DMagentaChartViewModel : AbstractProcessColorCieLab2DChartViewModel, ICieLab2DMagentaChartWidget
    {
        public CieLab2DMagentaChartViewModel(IObjectFactory objectFactory) : base(objectFactory)
        {
        }

        protected override string TitleBase()
        {
            return LiteralsResx.CieLab2dMagenta;
        }

        protected override ProcessColorIndex GetProcessColorIndex()
        {
            return ProcessColorIndex.Magenta;
        }
    }
}
