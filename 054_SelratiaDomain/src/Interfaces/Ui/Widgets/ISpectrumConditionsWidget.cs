using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

/// <summary>
/// Dashboard widget showing the spectrum conditions of a job measurement; registered in WidgetType with its data source.
/// </summary>
public interface ISpectrumConditionsWidget : IColibriDataContextWidget<System.Guid, IHasColorimetryData>
{
}
