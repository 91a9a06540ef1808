using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

/// <summary>
/// Dashboard widget showing the tone value increase chart; registered in WidgetType with its data source.
/// </summary>
public interface IToneValueWidget : IColibriDataContextWidget<System.Guid, IHasToneValueChartOidListAndDefaultConditionOid>
{
}
