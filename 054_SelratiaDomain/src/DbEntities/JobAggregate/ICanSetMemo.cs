/*
 * Adds a setter to IHasMemo; the parameter type allows null.
 */
namespace Selratia.Domain.DbEntities.JobAggregate;

public interface ICanSetMemo : IHasMemo
{
    void SetMemo(string? newMemo);
}
