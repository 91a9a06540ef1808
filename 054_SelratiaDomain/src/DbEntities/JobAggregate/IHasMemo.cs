/*
 * Exposes an optional memo string, so callers must handle a null result.
 */
namespace Selratia.Domain.DbEntities.JobAggregate;

public interface IHasMemo
{
    string? GetMemo();
}
