/*
 * Builds an OpticalDataIngredientSet from a colorant set for one spectrum condition and scientific
 * engine model. Create fixes the ingredient order first. From that order it derives an index map
 * and a density map, both keyed by ingredient Oid. Validate then sorts each ingredient into either
 * a built ingredient or a skipped-ingredient warning. Built ingredients carry their optical data
 * and their selected, spectrum-compatible calibration samples, sorted with the index map. A Config
 * holding the default binder, white and black positions from the same ordered list is attached
 * last, and Create throws when the set has no default binder.
 */
using Selratia.Computation.Matching.Calculation;
using Selratia.Computation.Matching.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Substrate = Selratia.Computation.Matching.Domain.Substrate;
using Selratia.Domain;
using Selratia.Framework.Collections;
using static Selratia.Domain.DomainMethods.ColorantSetAggregate.ColorantSetExtensions;

namespace Selratia.Computation.Matching.Factories;
/// <summary>
/// Holds no per-call state; every field is a collaborator assigned once by the constructor.
/// </summary>
public class OpticalDataIngredientSetFactory
{
    private readonly CalibrationSampleFactory calibrationSampleFactory;
    private readonly SubstrateFactory substrateFactory;
    private readonly IOpticalDataInkFormulationService opticalDataInkFormulationService;
    private readonly IngredientSetFactory ingredientSetFactory;
    private readonly OpticalDataSpectrumConditionCompatibilityHelper opticalDataSpectrumConditionCompatibilityHelper;
    private readonly MatchingIngredientSetFactory matchingIngredientSetFactory;
    private readonly IColibriLoggerSingleton logger;

    [DInject]
    public OpticalDataIngredientSetFactory(
        CalibrationSampleFactory calibrationSampleFactory,
        SubstrateFactory substrateFactory,
        IOpticalDataInkFormulationService opticalDataInkFormulationService,
        IngredientSetFactory ingredientSetFactory,
        OpticalDataSpectrumConditionCompatibilityHelper opticalDataSpectrumConditionCompatibilityHelper,
        MatchingIngredientSetFactory matchingIngredientSetFactory,
        IColibriLoggerSingleton logger
    )
    {
        this.calibrationSampleFactory = calibrationSampleFactory;
        this.substrateFactory = substrateFactory;
        this.opticalDataInkFormulationService = opticalDataInkFormulationService;
        this.ingredientSetFactory = ingredientSetFactory;
        this.opticalDataSpectrumConditionCompatibilityHelper = opticalDataSpectrumConditionCompatibilityHelper;
        this.matchingIngredientSetFactory = matchingIngredientSetFactory;
        this.logger = logger;
    }

    public OpticalDataIngredientSet Create(ColorantSet colorantSet, ScientificEngineModel scientificEngineModel, bool volumetric, SpectrumCondition spectrumCondition)
    {
        // Ink-industry sets get the solids calculation before substrates and ingredients are read
        // from the colorant set below.
        if (colorantSet.IsInkIndustry())
        {
            opticalDataInkFormulationService.CalculateSolidsFromFormulationConcentrationForPrintingIndustry(colorantSet);
        }

        // Substrates are deduplicated by Oid before conversion, so a substrate collected more than
        // once is converted once.
        List<Substrate> substrates = colorantSet.CollectSubstrates(logger)
            .DistinctBy(s => s.Oid)
            .Select(s => substrateFactory.Create(s, spectrumCondition))
            .ToList();

        List<ColorantSet_Ingredient> orderedIngredients = GetOrderedColorantSetIngredients(colorantSet);

        // Maps each IngredientOid to its position in the ordered list, e.g. default binder 0, the
        // next binder 1; ToDictionary throws if an IngredientOid appears twice in that list.
        Dictionary<Guid, int> ingredientIndices = orderedIngredients
            .Select((ingredient, index) => (ingredient, index))
            .ToDictionary(i => i.ingredient.IngredientOid, i => i.index);

        // An entry whose Ingredient or Density is missing maps to 0.
        Dictionary<Guid, double> ingredientDensities = orderedIngredients
            .ToDictionary(
                i => i.IngredientOid,
                i => i?.Ingredient?.Density ?? default
            );

        ScientificEngineFormat scientificEngineFormat = ingredientSetFactory.GetScientificEngineFormat(spectrumCondition);

        // Each tuple is (valid, ingredient, warning); both collections below filter this one list
        // on the flag, so every ordered ingredient lands in exactly one of them.
        var validatedOrderedIngredients = orderedIngredients.Select(i => Validate(i, scientificEngineModel, volumetric, spectrumCondition)).ToList();

        // Initializer members run in order, so a missing default binder throws from CreateConfig
        // only after every ingredient has been built.
        return new OpticalDataIngredientSet
        {
            OpticalDataIngredients = validatedOrderedIngredients
                .Where(i => i.Item1)
                .Select(i => CreateIngredient(
                        i.Item2,
                        ingredientIndices,
                        ingredientDensities,
                        scientificEngineModel,
                        scientificEngineFormat,
                        volumetric,
                        spectrumCondition
                    )).ToList(),
            SkippedIngredients = validatedOrderedIngredients
                .Where(i => !i.Item1)
                .Select(j => new OpticalDataIngredientSet.IngredientSkippedWarning(j.Item2.Ingredient.Oid, j.Item2.Ingredient.Name, j.Item3)).ToList(),
            HasOpticalContact = colorantSet.GetSubIndustryOrDefault().HasOpticalContact,
            IsFibers = colorantSet.IsFibers(),
            CalibrationTiter = ingredientSetFactory.GetCalibrationTiter(colorantSet),
            ScientificEngineModel = ingredientSetFactory.GetScientificEngineModel(scientificEngineModel),
            ScientificEngineFormat = scientificEngineFormat,
            Substrates = substrates,
            OpticalDataConfig = CreateConfig(orderedIngredients)
        };
    }

