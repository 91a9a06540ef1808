/*
 * Reporting data for one ingredient that compares sample and recipe values: concentration,
 * formulation and formulation in units for each, plus deltas, costs, and colorant and binder
 * concentrations. Only the dispense code, type and amount are settable; every other value is
 * read-only.
 */
using System;

namespace Selratia.Domain.Interfaces.Biz.Reporting;

public interface IIngredientData
{
    string Name { get; }
    string? ProductCode { get; }
    string? LotNumber { get; }
    string? Comment { get; }

    double? SampleConcentration { get; }

    double? SampleFormulation { get; }

    string? SampleFormulationInUnits { get; }

    double? RecipeConcentration { get; }

    double? RecipeFormulation { get; }

    string? RecipeFormulationInUnits { get; }

    double? DeltaFormulation { get; }

    string? DeltaFormulationInUnits { get; }

    double CostPerUnit { get; }

    double ProductionCost { get; }

    double? ColorantConcentration { get; }

    double? BinderConcentration { get; }

    Guid IngredientOid { get; }

    string DispenseCode { get; set; }

    int DispenseType { get; set; }

    double DispenseAmount { get; set; }
}
