/*
 * Builds a MatchingIngredientSet from a colorant-set dataset and uses it to assemble the input for
 * a combinatorics calculation. Ingredient OIDs come from the combinatorics parameters and, for
 * correction, from physical sample recipes. They are merged into a hash set that filters the
 * colorant set's ingredient rows, and the kept rows are sorted with
 * ColorantSetIngredientComparator. The private Create then turns each non-deleted row, with its
 * optical data and expert keys, into a matching ingredient, falling back to the colorant set's
 * first suitable spectrum condition when none is given. SeCombinatoricsInputWrapper builds that
 * set first, then derives config, target, amount, ingredient-set and constraint DTOs from it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.Computation.Matching.Domain;
using Selratia.Computation.Matching.Factories;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DomainMethods.ColorantSetAggregate;
using ScientificEngineModel = Selratia.Domain.Constants.ScientificEngineModel;
using static Selratia.Biz.Datasets.ColorantSetDS;
using Selratia.Biz.Temporary;
using JetBrains.Annotations;
using Selratia.Domain.DbEntities.SampleAggregate;
using static Selratia.BusinessObject.AmountConversion;
using static Selratia.Domain.Constants.ScientificEngineModel;
using static Selratia.Domain.Constants.Industry;
using FormulationParametersBO = Selratia.Biz.Temporary.FormulationParametersBO;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Calculation;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.BusinessObject
{
    /// <summary>
    /// Converts colorant-set dataset rows into a MatchingIngredientSet, with optional restriction
    /// to the ingredients that a combinatorics or correction run actually uses.
    /// </summary>
    public class DsMatchingIngredientSetFactory
    {
        /// <summary>
        /// Turns each prepared CommonIngredientInput into a matching ingredient for the chosen
        /// scientific engine format.
        /// </summary>
        private readonly MatchingIngredientSetFactory myMatchingIngredientSetFactory;
        /// <summary>
        /// Resolves the scientific engine model and format and extracts per-ingredient optical data
        /// for a model and spectrum condition.
        /// </summary>
        private readonly IngredientSetFactory myIngredientSetFactory;
        public DsMatchingIngredientSetFactory(MatchingIngredientSetFactory matchingIngredientSetFactory, IngredientSetFactory ingredientSetFactory)
        {
            myMatchingIngredientSetFactory = matchingIngredientSetFactory;
            myIngredientSetFactory = ingredientSetFactory;
        }

        /// <summary>
        /// Keeps only the colorant-set ingredients that the combinatorics parameters mark as in
        /// calculation, then orders them for the given parameters before building the set.
        /// </summary>
        public MatchingIngredientSet CreateForCombinatorics(ColorantSetDS colorantSet,
                                                            CombinatoricsParametersDS combinatoricsParameters,
                                                            FormulationParametersBO formulationParameters,
                                                            ScientificEngineModel scientificEngineModel,
                                                            bool volumetric,
                                                            IReadonlyCommonSpectrumConditionWithOid spectrumCondition)
        {
            // ToHashSet removes duplicates, so an ingredient listed both directly and as an
            // attached ingredient is counted once, and the filter's membership test does not
            // depend on list size.
            var ingredientOids = GetIngredientsFromCombinatoricsParameters(combinatoricsParameters)
                .ToHashSet();
            var colorantSetIngredients = GetOrderedColorantSetIngredients(combinatoricsParameters, FilterColorantSetIngredients(colorantSet, ingredientOids));
            return Create(colorantSet, colorantSetIngredients, scientificEngineModel, volumetric, spectrumCondition);
        }

        /// <summary>
        /// Same as the combinatorics path, but the ingredient set also takes in every ingredient
        /// used by non-deleted solid-recipe rows of the physical samples, so a correction can
        /// involve colorants outside the current selection.
        /// </summary>
        public MatchingIngredientSet CreateForCorrection(ColorantSetDS colorantSet,
                                                         CombinatoricsParametersDS combinatoricsParameters,
                                                         FormulationParametersBO formulationParameters,
                                                         SampleDS physicalSamples,
                                                         ScientificEngineModel scientificEngineModel,
                                                         bool volumetric, 
                                                         IReadonlyCommonSpectrumConditionWithOid spectrumCondition)
        {
            var ingredientOids = GetIngredientsFromCombinatoricsParameters(combinatoricsParameters)
                .Concat(GetIngredientsInPhysicalSamples(physicalSamples))
                .ToHashSet();

            var colorantSetIngredients = GetOrderedColorantSetIngredients(combinatoricsParameters, FilterColorantSetIngredients(colorantSet, ingredientOids));
            return Create(colorantSet, colorantSetIngredients, scientificEngineModel, volumetric, spectrumCondition);
        }

        /// <summary>
        /// Uses every ingredient row of the colorant set in table order, with no filtering or
        /// sorting; deleted rows are still dropped inside the private Create.
        /// </summary>
        public MatchingIngredientSet Create(ColorantSetDS colorantSet,
                                            ScientificEngineModel scientificEngineModel, 
                                            bool volumetric, 
                                            IReadonlyCommonSpectrumConditionWithOid spectrumCondition)
        {
            return Create(colorantSet, colorantSet.Ingredient, scientificEngineModel, volumetric, spectrumCondition);
        }

        /// <summary>
        /// Shared builder: resolves the spectrum condition, model and format once, then converts
        /// each non-deleted ingredient row.
        /// </summary>
        private MatchingIngredientSet Create(ColorantSetDS colorantSet, 
                                             IEnumerable<IngredientRow> colorantSetIngredients, 
                                             ScientificEngineModel scientificEngineModel, 
                                             bool volumetric,
                                             IReadonlyCommonSpectrumConditionWithOid spectrumCondition)
        {
            // Returns a deferred LINQ query over the dataset's expert-key rows for one ingredient,
            // skipping rows marked Deleted.
            IEnumerable<Ingredient_ExpertKeyRow> GetIngredientExpertKeys(Guid ingredientOid) =>
                colorantSet.Ingredient_ExpertKey.Where(e => e.RowState != DataRowState.Deleted && e.IngredientOid == ingredientOid);

            // The fallback must be resolved before the format and optical-data calls below,
            // because both take the spectrum condition.
            spectrumCondition ??= GetFallbackSpectrumCondition(colorantSet, scientificEngineModel, volumetric);
            var model = myIngredientSetFactory.GetScientificEngineModel(scientificEngineModel);
            var format = myIngredientSetFactory.GetScientificEngineFormat(spectrumCondition);
            // ToList materializes the inputs so optical data is extracted once per ingredient
            // rather than on each enumeration.
            var ingredients = colorantSetIngredients
                .Where(i => i.RowState != DataRowState.Deleted)
                .Select(i => new MatchingIngredientSetFactory.CommonIngredientInput(i, myIngredientSetFactory.GetOpticalData(i.OpticalData, model, volumetric, spectrumCondition), GetIngredientExpertKeys(i.Ingredient_OID)))
                .ToList();

            // Industry, sub-industry flags and titer all come from the first ColorantSet row, so
            // First throws InvalidOperationException when that table is empty.
            return new MatchingIngredientSet
                   {
                       MatchingIngredients = ingredients.Select(i => myMatchingIngredientSetFactory.CreateIngredient(i, format)).ToList(),
                       ScientificEngineModel = model,
                       ScientificEngineFormat = format,
                       CalibrationTiter = GetCalibrationTiter(colorantSet),
                       HasOpticalContact = colorantSet.ColorantSet.First().GetSubIndustryOrDefault().HasOpticalContact,
                       IsFibers = colorantSet.ColorantSet.First().GetSubIndustryOrDefault() == SubIndustryTypeSafe.Fibers,
                       Volumetric = volumetric,
                       Industry = colorantSet.ColorantSet.First().GetIndustryOrDefault()
                   };
        }

        /// <summary>
        /// Picks the first spectrum condition that BusinessLayerHelper reports for this colorant
        /// set, model and volumetric flag, and fails with ApplicationException when that list is
        /// empty.
        /// </summary>
        private IReadonlyCommonSpectrumConditionWithOid GetFallbackSpectrumCondition(ColorantSetDS colorantSet,
                                                                                            ScientificEngineModel scientificEngineModel,
                                                                                            bool volumetric)
        {
            var spectrumCondition = BusinessLayerHelper
                                    .GetSpectrumConditions(colorantSet, scientificEngineModel, volumetric)
                                    .SpectrumConditions
                                    .FirstOrDefault();
            if (spectrumCondition == null)
            {
                throw new ApplicationException($"The colorant set with oid {colorantSet.ColorantSet[0].Oid} does not contain suitable optical data.");
            }
            return spectrumCondition;
        }

        /// <summary>
        /// Titer selection, for example: with titer and DefaultTiter null, the sub-industry
        /// DefaultTiter is returned. With titer and DefaultTiter set, the row's value is returned.
        /// Without titer, the result is 0.
        /// </summary>
        public double GetCalibrationTiter(ColorantSetDS colorantSet)
        {
            // The null-conditional chain makes a null dataset, a null or empty ColorantSet table,
            // and a missing SubIndustryOid all end in the same ApplicationException.
            if ((colorantSet?.ColorantSet?.FirstOrDefault()?.SubIndustryOid).HasValue == false)
            {
                throw new ApplicationException("colorantSet.SubIndustryOid is null.");
            }
            return ColorantSetBO.GetHasTiter(colorantSet)
                       ? colorantSet.ColorantSet[0].IsDefaultTiterNull()
                             ? colorantSet.ColorantSet[0].GetSubIndustryOrDefault().DefaultTiter
                             : colorantSet.ColorantSet[0].DefaultTiter
                       : 0;
        }

        /// <summary>
        /// Starts from the rows the dataset's own FilterColorantSetIngredients extension yields and
        /// keeps those whose Ingredient_OID is in the requested set.
        /// </summary>
        private List<IngredientRow> FilterColorantSetIngredients(ColorantSetDS colorantSet, ISet<Guid> ingredientOids)
        {
            return colorantSet.FilterColorantSetIngredients()
                              .Where(i => ingredientOids.Contains(i.Ingredient_OID))
                              .ToList();
        }

        [ItemNotNull]
        private IEnumerable<Guid> GetIngredientsInPhysicalSamples(SampleDS physicalSamples)
        {
            // A null sample dataset yields an empty sequence through the ?? operator. Otherwise
            // the OIDs of non-deleted solid-recipe rows are returned as a deferred query that may
            // repeat the same OID.
            return physicalSamples?.SolidRecipe.Where(s => IsNotDeleted(s.RowState))
                                                   .Select(i => i.Ingredient_OID) ??
                   Enumerable.Empty<Guid>();
        }

        [ItemNotNull]
        private IEnumerable<Guid> GetIngredientsFromCombinatoricsParameters(CombinatoricsParametersDS combinatoricsParameters)
        {
            // An ingredient row counts only if it is not deleted and GetIsInCalculation is true.
            bool IsIngredientInSamplesAndNotDeleted(CombinatoricsParametersDS.IngredientRow ingredient) => IsNotDeleted(ingredient.RowState) && ingredient.GetIsInCalculation();
            // An attached ingredient counts only if it is not deleted itself and its parent
            // ingredient, looked up by ParentIngredientOid, passes the same check.
            bool IsAttachedIngredientInSamplesAndNotDeleted(CombinatoricsParametersDS.AttachedIngredientRow ingredient) => IsNotDeleted(ingredient.RowState) &&
                                                                                                                            IsIngredientInSamplesAndNotDeleted(combinatoricsParameters.Ingredient.FindByIngredient_OID(ingredient.ParentIngredientOid));
            // The result is a deferred concatenation of direct and attached OIDs that can contain
            // duplicates; both callers collapse them with ToHashSet.
            return combinatoricsParameters.Ingredient
                                          .Where(i => IsNotDeleted(i.RowState) && i.GetIsInCalculation())
                                          .Select(i => i.IngredientOid)
                                          .Concat(combinatoricsParameters.AttachedIngredient
                                                                         .Where(i => IsAttachedIngredientInSamplesAndNotDeleted(i))
                                                                         .Select(i => i.IngredientOid));
        }

        private bool IsNotDeleted(DataRowState dataRowState)
        {
            return dataRowState != DataRowState.Deleted;
        }

        /// <summary>
        /// OrderBy is stable, so rows that the comparator treats as equal keep the order produced
        /// by the filter.
        /// </summary>
        private List<IngredientRow> GetOrderedColorantSetIngredients(CombinatoricsParametersDS combinatoricsParameters,
                                                                     List<IngredientRow> colorantSetIngredients)
        {
            var ingredientDisplaySorter = new ColorantSetIngredientComparator(combinatoricsParameters);
            return colorantSetIngredients.OrderBy(i => i, ingredientDisplaySorter).ToList();
        }
    }

    /// <summary>
    /// Gathers the combinatorics calculation input from target, substrate, formulation and
    /// parameter objects by delegating each DTO to a wrapper.
    /// </summary>
    public class SeCombinatoricsInputWrapper
    {
        /// <summary>
        /// Each wrapper field is created through the service locator when this object is
        /// constructed, so every instance gets its own resolved collaborators.
        /// </summary>
        private readonly SeTargetDtoWrapper targetDtoWrapper =
            Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<SeTargetDtoWrapper>();
        private readonly IngredientSetDtoWrapper ingredientSetDtoWrapper =
            Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IngredientSetDtoWrapper>();
        private readonly RecipeConstraintsDtoWrapper recipeConstraintsDtoWrapper =
            Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<RecipeConstraintsDtoWrapper>();
        private readonly Computation.Matching.Calculation.CombinatoricsInputWrapper combinatoricsInputWrapper =
            Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<Computation.Matching.Calculation.CombinatoricsInputWrapper>();
        private readonly DsMatchingIngredientSetFactory dsMatchingIngredientSetFactory = 
            Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<DsMatchingIngredientSetFactory>();

        /// <summary>
        /// Reads only the first row of the calculation parameters, formulation parameters and
        /// spectrum conditions, so each of those tables needs at least one row.
        /// </summary>
        public ColibriCombinatoricsInputDto GetCombinatoricsInputDto(ColorantSetDS colorantSet,
                                                                              SampleBO target,
                                                                              SampleBO substrate,
                                                                              CalculationParametersBO calculationParameters,
                                                                              FormulationParametersBO formulationParameters,
                                                                              CombinatoricsParametersBO combinatoricsParameters,
                                                                              SpectrumConditionsDS spectrumCondition,
                                                                              CombiListDto excludeList)
        {
            // The matching set is built first because the config, target amount, ingredient-set
            // and constraint DTOs all derive from it. A spectrum condition is passed explicitly,
            // so the fallback is not used for a non-null first row.
            var matchingIngredientSet = dsMatchingIngredientSetFactory.CreateForCombinatorics(colorantSet, combinatoricsParameters, formulationParameters,
                                                                calculationParameters.CalculationParameters[0].ScientificEngineModel, false, spectrumCondition.SpectrumConditions[0]);
            var combinatoricsConfigDto = combinatoricsInputWrapper.GetCombinatoricsConfigDto(
                matchingIngredientSet, combinatoricsParameters, excludeList);
            // Optical contact for the target comes from the first colorant-set row's sub-industry,
            // the same source the matching set uses.
            var targetDto = targetDtoWrapper.GetTargetDto(target, substrate, calculationParameters, spectrumCondition, colorantSet.ColorantSet.First().GetSubIndustryOrDefault().HasOpticalContact);
            var targetIngredientAmount = recipeConstraintsDtoWrapper.GetTargetIngredientAmount(matchingIngredientSet, formulationParameters.FormulationParameter[0]);
            // Dosage falls back to its default through GetDosageOrDefault, and the by-volume flag
            // is derived from the formulation parameter by SampleFormulationService.
            var ingredientSetDto = ingredientSetDtoWrapper.GetIngredientSetDto(matchingIngredientSet, formulationParameters.FormulationParameter[0].GetDosageOrDefault(),
                                                                             calculationParameters.CalculationParameters[0].Volumetric,
                                                                             SampleFormulationService.IsByVolume(formulationParameters.FormulationParameter[0]));
            // Constraints also depend on the colorant set's amount type, read from its first row.
            var recipeConstraintsDto = recipeConstraintsDtoWrapper.GetRecipeConstraintsDtoForCombinatorics(matchingIngredientSet, combinatoricsParameters, formulationParameters.FormulationParameter[0], colorantSet.ColorantSet[0].GetAmountType());
            // The five parts are combined into one DTO in the order its constructor takes them.
            return new ColibriCombinatoricsInputDto(combinatoricsConfigDto, targetDto, targetIngredientAmount, ingredientSetDto, recipeConstraintsDto);
        }
    }
}
