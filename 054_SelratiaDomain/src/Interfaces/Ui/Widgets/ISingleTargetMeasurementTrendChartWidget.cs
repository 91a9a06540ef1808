using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

/// <summary>
/// Dashboard widget showing the numeric trend chart of a single target measurement; registered in WidgetType with its data source.
/// </summary>
public interface ISingleTargetMeasurementTrendChartWidget : IColibriDataContextWidget<System.Guid, IHasNumericTrendCurvesAndLimitTemplateAndOidListAndDefaultConditionOidAndJobType>
{
}
