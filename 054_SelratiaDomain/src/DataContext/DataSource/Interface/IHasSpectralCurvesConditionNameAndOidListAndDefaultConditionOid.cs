namespace Selratia.Domain.DataContext.DataSource.Interface;

/// <summary>
/// Data source of the spectrum chart: spectral curves per condition, with the condition list,
/// template flag and visibility settings.
/// </summary>
public interface IHasSpectralCurvesConditionNameAndOidListAndDefaultConditionOid : IHasSpectralCurves,
    IHasConditionNameAndOidListAndDefaultConditionOid,
    IHasIsTemplate,
    IHasJobVisibilitySettings
{
}
