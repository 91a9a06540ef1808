using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

/// <summary>
/// Dashboard widget showing the numeric trend chart; registered with its data source.
/// </summary>
public interface INumericTrendChartWidget : IColibriDataContextWidget<System.Guid, IHasNumericTrendCurvesAndLimitTemplateAndOidListAndDefaultConditionOidAndJobType>
{
}
