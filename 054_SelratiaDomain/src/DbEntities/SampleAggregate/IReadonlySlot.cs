/*
 * Slot exposing both its spectrum condition Guid and the condition itself.
 */
namespace Selratia.Domain.DbEntities.SampleAggregate;

public interface IReadonlySlot
{
    Guid GetSpectrumConditionOid();
    IReadonlyCommonSpectrumConditionWithOid GetSpectrumCondition();
}
