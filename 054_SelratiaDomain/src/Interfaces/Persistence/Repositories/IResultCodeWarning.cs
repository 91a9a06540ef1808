/*
 * Asynchronously produces a warning string using a read-only connection that the caller supplies.
 */
namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IResultCodeWarning
{
    Task<string> GetLongResultCodeWarningAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken ct = default);
}
