namespace Selratia.Domain.DataContext.DataSource.Interface;

/// <summary>
/// Data source of the non-numeric (job overview) trend chart: trend data per condition, limit
/// templates, and the condition list with its default.
/// </summary>
public interface IHasAbstractTrendCurvesAndLimitTemplateAndOidListAndDefaultConditionOid : IHasAbstractTrendCurves,
    IHasLimitTemplate,
    IHasConditionNameAndOidListAndDefaultConditionOid,
    IHasSelectedJobSequenceChangedEvent,
    IHasIsTemplate,
    IHasJobVisibilitySettings,
    IDisposable
{
}
