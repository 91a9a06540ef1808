/*
 * Mutable slot fields for the Slot entity. The condition can be assigned through the
 * SpectrumCondition property setter or through SetSpectrumCondition, while SpectrumConditionsOid
 * has its own setter.
 */
namespace Selratia.Domain.DbEntities.SampleAggregate;

/// <summary>
/// <see cref="Slot"/>.
/// </summary>
public interface ISlotPoco
{
    Guid SpectrumConditionsOid { get; set; }
    string Name { get; set; }
    bool? Active { get; set; }
    int? SortOrder { get; set; }
    SpectrumCondition SpectrumCondition { get; set; }
    void SetSpectrumCondition(SpectrumCondition newSpectrumCondition);
}