    /// <summary>
    /// Indices are positions in the full ordered list, including ingredients that Validate skipped.
    /// The default binder is placed first, so DefaultBinderIndex is 0 whenever one exists. White
    /// and black become -1 when absent, while a missing binder throws.
    /// </summary>
    private OpticalDataIngredientSet.Config CreateConfig(IList<ColorantSet_Ingredient> orderedIngredients)
    {
        int defaultBinderIndex = orderedIngredients.FindIndex(i => i.IsDefaultBinder());

        if (defaultBinderIndex == -1)
        {
            throw new Exception("There is no default binder defined in the colorant set.");
        }

        return new OpticalDataIngredientSet.Config
        {
            DefaultBinderIndex = defaultBinderIndex,
            DefaultWhiteIndex = orderedIngredients.FindIndex(i => i.IsDefaultWhite()),
            DefaultBlackIndex = orderedIngredients.FindIndex(i => i.IsDefaultBlack()),
        };
    }

    private OpticalDataIngredientSet.Ingredient CreateIngredient(
        ColorantSet_Ingredient colorantSetIngredient,
        Dictionary<Guid, int> ingredientIndices,
        Dictionary<Guid, double> ingredientDensities,
        ScientificEngineModel scientificEngineModel,
        ScientificEngineFormat scientificEngineFormat,
        bool volumetric,
        SpectrumCondition spectrumCondition
    )
    {
        Validate(colorantSetIngredient, scientificEngineModel, volumetric, spectrumCondition);

        Selratia.Domain.DbEntities.ColorantSetAggregate.Ingredient ingredient = colorantSetIngredient.Ingredient;

        // Only calibrations whose sample has SelectedCalibration equal to true and a compatible
        // spectrum condition are used; the query runs when CreateCalibrationSamples enumerates it.
        IEnumerable<Sample> calibrationSamples = ingredient.IngredientCalibrations
            .Where(c => c.Sample.SelectedCalibration == true && opticalDataSpectrumConditionCompatibilityHelper.HasCompatibleSpectrumCondition(c.Sample, spectrumCondition))
            .Select(c => c.Sample);

        // IsOpaqueBinder is true only for a Binder-type ingredient whose IsConcCorr is true;
        // ColorGroup falls back to its default value when unset.
        return new OpticalDataIngredientSet.Ingredient
        {
            Oid = ingredient.Oid,
            Name = ingredient.Name,
            OpticalData = ingredientSetFactory.CreateOpticalData(ingredient, scientificEngineModel, scientificEngineFormat, volumetric, spectrumCondition),
            Effect = ingredient.Effect == null ? null : (EffectType?)ingredient.Effect,
            IngredientType = ingredient.IngredientType,
            CalibrationSamples = CreateCalibrationSamples(calibrationSamples, ingredientIndices, ingredientDensities, spectrumCondition, ingredient.Name, volumetric),
            ColorGroup = ingredient.ColorGroup ?? default,
            IsOpaqueBinder = ingredient.IngredientType == Specify.Domain.Models.ColorantSetAggregate.IngredientType.Binder && ingredient.IsConcCorr == true
        };
    }

