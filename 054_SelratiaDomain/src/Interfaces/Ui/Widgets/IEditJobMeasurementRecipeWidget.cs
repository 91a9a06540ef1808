using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

/// <summary>
/// Dashboard widget showing the recipe correction (formulation) of a job measurement; registered in WidgetType with its data source.
/// </summary>
public interface IEditJobMeasurementRecipeWidget : IColibriDataContextWidget<System.Guid, IEditJobMeasurementRecipeWidgetDataSource>
{
}
