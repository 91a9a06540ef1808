namespace Selratia.Domain.Interfaces.Biz.AppState;

/// <summary>
/// Application state of the spectro server, which holds no database connections.
/// </summary>
public interface IApplicationSpectroServer : IApplication
{
}
