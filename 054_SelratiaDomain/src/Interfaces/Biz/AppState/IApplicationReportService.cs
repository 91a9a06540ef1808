namespace Selratia.Domain.Interfaces.Biz.AppState;

/// <summary>
/// Application state of the report converter, which needs no database and no external services.
/// </summary>
public interface IApplicationReportService : IApplication
{
}
