using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

/// <summary>
/// Dashboard widget showing the CIELab 3D chart of the yellow process colour; registered in WidgetType with its data source.
/// </summary>
public interface ICieLab3DYellowChartWidget : IColibriDataContextWidget<System.Guid, IHasColorCoordinateData3DLimitTemplateConditionNameAndOidListAndDefaultConditionOidForAProcessColorIndex>
{
}
