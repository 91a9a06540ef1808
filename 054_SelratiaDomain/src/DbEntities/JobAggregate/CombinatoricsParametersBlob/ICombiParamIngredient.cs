/*
 * Writable combinatorics ingredient that adds setters for the fix flag, the fixed formulation
 * concentration, and an amount tagged with its AmountTypeEnum.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;

public interface ICombiParamIngredient : IReadonlyCombiParamIngredient
{
    void SetFix(bool newFix);
    void SetFixFormulationConcentration(bool newFixFormulationConcentration);
    void SetAmount(double val, AmountTypeEnum amountType);
}
