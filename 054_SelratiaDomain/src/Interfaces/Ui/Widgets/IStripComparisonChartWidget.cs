using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

/// <summary>
/// Dashboard widget showing the strip comparison chart of the selected sequence; registered in WidgetType with its data source.
/// </summary>
public interface IStripComparisonChartWidget : IColibriDataContextWidget<System.Guid, IHasStripComparisonChartAndOidListAndDefaultConditionOid>
{
}
