using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

/// <summary>
/// Dashboard widget showing the trend chart of non-numeric (abstract) trend curves; registered with its data source.
/// </summary>
public interface IAbstractTrendChartWidget : IColibriDataContextWidget<System.Guid, IHasAbstractTrendCurvesAndLimitTemplateAndOidListAndDefaultConditionOid>
{
}
