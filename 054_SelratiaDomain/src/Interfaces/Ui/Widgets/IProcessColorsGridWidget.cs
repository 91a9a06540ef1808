using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

/// <summary>
/// Dashboard widget showing the grid of the process colour patches; registered in WidgetType with its data source.
/// </summary>
public interface IProcessColorsGridWidget : IColibriDataContextWidget<System.Guid, IHasSamplesAndTargetContexts>
{
}
