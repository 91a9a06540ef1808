/*
 * Exposes an optional result code, so callers must handle a null result.
 */
namespace Selratia.Domain.DbEntities.JobAggregate;

public interface IHasResultCode
{
    string? GetResultCode();
}
