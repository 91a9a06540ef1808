using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

/// <summary>
/// Dashboard widget for the target of the selected job sequence; it shows the single target view
/// or the target strip comparison, depending on the data source.
/// </summary>
public interface ITargetWidget : IColibriDataContextWidget<System.Guid, IHasTargetSequenceConditionsLimitPassed>
{
}
