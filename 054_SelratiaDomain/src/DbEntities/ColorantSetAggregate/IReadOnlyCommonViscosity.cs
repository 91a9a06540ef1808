/*
 * Viscosity reading in which HasViscosityDefined reports presence and the remaining getters return
 * non-nullable viscosity, unit and concentration values.
 */
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate;

public interface IReadOnlyCommonViscosity
{
    bool HasViscosityDefined();
    double GetViscosity();
    VISCOSITY_UNIT GetViscosityUnitOrDefault();
    double GetSolvConcOrDefault();
    double GetInkConcOrDefault();
}
