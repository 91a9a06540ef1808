/*
 * Declares viscosity unit conversion, the heavy-ink viscosity of a recipe row and lookup of a
 * calibration or viscosity for an ingredient. It also declares the total solvent amount for a
 * target viscosity. Every method takes an IProgress<ProgressInformation> for reporting.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Specify.Domain.Models.SampleAggregate;
using System;

namespace Selratia.Domain.Interfaces.Computation;

public interface IViscosityService
{
    double ConvertViscosityUnit(double sourceViscosity,
        VISCOSITY_UNIT sourceUnit,
        VISCOSITY_UNIT destinationUnit,
        IProgress<ProgressInformation> progress);

    double GetHeavyInkViscosity(IReadonlySolidRecipe srRow, VISCOSITY_UNIT targetViscosityUnit, IProgress<ProgressInformation> progress);

    /// <summary>
    /// Takes the concrete FormulationParameters and Ingredient types. GetViscosity takes interfaces
    /// instead and returns IReadOnlyCommonViscosity.
    /// </summary>
    Viscosity GetClosestViscosityCalibration(FormulationParameters formulationParameters,
        Ingredient ingredient,
        IProgress<ProgressInformation> progress);

    IReadOnlyCommonViscosity GetViscosity(IFormulationParameters formulationParameters,
        IReadOnlyCommonIngredient iRow,
        IProgress<ProgressInformation> progress);

    /// <summary>
    /// Takes the target viscosity and its unit, the total amount and its amount type, and a sample
    /// that carries a name and solid recipes.
    /// </summary>
    double CalculateTotalSolventAmount(ISampleWithNameAndSolidRecipes sample,
        VISCOSITY_UNIT targetViscosityUnit,
        Constants.AmountTypeEnum amountTypeEnum,
        double totalAmount,
        double targetViscosity,
        IProgress<ProgressInformation> progress);
}
