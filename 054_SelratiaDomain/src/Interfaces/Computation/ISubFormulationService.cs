/*
 * Declares amount calculations over collections of solid recipe rows. They cover pigment-ratio and
 * solids conversion, copying between amount types, solvent, shot and phr, tint strength, scaling,
 * totals and percentages. They also cover formulation amount, viscosity adjustment and its
 * reversal, and binder amounts and ratios. Most members return void and take the rows as their
 * first argument, so those calls give back no value.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Computation;

public interface ISubFormulationService
{
    /// <summary>
    /// PigmentRatio2Solids and Solids2PigmentRatio form a pair that converts in opposite directions
    /// over the same rows.
    /// </summary>
    void PigmentRatio2Solids(IEnumerable<ISolidRecipe> solidRecipes);
    void Solids2PigmentRatio(IEnumerable<ISolidRecipe> solidRecipes);

    void CopyAmountTo(
        IEnumerable<ISolidRecipe> solidRecipes,
        AmountTypeEnum from,
        AmountTypeEnum to
    );
    void SetSolvent(
        IHasSolventName thisFormulation,
        IEnumerable<ISolidRecipe> solidRecipes,
        double solventAmount
    );
    void CalculateShot(
        IEnumerable<ISolidRecipe> recipeRows,
        IFormulationParameters fp
    );
    void CalculatePhr(
        IEnumerable<ISolidRecipe> solidRecipes,
        double binderAmount,
        bool isBinderAndWhiteCombined
    );

    /// <summary>
    /// Each Apply method has a Reverse method with identical parameters. One pair works per
    /// AmountTypeEnum and the other works at formulation level.
    /// </summary>
    void ApplyTintStrength(
        IEnumerable<ISolidRecipe> solidRecipes,
        IFormulationParameters fP,
        AmountTypeEnum amountTypeEnum
    );
    void ReverseTintStrength(
        IEnumerable<ISolidRecipe> solidRecipes,
        IFormulationParameters fP,
        AmountTypeEnum amountTypeEnum
    );
    void ApplyFormulationTintStrength(
        IEnumerable<ISolidRecipe> solidRecipes,
        IFormulationParameters fP
    );
    void ReverseFormulationTintStrength(
        IEnumerable<ISolidRecipe> solidRecipes,
        IFormulationParameters fP
    );

    /// <summary>
    /// Takes its rows under the name orderedSolidRecipes, together with a volumetric flag, and
    /// returns a single double.
    /// </summary>
    double CalculatePigmentLoad(
        IEnumerable<ISolidRecipe> orderedSolidRecipes,
        bool isVolumetric
    );
    void ScaleInkTo(IEnumerable<ISolidRecipe> solidRecipes, double total, AmountTypeEnum amountTypeEnum);
    /// <summary>
    /// Takes a WeightMode in addition to the arguments of ScaleInkTo.
    /// </summary>
    void ScaleTo(IEnumerable<ISolidRecipe> solidRecipes, double desiredTotal, WeightMode weightMode, AmountTypeEnum amountTypeEnum);
    double GetTotalAmount(IEnumerable<ISolidRecipe> solidRecipes, AmountTypeEnum amountTypeEnum);
    void CalculatePercentage(
        IEnumerable<ISolidRecipe> solidRecipes,
        double amount,
        AmountTypeEnum amountTypeEnum
    );

    double GetFormulationAmount(
        IReadonlyCombinatoricsParameters combinatoricsParameters,
        IFormulationParameters formulationParameters,
        IndustryTypeSafe industry
    );
    /// <summary>
    /// Reports progress through IProgress&lt;ProgressInformation&gt;. RevertViscosityAdjustment
    /// needs only the sample row.
    /// </summary>
    void AdjustViscosity(
        IPartialFormulation thisFormulation,
        ISamplePoco sampleRow,
        IFormulationParameters fP,
        IProgress<ProgressInformation> progress);
    void RevertViscosityAdjustment(
        ISamplePoco sampleRow);

    /// <summary>
    /// GetBinderAmounts takes an array of rows. GetRatiosInternal takes a read-only collection and
    /// a separate list of amounts.
    /// </summary>
    List<double> GetBinderAmounts(ISolidRecipe[] solidRecipes, AmountTypeEnum amountTypeEnum);
    List<double> GetRatiosInternal(IReadOnlyCollection<ISolidRecipe> filler, List<double> amounts);
}
