using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

/// <summary>
/// Dashboard widget showing the next recipe of a correction; registered in WidgetType with its data source.
/// </summary>
public interface INextRecipeWidget : IColibriDataContextWidget<System.Guid, IHasColorimetryData>
{
}
