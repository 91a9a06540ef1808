namespace Selratia.Domain.Interfaces.Biz.AppState;

/// <summary>
/// Application state of a local (Windows) service host, such as the calculation worker.
/// </summary>
public interface IApplicationLocalService : IApplication
{
}