    /// <summary>
    /// Returns (false, ingredient, warning) at the first rule that fails, otherwise (true,
    /// ingredient, null); Create uses the flag to decide between building and skipping.
    /// </summary>
    public (bool, ColorantSet_Ingredient, ColibriWarning?) Validate(ColorantSet_Ingredient ingredient, ScientificEngineModel scientificEngineModel, bool volumetric, SpectrumCondition spectrumCondition) 
    {
        // Fails if any calibration sample lacks a SolidRecipe for this ingredient. A sample with
        // no SolidRecipes at all also fails, because All over an empty sequence is true.
        if (ingredient.Ingredient.IngredientCalibrations.Any(c => c.Sample.SolidRecipes.All(s => s.IngredientOid != ingredient.IngredientOid)))
        {
            return (false, ingredient, new ColibriWarning { Name = Localization.Abstractions.LiteralsResx.WARNING, Description = $"There should be at least one SolidRecipe with the Ingredient '{ingredient.Ingredient.Name}' ({ingredient.IngredientOid})" });
        }

        IReadOnlyCommonOpticalData? opticalData = matchingIngredientSetFactory.GetOpticalData(ingredient.Ingredient.OpticalData, scientificEngineModel, volumetric, spectrumCondition);

        // Nonzero optical data without any calibrations is rejected unless the ingredient is the
        // default white or black; with no calibrations and null or all-zero data the ingredient
        // passes.
        if (!ingredient.Ingredient.IngredientCalibrations.Any() &&
            !ingredient.IsDefaultWhiteOrBlack() &&
            HasOpticalData(opticalData)
        )
        {
            return (false, ingredient, new ColibriWarning { Name = Localization.Abstractions.LiteralsResx.WARNING, Description = $"The ingredient '{ingredient.Ingredient.Name}' ({ingredient.IngredientOid}) has optical data but no calibration samples." });
        }

        return (true, ingredient, null);
    }

    /// <summary>
    /// True when data exists and at least one Omega or Tau value is nonzero, e.g. Omega {0, 0} with
    /// Tau {0, 0.2} gives true. Empty arrays count as all zero.
    /// </summary>
    private bool HasOpticalData(IReadOnlyCommonOpticalData? opticalData)
    {
        bool AreAllZero(double[] values) =>
            values.All(v => v == 0);

        return opticalData != null &&
          (!AreAllZero(opticalData.OmegaArray) || !AreAllZero(opticalData.TauArray));
    }

    /// <summary>
    /// An ApplicationException from building a sample is rethrown with the ingredient name prefixed
    /// to its message, and other exceptions pass through unchanged. The built samples are then
    /// sorted by a comparator constructed from the ingredient index map.
    /// </summary>
    private List<CalibrationSample> CreateCalibrationSamples(IEnumerable<Sample> calibrationSamples, Dictionary<Guid, int> ingredientIndices, Dictionary<Guid, double> ingredientDensities, SpectrumCondition spectrumCondition, string ingredientName, bool volumetric)
    {
        return calibrationSamples
            .Select(s => {
                try
                {
                    return calibrationSampleFactory.Create(s, ingredientDensities, spectrumCondition, volumetric);
                }
                catch (ApplicationException ex) 
                {
                    throw new ApplicationException("Error occured for ingredient " + ingredientName + ": " + ex.Message);
                }
            }
            )
            .OrderBy(c => c, new CalibrationSample.Comparator(ingredientIndices))
            .ToList();
    }

    /// <summary>
    /// The order is default binder, remaining binders by name, default white, default black, then
    /// everything else by ColorGroup and then name. E.g. default binder B1, binder B2, white W,
    /// black K and colorants R, Y give B1, B2, W, K, then R and Y by group.
    /// </summary>
    private List<ColorantSet_Ingredient> GetOrderedColorantSetIngredients(ColorantSet colorantSet)
    {
        List<ColorantSet_Ingredient> list = new();

        // FirstOrDefault adds null when no such ingredient exists; these placeholders are dropped
        // by the final filter.
        list.Add(colorantSet.ColorantSetIngredient.FirstOrDefault(i => i.IsDefaultBinder()));

        list.AddRange(colorantSet.ColorantSetIngredient
            .Where(i => i.Ingredient.IsBinder() && !i.IsDefaultBinder())
            .OrderBy(i => i.Ingredient.Name));

        list.Add(colorantSet.ColorantSetIngredient.FirstOrDefault(i => i.IsDefaultWhite()));

        list.Add(colorantSet.ColorantSetIngredient.FirstOrDefault(i => i.IsDefaultBlack()));

        // Except leaves out ingredients already placed above, and it also collapses equal
        // duplicates within the remainder.
        list.AddRange(colorantSet.ColorantSetIngredient.Except(list).OrderBy(i => i.Ingredient.ColorGroup).ThenBy(i => i.Ingredient.Name));

        return list.Where(i => i != null).ToList();
    }
}
