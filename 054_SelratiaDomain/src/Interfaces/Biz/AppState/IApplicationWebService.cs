namespace Selratia.Domain.Interfaces.Biz.AppState;

/// <summary>
/// Application state of a web service host, whose connection comes from its configuration.
/// </summary>
public interface IApplicationWebService : IApplication
{
}
