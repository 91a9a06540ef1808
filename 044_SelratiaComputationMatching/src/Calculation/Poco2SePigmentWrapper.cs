/*
 * Converts a matching ingredient set, together with combinatorics, formulation and expert system
 * settings, into the pigment DTO list the scientific engine takes, with one entry per ingredient
 * in the set's order. The public entry points have the factory build the ingredient set, wrap it
 * with the settings in a PigmentWrapperContainer, and hand it to GetSePigmentDtos. That method
 * first builds each pigment from its ingredient row (properties, config, optical data,
 * combinatorics limits and expert data), then links attached ingredients to their parents. Last,
 * it applies pigment load and batch correction constraints, and the load step can overwrite the
 * shared SumLimits object in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Domain;
using Selratia.Computation.Matching.Extensions;
using Selratia.Computation.Matching.Factories;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Computation;
using Selratia.ScientificEngine.Abstractions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Computation.Matching.Calculation;

public class Poco2SePigmentWrapper : IPoco2SePigmentWrapper
{
    /// <summary>
    /// Builds the matching ingredient sets that the public entry points convert; the conversion
    /// itself reads only the container it is given.
    /// </summary>
    private readonly MatchingIngredientSetFactory ingredientSetFactory;

    [DInject]
    public Poco2SePigmentWrapper(
        MatchingIngredientSetFactory ingredientSetFactory)
    {
        this.ingredientSetFactory = ingredientSetFactory;
    }

    /// <summary>
    /// Returns for an ingredient set sorted pigment ingredient wrappers in Se format.
    /// </summary>
    public List<ColibriPigmentDto> GetSePigmentDtos(PigmentWrapperContainer pigmentWrapperContainer)
    {
        // Checked before anything else, because the per-pigment build and the constraint passes
        // below all dereference CombinatoricsParameters without further null checks.
        if (pigmentWrapperContainer.CombinatoricsParameters == null)
        {
            throw new ApplicationException("Combinatorics Parameters in PigWrapperContainer is null");
        }

        // An empty set yields null, not an empty list, so callers must handle null.
        if (pigmentWrapperContainer.IngredientSet.MatchingIngredients.Count == 0)
        {
            return null;
        }

        // Each pigment's list position equals its ingredient index, and the anchor and parent
        // links set below rely on that.
        List<ColibriPigmentDto> sePigmentList = pigmentWrapperContainer.IngredientSet.MatchingIngredients
            .Select((_, index) => GetSePigment(pigmentWrapperContainer, index)).ToList();

        // Maps ingredient Oid to list index so attachments can be resolved to positions; duplicate
        // Oids in the set would make ToDictionary throw.
        IDictionary<Guid, int> guidToIngredientNumber = pigmentWrapperContainer.IngredientSet.MatchingIngredients.Select(
                (ingredient, index) => (index, ingredient.Oid))
            .ToDictionary(p => p.Oid, p => p.index);

        // Each attachment ties an ingredient to a parent ingredient with a ratio. It is applied
        // only when the attached ingredient is in the set and the parent is in the combinatorics
        // parameters and marked as in calculation.
        foreach (IReadOnlyAttachedIngredient attachedIngredient in pigmentWrapperContainer.CombinatoricsParameters
            .AttachedIngredients)
        {
            MatchingIngredientSet.Ingredient ingredientRow =
                pigmentWrapperContainer.IngredientSet.MatchingIngredients.FirstOrDefault(i =>
                    i.Oid == attachedIngredient.IngredientOid);

            IReadonlyCombiParamIngredient combiIngredient = pigmentWrapperContainer.CombinatoricsParameters
                .GetIngredients().FirstOrDefault(i => i.IngredientOid == attachedIngredient.ParentIngredientOid);
            if (ingredientRow != null && combiIngredient != null && combiIngredient.GetIsInCalculation())
            {
                int pig = guidToIngredientNumber[attachedIngredient.IngredientOid];
                int pigBind = guidToIngredientNumber[attachedIngredient.ParentIngredientOid];
                // The parent's component type picks the link: a binder parent makes the pigment
                // fixed relative to the binder, and any other parent adds a parent entry to the
                // pigment.
                if (sePigmentList[pigBind].PigmentDto.config.component_type == ComponentType.BINDER)
                {
                    switch ((SE_INGREDIENT_CONSTRAINT)sePigmentList[pig].PigmentDto.fix)
                    {
                        case SE_INGREDIENT_CONSTRAINT.NONE:
                        case SE_INGREDIENT_CONSTRAINT.FIXED_SINGLE:
                            //Fixed constant binders
                            int tmp;
                            // When the attached ingredient sits at index 0, the roles are swapped
                            // so index 0 becomes the anchor. For example, pig 0 and pigBind 3
                            // become pig 3 anchored to 0.
                            if (pig == 0)
                            {
                                //Toning base case
                                tmp = pigBind;
                                pigBind = pig;
                                pig = tmp;
                            }

                            sePigmentList[pig].PigmentDto.fix = (int)SE_INGREDIENT_CONSTRAINT.FixToBinderRel;
                            sePigmentList[pig].PigmentDto.anchor = pigBind;
                            // The relative amount is the ratio over the parent percentage; for
                            // example, Ratio 2 and ParentPercentage 50 give 0.04.
                            sePigmentList[pig].PigmentDto.amount = attachedIngredient.Ratio /
                                                                   attachedIngredient.ParentPercentage;
                            sePigmentList[pig].PigmentDto.pot = new int[4];

                            break;
                    }
                }
                else
                {
                    switch ((SE_INGREDIENT_CONSTRAINT)sePigmentList[pig].PigmentDto.fix)
                    {
                        case SE_INGREDIENT_CONSTRAINT.NONE:
                        case SE_INGREDIENT_CONSTRAINT.FIXED_SINGLE:
                        case SE_INGREDIENT_CONSTRAINT.Parent:
                            //Fixed constant tints
                            sePigmentList[pig].PigmentDto.fix = (int)SE_INGREDIENT_CONSTRAINT.Parent;

                            // The parent arrays were sized to the total attachment count in
                            // GetSePigment, and each attachment raises one pigment's counter by
                            // one at most, so the slot index stays within the arrays.
                            sePigmentList[pig].PigmentDto.no_of_parent_pigs++;
                            int ParentPigNo = sePigmentList[pig].PigmentDto.no_of_parent_pigs - 1;
                            sePigmentList[pig].PigmentDto.parent_pigments[ParentPigNo] = pigBind;
                            sePigmentList[pig].PigmentDto.parent_pigment_ratios[ParentPigNo] =
                                attachedIngredient.Ratio / attachedIngredient.ParentPercentage;

                            sePigmentList[pig].PigmentDto.pot = new[] { 1, 0, 0, 0 };
                            break;
                    }
                }
            }
        }

        // Load constraints count as enforced when no SumLimits exist or when their flag asks for
        // it.
        bool enforceConstraintsInCorrection = pigmentWrapperContainer.CombinatoricsParameters.SumLimits == null
                                              || pigmentWrapperContainer.CombinatoricsParameters.SumLimits
                                                  .EnforceConstraintsInCorrection;

        // Load constraints are skipped only in matching mode with enforcement off. Both operands
        // are plain booleans, so the non-short-circuit operator changes nothing.
        if (pigmentWrapperContainer.RecipeWizardMode != RECIPE_WIZARD_MODE.MATCHING |
            enforceConstraintsInCorrection)
        {
            SetPigmentLoadOptimizationConstraints(sePigmentList, pigmentWrapperContainer);
        }

        // Runs after the load constraints, so a fix set on index 0 by that step keeps index 0 out
        // of the batch limits, which apply only to pigments with a zero fix.
        if (pigmentWrapperContainer.RecipeWizardMode == RECIPE_WIZARD_MODE.MATCHING &&
            pigmentWrapperContainer.FormulationParameters != null &&
            pigmentWrapperContainer.FormulationParameters.GetBatchCorrectionModeOrDefault() !=
            BatchCorrectionMode.NoBatchCorrection)
        {
            SetBatchCorrectionConstraints(sePigmentList, pigmentWrapperContainer.CombinatoricsParameters,
                pigmentWrapperContainer.FormulationParameters);
        }

        return sePigmentList;
    }

    /// <summary>
    /// Builds one engine pigment for the ingredient at pigIndex. Combinatorics limits come after
    /// the base properties, and expert data comes last so it can clear the pot flags set before it.
    /// </summary>
    private ColibriPigmentDto GetSePigment(PigmentWrapperContainer pigmentWrapperContainer, int pigIndex)
    {
        PigmentDto sePig = new((int)pigmentWrapperContainer.IngredientSet.ScientificEngineFormat);

        // Every pigment gets parent arrays sized to the total attachment count, filled with -1 for
        // no parent. With no attachments the arrays are not allocated, and the link loop then
        // never touches them.
        int attachedIngredientCount =
            pigmentWrapperContainer.CombinatoricsParameters.AttachedIngredients?.Count ??
            0; //Optimized for large files
        if (attachedIngredientCount > 0)
        {
            sePig.parent_pigment_ratios = new double[attachedIngredientCount];
            sePig.parent_pigments = new int[attachedIngredientCount];
            for (int i = 0; i < attachedIngredientCount; i++)
            {
                sePig.parent_pigments[i] = -1; //no parent pigment
            }
        }

        //Set pigment values
        var ingredientRow = pigmentWrapperContainer.IngredientSet.MatchingIngredients[pigIndex];
        SetPigmentProperties(sePig, ingredientRow, pigIndex);
        var opticalDataIn = ingredientRow.OpticalData;

        sePig.config = GetPigmentConfigDto(pigmentWrapperContainer.IngredientSet, ingredientRow, pigIndex);
        // Without optical data the DTO keeps the optical data it was constructed with.
        if (opticalDataIn != null)
        {
            sePig.optical_data = ingredientRow.OpticalData.ToDto(ingredientRow.Strength);
        }

        ApplyCombinatoricsParameters(sePig, pigmentWrapperContainer, ingredientRow);
        SetExpertSystemData(sePig, pigmentWrapperContainer, pigIndex);

        // The bandpass state travels beside the DTO and is Unknown when the ingredient has no
        // optical data.
        return new ColibriPigmentDto(sePig, opticalDataIn?.BandpassCorrected ?? BandpassCorrectedState.Unknown);
    }

    /// <summary>
    /// builds spectral preparation objects for matching and/or dkss calculations
    /// </summary>
    public List<ColibriBasicPigmentDto> GetBasicPigmentDtos(MatchingIngredientSet ingredientSet)
    {
        // Like GetSePigmentDtos, an empty set yields null rather than an empty list.
        if (ingredientSet.MatchingIngredients.Count == 0)
        {
            return null;
        }

        return ingredientSet.MatchingIngredients.Select((ingredient, index) =>
        {
            // Null ingredient entries map to null results, so output positions still line up with
            // ingredient indexes.
            if (ingredient == null)
            {
                return null;
            }

            return GetBasicPigmentDto(ingredientSet, index);
        }).ToList();
    }

    private ColibriBasicPigmentDto GetBasicPigmentDto(MatchingIngredientSet ingredientSet, int pigIndex)
    {
        int format = (int)ingredientSet.ScientificEngineFormat;
        MatchingIngredientSet.Ingredient ingredientRow = ingredientSet.MatchingIngredients[pigIndex];

        // Falls back to an optical data DTO created for the set's format when the ingredient has
        // none.
        BasicPigmentDto pigmentDto = new(
            GetPigmentConfigDto(ingredientSet, ingredientRow, pigIndex),
            ingredientRow.OpticalData != null
                ? ingredientRow.OpticalData.ToDto(ingredientRow.Strength)
                : PigmentOpticalDataDto.Create(format));

        return new ColibriBasicPigmentDto(
            pigmentDto.config,
            new ColibriPigmentOpticalDataDto(
                pigmentDto.optical_data,
                ingredientRow.OpticalData?.BandpassCorrected ?? BandpassCorrectedState.Unknown));
    }

    /// <summary>
    /// Narrows the low and high limits of unfixed pigments around their fixed concentration for
    /// batch correction. Binders are included only in Extended mode.
    /// </summary>
    private static void SetBatchCorrectionConstraints(IEnumerable<ColibriPigmentDto> pigments,
        IReadonlyCombinatoricsParameters combinatoricsParameters, IReadOnlyFormulationParameters formulationParameters)
    {
        // The default keeps at least half of the fixed concentration as the lower bound.
        double concentrationRestriction = 0.5;
        BatchCorrectionMode batchCorrectionMode = BatchCorrectionMode.On;

        if (formulationParameters != null)
        {
            if (formulationParameters.GetBatchAdditionType() == BATCH_ADDITION_TYPE.ABSOLUTE)
            {
                // For absolute additions the factor comes from the addition limit; for example,
                // limit 10 gives 50 + 9 = 59 and a factor of 1 / 1.59, about 0.629.
                double oldConcentration = 50 + formulationParameters.GetBatchAdditionLimit() * 0.9;
                concentrationRestriction = 1 / (1 + oldConcentration / 100);
            }

            batchCorrectionMode = formulationParameters.GetBatchCorrectionModeOrDefault();
        }

        if (pigments == null)
        {
            return;
        }

        foreach (ColibriPigmentDto pigment in pigments)
        {
            // A fix within 1E-06 of zero counts as unconstrained; pigments fixed by earlier steps
            // keep their own limits.
            if (Math.Abs(pigment.PigmentDto.fix) <= 1E-06 &&
                (pigment.PigmentDto.config.component_type != ComponentType.BINDER ||
                 batchCorrectionMode == BatchCorrectionMode.Extended))
            {
                var combiPigment =
                    combinatoricsParameters.GetIngredients().FirstOrDefault(i =>
                        i.IngredientOid == pigment.PigmentDto.config.guid);
                if (combiPigment != null)
                {
                    // Limits are only ever tightened. For example, FixConc 5 with factor 0.5
                    // raises low to at least 2.5 and lowers high to at most 51, and high is capped
                    // at 100.
                    pigment.PigmentDto.low = Math.Max(pigment.PigmentDto.low,
                        combiPigment.FixConc * concentrationRestriction);
                    pigment.PigmentDto.high = Math.Min(pigment.PigmentDto.high, combiPigment.FixConc * 10 + 1);
                    if (pigment.PigmentDto.high > 100)
                    {
                        pigment.PigmentDto.high = 100;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Turns the SumLimits binder and colorant load settings into a constraint on the pigment at
    /// index 0. It writes corrected limit values back into the SumLimits object, so the caller's
    /// combinatorics parameters change as well.
    /// </summary>
    private static void SetPigmentLoadOptimizationConstraints(List<ColibriPigmentDto> pigment,
        PigmentWrapperContainer pigmentWrapperContainer)
    {
        // Without SumLimits there is nothing to enforce, and Extended batch correction in matching
        // mode also skips the load constraint.
        if (pigmentWrapperContainer.CombinatoricsParameters.SumLimits == null)
        {
            return; //There are no pigment load constraints
        }

        //batch Correction ignores pigLoad constraint
        if (pigmentWrapperContainer.RecipeWizardMode == RECIPE_WIZARD_MODE.MATCHING &&
            pigmentWrapperContainer.FormulationParameters != null &&
            pigmentWrapperContainer.FormulationParameters.GetBatchCorrectionModeOrDefault() ==
            BatchCorrectionMode.Extended)
        {
            return; //There are no pigment load constraints in case of batch correction
        }

        //There are pigment load constraints
        ISumLimits combiStandardGroup = pigmentWrapperContainer.CombinatoricsParameters.SumLimits;

        PIGMENT_OPTIMIZATION_MODE colorantOpt = combiStandardGroup.ColorantLimitsOptimizationMode;
        PIGMENT_OPTIMIZATION_MODE binderOpt = combiStandardGroup.BinderLimitsOptimizationMode;

        if (binderOpt == PIGMENT_OPTIMIZATION_MODE.OPTIMIZATION_WITHIN_LIMITS)
        {
            // Keeps the lower bounds reachable within 100 percent. For example, BinderLower 60
            // with ColorantsLower 50 sums to 110, and ColorantsUpper 70 then resets BinderLower to
            // 30.
            if (combiStandardGroup.BinderLower + combiStandardGroup.ColorantsLower > 100)
            {
                combiStandardGroup.BinderLower = 100 - combiStandardGroup.ColorantsUpper;
            }

            // Likewise, when the upper bounds cannot reach 100 together, BinderUpper is taken as
            // 100 minus ColorantsLower.
            if (combiStandardGroup.BinderUpper + combiStandardGroup.ColorantsUpper < 100)
            {
                combiStandardGroup.BinderUpper = 100 - combiStandardGroup.ColorantsLower;
            }
        }

        // A fixed binder share is forced to complete 100 with the colorant share; for example,
        // ColorantsFix 20 makes BinderFix 80.
        if (binderOpt == PIGMENT_OPTIMIZATION_MODE.FIXED && Math.Abs(100 - combiStandardGroup.BinderFix -
                combiStandardGroup.ColorantsFix) > 0.000001)
        {
            combiStandardGroup.BinderFix = 100 - combiStandardGroup.ColorantsFix;
        }

        // Only index 0 receives the load constraint, and only when no attachment or fix has
        // already constrained it.
        var ingredient = pigment[0];
        if (ingredient.PigmentDto.fix != (double)SE_INGREDIENT_CONSTRAINT.NONE)
        {
            return; //then Fix/ParentFix/FixRel constraint is set therefore not needed
        }

        // Applies only when colorants are freely optimized and the binder mode ranks above plain
        // optimization in the enum order: a fixed binder gets FixRel with the BinderFix amount,
        // and the other binder modes get Scaled with the binder bounds.
        if (colorantOpt == PIGMENT_OPTIMIZATION_MODE.OPTIMIZATION && binderOpt > PIGMENT_OPTIMIZATION_MODE.OPTIMIZATION)
        {
            ingredient.PigmentDto.fix = binderOpt == PIGMENT_OPTIMIZATION_MODE.FIXED
                ? (int)SE_INGREDIENT_CONSTRAINT.FixRel
                : (int)SE_INGREDIENT_CONSTRAINT.Scaled;

            if (binderOpt == PIGMENT_OPTIMIZATION_MODE.FIXED)
            {
                ingredient.PigmentDto.amount = combiStandardGroup.BinderFix;
            }
            else
            {
                ingredient.PigmentDto.low = combiStandardGroup.BinderLower;
                ingredient.PigmentDto.high = combiStandardGroup.BinderUpper;
            }

            // Every pigment must be present in the combinatorics ingredients here, otherwise an
            // exception is thrown. Binders are marked as used.
            foreach (var t in pigment)
            {
                //Mark all used ingredients to prevent a filter in the SE
                var combiPigment =
                    pigmentWrapperContainer.CombinatoricsParameters.GetIngredients().FirstOrDefault(i =>
                        i.IngredientOid == t.PigmentDto.config.guid);

                if (combiPigment == null)
                {
                    throw new ApplicationException($"Could not find Ingredient '{t.PigmentDto.config.guid}' in ColorantSet.");
                }

                if (combiPigment.GetIngredientTypeSafeOrDefault().EnumType == IngredientType.Binder)
                {
                    t.PigmentDto.used = true;
                }
            }
        }
    }

    /// <summary>
    /// Combinatorics Parameters to Pigment
    /// </summary>
    private void ApplyCombinatoricsParameters(PigmentDto pig, PigmentWrapperContainer pigmentWrapperContainer,
        MatchingIngredientSet.Ingredient ingredientRow)
    {
        // Ingredients missing from the combinatorics parameters get all-zero pot flags and keep
        // the cost, limits and fix from their defaults.
        var combiPigment =
            pigmentWrapperContainer.CombinatoricsParameters.GetIngredients().FirstOrDefault(i =>
                i.IngredientOid == ingredientRow.Oid);
        if (combiPigment == null)
        {
            pig.pot = new[] { 0, 0, 0, 0 };
            return;
        }

        // The pot flags are, in order, mandatory, Pot1, Pot2 and Pot3, each as 0 or 1.
        pig.pot = new[]
        {
            combiPigment.Mandatory ? 1 : 0,
            combiPigment.Pot1 ? 1 : 0,
            combiPigment.Pot2 ? 1 : 0,
            combiPigment.Pot3 ? 1 : 0
        };

        // A fix-formulation ingredient is fixed even without its Fix flag, and its limits are
        // converted against a base of 100.
        bool isFixFormulationCase = combiPigment.FixFormulationConcentration ?? false;

        pig.cost = (double)combiPigment.Price;
        pig.low = ToConcentration(combiPigment.LowConcLimit, pigmentWrapperContainer, ingredientRow,
            isFixFormulationCase);
        pig.high = ToConcentration(combiPigment.UpperConcLimit, pigmentWrapperContainer, ingredientRow,
            isFixFormulationCase);

        // Fixed pigments get fix 1 with the converted fixed concentration as their amount. The
        // link loop in GetSePigmentDtos reads this value later and may overwrite it.
        if (combiPigment.Fix || isFixFormulationCase)
        {
            pig.fix = 1;
            pig.amount = ToConcentration(combiPigment.FixConc, pigmentWrapperContainer, ingredientRow,
                isFixFormulationCase);
        }
    }

    /// <summary>
    /// Converts a limit or fixed value into the engine's concentration, using the container's
    /// formulation parameters, volumetric flag and SumLimits.
    /// </summary>
    public double ToConcentration(double value, PigmentWrapperContainer pigmentWrapperContainer,
        MatchingIngredientSet.Ingredient ingredient, bool isFixFormulationCase)
    {
        return ToConcentrationInternal(value, pigmentWrapperContainer.FormulationParameters, ingredient,
            pigmentWrapperContainer.IngredientSet.Volumetric, isFixFormulationCase,
            pigmentWrapperContainer.CombinatoricsParameters.SumLimits);
    }

    private static double ToConcentrationInternal(double value, IReadOnlyFormulationParameters formulationParameters,
        MatchingIngredientSet.Ingredient ingredient, bool volumetric, bool isFixFormulationCase,
        ISumLimits sumLimits)
    {
        // In Relative mode, values pass through unchanged.
        MinMaxFixMode minMaxFixMode = MinMaxFixMode.FromEnum(formulationParameters.GetMinMaxFixModeEnum());
        if (minMaxFixMode.Equals(MinMaxFixMode.Relative))
        {
            return value;
        }

        PIGMENT_OPTIMIZATION_MODE? binderLimitOptimizationMode = sumLimits?.BinderLimitsOptimizationMode;
        // A binder load constraint within limits or fixed also passes values through unchanged.
        // When absolute limits are set at the same time, only an info message is logged and the
        // load constraint takes precedence.
        if (binderLimitOptimizationMode.HasValue && binderLimitOptimizationMode.Value is
                PIGMENT_OPTIMIZATION_MODE.OPTIMIZATION_WITHIN_LIMITS or PIGMENT_OPTIMIZATION_MODE.FIXED)
        {
            if (minMaxFixMode.Equals(MinMaxFixMode.Absolute))
            {
                ServiceLocator.ObjectFactory.CreateLogger<Poco2SePigmentWrapper>().Info(
                    "There is a pigment load constraint defined, but in the same time an absolute ingredient limit is defined. This is not possible. The pigment load constraint is only considered here.");
            }

            return value;
        }

        if (formulationParameters.IsMinMaxFixModePossible(volumetric))
        {
            IngredientType currentIngredientType = ingredient.IngredientType;

            double baseConcentration;

            // The base is 100 for fix formulation, the binder concentration for binders, and the
            // ingredient concentration for anything else.
            if (isFixFormulationCase)
            {
                baseConcentration = 100;
            }
            else if (currentIngredientType == IngredientType.Binder)
            {
                baseConcentration = ingredient.BindConc;
            }
            else
            {
                baseConcentration = ingredient.Conc;
            }

            double canSize = formulationParameters.GetCanSize();

            //when formulate could size and volumetric on then concentration of each ingredient is computed w.r.t. base
            if (formulationParameters.GetFormulationTypeOrDefault() == FORMULATION_TYPE.Can && volumetric)
            {
                // Scales the value from the can size to the base; for example, value 2, can size 4
                // and base 50 give 25.
                return value / canSize * baseConcentration;
            }
            //when formulate could size and weight on then concentration of each ingredient is computed w.r.t. base
            else if (formulationParameters.GetFormulationTypeOrDefault() == FORMULATION_TYPE.BatchWeight &&
                     !volumetric)
            {
                return value / canSize * baseConcentration;
            }
        }

        throw new NotImplementedException();
    }

    /// <summary>
    /// It sets the expert data for a given pigment, if expert system is switched on.
    /// The valid expert system keys for a pigment are combined and written.
    /// </summary>
    private void SetExpertSystemData(PigmentDto pig, PigmentWrapperContainer pigmentWrapperContainer, int pigIndex)
    {
        // Expert data is written only when expert parameters exist and the expert system is on;
        // otherwise the pigment is left as it is.
        IReadOnlyExpertSystemParameters eP = pigmentWrapperContainer.ExpertSystemParameters;
        if (eP == null || !eP.IsExpertSystemSwitchedOn)
        {
            return;
        }

        var ingredient = pigmentWrapperContainer.IngredientSet.MatchingIngredients[pigIndex];

        // Non-binders after index 0 get their color group number and expert code. A null code,
        // meaning the ingredient failed a limit, clears its pot flags and expert data.
        if (pigIndex > 0 && ingredient.IngredientType != IngredientType.Binder)
        {
            string expertCode = ExpertCode(eP, ingredient.ExpertKeys);
            if (expertCode == null)
            {
                pig.pot = new[] { 0, 0, 0, 0 };
                pig.expert_data = "";
            }
            else
            {
                pig.expert_data = ((int)ingredient.ColorGroup).ToString() + " " + expertCode;
            }
        }
        else
        {
            // Index 0 and binders use the default application's TreatAs value instead. If
            // ExpertCode returns null here, the concatenation simply leaves the code part empty.
            IReadOnlyExpertApplication eA = eP.GetDefaultApplication();
            if (eA != null)
            {
                string expertCode = ExpertCode(eP, ingredient.ExpertKeys);

                pig.expert_data = eA.TreatAs + " " +
                                  expertCode;
            }
            else
            {
                pig.expert_data = "0";
            }
        }
    }

    /// <summary>
    /// Builds "key value" pairs joined by ", " for the expert keys that the default parameters
    /// know. Keys the ingredient lacks take their default values; for example, A = 3 plus a missing
    /// B with default 0 gives "A 3, B 0".
    /// </summary>
    private string ExpertCode(IReadOnlyExpertSystemParameters eP,
        IEnumerable<MatchingIngredientSet.ExpertKey> ingredientExpertKey)
    {
        // Only expert keys listed in the default parameters are relevant; any other keys the
        // ingredient carries are dropped.
        HashSet<Guid> relevantExpertKeys =
            eP.GetDefaultParameters().Select(e => e.ExpertKeyOid).ToHashSet();

        List<MatchingIngredientSet.ExpertKey> ingredientRelevantExpertKeys =
            ingredientExpertKey.Where(e => relevantExpertKeys.Contains(e.Oid)).ToList();

        //get all available expert key guids for ingredient
        HashSet<Guid> availableExpertKeys = ingredientRelevantExpertKeys.Select(e => e.Oid).ToHashSet();

        //any parameters that are not available by keys + keys are missing -> default value
        var missingParameters = eP.GetDefaultParameters()
            .Where(d => !availableExpertKeys.Contains(d.ExpertKeyOid)).Select(d =>
                new MatchingIngredientSet.ExpertKey { Oid = d.ExpertKeyOid, Key = d.ExpertKey, Value = d.DefaultValue });

        //concat ingredient keys with default value keys
        List<MatchingIngredientSet.ExpertKey> expKeys =
            ingredientRelevantExpertKeys.Concat(missingParameters).ToList();
        if (expKeys.Count == 0)
        {
            return string.Empty;
        }

        StringBuilder expertCode = new StringBuilder();
        foreach (var k in expKeys)
        {
            // The invariant culture keeps decimal points fixed, whatever the thread's culture.
            expertCode.Append(k.Key + " " + k.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) +
                              ", ");
        }

        expertCode.Remove(expertCode.Length - 2, 2); //remove last comma and whitespace to avoid Export problems

        // When the default application keeps bad ingredients, the code is returned without
        // checking limits.
        if (eP.GetDefaultApplication()?.KeepBadIngredientsOrDefault == true)
        {
            return expertCode.ToString();
        }

        var limitKinds = eP.GetDefaultParameters().ToDictionary(p => p.ExpertKeyOid, p => p.LimitKind);
        //Only move ingredient to keep, if the limit is 0% (within a small rounding error) or 100% (within a small rounding error)
        foreach (var (k, limitKind) in expKeys.Select(e => (e, limitKinds[e.Oid])))
        {
            switch (limitKind)
            {
                case EXPERT_LIMITKIND.SameMax100:
                    if (!(k.Value >= 100d))
                    {
                        continue;
                    }

                    break;
                case EXPERT_LIMITKIND.SameMin0:
                    if (!(k.Value <= 0.000005d))
                    {
                        continue;
                    }

                    break;
                case EXPERT_LIMITKIND.Both:
                    continue;
                default:
                    continue;
            }

            return null; //put pigment away no typ
        }

        return expertCode.ToString();
    }

    /// <summary>
    /// Assign specific pigment properties from Selratia to SE format
    /// </summary>
    public PigmentConfigDto GetPigmentConfigDto(IIngredientSet ingredientSet,
        IIngredientSet.IIngredient ingredient, int index)
    {
        // Collects the per-ingredient engine configuration: identity, model, format, component
        // type by position, calibration titer, concentration correction flag, opaque binder flag
        // and refractive index.
        return new PigmentConfigDto(
            ingredient.Oid,
            ingredient.Name,
            ingredientSet.ScientificEngineModel.ToPredictionModelDto(),
            (int)ingredientSet.ScientificEngineFormat,
            ComponentTypeWrapper.GetComponentType(ingredient, index),
            ingredientSet.CalibrationTiter,
            ingredient.OpticalData?.IsConcentrationCorrection ?? false,
            ingredient.IsOpaqueBinder,
            GetRefractiveIndexOrDefault(ingredientSet, ingredient)
        );
    }

    private double[] GetRefractiveIndexOrDefault(IIngredientSet ingredientSet,
        IIngredientSet.IIngredient ingredient)
    {
        // Only binders with no refractive index get a default; for other ingredients the optical
        // data's value is passed on as it stands, null included.
        if (ingredient.IngredientType == IngredientType.Binder &&
            ingredient.OpticalData?.RefractiveIndex == null)
        {
            return GetDefaultRefractiveIndex(ingredientSet, (int)ingredientSet.ScientificEngineFormat);
        }

        return ingredient.OpticalData?.RefractiveIndex;
    }

    private double[] GetDefaultRefractiveIndex(IIngredientSet ingredientSet, int format)
    {
        if (ingredientSet.IsFibers)
        {
            // Fiber sets use 1.1 for each of the format's entries; other sets take the binder
            // default for that format.
            return Enumerable.Repeat(1.1, format).ToArray();
        }

        return DefaultRefractiveIndexOfBinder.Value(format);
    }

    /// <summary>
    /// Starts every pigment unused with strength 1 and sets its formulation density and
    /// concentrations.
    /// </summary>
    private void SetPigmentProperties(PigmentDto pig, MatchingIngredientSet.Ingredient iRow, int index)
    {
        pig.used = false;

        pig.strength = 1.0;

        (double oldConcentration, double oldBinderConcentration) = iRow.IngredientType switch
        {
            IngredientType.Binder when index == 0 => (0, iRow.BindConc),
            IngredientType.Binder => (iRow.BindConc, 0),
            IngredientType.Clear when index == 0 => (0, 100.0),
            IngredientType.Clear => (100.0, 0),
            _ => (iRow.Conc, iRow.BindConc)
        };


        // The with expression builds a changed copy and assigns it back, so only these three
        // fields differ.
        pig.formulation_parameter = pig.formulation_parameter with
        {
            density = iRow.Density,
            concentration = oldConcentration,
            binder_concentration = oldBinderConcentration
        };
    }

    /// <summary>
    /// Builds a plain ingredient set for the colorant set and converts it to basic pigments,
    /// without combinatorics or expert settings.
    /// </summary>
    public List<ColibriBasicPigmentDto> GetBasicPigments(ColorantSet colorantSet,
        SpectrumCondition spectrumCondition, ScientificEngineModel scientificEngineModel, bool volumetric)
    {
        return GetBasicPigmentDtos(ingredientSetFactory.Create(colorantSet, scientificEngineModel, volumetric,
            spectrumCondition));
    }

    public List<ColibriPigmentDto> GetPigmentsForCombinatorics(ColorantSet colorantSet,
        ExpertSystemParameters expertSystemParameters,
        CombinatoricsParameters combinatoricsParameters, FormulationParameters formulationParameters,
        ScientificEngineModel scientificEngineModel, bool volumetric,
        RECIPE_WIZARD_MODE recipeWizardMode, SpectrumCondition targetSpectrumCondition)
    {
        // The combinatorics variant has the factory build the set from the combinatorics and
        // formulation parameters.
        var pigmentWrapperContainer = new PigmentWrapperContainer(
            ingredientSetFactory.CreateForCombinatorics(colorantSet, combinatoricsParameters, formulationParameters,
                scientificEngineModel, volumetric, targetSpectrumCondition),
            combinatoricsParameters,
            formulationParameters,
            expertSystemParameters,
            recipeWizardMode);

        return GetSePigmentDtos(pigmentWrapperContainer);
    }

    public List<ColibriPigmentDto> GetPigmentsForCorrection(ColorantSet colorantSet,
        ExpertSystemParameters expertSystemParameters,
        CombinatoricsParameters combinatoricsParameters, FormulationParameters formulationParameters,
        IEnumerable<Sample> physicalSamples,
        ScientificEngineModel scientificEngineModel, bool volumetric,
        RECIPE_WIZARD_MODE recipeWizardMode, SpectrumCondition targetSpectrumCondition)
    {
        // The correction variant also passes the physical samples to the factory, then converts
        // the same way.
        var pigmentWrapperContainer = new PigmentWrapperContainer(
            ingredientSetFactory.CreateForCorrection(colorantSet, combinatoricsParameters, formulationParameters,
                physicalSamples, scientificEngineModel, volumetric, targetSpectrumCondition),
            combinatoricsParameters,
            formulationParameters,
            expertSystemParameters,
            recipeWizardMode);

        return GetSePigmentDtos(pigmentWrapperContainer);
    }
}
