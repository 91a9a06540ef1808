/*
 * Declares how Viscosity entries are built: from ingredient, sequence, viscosity, concentration
 * and unit values, all of them nullable, as a copy of a read-only viscosity, or as a bare
 * instance.
 */
using System;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.Interfaces.Factory;

public interface IViscosityFactory : IEntityFactoryBase<Viscosity>
{
    Viscosity Create(Guid? ingredientOid, int? sequence, double? viscosity1, double? solvConc, double? inkConc,
        VISCOSITY_UNIT? unit);

    Viscosity Copy(IReadOnlyViscosity viscosity);

    Viscosity CreateViscosity();
}
