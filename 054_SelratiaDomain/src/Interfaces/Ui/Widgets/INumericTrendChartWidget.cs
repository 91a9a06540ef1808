using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

// used by 149_SelratiaUI
/// <summary>
/// Dashboard widget showing the numeric trend chart; registered with its data source.
/// </summary>
public interface INumericTrendChartWidget : IColibriDataContextWidget<System.Guid, IHasNumericTrendCurvesAndLimitTemplateAndOidListAndDefaultConditionOidAndJobType>
{
}
