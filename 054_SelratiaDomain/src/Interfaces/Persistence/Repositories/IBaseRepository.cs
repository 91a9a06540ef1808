using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

// IBaseRepository should only contain methods that are universal for all repositories. 
// Some repositories depend on some special filter sets. E.g. GetAll on the NormRepository needs
// to be handled differently to conform to different/special rules.
public interface IBaseRepository : ISuperBaseRepository
{
  /// <summary>
  /// Counts entities that match the generic filter; repositories with special rules add their own
  /// filter set overloads.
  /// </summary>
  Task<int> CountAsync(FilterSet filterSet, CancellationToken cancellationToken);
  int Count(FilterSet filterSet, CancellationToken cancellationToken);
}
