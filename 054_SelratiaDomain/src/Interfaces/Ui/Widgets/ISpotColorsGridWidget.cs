using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

/// <summary>
/// Dashboard widget showing the grid of the spot colour patches; registered in WidgetType with its data source.
/// </summary>
public interface ISpotColorsGridWidget : IColibriDataContextWidget<System.Guid, IHasSamplesAndTargetContexts>
{
}
