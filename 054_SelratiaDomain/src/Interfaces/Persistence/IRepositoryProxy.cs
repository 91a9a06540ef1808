using Selratia.Domain.Interfaces.Persistence.Repositories;

namespace Selratia.Domain.Interfaces.Persistence;

/// <summary>
/// Proxy for generically typed repositories
/// </summary>
/// <typeparam name="T">The type of the repository.</typeparam>
public interface IRepositoryProxy<T>
   where T : class, ISuperBaseRepository
{
   /// <summary>
   /// The typed repository behind this proxy.
   /// </summary>
   T Repository { get; }
}
