using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Selratia.Domain.Interfaces.Computation;

/// <summary>
/// Entry point of the job recipe calculation.
/// </summary>
public interface IRecipeCalculator
{
    ///<summary>
    /// Calculation backend for job recipe calculation.
    ///</summary>
    ///<param name="recipeCalcRequest">Represents a request for recipe calculation with all required data</param>
    ///<param name="goParallelOverStandards">
    /// If set to true, then use work intensive multithreading,
    /// if set to false, then just use a normal foreach loop.
    /// </param>
    ///<returns>Returns a list of answers for each standard</returns>
    IList<RecipeCalcAnswer> CalculateRecipes(
        RecipeCalcRequest recipeCalcRequest,
        bool goParallelOverStandards,
        CancellationToken ct);

    /// <summary>
    /// Instead of returning a list, calls onAnswerCreated once for each answer as it is produced.
    /// </summary>
    void CalculateRecipesNonBlocking(
        RecipeCalcRequest recipeCalcRequest, 
        bool goParallelOverStandards, 
        Action<RecipeCalcAnswer> onAnswerCreated,
        CancellationToken ct);
}
