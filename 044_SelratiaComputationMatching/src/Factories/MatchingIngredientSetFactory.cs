/*
 * Builds the ingredient input for a colour-matching calculation from a colorant set, choosing
 * which ingredients take part, which optical data each uses and what defaults fill missing
 * ingredient values. CreateForCombinatorics and CreateForCorrection first gather ingredient oids
 * from the combinatorics parameters, skipping deleted entries and those not in calculation. The
 * correction path also adds every non-deleted ingredient used in the physical samples' solid
 * recipes. The oids narrow the colorant set's ingredients, which are then sorted by
 * ColorantSetIngredientComparator and passed to the private Create. Create resolves the spectrum
 * condition and model, picks optical data per ingredient and maps each one to a
 * MatchingIngredientSet.Ingredient.
 */
using Ingredient = Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob.Ingredient;
using System.Linq;
using Selratia.Computation.Matching.Domain;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DomainMethods.ColorantSetAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Computation.Matching.Factories
{
    public class MatchingIngredientSetFactory
    {
        private readonly IBusinessLayerHelper businessLayerHelper;
        private readonly IInstrumentTypeService instrumentTypeService;
        private readonly IngredientSetFactory ingredientSetFactory;

        [DInjectAttribute]
        public MatchingIngredientSetFactory(IBusinessLayerHelper businessLayerHelper, IInstrumentTypeService instrumentTypeService, IngredientSetFactory ingredientSetFactory)
        {
            this.businessLayerHelper = businessLayerHelper;
            this.instrumentTypeService = instrumentTypeService;
            this.ingredientSetFactory = ingredientSetFactory;
        }

        /// <summary>
        /// Only ingredients whose in-calculation flag is set are kept, and the result follows the
        /// comparator's order, not the colorant set's order.
        /// </summary>
        public MatchingIngredientSet CreateForCombinatorics(ColorantSet colorantSet, CombinatoricsParameters combinatoricsParameters, IReadOnlyFormulationParameters formulationParameters, ScientificEngineModel scientificEngineModel, bool volumetric, IReadonlyCommonSpectrumConditionWithOid spectrumCondition)
        {            
            // The hash set collapses an oid that appears both as a main and as an attached
            // ingredient, and gives constant-time lookups in the filter step.
            var calculationIngredientOids = GetIngredients(combinatoricsParameters, IsInCalculation).ToHashSet();
            var filteredColorantSetIngredients = FilterColorantSetIngredients(colorantSet, calculationIngredientOids);
            var orderedColorantSetIngredients = GetOrderedColorantSetIngredients(combinatoricsParameters, filteredColorantSetIngredients);
            return Create(colorantSet, orderedColorantSetIngredients, scientificEngineModel, volumetric, spectrumCondition);
        }

        public MatchingIngredientSet CreateForCorrection(ColorantSet colorantSet, CombinatoricsParameters combinatoricsParameters, IReadOnlyFormulationParameters formulationParameters, IEnumerable<Sample> physicalSamples, ScientificEngineModel scientificEngineModel, bool volumetric, IReadonlyCommonSpectrumConditionWithOid spectrumCondition)
        {
            // Important:
            // When correcting existing samples (which may contain obsolete formulation ingredients),
            // ensure that all ingredients present in the physical samples are included as well.

            var calculationIngredientOids = GetIngredients(combinatoricsParameters, IsInCalculation).Concat(GetIngredientsInPhysicalSamples(physicalSamples)).ToHashSet();
            // Sample ingredients join the set even when they are not in calculation, but an oid
            // that the colorant set's filtered ingredients lack is still dropped here.
            var filteredColorantSetIngredients = FilterColorantSetIngredients(colorantSet, calculationIngredientOids);
            var orderedColorantSetIngredients = GetOrderedColorantSetIngredients(combinatoricsParameters, filteredColorantSetIngredients);
            return Create(colorantSet, orderedColorantSetIngredients, scientificEngineModel, volumetric, spectrumCondition);
        }

        /// <summary>
        /// Also decides attached ingredients, which GetIngredients judges through their parent
        /// ingredient.
        /// </summary>
        private bool IsInCalculation(Ingredient ingredient) => ingredient.GetIsInCalculation();
        
        /// <summary>
        /// Uses every ingredient of the colorant set, without filtering or reordering; a null
        /// spectrum condition falls back to the colorant set's first suitable one.
        /// </summary>
        public MatchingIngredientSet Create(ColorantSet colorantSet, ScientificEngineModel scientificEngineModel, bool volumetric, IReadonlyCommonSpectrumConditionWithOid? spectrumCondition)
        {
            return Create(colorantSet, colorantSet.ColorantSetIngredient, scientificEngineModel, volumetric, spectrumCondition);
        }
        
        private MatchingIngredientSet Create(ColorantSet colorantSet, IEnumerable<ColorantSet_Ingredient> colorantSetIngredients, ScientificEngineModel scientificEngineModel, bool volumetric, IReadonlyCommonSpectrumConditionWithOid? spectrumCondition)
        {
            // The fallback must run before the format is derived, because
            // GetScientificEngineFormat works from the spectrum condition.
            spectrumCondition ??= GetFallbackSpectrumCondition(colorantSet, scientificEngineModel, volumetric);
            // The model is normalized once here and passed on, so GetOpticalData compares against
            // the same normalized form it applies to each optical data item.
            var model = ingredientSetFactory.GetScientificEngineModel(scientificEngineModel);
            var format = ingredientSetFactory.GetScientificEngineFormat(spectrumCondition);
            // The optical data chosen here is null when no item of the ingredient matches the
            // model and volumetric flag.
            var onlyAttached = colorantSetIngredients.Select(i => new CommonIngredientInput(
                i.Ingredient, 
                GetOpticalData(i.Ingredient.OpticalData, model, volumetric, spectrumCondition), 
                i.Ingredient.Ingredient_ExpertKey.AsEnumerable())).ToList();
            var values = onlyAttached.Select(i => CreateIngredient(i, format)).ToList();
            return new MatchingIngredientSet()
            {
                MatchingIngredients = values,
                ScientificEngineModel = model,
                ScientificEngineFormat = format,
                CalibrationTiter = ingredientSetFactory.GetCalibrationTiter(colorantSet),
                HasOpticalContact = colorantSet.GetSubIndustryOrDefault().HasOpticalContact,
                IsFibers = colorantSet.IsFibers(),
                Volumetric = volumetric,
                Industry = colorantSet.GetIndustryOrDefault()
            };
        }

        private IReadonlyCommonSpectrumConditionWithOid GetFallbackSpectrumCondition(ColorantSet colorantSet, ScientificEngineModel scientificEngineModel, bool volumetric)
        {
            // Takes the first condition the helper returns; an empty result throws, naming the
            // colorant set oid.
            var spectrumCondition = businessLayerHelper.GetSpectrumConditions(colorantSet, scientificEngineModel, volumetric).FirstOrDefault();
            if (spectrumCondition is null)
                throw new ApplicationException($@"The colorant set with oid {colorantSet.Oid} does not contain suitable optical data.");
            return spectrumCondition;
        }

        public IReadOnlyCommonOpticalData GetOpticalData(IEnumerable<IReadOnlyCommonOpticalData> opticalDataItems, ScientificEngineModel scientificEngineModel, bool volumetric, IReadonlyCommonSpectrumConditionWithOid targetSpectrumCondition)
        {
            // Both the item's model and the requested one go through GetScientificEngineModel, so
            // the comparison is made in normalized terms.
            var suitableOpticalData = opticalDataItems.Where(o => ingredientSetFactory.GetScientificEngineModel(o.ScientificEngineModel) == scientificEngineModel && o.Volumetric == volumetric).ToList();
            // No match gives null and one match gives that item; with several, the one with the
            // lowest warning level against the target condition wins, and a tie keeps the earlier
            // item.
            return suitableOpticalData.Count <= 1
            ? suitableOpticalData.FirstOrDefault()
            : suitableOpticalData.MinBy(o => targetSpectrumCondition.GetSpectrumConditionsWarningLevel(o.ReadonlyCommonSpectrumConditionWithOid, instrumentTypeService))!;
        }

        public MatchingIngredientSet.Ingredient CreateIngredient(CommonIngredientInput input, ScientificEngineFormat scientificEngineFormat)
        {
            // Missing values get defaults: strength 100 and density 1. A binder with no
            // concentrations gets BindConc 100 and Conc 0, while any other type gets BindConc 0
            // and Conc 100.
            var matchingIngredient = new MatchingIngredientSet.Ingredient()
            {
                Oid = input.Ingredient.Oid,
                Name = input.Ingredient.GetName(),
                IngredientType = input.Ingredient.IngredientType,
                Effect = input.Ingredient.Effect is null ? null : (EffectType?)input.Ingredient.Effect,
                ColorGroup = input.Ingredient.ColorGroup ?? default(ColorGroup),
                Strength = input.Ingredient.Strength ?? 100,
                Density = input.Ingredient.Density ?? 1,
                BindConc = input.Ingredient.BindConc ?? (input.Ingredient.IngredientType == IngredientType.Binder ? 100 : 0),
                Conc = input.Ingredient.Conc ?? (input.Ingredient.IngredientType == IngredientType.Binder ? 0 : 100),
                OpticalData = ingredientSetFactory.CreateOpticalData(input.OpticalData, input.Ingredient.IngredientType, scientificEngineFormat, IsConcentrationCorrection(input.Ingredient)),
                ExpertKeys = input.ExpertKeys.Select(CreateExpertKey).ToList(),
                IsOpaqueBinder = input.Ingredient.IngredientType == IngredientType.Binder && (input.Ingredient.IsConcCorr ?? false),
                SolventFraction = 0.0 // This will be calculated on matching.
            };
            return matchingIngredient;
        }

        private bool IsConcentrationCorrection(IReadOnlyCommonIngredient ingredient)
        {
            // Binders and concentrated colorants always yield false; other types use IsConcCorr,
            // with null read as false.
            return ingredient.IngredientType is IngredientType.Binder or IngredientType.ConcentratedColorant ? false : ingredient.IsConcCorr.GetValueOrDefault();
        }

        private MatchingIngredientSet.ExpertKey CreateExpertKey(IReadOnlyIngredientExpertKey expertKey)
        {
            // Each expert key must carry an oid, a non-empty key string and a value; a missing key
            // string throws a plain Exception and the other two throw ApplicationException.
            if (!expertKey.ExpertKeyOid.HasValue)
                throw new ApplicationException("IngredientExpertKey property ExpertKeyOid is null.");

            if (string.IsNullOrEmpty(expertKey.ExpertKey))
                throw new Exception($"Missing ExpertKey for ExpertKeyOid ({expertKey.ExpertKeyOid}) and IngredientOid ({expertKey.IngredientOid}).");

            if (!expertKey.Value.HasValue)
                throw new ApplicationException("IngredientExpertKey property Value is null.");

            return new MatchingIngredientSet.ExpertKey()
            {
                Oid = expertKey.ExpertKeyOid.Value,
                Key = expertKey.ExpertKey,
                Value = expertKey.Value.Value,
            };
        }

        private List<ColorantSet_Ingredient> FilterColorantSetIngredients(ColorantSet colorantSet, ISet<Guid> ingredientOids)
        {
            // The colorant set's own filter runs first and its order is kept; requested oids
            // absent from the set are dropped without error.
            return colorantSet.FilterColorantSetIngredients().Where(i => ingredientOids.Contains(i.IngredientOid)).ToList();
        }

        private IEnumerable<Guid> GetIngredientsInPhysicalSamples(IEnumerable<Sample> physicalSamples) 
        {
            // Null samples contribute nothing, and deleted solid recipes are skipped; an oid used
            // in several samples repeats here until the caller's hash set removes it.
            return physicalSamples.SelectMany(sample =>
            {
                if (sample is null)
                    return Enumerable.Empty<Guid>();

                return sample.SolidRecipes.Where(s => IsNotDeleted(s.TrackingState)).Select(i => i.IngredientOid);
            });
        }

        private IEnumerable<Guid> GetIngredients(CombinatoricsParameters combinatoricsParameters, Func<Ingredient, bool> isAllowedInCalculation)
        {
            // Main ingredients are filtered by tracking state and then the predicate. Attached
            // ingredients must be non-deleted and non-null, and are admitted or rejected by their
            // parent's predicate result.
            return combinatoricsParameters.Ingredients.Where(i => IsNotDeleted(i.TrackingState)).Where(isAllowedInCalculation).Select(i => i.IngredientOid)
                .Concat(
                    combinatoricsParameters.AttachedIngredients.Where(i => IsNotDeleted(i.TrackingState)).Where(i => i is not null && IsAllowedInCalculation(i)).Select(i => i.IngredientOid)
                );

            // The parent is searched among all main ingredients regardless of tracking state. For
            // example, a deleted parent whose flag is set still admits its attached ingredient,
            // and an unknown parent oid throws.
            bool IsAllowedInCalculation(IReadOnlyAttachedIngredient ingredient) =>
                isAllowedInCalculation(combinatoricsParameters.Ingredients.FirstOrDefault(i => i.IngredientOid == ingredient.ParentIngredientOid) ?? throw new ApplicationException($"Ingredient Oid {ingredient.ParentIngredientOid} was not found in CombinatoricsParameters."));
        }

        private bool IsNotDeleted(TrackingState trackingState)
        {
            return trackingState != TrackingState.Deleted;
        }

        /// <summary>
        /// OrderBy is stable, so ingredients the comparator ranks equal keep the colorant set's
        /// order.
        /// </summary>
        private IList<ColorantSet_Ingredient> GetOrderedColorantSetIngredients(IReadonlyCombinatoricsParameters combinatoricsParameters, List<ColorantSet_Ingredient> colorantSetIngredients)
        {
            var ingredientComparator = new ColorantSetIngredientComparator(combinatoricsParameters);
            return colorantSetIngredients.OrderBy(i => i.Ingredient, ingredientComparator).ToList();
        }

        /// <summary>
        /// Carries one ingredient together with its chosen optical data, which may be null, and its
        /// expert keys into CreateIngredient.
        /// </summary>
        public record CommonIngredientInput(IReadOnlyCommonIngredient Ingredient, IReadOnlyCommonOpticalData OpticalData, IEnumerable<IReadOnlyIngredientExpertKey> ExpertKeys);
    }
}
