using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

/// <summary>
/// Dashboard widget showing the grid of all samples; registered in WidgetType with its data source.
/// </summary>
public interface IAllSamplesGridWidget : IColibriDataContextWidget<System.Guid, IHasSamplesAndTargetContexts>
{
}
