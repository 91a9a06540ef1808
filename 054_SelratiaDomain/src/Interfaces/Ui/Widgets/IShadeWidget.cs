using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

/// <summary>
/// Dashboard widget showing the shade preview of a recipe result; registered in WidgetType with its data source.
/// </summary>
public interface IShadeWidget : IColibriDataContextWidget<System.Guid, IRecipeResultMeasurementPreviewDataSource>
{
}
