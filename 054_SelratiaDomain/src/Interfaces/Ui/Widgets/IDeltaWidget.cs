using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

/// <summary>
/// Dashboard widget showing the colour differences of a job measurement; registered in WidgetType with its data source.
/// </summary>
public interface IDeltaWidget : IColibriDataContextWidget<System.Guid, IHasColorimetryData>
{
}
