using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

/// <summary>
/// Dashboard widget showing the colorimetry of a job measurement; registered in WidgetType with its data source.
/// </summary>
public interface IColorimetryWidget : IColibriDataContextWidget<System.Guid, IHasColorimetryData>
{
}
