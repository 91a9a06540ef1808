using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

/// <summary>
/// Dashboard widget showing the spot colour tone value chart; registered in WidgetType with its data source.
/// </summary>
public interface ISpotColorToneValueWidget : IColibriDataContextWidget<System.Guid, IHasSpotColorToneValueChartOidListAndDefaultConditionOid>
{
}
