/*
 * Adds a setter to IHasResultCode; the parameter type allows null.
 */
namespace Selratia.Domain.DbEntities.JobAggregate;

public interface ICanSetResultCode : IHasResultCode
{
    void SetResultCode(string? newResultCode);
}
