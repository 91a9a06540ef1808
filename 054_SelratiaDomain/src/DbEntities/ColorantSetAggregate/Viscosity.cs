/*
 * Persisted viscosity entry linked to an ingredient by both an Oid and a navigation reference,
 * holding a sequence number, a viscosity value, solvent and ink concentrations and a unit. The
 * read accessors turn missing values into defaults (undefined unit, solvent 0, ink 100), but a
 * missing viscosity makes GetViscosity throw, so callers check HasViscosityDefined first.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Framework.SequentialGuids;
using Selratia.Specify.Domain.Models.SampleAggregate;

// ReSharper disable InconsistentNaming
#pragma warning disable CS1591

namespace Selratia.Domain.DbEntities.ColorantSetAggregate;

/******************************************************************************
* Disclaimer: This code was auto-generated using the Entity Class Generator!  *
* Do not modify the code manually. ******************************************* */
public class Viscosity: ModelBase, ICloneableDetailEntity, IReadOnlyViscosity, IReadOnlyCommonViscosity, IDeletable
{
    private Guid? ingredientOid;

    private int? sequence;

    private double? viscosity1;

    private double? solvConc;

    private double? inkConc;

    private VISCOSITY_UNIT? unit;

    // ReSharper disable once InconsistentNaming
    [ModelProperty(PropertyAlias = "InOi")]
    public Guid? IngredientOid
    {
        get { return this.ingredientOid; }
        set { SetValuePersistent(ref this.ingredientOid, value, nameof(this.IngredientOid)); }
    }

    [ModelProperty(PropertyAlias = "Se")]
    public int? Sequence
    {
        get { return this.sequence; }
        set { SetValuePersistent(ref this.sequence, value, nameof(this.Sequence)); }
    }

    [ModelProperty(PropertyAlias = "Vi1")]
    public double? Viscosity1
    {
        get { return this.viscosity1; }
        set { SetValuePersistent(ref this.viscosity1, value, nameof(this.Viscosity1)); }
    }

    [ModelProperty(PropertyAlias = "SoCo")]
    public double? SolvConc
    {
        get { return this.solvConc; }
        set { SetValuePersistent(ref this.solvConc, value, nameof(this.SolvConc)); }
    }

    [ModelProperty(PropertyAlias = "InCo")]
    public double? InkConc
    {
        get { return this.inkConc; }
        set { SetValuePersistent(ref this.inkConc, value, nameof(this.InkConc)); }
    }

    [ModelProperty(PropertyAlias = "Un")]
    public VISCOSITY_UNIT? Unit
    {
        get { return this.unit; }
        set { SetValuePersistent(ref this.unit, value, nameof(this.Unit)); }
    }

    private Ingredient ingredient;

    [ModelProperty(PropertyAlias = "In")]
    public Ingredient Ingredient
    {
        get { return this.ingredient; }
        // Uses SetValue rather than SetValuePersistent, unlike the other properties; SetIngredient
        // is the path that also updates IngredientOid.
        set { SetValue(ref this.ingredient, value, nameof(this.Ingredient)); }
    }

    /// <summary>
    /// Keeps IngredientOid matching the reference: a non-null ingredient copies its Oid, and null
    /// clears it.
    /// </summary>
    public void SetIngredient(Ingredient newIngredient)
    {
        this.Ingredient = newIngredient;
        if (newIngredient is not null)
        {
            this.IngredientOid = newIngredient.Oid;
        }
        else
        {
            this.IngredientOid = null;
        }
    }

    /// <summary>
    /// Assigns a fresh sequential Oid and optionally marks the entry Added; there are no child
    /// entities to re-key.
    /// </summary>
    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        this.Oid = SequentialGuidCreator.NewGuid();
        if (setTrackingStateAdded)
        {
            this.TrackingState = TrackingState.Added;
        }
    }

    public void UncoupleItemsForExport()
    {
    }

    /// <summary>
    /// Guard for GetViscosity, which throws when Viscosity1 is null.
    /// </summary>
    public bool HasViscosityDefined()
    {
        return this.Viscosity1 is not null;
    }

    public double GetViscosity()
    {
        if (this.Viscosity1 is null)
        {
            // Thrown without a message when no viscosity is set.
            throw new InvalidOperationException();
        }
        return (double)this.Viscosity1;
    }

    public VISCOSITY_UNIT GetViscosityUnitOrDefault()
    {
        if (this.Unit is null)
        {
            // A null unit maps to the explicit undefined member instead of throwing.
            return VISCOSITY_UNIT.undefined;
        }

        return (VISCOSITY_UNIT)this.Unit;
    }

    public double GetSolvConcOrDefault()
    {
        // A missing solvent concentration counts as 0.
        return this.SolvConc ?? 0;
    }

    public double GetInkConcOrDefault()
    {
        // A missing ink concentration counts as 100, unlike the solvent default of 0.
        return this.InkConc ?? 100;
    }

    public void SetTrackingStateToDeleted()
    {
        // Only this entry is marked Deleted.
        this.TrackingState = TrackingState.Deleted;
    }
}
