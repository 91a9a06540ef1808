using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

/// <summary>
/// Dashboard widget showing the recipe correction history grid; registered in WidgetType with its data source.
/// </summary>
public interface IRecipeCorrectionHistoryGrid : IColibriDataContextWidget<System.Guid, IHasRecipeCorrectionHistory>
{
}
