using System;
using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;

/// <summary>
/// Read-only view of one ingredient of the combinatorics parameters, whether it comes from the
/// parameter entity or from a row of the parameter data set.
/// </summary>
public interface IReadonlyCombiParamIngredient
{
    Guid IngredientOid { get; }

    /// <summary>Position of the ingredient in the calculation order.</summary>
    int Sequence { get; }

    double LowConcLimit { get; }

    double UpperConcLimit { get; }

    /// <summary>The concentration the ingredient is fixed at when its concentration is fixed.</summary>
    double FixConc { get; }

    /// <summary>True when the ingredient must be part of every recipe.</summary>
    bool Mandatory { get; }

    bool GetIsInCalculation();

    double GetAmount(AmountTypeEnum amountType);

    IngredientTypeSafe GetIngredientTypeSafeOrDefault();

    ColorGroupTypeSafe GetColorGroupTypeSafeOrDefault();

    /// <summary>True when the ingredient's concentration is fixed at <see cref="FixConc"/>.</summary>
    bool IsConcentrationFixed();

    /// <summary>True when the ingredient's amount in the formulation is fixed.</summary>
    bool IsIngredientFixed();

    bool Pot1 { get; }
    bool Pot2 { get; }
    bool Pot3 { get; }
    bool Fix { get; }
    bool? FixFormulationConcentration { get; }
    decimal Price { get; }
}
