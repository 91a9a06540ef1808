/*
 * Stored viscosity row whose nullable properties sit beside the non-nullable getters inherited
 * from the common viscosity interface; Sequence is optional as well.
 */
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate;

public interface IReadOnlyViscosity : IReadOnlyCommonViscosity
{
    Guid Oid { get; }
    Guid? IngredientOid { get; }
    int? Sequence { get; }
    double? Viscosity1 { get; }
    double? SolvConc { get; }
    double? InkConc { get; }
    VISCOSITY_UNIT? Unit { get; }
}
