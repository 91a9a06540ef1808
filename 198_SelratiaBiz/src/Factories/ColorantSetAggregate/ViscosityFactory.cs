/*
 * Creates Viscosity entities either from explicit values or by copying an existing read-only
 * viscosity. Both paths go through one static SetValues helper, so the same six fields are always
 * assigned together.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;
using Selratia.Specify.Domain.Models.SampleAggregate;
using System;

namespace Selratia.Biz.Factories.ColorantSetAggregate;

public class ViscosityFactory : EntityFactoryBase<Viscosity>, IViscosityFactory
{
    public Viscosity Create(
        Guid? ingredientOid,
        int? sequence,
        double? viscosity1,
        double? solvConc,
        double? inkConc,
        VISCOSITY_UNIT? unit
    )
    {
        Viscosity viscosity = Create();

        SetValues(
            viscosity,
            ingredientOid,
            sequence,
            viscosity1,
            solvConc,
            inkConc,
            unit
        );

        return viscosity;
    }

    public Viscosity Copy(IReadOnlyViscosity viscosity)
    {
        Check.ArgumentNullCheck(viscosity, "viscosity", "Copy");

        // Passes the source's Oid to the base Create overload, then copies the six value fields;
        // no other state of the source is carried over here.
        Viscosity copiedViscosity = Create(viscosity.Oid);

        SetValues(
            copiedViscosity,
            viscosity.IngredientOid,
            viscosity.Sequence,
            viscosity.Viscosity1,
            viscosity.SolvConc,
            viscosity.InkConc,
            viscosity.Unit
        );

        return copiedViscosity;
    }

    public Viscosity CreateViscosity()
    {
        // Returns a base entity with none of the six fields set.
        return this.Create();
    }

    /// <summary>
    /// Values are assigned as given, nulls included, so a null argument leaves that field null.
    /// </summary>
    private static void SetValues(
        Viscosity viscosity,
        Guid? ingredientOid,
        int? sequence,
        double? viscosity1,
        double? solvConc,
        double? inkConc,
        VISCOSITY_UNIT? unit
    )
    {
        viscosity.IngredientOid = ingredientOid;
        viscosity.Sequence = sequence;
        viscosity.Viscosity1 = viscosity1;
        viscosity.SolvConc = solvConc;
        viscosity.InkConc = inkConc;
        viscosity.Unit = unit;
    }
}
