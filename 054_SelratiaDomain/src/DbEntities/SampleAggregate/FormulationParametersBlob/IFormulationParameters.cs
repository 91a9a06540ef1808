/*
 * Writable formulation parameters that combine the read-only view with a thickness-definition
 * interface. It adds setters for volume, weight, master batch production, viscosity and viscosity
 * unit, and SetAmountBasedOnSolidRecipe takes four separate sums as input.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;

public interface IFormulationParameters : IHasThicknessDefinition, IReadOnlyFormulationParameters
{
    void SetVolume(double newVolume);
    void SetWeight(double newWeight);
    void SetMasterBatchProduction(double newMasterBatchProduction);
    void SetAmountBasedOnSolidRecipe(double sumOfBinderAndWhite, double sumOfBinders, double sum, double sumOfInks);
    void SetViscosity(double newViscosity);
    void SetViscosityUnit(VISCOSITY_UNIT newViscosityUnit);
}
