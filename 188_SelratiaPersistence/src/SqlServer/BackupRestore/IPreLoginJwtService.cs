/*
 * A single asynchronous operation that ensures JWT options are written, taking a cancellation
 * token.
 */
namespace Selratia.Persistence.SqlServer.BackupRestore
{
    public interface IPreLoginJwtService
    {
        Task EnsureJwtOptionsWrittenAsync(CancellationToken ct);
    }
}
