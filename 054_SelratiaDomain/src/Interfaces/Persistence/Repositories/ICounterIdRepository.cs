using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

// Dieses Interface ist nicht optimal. Eigentlich sollte es zwei Interfaces sein: Diese Methoden sind 'Domain-Regel' spezifisch.
// Sie koennten kaum generisch sein, weil die Anforderungen (welche ID ich verwenden moechte und wie) ist doch immer unterschiedlich.

public interface ICounterIdRepository : ISuperBaseRepository
{
  /// <summary>
  /// Each call reads and advances the stored counter in one step, so two callers never get the same
  /// sample id.
  /// </summary>
  Task<int> GetAndUpdateSampleIdAsync(CancellationToken ct = default);
  /// <summary>
  /// Advances the user group counter in the same way.
  /// </summary>
  Task<int> GetAndUpdateColibriUserGroupIdAsync(CancellationToken ct = default);
  Task<int> GetAndUpdateFolderIdAsync(CancellationToken ct = default);
}
