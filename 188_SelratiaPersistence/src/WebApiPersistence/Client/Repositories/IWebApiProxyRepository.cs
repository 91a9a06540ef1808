namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

/// <summary>
/// Marks a repository that forwards its calls to the server's web API; the repository factory
/// tells it apart from the Entity Framework 6 repository by this marker.
/// </summary>
public interface IWebApiProxyRepository
{
}
