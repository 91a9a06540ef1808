using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

/// <summary>
/// Dashboard widget showing the grid of all patches; registered in WidgetType with its data source.
/// </summary>
public interface IAllPatchesGridWidget : IColibriDataContextWidget<System.Guid, IHasSamplesAndTargetContexts>
{
}
