using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

/// <summary>
/// Dashboard widget showing the CIELab 2D chart; registered in WidgetType with its data source.
/// </summary>
public interface ICieLab2DChartWidget : IColibriDataContextWidget<System.Guid, IHasColorCoordinateData2DLimitTemplateConditionNameAndOidListAndDefaultConditionOid>
{
}
