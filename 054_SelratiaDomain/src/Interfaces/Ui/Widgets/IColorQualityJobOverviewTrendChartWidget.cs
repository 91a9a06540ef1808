using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

/// <summary>
/// Dashboard widget showing the trend chart of the job overview; registered in WidgetType with its data source.
/// </summary>
public interface IColorQualityJobOverviewTrendChartWidget : IColibriDataContextWidget<System.Guid, IHasAbstractTrendCurvesAndLimitTemplateAndOidListAndDefaultConditionOid>
{
}
