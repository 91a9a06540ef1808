using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

/// <summary>
/// Dashboard widget showing the CIELab 2D chart of the cyan process colour; registered in WidgetType with its data source.
/// </summary>
public interface ICieLab2DCyanChartWidget : IColibriDataContextWidget<System.Guid, IHasColorCoordinateData2DLimitTemplateConditionNameAndOidListAndDefaultConditionOidForAProcessColorIndex>
{
}
