/*
 * Declares an asynchronous read that returns a read-only database connection or null.
 */
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Domain.Interfaces.Biz;

public interface ILocalConnectionStringSettingsReadService
{
    Task<IReadonlyColibriDbConnection?> GetDbConnectionOrNullAsync(CancellationToken dt = default);
}
