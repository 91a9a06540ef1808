using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

/// <summary>
/// Dashboard widget showing the tone spread chart; registered in WidgetType with its data source.
/// </summary>
public interface IToneSpreadWidget : IColibriDataContextWidget<System.Guid, IHasToneValueChartOidListAndDefaultConditionOid>
{
}
