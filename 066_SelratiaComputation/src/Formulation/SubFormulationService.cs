/*
 * Recalculates the amounts of recipe rows in place: it converts between Concentration, Formulation
 * and HeavyInk amounts, applies and reverses tint strength, scales rows to a target total under a
 * weight mode, and adjusts or reverts viscosity. Apart from the injected viscosity service and
 * logger, the class holds no state. Every method reads and writes amounts on the rows passed in,
 * so the order in which callers run them decides the result. For example, PigmentRatio2Solids
 * fills Formulation from Concentration and Solids2PigmentRatio does the reverse. AdjustViscosity
 * takes solvent from the filler rows and finishes through SetSolvent, and
 * RevertViscosityAdjustment gives that solvent back to the binders and removes the solvent row.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Constants;
using Selratia.Domain.DomainMethods.JobAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;

#endregion


namespace Selratia.Computation.Formulation;

/// <summary>
/// State-aware algorithms for ink formulation calculations and adjustments.
/// </summary>
public class SubFormulationService : ISubFormulationService
{
    /// <summary>
    /// Used for debug, warning and error messages when the inputs prevent a calculation. It is
    /// protected so that a subclass overriding ApplyFormulationTintStrengthInternal can log too.
    /// </summary>
    protected readonly IColibriLoggerSingleton Logger;

    /// <summary>
    /// Used only by AdjustViscosity, to get the total solvent amount needed for the target
    /// viscosity.
    /// </summary>
    private readonly IViscosityService viscosityService;



    public SubFormulationService(IViscosityService viscosityService, IColibriLoggerSingleton logger)
    {
        this.viscosityService = viscosityService;
        Logger = logger;
    }

    /// <summary>
    /// Replaces each row's Concentration with a shot amount: the concentration divided by (shot
    /// volume / 1000 / shot fraction), then snapped to a multiple of the shot rounding. For
    /// example, volume 500 and fraction 0.5 give a weight of 1, and amount 2.5 with rounding 1
    /// becomes 3. The method overwrites Concentration, so calling it twice divides twice.
    /// </summary>
    public void CalculateShot(IEnumerable<ISolidRecipe> recipeRows, IFormulationParameters fp)
    {
        double weight = fp.GetShotVolume() / 1000.0 / fp.GetShotFraction();
        double rounding = fp.GetShotRounding();
        foreach (ISolidRecipe r in recipeRows)
        {
            // A weight near zero gives 0 instead of an infinite amount.
            double newValue = Math.Abs(weight) < 1E-07 ? 0.0 : r.GetAmount(AmountTypeEnum.Concentration) / weight;
            // A rounding step near zero turns rounding off. Otherwise the value is rounded to the
            // nearest multiple, with halves rounded away from zero.
            if (Math.Abs(rounding) > 1E-07)
            {
                newValue = Math.Round(newValue / rounding, MidpointRounding.AwayFromZero) * rounding;
            }

            r.SetAmount(newValue, AmountTypeEnum.Concentration);
        }
    }


    /// <summary>
    /// Scales every row's Concentration so that the binder group adds up to binderAmount. For
    /// example, binder 20 and colorant 5 with binderAmount 100 give factor 5, so the rows become
    /// 100 and 25.
    /// </summary>
    public void CalculatePhr(IEnumerable<ISolidRecipe> solidRecipes, double binderAmount, bool isBinderAndWhiteCombined)
    {
        ISolidRecipe[] solidRecipeArray = solidRecipes.ToArray();
        double binderSum = 0.0;
        int cnt = 0;
        foreach (ISolidRecipe solidRecipe in solidRecipeArray)
        {
            if (solidRecipe is not null)
            {
                // cnt counts only non-null rows, so "first" in the Leftover test means the first
                // non-null row.
                cnt++;
                IngredientType type = solidRecipe.GetIngredientType();
                bool isWhiteIngredient = solidRecipe.GetIngredientColorGroup() == ColorGroup.White;
                // The binder group holds Binder rows, white color-group rows when binder and white
                // are combined, and a Leftover row only when it is the first row counted.
                if (type == IngredientType.Binder || (isBinderAndWhiteCombined & isWhiteIngredient) ||
                    (type == IngredientType.Leftover && cnt == 1))
                {
                    binderSum += solidRecipe.GetAmount(AmountTypeEnum.Concentration);
                }
            }
        }

        // With no binder group there is nothing to scale against, so the rows are left unchanged
        // and a division by zero is avoided.
        if (binderSum <= 1E-06)
        {
            return;
        }

        double factor = binderAmount / binderSum;
        foreach (ISolidRecipe solidRecipe in solidRecipeArray)
        {
            // Null rows were skipped in the sum and are skipped here through the null-conditional
            // call.
            solidRecipe?.SetAmount(solidRecipe.GetAmount(AmountTypeEnum.Concentration) * factor,
                AmountTypeEnum.Concentration);
        }
    }

    /// <summary>
    /// Overwrites the target amount type with the source amount for every row. Unlike most methods
    /// here, it does not skip null rows.
    /// </summary>
    public void CopyAmountTo(IEnumerable<ISolidRecipe> solidRecipes, AmountTypeEnum from, AmountTypeEnum to)
    {
        foreach (ISolidRecipe recipeRow in solidRecipes)
        {
            double amount = recipeRow.GetAmount(from);
            recipeRow.SetAmount(amount, to);
        }
    }

    /// <summary>
    /// Fills Formulation from Concentration. Extender and Binder rows are copied unchanged, and
    /// every other row is scaled into the share left after them. For example, extender and binder
    /// at 40 with colorants at 70 and 30 give factor 0.6, so the colorants become 42 and 18 and the
    /// total is 100.
    /// </summary>
    public void PigmentRatio2Solids(IEnumerable<ISolidRecipe> solidRecipes)
    {
        ISolidRecipe[] solidRecipeArray = solidRecipes.ToArray();

        double pigmentSum = 0.0;
        foreach (ISolidRecipe solidRecipe in solidRecipeArray)
        {
            if (solidRecipe is null)
            {
                continue;
            }

            if (solidRecipe.GetIngredientType() is IngredientType.Extender or IngredientType.Binder)
            {
                pigmentSum += solidRecipe.GetAmount(AmountTypeEnum.Concentration);
            }
        }

        // At 100 or more there is no share left for the other rows, so Formulation is not written
        // at all and keeps its previous values.
        if (pigmentSum >= 100.0)
        {
            return;
        }

        // This is the fraction of 100 left for the non-extender, non-binder rows. For example, 40
        // gives 0.6.
        double nPigments = (100.0 - pigmentSum) / 100.0;
        foreach (ISolidRecipe solidRecipe in solidRecipeArray)
        {
            if (solidRecipe is not null)
            {
                if (solidRecipe.GetIngredientType() is IngredientType.Extender or IngredientType.Binder)
                {
                    solidRecipe.SetAmount(
                        solidRecipe.GetAmount(AmountTypeEnum.Concentration),
                        AmountTypeEnum.Formulation);
                }
            }
        }

        foreach (ISolidRecipe solidRecipe in solidRecipeArray)
        {
            if (solidRecipe is not null)
            {
                if (solidRecipe.GetIngredientType() is not IngredientType.Extender and not IngredientType.Binder)
                {
                    solidRecipe.SetAmount(
                        solidRecipe.GetAmount(AmountTypeEnum.Concentration) * nPigments,
                        AmountTypeEnum.Formulation);
                }
            }
        }
    }

    /// <summary>
    /// Does the reverse of PigmentRatio2Solids: it fills Concentration from Formulation, copies
    /// Extender and Binder rows unchanged and scales the other rows by 100 / (100 - their sum). For
    /// example, 40 with 42 and 18 gives factor 1/0.6, so the rows return to 70 and 30.
    /// </summary>
    public void Solids2PigmentRatio(IEnumerable<ISolidRecipe> solidRecipes)
    {
        ISolidRecipe[] solidRecipeArray = solidRecipes.ToArray();

        double pigmentSum = 0.0;

        int cnt = 0;
        foreach (ISolidRecipe x in solidRecipeArray)
        {
            if (x is not null)
            {
                if (x.GetIngredientType() is IngredientType.Extender or IngredientType.Binder)
                {
                    pigmentSum += x.GetAmount(AmountTypeEnum.Formulation);
                    // cnt counts the extender and binder rows and sets the start index of the last
                    // loop.
                    cnt++;
                }
            }
        }

        // At 100 or more the factor below would be infinite or negative, so the method returns
        // without writing Concentration.
        if (pigmentSum >= 100.0)
        {
            return;
        }

        double nSolids = 100.0 / (100.0 - pigmentSum);

        foreach (ISolidRecipe x in solidRecipeArray)
        {
            if (x is not null)
            {
                if (x.GetIngredientType() is IngredientType.Extender or IngredientType.Binder)
                {
                    x.SetAmount(x.GetAmount(AmountTypeEnum.Formulation), AmountTypeEnum.Concentration);
                }
            }
        }

        for (int i = cnt; i < solidRecipeArray.Length; i++)
        {
            ISolidRecipe x = solidRecipeArray[i];
            if (x is not null)
            {
                if (x.GetIngredientType() is not IngredientType.Extender and not IngredientType.Binder)
                {
                    x.SetAmount(x.GetAmount(AmountTypeEnum.Formulation) * nSolids, AmountTypeEnum.Concentration);
                }
            }
        }
    }

    /// <summary>
    /// Writes solventAmount as HeavyInk into the first non-null Solvent row and names it after the
    /// formulation's solvent. If that name is null or empty, the localized default is used. The
    /// method returns after that first row, so any later solvent rows are untouched, and a list
    /// with no solvent row is left unchanged.
    /// </summary>
    public void SetSolvent(IHasSolventName thisFormulation, IEnumerable<ISolidRecipe> solidRecipes, double solventAmount)
    {
        foreach (ISolidRecipe solidRecipe in solidRecipes)
        {
            if (solidRecipe is not null && solidRecipe.GetIngredientType() == IngredientType.Solvent)
            {
                solidRecipe.SetAmount(solventAmount, AmountTypeEnum.HeavyInk);
                string solventName = string.IsNullOrEmpty(thisFormulation.SolventName)
                    ? LiteralsResx.SOLVENT
                    : thisFormulation.SolventName;
                solidRecipe.SetIngredientName(solventName);
                // The product code takes the same text as the ingredient name.
                solidRecipe.SetProductCode(solventName);
                return;
            }
        }
    }

    public void ApplyTintStrength(IEnumerable<ISolidRecipe> solidRecipes, IFormulationParameters fP,
        AmountTypeEnum amountTypeEnum)
    {
        // forward = true divides each affected amount by its concentration factor and then
        // renormalizes.
        ApplyFormulationTintStrengthInternal(solidRecipes, amountTypeEnum, fP, true);
    }

    public void ReverseTintStrength(IEnumerable<ISolidRecipe> solidRecipes, IFormulationParameters fP,
        AmountTypeEnum amountTypeEnum)
    {
        // forward = false multiplies by the factor instead, so it undoes a forward pass on the
        // same amount type with the same factors.
        ApplyFormulationTintStrengthInternal(solidRecipes, amountTypeEnum, fP, false);
    }

    /// <summary>
    /// applies the tintstrength from formulation (with amounttype Concentration)
    /// </summary>
    public void ApplyFormulationTintStrength(IEnumerable<ISolidRecipe> solidRecipes, IFormulationParameters fP)
    {
        // Works on Concentration amounts.
        ApplyTintStrength(solidRecipes, fP, AmountTypeEnum.Concentration);
    }


    public void ReverseFormulationTintStrength(IEnumerable<ISolidRecipe> solidRecipes, IFormulationParameters fP)
    {
        // Works on Formulation amounts, not Concentration as ApplyFormulationTintStrength does.
        ReverseTintStrength(solidRecipes, fP, AmountTypeEnum.Formulation);
    }


    /// <summary>
    /// Sums GetContent(isVolumetric) over Colorant, White and Leftover rows. A Leftover row whose
    /// sequence is 1 is excluded. For example, leftover at sequence 1 with content 30, a colorant
    /// with 10 and a white with 5 give 15.
    /// </summary>
    public double CalculatePigmentLoad(IEnumerable<ISolidRecipe> orderedSolidRecipes, bool isVolumetric)
    {
        double pigmentLoad = 0.0;
        foreach (ISolidRecipe solidRecipe in orderedSolidRecipes)
        {
            if (solidRecipe is not null)
            {
                // Only the combination of sequence 1 and type Leftover is excluded. A Leftover row
                // at any other sequence counts.
                if (solidRecipe.GetSequence() != 1 || solidRecipe.GetIngredientType() != IngredientType.Leftover)
                {
                    if (solidRecipe.GetIngredientType() is IngredientType.Colorant or IngredientType.White
                        or IngredientType.Leftover)
                    {
                        pigmentLoad += solidRecipe.GetContent(isVolumetric);
                    }
                }
            }
        }

        return pigmentLoad;
    }

    /// <summary>
    /// Computes a mix density as the inverse of the sum of (Formulation share / ingredient
    /// density), ignoring the row whose ingredient id matches ingredientToIgnore. Each ingredient's
    /// density is itself a three-part mix: its own density at its colorant concentration, the first
    /// row's density at its binder concentration, and 1.0 for the remainder up to 100.
    /// </summary>
    public static double GetDensity(ISamplePoco sample, Guid ingredientToIgnore)
    {
        ISolidRecipe[] orderedRecipes = sample.GetOrderedSolidRecipes().ToArray();
        double inverseDensity = 0.0;
        // The first ordered row's density is used for the binder part of every ingredient. On an
        // empty sample, indexing element 0 throws IndexOutOfRangeException.
        double zeroDensity = orderedRecipes[0].GetIngredientDensityOrDefault();
        double activesum = 0.0;
        foreach (ISolidRecipe solidRecipe in orderedRecipes)
        {
            if (solidRecipe is not null)
            {
                if (solidRecipe.IngredientOid != ingredientToIgnore)
                {
                    // activesum is the Formulation total without the ignored ingredient, so the
                    // shares below add up to 1.
                    activesum += solidRecipe.GetAmount(AmountTypeEnum.Formulation);
                }
            }
        }

        foreach (ISolidRecipe solidRecipe in orderedRecipes)
        {
            if (solidRecipe.IngredientOid != ingredientToIgnore)
            {
                double bindConc = solidRecipe.GetIngredientBindConcOrDefault();
                double colConc = solidRecipe.GetIngredientConcOrDefault();
                // Whatever the colorant and binder concentrations leave up to 100 is counted at
                // density 1.0.
                double remainderConc = 100.0 - bindConc - colConc;
                double ingredientDensity = GetDensity(solidRecipe.GetIngredientDensityOrDefault(), colConc,
                    zeroDensity, bindConc, 1.0, remainderConc);
                double amount = solidRecipe.GetAmount(AmountTypeEnum.Formulation);
                // Each row adds its share divided by its density. For example, shares 0.5 and 0.5
                // with densities 1 and 2 give 0.75, so the result is 1.333.
                inverseDensity += amount / activesum / ingredientDensity;
            }
        }

        return 1.0 / inverseDensity;
    }

    /// <summary>
    /// Weighted harmonic mean of three densities. The concentrations are normalized by their own
    /// sum, so they need not add up to 100. For example, 20 at density 2, 30 at density 1 and 50 at
    /// density 1 give 0.1 + 0.3 + 0.5 = 0.9, so the result is about 1.111.
    /// </summary>
    private static double GetDensity(double dens1, double conc1, double dens2, double conc2, double dens3, double conc3)
    {
        double solids = conc1 + conc2 + conc3;
        double inverseDensity = 0.0;
        inverseDensity += conc1 / solids / dens1;
        inverseDensity += conc2 / solids / dens2;
        inverseDensity += conc3 / solids / dens3;
        return 1.0 / inverseDensity;
    }

    /// <summary>
    /// Applies the formulation tintstrength to the [amountTypeEnum] (f.e. concentration) and
    /// reevaluates the total's (partial) sum. In addition it applies the required corrections depending on the weight mode.
    /// </summary>
    protected virtual void ApplyFormulationTintStrengthInternal(IEnumerable<ISolidRecipe> solidRecipes,
        AmountTypeEnum amountTypeEnum, IFormulationParameters fP, bool forward)
    {
        // Materialized because the rows are walked twice and changed in place between the walks.
        ISolidRecipe[] solidRecipeArray = solidRecipes.ToArray();

        //Apply the strengths on the concentrations
        double originalSum = 0.0; //the sum of all solids (concentration values)
        double strengthenedSum = 0.0; //the sum of all strengthed solids (concentration values)
        foreach (ISolidRecipe solidRecipe in solidRecipeArray)
        {
            // Binder rows, and white colorant rows when the weight mode is WeightOfBinderAndWhite,
            // are left out of both sums and of the rescale below. They keep their amounts, and the
            // second switch must keep the same exclusions.
            IngredientType type = solidRecipe.GetIngredientType();
            switch (type)
            {
                case IngredientType.Binder:
                    continue;
                case IngredientType.Colorant
                    when solidRecipe.GetIngredientColorGroup() == ColorGroup.White &&
                         fP.GetWeightMode() == WeightMode.WeightOfBinderAndWhite:
                    continue;
                default:
                {
                    // Called before the factor is read so that rows without a stored factor get
                    // the default. This writes to the row.
                    solidRecipe.SetDefaultConcentrationFactorIfIsNull();

                    // Read before the amount is changed, so originalSum holds the amounts before
                    // strength is applied.
                    originalSum += solidRecipe.GetAmount(amountTypeEnum);

                    // Because the rows are rescaled afterwards, the total of the affected rows
                    // stays the same and only their proportions reflect the strength factors.
                    if (forward)
                    {
                        solidRecipe.SetAmount(
                            solidRecipe.GetAmount(amountTypeEnum) / solidRecipe.GetConcentrationFactorOrDefault(),
                            amountTypeEnum); //division
                    }
                    else
                    {
                        solidRecipe.SetAmount(
                            solidRecipe.GetAmount(amountTypeEnum) * solidRecipe.GetConcentrationFactorOrDefault(),
                            amountTypeEnum); //multiplication
                    }

                    strengthenedSum += solidRecipe.GetAmount(amountTypeEnum);
                    break;
                }
            }
        }

        // Rescales the strengthed rows so their sum returns to originalSum, so only their proportions
        // change. Rows of 10 and 10 with factors 0.5 and 1 become 20 and 10 (sum 30), then 13.33
        // and 6.67 after dividing by 1.5. Skipped when the original sum is near zero or unchanged.
        if (Math.Abs(strengthenedSum - originalSum) > 1E-07 && Math.Abs(originalSum) > 1E-07)
        {
            double factor =
                strengthenedSum / originalSum; //the factor by which the sum is different from the original sum (through the factors applied to the pigments)
            foreach (ISolidRecipe solidRecipe in solidRecipeArray)
            {
                IngredientType type = solidRecipe.GetIngredientType();
                switch (type)
                {
                    case IngredientType.Binder:
                        continue;
                    case IngredientType.Colorant
                        when solidRecipe.GetIngredientColorGroup() == ColorGroup.White &&
                             fP.GetWeightMode() == WeightMode.WeightOfBinderAndWhite:
                        continue;
                    default:
                        solidRecipe.SetAmount(
                            solidRecipe.GetAmount(amountTypeEnum) / factor,
                            amountTypeEnum);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Plain sum of the given amount type over all rows, with no type filtering. A null row throws.
    /// </summary>
    public double GetTotalAmount(IEnumerable<ISolidRecipe> solidRecipes, AmountTypeEnum amountTypeEnum)
    {
        double result = 0;
        foreach (ISolidRecipe solidRecipe in solidRecipes)
        {
            double amount = solidRecipe.GetAmount(amountTypeEnum);
            result += amount;
        }

        return result;
    }

    /// <summary>
    /// Adds up the amounts of the combinatorics ingredients that are in the calculation into four
    /// totals, then picks one by formulation type and weight mode. For example, binder 40, leftover
    /// 10, white colorant 20 and solvent 30 give a sum of 100, binders of 50, whites of 20 and a
    /// conc total of 70. WeightOfBinderAndWhite then returns 70.
    /// </summary>
    public double GetFormulationAmount(IReadonlyCombinatoricsParameters combinatoricsParameters,
        IFormulationParameters formulationParameters, IndustryTypeSafe industry)
    {
        double sum = 0;
        double binders = 0;
        double whites = 0;
        double conc = 0;

        InkDisplayTypeSafe type = formulationParameters.GetInkDisplayTypeSafeOrDefault();
        // Outside the ink industry the Formulation amount is used. In the ink industry the amount
        // type is taken from the ink display type.
        var amountType = AmountType.Formulation;

        if (industry.IsInkIndustry)
        {
            amountType = AmountType.GetAmountTypeFromInkDisplayType(type.EnumType);
        }

        foreach (IReadonlyCombiParamIngredient crow in combinatoricsParameters.GetIngredients())
        {
            if (crow.GetIsInCalculation())
            {
                sum += crow.GetAmount(amountType.Enum);

                // Leftover rows count with the binders here.
                if (crow.GetIngredientTypeSafeOrDefault() == IngredientTypeSafe.Binder ||
                    crow.GetIngredientTypeSafeOrDefault() == IngredientTypeSafe.Leftover)
                {
                    binders += crow.GetAmount(amountType.Enum);
                }

                if (crow.GetIngredientTypeSafeOrDefault() == IngredientTypeSafe.Colorant &&
                    crow.GetColorGroupTypeSafeOrDefault() == ColorGroupTypeSafe.White)
                {
                    whites += crow.GetAmount(amountType.Enum);
                }

                // The conc total covers everything except TechBinder and Solvent rows, and it
                // feeds WeightOfClears.
                if (crow.GetIngredientTypeSafeOrDefault() != IngredientTypeSafe.TechBinder &&
                    crow.GetIngredientTypeSafeOrDefault() != IngredientTypeSafe.Solvent)
                {
                    conc += crow.GetAmount(amountType.Enum);
                }
            }
        }

        // DeltaE, WhiteBasis, an Undefined weight mode and any formulation type not listed leave
        // the result at 0.
        FORMULATION_TYPE form = formulationParameters.GetFormulationTypeOrDefault();

        double formulationAmount = 0;

        switch (form)
        {
            case FORMULATION_TYPE.DeltaE:
                break;
            case FORMULATION_TYPE.ColorBase:
            case FORMULATION_TYPE.ColorMatch:
                WeightMode weightModeTemp = formulationParameters.GetWeightMode();
                switch (weightModeTemp.Enum)
                {
                    case WeightMode.WeightModeEnum.Undefined:
                        break;
                    case WeightMode.WeightModeEnum.WeightOfInks:
                        formulationAmount = sum;
                        break;
                    case WeightMode.WeightModeEnum.WeightOfBinder:
                        formulationAmount = binders;
                        break;
                    case WeightMode.WeightModeEnum.WeightOfBinderAndWhite:
                        formulationAmount = binders + whites;
                        break;
                    case WeightMode.WeightModeEnum.WeightOfClears:
                        formulationAmount = conc;
                        break;
                    default:
                        // A weight mode outside the listed values throws instead of returning 0.
                        throw new ArgumentOutOfRangeException(nameof(weightModeTemp.Enum), weightModeTemp.Enum,
                            "Invalid weight mode.");
                }

                break;
            case FORMULATION_TYPE.RelDeltaE:
            case FORMULATION_TYPE.Bronzing:
                formulationAmount = sum;
                break;
            case FORMULATION_TYPE.WhiteBasis:
                break;
            case FORMULATION_TYPE.MultiColor:
            {
                // This is the same factor CalculateShot uses as its weight. For example, volume
                // 500 and fraction 0.5 give 1, so the totals pass through unchanged.
                double factor = formulationParameters.GetShotVolume() / 1000.0 /
                                formulationParameters.GetShotFraction();
                WeightMode weightMode = formulationParameters.GetWeightMode();
                switch (weightMode.Enum)
                {
                    case WeightMode.WeightModeEnum.Undefined:
                        break;
                    case WeightMode.WeightModeEnum.WeightOfInks:
                        formulationAmount = factor * sum;
                        break;
                    case WeightMode.WeightModeEnum.WeightOfBinder:
                        formulationAmount = factor * binders;
                        break;
                    case WeightMode.WeightModeEnum.WeightOfBinderAndWhite:
                        formulationAmount = factor * (binders + whites);
                        break;
                    case WeightMode.WeightModeEnum.WeightOfClears:
                        // formtotal doesn't count in multicolorformulation in assumption of the colorants pressed into a grid on a plate; everything else won't have it's own center
                        // 1 is the default of formtotal which is used for amountcalculation in cq
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(weightMode.Enum), weightMode.Enum,
                            "Invalid weight mode.");
                }

                break;
            }
        }

        return formulationAmount;
    }

    /// <summary>
    /// Expresses each amount as a percentage of amount by dividing by amount / 100. For example, 50
    /// of 250 becomes 20. An amount of 0 produces infinities or NaN.
    /// </summary>
    public void CalculatePercentage(IEnumerable<ISolidRecipe> solidRecipes, double amount,
        AmountTypeEnum amountTypeEnum)
    {
        double amo100 = amount / 100.0;
        foreach (ISolidRecipe solidRecipe in solidRecipes)
        {
            solidRecipe.SetAmount(solidRecipe.GetAmount(amountTypeEnum) / amo100, amountTypeEnum);
        }
    }

    /// <summary>
    /// Takes solvent from the non-fixed extender and binder rows in proportion to their HeavyInk
    /// amounts, then writes that solvent amount into the solvent row. For example, fillers at 60
    /// and 40 with a solvent amount of 20 get ratios 0.6 and 0.4 and become 48 and 32. The amount
    /// taken from the fillers equals the solvent amount that is set.
    /// </summary>
    public void AdjustViscosity(IPartialFormulation thisFormulation, ISamplePoco sampleRow,
        IFormulationParameters fP, IProgress<ProgressInformation> progress)
    {
        // make sure that sample has a solvent ingredient before trying to determine the necessary amount
        if (!sampleRow.GetHasSolvent())
        {
            sampleRow.AddSolvent();
        }

        // Read after AddSolvent so that the list holds the solvent row that SetSolvent fills at
        // the end.
        ISolidRecipe[] orderedSolidRecipes = sampleRow.GetOrderedSolidRecipes().ToArray();

        // get the current solid amount of the current sample
        double solidsofsample = orderedSolidRecipes.Where(i =>
                i.GetIngredientType() != IngredientType.Solvent && i.GetIngredientType() != IngredientType.Water)
            .Sum(i => i.GetAmount(AmountTypeEnum.HeavyInk));

        // find out tcabs oder trel
        double viscosity = fP.GetViscosityOrDefault();
        VISCOSITY_UNIT viscosityUnit = fP.GetViscosityUnitOrDefault();
        // Returns before the warnings are touched, so warnings stored earlier stay on the sample.
        if (!InkFormulationService.IsViscosityValid(viscosity))
        {
            Logger.Debug("No viscosity information available - no adjustment of viscosity possible.");
            return;
        }

        double solventAmount =
            viscosityService.CalculateTotalSolventAmount(sampleRow, viscosityUnit, AmountTypeEnum.HeavyInk,
                solidsofsample, viscosity, progress);

        // The two viscosity warnings are cleared only in this local copy. On the NaN return below,
        // SeWarning is never written back, so the stored warnings do not change.
        KeyValuePairs? warnings = KeyValuePairs.FromSerialString(sampleRow.SeWarning);
        warnings.Delete("ViscosityInfluencedBinderWarning");
        warnings.Delete("ViscosityWarning");

        if (double.IsNaN(solventAmount))
        {
            Logger.WarnFormat("Some properties are not correct, cannot calculate viscosity.");
            return;
        }

        // Fixed rows are left out, so they keep their amounts and receive no share of the
        // reduction.
        ISolidRecipe[] fillerRows = orderedSolidRecipes
            .Where(i => (i.GetIngredientType() == IngredientType.Extender ||
                         i.GetIngredientType() == IngredientType.Binder) &&
                        !i.GetIsFixedOrDefault()).ToArray();

        //calculate the ration coming from the solid amounts of the filler
        List<double> ratios = GetFillerRatios(AmountTypeEnum.HeavyInk, fillerRows);

        // reduce the binder amounts by the calculated ratio
        for (int i = 0; i < fillerRows.Length; i++)
        {
            ISolidRecipe recipeRow = fillerRows[i];
            double ratio = ratios[i];
            double amountToReduce = ratio * solventAmount;
            double fillerAmount = recipeRow.GetAmount(AmountTypeEnum.HeavyInk) - amountToReduce;
            // A negative amount is still written. The warning flags that the target viscosity
            // could not be reached from the fillers.
            if (fillerAmount < 0)
            {
                warnings.Put("ViscosityInfluencedBinderWarning", LiteralsResx.WARNING,
                    LiteralsResx.TargetViscosityTooLow);
            }

            recipeRow.SetAmount(fillerAmount, AmountTypeEnum.HeavyInk);
        }


        // A solvent amount at or near zero means no solvent could be added to lower the viscosity,
        // so the warning for a too-high target is set.
        if (solventAmount < 1e-8)
        {
            warnings.Put("ViscosityWarning", LiteralsResx.WARNING, LiteralsResx.TargetViscosityTooHigh);
        }

        sampleRow.SeWarning = warnings.ToSerialString();

        // Receives the ordered rows so that the solvent row added at the start gets solventAmount.
        SetSolvent(thisFormulation, orderedSolidRecipes, solventAmount);
    }

    /// <summary>
    /// Ratios of the fillers' own amounts, in the same order as the filler rows, so callers can
    /// index both arrays with the same index.
    /// </summary>
    private List<double> GetFillerRatios(AmountTypeEnum amountType, IReadOnlyCollection<ISolidRecipe> filler)
    {
        var amounts = filler.Select(i => i.GetAmount(amountType)).ToList();
        return GetRatiosInternal(filler, amounts);
    }

    /// <summary>
    /// Computes the factor from the total of the non-solvent rows but applies it to every row, the
    /// solvent included. For example, solids 80 and solvent 20 with a desired total of 100 give
    /// factor 1.25, so the rows become 100 and 25.
    /// </summary>
    public void ScaleInkTo(IEnumerable<ISolidRecipe> solidRecipes, double desiredTotal, AmountTypeEnum amountTypeEnum)
    {
        var solidRecipeArray = solidRecipes.ToArray();

        double solidTotal = 0;
        foreach (var x in solidRecipeArray)
        {
            if (x.GetIngredientType() != IngredientType.Solvent)
            {
                solidTotal += x.GetAmount(amountTypeEnum);
            }
        }

        // With no solids the factor would be undefined, so the method logs and leaves the rows
        // unchanged.
        if (solidTotal < 1E-07)
        {
            Logger.Error($"ScaleInkTo: Wrong solidTotal ({solidTotal})");
            return;
        }

        double factor = desiredTotal / solidTotal;
        ScaleAmounts(solidRecipeArray, amountTypeEnum, factor);
    }

    /// <summary>
    /// Only a HeavyInk amount combined with the WeightOfInks mode goes to ScaleInkTo, which leaves
    /// solvent out of the base total. Every other case goes to ScaleNonInkTo.
    /// </summary>
    public void ScaleTo(IEnumerable<ISolidRecipe> solidRecipes, double desiredTotal, WeightMode weightMode,
        AmountTypeEnum amountTypeEnum)
    {
        if (AmountTypeEnum.HeavyInk == amountTypeEnum || AmountTypeEnum.HeavyInk == amountTypeEnum)
        {
            if (weightMode is not null && WeightMode.WeightOfInks == weightMode)
            {
                ScaleInkTo(solidRecipes, desiredTotal, amountTypeEnum);
                return;
            }
        }

        //otherwise legacy version
        ScaleNonInkTo(solidRecipes, desiredTotal, weightMode, amountTypeEnum);
    }

    /// <summary>
    /// Uses the total of all rows, or the binder-group total in the binder modes, as the base, then
    /// multiplies every row by desiredTotal / base. For example, in WeightOfBinderAndWhite mode,
    /// binder 20, white 10 and colorant 70 with a desired total of 60 give factor 2, so the rows
    /// become 40, 20 and 140.
    /// </summary>
    private void ScaleNonInkTo(IEnumerable<ISolidRecipe> solidRecipes, double desiredTotal,
        WeightMode weightMode,
        AmountTypeEnum amountTypeEnum)
    {
        var solidRecipeArray = solidRecipes.ToArray();

        bool isBinderMode = weightMode == WeightMode.WeightOfBinder || weightMode == WeightMode.WeightOfBinderAndWhite;
        double solidTotal = 0;
        double processTotal = 0;
        for (int i = 0; i < solidRecipeArray.Length; i++)
        {
            ISolidRecipe x = solidRecipeArray[i];
            double amo = x.GetAmount(amountTypeEnum);
            solidTotal += amo;

            if (isBinderMode)
            {
                IngredientType type = x.GetIngredientType();
                // Here a Leftover counts only at array index 0, the first row. A white row counts
                // by colour group whatever its ingredient type.
                if (type == IngredientType.Binder || (type == IngredientType.Leftover && i == 0) ||
                    (weightMode == WeightMode.WeightOfBinderAndWhite && x.GetIngredientColorGroup() == ColorGroup.White))
                {
                    processTotal += amo;
                }
            }
        }

        // An empty total, or an empty binder group in a binder mode, would divide by zero, so the
        // method logs and leaves the rows unchanged.
        if (solidTotal < 1E-07 || (isBinderMode && processTotal < 1E-07))
        {
            Logger.Error($"ScaleNonInkTo: Wrong solidTotal ({solidTotal})");
            return;
        }

        double factor = isBinderMode ? desiredTotal / processTotal : desiredTotal / solidTotal;

        ScaleAmounts(solidRecipeArray, amountTypeEnum, factor);
    }

    /// <summary>
    /// Multiplies the chosen amount type of every row by the same factor.
    /// </summary>
    private static void ScaleAmounts(IEnumerable<ISolidRecipe> recipeRows, AmountTypeEnum amountTypeEnum, double factor)
    {
        foreach (ISolidRecipe row in recipeRows)
        {
            double amount = row.GetAmount(amountTypeEnum);
            row.SetAmount(factor * amount, amountTypeEnum);
        }
    }

    /// <summary>
    /// Gives the solvent amount back to the Binder rows in proportion to their HeavyInk amounts,
    /// then removes the solvent row. Only Binder rows receive it, fixed ones included, and
    /// extenders keep their amounts. For example, binders at 48 and 32 with solvent 20 get ratios
    /// 0.6 and 0.4 and become 60 and 40.
    /// </summary>
    public void RevertViscosityAdjustment(ISamplePoco sampleRow)
    {
        AmountType amountType = AmountType.HeavyInk;

        ISolidRecipe[] solidEntities = sampleRow.GetOrderedSolidRecipes().ToArray();

        ISolidRecipe solventEntity = solidEntities.FirstOrDefault(i => i.GetIngredientType() == IngredientType.Solvent);

        // Without a solvent row there is nothing to give back, so the sample is left unchanged.
        if (solventEntity is null)
        {
            Logger.WarnFormat("No solvent in sample.");
            return;
        }


        double prevSolvent = solventEntity.GetAmount(amountType.Enum);
        //set solvent to unadjusted amount
        solventEntity.SetAmount(0, amountType.Enum);

        // Filters the rows in the same order as the filler list below, so the ratios line up with
        // the filler rows by index.
        List<double> bindramounts = GetBinderAmounts(solidEntities, amountType.Enum);

        List<ISolidRecipe> filler =
            solidEntities.Where(i => i.GetIngredientType() == IngredientType.Binder).ToList();

        List<double> ratio = GetRatiosInternal(filler, bindramounts);


        double sumOfSolids1;

        // The new binder total is the old binder total plus the solvent that was removed.
        sumOfSolids1 = solidEntities.Where(i => i.GetIngredientType() == IngredientType.Binder).Sum(i =>
                           i.GetAmount(amountType.Enum)) +
                       prevSolvent; //the amount of solids which can be suspended (remember that the solids here are in ink percentage!)

        for (int i = 0; i < filler.Count; i++)
        {
            filler[i].SetAmount(sumOfSolids1 * ratio[i], amountType.Enum);
        }

        // The solvent row is removed only after its amount has been read and given back.
        sampleRow.RemoveSolvent();
    }

    /// <summary>
    /// HeavyInk or other amounts of the Binder rows only, in row order.
    /// </summary>
    public List<double> GetBinderAmounts(ISolidRecipe[] solidRecipes, AmountTypeEnum amountTypeEnum)
    {
        List<double> result = new List<double>();
        foreach (ISolidRecipe i in solidRecipes.Where(i => i.GetIngredientType() == IngredientType.Binder))
        {
            result.Add(i.GetAmount(amountTypeEnum));
        }

        return result;
    }

    /// <summary>
    /// Turns amounts into shares of their sum, in the same order. For example, 30 and 20 give 0.6
    /// and 0.4. The filler collection is used only for its count when the sum is near zero, so
    /// amounts and filler must have the same length.
    /// </summary>
    public List<double> GetRatiosInternal(IReadOnlyCollection<ISolidRecipe> filler, List<double> amounts)
    {
        var solidratios = new List<double>();
        double sumOfSolids =
            amounts.Sum(); //the amount of solids which can be suspended (remember that the solids here are in ink percentage!)

        // For example, four rows at zero get 0.25 each. An empty filler list returns an empty
        // list.
        if (sumOfSolids < 1E-07) //no solid -> everything is 0 --> choose uniform distribution to fill the solid up
        {
            int count = filler.Count;
            Logger.Debug(
                "All items are probably set to zero. We make an equal distribution to fill up.");
            for (int i = 0; i < count; i++)
            {
                solidratios.Add(1.0 / count);
            }
        }
        else
        {
            foreach (double amount in amounts)
            {
                // Calculate the ratio of the amount on the sum.
                solidratios.Add(amount / sumOfSolids); // e.g. filler1 = 30, filler2 = 20, totalsum = 50 --> 30/50, 20/50
            }
        }

        return solidratios;
    }
}
