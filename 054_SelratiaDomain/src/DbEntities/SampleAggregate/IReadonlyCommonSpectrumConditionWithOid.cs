/*
 * Adds a Guid identifier to the common spectrum condition.
 */
namespace Selratia.Domain.DbEntities.SampleAggregate;

public interface IReadonlyCommonSpectrumConditionWithOid : IReadonlyCommonSpectrumCondition
{
    Guid Oid { get; }
}
