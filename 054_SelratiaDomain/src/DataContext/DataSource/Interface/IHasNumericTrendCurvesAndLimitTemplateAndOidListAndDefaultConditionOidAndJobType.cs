namespace Selratia.Domain.DataContext.DataSource.Interface;

/// <summary>
/// Data source of the numeric trend chart: trend data per condition and attribute, limit templates,
/// the condition list with its default, and the job type.
/// </summary>
public interface IHasNumericTrendCurvesAndLimitTemplateAndOidListAndDefaultConditionOidAndJobType : IHasNumericTrendCurves,
    IHasLimitTemplate,
    IHasConditionNameAndOidListAndDefaultConditionOid,
    IHasSelectedJobSequenceChangedEvent,
    IHasIsTemplate,
    IHasJobVisibilitySettings,
    IHasJobType,
    IDisposable
{
}
