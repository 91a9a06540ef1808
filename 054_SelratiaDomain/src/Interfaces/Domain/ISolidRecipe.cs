/*
 * Full read-write solid recipe that combines the slim, read-only and ingredient contracts. It adds
 * setters for addition, content by mass or volume, solvent concentration, ink concentration,
 * viscosity and the viscosity unit.
 */
using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.Interfaces.Domain;

public interface ISolidRecipe : ISlimSolidRecipe, IReadonlySolidRecipe, IRecipeIngredient
{
    void SetAddition(double val, AmountTypeEnum amountType);
    void SetContent(double newContent, bool isVolumetric);
    void SetSolventConcentration(double newSolventConcentration);
    void SetInkConcentration(double newInkConcentration);
    void SetViscosity(double newViscosity);
    void SetViscosityUnit(VISCOSITY_UNIT newViscosityUnit);
}
